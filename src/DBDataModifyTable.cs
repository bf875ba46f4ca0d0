/*
 * Runs an inspector-controlled maintenance pass over the base database when the component starts.
 * Start optionally creates missing tables, runs a column step, imports all core data into one
 * CoreData and checks it. It then optionally rewrites parts of that data in memory and checks
 * again, and optionally wipes and recreates the tables before exporting the data back. A last
 * optional pass imports, rebuilds and re-exports, then reimports into a fresh CoreData and checks
 * that. Each step waits for the previous coroutine, and all steps share the Data field.
 */
using System.Collections;
using UnityEngine;


public class DBDataModifyTable : MonoBehaviour
{
    /// <summary>
    /// Start and its helpers read these five flags. They default to false, so an unchanged
    /// component only imports data and runs the checks twice.
    /// </summary>
    [Header("Set this, if you want to add columns for a table at the beginning")]
    public bool AddColumn;
    [Header("Set this, if you want to add new Tables at the beginning")]
    public bool ForceCreateNewTables;
    [Header("Set this, if you want to recheck everything again")]
    public bool ForceReimportCheck;
    [Header("Set this, if you want to upload corrected data to DB.")]
    public bool ResetDBAndExportUpdatedData;
    [Header("Set this, if you want to update gameData")]
    public bool ForceUpdateData;

    CoreData Data;

    IEnumerator CreateNewTables()
    {
        if (ForceCreateNewTables)
        {
            StopWatchHelper sWatch = new StopWatchHelper();
            sWatch.StartStopwatch();
            DBMain dbMain = new DBMain();
            yield return this.StartCoroutine<int>(dbMain.CreateTables(DBType.dbBase)).coroutine;
            Debug.Log(sWatch.EndStopwatch("All new Tables created, existing tables not changed "));
        }
    }

    /// <summary>
    /// When AddColumn is set, this step yields one frame and logs its timing. Otherwise it logs
    /// that the columns stay unchanged.
    /// </summary>
    IEnumerator AlterTable()
    {
        if (AddColumn)
        {
            StopWatchHelper sWatch = new StopWatchHelper();
            sWatch.StartStopwatch();
            DBMain dbMain = new DBMain();
            yield return null;
            Debug.Log(sWatch.EndStopwatch("0. Table altered "));
        }
        else
        {
            Debug.Log("Columns not altered.");
        }

    }



    IEnumerator ImportData(CoreData data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();
        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.ImportCoreDataFromDB(data, DBType.dbBase, true)).coroutine;
        Debug.Log(sWatch.EndStopwatch("1. Importing Data completed "));
    }

    /// <summary>
    /// Deletion comes first so that CreateTables builds the tables fresh and ExportData writes into
    /// empty ones.
    /// </summary>
    IEnumerator ResetTables()
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();
        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.DeleteTables(DBType.dbBase)).coroutine;
        Debug.Log("Tables deleted.");
        yield return this.StartCoroutine<int>(dbMain.CreateTables(DBType.dbBase)).coroutine;
        Debug.Log(sWatch.EndStopwatch("2. Tables created, SetupTables completed "));
    }
    IEnumerator ExportData(CoreData data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();
        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.ExportCoreDataToDB(data, DBType.dbBase)).coroutine;
        Debug.Log(sWatch.EndStopwatch("4. Exporting Data completed "));
    }

    /// <summary>
    /// Changes only the in-memory Data. The database receives the result only if
    /// ResetDBAndExportUpdatedData is also set.
    /// </summary>
    void UpdateData()
    {
        Debug.Log("3. Just inserted New Row");

        DBDataModifyHelper.InsertInitialKickerSkillData(Data);
        DBDataModifyHelper.InsertRandomizedClubSkillProgressValues(Data);

        Debug.Log("UpdateData completed ");
    }
    /// <summary>
    /// Attention This will Delete all existing tables and replace it with the re-imported data !!
    /// </summary>
    IEnumerator ReimportTester(CoreData data)
    {
        // One DBMain instance serves all five database calls in this sequence.
        DBMain dbMain = new DBMain(true);
        yield return this.StartCoroutine<int>(dbMain.ImportCoreDataFromDB(data, DBType.dbBase, true)).coroutine;
        Debug.Log("Game Data imported from Database Data.");
        yield return this.StartCoroutine<int>(dbMain.DeleteTables(DBType.dbBase)).coroutine;
        Debug.Log("Tables deleted.");
        yield return this.StartCoroutine<int>(dbMain.CreateTables(DBType.dbBase)).coroutine;
        Debug.Log("Tables created");
        yield return this.StartCoroutine<int>(dbMain.ExportCoreDataToDB(data, DBType.dbBase)).coroutine;
        Debug.Log("Tables filled with actual Game Data.");
        // Replaces the local parameter and the Data field, so the checks that follow inspect the
        // second import.
        data = new CoreData();
        Data = data;
        yield return this.StartCoroutine<int>(dbMain.ImportCoreDataFromDB(data, DBType.dbBase, true)).coroutine;
        Debug.Log("Actual Game Data replaced with Database Data.");
    }

    void CheckData()
    {
        Debug.Log("<color=green> CHECKING </color>");

        DBDataModifyHelper.CheckUser(Data);
        DBDataModifyHelper.CheckUserJerseyData(Data);
        DBDataModifyHelper.CheckCountsData(Data);
        DBDataModifyHelper.CheckPlacementOfClubs(Data);


    }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        Data = new CoreData();
        yield return this.StartCoroutine<int>(CreateNewTables()).coroutine;
        yield return this.StartCoroutine<int>(AlterTable()).coroutine;

        yield return this.StartCoroutine<int>(ImportData(Data)).coroutine; // 1


        // The checks run before and after the optional update, so their logs can be compared.
        // Without ForceUpdateData, both runs see the same data.
        CheckData();

        ////// continue with the steps
        if (ForceUpdateData)
            UpdateData(); // 3
        CheckData();
        // The tables are reset before export. The export writes the Data field, including any
        // changes from UpdateData.
        if (ResetDBAndExportUpdatedData)
        {
            yield return this.StartCoroutine<int>(ResetTables()).coroutine;
            yield return this.StartCoroutine<int>(ExportData(Data)).coroutine; // 4

        }

        if (ForceReimportCheck)
        {

            // A fresh CoreData makes the reimport check read only what the database now holds,
            // including any export just made above.
            Data = new CoreData();
            yield return this.StartCoroutine<int>(ReimportTester(Data)).coroutine;
            CheckData();
        }


        Debug.Log("<color=white> End </color>");
    }

    /// <summary>
    /// Empty, so this component does no per-frame work.
    /// </summary>
    private void Update()
    {

    }

}
