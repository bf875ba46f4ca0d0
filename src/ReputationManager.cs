/*
 * Computes each club's total reputation as a weighted sum over a rolling history of per-season
 * scores and writes it to Club.CurrentTotalReputation. Initialize, run lazily by OnSeasonStart,
 * builds HistorySize dictionaries keyed by every club of every league of every nation, with slot 0
 * as the season in progress. Match, cup, transfer and league bonuses add to slot 0 and then
 * rebuild the ranking. OnSeasonStart seeds slot 0 on turn 0 or zeroes it otherwise, and
 * OnSeasonEnd adds league winner and top-scorer bonuses before shifting every slot one season
 * older.
 */
using LeaguesV2;
using Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ReputationManager
{
	private ReputationMainConfig MainConfig;
	private ReputationGameStartConfig GameStartConfig;
	private ReputationSponsorRankingConfig MainSponsorBonusConfig;
	private ReputationSponsorRankingConfig SponsorBonusConfig;
	private ReputationMatchAndLeagueConfig MatchAndLeagueConfig;
	private ReputationCupConfig CupConfig;
	private Dictionary<Club, decimal> ReputationRanking;
	/// <summary>
	/// Index 0 is the current season and each higher index is one season older; every slot holds
	/// the same clubs, added at Initialize.
	/// </summary>
	private Dictionary<Club, decimal>[] ReputationHistory;
	private int HistorySize;
	private Country userNation;
	private Dictionary<int, Country> nations;
	private Dictionary<RulesStore.LeagueID, float> averageStrengthPerLeagueID;
	/// <summary>
	/// Caches the nearest standard league ID chosen for each foreign league, so the strength
	/// comparison runs once per league until InitAvgStrengthPerLeague clears the cache.
	/// </summary>
	private Dictionary<LeaguesV2.ILeague, RulesStore.LeagueID> foreignLeagueToNormalLeague;

	/// <summary>
	/// The value is cast to int and used as the index into the cup winner bonus, so NatCup is 0,
	/// EUCup 1 and CLCup 2, and reordering changes which bonus applies.
	/// </summary>
	public enum CupWinType
	{
		NatCup,
		EUCup,
		CLCup
	}

	public ReputationManager()
	{
		MainConfig = GameDesignData.Reputation.Main;
		MatchAndLeagueConfig = GameDesignData.Reputation.MatchAndLeague;
		CupConfig = GameDesignData.Reputation.Cup;
		GameStartConfig = GameDesignData.Reputation.GameStart;
		MainSponsorBonusConfig = GameDesignData.Reputation.MainSponsorBonus;
		SponsorBonusConfig = GameDesignData.Reputation.SponsorBonus;
		GameStartConfig.Awake();

		HistorySize = MainConfig.GetHistorySize();
		nations = GameManager.Instance.Data.Countries;
    }

	
	public void Initialize()
	{
        // each league is different so we have to know all of them, to calculate right the average
		InitAvgStrengthPerLeague();
		MainSponsorBonusConfig.SetupDictionary();
		SponsorBonusConfig.SetupDictionary();
		foreach (KeyValuePair<int, Country> nation in GameManager.Instance.Data.Countries)
		{
			InitializeNation(nation.Value);
        }
        // Every slot gets a key for each club now, because later updates use += through the
        // indexer, which throws KeyNotFoundException for any club missing here.
        ReputationHistory = ConstructHistoryArray(HistorySize);
		ReputationHistory = InitializeHistoryArray(ReputationHistory);
		ReputationRanking = InitializeReputationRanking(ReputationRanking, ReputationHistory);
	}

	private void InitializeNation(Country nation)
	{
		MainSponsorBonusConfig.Initialize(nation);
		SponsorBonusConfig.Initialize(nation);
	}
	public Dictionary<Club, decimal> GetReputationRanking()
	{
		return ReputationRanking;
	}

	public Dictionary<Club, decimal>[] GetReputationHistory()
	{
		return ReputationHistory;
	}
	public void OnSeasonStart(int TurnCount)
	{
		// A null strength table means Initialize has not run, so the first start or load builds
		// the history before it is used.
		if (averageStrengthPerLeagueID == null)
			Initialize();
		// On turn 0 slot 0 receives start reputations from league and table position; otherwise
		// the new season starts at 0 and only older slots count until bonuses arrive.
		if (TurnCount == 0)
		{
			UpdateGameStartReputation(ReputationHistory);
		}
		else
		{
			UpdateSeasonStartReputation(ReputationHistory);
		}
		UpdateReputationRanking(ReputationRanking, ReputationHistory);
		SetClubReputations(ReputationRanking);
	}
	public void OnSeasonLoad(int TurnCount)
	{
		MainSponsorBonusConfig.Reset();
		SponsorBonusConfig.Reset();
		OnSeasonStart(TurnCount);
	}

	public void OnSeasonEnd()
	{
		CheckForLeagueMastery();
		CheckForLeagueTopScorer();
		// League-winner and top-scorer bonuses are added before rotating, so they count toward the
		// ending season, which then becomes slot 1.
		RotateReputationHistory(ReputationHistory);
		UpdateReputationRanking(ReputationRanking, ReputationHistory);
		SetClubReputations(ReputationRanking);
	}


    private void SetClubReputations(Dictionary<Club, decimal> ranking)
    {
        foreach (var rankingEntry in ranking)
        {
            UpdateCurrentClubReputation(rankingEntry.Key, rankingEntry.Value);
        }
    }

    private void UpdateCurrentClubReputation(Club club, decimal reputation)
    {
		club.CurrentTotalReputation = reputation;
    }

    private Dictionary<Club, decimal> InitializeReputationRanking(Dictionary<Club, decimal> repRank, Dictionary<Club, decimal>[] history)
	{
		if (repRank == null)
		{
			repRank = new Dictionary<Club, decimal>();
			foreach (var histEntry in history[0])
			{
				repRank.Add(histEntry.Key, 0);
			}
		}
        return repRank;
	}

	/// <summary>
	/// Rebuilds every club from scratch: with slots holding 10, 20 and 40 and history factors 1,
	/// 0.5 and 0.25, the result is 10 + 10 + 10 = 30.
	/// </summary>
	private void UpdateReputationRanking(Dictionary<Club, decimal> repRank, Dictionary<Club, decimal>[] history)
	{
		// Zeroing first is required because the loop below accumulates with +=.
		foreach (KeyValuePair<Club, decimal> histEntry in history[0])
		{
			repRank[histEntry.Key] = 0;
		}

		for (int i = 0; i < history.Length; i++)
		{
			decimal historyFactor = ComputeHistoryFactor(i);

			foreach (KeyValuePair<Club, decimal> histEntry in history[i])
			{
				repRank[histEntry.Key] += histEntry.Value * historyFactor;
			}
		}
	}

	private decimal ComputeHistoryFactor(int i)
	{
		return MainConfig.GetHistoryFactor(i);
	}

	private void UpdateGameStartReputation(Dictionary<Club, decimal>[] history)
	{
		foreach (KeyValuePair<int, Country> nation in nations)
		{
			foreach (ILeague league in nation.Value.leagues)
			{
				foreach (Club club in league.Group)
				{
					history[0][club] = GetStartReputation(club);
				}
			}
		}
	}

	private void UpdateSeasonStartReputation(Dictionary<Club, decimal>[] history)
	{
		foreach (KeyValuePair<int, Country> nation in nations)
		{
			foreach (ILeague league in nation.Value.leagues)
			{
				foreach (Club club in league.Group)
				{
					history[0][club] = 0;
				}
			}
		}
	}

	private Dictionary<Club, decimal>[] ConstructHistoryArray(int sizeOfHistory)
	{
		Dictionary<Club, decimal>[] history = new Dictionary<Club, decimal>[sizeOfHistory];
		for (int i = 0; i < sizeOfHistory; i++)
			history[i] = new Dictionary<Club, decimal>();
		return history;
	}

	/// <summary>
	/// Add throws if one club appears in two leagues, so each club must belong to exactly one
	/// league.
	/// </summary>
	private Dictionary<Club, decimal>[] InitializeHistoryArray(Dictionary<Club, decimal>[] history)
	{
		for (int i = 0; i < history.Length; i++)
		{
			foreach (KeyValuePair<int, Country> nation in nations)
			{
				foreach (ILeague league in nation.Value.leagues)
				{
					foreach (Club club in league.Group)
					{
						history[i].Add(club, 0);
					}
				}
			}
		}
		return history;
	}

	/// <summary>
	/// A foreign league first borrows the ID of the standard league with the closest average
	/// strength. The start value is then looked up by league ID, league size and table position.
	/// </summary>
	private decimal GetStartReputation(Club club)
	{
		RulesStore.LeagueID leagueID = club.CurrentLeague.GetLeagueID();
		int currentClubPosition = club.CurrentLeague.GetPositionOfClub(club);
		int leagueCount = club.CurrentLeague.Group.Count;
		if(leagueID == RulesStore.LeagueID.ForeignLeague)
		{
			if (!foreignLeagueToNormalLeague.ContainsKey(club.CurrentLeague))
			{
				leagueID = GetLeagueIDBasedOnAvgStrength(club.CurrentLeague);
				foreignLeagueToNormalLeague.Add(club.CurrentLeague, leagueID);
			}
			else
				leagueID = foreignLeagueToNormalLeague[club.CurrentLeague];
		}
		return GameStartConfig.GetReputationAt(leagueID, leagueCount, currentClubPosition);
	}

	private void RotateReputationHistory(Dictionary<Club, decimal>[] repHistory)
	{
		// Walks from the oldest slot down, so each slot takes the previous one before that one is
		// overwritten: [A, B, C] becomes [A, A, B] and then [0, A, B], dropping C.
		for (int i = repHistory.Length - 1; i >= 1; i--)
		{
			// A copy is stored so slots 0 and 1 do not share one instance, which would let the
			// reset of slot 0 wipe slot 1 too.
			Dictionary<Club, decimal> copyFrom = new Dictionary<Club, decimal>(repHistory[i - 1]);
			repHistory[i] = copyFrom;
		}

		ResetHistoryEntryForCurrentSeason(repHistory);
	}
	private void ResetHistoryEntryForCurrentSeason(Dictionary<Club, decimal>[] repHistory)
	{
    	// Keys are copied to a list so the dictionary is not written while its key collection is
    	// being enumerated.
    	List<Club> clubList = new List<Club>(repHistory[0].Keys);
		foreach (Club club in clubList)
			repHistory[0][club] = 0;
	}

	public void CalculateMatchEndReputationBonus(List<MatchData> matchStats)
	{
		foreach (MatchData data in matchStats)
		{
			// Both clubs are scored with the first club's league ID, so a draw gives each the same
			// bonus even across leagues.
			int leagueID = (int)data.Clubs[0].CurrentLeague.GetLeagueID();
			if (data.Winner != null)
			{
				AddBonusReputationToClub(data.Winner, MatchAndLeagueConfig.GetMatchWinBonus(leagueID));
			}
			else
			{
				AddBonusReputationToClub(data.Clubs[0], MatchAndLeagueConfig.GetMatchDrawBonus(leagueID));
				AddBonusReputationToClub(data.Clubs[1], MatchAndLeagueConfig.GetMatchDrawBonus(leagueID));
			}
		}
	}

	/// <summary>
	/// targetClub must already be a key of slot 0, or += throws. The whole ranking is rebuilt, but
	/// only this club's CurrentTotalReputation is written.
	/// </summary>
	public void AddBonusReputationToClub(Club targetClub, decimal ReputationAmount)
	{
		ReputationHistory[0][targetClub] += ReputationAmount;

		UpdateReputationRanking(ReputationRanking, ReputationHistory);
		UpdateCurrentClubReputation(targetClub, ReputationRanking[targetClub]);
	}

	public void CheckForLeagueMastery()
	{
		foreach(KeyValuePair<int, Country> nation in nations)
		{
			foreach (ILeague league in nation.Value.leagues)
			 AddBonusReputationToClub(league.GetWinner(), MatchAndLeagueConfig.GetLeagueMasteryBonus(league.GetLeagueID()));
		}
	}

	public void CheckBoughtSoldKickerBonus(Kicker kicker)
	{
		AddBonusReputationToClub(kicker.CurrentClub, MainConfig.GetBoughtSoldKickerBonus(kicker));
	}

	public void CheckContractRenewalBonus(Kicker kicker)
	{
		AddBonusReputationToClub(kicker.CurrentClub, MainConfig.GetContractRenewalBonus(kicker));
	}

	public void CheckBorrowedKickerBonus(Kicker kicker)
	{
		AddBonusReputationToClub(kicker.CurrentClub, MainConfig.GetBorrowedKickerBonus(kicker));
	}

	public void CheckCupWinnerBonus(CupWinType cupType, Club CupWinner)
	{
		AddBonusReputationToClub(CupWinner, CupConfig.GetCupWinnerBonus((int)cupType));
	}

	/// <summary>
	/// Each club's bonus is keyed by the pair of its own league ID and the opponent's, so the two
	/// values can differ. A pair missing from the dictionary leaves that bonus at 0.
	/// </summary>
	public void AMNatCupReputationBonus(Club ClubOne, Club ClubTwo)
	{
		int leagueIDClubOne = (int)ClubOne.CurrentLeague.GetLeagueID();
		int leagueIDClubTwo = (int)ClubTwo.CurrentLeague.GetLeagueID();
		decimal ClubOnebonus = new decimal();
		decimal ClubTwoBonus = new decimal();
		CupConfig.GetReputationCupDictionary().TryGetValue(new KeyValuePair<int, int>(leagueIDClubOne, leagueIDClubTwo), out ClubOnebonus);
		CupConfig.GetReputationCupDictionary().TryGetValue(new KeyValuePair<int, int>(leagueIDClubTwo, leagueIDClubOne), out ClubTwoBonus);
		AddBonusReputationToClub(ClubOne, ClubOnebonus);
		AddBonusReputationToClub(ClubTwo, ClubTwoBonus);
	}

	public void CheckForLeagueTopScorer()
	{
		foreach (KeyValuePair<int, Country> nation in nations)
		{
			Dictionary<RulesStore.LeagueID, List<KeyValuePair<Kicker, int>>> goalStats = new Dictionary<RulesStore.LeagueID, List<KeyValuePair<Kicker, int>>>();
			// Each ILeague is cast to League, and Add throws if two leagues of one nation share a
			// league ID.
			foreach (League league in nation.Value.leagues)
			{
				goalStats.Add(league.GetLeagueID(), StatisticsUtil.GetSortedGoalShooters(league.GetTotalMatchDayResults()));
			}
			foreach (KeyValuePair<RulesStore.LeagueID, List<KeyValuePair<Kicker, int>>> goalStat in goalStats)
			{
				// The club of the first kicker in the sorted list gets the bonus, and leagues
				// without scorers are skipped. Bonuses go straight into slot 0, and the ranking is
				// rebuilt once after all nations.
				if (goalStat.Value.Count > 0)
				{
					ReputationHistory[0][goalStat.Value[0].Key.CurrentClub] += MatchAndLeagueConfig.GetLeadingGoalScorerBonus(goalStat.Key);
				}
			}
		}
		UpdateReputationRanking(ReputationRanking, ReputationHistory);
		SetClubReputations(ReputationRanking);
	}

    /// <summary>
    /// Reads CurrentTotalReputation, so it must be current. An empty group gives (0, 0), and
    /// reputations 5, 12 and 8 give (5, 12).
    /// </summary>
    public KeyTuple<decimal, decimal> GetReputationValueRangeInLeague(LeaguesV2.ILeague league)
    {
        // get lower and higher value
        decimal lower = league.Group.Count > 0 ? decimal.MaxValue : new decimal();
        decimal higher = new decimal();
        // Lower starts above every club and higher starts at zero, so higher never drops below
        // zero.
        foreach (Club club in league.Group)
        {
            if (lower > club.CurrentTotalReputation)
                lower = club.CurrentTotalReputation;
            if (higher < club.CurrentTotalReputation)
                higher = club.CurrentTotalReputation;
        }
        return new KeyTuple<decimal, decimal>(lower, higher);
    }

	/// <summary>
	/// For league types 1 through 8, up to the enum's size, stores the mean average strength of
	/// every league of that type across all nations, computing any strength still at 0 first.
	/// </summary>
	private void InitAvgStrengthPerLeague()
    {
		averageStrengthPerLeagueID = new Dictionary<RulesStore.LeagueID, float>();
		foreignLeagueToNormalLeague = new Dictionary<LeaguesV2.ILeague, RulesStore.LeagueID>();
		int LeagueIDCount = System.Enum.GetValues(typeof(RulesStore.LeagueID)).Length;
		for (int leagueID = 0; leagueID < LeagueIDCount; leagueID++)
		{
			if (leagueID == 1 ||
				leagueID == 2 ||
				leagueID == 3 ||
				leagueID == 4 ||
				leagueID == 5 ||
				leagueID == 6 ||
				leagueID == 7 ||
				leagueID == 8)
			{
				List<float> allStrengths = new List<float>();
				foreach (KeyValuePair<int, Country> nation in nations)
				{
					foreach (ILeague league in nation.Value.leagues)
					{
						if (leagueID == (int)league.Type)
						{
							if (league.LeagueAverageStrength == 0f)
								LeagueHelper.CalculateLeagueAverageStrength(league);
							allStrengths.Add(league.LeagueAverageStrength);
						}
					}
				}
				// Average throws on an empty list, so each of these league types must exist in at
				// least one nation.
				averageStrengthPerLeagueID.Add((RulesStore.LeagueID)leagueID, allStrengths.Average());
			}
		}
    }

	/// <summary>
	/// Picks the table entry closest to the foreign league's strength. For example, strength 62
	/// against averages 70, 60 and 50 gives distances 8, 2 and 12, so the second ID wins.
	/// ForeignLeague comes back only if the table is empty.
	/// </summary>
	private RulesStore.LeagueID GetLeagueIDBasedOnAvgStrength(ILeague foreignLeague)
    {
		RulesStore.LeagueID leagueId = RulesStore.LeagueID.ForeignLeague;
		// -1 marks that nothing has been taken yet, so the first entry always wins; on a tie the
		// earlier entry stays.
		float distance = -1;
		if (foreignLeague.LeagueAverageStrength == 0f)
			LeagueHelper.CalculateLeagueAverageStrength(foreignLeague);
		foreach (KeyValuePair<RulesStore.LeagueID, float> avgStrength in averageStrengthPerLeagueID)
        {
			if ((Mathf.Abs(foreignLeague.LeagueAverageStrength - avgStrength.Value) < distance) || distance < 0)
            {
				distance = Mathf.Abs(foreignLeague.LeagueAverageStrength - avgStrength.Value);
				leagueId = avgStrength.Key;
            }
        }
		return leagueId;
    }


	/**
	 * Calculation of the reputation base for clubs on side (used for e.g. stadium and
	 * perimeter sponsoring)
	 */
	public int CalculateSideClubReputationBase(Club targetClub) 
	{
		RulesStore.LeagueID leagueID = targetClub.CurrentLeague.GetLeagueID();
		int currentClubPosition = targetClub.CurrentLeague.GetPositionOfClub(targetClub);
		int leagueCount = targetClub.CurrentLeague.Group.Count;
		return (int)SponsorBonusConfig.GetValueAt(leagueID, leagueCount, currentClubPosition, targetClub.Nation);
	}

	public int GetSponsorBonusReputationForClub(RulesStore.LeagueID currentLid, int leagueCount, int currentClubPosition)
    {
		// Uses the nation of the current user's club, whatever league values are passed, and keeps
		// it in userNation.
		userNation = GameManager.Instance.GetClubOfCurrentUser().Nation;
		return (int)MainSponsorBonusConfig.GetValueAt(currentLid, leagueCount, currentClubPosition, userNation);
	}

	/// <summary>
	/// Divides the club's side base by the first ranking value, so 500 / 1000 gives 0.5. The
	/// division is in float, so a top value of 0 gives infinity or NaN instead of throwing.
	/// </summary>
	public float CalculateStadiumAndPerimeterSponsorAdditionalFactor(Club userClub)
	{
		float sponsorBonusTopValue = GetSponsorBonusTopValue();
		return CalculateSideClubReputationBase(userClub) / sponsorBonusTopValue;
	}

	private float GetSponsorBonusTopValue()
    {
		return SponsorBonusConfig.ClubReputationRankingValues[0];
	}

}
