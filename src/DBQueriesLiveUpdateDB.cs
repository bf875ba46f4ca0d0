using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DBQueriesLiveUpdateDB
{
    public List<System.Action> Queries = new List<System.Action>();
    
    /// <summary>
    /// Shared by every queued action. Each action starts it first and logs the elapsed time last,
    /// so an exception skips the log.
    /// </summary>
    private readonly StopWatchHelper _sWatch = new StopWatchHelper();

    private void MainLines()
    {
        // SQLite foreign key enforcement is a per-connection setting, so it is issued at the start
        // of each action that uses this method.
        Command("PRAGMA foreign_keys = ON");
    }

    private void Command(string query)
    {
        using (var dbcmd = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = dbcmd;
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Prepares database to update multiple rows, by add its query to the query queue.
    /// </summary>
    /// <param name="id">ID fieldname. </param>
    /// <param name="updateDataSet">Key: ID values, Value: saveable object with updated field values.</param>
    public void FillQueryUpdateRows(string id, Dictionary<object, IDBSaveable> updateDataSet)
    {
        if (string.IsNullOrEmpty(id) || updateDataSet == null)
        {
            Debug.LogError("Error: Can't update table rows! ID or update data set is empty!");
            return;
        }
        
        Queries.Add(() =>
        {
            _sWatch.StartStopwatch();
            MainLines();
            using (var dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = dbcmd;
                foreach (var data in updateDataSet)
                {
                    // The table name comes from the runtime class name, lowercased, so a saveable
                    // of class PlayerData updates table "playerdata".
                    string sqlQuery = "UPDATE " + data.Value.GetType().Name.ToLower() + " SET ";

                    // Query fields and values
                    var fieldsAndValues = data.Value.GetSaveableData();

                    // Columns keep their case while placeholders are lowercased. Fields Name and
                    // Score with id "uid" give "UPDATE playerdata SET Name = @name,Score = @score
                    // WHERE uid = @idvalue".
                    foreach (string field in fieldsAndValues.Keys.ToList())
                    {
                        // Add field to change to sql query and get value from prepared field value DB
                        sqlQuery += (field + " = @" + field.ToLower() + ",");
                    }
                    // remove last ','
                    sqlQuery = sqlQuery.Remove(sqlQuery.Length - 1);

                    // Add id name and value to search for
                    sqlQuery += " WHERE " + id + " = @idvalue";

                    Debug.Log($"FillQueryUpdateRows Generated SQL Query: {sqlQuery}");

                    DBBase.dbcmd.CommandText = sqlQuery;
                    // The same command is reused: its text is replaced for each entry, and that
                    // entry's values are staged afterwards.
                    DBBase.dbcmd.Prepare();

                    foreach (string field in fieldsAndValues.Keys.ToList())
                    {
                        // A null value is still bound, after a warning, so the column is set to
                        // NULL and every SET placeholder gets a value.
                        if (fieldsAndValues[field] != null)
                        {
                            DBBase.PrepareParameter("@" + field.ToLower(), fieldsAndValues[field]);
                        }
                        else
                        {
                            Debug.LogWarning($"Warning: Save null value for '{field}' in table '{data.Value.GetType().Name.ToLower()}' to database!");
                            DBBase.PrepareParameter("@" + field.ToLower(), null);
                        }
                    }
                    // The dictionary key is bound last under the fixed name used in the WHERE
                    // clause.
                    DBBase.PrepareParameter("@idvalue", data.Key);
                    DBBase.AddPreparedParametersToDbcmd();

                    // Each dictionary entry gets its own UPDATE. If one statement throws, the
                    // entries after it are not written.
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            _sWatch.EndStopwatchDebugLog("RunTime DB Update Rows");
        });
    }

    /// <summary>
    /// Prepares database to update one or multiple rows, by add its query to the query queue.
    /// </summary>
    /// <param name="fieldName">Fieldname of the field with the update value.</param>
    /// <param name="id">ID Fieldname.</param>
    /// <param name="fieldDataSet">Key: ID value, Value: Updated value</param>
    public void FillQueryUpdateFields(string tableName, string fieldName, string id, Dictionary<object, object> fieldDataSet)
    {
        // All four arguments are required. An empty dictionary produces no statements.
        if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(fieldName) || string.IsNullOrEmpty(id) || fieldDataSet == null)
        {
            Debug.LogError("Error: Can't update table fields! Table name, field name, ID or update data set is empty!");
            return;
        }

        Queries.Add(() =>
        {
            _sWatch.StartStopwatch();
            using (var dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = dbcmd;
                foreach (var data in fieldDataSet)
                {
                    // Table "players", field "Score" and id "uid" give "UPDATE players SET Score =
                    // @score WHERE uid = @idvalue". The table name is not lowercased here.
                    string sqlQuery = "UPDATE " + tableName + " SET " + fieldName + " = @" + fieldName.ToLower() + " WHERE " + id + " = @idvalue";

                    Debug.Log($"Update Fields Generated SQL Query: {sqlQuery}");

                    DBBase.dbcmd.CommandText = sqlQuery;
                    DBBase.dbcmd.Prepare();

                    // The value is bound as given, including null, without the warning the row
                    // methods log.
                    DBBase.PrepareParameter("@" + fieldName.ToLower(), data.Value);
                    DBBase.PrepareParameter("@idvalue", data.Key);
                    DBBase.AddPreparedParametersToDbcmd();

                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            _sWatch.EndStopwatchDebugLog("RunTime DB Update Fields");
        });
    }

    /// <summary>
    /// Prepares database to insert one or multiple rows, by add its query to the query queue.
    /// </summary>
    /// <param name="tableName">Insert table name.</param>
    /// <param name="insertDataSet">Filled data tables to insert in database.</param>
    public void FillQueryInsertRows(string tableName, IList<IDBSaveable> insertDataSet)
    {
        if (string.IsNullOrEmpty(tableName) || insertDataSet == null)
        {
            Debug.LogError("Error: Can't insert rows! Table name or insert data set is empty!");
            return;
        }
        
        Queries.Add(() =>
        {
            _sWatch.StartStopwatch();
            MainLines();
            using (var dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = dbcmd;
                foreach (IDBSaveable data in insertDataSet)
                {
                    // fields
                    string sqlQuery = "INSERT INTO " + tableName.ToLower() + " (";

                    // One dictionary drives the column list, the placeholder list and the
                    // bindings, so all three follow the same key order.
                    var fieldsAndValues = data.GetSaveableData();

                    foreach (string field in fieldsAndValues.Keys.ToList())
                    {
                        sqlQuery += (field + ",");
                    }
                    // remove last ','
                    sqlQuery = sqlQuery.Remove(sqlQuery.Length - 1);
                    // Fields Name and Score give "INSERT INTO players (Name,Score)
                    // VALUES(@name,@score)".
                    sqlQuery += ") VALUES(";

                    // values
                    foreach (string field in fieldsAndValues.Keys.ToList())
                    {
                        sqlQuery += ("@" + field.ToLower() + ",");
                    }
                    // remove last ','
                    sqlQuery = sqlQuery.Remove(sqlQuery.Length - 1);
                    sqlQuery += ")";

                    Debug.Log($"Insert Rows Generated SQL Query: {sqlQuery}");

                    DBBase.dbcmd.CommandText = sqlQuery;
                    DBBase.dbcmd.Prepare();

                    foreach (string field in fieldsAndValues.Keys.ToList())
                    {
                        // A null value is bound as NULL after a warning, so every placeholder in
                        // VALUES gets a value.
                        if (fieldsAndValues[field] != null)
                        {
                            DBBase.PrepareParameter("@" + field.ToLower(), fieldsAndValues[field]);
                        }
                        else
                        {
                            Debug.LogWarning($"Warning: Save null value for '{field}' in table '{tableName}' to database!");
                            DBBase.PrepareParameter("@" + field.ToLower(), null);
                        }
                    }
                    DBBase.AddPreparedParametersToDbcmd();

                    // Each item is inserted by its own statement, in list order.
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            _sWatch.EndStopwatchDebugLog("RunTime DB Insert Rows");
        });
    }


    /// <summary>
    /// Queues one DELETE per id value. Only tableName is checked here; tableID and idValues are
    /// used as given, so idValues must be non-null when the action runs.
    /// </summary>
    public void FillQueryDeleteRows(string tableName, string tableID, IList<object> idValues)
    {
        if (string.IsNullOrEmpty(tableName))
        {
            Debug.LogError("Error: Can't delete rows! Table name is empty!");
            return;
        }

        Queries.Add(() =>
        {
            _sWatch.StartStopwatch();
            MainLines();
            using (var dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = dbcmd;
                // The single parameter name @idvalue is reused for every id.
                foreach (var id in idValues)
                {
                    // Table "Players", id column "uid" gives "DELETE FROM players WHERE uid =
                    // @idvalue".
                    string sqlQuery = "DELETE FROM " + tableName.ToLower() + " WHERE " + tableID + " = @idvalue";

                    Debug.Log($"Delete Rows Generated SQL Query: {sqlQuery}");

                    DBBase.dbcmd.CommandText = sqlQuery;
                    DBBase.dbcmd.Prepare();

                    DBBase.PrepareParameter("@idvalue", id);
                    DBBase.AddPreparedParametersToDbcmd();

                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            _sWatch.EndStopwatchDebugLog("RunTime DB Delete Rows");
        });
    }
}
