/*
 * Runs the scouting missions for the current user. Running missions are kept by scout ID, advanced
 * once per CalculateProcess call, and on completion turned into results, costs and an archive
 * entry. Network missions raise an area's coverage and may generate a new kicker. Scouting
 * missions filter the existing leagues for kickers that match the mission's criteria and queue a
 * follow-up copy of themselves. Watch missions pick one favourited kicker. Finished missions are
 * archived per scout in FinishedMissions, and two lookups mirror their result kickers so that
 * already scouted kickers are left out of later searches.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class ScoutingMissionHandler
{
    /// <summary>
    /// Restarted copies of finished scouting missions wait here until CalculateProcess has finished
    /// enumerating Missions. StartMission writes into that dictionary, and changing it during the
    /// enumeration would throw.
    /// </summary>
    private Queue<ScoutMission> RestartMissions = new Queue<ScoutMission>();

    /// <summary>
    /// Running missions keyed by scout ID, so a scout holds at most one; both StartMission
    /// overloads replace any existing entry for the same scout.
    /// </summary>
    public Dictionary<int, ScoutMission> Missions;
    /// <summary>
    /// Archive of completed missions, keyed by scout ID with one list per scout.
    /// MarkMissionAsFinished appends to it, and RemoveOldMissions and DeleteScoutMission prune it.
    /// </summary>
    public Dictionary<int, List<ScoutMission>> FinishedMissions;
    /// <summary>
    /// When one kicker appears in several archived missions, the entry added first is kept, because
    /// later additions are skipped.
    /// </summary>
    public Dictionary<Kicker, ScoutMission> KickerScoutMissionDict; // Used for finding scoutID of a kicker. Initializes when loading existing FinishedMissions or when scout missions are completed.

    /// <summary>
    /// The league ID is handed to kicker generation for network missions, and staffMgr resolves
    /// scout IDs to scouts in most methods here.
    /// </summary>
    RulesStore.LeagueID userLeagueID;
    StaffManager staffMgr;

    // User Scouted Lists 
    // Used for Hide or Ignore results of ScoutMissions by user later.
    public Dictionary<int, bool> ScoutedKickerIDDictionary;

    public ScoutingMissionHandler(RulesStore.LeagueID leagueID, ScoutData scoutData, StaffManager staffManager)
    {
        // The saved running missions are adopted as the live dictionary, not copied, so changes
        // made here are also visible through scoutData. Each of their scouts is marked occupied,
        // provided the staff manager still returns that scout.
        Missions = scoutData.RunningMissions;
        foreach (var mission in Missions)
        {
            if (staffManager.GetScout(mission.Value.ScoutID) != null)
            {
                staffManager.GetScout(mission.Value.ScoutID).Occupied = true;
            }
        }

        ScoutedKickerIDDictionary = new Dictionary<int, bool>();
        FinishedMissions = new Dictionary<int, List<ScoutMission>>();
        KickerScoutMissionDict = new Dictionary<Kicker, ScoutMission>();

        // An empty saved archive is not adopted, and the freshly created dictionary is kept
        // instead.
        if (scoutData.FinishedMissions.Count > 0)
        {
            FinishedMissions = scoutData.FinishedMissions;
        }
        // Rebuilds both kicker lookups from the archive, because only the missions themselves come
        // from scoutData. A kicker found by several missions maps to the first mission visited.
        foreach (KeyValuePair<int, List<ScoutMission>> pair in FinishedMissions)
        {
            foreach (ScoutMission mission in pair.Value)
            {
                foreach (Kicker kicker in mission.ResultList)
                {
                    if (!ScoutedKickerIDDictionary.ContainsKey(kicker.ID))
                    {
                        ScoutedKickerIDDictionary.Add(kicker.ID, true);
                    }
                    if (!KickerScoutMissionDict.ContainsKey(kicker))
                    {
                        KickerScoutMissionDict.Add(kicker, mission);
                    }
                }
            }
        }

        userLeagueID = leagueID;
        staffMgr = staffManager;
    }

    #region Core Functions

    /// <summary>
    /// Advances every running mission with ProgressDays and finishes those that reach zero
    /// remaining days. Archiving and freeing the scout happen in MarkMissionAsFinished. Next the
    /// finished scout IDs are removed, expired archive entries are pruned, and only then are the
    /// queued scouting restarts started. Starting restarts last keeps the removal loop, which
    /// targets the same scout IDs, from deleting them.
    /// </summary>
    public void CalculateProcess()
    {
        User user = GameManager.Instance.GetCurrentUser();
        // One inbox container is shared by all missions finished in this call. Handlers append
        // entries to it and use its current entry count as the index of the next entry.
        Inbox.ScoutingContainer inboxData =
            new Inbox.ScoutingContainer(GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(user), user.userID);

        List<int> scoutArchiveIDList = new List<int>(); /* The array is only filled when a mission is finished. These finished missions will later be deleted from the active set of missions. */

        // Scout IDs of finished missions are only collected here and removed after the loop,
        // because removing from a dictionary inside foreach throws InvalidOperationException.
        foreach (KeyValuePair<int, ScoutMission> pair in Missions)
        {
            ScoutMission mission = pair.Value;
            mission.ProgressDays();

            /* Check if mission is finished. Call corresponding methods. */
            if (mission.RemainingDays == 0)
            {
                /* Check MissionType and call the corresponding follow up function. */
                if (mission.missionType == ScoutMission.MissionType.Network)
                {
                    // The scout ID is recorded before the handler runs. A finished mission whose
                    // type matches none of the three branches is neither archived nor removed.
                    scoutArchiveIDList.Add(mission.GetScoutID());
                    // Each handler returns the mission object it was given with its results added,
                    // so MarkMissionAsFinished archives the instance that holds those results.
                    this.MarkMissionAsFinished(this.HandleFinishedNetworkMission(mission, inboxData, pair.Key));
                }
                else if (mission.missionType == ScoutMission.MissionType.Scouting)
                {
                    scoutArchiveIDList.Add(mission.GetScoutID());
                    this.MarkMissionAsFinished(this.HandleFinishedScoutingMission(mission, inboxData, pair.Key));
                }
                else if (mission.missionType == ScoutMission.MissionType.Watch)
                {
                    scoutArchiveIDList.Add(mission.GetScoutID());
                    this.MarkMissionAsFinished(this.HandleFinishedWatchlistMission(mission, inboxData, pair.Key));
                }
            }
        }

        // Move active missions to foldercontainer for finished missions.
        foreach (int scoutID in scoutArchiveIDList)
        {
            Missions.Remove(scoutID);
        }

        // Pruning runs after this call's missions are archived, so IsMissionExpired also checks
        // the missions archived just now.
        this.RemoveOldMissions();

        // Restart old missions that ended this process cycle
        this.RestartScoutMissions();
    }

    #endregion

    #region FinishedMission Handling

    /// <summary>
    /// Collects every favourited kicker from the global kicker table and adds one of them, picked
    /// at random, to the mission's results. With no favourites the result list stays as it was.
    /// Watch missions are not queued for restart, so their scout stays free once
    /// MarkMissionAsFinished has run.
    /// </summary>
    private ScoutMission HandleFinishedWatchlistMission(ScoutMission mission, Inbox.ScoutingContainer data, int key)
    {
        List<Kicker> favoritedKickers = new List<Kicker>();

        foreach (KeyValuePair<int, Kicker> pair in GameManager.Instance.Data.Kickers)
        {
            if (pair.Value.Favorited)
            {
                favoritedKickers.Add(pair.Value);
            }
        }
        if (favoritedKickers.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so the index lies in
            // 0..Count-1.
            int index = UnityEngine.Random.Range(0, favoritedKickers.Count);
            mission.ResultList.Add(favoritedKickers[index]);
        }
        this.HandleDailyMessage(DailyMessageType.WatchListUpdate, mission, staffMgr.GetScout(mission.ScoutID));

        return mission;
    }

    /// <summary>
    /// The key passed as scoutID is the Missions key, which is the scout ID. The area's coverage in
    /// Data.ScoutingAreas is raised before the generation roll. The mission cost is booked whether
    /// or not a kicker was found. For network missions, MarkMissionAsFinished also books the
    /// prorated monthly area cost.
    /// </summary>
    private ScoutMission HandleFinishedNetworkMission(ScoutMission mission, Inbox.ScoutingContainer data, int scoutID)
    {
        User user = GameManager.Instance.GetCurrentUser();

        this.AdjustScoutingRegionCoverage(mission);

        Kicker generateMissionKicker = this.TryGenerateNewKicker(userLeagueID, staffMgr.GetScout(scoutID), mission.GetPassedDays(), mission.GetMissionRegion(), mission.GetCluster(), mission.GetPosition());
        if (generateMissionKicker != null)
        {
            // Each generated kicker raises the area's Kickerfundmodifier. IsANewKickerScouted
            // divides by that value, so every success lowers later odds in the area: going from 1
            // to 2 halves the chance.
            GameManager.Instance.Data.ScoutingAreas[mission.GetMissionArea()].Kickerfundmodifier++;

            mission.AddResultKicker(generateMissionKicker);
            // The entry index is the container's current entry count, so entries from all missions
            // finished in this call get consecutive indexes.
            data.AddEntry(generateMissionKicker.ID, scoutID, data.GetEntryCount(), mission.GetMissionArea());
            this.HandleDailyMessage(DailyMessageType.NetworkUpdate, mission, staffMgr.GetScout(mission.ScoutID));

            if (data.GetEntryCount() > 0)
            {
                GameManager.Instance.InboxMgr.AddInboxData(data, user);
            }
        }

        // Cost of Scout Region
        GameManager.Instance.Finances.ExecuteCost(new LocalizableWordWithParameter("ScoutMission"),
                    mission.GetCost(), FinanceManager.BookingType.KickerTransfers, mission.GetEndDate().GetTimeStamp());

        return mission;
    }

    /// <summary>
    /// Filters the kickers of the existing leagues against the mission's criteria and keeps one to
    /// five of them, or more with chef scout bonuses. It then writes one inbox entry per result
    /// kicker, books the mission cost and queues a copy of the mission to run again. The restart is
    /// queued whether or not anything was found.
    /// </summary>
    private ScoutMission HandleFinishedScoutingMission(ScoutMission mission, Inbox.ScoutingContainer data, int scoutID)
    {
        Debug.LogWarning("Handling finished Scouting Mission");
        User user = GameManager.Instance.GetCurrentUser();

        List<Kicker> foundFittingKickers = this.SearchForFittingKickersBasedOnScoutMission(mission);
        bool returnShow = false;
        // When no skill applies, the fitting kickers come back unsorted and are picked at random
        // below.
        foundFittingKickers = this.SortFoundFittingKickersBasedOnChefScoutSkills(foundFittingKickers, out returnShow);
        List<int> scoutMissionIDs = new List<int>();

        if (foundFittingKickers.Count != 0)
        {
            // Scout can maximum return 5 kickers, unless his chef scout affects this.
            int maxKickersToShow = UnityEngine.Random.Range(1, 6);
            // Example: a roll of 3 plus a determination bonus of 2 gives 5, and an adaptability
            // bonus of 1 on a mission without a target league gives 6. With 4 kickers found, the
            // count is then capped to 4. Without a chef scout no cap is applied, and Take simply
            // returns fewer items when fewer exist.
            if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.Chefscout))
            {
                ChefScout chefScout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Chefscout)[0] as ChefScout;
                StaffSkillsList skillList = GameDesignData.Staff.GetStaffSkillList(StaffConfigs.StaffType.Chefscout);
                StaffSkillObject skillObject = skillList.GetChefScoutDeterminationConfig();
                // The conditional assigns through +=, so with the skill the result is the roll
                // plus the bonus, and without it the roll is unchanged.
                maxKickersToShow = chefScout.HasSkill(skillObject.skillID) ? maxKickersToShow += (int)skillObject.BonusValues[1].value : maxKickersToShow;

                // Adaptability only counts for missions that search all leagues.
                if (!mission.TargetLeagueID.HasValue)
                {
                    skillObject = skillList.GetChefScoutAdaptabilityConfig();
                    maxKickersToShow = chefScout.HasSkill(skillObject.skillID) ? maxKickersToShow += (int)skillObject.BonusValues[0].value : maxKickersToShow;
                }

                // Lower the found Kickers maxKickersToShow in case the found kickers are lower than maxKickersToShow due to chefScout modifiers.
                maxKickersToShow = maxKickersToShow > foundFittingKickers.Count ? foundFittingKickers.Count : maxKickersToShow;
            }
            // Sort kickers before adding them to the mission result
            // For chef scout skills modifiers
            if (returnShow)
            {
                // OrderByDescending is a stable sort, so kickers of equal strength keep the order
                // produced by SortFoundFittingKickersBasedOnChefScoutSkills.
                foundFittingKickers = foundFittingKickers.OrderByDescending(x => x.Strength).ToList();
            }
            else
            {
                // Without an applicable skill the list is shuffled, so Take picks a random subset.
                foundFittingKickers = foundFittingKickers.Shuffle().ToList();
            }
            mission.ResultList.AddRange(foundFittingKickers.Take(maxKickersToShow));

            // The IDs of all kickers in the mission's result list feed the inbox entries below.
            scoutMissionIDs.AddRange(mission.ResultList.ConvertAll(k => k.ID));

            foundFittingKickers.RemoveAll(x => mission.ResultList.Contains(x));
        }
        // Each result kicker gets an entry with area None, because scouting missions search
        // leagues rather than a scouting area.
        if (scoutMissionIDs.Count > 0)
        {
            foreach (int kickerID in scoutMissionIDs)
            {
                data.AddEntry(kickerID, scoutID, data.GetEntryCount(), ScoutingArea.Area.None);
            }
            this.HandleDailyMessage(DailyMessageType.ScoutUpdate, mission, staffMgr.GetScout(mission.ScoutID));
        }
        // Cost of Scout Mission
        GameManager.Instance.Finances.ExecuteCost(new LocalizableWordWithParameter("ScoutMission"),
                    mission.GetCost(), FinanceManager.BookingType.KickerTransfers, mission.GetEndDate().GetTimeStamp());

        // The copy is queued rather than started because the caller is still enumerating Missions.
        this.PrepareScoutMissionForRestart(mission);

        return mission;
    }

    /// <summary>
    /// Walks countries, their leagues, the clubs in each league's Group and those clubs' kickers.
    /// It narrows by target country only when that ID is above 0, by target league only when one is
    /// set, and by target club only when its ID is not negative. Every remaining kicker goes
    /// through CompareKickerDataToMissionData. The skill ID list is built once before the walk, not
    /// once per kicker.
    /// </summary>
    private List<Kicker> SearchForFittingKickersBasedOnScoutMission(ScoutMission mission)
    {
        // Check all existing kickers that fit the mission scouting type. Those will be added to the result kicker list in ScoutMission.
        List<Kicker> foundKickers = new List<Kicker>();
        List<KickerSkillObject> skills = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
        // Get skillIDs from search Mask.
        List<int> searchedSkillIDs = GetSearchedSkillIDList(mission, skills);
        foreach (KeyValuePair<int, Country> c in GameManager.Instance.Data.Countries)
        {
            if (mission.TargetCountryID > 0 ? c.Value.ID == mission.TargetCountryID : true)
            {
                for (int i = 0; i < c.Value.leagues.Length; i++)
                {
                    if (mission.TargetLeagueID.HasValue)
                    {
                        if (c.Value.leagues[i].GetLeagueID() != mission.TargetLeagueID.GetValueOrDefault())
                        {
                            continue;
                        }
                    }
                    for (int j = 0; j < c.Value.leagues[i].Group.Count; j++)
                    {
                        if (mission.TargetClubID < 0 || c.Value.leagues[i].Group[j].ID == mission.TargetClubID)
                        {
                            for (int k = 0; k < c.Value.leagues[i].Group[j].Kickers.Count; k++)
                            {
                                if (CompareKickerDataToMissionData(c.Value.leagues[i].Group[j].Kickers[k], mission, skills, searchedSkillIDs))
                                {
                                    foundKickers.Add(c.Value.leagues[i].Group[j].Kickers[k]);
                                }
                            }
                        }
                    }
                }
            }
        }

        return foundKickers;
    }

    // Checks which ChefScout skills apply and adjust the found kickers sorting and calculated amount to show accordingly.
    private List<Kicker> SortFoundFittingKickersBasedOnChefScoutSkills(List<Kicker> unsortedList, out bool scoutHasApplicableSkills)
    {
        // Five chef scout skills are read. If any is present, or the debug setting forces
        // strength, form and age, the list is reordered. The order is strength, form and merit
        // count descending, then age ascending, with kicker ID as the key for each criterion the
        // chef lacks. Otherwise the input list instance is returned unchanged.
        bool strengthCheck = false;
        bool formCheck = false;
        bool multiMeritCheck = false;
        bool ageCheck = false;
        bool experienceCheck = false;
        List<Kicker> sortedList = unsortedList;

        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.Chefscout))
        {
            // Index 0 takes the first chef scout returned by the staff manager, and only that
            // chef's skills are considered.
            ChefScout chefScout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Chefscout)[0] as ChefScout;
            StaffSkillsList skillList = GameDesignData.Staff.GetStaffSkillList(StaffConfigs.StaffType.Chefscout);
            StaffSkillObject skillObject = skillList.GetChefScoutDetectPerformanceConfig();
            strengthCheck = chefScout.HasSkill(skillObject.skillID);
            skillObject = skillList.GetChefScoutDetectPotentialConfig();
            formCheck = chefScout.HasSkill(skillObject.skillID);
            skillObject = skillList.GetChefScoutDetectSkillsConfig();
            multiMeritCheck = chefScout.HasSkill(skillObject.skillID);
            skillObject = skillList.GetChefScoutYouthPromotionConfig();
            ageCheck = chefScout.HasSkill(skillObject.skillID);
            skillObject = skillList.GetChefScoutTacticalUnderstandingConfig();
            experienceCheck = chefScout.HasSkill(skillObject.skillID);
        }

        // Use only for making sorting code more cohesive.
        Func<Kicker, int> standardSort = x => x.ID;

        // Debug Forcing all skill criteria.
        if (SettingsService.Instance.ScoutingMissionDebug)
        {
            strengthCheck = true;
            formCheck = true;
            ageCheck = true;
        }

        // The flag goes back to HandleFinishedScoutingMission, which orders by strength when it is
        // set and shuffles when it is not.
        scoutHasApplicableSkills = strengthCheck || formCheck || multiMeritCheck || ageCheck || experienceCheck ? true : false;

        if (scoutHasApplicableSkills)
        {
            // Default Value is always standardSort
            Func<Kicker, int> strengthSort = strengthCheck ? x => x.Strength : standardSort;
            Func<Kicker, int> formSort = formCheck ? x => x.Form : standardSort;
            Func<Kicker, int> meritCountSort = multiMeritCheck ? x => x.Skills.GetAllMerits().Count : standardSort;
            // Age is the only key sorted ascending, so younger kickers come first among kickers
            // that tie on the earlier keys.
            Func<Kicker, int> agingSort = ageCheck ? x => x.Age : standardSort;

            // Example with all skills: kickers with (strength 80, form 7, 3 merits, age 25) and
            // (80, 7, 3, 19) tie on the first three keys, and age ascending puts the 19-year-old
            // first.
            sortedList =
                unsortedList
                .OrderByDescending(strengthSort)
                .ThenByDescending(formSort)
                .ThenByDescending(meritCountSort)
                .ThenBy(agingSort)
                .ToList();
        }



        return sortedList;
    }

    /// <summary>
    /// Builds a copy of a finished scouting mission with the copy constructor, gives it empty
    /// results and display status, and resets its passed days. It starts on the previous mission's
    /// end date, so consecutive runs follow each other without a gap. The copy is only queued;
    /// RestartScoutMissions starts it at the end of CalculateProcess.
    /// </summary>
    private void PrepareScoutMissionForRestart(ScoutMission previousMission)
    {
        Debug.LogWarning("Preparing Scout Mission for Restart");

        ScoutMission restartedMission = new ScoutMission(previousMission);

        restartedMission.ResultList = new List<Kicker>();
        restartedMission.ScoutedKickerDisplayStatus = new Dictionary<int, bool>();
        restartedMission.ResetPassedDays();
        restartedMission.StartDate = previousMission.GetEndDate().GetTimeStamp();
        Debug.LogWarning("Adjusted Copied Mission Values. " +
            "\nResultList count: " + restartedMission.ResultList.Count +
            "\nScoutedKickerDisplayStatus count: " + restartedMission.ScoutedKickerDisplayStatus.Count +
            "\nPassed Days (should be 0): " + restartedMission.GetPassedDays() +
            "\nStartDate: " + new CalDate(restartedMission.StartDate).ToString("d") + " | " +
            "Duration: " + restartedMission.DurationInDays + " | " +
            "EndDate: " + restartedMission.GetEndDate().ToString("d")
            );

        RestartMissions.Enqueue(restartedMission);
    }

    /// <summary>
    /// Drains the queue through StartMission. That assigns a new mission ID, replaces the scout's
    /// entry in Missions, sends the start notification for scouting missions, and marks the scout
    /// occupied again after MarkMissionAsFinished freed it.
    /// </summary>
    private void RestartScoutMissions()
    {
        while(RestartMissions.Count > 0)
        {
            StartMission(RestartMissions.Dequeue());
        }
    }

    /// <summary>
    /// Turns the mission's TargetSkillMerits integer into a bit array sized to the skill count. It
    /// returns the skillID of each configured skill whose bit at that skillID index is set. Every
    /// skillID must be below skills.Count, since the BitArray indexer otherwise throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public List<int> GetSearchedSkillIDList(ScoutMission mission, List<KickerSkillObject> skills)
    {
        // Check for skills bitmask.
        BitArray searchedSkillIDMask = KickerGeneratorHelper.IntToBitArray(mission.TargetSkillMerits, skills.Count);
        List<int> skillIDList = new List<int>();

        for (int i = 0; i < skills.Count; i++)
        {
            if (searchedSkillIDMask[skills[i].skillID] == true)
            {
                skillIDList.Add(skills[i].skillID);
            }
        }
        return skillIDList;
    }

    /// <summary>
    /// Applies the mission filters in order and rejects the kicker at the first mismatch. Filters
    /// whose limit is zero or negative are skipped. The age and strength ranges apply only when
    /// both bounds are positive, and both bounds are inclusive.
    /// </summary>
    private bool CompareKickerDataToMissionData(Kicker k, ScoutMission mission, List<KickerSkillObject> skills, List<int> skillIDs)
    {
        // User clubs should not be able to scout their own kickers.
        if (k.CurrentClub == GameManager.Instance.GetClubOfCurrentUser()) { return false; }
        // Check if kicker was already scouted by player.
        if (IsKickerScouted(k.ID)) { return false; }
        // Check for searched position.
        if ((mission.searchedPosition != Kicker.NewPositions.None) && (k.newPosition != mission.searchedPosition))
        { return false; }
        // Check for any fitting positions.
        bool searchPositionCheck = false;
        // At least one entry in TargetedKickerPositions must be enabled and equal the kicker's
        // position. An empty dictionary therefore rejects every kicker.
        foreach (KeyValuePair<Kicker.NewPositions, bool> pair in mission.TargetedKickerPositions)
        {
            if (pair.Value && k.newPosition == pair.Key)
            {
                searchPositionCheck = true;
            }
        }
        if (!searchPositionCheck)
        {
            return false;
        }

        // Check for traits.
        if (mission.TargetTraitsGood != null)
        {
            // Every listed good trait must be present; a single missing trait rejects the kicker.
            for (int g = 0; g < mission.TargetTraitsGood.Count; g++)
            {
                if (k.GetTrait(mission.TargetTraitsGood[g].TraitID) == null)
                {
                    return false;
                }
            }
        }

        // Check for skills bitmask.
        if (mission.TargetSkillMerits > 0)
        {
            // All selected merits are required, not just one. The CreateScoutingMission default of
            // -1 skips this check because of the > 0 condition.
            for (int g = 0; g < skillIDs.Count; g++)
            {
                if (!k.HasMerit(skillIDs[g]))
                {
                    return false;
                }
            }
        }

        // Check for age.
        if (mission.minTargetAge > 0 && mission.maxTargetAge > 0)
        {
            // With a range of 18 to 23, ages 18 and 23 pass and age 24 fails.
            if (k.Age < mission.minTargetAge || k.Age > mission.maxTargetAge)
            {
                return false;
            }
        }

        // Check for strength.
        if (mission.minTargetStrength > 0 && mission.maxTargetStrength > 0)
        {
            if (k.Strength < mission.minTargetStrength || k.Strength > mission.maxTargetStrength)
            {
                return false;
            }
        }

        // Check for talent.
        if (mission.TargetMinimumTalent > 0)
        {
            if (k.Talent < mission.TargetMinimumTalent)
            {
                return false;
            }
        }

        // Check for contract end.
        if (mission.TargetMaxContractEndYear > 0 && k.GetCurrentContract()?.GetEndDate().GetYear() > mission.TargetMaxContractEndYear)
        {
            // For a kicker without a current contract, the null-conditional makes the lifted
            // comparison false, so the contract-end filter never rejects that kicker.
            return false;
        }

        // Check for market worth.
        if (mission.TargetMaxMarketworth > 0)
        {
            if (k.MarketWorth > mission.TargetMaxMarketworth)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The base coverage modifier is doubled for scouts whose occupation is Scout, and a chef scout
    /// with the networking skill adds a bonus. The sum is added to the area's coverage, which is
    /// clamped to 0..100. Example: base 5, doubled to 10, plus bonus 3 gives 13, so a coverage of
    /// 95 becomes 100, not 108.
    /// </summary>
    private void AdjustScoutingRegionCoverage(ScoutMission mission)
    {
        int currentCoverage = GameManager.Instance.Data.ScoutingAreas[mission.GetMissionArea()].regionCoverage;
        int coverageAdjustment = GameDesignData.Scouting.ScoutingCoverageModifier;

        if (staffMgr.GetScout(mission.GetScoutID()).Occupation == StaffConfigs.StaffType.Scout)
        {
            coverageAdjustment *= 2;
        }
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.Chefscout))
        {
            ChefScout chefScout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Chefscout)[0] as ChefScout;
            StaffSkillsList skillList = GameDesignData.Staff.GetStaffSkillList(StaffConfigs.StaffType.Chefscout);
            StaffSkillObject skillObject = skillList.GetChefScoutNetworkingConfig();
            coverageAdjustment = chefScout.HasSkill(skillObject.skillID) ? coverageAdjustment += (int)skillObject.BonusValues[0].value : coverageAdjustment;
        }
        GameManager.Instance.Data.ScoutingAreas[mission.GetMissionArea()].regionCoverage = Mathf.Clamp(currentCoverage + coverageAdjustment, 0, 100);
    }

    /// <summary>
    /// Archives the mission under its scout ID and registers each result kicker in both lookups. A
    /// completion notification is sent only for kickers not already in ScoutedKickerIDDictionary,
    /// so a kicker is announced once. Network missions also get the prorated area cost booked, and
    /// the scout is freed. A scout that staffMgr cannot return would make the Occupied assignment
    /// throw NullReferenceException.
    /// </summary>
    private void MarkMissionAsFinished(ScoutMission mission)
    {
        if (!FinishedMissions.ContainsKey(mission.GetScoutID()))
        {
            FinishedMissions.Add(mission.GetScoutID(), new List<ScoutMission>());
        }

        FinishedMissions[mission.GetScoutID()].Add(mission);
        mission.DebugMissionInfo();

        foreach (Kicker k in mission.ResultList)
        {
            if (!ScoutedKickerIDDictionary.ContainsKey(k.ID))
            {
                ScoutedKickerIDDictionary.Add(k.ID, true);
                GameManager.Instance.InboxMgr.AddScoutingKickerCompleteNotification(staffMgr.GetScout(mission.GetScoutID()), k);
            }
            if (!KickerScoutMissionDict.ContainsKey(k))
            {
                KickerScoutMissionDict.Add(k, mission);
            }

        }

        if (mission.missionType == ScoutMission.MissionType.Network)
        {
            this.SubtractScoutingCosts(mission);
        }
        staffMgr.GetScout(mission.GetScoutID()).Occupied = false;
    }

    /// <summary>
    /// Prorates the area's monthly cost over 30-day months. Example: a monthly cost of 900 and a
    /// 45-day mission give (900 * 45) / 30 = 1350. The cost is booked on the current date.
    /// </summary>
    private void SubtractScoutingCosts(ScoutMission mission)
    {
        var monthlyCost = GameDesignData.Scouting.GetAreaData(mission.GetMissionArea()).MonthlyCost;
        monthlyCost = (monthlyCost * mission.GetDuration()) / 30;
        GameManager.Instance.Finances.ExecuteCost(
                        new LocalizableWordWithParameter("Scouting_BankStatement",
                        LocalizableWordWithParameter.ParamInterpretation.RegionID, (int)mission.GetMissionArea(),
                        LocalizableWordWithParameter.ParamLocation.Behind),
                        (decimal)monthlyCost, FinanceManager.BookingType.KickerTransfers, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp());
    }

    /// <summary>
    /// Starts a network mission for the scout on today's date. Any mission the scout is already
    /// running is overwritten, without being archived or billed.
    /// </summary>
    public void StartMission(int selectedScoutID, ScoutingArea area, int duration, decimal cost, Kicker.Positions cluster = Kicker.Positions.Goalkeeper, Kicker.NewPositions newPos = Kicker.NewPositions.None)
    {
        ScoutMission newMission = CreateNetworkMission(selectedScoutID, area, duration, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), cost, cluster: cluster, position: newPos);
        // SetScoutMissionID runs before the static counter is incremented, so the counter advances
        // once per started mission.
        newMission.SetScoutMissionID();
        ScoutMission.uniqueMissionID++;

        if (Missions.ContainsKey(selectedScoutID))
        {
            Missions[selectedScoutID] = newMission;
        }
        else
        {
            Missions.Add(selectedScoutID, newMission);
        }

        if (newMission.missionType == ScoutMission.MissionType.Scouting)
        {
            GameManager.Instance.InboxMgr.AddScoutMissionStartetNotification(newMission, staffMgr.GetScout(newMission.ScoutID));
        }

        staffMgr.GetScout(selectedScoutID).Occupied = true;
    }

    /// <summary>
    /// Starts an already built mission under its own ScoutID. It replaces and occupies the same way
    /// as the overload above, and it is the path restarted scouting missions take.
    /// </summary>
    public void StartMission(ScoutMission mission)
    {
        mission.SetScoutMissionID();
        ScoutMission.uniqueMissionID++;

        if (Missions.ContainsKey(mission.ScoutID))
        {
            Missions[mission.ScoutID] = mission;
        }
        else
        {
            Missions.Add(mission.ScoutID, mission);
        }

        if (mission.missionType == ScoutMission.MissionType.Scouting)
        {
            GameManager.Instance.InboxMgr.AddScoutMissionStartetNotification(mission, staffMgr.GetScout(mission.ScoutID));
        }

        Debug.LogWarning("ScoutingMissionHandler: Started ScoutMission for Scout ID " + mission.ScoutID + " Duration " + mission.DurationInDays);
        staffMgr.GetScout(mission.ScoutID).Occupied = true;
    }

    /// <summary>
    /// A kicker counts as scouted until RemoveKickerFromResult, ClearResults or expiry pruning
    /// removes its ID.
    /// </summary>
    public bool IsKickerScouted(int kickerID)
    {
        return ScoutedKickerIDDictionary.ContainsKey(kickerID);
    }

    /// <summary>
    /// An unknown country ID leaves TryGetValue with a null country, so the flat out-of-pocket
    /// expense is returned. Otherwise the cost is a percentage of the region's scouting cost,
    /// rounded to the nearest 10 with halves going away from zero. Example: 2500 / 100 * 37 = 925,
    /// and 92.5 rounds to 93, giving 930.
    /// </summary>
    public decimal GetScoutingMissionCosts(int setCountryID)
    {
        decimal scoutingCosts = (decimal)GameDesignData.Scouting.OutOfPocketExpenses;

        Country country;
        GameManager.Instance.Data.Countries.TryGetValue(setCountryID, out country);
        if (country != null)
        {
            scoutingCosts = (decimal)GameDesignData.CountryRegions.CountryRegions[(int)country.Area].ScoutingCost / 100.0m * (decimal)GameDesignData.Scouting.ScoutingInRegionCostPercentage;
            scoutingCosts = Math.Round(scoutingCosts / 10, MidpointRounding.AwayFromZero) * 10;
        }

        return scoutingCosts;
    }

    #endregion

    #region Util

    private void HandleDailyMessage(DailyMessageType messageType, ScoutMission mission, Scout scout)
    {
        switch (messageType)
        {
            case DailyMessageType.ScoutUpdate:
            case DailyMessageType.NetworkUpdate:
            case DailyMessageType.WatchListUpdate:
                break;
            case DailyMessageType.ExpirationUpdate:
                break;
            default:
                Debug.LogError(this + ": Invalid message type.");
                break;
        }
    }

    /// <summary>
    /// Stops at the first result entry with this ID. If several archived missions list the kicker,
    /// only the first one visited gets its display flag cleared, while both lookups are cleared
    /// either way. Dropping the kicker from the lookups lets later scouting missions find it again.
    /// </summary>
    public void RemoveKickerFromResult(int kickerID)
    {
        foreach (KeyValuePair<int, List<ScoutMission>> pair in FinishedMissions)
        {
            foreach (ScoutMission m in pair.Value)
            {
                foreach (Kicker k in m.ResultList)
                {
                    if (k.ID == kickerID)
                    {
                        m.ScoutedKickerDisplayStatus[k.ID] = false;
                        ScoutedKickerIDDictionary.Remove(k.ID);
                        KickerScoutMissionDict.Remove(k);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the FinishedMissions key, which is the scout ID, of the first archived mission that
    /// lists the kicker. Returns 0 when no archived mission lists it.
    /// </summary>
    public int GetScoutOfScoutedKicker(int kickerID)
    {
        foreach (KeyValuePair<int, List<ScoutMission>> pair in FinishedMissions)
        {
            foreach (ScoutMission m in pair.Value)
            {
                foreach (Kicker k in m.ResultList)
                {
                    if (k.ID == kickerID)
                    {
                        return pair.Key;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Hides every archived result and empties both lookups, so all previously scouted kickers
    /// become eligible for new searches. The archived missions and their result lists stay in
    /// place.
    /// </summary>
    public void ClearResults()
    {
        foreach (KeyValuePair<int, List<ScoutMission>> pair in FinishedMissions)
        {
            foreach (ScoutMission m in pair.Value)
            {
                foreach (Kicker k in m.ResultList)
                {
                    m.ScoutedKickerDisplayStatus[k.ID] = false;
                    ScoutedKickerIDDictionary.Remove(k.ID);
                    KickerScoutMissionDict.Remove(k);
                }
            }
        }
    }

    /// <summary>
    /// Mathf.RoundToInt rounds halves to the nearest even integer. Example: 10 days with a modifier
    /// of 1.25 gives 12.5, which becomes 12.
    /// </summary>
    public int AddDurationClusterModifier(int duration)
    {
        return Mathf.RoundToInt(((float)duration * GameDesignData.Scouting.ClusterDurationModifier));
    }

    public int AddDurationNewPositionModifier(int duration)
    {
        return Mathf.RoundToInt(((float)duration * GameDesignData.Scouting.NewPositionDurationModifier));
    }

    #endregion

    #region RandomScoutedPlayers

    /// <summary>
    /// Makes two rolls: first whether a kicker is found at all, then whether it is legendary, which
    /// only changes the flag passed to generation. Returns null when the first roll fails.
    /// </summary>
    private Kicker TryGenerateNewKicker(RulesStore.LeagueID leagueID, Scout scout, int passedDays, ScoutingArea region, Kicker.Positions cluster = Kicker.Positions.Goalkeeper, Kicker.NewPositions pos = Kicker.NewPositions.None)
    {
        if (IsANewKickerScouted(passedDays, region))
        {
            if (IsNewKickerLegendary(region))
            {
                return GameDesignData.KickerGeneration.Config.GenerateScoutedKicker(GameManager.Instance.Data, region.SArea, leagueID, scout, true, cluster, pos);
            }
            else
            {
                return GameDesignData.KickerGeneration.Config.GenerateScoutedKicker(GameManager.Instance.Data, region.SArea, leagueID, scout, false, cluster, pos);
            }
        }

        return null;
    }

    /// <summary>
    /// Example: 73 passed days, coverage 50, potential 2 and fund modifier 1 give 73/365 = 0.2,
    /// then 0.2 * 50 * 2 = 20, then 20 / 1 = 20. The roll then passes for 21 of its 101 values. A
    /// chance of 100 or more always passes, which the debug setting relies on.
    /// </summary>
    private bool IsANewKickerScouted(int missionDuration, ScoutingArea area)
    {
        float chancePercentage = (((float)missionDuration / 365.0f) * area.regionCoverage * GameDesignData.Scouting.GetAreaData(area.SArea).Potential) / GameManager.Instance.Data.ScoutingAreas[area.SArea].Kickerfundmodifier;
        // Chance Modifiers based on Staff Skills
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.Chefscout))
        {
            ChefScout chefScout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Chefscout)[0] as ChefScout;
            StaffSkillsList skillList = GameDesignData.Staff.GetStaffSkillList(StaffConfigs.StaffType.Chefscout);
            StaffSkillObject skillObject = skillList.GetChefScoutDeterminationConfig();
            // The determination and adaptability skills multiply the chance by their configured
            // factors, one after the other.
            chancePercentage = chefScout.HasSkill(skillObject.skillID) ? chancePercentage *= skillObject.BonusValues[0].value : chancePercentage;
            skillObject = skillList.GetChefScoutAdaptabilityConfig();
            chancePercentage = chefScout.HasSkill(skillObject.skillID) ? chancePercentage *= skillObject.BonusValues[1].value : chancePercentage;
        }
    

        if (SettingsService.Instance.ScoutingMissionDebug)
        {
            chancePercentage = 100;
        }

        // Int Random.Range(0, 101) yields 0..100, so even a chance of 0 passes on a roll of 0.
        if (UnityEngine.Random.Range(0, 101) <= chancePercentage)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: world coverage 40, a world network modifier of 0.5 and area potential 1.2 give 24.
    /// Rolls of 0..24 pass, which is 25 of 101 values.
    /// </summary>
    private bool IsNewKickerLegendary(ScoutingArea region)
    {
        float networkModifier = this.GetWorldScoutingCoverage() * GameDesignData.Scouting.WorldNetworkModifier * GameDesignData.Scouting.GetAreaData(region.SArea).Potential;
        if (UnityEngine.Random.Range(0, 101) <= networkModifier) // if a legendary kicker is found
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the coverage of all scouting areas as a percentage, each area weighted by Size times
    /// Worship. Example: area A with coverage 100, size 2 and worship 1 adds 200 against a full
    /// value of 200. Area B with coverage 0, size 1 and worship 2 adds 0 against 200. That gives
    /// 200 / 400, so 50.
    /// </summary>
    private int GetWorldScoutingCoverage()
    {
        CoreData data = GameManager.Instance.Data;
        int scoutingAreaCount = 0;
        float regionValueSum = 0;
        float regionFullCoverageValueSum = 0;
        ScoutingAreaData currentArea;

        foreach (KeyValuePair<ScoutingArea.Area, ScoutingArea> areaEntry in data.ScoutingAreas)
        {
            ++scoutingAreaCount;
            currentArea = GameDesignData.Scouting.GetAreaData(areaEntry.Value.SArea);

            regionValueSum += areaEntry.Value.regionCoverage * currentArea.Size * currentArea.Worship;
            regionFullCoverageValueSum += 100 * currentArea.Size * currentArea.Worship;
        }

        return Mathf.RoundToInt((regionValueSum / regionFullCoverageValueSum) * 100);
    }

    /// <summary>
    /// Maps a size factor to a localized label. Below 0.72 is very small, then small up to 0.9,
    /// medium from 0.9 to 1.1, big above 1.1 up to 1.28, and very big above that. A value of
    /// exactly 1.1 is caught by the medium branch first.
    /// </summary>
    public string GetRegionValueString(float value)
    {
        if (value < 0.72f)
        {
            return SettingsService.GetLocalizedText("VerySmall", LocalizationManager.Category.Words);
        }
        else if (value >= 0.72f && value < 0.9f)
        {
            return SettingsService.GetLocalizedText("Small", LocalizationManager.Category.Words);
        }
        else if (value >= 0.9f && value <= 1.1f)
        {
            return SettingsService.GetLocalizedText("Medium", LocalizationManager.Category.Words);
        }
        else if (value >= 1.1f && value <= 1.28f)
        {
            return SettingsService.GetLocalizedText("Big", LocalizationManager.Category.Words);
        }
        else
        {
            return SettingsService.GetLocalizedText("VeryBig", LocalizationManager.Category.Words);
        }
    }

    #endregion

    #region MissionCreationHelpers

    // Util function for network mission GUI Creation
    public ScoutMission CreateNetworkMission(int scoutID, ScoutingArea area, int duration, long startDate, decimal cost, int newPassedDays = 0, Kicker.Positions cluster = Kicker.Positions.Goalkeeper, Kicker.NewPositions position = Kicker.NewPositions.None)
    {
        // The single position argument becomes a one-element targeted positions list; with the
        // default it holds NewPositions.None.
        return new ScoutMission(scoutID, duration, startDate, cost, ScoutMission.MissionType.Network, newPassedDays, newArea: area, cluster: cluster, allTargetedNewPositions: new List<Kicker.NewPositions>() { position });
    }

    // Search for fitting Kicker on every day a large amount of Kickers.
    public ScoutMission CreateWatchMission(int scoutID, int duration, long startDate, decimal cost)
    {
        return new ScoutMission(scoutID, duration, startDate, cost, ScoutMission.MissionType.Watch);
    }

    // Shorter Mission. Searches for a fitting kicker in the database when the mission is done. Get kickers with specific stats.
    public ScoutMission CreateScoutingMission(int scoutID, int duration, long startDate, decimal cost, List<Kicker.NewPositions> newPositions,
        int countryID = -1, RulesStore.LeagueID? leagueID = null, int clubID = -1, int[] ageRange = null, int[] strengthRange = null, int maxContractEnd = -1, decimal maxMarketworth = -1, int minTalent = -1,
        int skillMerits = -1, List<KickerTraitSO> traitsGood = null)
    {
        // The discipline skill scales the duration, and the int cast truncates: 25 days with a
        // factor of 0.7 gives 17.5, which becomes 17. The modesty skill scales the cost through a
        // float, so decimal digits beyond float precision are lost.
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.Chefscout))
        {
            ChefScout chefScout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Chefscout)[0] as ChefScout;
            StaffSkillsList skillList = GameDesignData.Staff.GetStaffSkillList(StaffConfigs.StaffType.Chefscout);
            StaffSkillObject skillObject = skillList.GetChefScoutDisciplineConfig();
            duration = chefScout.HasSkill(skillObject.skillID) ? (int)((float)duration * skillObject.BonusValues[0].value) : duration;
            skillObject = skillList.GetChefScoutModestyConfig();
            cost = chefScout.HasSkill(skillObject.skillID) ? (decimal)((float)cost * skillObject.BonusValues[0].value) : cost;
        }

        return new ScoutMission(scoutID, duration, startDate, cost, ScoutMission.MissionType.Scouting, targetCountryID: countryID, targetClubID: clubID, allTargetedNewPositions: newPositions, ageRange: ageRange,
            maxContractEndYear: maxContractEnd, strengthRange: strengthRange, minimumTalent: minTalent, maxMarketworth: maxMarketworth, targetTraitsGood: traitsGood, targetSkillMerits: skillMerits, leagueID: leagueID);
    }

    #endregion

    #region Status Management

    /// <summary>
    /// Removes the scout's running mission and frees the scout, without archiving it, billing it or
    /// producing results. When either the mission or the scout is missing, the method only logs.
    /// </summary>
    public void AbortScoutMission(int scoutID)
    {
        LOG.PrintSingle(string.Format("(GameManager.Instance.StaffMgr.GetScout(scoutID) as Scout).ID = {0}.", GameManager.Instance.StaffMgr.GetScout(scoutID)?.ID), LOG.COLOR.white, "#SCOUT");
        if (Missions.ContainsKey(scoutID) && GameManager.Instance.StaffMgr.GetScout(scoutID) != null)
        {
            Debug.LogWarning("Aborting ScoutMission for Scout ID: " + scoutID + " | missionType: " + Missions[scoutID].missionType);
            Missions.Remove(scoutID);
            GameManager.Instance.StaffMgr.GetScout(scoutID).Occupied = false;
        }
        else
        {
            LOG.PrintSingle(string.Format("AbortScoutMission: no missions for scout [ID={0}] detected.", scoutID), LOG.COLOR.white, "#SCOUT");
        }
    }
    #endregion

    #region old Mission/Result/Kicker Removal

    /// <summary>
    /// Passed to HandleDailyMessage to name the kind of scouting event that occurred.
    /// </summary>
    private enum DailyMessageType
    {
        ScoutUpdate,                        // when a scout mission has ended and the scout has results
        NetworkUpdate,                      // when a network mission has ended and a network has results
        WatchListUpdate,                    // when the watch list has updated (missions dont end there)
        ExpirationUpdate,                   // when some scouting information has expired from the vaults
    }

    // Archives the finished missions and results.
    public void RemoveOldMissions()
    {
        // Only the lists stored under each key are changed, never the dictionary itself, so
        // enumerating Keys while missions are removed does not throw.
        Dictionary<int, List<ScoutMission>>.KeyCollection keyCol = this.FinishedMissions.Keys;
        bool anyRemoved = false;

        foreach (int col in keyCol)
        {
            List<ScoutMission> missions = this.FinishedMissions[col];
            for (int i = 0; i < missions.Count; i++)
            {
                if (missions[i].IsMissionExpired())
                {
                    anyRemoved = true;
                    // Remove all kicker in open results of expired missions from scouted lists and the kicker-scoutmission dict.
                    for (int j = 0; j < missions[i].ResultList.Count; j++)
                    {
                        int resultKickerID = missions[i].ResultList[j].ID;
                        // RemoveKickerFromResult clears the kicker from both lookups so it can be
                        // scouted again. Because its search starts at the first archived mission,
                        // the display flag it clears may belong to another mission that lists the
                        // same kicker.
                        this.RemoveKickerFromResult(resultKickerID);
                    }

                    // Remove the expired Mission
                    missions.RemoveAt(i);
                }
            }
        }
        if (anyRemoved)
        {
            this.HandleDailyMessage(DailyMessageType.ExpirationUpdate, null, null);
        }
    }

    /// <summary>
    /// Removes archived missions with a matching MissionID, across all scouts. Unlike
    /// RemoveOldMissions it leaves the kicker lookups alone, so the mission's kickers stay marked
    /// as scouted.
    /// </summary>
    public void DeleteScoutMission(ScoutMission missionToDelete)
    {
        Dictionary<int, List<ScoutMission>>.KeyCollection keyCol = FinishedMissions.Keys;

        foreach (int col in keyCol)
        {
            List<ScoutMission> missions = FinishedMissions[col];
            for (int i = 0; i < missions.Count; i++)
            {
                if (missionToDelete.MissionID == missions[i].MissionID)
                {
                    missions.RemoveAt(i);
                }
            }
        }
    }
    #endregion
}
