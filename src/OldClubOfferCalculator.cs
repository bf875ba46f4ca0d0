/*
 * Decides which clubs offer the manager a job and with what starting bank balance and credit.
 * Calculate first sums played games, wins and losses per league from the given past seasons plus
 * the current standings, then asks CalculateOffer for each offer in turn. CalculateOffer checks
 * the first-league conditions first, falls back to checking the other leagues in order, and picks
 * a club at a random table index not offered before. Init must be called before Calculate, since
 * it supplies the settings, the club and its nation's leagues. ClubOfferIndex is not cleared
 * between calls, so indices already offered stay excluded on later calls on the same instance.
 */
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System;
using UnityEngine;
using DorlaRen.Math;
using LeaguesV2;

public class OldClubOfferCalculator
{
    /// <summary>
    /// Running totals of played games, wins and losses for one league; AddLeagueInformation only
    /// adds, so totals from several seasons accumulate.
    /// </summary>
    public class LeagueInformaton
    {
        public int playedGames = 0;
        public int wins = 0;
        public int loses = 0;

        public void AddLeagueInformation(int played, int wins, int loses)
        {
            playedGames += played;
            this.wins += wins;
            this.loses += loses;
        }
    }

    /// <summary>
    /// Range of table indices that CalculateRandomClub passes to UnityEngine.Random.Range, so Min
    /// is inclusive and Max is exclusive.
    /// </summary>
    public class IntMinMaxRange
    {
        public int Min;
        public int Max;

        public IntMinMaxRange(int min, int max)
        {
            Min = min;
            Max = max;
        }
    }

    /// <summary>
    /// Totals per league, keyed by the league ids 1 to 8; rebuilt by InitDictionary on every
    /// Calculate.
    /// </summary>
    private Dictionary<RulesStore.LeagueID, LeagueInformaton> leaguesInformation = new Dictionary<RulesStore.LeagueID, LeagueInformaton>();
    private ClubOfferSettings Settings;
    /// <summary>
    /// Number of match days in the club's current league schedule, used as one season's worth of
    /// games when checking how many games a condition requires.
    /// </summary>
    private int seasonPlayedMax;
    /// <summary>
    /// Table indices already handed out as offers; CalculateRandomClub avoids them while any index
    /// in its range is still free.
    /// </summary>
    private List<int> ClubOfferIndex = new List<int>();

    private int ManagerLevel;
    private bool ShowInformation;
    private Club myClub;

    private LeaguesV2.ILeague[] leagues;

    private decimal accountBalance;

    /// <summary>
    /// Before the first Calculate the dictionary is empty, so any id throws KeyNotFoundException;
    /// afterwards only ids 1 to 8 are present.
    /// </summary>
    public LeagueInformaton GetLeagueInformation(RulesStore.LeagueID id)
    {
        return leaguesInformation[id];
    }

    /// <summary>
    /// Adds up the totals of all given leagues into a new object; an empty list gives all zeros.
    /// </summary>
    public LeagueInformaton GetLeagueInformation(List<RulesStore.LeagueID> ids)
    {
        LeagueInformaton information = new LeagueInformaton();
        foreach (RulesStore.LeagueID id in ids)
        {
            LeagueInformaton curInformation = leaguesInformation[id];
            information.AddLeagueInformation(curInformation.playedGames, curInformation.wins, curInformation.loses);
        }
        return information;
    }

    public void Init(ClubOfferSettings settings, Club club)
    {
        Settings = settings;
        leagues = club.Nation.leagues;
        myClub = club;
    }

    /// <summary>
    /// Returns up to howManyOffers offers; the list ends early when CalculateOffer finds no league
    /// whose conditions are met. A null Finance counts as a zero balance.
    /// </summary>
    public List<ClubOfferActualOffer> Calculate(List<Dictionary<int, Dictionary<RulesStore.LeagueID, ContestStatistics>>> SeasonLeagueStatistics, FinanceManager Finance, int managerLevel, bool showInformaton = false, int howManyOffers = 1)
    {
        ShowInformation = showInformaton;
        // Rebuilt here so totals from a previous call are not counted twice.
        leaguesInformation = InitDictionary();
        CalculateHistory(SeasonLeagueStatistics);
        CalculateCurrentSeason();

        accountBalance = (Finance != null) ? Finance.Balance : decimal.Zero;
        ManagerLevel = managerLevel;

        seasonPlayedMax = myClub.CurrentLeague.Schedule.PairingsPerDay.Count;

        List<ClubOfferActualOffer> result = new List<ClubOfferActualOffer>();

        for (int i = 0; i < howManyOffers; i++)
        {
            ClubOfferActualOffer offer = CalculateOffer();
            if (offer == null)
            {
                return result;
            }
            if (offer.Club.CurrentLeague.Type == RulesStore.LeagueID.FirstLeague)//if User should go into First League, no other offers will be calulated
            {
                result = new List<ClubOfferActualOffer>();
                result.Add(offer);
                return result;
            }
            // If the new club equals one already offered, it is swapped for a random club of the
            // same league; the replacement is not checked against the list again.
            foreach (ClubOfferActualOffer curOffer in result)
            {
                if (offer.Club == curOffer.Club)
                {
                    offer.Club = ChangeClub(offer.Club);
                }
            }
            result.Add(offer);
        }

        return result;
    }

    /// <summary>
    /// Casts 1 to 8 to LeagueID; CalculateHistory and every lookup rely on exactly these keys.
    /// </summary>
    private Dictionary<RulesStore.LeagueID, LeagueInformaton> InitDictionary()
    {
        Dictionary<RulesStore.LeagueID, LeagueInformaton> informationPerLeague = new Dictionary<RulesStore.LeagueID, LeagueInformaton>();
        for (int i = 1; i <= 8; i++)
        {
            RulesStore.LeagueID id = (RulesStore.LeagueID)i;
            informationPerLeague.Add(id, new LeagueInformaton());
        }
        return informationPerLeague;
    }

    /// <summary>
    /// Adds the current season's standings on top of the history totals for the club's current
    /// league.
    /// </summary>
    private void CalculateCurrentSeason()
    {
        ContenderStats stats = myClub.CurrentLeague.LatestStatistics.GetStandings(myClub);
        int wins = stats.Wins;
        int loses = stats.Losses;
        int playedGames = stats.Played;
        leaguesInformation[myClub.CurrentLeague.Type].AddLeagueInformation(playedGames, wins, loses);
    }

    /// <summary>
    /// Integer UnityEngine.Random.Range excludes the upper bound, so indices 1 up to Group.Count -
    /// 1 can come back.
    /// </summary>
    private Club ChangeClub(Club club)
    {
        LeaguesV2.ILeague curLeague = club.CurrentLeague;
        int maxGroupCount = curLeague.Group.Count;
        int curMin = UnityEngine.Random.Range(1, maxGroupCount);
        return curLeague.GetClub(curMin);
    }

    /// <summary>
    /// First-league conditions take priority over all others. When none of them hold,
    /// CheckLeagueConditions picks a lower league, and ForeignLeague from it means no offer, so
    /// null is returned. Money and credit come from the settings entry for the chosen league.
    /// </summary>
    private ClubOfferActualOffer CalculateOffer()
    {
        IntMinMaxRange intMinMaxRange = CheckLeagueOneConditions();

        RulesStore.LeagueID leagueId = RulesStore.LeagueID.ForeignLeague;
        Club mainClub;
        if (intMinMaxRange != null)
        {
            leagueId = RulesStore.LeagueID.FirstLeague;
            LeaguesV2.ILeague leaguesV = GetCurLeague(leagueId);
            mainClub = CalculateRandomClub(leaguesV, intMinMaxRange.Min, intMinMaxRange.Max);
        }
        else
        {
            leagueId = CheckLeagueConditions();
            if (leagueId == RulesStore.LeagueID.ForeignLeague)
            {
                return null;
            }
            LeaguesV2.ILeague leaguesV = GetCurLeague(leagueId);
            mainClub = CalculateRandomClub(leaguesV, 1, leaguesV.Group.Count);
        }

        ClubOfferMoneyRequest.MoneyRequest moneyRequest = Settings.BankBalance.BankBalanceList.Find((ClubOfferMoneyRequest.MoneyRequest item) => item.League == leagueId);
        decimal moneyValue = moneyRequest.GetMoneyValue();
        decimal kreditValue = Settings.BankBalance.GetKreditValue(leagueId);

        if (ShowInformation)
        {
            Debug.Log("BankBalance:  MIN: " + moneyRequest.MoneyMin + " / Max: " + moneyRequest.MoneyMax + " Result: " + moneyValue + " | Credit: " + kreditValue);
        }

        return new ClubOfferActualOffer(mainClub, moneyValue, kreditValue);
    }

    /// <summary>
    /// Returns the last league of the nation with the given type; if none matches, a new empty
    /// League object is returned rather than null.
    /// </summary>
    private LeaguesV2.ILeague GetCurLeague(RulesStore.LeagueID leagueID)
    {
        LeaguesV2.ILeague league = new League();
        for (int i = 0; i < leagues.Length; i++)
        {
            if (leagues[i].Type == leagueID)
            {
                league = leagues[i];
            }
        }
        return league;
    }

    private Club CalculateRandomClub(LeaguesV2.ILeague league, int min, int max)
    {
        bool foundClub = false;
        Club club = null;
        // Loops until it finds an index not yet offered; with every index in [min, max) used, a
        // random index in the range is taken again.
        bool hasFreeIndex = false;
        // Example: min 1, max 4 with ClubOfferIndex holding 1 and 2 leaves only 3 free, so the
        // loop below draws until it gets 3, records it and returns that club. If 1, 2 and 3 were
        // all recorded, one of them is drawn once and not recorded again.
        for (int i = min; i < max; i++)
        {
            if (!ClubOfferIndex.Contains(i))
            {
                hasFreeIndex = true;
            }
        }
        if (!hasFreeIndex)
        {
            foundClub = true;
            club = league.GetClub(UnityEngine.Random.Range(min, max));
        }
        while (!foundClub)
        {
            int curMin = UnityEngine.Random.Range(min, max);
            bool hasMinRange = false;
            foreach (int curInt in ClubOfferIndex)
            {
                if (curInt == curMin)
                {
                    hasMinRange = true;
                }
            }
            if (!hasMinRange)
            {
                ClubOfferIndex.Add(curMin);
                foundClub = true;
                club = league.GetClub(curMin);
            }
        }

        if (club == null)
        {
            Debug.LogWarning("Index our of range.");
        }

        return club;
    }

    /// <summary>
    /// Each list entry is one season, keyed by nation id and then by league id; every season must
    /// hold statistics for leagues 1 to 8 of the club's nation, or the lookups throw. Leagues where
    /// the club has no standings add zeros.
    /// </summary>
    private void CalculateHistory(List<Dictionary<int, Dictionary<RulesStore.LeagueID, ContestStatistics>>> SeasonLeagueStatistics)
    {
        List<Dictionary<int, Dictionary<RulesStore.LeagueID, ContestStatistics>>> stastistics = SeasonLeagueStatistics;
        for (int i = 0; i < stastistics.Count; i++)
        {
            Dictionary<RulesStore.LeagueID, ContestStatistics> contestStats = stastistics[i][myClub.NationID];
            for (int j = 1; j <= 8; j++)
            {
                RulesStore.LeagueID leagueId = (RulesStore.LeagueID)j;
                ContestStatistics statistic = contestStats[leagueId];

                int playedGames = 0;
                int wins = 0;
                int loses = 0;
                if (statistic.HasStandings(myClub))
                {
                    playedGames = statistic.GetStandings(myClub).Played;
                    wins = statistic.GetStandings(myClub).Wins;
                    loses = statistic.GetStandings(myClub).Losses;
                }
                leaguesInformation[leagueId].AddLeagueInformation(playedGames, wins, loses);
            }
        }
    }

    /// <summary>
    /// Tries leagues from id 2 up to the nation's league count and returns the first whose
    /// condition holds. A league without a matching condition entry stops the search at once with
    /// ForeignLeague, meaning no offer.
    /// </summary>
    private RulesStore.LeagueID CheckLeagueConditions()
    {
        for (int j = 2; j <= myClub.Nation.leagues.Length; j++)
        {
            RulesStore.LeagueID leagueId = (RulesStore.LeagueID)j;
            if (ShowInformation)
            {
                Debug.Log("-----");
                Debug.Log("Test in League: " + leagueId);
            }

            ClubOfferCondition condition = Settings.ConditionsList.Find((ClubOfferCondition item) => item.League == leagueId);
            if (condition == null)
            {
                return RulesStore.LeagueID.ForeignLeague;
            }

            RulesStore.LeagueID conditionTest = CalculateLeagueConditons(leagueId, condition.TargetLeague, condition.winPercent, condition.losePercent, condition.CupConditions, condition.UserLevel, condition.SeasonGamesMultiplier);
            if (conditionTest != RulesStore.LeagueID.ForeignLeague)
            {
                return conditionTest;
            }
        }
        return RulesStore.LeagueID.ForeignLeague;
    }

    /// <summary>
    /// Goes through the first-league conditions in order. A manager level strictly above a
    /// condition's UserLevel grants that condition's range at once; otherwise its game record must
    /// pass and the account balance must be at least earnedMoney. Null means no first-league offer.
    /// </summary>
    private IntMinMaxRange CheckLeagueOneConditions()
    {
        for (int k = 0; k < Settings.LeagueOneConditions.LeagueOn.Count; k++)
        {
            ClubOfferConditionLeagueOne leagueOneCondition = Settings.LeagueOneConditions.LeagueOn[k];
            if (ShowInformation)
            {
                Debug.Log("-----");
                Debug.Log("Test in League: " + RulesStore.LeagueID.FirstLeague + " with Ansehen Min: " + leagueOneCondition.minValue + " / Max: " + leagueOneCondition.maxValue);
            }

            //Execption cause of Manager Level is too high
            if (ManagerLevel > leagueOneCondition.UserLevel)
            {
                return new IntMinMaxRange(leagueOneCondition.minValue, leagueOneCondition.maxValue);
            }

            //Normaly LeagueOffer Generation
            if (CalculateLeagueConditons(leagueOneCondition.League, leagueOneCondition.TargetLeague, leagueOneCondition.winPercent, leagueOneCondition.losePercent, leagueOneCondition.CupCondition, leagueOneCondition.UserLevel, leagueOneCondition.SeasonGamesMultiplier) != RulesStore.LeagueID.ForeignLeague)
            {
                if ((decimal)leagueOneCondition.earnedMoney <= accountBalance)
                {
                    return new IntMinMaxRange(leagueOneCondition.minValue, leagueOneCondition.maxValue);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns myLeagueID when the condition holds and ForeignLeague otherwise. A manager level of
    /// at least userLevel passes outright. Otherwise games, wins and losses are summed over the
    /// leagues in conditions, and all three checks must pass: played at least seasonPlayedMax times
    /// multipliert, win share at least winPercent, loss share at most losePercent, shares as
    /// fractions. Example: 34 match days, multiplier 1, 40 played, 24 won, 8 lost gives 0.6 and
    /// 0.2, which pass with winPercent 0.5 and losePercent 0.3.
    /// </summary>
    private RulesStore.LeagueID CalculateLeagueConditons(RulesStore.LeagueID myLeagueID, List<RulesStore.LeagueID> conditions, float winPercent, float losePercent, List<CupConditions> cupConditions, int userLevel, int multipliert)
    {
        //when the user level is bigger the condition is reached.
        if (ManagerLevel >= userLevel)
        {
            if (ShowInformation)
            {
                Debug.Log("Managerlevel is big enough! ");
            }
            return myLeagueID;
        }

        float requiredPlayedGames = seasonPlayedMax * multipliert;
        float played = 0;
        float playedWins = 0;
        float playedLoses = 0;
        float requiredLosePercent = losePercent;
        float requiredWinPercent = winPercent;

        foreach (RulesStore.LeagueID id in conditions)
        {
            LeagueInformaton info = leaguesInformation[id];
            played += info.playedGames;
            playedWins += info.wins;
            playedLoses += info.loses;
        }
        foreach (CupConditions cupCondition in cupConditions)
        {

        }

        if (ShowInformation)
        {
            Debug.Log("Userlevel: " + ManagerLevel + " / " + userLevel);
            foreach (RulesStore.LeagueID leagueId in conditions)
            {
                Debug.Log("Condition: Against League: " + leagueId);
            }
            //PlayedGames
            if (played >= requiredPlayedGames)
            {
                Debug.Log("PlayedGames: " + played + " from " + requiredPlayedGames);
            }
            else
            {
                Debug.Log("PlayedGames: " + played + " from " + requiredPlayedGames + " <-- need more games!");
            }
            //WinGames
            if (GetPercent(played, playedWins) >= requiredWinPercent)
            {
                Debug.Log("WinPercent " + GetPercent(played, playedWins) + " greater than " + requiredWinPercent);
            }
            else
            {
                Debug.Log("WinPercent " + GetPercent(played, playedWins) + " greater than " + requiredWinPercent + " <-- need more wins!");
            }
            //LoseGames
            if (GetPercent(played, playedLoses) <= requiredLosePercent)
            {
                Debug.Log("LosePercent: " + GetPercent(played, playedLoses) + " smaller than " + requiredLosePercent);
            }
            else
            {
                Debug.Log("LosePercent: " + GetPercent(played, playedLoses) + " smaller than " + requiredLosePercent + " <-- to much loses!");
            }
        }

        if (played >= requiredPlayedGames && GetPercent(played, playedWins) >= requiredWinPercent && GetPercent(played, playedLoses) <= requiredLosePercent)
        {
            return myLeagueID;
        }
        return RulesStore.LeagueID.ForeignLeague;
    }

    /// <summary>
    /// Returns value as a fraction of max, e.g. 24 of 40 gives 0.6. With max 0 it returns 0, so
    /// with no games a positive winPercent fails and the loss check passes.
    /// </summary>
    private float GetPercent(float max, float value)
    {
        if (max != 0f)
        {
            return 1f / max * value;
        }
        return 0f;
    }
}
