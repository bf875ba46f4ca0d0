/*
 * Loads the quest pools from JSON files when the component wakes and hands them out by quest
 * category. QuestConfigs owns six sub-config objects; Awake calls InitializeConfigs, which runs
 * each sub-config's Initialize so its list or dictionary fields are filled, and the getters read
 * those fields, so they rely on that step having run. Each getter maps an enum value to one pool
 * and returns that list itself, not a copy, so a caller that edits it changes what later callers
 * see. The config object classes are the shapes the JSON entries deserialize into, and
 * SeasonalQuestConfigs also keys league placement pools by nation and league tier.
 */
using Career.Quest;
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestConfigs : MonoBehaviour
{
	/// <summary>
	/// Each sub-config is filled in place by InitializeConfigs; the getters below only read the
	/// pools they hold.
	/// </summary>
	[Header("SubConfigs")]
	public SeasonalQuestConfigs SeasonalQuestConfigurations;
	public StadiumAndInfrastructureConfigs StadiumAndInfrastructureConfigurations;
	public SquadAndYouthQuestConfigs SquadAndYouthQuestConfigurations;
	public NextEnemyQuestConfigs NextEnemyQuestConfigurations;
	public ClubAndFinancesQuestConfigs ClubAndFinancesQuestConfigurations;
	public GeneralQuestDataConfig GeneralQuestDataConfigurations;

	[Header("ConfigData")]

	[Header("Base EXP reward, for interior and club ground upgrades")]
	public int ConstructionUpgradeQuestBaseEXP;
	[Header("Divisor that will be applied to construction cost, to get the experience reward for interior and club ground upgrades")]
	public float ConstructionUpgradeQuestCostEXPFactor;

	/// <summary>
	/// Unity calls Awake once when the component's object is loaded, before any Start method in the
	/// same load, so the pools exist before other components begin querying them.
	/// </summary>
	void Awake()
	{
		InitializeConfigs();
	}

	/// <summary>
	/// Public so the pools can be rebuilt. The seasonal, squad and stadium sub-configs assign newly
	/// deserialized collections, so a second call replaces earlier pools, and any caller edits to
	/// them, instead of appending.
	/// </summary>
	public void InitializeConfigs()
	{
		SeasonalQuestConfigurations.Initialize();
		StadiumAndInfrastructureConfigurations.Initialize();
		SquadAndYouthQuestConfigurations.Initialize();
		NextEnemyQuestConfigurations.Initialize();
		ClubAndFinancesQuestConfigurations.Initialize();
		GeneralQuestDataConfigurations.Initialize();
	}

	/// <summary>
	/// Maps a stadium-and-infrastructure ID to its pool. An enum value outside the three cases logs
	/// an error and yields null, so callers must check for null.
	/// </summary>
	public List<StadiumAndInfrastructureQuestConfigObject> GetStadiumAndInfrastructureQuestsByID(StadiumAndInfrastructureQuestIDs contentType)
	{
		switch (contentType)
		{
			case StadiumAndInfrastructureQuestIDs.Stadium:
				return StadiumAndInfrastructureConfigurations.StadiumQuestPool;
			case StadiumAndInfrastructureQuestIDs.ClubGrounds:
				return StadiumAndInfrastructureConfigurations.ClubGroundsQuestPool;
			case StadiumAndInfrastructureQuestIDs.Merchandise:
				return StadiumAndInfrastructureConfigurations.MerchandiseQuestPool;
			default:
				Debug.LogError("ID: " + contentType.ToString() + " is not a valid StadiumAndInfrastructure Type");
				return null;
		}
	}

	/// <summary>
	/// Same pattern as the stadium getter: Squad, Youth and Team each select one
	/// SquadAndYouthQuestConfigs list, and anything else logs and returns null.
	/// </summary>
	public List<SquadAndYouthQuestConfigObject> GetSquadAndYouthQuestsByID(SquadAndYouthQuestIDs contentType)
	{
		switch (contentType)
		{
			case SquadAndYouthQuestIDs.Squad:
				return SquadAndYouthQuestConfigurations.SquadQuestPool;
			case SquadAndYouthQuestIDs.Youth:
				return SquadAndYouthQuestConfigurations.YouthQuestPool;
			case SquadAndYouthQuestIDs.Team:
				return SquadAndYouthQuestConfigurations.TeamQuestPool;
			default:
				Debug.LogError("ID: " + contentType.ToString() + " is not a valid SquadAndYouth Type");
				return null;
		}
	}

	/// <summary>
	/// Bilance, Sponsoring and Transfer each select one ClubAndFinancesQuestConfigs list; other
	/// values log an error and return null.
	/// </summary>
	public List<ClubAndFinancesQuestConfigObject> GetClubAndFinancesQuestByID(ClubAndFinancesQuestIDs contentType)
	{
		switch (contentType)
		{
			case ClubAndFinancesQuestIDs.Bilance:
				return ClubAndFinancesQuestConfigurations.BilanceQuestPool;
			case ClubAndFinancesQuestIDs.Sponsoring:
				return ClubAndFinancesQuestConfigurations.SponsoringQuestPool;
			case ClubAndFinancesQuestIDs.Transfer:
				return ClubAndFinancesQuestConfigurations.TransferQuestPool;
			default:
				Debug.LogError("ID: " + contentType.ToString() + " is not a valid ClubAndFinances Type");
				return null;
		}
	}

	/// <summary>
	/// MatchResult, Sportiness and Fairness each select one NextEnemyQuestConfigs list; other
	/// values log an error and return null.
	/// </summary>
	public List<NextEnemyQuestConfigObject> GetNextEnemyQuestsByID(NextEnemyQuestIDs contentType)
	{
		switch (contentType)
		{
			case NextEnemyQuestIDs.MatchResult:
				return NextEnemyQuestConfigurations.MatchResultQuestPool;
			case NextEnemyQuestIDs.Sportiness:
				return NextEnemyQuestConfigurations.SportinessQuestPool;
			case NextEnemyQuestIDs.Fairness:
				return NextEnemyQuestConfigurations.FairnessQuestPool;
			default:
				Debug.LogError("ID: " + contentType.ToString() + " is not a valid NextEnemy Type");
				return null;
		}
	}

	/// <summary>
	/// Only SeasonObjective uses the nation and league arguments. They form the dictionary key, and
	/// the indexer throws KeyNotFoundException when no pool was added for that pair. The defaults
	/// (-1, ForeignLeague) form a pair Initialize never adds, so a SeasonObjective request must
	/// pass a real nation and league. Points and Goals ignore both arguments.
	/// </summary>
	public List<SeasonLeagueQuestConfigObject> GetSeasonalLeagueQuestsByID(SeasonLeagueQuestIDs contentType, int nationID = -1,
		RulesStore.LeagueID leagueID = RulesStore.LeagueID.ForeignLeague)
	{
		// KeyValuePair is a struct compared field by field, so this newly built pair matches the
		// one added in Initialize whenever nation and league are equal.
		var key = new KeyValuePair<int, RulesStore.LeagueID>(nationID, leagueID);
		
		switch (contentType)
		{
			case SeasonLeagueQuestIDs.SeasonObjective:
				return SeasonalQuestConfigurations.LeagueSeasonPlacementQuestPool[key];
			case SeasonLeagueQuestIDs.Points:
				return SeasonalQuestConfigurations.LeagueSeasonPointsQuestPool;
			case SeasonLeagueQuestIDs.Goals:
				return SeasonalQuestConfigurations.LeagueSeasonGoalsQuestPool;
			default:
				UnityEngine.Debug.LogError("ID: " + contentType.ToString() + " is not a valid SeasonalLeague Type");
				return null;
		}
	}

	public List<SeasonNationalQuestConfigObject> GetSeasonalNatCupQuestsByID(SeasonNationalCupQuestIDs contentType)
	{
		switch (contentType)
		{
			case SeasonNationalCupQuestIDs.SeasonObjective:
				return SeasonalQuestConfigurations.NatCupSeasonQuestPool;
			case SeasonNationalCupQuestIDs.CupRound:
				return SeasonalQuestConfigurations.NatCupSeasonQuestPool;
			default:
				UnityEngine.Debug.LogError("ID: " + contentType.ToString() + " is not a valid SeasonNationalCup Type");
				return null;
		}
	}

	/// <summary>
	/// EuropeLeague and ChampionsLeague each return their own list; every other value logs an error
	/// and returns null.
	/// </summary>
	public List<SeasonInternationalQuestConfigObject> GetSeasonInternationalCupQuestsByID(SeasonInternationalCupType contentType)
	{
		switch (contentType)
		{
			case SeasonInternationalCupType.EuropeLeague:
				return SeasonalQuestConfigurations.EuropeLeagueQuestConfigObjects;
			case SeasonInternationalCupType.ChampionsLeague:
				return SeasonalQuestConfigurations.ChampionsLeagueQuestConfigObject;
			case SeasonInternationalCupType.WorldCup:
				UnityEngine.Debug.LogError("ID: " + contentType.ToString() + " is not yet implemented");
				return null;
			default:
				UnityEngine.Debug.LogError("ID: " + contentType.ToString() + " is not a valid InternationalCup Type");
				return null;
		}
	}

	/// <summary>
	/// Returns the general quest data's difficulty modifier for this chairman type, read straight
	/// through its indexer with no fallback value applied here.
	/// </summary>
	public float GetChairmenModifierForSeasonalQuestDifficulty(Enums.Club.ChairmenType type)
	{
		return GeneralQuestDataConfigurations.ClubChairmenQuestModifier[type];
	}
}

/// <summary>
/// Base shape of one quest entry in the JSON files. The three lists run in parallel by index.
/// ReturnLeagueQuestByID reads only index 0 of each, so every list needs at least one element or
/// that call throws ArgumentOutOfRangeException.
/// </summary>
[Serializable]
public class QuestConfigObject
{
	public QuestContentTypes QuestContentType;
	public QuestTypes QuestType;
	public List<int> ExperiencePoints;
	public List<string> DescriptionLocaKeys;
	public List<float> WinConditions;
}
/// <summary>
/// Adds the group number that ReturnLeagueQuestByID compares with its id argument. The league,
/// national cup and international entry types derive from this class.
/// </summary>
[Serializable]
public class ConfigObjsWithQuestGroup : QuestConfigObject
{
	public int QuestGroup;
}
[Serializable]
public class StadiumAndInfrastructureQuestConfigObject : QuestConfigObject
{
	public StadiumAndInfrastructureQuestIDs ID;
}
[Serializable]
public class SquadAndYouthQuestConfigObject : QuestConfigObject
{
	public SquadAndYouthQuestIDs ID;
}
[Serializable]
public class SeasonNationalQuestConfigObject : ConfigObjsWithQuestGroup
{
	public SeasonNationalCupQuestIDs ID;
}
[Serializable]
public class SeasonLeagueQuestConfigObject : ConfigObjsWithQuestGroup
{
	public SeasonLeagueQuestIDs ID;
}
[Serializable]
public class SeasonInternationalQuestConfigObject : ConfigObjsWithQuestGroup
{
	public SeasonInternationalQuestIDs ID;
}
[Serializable]
public class NextEnemyQuestConfigObject : QuestConfigObject
{
	public NextEnemyQuestIDs ID;
	public NextEnemyQuestType Type;
}
[Serializable]
public class ClubAndFinancesQuestConfigObject : QuestConfigObject
{
	public ClubAndFinancesQuestIDs ID;
}

/// <summary>
/// Holds the season-long quest pools: league placement pools per nation and league tier, plus
/// single pools for league points, league goals, the national cup and the two international cups.
/// </summary>
[Serializable]
public class SeasonalQuestConfigs : IQuestSubConfig
{
	/// <summary>
	/// Each name is passed to JsonQuestDeserializationHelper.DeserializeData in Initialize. The
	/// fifteen placement files are paired there with a nation ID and a league tier.
	/// </summary>
	private string _seasonGERFirstLeaguePlacementFileName = "GERSeasonalFirstLeaguePlacingQuestData.Json";
	private string _seasonGERSecondLeaguePlacementFileName = "GERSeasonalSecondLeaguePlacingQuestData.Json";
	private string _seasonGERThirdLeaguePlacementFileName = "GERSeasonalThirdLeaguePlacingQuestData.Json";
	private string _seasonENGFirstLeaguePlacementFileName = "ENGSeasonalFirstLeaguePlacingQuestData.Json";
	private string _seasonENGSecondLeaguePlacementFileName = "ENGSeasonalSecondLeaguePlacingQuestData.Json";
	private string _seasonENGThirdLeaguePlacementFileName = "ENGSeasonalThirdLeaguePlacingQuestData.Json";
	private string _seasonFRAFirstLeaguePlacementFileName = "FRASeasonalFirstLeaguePlacingQuestData.Json";
	private string _seasonFRASecondLeaguePlacementFileName = "FRASeasonalSecondLeaguePlacingQuestData.Json";
	private string _seasonFRAThirdLeaguePlacementFileName = "FRASeasonalThirdLeaguePlacingQuestData.Json";
	private string _seasonITAFirstLeaguePlacementFileName = "ITASeasonalFirstLeaguePlacingQuestData.Json";
	private string _seasonITASecondLeaguePlacementFileName = "ITASeasonalSecondLeaguePlacingQuestData.Json";
	private string _seasonITAThirdLeaguePlacementFileName = "ITASeasonalThirdLeaguePlacingQuestData.Json";
	private string _seasonSPAFirstLeaguePlacementFileName = "SPASeasonalFirstLeaguePlacingQuestData.Json";
	private string _seasonSPASecondLeaguePlacementFileName = "SPASeasonalSecondLeaguePlacingQuestData.Json";
	private string _seasonSPAThirdLeaguePlacementFileName = "SPASeasonalThirdLeaguePlacingQuestData.Json";
	private string _seasonLeaguePointsFileName = "SeasonalLeaguePointsQuestData.Json";
	private string _seasonLeagueGoalsFileName = "SeasonalLeagueGoalsQuestData.Json";
	private string _natCupSeasonFileName = "SeasonalNatCupQuestData.Json";
	private string _europeLeagueSeasonFileName = "SeasonalInternationalCupEuropeLeagueQuestData.Json";
	private string _championsLeagueSeasonFileName = "SeasonalInternationalCupChampionsLeagueQuestData.Json";

	/// <summary>
	/// Keyed by (nation ID, league tier), with the placement quest list for that league as the
	/// value. Only Initialize fills it, adding fifteen entries.
	/// </summary>
	public Dictionary<KeyValuePair<int, RulesStore.LeagueID>, List<SeasonLeagueQuestConfigObject>> LeagueSeasonPlacementQuestPool;
	public List<SeasonLeagueQuestConfigObject> LeagueSeasonPointsQuestPool;
	public List<SeasonLeagueQuestConfigObject> LeagueSeasonGoalsQuestPool;
	public List<SeasonNationalQuestConfigObject> NatCupSeasonQuestPool;
	public List<SeasonInternationalQuestConfigObject> EuropeLeagueQuestConfigObjects;
	public List<SeasonInternationalQuestConfigObject> ChampionsLeagueQuestConfigObject;

	public void Initialize()
	{
		// A new dictionary on every run means a repeated Initialize call does not hit Add's
		// ArgumentException for duplicate keys.
		LeagueSeasonPlacementQuestPool = new Dictionary<KeyValuePair<int, RulesStore.LeagueID>, List<SeasonLeagueQuestConfigObject>>();
		// Five nation IDs, each paired with First, Second and Third league. Adding a nation takes
		// a new file name field and three Add calls here, and repeating a key within one run would
		// make Add throw.
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(21, RulesStore.LeagueID.FirstLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonGERFirstLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(21, RulesStore.LeagueID.SecondLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonGERSecondLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(21, RulesStore.LeagueID.ThirdLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonGERThirdLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(14, RulesStore.LeagueID.FirstLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonENGFirstLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(14, RulesStore.LeagueID.SecondLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonENGSecondLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(14, RulesStore.LeagueID.ThirdLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonENGThirdLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(18, RulesStore.LeagueID.FirstLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonFRAFirstLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(18, RulesStore.LeagueID.SecondLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonFRASecondLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(18, RulesStore.LeagueID.ThirdLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonFRAThirdLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(27, RulesStore.LeagueID.FirstLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonITAFirstLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(27, RulesStore.LeagueID.SecondLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonITASecondLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(27, RulesStore.LeagueID.ThirdLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonITAThirdLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(45, RulesStore.LeagueID.FirstLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonSPAFirstLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(45, RulesStore.LeagueID.SecondLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonSPASecondLeaguePlacementFileName));
		LeagueSeasonPlacementQuestPool.Add(new KeyValuePair<int, RulesStore.LeagueID>(45, RulesStore.LeagueID.ThirdLeague),
			JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonSPAThirdLeaguePlacementFileName));

		LeagueSeasonPointsQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonLeaguePointsFileName);
		LeagueSeasonGoalsQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<SeasonLeagueQuestConfigObject>>(_seasonLeagueGoalsFileName);
		NatCupSeasonQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<SeasonNationalQuestConfigObject>>(_natCupSeasonFileName);
		EuropeLeagueQuestConfigObjects = JsonQuestDeserializationHelper.DeserializeData<List<SeasonInternationalQuestConfigObject>>(_europeLeagueSeasonFileName);
		ChampionsLeagueQuestConfigObject = JsonQuestDeserializationHelper.DeserializeData<List<SeasonInternationalQuestConfigObject>>(_championsLeagueSeasonFileName);
	}

	/// <summary>
	/// Finds the placement quest whose QuestGroup equals id in the pool for the club's nation and
	/// current league, and turns it into a runtime SeasonLeagueQuest. The dictionary indexer throws
	/// KeyNotFoundException when the club's pair has no pool.
	/// </summary>
	public SeasonLeagueQuest ReturnLeagueQuestByID(int id, Club club)
	{
		var pairKey = new KeyValuePair<int, RulesStore.LeagueID>(club.NationID, club.CurrentLeague.GetLeagueID());
		var potQuests = LeagueSeasonPlacementQuestPool[pairKey];
		SeasonLeagueQuest questToReturn = null;

		// Scans the whole list without stopping, so when several entries share a group the last
		// one wins. For example, with groups 1, 2, 2 and id 2, the third entry is returned.
		foreach (var quest in potQuests)
		{
			if (quest.QuestGroup == id)
			{
				// Uses only the first element of each parallel list and passes an empty string as
				// the last constructor argument.
				questToReturn = new SeasonLeagueQuest(quest.ID, quest.QuestType, quest.WinConditions[0], quest.ExperiencePoints[0],
					quest.DescriptionLocaKeys[0], "");
				questToReturn.QuestGroup = quest.QuestGroup;
			}
		}

		// When no group matches, questToReturn stays null. The error is logged and null is still
		// returned, so callers must check.
		if (questToReturn == null)
		{
			Debug.LogError("Quest with the ID: " + id.ToString() + " is not existing or could not be found.");
		}

		return questToReturn;
	}
}

/// <summary>
/// Loads the squad, team and youth quest lists from one JSON file each; GetSquadAndYouthQuestsByID
/// chooses among them.
/// </summary>
[Serializable]
public class SquadAndYouthQuestConfigs : IQuestSubConfig
{
	private string _squadFileName = "SquadAndYouthSquadQuestData.Json";
	private string _teamFileName = "SquadAndYouthTeamQuestData.Json";
	private string _youthFileName = "SquadAndYouthYouthQuestData.Json";

	public List<SquadAndYouthQuestConfigObject> SquadQuestPool;
	public List<SquadAndYouthQuestConfigObject> TeamQuestPool;
	public List<SquadAndYouthQuestConfigObject> YouthQuestPool;

	public void Initialize()
	{
		SquadQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<SquadAndYouthQuestConfigObject>>(_squadFileName);
		TeamQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<SquadAndYouthQuestConfigObject>>(_teamFileName);
		YouthQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<SquadAndYouthQuestConfigObject>>(_youthFileName);
	}

}

/// <summary>
/// Same loading pattern for the club ground, merchandise and stadium pools that
/// GetStadiumAndInfrastructureQuestsByID returns.
/// </summary>
[Serializable]
public class StadiumAndInfrastructureConfigs : IQuestSubConfig
{
	private string _clubGroundFileName = "FinancesAndInfrastructureClubGroundQuestData.Json";
	private string _merchandiseFileName = "FinancesAndInfrastructureMerchandiseQuestData.Json";
	private string _stadiumFileName = "FinancesAndInfrastructureStadiumQuestData.Json";

	public List<StadiumAndInfrastructureQuestConfigObject> ClubGroundsQuestPool;
	public List<StadiumAndInfrastructureQuestConfigObject> MerchandiseQuestPool;
	public List<StadiumAndInfrastructureQuestConfigObject> StadiumQuestPool;

	public void Initialize()
	{
		ClubGroundsQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<StadiumAndInfrastructureQuestConfigObject>>(_clubGroundFileName);
		MerchandiseQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<StadiumAndInfrastructureQuestConfigObject>>(_merchandiseFileName);
		StadiumQuestPool = JsonQuestDeserializationHelper.DeserializeData<List<StadiumAndInfrastructureQuestConfigObject>>(_stadiumFileName);
	}
}
