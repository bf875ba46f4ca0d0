/*
 * Holds the state of the user's current match day: both line-ups, play styles and instructions
 * copied from the user's settings, a league table snapshot, and what the match earns and costs.
 * SetValues must run before the income and cost getters, since they read the club, match
 * statistics and home, winner and competed flags it stores. CalculateAllSquadBoni adds player
 * bonuses into fields that only Reset clears, so it belongs once per match between resets. The fee
 * goes from home club to away club: GetIncomeTotal adds it for an away match and GetCostTotal for
 * a home match, each only when the user took part.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Enums.Tactics;
using UnityEngine;

[System.Serializable]
public class MatchDayData
{
    public bool AutomaticCommitmentReduction { get; private set; }
    /// <summary>
    /// All three club dictionaries compare their keys through ClubIDComparer instead of the default
    /// equality.
    /// </summary>
    public Dictionary<Club, ContenderStats> LeagueStats = new Dictionary<Club, ContenderStats>(new ClubIDComparer());
    /// <summary>
    /// Both are filled with the same 1-based ranks by SetCurrentLeagueStats; within this class only
    /// Reset changes them afterwards, by clearing.
    /// </summary>
    public Dictionary<Club, int> LastUpdatedLeagueStats = new Dictionary<Club, int>(new ClubIDComparer());
    public Dictionary<Club, int> ConstantLeagueStats = new Dictionary<Club, int>(new ClubIDComparer());
    public LineUp EnemyLineUp;
    public WeatherProbabilities.WeatherType Weather;
    public int ViewerCount;
    public LeaguesV2.ILeague League;
    public LineUp UserLineUp { get; private set; }

    public MatchComparisonData MatchComparisonDataObj = new MatchComparisonData();
    public Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle> PlayStyles;
    public Enums.Tactics.PlayStyle.ID SelectedPlayStyle;
    public Commitments SelectedCommitment;
    public PlayingTechniques SelectedPlayingTechnique;
    public RoughnessLevels SelectedRoughness;
    public HoldingPositions SelectedHoldingPosition;
    /// <summary>
    /// Keyed by an int; SetPlaystyles replaces it with copies from the user's settings.
    /// </summary>
    public Dictionary<int, LineUp> IndividualLineUps = new Dictionary<int, LineUp>();
    public int SubstitutionsLeft;
    public int SubstitutionPhasesLeft;

    /// <summary>
    /// Home sponsor conditions and premium are serialized fields set by SetSponsorCondition and
    /// SetHomeSponsorPremium and read by CheckHomeGameSponsorDistribution.
    /// </summary>
    [SerializeField]
    [Header("HomeSponsorSettings")]
    private bool DrawButton;
    [SerializeField] private bool WinButton;
    [SerializeField] private bool Win2Button;
    [SerializeField] private bool Win3Button;
    [SerializeField] private decimal HomeSponsorPremium;

    private Club userClub;
    private MatchData userStats;
    private Sponsor MainSponsor;
    private decimal TicketValue;
    private decimal FeeValue;
    /// <summary>
    /// The three squad bonus sums are added to only by CalculateAllSquadBoni and zeroed only by
    /// Reset.
    /// </summary>
    private decimal squadGameBonus;
    private decimal squadGoalBonus;
    private decimal squadPointBonus;
    private bool isHomeGame;
    private bool isUserWinner;
    private bool hasUserCompeted;
    private bool isFriendlyMatch;

    public void SetFeeValue(decimal args)
    {
        FeeValue = args;
    }

    public void SetAutomaticCommitmentReduction(bool value)
    {
        AutomaticCommitmentReduction = value;
    }

    /// <summary>
    /// Stores the match context the income and cost getters depend on; call it first, since the cup
    /// bonus getters dereference userStats.
    /// </summary>
    public void SetValues(Club club, MatchData stats, Sponsor mainSponsor, decimal ticketValue, bool homeGame, bool userWon, bool userHasCompeted, bool isFriendlyMatch)
    {
        userClub = club;
        userStats = stats;
        MainSponsor = mainSponsor;
        TicketValue = ticketValue;
        isHomeGame = homeGame;
        isUserWinner = userWon;
        hasUserCompeted = userHasCompeted;
        this.isFriendlyMatch = isFriendlyMatch;
    }

    public void SetTicketValue(decimal ticketValue)
    {
        TicketValue = ticketValue;
    }

    /// <summary>
    /// Clears the per-match state, including sponsor conditions and premium, and refills the
    /// substitution counters from the config; PlayStyles, the Selected fields, IndividualLineUps,
    /// Weather, League and AutomaticCommitmentReduction are not touched here.
    /// </summary>
    internal void Reset()
    {
        UserLineUp = null;
        EnemyLineUp = null;
        LeagueStats.Clear();
        LastUpdatedLeagueStats.Clear();
        ConstantLeagueStats.Clear();
        DrawButton = false;
        WinButton = false;
        Win2Button = false;
        Win3Button = false;
        HomeSponsorPremium = 0;
        userClub = null;
        userStats = null;
        MainSponsor = null;
        TicketValue = 0;
        ViewerCount = 0;
        FeeValue = 0;
        squadGameBonus = 0;
        squadGoalBonus = 0;
        squadPointBonus = 0;
        isHomeGame = false;
        isUserWinner = false;
        hasUserCompeted = false;
        isFriendlyMatch = false;
        SubstitutionsLeft = GameDesignData.SubstitutionConfig.MaxSubstitutions;
        SubstitutionPhasesLeft = GameDesignData.SubstitutionConfig.MaxSubstitutionPhases;
        ResetMatchComparisonData();
    }

    public void ResetMatchComparisonData()
    {
        MatchComparisonDataObj.rightRunPerf = 0;
        MatchComparisonDataObj.leftRunPerf = 0;
        MatchComparisonDataObj.runPerfLeftMaxBarValue = 0;
        MatchComparisonDataObj.runPerfRightMaxBarValue = 0;
        MatchComparisonDataObj.runPerfHighest = 0;

        MatchComparisonDataObj.leftChances = 0;
        MatchComparisonDataObj.rightChances = 0;

        MatchComparisonDataObj.leftBallcontrol = 0;
        MatchComparisonDataObj.rightBallcontrol = 0;

        MatchComparisonDataObj.leftTackleQuota = 0;
        MatchComparisonDataObj.rightTackleQuota = 0;

        MatchComparisonDataObj.leftFouls = 0;
        MatchComparisonDataObj.rightFouls = 0;

        MatchComparisonDataObj.leftPassQuota = 0;
        MatchComparisonDataObj.rightPassQuota = 0;

        MatchComparisonDataObj.chancesMaxBarValue = 0;
        MatchComparisonDataObj.foulsMaxBarValue = 0;
        MatchComparisonDataObj.goalMaxBarValue = 0;
    }

    public void InitSubstitutionCounter()
    {
        SubstitutionsLeft = GameDesignData.SubstitutionConfig.MaxSubstitutions;
        SubstitutionPhasesLeft = GameDesignData.SubstitutionConfig.MaxSubstitutionPhases;
    }

    /// <summary>
    /// Replaces the entry under the style's own PlayStyleType, so PlayStyles must already exist
    /// from SetPlaystyles; a null argument is only logged.
    /// </summary>
    public void SetPlayStyleSettings(PlayStyle newPlayStylesettings)
    {
        if (newPlayStylesettings != null)
        {
            PlayStyles[newPlayStylesettings.PlayStyleType] = newPlayStylesettings;
        }
        else
        {
            Debug.LogError("Error: Tried to set new play style settings but play style parameter is null!");
        }
    }

    /// <summary>
    /// Dictionary lookup, so this throws if SelectedPlayStyle has no entry in PlayStyles.
    /// </summary>
    public PlayStyle GetSelectedPlayStyle()
    {
        return PlayStyles[SelectedPlayStyle];
    }

    public decimal GetIncomeMainSponsorAppearance()
    {
        return 0;
    }

    public decimal GetIncomeMainSponsorWin()
    {
        return 0;
    }

    /// <summary>
    /// Away games return 0 without checking any sponsor condition.
    /// </summary>
    public decimal GetIncomeHomeGameSponsor()
    {
        return isHomeGame ? CheckHomeGameSponsorDistribution(userClub, userStats) : 0;
    }

    /// <summary>
    /// Gibt die Einnahmen für den Saisonhöhepunkt im NatCup zurück bzw 0 falls er nicht spielt.
    /// </summary>
    /// <returns></returns>
    public decimal GetIncomeNatCupBonus()
    {
        // The bonus is chosen by the league ID of the user's match, so a national cup match never
        // also pays the amateur cup bonus.
        return userStats.LeagueID == RulesStore.LeagueID.NationalCup
             ? GameManager.Instance.SponsorMgr.HandleNatCupMatchResults(isUserWinner)
            : 0;
    }

    public decimal GetIncomeAmCupBonus()
    {
        return userStats.LeagueID == RulesStore.LeagueID.AmateurCup
             ? GameManager.Instance.SponsorMgr.HandleAMCupMatchResults(isUserWinner)
             : 0;
    }

    public decimal GetIncomeMerchandising()
    {
        return 0;
    }

    public decimal GetIncomeTicket()
    {
        // A friendly's ticket value is its stadium income; a league or cup match's is the last entry of this
        // season's ticket history (SetValues overwrites the ticket value for those).
        if (!isHomeGame)
            return 0;
        if (isFriendlyMatch)
            return TicketValue;
        var ticketHistory = GameManager.Instance.TicketMgr.TicketDataHolder.GetTotalIncomePerMatchCurrentSeason();
        // Takes the last entry of the season's per-match income list, which therefore needs at
        // least one entry when a league or cup home game is evaluated.
        return ticketHistory[ticketHistory.Count - 1];
    }

    public decimal GetFeeValue()
    {
        return FeeValue;
    }

    public decimal GetIncomeTotal()
    {
        decimal totalIncome = GetIncomeMainSponsorAppearance() +
               GetIncomeMainSponsorWin() +
               GetIncomeHomeGameSponsor() +
               GetIncomeNatCupBonus() +
               GetIncomeAmCupBonus() +
              GetIncomeMerchandising() +
               GetIncomeTicket();

        // Example: with FeeValue 5000, an away match the user played adds 5000 here, while a home
        // match adds nothing here and 5000 in GetCostTotal instead.
        totalIncome = !isHomeGame && hasUserCompeted
            ? (totalIncome + GetFeeValue())
            : totalIncome;


        // The log string calls every income getter a second time, so each of them runs twice per
        // GetIncomeTotal call.
        var txt = "Appearance: " + GetIncomeMainSponsorAppearance() +
       " IncomineMainSponsorWin: " + GetIncomeMainSponsorWin() +
       " IncomeHomeGameSponsor " + GetIncomeHomeGameSponsor() +
              "IncomeNatCupBonus: " + GetIncomeNatCupBonus() +
              "IncomeAMCupBonus: " + GetIncomeAmCupBonus() +

      " Merchandising: " + GetIncomeMerchandising() +
       " Tickets: " + GetIncomeTicket();
        txt = !isHomeGame ? txt + "Fee: " + GetFeeValue() : txt;

        Debug.Log(txt);
        return totalIncome;
    }

    public decimal GetCostSquadWinPremium()
    {
        // A single amount from the user's settings, paid only when SetValues marked the user as
        // winner.
        return isUserWinner ? GameManager.Instance.GetCurrentUser().userSettings.SquadWinPremium : 0;
    }


    public void CalculateAllSquadBoni()
    {
        Debug.Log(userStats.Clubs[0].Name + " VS " + userStats.Clubs[1].Name);
        // Friendlies, detected by the calendar's current event, add no squad bonuses.
        if (GameManager.Instance.Calendar.GetCurrentDate().Event != EventDefinitions.Season.MatchFriendly)
        {
            // The user's team index is 0 at home and 1 away; the same index is cast to
            // MatchData.Side for the points.
            var homeaway = isHomeGame ? 0 : 1;
            // Throws unless userStats is the match manager's UserMatchData, so the bonuses come
            // from the match that SetValues stored.
            if(userStats != GameManager.Instance.MatchMgr.UserMatchData)
            {
                throw new Exception("Why are userstats not usermatchdata of matchmgr?");
            }

            var ownmatchstat = GameManager.Instance.MatchMgr.UserMatchData;
           
            foreach (var kicker in ownmatchstat.MatchTeams[homeaway].MatchKickers.Values)
            {
                // Only players with playedTime above 0 earn bonuses: the participation bonus, the
                // goal bonus times their goals, and the point bonus times their side's points.
                // Example: GoalBonus 1000 with 2 goals adds 2000; PointBonus 500 with 3 points
                // adds 1500.
                if (kicker.playedTime > 0)
                {
                    squadGameBonus += kicker.Kicker.GetCurrentContract().ParticipationBonus;
                    squadGoalBonus += kicker.Kicker.GetCurrentContract().GoalBonus * kicker.Goals;
                    squadPointBonus += kicker.Kicker.GetCurrentContract().PointBonus * ownmatchstat.GetPoints((MatchData.Side)homeaway);
                }                
            }
        }
    }

    public decimal GetCostSquadGoalPremium()
    {
        return squadGoalBonus;
    }

    public decimal GetCostSquadPointPremium()
    {
        return squadPointBonus;
    }

    public decimal GetCostSquadGamePremium()
    {
        return squadGameBonus;
    }

    public decimal GetCostVIPCare()
    {
        return 0;
    }

    public decimal GetCostTotal()
    {
        var totalcost = GetCostSquadWinPremium() + GetCostSquadGamePremium() + GetCostSquadGoalPremium() + GetCostSquadPointPremium() + GetCostVIPCare();
        // The fee counts as a cost only for a home match the user took part in, the mirror of
        // GetIncomeTotal.
        totalcost = isHomeGame && hasUserCompeted
            ? (totalcost + GetFeeValue())
            : totalcost;
        var txt = "CostTOTAL: GetCostSquadWinPremium: " + GetCostSquadWinPremium() +
                    " GetCostSquadGamePremium: " + GetCostSquadGamePremium() +
                               " GetCostSquadPointPremium " + GetCostSquadPointPremium() +
                              " GetFeeValue: " + GetFeeValue() +
                               " GetCostVIPCare: " +
                               GetCostVIPCare();
        txt = isHomeGame ? txt + "Fee: " + GetFeeValue() : txt;
        Debug.Log(txt);
        return totalcost;
    }

    public decimal GetTotalProfit()
    {
        return GetIncomeTotal() - GetCostTotal();
    }

    /// <summary>
    /// Berechnet die LeagueRankings für den Matchday Stat Bildschirm nach dem Matchday
    /// </summary>
    /// <param name="league"></param>
    public void SetCurrentLeagueStats(LeaguesV2.ILeague league)
    {
        LeagueStats.Clear();
        League = league;
        foreach (Club club in League.GetRankedClubs())
        {
            // Each club's entry is built from its standings in the latest statistics and the
            // number of entries in League.Statistics.
            ContenderStats stats = new ContenderStats(League.LatestStatistics.GetStandings(club), League.Statistics.Count);
            LeagueStats.Add(club, stats);
        }

        LastUpdatedLeagueStats.Clear();
        ConstantLeagueStats.Clear();
        var rankedclubs = League.GetRankedClubs();
        // Ranks are 1-based in ranking order, e.g. the club at index 2 of GetRankedClubs gets 3;
        // Add throws if a club appears twice under ClubIDComparer.
        for (int i = 0; i < rankedclubs.Count; i++)
        {
            LastUpdatedLeagueStats.Add(rankedclubs[i], i + 1);
            ConstantLeagueStats.Add(rankedclubs[i], i + 1);
        }
    }

    /// <summary>
    /// Setzt die Aufstellung des Users
    /// </summary>
    /// <param name="lineup">Aufstellung</param>
    public void SetLineUp(LineUp lineup)
    {
        Debug.Log("UserLineUp set");

        // Stores LineUp.Copy's result rather than the caller's instance; SetPlaystyles uses it to
        // fill empty individual line-ups.
        UserLineUp = LineUp.Copy(lineup);
    }

    /// <summary>
    /// Setzt die Aufstellung des Gegners
    /// </summary>
    /// <param name="lineup">Aufstellung. Bei null wird eine zufällige Aufstellung gesetzt.</param>
    public void SetEnemyLineUp(LineUp lineup = null)
    {
        // Without a line-up, the next opponent gets a random play-style-based line-up from
        // KIHelper.
        if (lineup == null)
            EnemyLineUp = Utils.KIHelper.GetRandomPlayStyleBasedLineUp(GameManager.Instance.NextMatchHelper.GetOpponent());
        else
            EnemyLineUp = LineUp.Copy(lineup);
    }

    /// <summary>
    /// Übernimmt die Spielstile, sowie Einstallungen aus den UserSettings.
    /// Stellt anhand der letzten Aufstellung die Spielstilaufstellung ein (falls letzte Aufstellung vorhanden ist).
    /// </summary>
    public void SetPlaystyles()
    {
        // PlayStyles becomes a new dictionary of copies, so replacing entries via
        // SetPlayStyleSettings leaves the user's settings dictionary unchanged.
        SelectedPlayStyle = GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle;
        PlayStyles = new Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle>();
        foreach (KeyValuePair<Enums.Tactics.PlayStyle.ID, PlayStyle> keyVal in GameManager.Instance.GetCurrentUser().userSettings.PlayStyles)
        {
            PlayStyle playStyle = PlayStyle.Copy(keyVal.Value);
            PlayStyles.Add(keyVal.Key, playStyle);
        }
        var userlinups = GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps;
        IndividualLineUps = new Dictionary<int, LineUp>();
        foreach (KeyValuePair<int, LineUp> keyVal in userlinups)
        {
            // A null slot in the user's individual line-ups is filled with a copy of UserLineUp,
            // so SetLineUp should run before this.
            if (keyVal.Value == null)
            {
                IndividualLineUps.Add(keyVal.Key, LineUp.Copy(UserLineUp));
            }
            else
            {
                IndividualLineUps.Add(keyVal.Key, LineUp.Copy(keyVal.Value));
            }
        }
    }

    /// <summary>
    /// Übernimmt die Einstellungen aus den UserSettings.
    /// </summary>
    public void SetInstructions()
    {
        SelectedCommitment = GameManager.Instance.GetCurrentUser().userSettings.SelectedCommitment;
        SelectedHoldingPosition = GameManager.Instance.GetCurrentUser().userSettings.SelectedHoldingPosition;
        SelectedPlayingTechnique = GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayingTechnique;
        SelectedRoughness = GameManager.Instance.GetCurrentUser().userSettings.SelectedRoughness;
    }

    public decimal CheckHomeGameSponsorDistribution(Club userClub, MatchData userStat)
    {
        // The conditions are checked against a ContenderStats for the user's club built from the
        // seasonal league statistics and updated with this match.
        ContenderStats temp = new ContenderStats(userClub, GameManager.Instance.Data.CompData.SeasonalLeagueStatistics);
        temp.UpdateStats(userStat);

        // Every condition switched on must hold, and the first failing one returns 0; with none
        // switched on the premium is always paid.
        if (DrawButton && temp.Draws == 0)
            return 0;
        if (WinButton && temp.Wins == 0)
            return 0;
        // Win2 needs a win and a goal difference of at least 2, Win3 at least 3; e.g. Wins 1 with
        // GoalDifference 2 passes Win2 but fails Win3.
        if (Win2Button)
        {
            if (temp.Wins == 0)
                return 0;
            if (temp.Wins != 0 && temp.GoalDifference < 2)
                return 0;
        }
        if (Win3Button)
        {
            if (temp.Wins == 0)
                return 0;
            if (temp.Wins != 0 && temp.GoalDifference < 3)
                return 0;
        }

        Debug.Log("<color=orange> Button BOOLS DRAW:" + DrawButton + " WIN:" + WinButton + " WIN2Button:" + Win2Button + " WIN3Button:" + Win3Button + " </color>" + Environment.NewLine + "HomeSponsorPremium should be: " + HomeSponsorPremium);
        return HomeSponsorPremium;
    }

    public void SetHomeSponsorPremium(decimal premiumValue)
    {
        HomeSponsorPremium = premiumValue;
    }

    /// <summary>
    /// The flags combine rather than exclude each other: with win and win2 both set, the win2
    /// requirement decides.
    /// </summary>
    public void SetSponsorCondition(bool draw, bool win, bool win2, bool win3)
    {
        DrawButton = draw;
        WinButton = win;
        Win2Button = win2;
        Win3Button = win3;
    }
}
