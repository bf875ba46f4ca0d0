/*
 * Holds the database steps of a migration behaviour plus log checks over a CoreData. ResetTables
 * drops and recreates the base tables, ExportDataNew writes a CoreData into them, and
 * ReimportTester runs an import, rewrite and re-import round trip. CheckData logs the current
 * save-game snippet and the coach levels. Each database step is a coroutine that must be awaited
 * before the next, and the check methods read the Data field, which has to be set before any of
 * them runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DBUpdateManagerLevel : MonoBehaviour
{
    private CoreData Data;

    private IEnumerator ResetTables()
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbReset = new DBMain(false, false);
        // Creation waits for the finished deletion, so the table set is rebuilt empty and has to
        // be filled by an export afterwards.
        Coroutine<int> r1 = this.StartCoroutine<int>(dbReset.DeleteTables(DBType.dbBase));
        yield return r1.coroutine;
        Debug.Log("Tables deleted.");
        Coroutine<int> r2 = this.StartCoroutine<int>(dbReset.CreateTables(DBType.dbBase));
        yield return r2.coroutine;
        Debug.Log(sWatch.EndStopwatch("2. Tables created, SetupTables completed "));
    }


    private IEnumerator ExportDataNew(CoreData data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dBExport = new DBMain(false, false);
        // Writes the passed CoreData rather than the Data field, so a caller can export any
        // object.
        Coroutine<int> export = this.StartCoroutine<int>(dBExport.ExportCoreDataToDB (data,DBType.dbBase));
        yield return export.coroutine;
        Debug.Log(sWatch.EndStopwatch("4. Exporting Data completed "));
    }

    private void ResetAndUpdateData()
    {
        Debug.Log("3. Just inserted New Row: UpdateData completed ");
    }

    private void UpdateKickerSquadNumbers()
    {
        
    }

    private IEnumerator ReimportTester(CoreData data)
    {
        // This DBMain is constructed with its first flag true, unlike the other steps, and the
        // same instance performs all five operations in order.
        DBMain dbReset = new DBMain(true, false);
        Coroutine<int> r1 = this.StartCoroutine<int>(dbReset.ImportCoreDataFromDB(data, DBType.dbBase, true));
        yield return r1.coroutine;
        Debug.Log("Game Data imported from Database Data.");

        Coroutine<int> r2 = this.StartCoroutine<int>(dbReset.DeleteTables(DBType.dbBase));
        yield return r2.coroutine;
        Debug.Log("Tables deleted.");
        Coroutine<int> r3 = this.StartCoroutine<int>(dbReset.CreateTables(DBType.dbBase));
        yield return r3.coroutine;
        Debug.Log("Tables created");

        Coroutine<int> r4 = this.StartCoroutine<int>(dbReset.ExportCoreDataToDB(data,DBType.dbBase));
        yield return r4.coroutine;
        Debug.Log("Tables filled with actual Game Data.");

        // Reassigning the parameter does not reach the caller; the object passed in keeps the
        // records read by the first import in this coroutine.
        data = new CoreData();
        Coroutine<int> r5 = this.StartCoroutine<int>(dbReset.ImportCoreDataFromDB(data, DBType.dbBase, true));
        yield return r5.coroutine;
        Debug.Log("Actual Game Data replaced with Database Data.");
    }

    private void CheckData()
    {
        // The snippet is logged before the coach lines, and each appears as its own log entry, in
        // that order.
        CheckSaveGameSnippetData();

        IterateCoachesLevel();
    }

    /// <summary>
    /// Logs the game mode, saved count and user ID text built from Data.Users as one entry; with no
    /// users, it logs an empty string.
    /// </summary>
    private void CheckUser()
    {
        string debug = "";
        foreach (KeyValuePair<int, User> user in Data.Users)
        {
            debug = "Mode " + user.Value.CurrentGameMode.ToString() + System.Environment.NewLine
                + " SavedCount " + user.Value.GameSavedCount.ToString() + System.Environment.NewLine
                + " USerID: " + user.Value.userID.ToString();
        }
        
        Debug.Log(debug);
    }

    private void CheckSaveGameSnippetData()
    {
        string debug = "";
        // With no snippet holder, an empty string is logged. Otherwise every snippet field goes on
        // its own line, with the real-life date formatted through GetLocalizedDate.
        if (Data.SaveGameSnippetHolder != null)
        {
            SaveGameSnippet snippet = Data.SaveGameSnippetHolder.CurrentSaveGameSnippet;
            debug = "SavedSlotID " + snippet.SavedSlotID.ToString() + " " + System.Environment.NewLine
            + " UserID " + snippet.UserID.ToString() + " " + System.Environment.NewLine
            + " PlayDuration " + snippet.PlayDurationSeconds.ToString() + " " + System.Environment.NewLine
            + " CurrentDate (utc)  " + snippet.CurrentDateInGame.ToString() + " " + System.Environment.NewLine
            + " RealDate " + snippet.SaveGameDateRealLife.GetLocalizedDate() + System.Environment.NewLine
            + " NationID " + snippet.NationID.ToString() + System.Environment.NewLine
            + " FirstName " + snippet.CoachFirstName + System.Environment.NewLine
            + " LastName " + snippet.CoachLastName + System.Environment.NewLine
            + " IconID " + snippet.CoachIconID.ToString() + System.Environment.NewLine
            + " Level " + snippet.CoachLevel.ToString() + System.Environment.NewLine
            + " ClubID " + snippet.ClubID.ToString() + System.Environment.NewLine
            + " ClubName " + snippet.ClubName + System.Environment.NewLine
            + " LeagueName " + snippet.CurrentLeagueName + System.Environment.NewLine
            + " Position " + snippet.LeaguePosition.ToString() + System.Environment.NewLine
            + " Difficulty " + snippet.DifficultyID.ToString() + System.Environment.NewLine
            + " GameMode " + snippet.GameMode.ToString() + System.Environment.NewLine
            + " GameSavedCount " + snippet.GameSavedCount.ToString() + System.Environment.NewLine
            + " MajorVersion " + snippet.MajorVersion.ToString() + System.Environment.NewLine
            + " MinorVersion " + snippet.MinorVersion.ToString() + System.Environment.NewLine
            + " RevisionNumber " + snippet.RevisionNumber.ToString() + System.Environment.NewLine
            + " BuildNumber " + snippet.BuildNumber.ToString() + System.Environment.NewLine
            + " Path SaveGame " + snippet.PathToSaveGame;
        }
        Debug.Log(debug);
    }

    private void IterateCoachesLevel()
    {
        string debug = "";
        // Counts clubs whose coach is not null across all nations, but lists name, level and club
        // only for nation ID 34.
        int clubsWithCoaches = 0;
        foreach (KeyValuePair<int, Club> myClubs in Data.Clubs)
        {
            Coach currentCoach = myClubs.Value.Coach;

            if (currentCoach != null)
            {
                clubsWithCoaches++;
                if (myClubs.Value.Nation.ID == 34)
                {
                    debug = debug + currentCoach.FirstName + " " + currentCoach.Level.ToString() + " " + myClubs.Value.Name + System.Environment.NewLine;
                }
            }

        }
        Debug.Log(debug);

        Debug.Log("Coach with Level: "+clubsWithCoaches.ToString());

    }

    private void Update()
    {
    }
}
