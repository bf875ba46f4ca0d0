using UnityEngine;
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// database types
/// </summary>
public enum DBType
{
    /// <summary>
    /// Read-Only Repository of all global game data
    /// </summary>
    dbBase,
    
    /// <summary>
    /// Working database, where user interactions are saved but not committed to the save file until OnContinue
    /// </summary>
    dbUse,
    
    /// <summary>
    /// User save game database, presented in the player's save game menu
    /// </summary>
    dbSaveGame,
    
    /// <summary>
    /// Backup of the user save database
    /// </summary>
    dbBackup,
    
    /// <summary>
    /// database to replace the Base database (downloaded)
    /// </summary>
    dbTempUpdate, 
    
    /// <summary>
    /// Test version of the public database, for unit testing (read only 'prod' database, will not be replaced)
    /// </summary>
    dbTesting
}

/// <summary>
/// DBManager interface that defines the contract for database functions that are consumed
/// </summary>
public interface IDBBase
{
    /// <summary>
    /// represents an open connection to a data source
    /// </summary>
    IDbConnection dbconn { get; set; }

    /// <summary>
    /// represents an SQL statement
    /// </summary>
    IDbCommand dbcmd { get; set; }

    /// <summary>
    /// reads a forward-only stream of rows from a data source
    /// </summary>
    IDataReader reader { get; set; }

    /// <summary>
    /// Returns a connection string to the base database
    /// </summary>
    string GetConnectionString();

    /// <summary>
    /// Defines the SQL database paths
    /// </summary>
    void SetDBPaths();

    /// <summary>
    /// Returns the file path to the base game database
    /// </summary>
    string GetBaseDBPath();

    /// <summary>
    /// Returns the file path to the testing database
    /// </summary>
    string GetTestingDBPath();

    /// <summary>
    /// Returns the file path to the temporary copy that DBUpdater updates
    /// </summary>
    string GetTemporaryUpdateDBPath();

    /// <summary>
    /// Change the SQL command.
    /// </summary>
    /// <param name='query'>
    /// the Text that is used as the SQL command
    /// </param>
    void Command(string query);

    /// <summary>
    /// Prepare a sql parameter for reuse, with the given name, assigning it the given value. This will be preserved until
    /// the parameter is assigned a different value.
    /// </summary>
    /// <param name='parameterName'>
    /// Parameter name.
    /// </param>
    /// <param name='parameterValue'>
    /// Parameter value.
    /// </param>
    void PrepareParameter(string parameterName, object parameterValue);

    /// <summary>
    /// Add the prepared reusable parameters to dbcmd.
    /// </summary>
    void AddPreparedParametersToDbcmd();

    /// <summary>
    /// Prepare the reusable parameters, given an array of parameter names. 
    /// </summary>
    /// <param name='parameterNames'>
    /// Parameter names.
    /// </param>
    void PrepareParameters(IEnumerable<string> parameterNames);

    /// <summary>
    /// Prepare a parameter for reuse with the given name, and no value
    /// </summary>
    /// <param name='parameterName'>
    /// Parameter name.
    /// </param>
    void PrepareParameter(string parameterName);

    /// <summary>
    /// Change the value of an existing reusable parameter. 
    /// </summary>
    /// <param name='parameterName'>
    /// Parameter name.
    /// </param>
    /// <param name='parameterValue'>
    /// Parameter value.
    /// </param>
    void SetParameterValue(string parameterName, object parameterValue);

    /// <summary>
    /// Add the reusable parameters to dbcmd.
    /// </summary>
    void AddReusableParametersToDbcmd();

    /// <summary>
    /// Removes the reusable parameters, so they can be populated with a different set.
    /// </summary>
    void ClearReusableParameters();

    /// <summary>
    /// Select the database with the provided file name or file path
    /// </summary>
    /// <param name="fileNameOrPath">The db file name or full path</param>
    /// <returns>Full file path of the db</returns>
    string SelectSaveGameDB(string fileNameOrPath);

    /// <summary>
    /// creates a blank save game based on the presence of one or more
    /// existing save games
    /// </summary>
    void CreateSaveGameDB(string saveGamename, out bool destinationDBWasOverwritten);

    /// <summary>
    /// delete a user save game database
    /// </summary>
    bool DeleteSaveGameDB(string saveGamePath);

    /// <summary>
    /// Copy the base db to the 'UseDB' file, representing the game in progress
    /// </summary>
    /// <param name="omitReset">Option to prevent resetting the Base DB (testing)</param>
    void CopyBasicDBAsUseDBToPersistentPath(bool omitReset);

    /// <summary>
    /// Copy a downloaded database to the temporary db holding space
    /// </summary>
    /// <param name="path">A URI or file path location</param>
    void CopyDBToTemporaryUpdatePath(string path);

    /// <summary>
    /// Copy the temporary db, replacing the existing basic database
    /// </summary>
    void ReplaceBasicDBWithTemporaryUpdateDB();

    /// <summary>
    /// Copy a db from the temporary store, replacing the existing basic database
    /// </summary>
    /// <param name="path">The URI path of the temp database</param>
    void ReplaceDBWithTemporaryUpdateDB(string path);

    /// <summary>
    /// Use a Base database and copy it to one of two files, representing a saved game 
    /// </summary>
    void CopySaveDBAsUseDBToPersistentPath();

    /// <summary>
    /// creates connection to DB and invokes a coroutine to execute the query
    /// </summary>
    /// <param name="Queries">List of query actions. Each action in itself is a complete query for the database</param>
    /// <param name="dbselector">DBType to determine to which database the queries are applied</param>
    void ConnectToDB(List<Action> Queries, DBType dbselector);

    /// <summary>
    /// compresses the SQL into one statement to increase efficiency. Results are not returned, only changed rows
    /// will determine the result. This coroutine can be run in conjunction with a loading screen and/or yield statements
    /// </summary>
    /// <param name="Queries">List of query actions. Each action in itself is a complete query for the database</param>
    IEnumerator ExecuteQuery(List<Action> Queries);

    /// <summary>
    /// compresses the SQL into one statement to increase efficiency. Results are not returned, only changed rows
    /// will determine the result. This coroutine can be run in conjunction with a loading screen and/or yield statements
    /// </summary>
    /// <param name="Queries">List of query actions. Each action in itself is a complete query for the database</param>
    /// <param name="dbselector">DBType to determine to which database the queries are applied</param>
    IEnumerator ExecuteQuery(List<Action> Queries, DBType dbselector);

    /// <summary>
    /// compresses the SQL into one statement to increase efficiency. Results are not returned, only changed rows
    /// will determine the result. This coroutine can be run in conjunction with a loading screen and/or yield statements
    /// </summary>
    /// <param name="Queries">List of query actions. Each action in itself is a complete query for the database</param>
    /// <param name="dbselector">DBType to determine to which database the queries are applied</param>
    /// <param name="setSuccessCallback">callback for success of execution</param>
    IEnumerator ExecuteQuery(List<Action> Queries, DBType dbselector, Action<bool> setSuccessCallback);

    /// <summary>
    /// checks for open reader and connection and closes them
    /// </summary>
    void CloseCheckErrors();
    
    /// <summary>
    /// closes the connection to the DB
    /// </summary>
    void CloseConnection();

    /// <summary>
    /// delete the use dB
    /// </summary>
    void DeleteUseDB();

}
