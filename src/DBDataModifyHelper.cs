/*
 * Static debug and one-off migration helpers over a CoreData passed in by the caller. The Check
 * and Iterate methods build text from users, counters, the save snippet, jerseys, coaches and club
 * placements, and write it to the Unity log. The Insert methods change kickers and club skills in
 * memory, and PrepareNewTablesForClubs only returns SQL text. The class has no fields, so no state
 * carries over between calls and the caller decides when any change is persisted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public static class DBDataModifyHelper
{
    /// <summary>
    /// Logs each user's dictionary key with its userID, then logs the mode, saved-count and userID
    /// text built in the first loop as one entry.
    /// </summary>
    public static void CheckUser(CoreData Data)
    {
        var debug = "";
        foreach (var user in Data.Users)
            debug = "Mode " + user.Value.CurrentGameMode + Environment.NewLine
                    + " SavedCount " + user.Value.GameSavedCount + Environment.NewLine
                    + " USerID: " + user.Value.userID;
        foreach (var user in Data.Users)
            Debug.Log("<color=green>Users: </color>" + user.Key + "  " + user.Value.userID);

        Debug.Log(debug);
    }

    public static void CheckCountsData(CoreData Data)
    {
        Debug.Log("Counts Season: " + Data.Counts.Seasons);
        Debug.Log("Counts SeasonalTurns: " + Data.Counts.SeasonalTurns);
        Debug.Log("Counts Turns: " + Data.Counts.Turns);
        Debug.Log("Counts ActivePlayerID: " + Data.Counts.ActivePlayerID);
    }

    public static void CheckSaveGameSnippetData(CoreData Data)
    {
        var debug = "";
        // Without a snippet holder, the method still logs, but the entry is an empty string.
        if (Data.SaveGameSnippetHolder != null)
        {
            var snippet = Data.SaveGameSnippetHolder.CurrentSaveGameSnippet;
            debug = "SavedSlotID " + snippet.SavedSlotID + " " + Environment.NewLine
                    + " UserID " + snippet.UserID + " " + Environment.NewLine
                    + " PlayDuration " + snippet.PlayDurationSeconds + " " + Environment.NewLine
                    + " CurrentDate (utc)  " + snippet.CurrentDateInGame + " " + Environment.NewLine
                    + " RealDate " + snippet.SaveGameDateRealLife.GetLocalizedDate() + Environment.NewLine
                    + " NationID " + snippet.NationID + Environment.NewLine
                    + " FirstName " + snippet.CoachFirstName + Environment.NewLine
                    + " LastName " + snippet.CoachLastName + Environment.NewLine
                    + " IconID " + snippet.CoachIconID + Environment.NewLine
                    + " Level " + snippet.CoachLevel + Environment.NewLine
                    + " ClubID " + snippet.ClubID + Environment.NewLine
                    + " ClubName " + snippet.ClubName + Environment.NewLine
                    + " LeagueName " + snippet.CurrentLeagueName + Environment.NewLine
                    + " Position " + snippet.LeaguePosition + Environment.NewLine
                    + " Difficulty " + snippet.DifficultyID + Environment.NewLine
                    + " GameMode " + snippet.GameMode + Environment.NewLine
                    + " GameSavedCount " + snippet.GameSavedCount + Environment.NewLine
                    + " MajorVersion " + snippet.MajorVersion + Environment.NewLine
                    + " MinorVersion " + snippet.MinorVersion + Environment.NewLine
                    + " RevisionNumber " + snippet.RevisionNumber + Environment.NewLine
                    + " BuildNumber " + snippet.BuildNumber + Environment.NewLine
                    + " Path SaveGame " + snippet.PathToSaveGame;
        }

        Debug.Log(debug);
    }

    public static void CheckUserJerseyData(CoreData Data)
    {
        // Each entry maps a user key to a collection of jerseys, and only their base colour IDs
        // are logged.
        foreach (var user in Data.UserJerseys)
        {
            foreach (var jer in user.Value)
                Debug.Log("<color=green>User Jerseys: </color>" + user.Key + "  jersey: " + jer.BaseColorID);
            foreach (var jer in user.Value)
                Debug.Log("<color=green>User Jerseys: </color>" + user.Key + "  jersey: " + jer.BaseColorID);
        }
    }

    public static void IterateCoachesLevel(CoreData Data)
    {
        var debug = "";
        // Clubs with a non-null coach are counted across all nations, while the detailed lines are
        // kept only for clubs whose nation ID is 34.
        var clubsWithCoaches = 0;
        foreach (var myClubs in Data.Clubs)
        {
            var currentCoach = myClubs.Value.Coach;

            if (currentCoach != null)
            {
                clubsWithCoaches++;
                if (myClubs.Value.Nation.ID == 34)
                    debug = debug + currentCoach.FirstName + " " + currentCoach.Level + " " + myClubs.Value.Name +
                            Environment.NewLine;
            }
        }

        Debug.Log(debug);
        Debug.Log("Coach with Level: " + clubsWithCoaches);
    }

    /// <summary>
    /// Only builds two ALTER TABLE statements, adding an integer Placement column and a text Region
    /// column to the clubs table; it runs nothing itself.
    /// </summary>
    public static List<string> PrepareNewTablesForClubs()
    {
        return new List<string>
        {
            "ALTER TABLE clubs ADD COLUMN Placement INTEGER",
            "ALTER TABLE clubs ADD COLUMN Region TEXT"
        };
    }

    public static void CheckPlacementOfClubs(CoreData Data)
    {
        var debug = "DBDataModifyHelper: Check Placements of Clubs" + Environment.NewLine;
        // Walks every league of every nation but appends text only for nation key 34, reading each
        // group club's placement from its professional squad.
        foreach (var myNation in Data.Countries)
        foreach (var myLeague in myNation.Value.leagues)
            for (var i = 0; i < myLeague.Group.Count; i++)
                if (myNation.Key == 34)
                    debug = debug + "Nation: " + myNation.Value.Name + "League " + myLeague.GetLeagueID() + " Club " +
                            myLeague.Group[i].Name + " Placement:" + myLeague.Group[i].Squads[Club.SquadType.Professional]
                                .CurrentPlacementInLeague + Environment.NewLine;

        Debug.Log(debug);
    }

    /// <summary>
    ///     Iterates through all kickers and sets the derived attributes that were introduced after the game release
    /// </summary>
    /// <param name="Data"></param>
    public static void InsertInitialKickerSkillData(CoreData Data)
    {
        foreach (var kicker in Data.Kickers) KickerGeneratorHelper.SetKickerAttributeValues(kicker.Value);
    }

    /// <summary>
    ///     Iterates through all clubs skills setting progress and progress letters for skills that have been introduced after
    ///     release
    /// </summary>
    /// <param name="Data"></param>
    public static void InsertRandomizedClubSkillProgressValues(CoreData Data)
    {
        foreach (var club in Data.Clubs.Values)
        foreach (var clubSkill in club.ClubSkills.Values)
        {
            // Integer Random.Range excludes its upper bound, so the step is -1, 0 or 1, giving
            // -0.2, 0 or 0.2, and the multiplier runs from 1 to 5.
            var progress = 0f;
            progress = Random.Range(-1, 2) / 5f;
            var divisor = Random.Range(1, 6);
            progress *= divisor;
            // Progress ends as an even integer from -10 to 10. For example, step 1 and multiplier
            // 3 give 0.2 × 3 = 0.6, which rounds to 0.6 and becomes 6. Rounding before the cast
            // keeps a float product just under the exact tenth from being truncated one step
            // lower.
            clubSkill.Progress = (int) (Math.Round(progress, 1) * 10);
        }
    }

    /// <summary>
    ///     Generates a valid array of kicker's learned side positions
    ///     !!!Attention!!!
    ///     This is for testing purposes only! Kicker learning own side position is now done by other kickers...
    /// </summary>
    /// <param name="Data"></param>
    /// <param name="kickerID"></param>
    public static void InsertRandomSidePositionsForKicker(CoreData Data, int kickerID)
    {
        // Gathers the defense, forward and midfield side positions; below, only the list's length
        // is used, as the exclusive upper bound for the random position value.
        var sidePositionsList = new List<Kicker.NewPositions>();
        sidePositionsList.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Defense));
        sidePositionsList.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Forward));
        sidePositionsList.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Midfield));

        var toBeUpdatedKicker = Data.Kickers[kickerID];

        // The target count is redrawn from 0 to 2 on every check, so the loop stops as soon as a
        // draw is not above the current count. A kicker already holding two or more positions is
        // left unchanged.
        while (toBeUpdatedKicker.LearnedSidePositions.Count < Random.Range(0, 3))
        {
            // The drawn integer runs from 2 to the list length minus one and is cast straight to
            // the position enum. A value already learned is skipped, so each position is added at
            // most once.
            var newSidePosition = (Kicker.NewPositions) Random.Range(2, sidePositionsList.Count);
            if (!toBeUpdatedKicker.LearnedSidePositions.Contains(newSidePosition))
                toBeUpdatedKicker.LearnedSidePositions.Add(newSidePosition);
        }
    }

    public static void CorrectSquadNumbers(CoreData Data)
    {
    }
}
