/*
 * Manages the SQLite database files of a Unity game through System.Data.SQLite: SetDBPaths sets
 * the paths and connection strings for base, use, save-game, backup, temporary-update and testing
 * databases, and the helpers copy, replace or delete those files. The constructor starts one
 * background thread, DatabaseJobRunner, that drains a ConcurrentQueue of DbJob entries; each
 * ExecuteQuery overload enqueues a job, signals an AutoResetEvent and yields until the job's
 * callback fires. The runner runs each job's delegates in one transaction inside ConnectToDB while
 * holding dbLock, and the file copy, reset and delete helpers take the same lock, so no file is
 * replaced or deleted while a job has it open.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using UnityEngine;
using System.Data.SQLite;

public class DBBaseSystem : IDBBase
{
	/// <summary>
	/// SetDBPaths fills these; dBSavePath is instead set by SetSavePathAndConnection whenever a
	/// save game is selected or created.
	/// </summary>
	string dBBasicPath;
	string dBUsePath;
	string dBSavePath;
	string dBBackupPath;
	string dBTempUpdatePath;
	string baseConnectionString;
	string useConnectionString;
	string saveConnectionString;
	string backupConnectionString;
	string tempUpdateConnectionString;

	string dBTestingPath;
	string testingConnectionString;

	private List<SQLiteParameter> parameters;
	/// <summary>
	/// Named parameters kept across commands until ClearReusableParameters; SetParameterValue
	/// changes their values.
	/// </summary>
	private Dictionary<string, SQLiteParameter> emptyParameters;
	/// <summary>
	/// Loop condition of DatabaseJobRunner; the worker keeps waiting for jobs while it is true.
	/// </summary>
	private bool runJob = true;

	private SQLiteConnection _dbconn;
	private SQLiteCommand _dbcmd;
	private SQLiteDataReader _reader;

	/// <summary>
	/// The setters cast with as, so a value of another provider's type is stored as null rather
	/// than throwing; most of the class works with the typed fields directly.
	/// </summary>
	public IDbConnection dbconn { get { return _dbconn; } set { _dbconn = value as SQLiteConnection; } }
	public IDbCommand dbcmd { get { return _dbcmd; } set { _dbcmd = value as SQLiteCommand; } }
	public IDataReader reader { get { return _reader; } set { _reader = value as SQLiteDataReader; } }

	private Thread dbThread;
	/// <summary>
	/// Taken by the runner around each job and by CopyDB, ResetUseDatabase, DeleteSaveGameDB and
	/// DeleteUseDB, so file operations wait for a running transaction to finish.
	/// </summary>
	private readonly object dbLock = new object();
	/// <summary>
	/// Created signalled, so the runner's first WaitOne returns at once; several Set calls before a
	/// wait merge into one wake-up, which is enough because the runner drains the whole queue each
	/// time.
	/// </summary>
	readonly AutoResetEvent jobSyncEvent;
	readonly ConcurrentQueue<DbJob> jobs;

	/// <summary>
	/// Captured when the instance is constructed; SetDBPaths builds the use path from it, while the
	/// save-game methods read Application.persistentDataPath directly.
	/// </summary>
	private string persistentPath = Application.persistentDataPath;
	
	public DBBaseSystem()
	{
		emptyParameters = new Dictionary<string, SQLiteParameter>();
		parameters = new List<SQLiteParameter>();

		// Setup thread sync and job queue
		jobSyncEvent = new AutoResetEvent(true);
		jobs = new ConcurrentQueue<DbJob>();

		// Setup thread
		dbThread = new Thread(DatabaseJobRunner)
		{
			IsBackground = true,
			Name = "Database Job Runner"
		};
		// The runner may start before SetDBPaths; it touches no path until a job arrives.
		dbThread.Start();
	}

	public string GetConnectionString()
	{
		return baseConnectionString;
	}

	public void SetDBPaths()
	{
		dBBasicPath = Application.streamingAssetsPath + "/Data/basic" + ".db";
		dBUsePath = persistentPath + "/use" + ".db";
		dBBackupPath = Application.streamingAssetsPath + "/Data/basic._backup.BeforeKickerTrainingProgress" + ".db";
		dBTempUpdatePath = Application.streamingAssetsPath + "/Data/basicTempUpdate" + ".db";
		baseConnectionString = "Data Source=" + dBBasicPath + "; foreign keys=TRUE";
		useConnectionString = "Data Source=" + dBUsePath + "; foreign keys=TRUE";
		backupConnectionString = "Data Source=" + dBBackupPath + "; foreign keys= TRUE";
		tempUpdateConnectionString = "Data Source=" + dBTempUpdatePath + "; foreign keys=TRUE";
		Debug.Log(message: "DBBaseSystem: " + baseConnectionString);
		dBTestingPath = Application.streamingAssetsPath + "/Data/TESTING" + ".db";
		testingConnectionString = "Data Source=" + dBTestingPath + "; foreign keys=TRUE";
	}

	public string GetBaseDBPath()
	{
		return dBBasicPath;
	}

	public string GetTestingDBPath()
	{
		return dBTestingPath;
	}

	public string GetTemporaryUpdateDBPath()
	{
		return dBTempUpdatePath;
	}

	// create parameter that are reused often, by preparing their names.
	public void PrepareParameters(IEnumerable<string> parameterNames)
	{
		// Refuses to fill a non-empty cache, so ClearReusableParameters must run between batches;
		// a repeated name also makes Dictionary.Add throw.
		if (emptyParameters.Count > 0)
		{
			throw new Exception($"{nameof(DBBaseSystem)}: Reusable Parameter Cache was not emptied before this call.");
		}
		foreach (var name in parameterNames)
		{
			emptyParameters.Add(name, new SQLiteParameter(parameterName: name));
		}
	}

	public void PrepareParameter(string parameterName)
	{
		emptyParameters.Add(parameterName, new SQLiteParameter(parameterName: parameterName));
	}

	public void SetParameterValue(string target, object parameterValue)
	{
		// The name must have been prepared first, or the indexer throws KeyNotFoundException.
		emptyParameters[key: target].Value = parameterValue;
	}
	
	public void AddReusableParametersToDbcmd()
	{
		foreach (var parametervalue in emptyParameters)
		{
			dbcmd.Parameters.Add(value: parametervalue.Value);
		}
	}

	public void ClearReusableParameters()
	{
		emptyParameters.Clear();
	}

	public void PrepareParameter(string parameterName, object parameterValue)
	{
		parameters.Add(item: new SQLiteParameter(parameterName: parameterName, value: parameterValue));
	}

	public void AddPreparedParametersToDbcmd()
	{
		foreach (SQLiteParameter item in parameters)
		{
			dbcmd.Parameters.Add(value: item);
		}
		// Clearing after the copy attaches each prepared value to exactly one command.
		parameters.Clear();
	}

	public void Command(string query)
	{
		// _dbconn is open only inside ConnectToDB's using block; the disposed command stays in
		// _dbcmd until CloseConnection.
		using (_dbcmd = _dbconn.CreateCommand())
		{
			_dbcmd.CommandText = query;
			_dbcmd.ExecuteNonQuery();
		}
	}

	public string SelectSaveGameDB(string fileNameOrPath)
	{
		SetSavePathAndConnection(saveGameName: fileNameOrPath);

		if (!File.Exists(path: dBSavePath))
		{
			throw new Exception(message: $"{nameof(DBBaseSystem)}: SaveGame" + dBSavePath + " not found.");
		}
		return saveConnectionString;
	}

	private void SetSavePathAndConnection(string saveGameName)
	{
		var saveGameFolder = Application.persistentDataPath + "/SaveGames/";

		Directory.CreateDirectory(path: saveGameFolder);
		// Appends .db only when there is no extension, then keeps just the file name, so slot1,
		// slot1.db and /any/dir/slot1.db all become <persistent>/SaveGames/slot1.db, while
		// slot1.bak stays as it is.
		if (string.IsNullOrWhiteSpace(value: Path.GetExtension(path: saveGameName)))
		{
			saveGameName += ".db";
		}

		string dbName = Path.Combine(path1: saveGameFolder, path2: Path.GetFileName(path: saveGameName));
		dBSavePath = dbName;
		
		saveConnectionString = "Data Source=" + dBSavePath + "; foreign keys=TRUE";
	}

	public void CreateSaveGameDB(string saveGameName, out bool destinationDBWasOverwritten)
	{
		SetSavePathAndConnection(saveGameName: saveGameName);
		CopyDB(sourceFile: dBUsePath, destinationFile: dBSavePath, destinationDBWasOverwritten: out destinationDBWasOverwritten);
	}

	public bool DeleteSaveGameDB(string saveGamePath)
	{
		// Only the file name is kept and re-rooted in the SaveGames folder, so a path elsewhere
		// deletes the same-named save, never the outside file.
		string nameWithPath = Path.Combine(path1: Application.persistentDataPath, path2: "SaveGames", path3: Path.GetFileName(path: saveGamePath));

		if (File.Exists(path: nameWithPath))
		{
			// Closing and deleting under dbLock keeps a queued job from reopening the file between
			// the two steps.
			lock (dbLock)
			{
				CloseConnection();
				File.Delete(path: nameWithPath);
			}
			Debug.Log(message: "<color=red>DELETED Save DB File: " + nameWithPath + "</color>");
			return true;
		}
		else
		{
			Debug.LogError(message: "File does not exist / is not accessable: " + nameWithPath);
			return false;
		}
	}

	public void CopyBasicDBAsUseDBToPersistentPath(bool OmitReset)
	{
		if (!OmitReset)
		{
			// Without OmitReset the use database is deleted so CopyDB copies a fresh one;
			// otherwise an existing use database stays, since CopyDB never overwrites dBUsePath.
			ResetUseDatabase(destinationFile: dBUsePath);
		}
		CopyDB(sourceFile: dBBasicPath, destinationFile: dBUsePath, out _);
	}

	/// <summary>
	/// path to the DB file ending on .db
	/// </summary>
	/// <param name="path"></param>
	public void CopyDBToTemporaryUpdatePath(string path)
	{
		CopyDB(path, destinationFile: dBTempUpdatePath, out bool _);
	}

	public void ReplaceBasicDBWithTemporaryUpdateDB()
	{
		CopyDB(dBTempUpdatePath, dBBasicPath, out bool _);
		//Delete Temporary
		if (File.Exists(path: dBTempUpdatePath))
		{
			File.Delete(path: dBTempUpdatePath);
		}
	}

	public void ReplaceDBWithTemporaryUpdateDB(string path)
	{
		// When path equals dBUsePath and that file exists, nothing is copied, yet the temporary
		// file is still deleted.
		CopyDB(dBTempUpdatePath, destinationFile: path, out bool _);
		//Delete Temporary
		if (File.Exists(path: dBTempUpdatePath))
		{
			File.Delete(path: dBTempUpdatePath);
		}
	}

	public void CopySaveDBAsUseDBToPersistentPath()
	{
		// Needs dBSavePath from SelectSaveGameDB or CreateSaveGameDB; nothing is copied while a
		// use database exists.
		CopyDB(sourceFile: dBSavePath, destinationFile: dBUsePath, out bool _);
	}

	private void ResetUseDatabase(string destinationFile)
	{
		lock (dbLock)
		{
			CloseConnection();
			if (File.Exists(path: destinationFile))
			{
				Debug.Log(message: "<color=olive>" + nameof(DBBaseSystem) + ": Development Option: " + destinationFile + " deleted.</color>");
				File.Delete(path: destinationFile);
			}
		}
	}

	/// <summary>
	/// Returns true when a copy was made: a missing destination is copied to, an existing one is
	/// overwritten unless it is dBUsePath, which is kept and yields false. Waiting on dbLock lets a
	/// running job finish before the file changes.
	/// </summary>
	private bool CopyDB(string sourceFile, string destinationFile, out bool destinationDBWasOverwritten)
	{
		//2019.06.02: Test shows that dbconnection closed before or after copying without consequences.
		destinationDBWasOverwritten = false;
		lock (dbLock)
		{
			CloseConnection();
			if (!File.Exists(path: destinationFile))
			{
				File.Copy(sourceFile, destinationFile);
				destinationDBWasOverwritten = false;
				Debug.Log(message: "<color=green>" + $"{nameof(DBBaseSystem)}:" + " DB File " + Path.GetFileNameWithoutExtension(sourceFile) + ".db copied to " + destinationFile + " </color> ");
				return true;
			}
			else if (destinationFile != dBUsePath)
			{
				File.Copy(sourceFile, destinationFile, overwrite: true);
				destinationDBWasOverwritten = true;
				Debug.Log(message: "<color=green>" + $"{nameof(DBBaseSystem)}:" + " Following DB File was overwritten:" + destinationFile + " </color> ");
				return true;
			}
			else
			{
				Debug.Log(message: $"<color=red>{nameof(DBBaseSystem)}: A use DB was found. Need to check if it happend by loading a Savegame or Startmenu.</color>");
				return false;
			}
		}
	}

	private string SelectDataBase(DBType databaseType)
	{
		// A DBType matching no branch falls back to the base string without any existence check;
		// each matching branch throws if its file is missing.
		string dbVersionn = baseConnectionString;

		if (databaseType.Equals(obj: DBType.dbBase))
		{
			if (!File.Exists(path: dBBasicPath))
			{
				throw new Exception(message: "Basic DB not Found in StreamingAssets.");
			}
			dbVersionn = baseConnectionString;
		}

		if (databaseType.Equals(obj: DBType.dbSaveGame))
		{
			// dBSavePath is null until a save is selected or created, and File.Exists returns
			// false for null, so this throws then.
			if (!File.Exists(path: dBSavePath))
			{
				throw new Exception(message: "SaveGame DB not Found in persistent Data Path.");
			}
			dbVersionn = saveConnectionString;
		}

		if (databaseType.Equals(obj: DBType.dbUse))
		{
			if (!File.Exists(path: dBUsePath))
			{
				throw new Exception(message: "Use DB not Found in persistent Data Path.");
			}
			dbVersionn = useConnectionString;
		}

		if (databaseType.Equals(obj: DBType.dbBackup))
		{
			if (!File.Exists(path: dBBackupPath))
			{
				throw new Exception(message: "Backup DB not Found in StreamingAssets.");
			}
			dbVersionn = backupConnectionString;
		}

		if (databaseType.Equals(obj: DBType.dbTempUpdate))
		{
			if (!File.Exists(path: dBTempUpdatePath))
			{
				throw new Exception(message: "Temporary update DB not found in StreamingAssets.");
			}
			dbVersionn = tempUpdateConnectionString;
		}

		return dbVersionn;
	}

	/// <summary>
	/// Takes no lock itself; DatabaseJobRunner calls it while holding dbLock. The using stores the
	/// connection in _dbconn, so query delegates reach it through dbconn.
	/// </summary>
	public void ConnectToDB(List<Action> Queries, DBType dbselector = DBType.dbUse)
	{
		var connection = SelectDataBase(databaseType: dbselector);
		Debug.Log(message: $"{nameof(DBBaseSystem)}: CONNECTION TO DB: " + connection);
		using (_dbconn = new SQLiteConnection(connectionString: connection))
		{
			_dbconn.Open();
			using (var transaction = _dbconn.BeginTransaction())
			{
				try
				{
					// Delegates run in order on the runner thread; the first exception skips the
					// rest and rolls the whole transaction back.
					foreach (var query in Queries)
					{
						query();
					}
					transaction.Commit();
				}
				catch (Exception e)
				{
					transaction.Rollback();
					throw new Exception($"Rollback initiated, DB entries were not touched. {e}");
				}
			}
		}
	}

	/// <summary>
	/// Enqueues a job with no selector, so ConnectToDB uses its default dbUse, then wakes the
	/// runner. The callback clears wait on the runner thread, while WaitWhile checks it on Unity's
	/// main thread each frame.
	/// </summary>
	public IEnumerator ExecuteQuery(List<Action> Queries)
	{
	    bool wait = true;

        jobs.Enqueue(new DbJob(Queries, (bool _) => wait = false));
        jobSyncEvent.Set();

        yield return new WaitWhile(() => wait);
         // The runner has already cleared the list before calling the callback.
         Queries.Clear();
	}
	
	public IEnumerator ExecuteQuery(List<Action> Queries, DBType dbselector) 
	{
        bool wait = true;

        jobs.Enqueue(new DbJob(Queries, (bool _) => wait = false, dbselector));
        jobSyncEvent.Set();

        yield return new WaitWhile(() => wait);
         Queries.Clear();

	}

	public IEnumerator ExecuteQuery(List<Action> Queries, DBType dbselector, Action<bool> setSuccessCallback)
	{
        bool wait = true;
        var success = false;

        // success is written before wait is cleared, so when WaitWhile ends it holds the result:
        // true only if ConnectToDB returned without throwing.
        jobs.Enqueue(new DbJob(Queries, (bool s) => { success = s; wait = false; }, dbselector));
        jobSyncEvent.Set();

        yield return new WaitWhile(() => wait);

        setSuccessCallback?.Invoke(success);
        Queries.Clear();
	}
	
	/// <summary>
	/// Queue entry; a null DbSelector makes the runner call ConnectToDB with its default DBType.
	/// </summary>
	private readonly struct DbJob
	{
	    public readonly List<Action> Queries;
        public readonly DBType? DbSelector;
        public readonly Action<bool> OnComplete;
	    
        public DbJob(List<Action> Queries, Action<bool> OnComplete, DBType? DbSelector = null)
        {
            this.Queries = Queries;
            this.DbSelector = DbSelector;
            this.OnComplete = OnComplete;
        }
	}
	
	public void CloseCheckErrors()
	{
		// Throws on the first of dbcmd, reader or dbconn still set; using blocks dispose these but
		// leave them set, so this passes only after CloseConnection or when nothing was opened.
		if (dbcmd != null) throw new Exception("command not closed after usingblock " + _dbcmd.CommandText);
		if (reader != null) throw new Exception("reader not closed after usingblock");
		if (dbconn != null) throw new Exception("dbconnection not closed after usingblock");
	}

	/// <summary>
	/// Takes no lock; every caller inside this class holds dbLock. Releases reader, command, then
	/// connection and nulls each, so a repeated call does nothing.
	/// </summary>
	public void CloseConnection()
	{
		if (_reader != null)
		{
			_reader.Dispose();
			_reader.Close();
			_reader = null;
		}
		if (_dbcmd != null)
		{
			_dbcmd.Dispose();
			_dbcmd = null;
		}
		if (dbconn != null)
		{
			// A failure while disposing is only logged; finally clears the connection anyway.
			try
			{
				dbconn.Dispose();
			}
			catch (Exception e)
			{
				Debug.Log(message: "<color=red>" + e.Message//error
											+ "</color>");
			}
			finally
			{
				dbconn = null;
			}
		}
	}

	public void DeleteUseDB()
	{
		// Relies on SetDBPaths having set dBUsePath; connections are closed through DBBase, not
		// this instance.
		var destinationfile = dBUsePath;
		lock (dbLock)
		{
			DBBase.CloseConnection();
			if (File.Exists(path: destinationfile))
			{
				File.Delete(path: destinationfile);
			}
		}
	}
	
	/// <summary>
	/// Drains the queue, running each job under dbLock, then blocks on jobSyncEvent until the next
	/// enqueue. A failing job is logged and reported as false, and the loop keeps serving later
	/// jobs.
	/// </summary>
	void DatabaseJobRunner()
	{
		while (runJob)
		{
			while (jobs.TryDequeue(out var newJob))
			{
				var isSuccessful = false;
				try
				{
					lock (dbLock)
					{
						if (newJob.DbSelector != null)
							ConnectToDB(newJob.Queries, newJob.DbSelector.Value);
						else
							ConnectToDB(newJob.Queries);
					}

					isSuccessful = true;
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
				finally
				{
					// Clearing and OnComplete sit in finally, so the waiting coroutine is released
					// even when ConnectToDB threw; OnComplete runs on this worker thread.
					newJob.Queries.Clear();
					newJob.OnComplete(isSuccessful);
				}
			}
			// A Set that arrived while the queue was draining leaves the event signalled, so this
			// returns at once and a job queued meanwhile is not missed.
			jobSyncEvent.WaitOne();
	    }
	}
}
