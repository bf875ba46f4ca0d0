/*
 * Copies kicker strength values from the backup database into the base database. Start sets the
 * database paths and imports core data from the backup into a fresh CoreData. It then logs kickers
 * with IDs below 100, queues one action that runs an UPDATE per kicker, and hands the queue to
 * DBBase.ExecuteQuery for the base database. All commands go through the shared DBBase connection
 * and command fields.
 */
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using static CompetitionConfigs;

public class DBDataModifyKickerStrength : MonoBehaviour
{
    /// <summary>
    /// Actions waiting for DBBase.ExecuteQuery. Each call to PrepareUpdateKickerStrength appends
    /// one more.
    /// </summary>
    List<System.Action> Queries = new List<System.Action>();
    CoreData Data;
    IEnumerator ImportData(CoreData data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();
        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.ImportCoreDataFromDB(data, DBType.dbBackup)).coroutine;
        Debug.Log(sWatch.EndStopwatch("1. Importing Data completed "));
    }

    IEnumerator UpdateKickerStrength(CoreData data)
    {
        Debug.Log("Resetting Kicker Strength in progress..");
        PrepareUpdateKickerStrength(data);
        yield return DBBase.ExecuteQuery(Queries, DBType.dbBase);
        Debug.Log("Resetting Kicker Strength Finished");
    }
    void MainLines()
    {
        // Turns on foreign key enforcement for the shared connection before the updates run.
        this.Command("PRAGMA foreign_keys = ON");
    }
    private void Command(string query)
    {
        using (var dbcmd = DBBase.dbconn.CreateCommand())
        {
            // Stores the new command in the shared DBBase.dbcmd so the DBBase helpers work on it.
            // It is disposed when the using block ends.
            DBBase.dbcmd = dbcmd;
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.ExecuteNonQuery();
        }
    }
    void CheckData()
    {
        string s = "KICKERS: " + System.Environment.NewLine;
        foreach (KeyValuePair<int, Kicker> pair in Data.Kickers)
        {
            if (pair.Key < 100)
                s += "ID: " + pair.Key.ToString() + " Name: " + pair.Value.FirstName + " Strength: " + pair.Value.Strength.ToString() + System.Environment.NewLine;
        }
        Debug.Log(s);
    }
    void PrepareUpdateKickerStrength(CoreData data)
    {
        Queries.Add(delegate ()
        {
            MainLines();
            using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
            {
                foreach (KeyValuePair<int, Kicker> pair in data.Kickers)
                {
                    // The parameter name is built from the strength text. For ID 12 with strength
                    // 75, the query reads "UPDATE kickers SET Strength =@75 WHERE ID =12", and
                    // "@75" is then bound to 75.
                    string query = "UPDATE kickers SET Strength =@" + pair.Value.Strength.ToString() + " WHERE ID =" + pair.Key.ToString();
                    DBBase.dbcmd.CommandText = query;
                    DBBase.dbcmd.Prepare();
                    DBBase.PrepareParameter("@" + pair.Value.Strength.ToString(), pair.Value.Strength);
                    DBBase.AddPreparedParametersToDbcmd();
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
        });
    }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Paths must be set before the import opens any database.
        DBBase.SetDBPaths();
        Data = new CoreData();
        // The import must finish before CheckData and the update read Data.
        yield return this.StartCoroutine<int>(ImportData(Data)).coroutine;

        CheckData();
        ////// continue with the steps
        yield return this.StartCoroutine<int>(UpdateKickerStrength(Data)).coroutine;

    }
}
