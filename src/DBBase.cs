
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using UnityEngine;

/// <summary>
/// Utility collection of functions that handle database operations (handling connections, executing queries, copying databases, etc.).
/// </summary>
public static class DBBase
{
    #region Priviledged Members

    /// <summary>
    /// _module is the active database controller that handles all database tasks. <br />
    /// Checks if the module is set, if not creates it on first access.
    /// </summary>
    private static IDBBase _module;
    /// <summary>
    /// Created on first access. Every static member below delegates to this one shared instance, so
    /// connection, command, reader and parameter state is shared across all callers.
    /// </summary>
    private static IDBBase module
    {
        get
        {
            if (_module == null) _module = new DBBaseSystem();
            return _module;
        }
    }

    /// <summary>
    /// When false, Fill swallows any exception and returns an empty DataTable instead.
    /// </summary>
    public static bool RethrowExceptions = true;

    #endregion

    #region DataMembers to be removed

    /// <summary>
    /// Property to access the dbconn field inside the module object.
    /// </summary>
    public static IDbConnection dbconn { get { return module.dbconn; } }

    /// <summary>
    /// Database command object used to communicate with the database. Commands (SQL queries) are assigned to an IDbCommand object and then executed against the database.
    /// </summary>
    /// <remarks>Common commands are "CREATE", "ALTER" (for table modifiactions).</remarks>
    public static IDbCommand dbcmd { get { return module.dbcmd; } set { module.dbcmd = value; } }

    /// <summary>
    /// Database data stream assciated with the current connection.
    /// </summary>
    public static IDataReader reader { get { return module.reader; } set { module.reader = value; } }
    #endregion

    #region Overloaded methods - delegation

    public static string GetConnectionString()
    {
        return module.GetConnectionString();
    }

    public static void SetDBPaths()
    {
        module.SetDBPaths();
    }

    /// <summary>
    /// Gets the url of the basic database.
    /// </summary>
    /// <returns>Url of the database to use.</returns>
    public static string GetBaseDBPath()
    {
        return module.GetBaseDBPath();
    }

    /// <summary>
    /// Gets the url of the testing database.
    /// </summary>
    /// <returns>Url of the database to use.</returns>
    public static string GetTestingDBPath()
    {
        return module.GetTestingDBPath();
    }

    /// <summary>
    /// Gets the url of the temporary copy that DBUpdater updates.
    /// </summary>
    /// <returns>Url of the database to use.</returns>
    public static string GetTemporaryUpdateDBPath()
    {
        return module.GetTemporaryUpdateDBPath();
    }

    /// <summary>
    /// Creates (connects) a database command for a given SQL query
    /// </summary>
    /// <param name="query">SQL query to be executed.</param>
    public static void Command(string query)
    {
        module.Command(query);
    }

    /// <summary>
    /// Creates an adaptable database object used for creating parameterized queries. 
    /// </summary>
    /// <param name="parameterName">Name of the parameter in the database query.</param>
    /// <param name="parameterValue">The value of the parameter.</param>
    public static void PrepareParameter(string parameterName, object parameterValue)
    {
        module.PrepareParameter(parameterName, parameterValue);
    }

    /// <summary>
    /// Adds all previously cached (text) parameters to the database command
    /// </summary>
    public static void AddPreparedParametersToDbcmd()
    {
        module.AddPreparedParametersToDbcmd();
    }

    public static void PrepareParameter(string parameterName)
    {
        module.PrepareParameter(parameterName);
    }

    /// <summary>
    /// Reusable parameters are declared once, given values with SetParameterValue and attached with
    /// AddReuseParametersToDbcmd. ClearReusableParameters drops them.
    /// </summary>
    public static void PrepareReusableParameters(IEnumerable<string> parameterNames)
    {
        module.PrepareParameters(parameterNames);
    }

    /// <summary>
    /// Sets the value of an already existing Parameter.
    /// </summary>
    /// <param name="parameterName"></param>
    /// <param name="parameterValue"></param>
    public static void SetParameterValue(string parameterName, object parameterValue)
    {
        module.SetParameterValue(parameterName, parameterValue);
    }

    /// <summary>
    /// Adds all reusable Parmeters to the database command
    /// </summary>
    public static void AddReuseParametersToDbcmd()
    {
        module.AddReusableParametersToDbcmd();
    }

    public static void ClearReusableParameters()
    {
        module.ClearReusableParameters();
    }

    public static string SelectSaveGameDB(string fileNameOrPath)
    {
        return module.SelectSaveGameDB(fileNameOrPath);
    }

    /// <summary>
    /// Duplicates the base database and simultaneously creates a copy with a different name. The copy will be used to work with.
    /// </summary>
    /// <param name="saveGameName">New name of the savegame to copy the database to.</param>
    public static void CreateSaveGameDB(string saveGameName, out bool destinationDBWasOverwritten)
    {
        // The out flag tells the caller whether an existing database with that name was replaced.
        module.CreateSaveGameDB(saveGameName, out destinationDBWasOverwritten);
    }

    /// <summary>
    /// Deletes specified savegame database
    /// </summary>
    /// <param name="saveGamePath">name and path of the savegame to delete</param>
    public static bool DeleteSaveGameDB(string saveGamePath)
    {
        return module.DeleteSaveGameDB(saveGamePath);
    }

    public static void CopyBasicDBAsUseDBToPersistentPath(bool OmitReset)
    {
        module.CopyBasicDBAsUseDBToPersistentPath(OmitReset);
    }

    public static void CopyDBToTemporaryUpdatePath(string path)
    {
        module.CopyDBToTemporaryUpdatePath(path);
    }

    /// <summary>
    /// Renames the temporary updated database to the use database and deletes the old use database.
    /// </summary>
    public static void ReplaceBasicDBWithTemporaryUpdateDB()
    {
        module.ReplaceBasicDBWithTemporaryUpdateDB();
    }

    /// <summary>
    /// Renames the temporary updated database to the use database and deletes the old use database.
    /// </summary>
    public static void ReplaceDBWithTemporaryUpdateDB(string path)
    {
        module.ReplaceDBWithTemporaryUpdateDB(path);
    }

    public static void CopySaveDBAsUseDBToPersistentPath()
    {
        module.CopySaveDBAsUseDBToPersistentPath();
    }


    /// <summary>
    /// Runs the given query actions against the database chosen by dbselector, which defaults to
    /// the use database.
    /// </summary>
    public static void ConnectToDB(List<Action> Queries, DBType dbselector = DBType.dbUse)
        => module.ConnectToDB(Queries, dbselector);

    /// <summary>
    /// Each overload yields the module's enumerator, so a Unity coroutine runs it as a nested
    /// routine.
    /// </summary>
    public static IEnumerator ExecuteQuery(List<Action> Queries)
    {
        yield return module.ExecuteQuery(Queries);
    }
    public static IEnumerator ExecuteQuery(List<Action> Queries, DBType dbselector)
    {
        yield return module.ExecuteQuery(Queries, dbselector);
    }

    public static IEnumerator ExecuteQuery(List<Action> Queries, DBType dbselector, Action<bool> setSuccessCallback)
    {
        yield return module.ExecuteQuery(Queries, dbselector, setSuccessCallback);
    }

    public static void CloseCheckErrors()
        => module.CloseCheckErrors();

    /// <summary>
    /// Performs the basic command for closing a database connection. 
    /// </summary>
    /// <remarks>Defined here because we can't close the connection separately in the DBBase files. Therefore, we call it from the main script.</remarks>
    public static void CloseConnection()
    {
        module.CloseConnection();
    }

    public static void DeleteUseDB()
    {
        module.DeleteUseDB();
    }

    #endregion

    #region Public Members

    /// <summary>
    /// Extracts the table name from a given SQL query
    /// </summary>
    /// <param name="query">SQL query to be executed.</param>
    public static string ExtractTableNameFromQuery(string query)
    {
        // Takes the word after the first FROM. Example: "SELECT * FROM Kicker WHERE Id=1" gives
        // "Kicker".
        string tableName;
        // Upper case is used only for the search. The name is cut from the original query, so it
        // keeps its casing.
        string upperquery = query.ToUpper();
        int tableStart = upperquery.IndexOf("FROM");
        if (tableStart >= 0)
        {
            tableStart = upperquery.IndexOf(" ", tableStart);
            if (tableStart > 0)
            {
                tableStart++;
                // The name ends at a space, a semicolon or a NUL. If none follows, it runs to the
                // end of the query.
                int tableEnd = upperquery.IndexOfAny(new char[] { ' ', ';', '\0' }, tableStart);
                if (tableEnd == -1)
                {
                    tableName = query.Substring(tableStart);
                }
                else
                {
                    tableName = query.Substring(tableStart, tableEnd - tableStart);
                }
                return tableName;
            }
        }
        // Queries without FROM, or with nothing after it, get a placeholder name.
        return "Unnamed";
    }

    /// <summary>
    /// Executes a database command and fills the results into a data object. Data gets pushed into a UI Control. 
    /// </summary>    
    /// <param name="connection">Database connection.</param>
    /// <param name="query">SQL query for the Command.</param>
    /// <param name="parameters">Overloaded. Needed if the SQL query is parameterized.</param>
    public static System.Data.DataTable Fill(DbConnection connection, string query, IReadOnlyCollection<DbParameter> parameters = null)
    {
        // The provider factory is taken from the connection, so the command and adapter match its
        // driver, here SQLite.
        DbProviderFactory factory = DbProviderFactories.GetFactory(connection);
        if (factory == null || connection == null || query == null)
            return null;

        try
        {
            // An open connection is reused and a closed one is opened. The connection is left open
            // afterwards.
            if (connection.State != ConnectionState.Open) connection.Open();

            DbCommand sqlCommand = factory.CreateCommand();
            using (sqlCommand)
            {
                // A query of the form "EXECUTE_STORED_PROCEDURE name" runs a procedure, and only
                // the second word is used as its name.
                bool isStoredProcedure = query.StartsWith("EXECUTE_STORED_PROCEDURE");
                sqlCommand.Connection = connection;
                sqlCommand.CommandType = isStoredProcedure ?
                    CommandType.StoredProcedure : CommandType.Text;

                if (parameters != null)
                {
                    foreach (DbParameter parameter in parameters)
                    {
                        //Prevent SQLite Exception by testing if a parameter with the name already exists
                        if (sqlCommand.Parameters.Contains(parameter.ParameterName))
                        {
                            DbType existingType = sqlCommand.Parameters[parameter.ParameterName].DbType;
                            if (parameter.DbType != existingType)
                            {
                                Debug.LogWarning(string.Format("Database.Populate() Trying to add a paramter with name '{0}' with a different dbtype (old type '{1}' / new type '{2}')",
                                    parameter.ParameterName, existingType.ToString(), parameter.DbType.ToString()));
                            }
                        }
                        else
                        {
                            sqlCommand.Parameters.Add(parameter);
                        }
                    }
                }

                if (isStoredProcedure)
                {
                    string[] parts = query.Split(new char[] { ' ' }, StringSplitOptions.None);
                    if (parts.Length >= 2) sqlCommand.CommandText = parts[1];
                    else throw new InvalidOperationException("Unable to find stored procedure name!");
                }
                else sqlCommand.CommandText = query;

                DbDataAdapter dataAdapter = factory.CreateDataAdapter();
                using (dataAdapter)
                {
                    dataAdapter.SelectCommand = sqlCommand;
                    //Datatable for view with the Entities to show
                    System.Data.DataTable table = new System.Data.DataTable(ExtractTableNameFromQuery(query));
                    // Fill the dataset
                    dataAdapter.Fill(table);

                    return table;
                }
            }
        }
        catch (Exception)
        {
            // With rethrow off, errors fall through to an empty table. A null query returns null
            // instead.
            if (RethrowExceptions)
            {
                throw;
            }
        }

        return new System.Data.DataTable();
    }
    #endregion
}
