/*
 * Coordinates quest completion checks for a user and hands each kind of check to a
 * sub-completioner that receives this object. It keeps a cached list of the user's league clubs
 * sorted by average strength, which the sub-completioners read through a getter. The full
 * every-turn check refreshes that cache first, runs four quest categories and then updates
 * progression. A second overload runs a single category without refreshing the cache. The
 * season-end check runs five objective checks in order and then updates progression. Each entry
 * point rebuilds its sub-completioner with a warning if the reference is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Career.Quest;

public class QuestCompletioner
{
	//public sub things
	public OnDemandQuestCompletioner OnDemandCompl;

	//private vars
	private readonly CoreData _coreDataRef;
	private readonly QuestDataHelper _questDataHelper;
	/// <summary>
	/// Cache filled by UpdateSortedClubsByAverageStrength and read by the sub-completioners through
	/// GetSortedLeagueClubsByAverageStrength.
	/// </summary>
	private List<Tuple<int, Club, float>> _sortedLeagueClubsByAverageStrength;
	private OnEveryTurnQuestCompletioner _onEveryTurnCompl;
	private OnSeasonEndQuestCompletioner _onSeasonEndCompl;

	//Constructor
	public QuestCompletioner(CoreData data, QuestDataHelper questDataHelper)
	{
		_coreDataRef = data;
		_questDataHelper = questDataHelper;

		// Starts empty, so the getter returns an empty list rather than null before the first
		// update.
		_sortedLeagueClubsByAverageStrength = new List<Tuple<int, Club, float>>();

		// Each sub-completioner gets this instance so it can reach the cached list and the helper.
		OnDemandCompl = new OnDemandQuestCompletioner(this, data);
		_onEveryTurnCompl = new OnEveryTurnQuestCompletioner(this, _coreDataRef, _questDataHelper);
		_onSeasonEndCompl = new OnSeasonEndQuestCompletioner(this, _coreDataRef, _questDataHelper);
	}

	/// <summary>
	/// Rebuilds the cache from the league of the user's current club and replaces the previous
	/// list.
	/// </summary>
	public void UpdateSortedClubsByAverageStrength(int userID)
	{
		_sortedLeagueClubsByAverageStrength = _questDataHelper.GetSortedAverageLeagueClubStrength(_coreDataRef.Users[userID].currentClub.CurrentLeague, true);
	}
	public List<Tuple<int, Club, float>> GetSortedLeagueClubsByAverageStrength() { return _sortedLeagueClubsByAverageStrength; }
    public QuestDataHelper GetQuestDataHelper()
    {
        return _questDataHelper;
    }
	/// <summary>
	/// The full per-turn pass for userID.
	/// </summary>
	public void CheckEveryTurnQuestComplete(int userID)
	{
		if (_onEveryTurnCompl == null)
		{
			_onEveryTurnCompl = new OnEveryTurnQuestCompletioner(this, _coreDataRef, _questDataHelper);
			Debug.LogWarning("Warning: Tried to check every turn quests, but every turn completioner object is empty! Fixed that by creating the object again.");
		}

		// The cache is refreshed before the category checks so they see current club strengths.
		UpdateSortedClubsByAverageStrength(userID);

		_onEveryTurnCompl.CheckSeasonLeagueQuests(userID);
		_onEveryTurnCompl.CheckSeasonNationalQuests(userID);
		_onEveryTurnCompl.CheckSeasonInternationalQuests(userID);
		_onEveryTurnCompl.CheckStadiumAndInfrastructureQuests(userID);

        // Progression is updated once, after all four categories have been checked.
        GameManager.Instance.ProgressionSys.SetProgression();
	}

	/// <summary>
	/// Runs only the every-turn check for questType and does not refresh the strength cache; types
	/// with no every-turn quests only log a warning.
	/// </summary>
	public void CheckEveryTurnQuestComplete(int userID, QuestContentTypes questType)
	{
		if (_onEveryTurnCompl == null)
		{
			_onEveryTurnCompl = new OnEveryTurnQuestCompletioner(this, _coreDataRef, _questDataHelper);
			Debug.LogWarning("Warning: Tried to check every turn quests, but every turn completioner object is empty! Fixed that by creating the object again.");
		}

		switch (questType)
		{
			case QuestContentTypes.SeasonLeague:
				_onEveryTurnCompl.CheckSeasonLeagueQuests(userID);
				break;
			case QuestContentTypes.SeasonNational:
				_onEveryTurnCompl.CheckSeasonNationalQuests(userID);
				break;
			case QuestContentTypes.SeasonInternational:
				_onEveryTurnCompl.CheckSeasonInternationalQuests(userID);
				break;
			case QuestContentTypes.NextEnemy:
				Debug.LogWarning($"Tried to check every turn quest for quest Type: {questType.ToString()} but there are no every turn quests for this type!");
				break;
			case QuestContentTypes.ClubAndFinances:
				Debug.LogWarning($"Tried to check every turn quest for quest Type: {questType.ToString()} but there are no every turn quests for this type!");
				break;
			case QuestContentTypes.StadiumAndInfrastructure:
				_onEveryTurnCompl.CheckStadiumAndInfrastructureQuests(userID);
				break;
			case QuestContentTypes.SquadAndYouth:
				Debug.LogWarning($"Tried to check every turn quest for quest Type: {questType.ToString()} but there are no every turn quests for this type!");
				break;
			default:
				Debug.LogWarning($"Tried to check every turn quest for quest Type: {questType.ToString()} but there are no every turn quests for this type!");
				break;
		}

        GameManager.Instance.ProgressionSys.SetProgression();
	}

	/// <summary>
	/// Runs the season-end checks in this order: league, national cup, international, club
	/// finances, then squad worth. It does not refresh the strength cache, so the league check sees
	/// the list from the last refresh.
	/// </summary>
	public void CheckSeasonObjectiveQuestsComplete(int userID)
	{
		if (_onSeasonEndCompl == null)
		{
			_onSeasonEndCompl = new OnSeasonEndQuestCompletioner(this, _coreDataRef, _questDataHelper);
			Debug.LogWarning("Warning: Tried to check season objective quests, but season end completioner object is empty! Fixed that by creating the object again.");
		}

		_onSeasonEndCompl.CheckSeasonLeagueObjectiveQuest(userID);
        _onSeasonEndCompl.CheckSeasonNationalObjectiveQuest(userID);
        _onSeasonEndCompl.CheckSeasonInternationalObjectiveQuest(userID);
        _onSeasonEndCompl.CheckClubAndFinancesBilanceQuest(userID);
        _onSeasonEndCompl.CheckSquadAndYouthClubWorthSeasonObjectiveQuest(userID);

        // Progression is updated after all five season quests are settled.
        GameManager.Instance.ProgressionSys.SetProgression();
    }


}
