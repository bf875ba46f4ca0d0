/*
 * Builds read queries against the shared connection in DBBase and defers them. Each FillQuery
 * method checks its arguments and then appends a closure to Queries instead of running anything.
 * When a caller invokes a queued action, it runs a SELECT, loads the reader into a new DataTable
 * and stores that table in the DBDataResultSet given to the constructor. Each executed read
 * replaces the previous ResultTable. DBBase.dbcmd and DBBase.reader are overwritten by every
 * action, and DBBase.dbconn must be open by the time the actions run.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;

public class DBQueriesLiveAccessDB
{
    /// <summary>
    /// Single result holder shared by every queued read, so the caller must take ResultTable after
    /// each action before running the next.
    /// </summary>
    private DBDataResultSet _resultData;

    /// <summary>
    /// Deferred work: nothing touches the database until these actions are invoked, and their order
    /// decides which table ends up in _resultData.
    /// </summary>
    public List<System.Action> Queries = new List<System.Action>();

    public DBQueriesLiveAccessDB(DBDataResultSet result)
    {
        _resultData = result;
    }

    private void MainLines()
    {
        Command("PRAGMA foreign_keys = ON");
    }

    private void Command(string query)
    {
        // The command is disposed when the using block ends, although DBBase.dbcmd still refers to
        // it afterwards.
        using (var dbcmd = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = dbcmd;
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Fill the database query queue with a 'get field' query.
    /// </summary>
    /// <param name="tableName">Which table?</param>
    /// <param name="fieldName">Fieldname of the field.</param>
    public void FillQueryGetFields(string tableName, string fieldName)
    {
        // Validation happens when the query is queued, so a rejected request only logs and adds no
        // action.
        if (string.IsNullOrEmpty(fieldName) || string.IsNullOrEmpty(tableName))
        {
            Debug.LogError("Error: Can't fill query get fields: table name or fieldname is empty!");
            return;
        }

        Queries.Add(() =>
        {
            using (var dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = dbcmd;

                // Identifiers are spliced into the text because SQL parameters can stand only for
                // values; a fieldName of "name, score" gives "SELECT name, score FROM players".
                // The table name is used with its case unchanged here.
                string sqlQuery = "SELECT " + fieldName + " FROM " + tableName;

                Debug.Log($"GetFields Generated SQL Query: {sqlQuery}");

                DBBase.dbcmd.CommandText = sqlQuery;
                DBBase.dbcmd.Prepare();

                using (var reader = DBBase.dbcmd.ExecuteReader())
                {
                    DBBase.reader = reader;
                    System.Data.DataTable data = new System.Data.DataTable();
                    // DataTable.Load reads the whole result set before the reader is disposed.
                    data.Load(DBBase.reader);

                    _resultData.ResultTable = data;
                }
            }
        });
    }

    /// <summary>
    /// Fill the database query queue with a 'get rows' query.
    /// </summary>
    /// <param name="tableName">Which table?</param>
    /// <param name="id">ID fieldname, optional (set to null to get all rows).</param>
    /// <param name="idValues">ID field values, optional (set to null to get all rows, required with use of a ID name).</param>
    public void FillQueryGetRows(string tableName, string id, IList<object> idValues)
    {
        if (string.IsNullOrEmpty(tableName))
        {
            Debug.LogError("Error: Can't fill query get rows: table name is empty!");
            return;
        }

        Queries.Add(() =>
        {
            using (var dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = dbcmd;

                // Unlike FillQueryGetFields, the table name is lowercased here.
                string sqlQuery = "SELECT * FROM " + tableName.ToLower();

                // Filtering needs all three conditions; a missing id name, a null list or an empty
                // list returns every row.
                bool filterByIds = !string.IsNullOrEmpty(id) && idValues != null && idValues.Count > 0;

                // Rows with specified ids
                if (filterByIds)
                {
                    sqlQuery += " WHERE ";

                    for (int i = 0; i < idValues.Count; i++)
                    {
                        // With id "uid" and two values this builds "SELECT * FROM t WHERE uid =
                        // @idvalue0 OR uid = @idvalue1".
                        sqlQuery += id + " = @idvalue" + i;
                        // Removing the last three characters cuts "OR " from the final term and
                        // leaves a trailing space, which SQL ignores.
                        sqlQuery += " OR ";
                    }
                    // remove last 'OR '
                    sqlQuery = sqlQuery.Remove(sqlQuery.Length - 3);
                }

                Debug.Log($"GetRows Generated SQL Query: {sqlQuery}");

                DBBase.dbcmd.CommandText = sqlQuery;
                // Values are staged through DBBase after the text is set and attached before
                // ExecuteReader runs.
                DBBase.dbcmd.Prepare();

                if (filterByIds)
                {
                    for (int i = 0; i < idValues.Count; i++)
                    {
                        // The placeholder names use the same index as the WHERE loop, so each
                        // value matches its term.
                        DBBase.PrepareParameter("@idvalue" + i, idValues[i]);
                    }
                    DBBase.AddPreparedParametersToDbcmd();
                }

                using (var reader = DBBase.dbcmd.ExecuteReader())
                {
                    DBBase.reader = reader;
                    System.Data.DataTable data = new System.Data.DataTable();
                    data.Load(DBBase.reader);

                    _resultData.ResultTable = data;
                }
            }
        });
    }
}
