/*
 * One-time migration behaviour that loads the base database into a CoreData and drops and
 * recreates the tables. It then asks each club's SquadNumbers to read its kickers, logs the
 * kickers, exports the result, and runs an import, rewrite and re-import round trip. Start awaits
 * each coroutine before the next, so the steps run strictly in that order, and the in-memory Data
 * is the only copy of the records between deletion and export.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DBUpdateKickerSquadNumbers : MonoBehaviour
{
    private CoreData Data;

    private IEnumerator ImportData(CoreData data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbImport = new DBMain(false, false);
        Coroutine <int> import = this.StartCoroutine<int>(dbImport.ImportCoreDataFromDB (data, DBType.dbBase, true)) ;
        yield return import.coroutine;

        Debug.Log(sWatch.EndStopwatch("1. Importing Data completed "));
    }

    private IEnumerator ResetTables()
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbReset = new DBMain(false, false);
        // Waits for the delete coroutine to finish before creating, so the two table operations
        // never overlap.
        Coroutine<int> r1 = this.StartCoroutine<int>(dbReset.DeleteTables(DBType.dbBase));
        yield return r1.coroutine;
        Debug.Log("Tables deleted.");
        Coroutine<int> r2 = this.StartCoroutine<int>(dbReset.CreateTables(DBType.dbBase));
        yield return r2.coroutine;
        Debug.Log("Tables created");
        Debug.Log(sWatch.EndStopwatch("2. SetupTables completed "));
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
        UpdateKickerSquadNumbers();
        Debug.Log("3. UpdateData completed ");
    }

    private void UpdateKickerSquadNumbers()
    {
        // Nothing is written to the database here; whatever ReadKickers changes reaches it only
        // through the export that Start runs after CheckData.
        foreach (KeyValuePair<int, Club> clubKvp in Data.Clubs)
        {
            clubKvp.Value.SquadNumbers.ReadKickers();
        }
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

        // Only the local parameter is replaced. Start's Data field still refers to the object
        // filled by the first import in this coroutine, so the final CheckData inspects that
        // object.
        data = new CoreData();
        Coroutine<int> r5 = this.StartCoroutine<int>(dbReset.ImportCoreDataFromDB(data, DBType.dbBase, true));
        yield return r5.coroutine;
        Debug.Log("Actual Game Data replaced with Database Data.");
    }

    private void CheckData()
    {
        IterateKickerSquadNumbers();
    }

    private void IterateKickerSquadNumbers()
    {
        string debug = "";
        // Counts every non-null kicker in all clubs, whatever its squad number, while the detailed
        // lines list only clubs whose nation ID is 34.
        int kickerCount = 0;

        foreach (KeyValuePair<int,Club> myClub in Data.Clubs)
        {
            foreach (Kicker kicker in myClub.Value.Kickers)
            {
                if (kicker != null)
                {
                    kickerCount++;
                    if (myClub.Value.Nation.ID == 34)
                    {
                        debug = debug + kicker.FirstName + " "+ kicker.SquadNumber.ToString() + " "+ myClub.Value.Name+ System.Environment.NewLine;;
                    }
                }
            }
           
        }
        Debug.Log(debug);

        Debug.Log("Kickers WITH SquadNumber: "+kickerCount.ToString());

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

        // A fresh CoreData gives the round-trip test an empty object to import into, separate from
        // the data just exported.
        Data = new CoreData();
        Coroutine<int> r5 = this.StartCoroutine<int>(ReimportTester(Data));
        yield return r5.coroutine;

        CheckData();

    }

    void Update()
    {
    }
}
