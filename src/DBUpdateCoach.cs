/*
 * One-time migration behaviour. Start loads the base database into a CoreData, drops and recreates
 * its tables, rebuilds the available coaches from the clubs, checks them and writes everything
 * back. It then runs a round-trip test that imports, rewrites and re-imports the data. Each step
 * is a coroutine awaited before the next begins, and between deleting the tables and the export,
 * the Data field holds the only copy of the imported records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DBUpdateCoach : MonoBehaviour
{
    private CoreData Data;

    private IEnumerator ImportData(CoreData data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbImport = new DBMain(false, false);
        // Fills the passed CoreData from the base database; callers wait on this coroutine before
        // using the data.
        Coroutine <int> import = this.StartCoroutine<int>(dbImport.ImportCoreDataFromDB (data, DBType.dbBase, true)) ;
        yield return import.coroutine;

        Debug.Log(sWatch.EndStopwatch("1. Importing Data completed "));
    }

    private IEnumerator ResetTables()
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbReset = new DBMain(false, false);
        // Tables are deleted and then created again, so the export that follows writes into
        // freshly created tables.
        Coroutine<int> r1 = this.StartCoroutine<int>(dbReset.DeleteTables(DBType.dbBase));
        yield return r1.coroutine;
        Debug.Log("Tables deleted.");
        Coroutine<int> r2 = this.StartCoroutine<int>(dbReset.CreateTables(DBType.dbBase));
        yield return r2.coroutine;
        Debug.Log(sWatch.EndStopwatch("2.Tables created, SetupTables completed "));
    }


    private IEnumerator ExportDataNew(CoreData data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dBExport = new DBMain(false, false);
        Coroutine<int> export = this.StartCoroutine<int>(dBExport.ExportCoreDataToDB (data,DBType.dbBase));
        yield return export.coroutine;
        Debug.Log(sWatch.EndStopwatch("4. Exporting Data completed "));
    }

    private void ResetAndUpdateData()
    {
        UpdateCoachData();
        Debug.Log("3. UpdateData completed ");
    }

    private void UpdateCoachData()
    {
        // Clearing first makes the rebuild replace the coach set rather than extend it. One coach
        // is then made per club, keyed by that club's dictionary key, with a random playing
        // technique from enum values 0 to 4, not a player and with user 0.
        Data.AvailableCoaches.Clear();

        foreach (KeyValuePair<int, Club> myClubs in Data.Clubs)
        {
            Coach newCoach = new Coach(); ;
            newCoach.ID = myClubs.Key;
            newCoach.ClubID = myClubs.Value.ID;
            newCoach.PlayingTechnique = (Enums.Tactics.PlayingTechniques)Random.Range(0, 5);
            newCoach.IsPlayer = false;
            newCoach.UserID = 0;

            Data.AvailableCoaches.Add(newCoach.ID, newCoach);
        }

        // Reads the coach stored under key 0, which exists only when some club has dictionary key
        // 0.
        Debug.Log("ID of First Coach is: " + Data.AvailableCoaches[0].ID);

    }

    private IEnumerator ReimportTester(CoreData data)
    {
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

        // This reassignment changes only the local parameter. The caller's Data field keeps the
        // object filled by the first import above, and that object is what Start's final CheckData
        // reads.
        data = new CoreData();
        Coroutine<int> r5 = this.StartCoroutine<int>(dbReset.ImportCoreDataFromDB(data, DBType.dbBase, true));
        yield return r5.coroutine;
        Debug.Log("Actual Game Data replaced with Database Data.");
    }

    private void CheckData()
    {
        IterateCoaches();
    }

    private void IterateCoaches()
    {
        int clubsWithJerseys = 0;
        foreach (KeyValuePair<int, Coach> myClubs in Data.AvailableCoaches)
        {
            if (myClubs.Value != null)
            {
                clubsWithJerseys++;
            }
            else
            {
                // An exception here ends the Start coroutine, so the export step after CheckData
                // is not reached.
                throw new System.Exception("Club has no Jerseys.");
            }
        }
        Debug.Log("CLUBS WITH Coaches: " + clubsWithJerseys.ToString());
    }


    IEnumerator Start()
    {

        Data = new CoreData();
        Coroutine<int> r2 = this.StartCoroutine<int>(ImportData(Data));
        yield return r2.coroutine;

        Coroutine<int> r3 = this.StartCoroutine<int>(ResetTables());
        yield return r3.coroutine;

        ResetAndUpdateData();

        CheckData();

        Coroutine<int> r4 = this.StartCoroutine<int>(ExportDataNew(Data));
        yield return r4.coroutine;

        Data = new CoreData();
        Coroutine<int> r5 = this.StartCoroutine<int>(ReimportTester(Data));
        yield return r5.coroutine;

        CheckData();

    }

    void Update()
    {

    }
}
