/*
 * Manages the SQLite database files of a Unity game through Mono.Data.Sqlite. SetDBPaths builds
 * paths and connection strings for a base database in streaming assets, a working use copy and
 * save games in the persistent data path, and backup, temporary-update and testing files; every
 * path stays null until it runs. Work is passed as lists of Action delegates: ConnectToDB opens
 * the chosen database, exposes the connection through dbconn and runs the list in one transaction.
 * ExecuteQuery runs that on a worker thread while a coroutine yields each frame until it ends.
 * Copy and delete helpers close the shared connection before touching any file.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Mono.Data.Sqlite;
using System.IO;

public class DBBaseMono : IDBBase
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
	/// <summary>
	/// Each connection string adds foreign keys=TRUE, so SQLite enforces foreign key constraints on
	/// every connection opened from it.
	/// </summary>
	string baseConnectionString;
	string useConnectionString;
	string saveConnectionString;
	string backupConnectionString;
	string tempUpdateConnectionString;

	string dBTestingPath;
	string testingConnectionString;

	/// <summary>
	/// Single-use parameters that carry their values; AddPreparedParametersToDbcmd moves them onto
	/// dbcmd and empties the list.
	/// </summary>
	private List<SqliteParameter> parameters;
	/// <summary>
	/// Named parameters kept across commands: PrepareParameters fixes the names, SetParameterValue
	/// changes the values, and the entries stay until ClearReusableParameters.
	/// </summary>
	private Dictionary<string, SqliteParameter> reusableParameters;
	/// <summary>
	/// ConnectToDB holds this for its whole transaction and CloseConnection takes it too, so a
	/// close from another thread waits until a running transaction has finished.
	/// </summary>
	private readonly object connectionLock = new object();
	/// <summary>
	/// ConnectToDB sets this for the span of its using block and CloseConnection clears it; Command
	/// builds its command from it, so Command only works while ConnectToDB is running.
	/// </summary>
	public IDbConnection dbconn { get; set; }
	public IDbCommand dbcmd { get; set; }
	public IDataReader reader { get; set; }

	public DBBaseMono()
	{
		parameters = new ();
		reusableParameters = new ();
	}

	/// <summary>
	/// Always returns the base database's string, whichever database is currently selected.
	/// </summary>
	public string GetConnectionString()
	{
		return baseConnectionString;
	}

	public void SetDBPaths()
	{
		dBBasicPath = Application.streamingAssetsPath + "/Data/basic" + ".db";
		dBUsePath = Application.persistentDataPath + "/use" + ".db";
		dBBackupPath = Application.streamingAssetsPath + "/Data/basic._backup.BeforeKickerTrainingProgress" + ".db";
		dBTempUpdatePath = Application.streamingAssetsPath + "/Data/basicTempUpdate" + ".db";
		baseConnectionString = "Data Source=" + dBBasicPath + "; foreign keys=TRUE";
		useConnectionString = "Data Source=" + dBUsePath + "; foreign keys=TRUE";
		backupConnectionString = "Data Source=" + dBBackupPath + "; foreign keys=TRUE";
		tempUpdateConnectionString = "Data Source=" + dBTempUpdatePath + "; foreign keys=TRUE";
		Debug.Log(message: baseConnectionString);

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
		// Dictionary.Add also throws if parameterNames holds the same name twice.
		if (reusableParameters.Count > 0)
		{
			throw new Exception("Reusable Parameter Cache was not emptied before this call.");
		}
		foreach (var name in parameterNames)
		{
			reusableParameters.Add(name, new SqliteParameter(parameterName: name));
		}
	}

	public void PrepareParameter(string parameterName)
	{
		// Skips the empty-cache check; a name already present makes Dictionary.Add throw
		// ArgumentException.
		reusableParameters.Add(parameterName, new SqliteParameter(parameterName: parameterName));
	}

	public void SetParameterValue(string target, object parameterValue)
	{
		// The name must have been prepared first, or the indexer throws KeyNotFoundException.
		reusableParameters[key: target].Value = parameterValue;
	}
	
	public void AddReusableParametersToDbcmd()
	{
		// Adds every cached parameter to dbcmd but keeps the cache, so the same names can take new
		// values for the next command; dbcmd must already be set.
		foreach (var parametervalue in reusableParameters)
		{
			dbcmd.Parameters.Add(value: parametervalue.Value);
		}
	}

	public void ClearReusableParameters()
	{
		reusableParameters.Clear();
	}

	public void PrepareParameter(string parameterName, object parameterValue)
	{
		parameters.Add(item: new SqliteParameter(parameterName: parameterName, value: parameterValue));

	}

	public void AddPreparedParametersToDbcmd()
	{
		foreach (SqliteParameter item in parameters)
		{
			dbcmd.Parameters.Add(value: item);
		}
		// Clearing after the copy means each prepared value is attached to exactly one command.
		parameters.Clear();
	}

	public void Command(string query)
	{
		// The using stores the new command in dbcmd and disposes it on exit, but the disposed
		// object stays in dbcmd until CloseConnection nulls it.
		using (dbcmd = dbconn.CreateCommand())
		{
			dbcmd.CommandText = query;
			dbcmd.ExecuteNonQuery();
		}
	}

	public string SelectSaveGameDB(string fileNameOrPath)
	{
		// The save path and connection string are set before the existence check, so they point at
		// the requested file even when it is missing and this throws.
		SetSavePathAndConnection(saveGameName: fileNameOrPath);

		if (!File.Exists(path: dBSavePath))
		{
			throw new Exception(message: "SaveGame" + dBSavePath + " not found.");
		}
		return saveConnectionString;

	}

	private void SetSavePathAndConnection(string saveGameName)
	{
		var saveGameFolder = Application.persistentDataPath + "/SaveGames/";
		// Input containing the save folder counts as a full path and is cut down to its name
		// without extension; other input is used as it is, so a bare name must come without
		// extension, e.g. slot1 becomes <persistent>/SaveGames/slot1.db.
		var saveGameFilename = saveGameName.Contains(value: saveGameFolder) ? Path.GetFileNameWithoutExtension(path: saveGameName) : saveGameName;
		Directory.CreateDirectory(path: saveGameFolder);
		dBSavePath = saveGameFolder+saveGameFilename+".db";
		saveConnectionString = "Data Source=" + dBSavePath + "; foreign keys=TRUE";
	}

	public void CreateSaveGameDB(string saveGameName, out bool destinationDBWasOverwritten)
	{
		SetSavePathAndConnection(saveGameName: saveGameName);
		// Copies the working use database into the save slot; the out flag reports whether an
		// existing save was replaced.
		CopyDB(sourceFile: dBUsePath, destinationFile: dBSavePath, destinationDBWasOverwritten: out destinationDBWasOverwritten);
	}

	public bool DeleteSaveGameDB(string saveGamePath)
	{
		// Only paths containing the persistent SaveGames folder are deleted; anything else is
		// logged as an error and returns false with the file untouched.
		if (saveGamePath.Contains(value: Application.persistentDataPath + "/SaveGames/"))
		{
			// Closes the shared connection first so the file is not held open while it is deleted.
			CloseConnection();
			if (File.Exists(path: saveGamePath))
			{
				File.Delete(path: saveGamePath);
				Debug.Log(message: "<color=red>DELETED Save DB File: " + saveGamePath + "</color>");
				return true;
			}
			else 
			{
				Debug.Log("File does not exist: " + saveGamePath);
				return false;
			}
		}
		else
		{
			Debug.LogError(message: "File does not exist: " + saveGamePath);
			return false;
		}
	}

	public void CopyBasicDBAsUseDBToPersistentPath(bool OmitReset)
	{
		// Without OmitReset the use database is deleted, so CopyDB finds no destination and copies
		// a fresh one; with OmitReset an existing use database stays, because CopyDB never
		// overwrites dBUsePath.
		if (!OmitReset)
		{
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
		// CopyDB overwrites any destination other than dBUsePath, so the base file is replaced
		// before the temporary copy is removed.
		CopyDB(dBTempUpdatePath, dBBasicPath, out bool _);
		//Delete Temporary
		if (File.Exists(path: dBTempUpdatePath))
		{
			File.Delete(path: dBTempUpdatePath);
		}
	}

	public void ReplaceDBWithTemporaryUpdateDB(string path)
	{
		// When path equals dBUsePath and that file exists, CopyDB copies nothing, yet the
		// temporary file is still deleted.
		CopyDB(dBTempUpdatePath, destinationFile: path, out bool _);
		//Delete Temporary
		if (File.Exists(path: dBTempUpdatePath))
		{
			File.Delete(path: dBTempUpdatePath);
		}
	}

	public void CopySaveDBAsUseDBToPersistentPath()
	{
		// Needs dBSavePath from SelectSaveGameDB or CreateSaveGameDB; nothing is copied unless the
		// use database was deleted beforehand.
		CopyDB(sourceFile: dBSavePath, destinationFile: dBUsePath, out bool _);
	}

	private void ResetUseDatabase(string destinationFile)
	{
		CloseConnection();
		if (File.Exists(path: destinationFile))
		{
			Debug.Log(message: "<color=olive>Development Option: " + destinationFile + " deleted.</color>");
			File.Delete(path: destinationFile);
		}
	}

	/// <summary>
	/// Returns true when a copy was made. A missing destination is copied to; an existing one is
	/// overwritten unless it is exactly dBUsePath, where the file is kept and false is returned.
	/// File.Copy throws if sourceFile is missing.
	/// </summary>
	private bool CopyDB(string sourceFile, string destinationFile, out bool destinationDBWasOverwritten)
	{
		//2019.06.02: Test shows that dbconnection closed before or after copying without consequences.
			destinationDBWasOverwritten = false;
			CloseConnection();

			if (!File.Exists(path: destinationFile))
			{
				File.Copy(sourceFile, destinationFile);
				Debug.Log(message: "DB File copied to " + destinationFile);
				destinationDBWasOverwritten = false;
				return true;
			}
			else if (destinationFile != dBUsePath)
			{
				File.Copy(sourceFile, destinationFile, overwrite: true);
				Debug.Log(message: "Following DB File was overwritten:" + destinationFile);
				destinationDBWasOverwritten = true;
				return true;
			}
			else
			{
				return false;
			}
	}

	private string SelectDataBase(DBType databaseType)
	{
		// Starts from the base string, so a DBType matching no branch falls back to the base
		// database without any existence check; each matching branch throws if its file is
		// missing.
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
			// false for null, so this throws in that case.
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
				throw new Exception(message: "Backup DB not found in StreamingAssets.");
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

	public void ConnectToDB(List<Action> Queries, DBType dbselector = DBType.dbUse)
	{
		// Selection runs before the lock is taken, so a missing file throws without waiting for
		// another transaction.
		var connection = SelectDataBase(databaseType: dbselector);
		Debug.Log(message: "CONNECTION TO DB: " + connection);
		// At most one ConnectToDB runs at a time on this instance. The using stores the connection
		// in dbconn and disposes it on exit, but dbconn keeps the reference until CloseConnection.
		lock (connectionLock)
		using (dbconn = new SqliteConnection(connectionString: connection))
		{
			dbconn.Open();
			using (var transaction = dbconn.BeginTransaction())
			{
				try
				{
					// Delegates run in list order on this thread; if one throws, the rest are
					// skipped and the whole transaction rolls back.
					foreach (var query in Queries)
					{
						query();
					}
					transaction.Commit();
				}
				catch (Exception e)
				{
					transaction.Rollback();
					// Wraps the failure in a new Exception whose message holds the original
					// exception's text.
					throw new Exception($"Rollback initiated, DB entries were not touched. {e}");
				}
			}
		}
	}
    
	/// <summary>
	/// Runs the action on a background thread and blocks on Join, so the caller waits as if it ran
	/// inline; Name is null on a new thread, so the ??= always sets it.
	/// </summary>
	private void querythreading(Action query)
	{
		Thread thread = new (start: () =>
		{
			query();
		})
		{
			IsBackground = true
		};
		thread.Name ??= "Query Thread: " + query.Method.Name;
		thread.Start();
		thread.Join();
	}

	/// <summary>
	/// Runs ConnectToDB on the use database in a background thread and yields one frame at a time
	/// while that thread is alive, so the Unity main thread is not blocked. An exception cannot
	/// cross threads, so the worker stores it in threadException and the coroutine logs it
	/// afterwards.
	/// </summary>
	public IEnumerator ExecuteQuery(List<Action> Queries)
	{
		Exception threadException = null;

		var thread = new Thread(start: () =>
		{
			try
			{
				ConnectToDB(Queries, dbselector: DBType.dbUse);
			}
			catch (Exception e)
			{
				threadException = e;
			}
			finally
				//using the finally
				//https://stackoverflow.com/questions/11795770/will-statement-in-a-catch-block-be-executed-if-an-exception-is-thrown-in-the-thr
			{
				Debug.Log("Queries in List: " + Queries.Count);
				// Runs after both commit and rollback, so the caller's list is empty once the
				// thread ends and can be refilled.
				Queries.Clear();
			}
		})
		{
			IsBackground = true
		};
		thread.Name ??= "Query Thread: ";
		thread.Start();
		while (thread.IsAlive)
		{
			
			yield return null;
		}

		if (threadException != null)
		{
			Debug.LogError(message: threadException);
		}
	}

	/// <summary>
	/// Same flow as the overload above, for the chosen database and without logging the count.
	/// </summary>
	public IEnumerator ExecuteQuery(List<Action> Queries, DBType dbselector)
	{
		Exception threadException = null;

		var thread = new Thread(start: () =>
		{
			try
			{
				ConnectToDB(Queries, dbselector);
			}
			catch (Exception e)
			{
				threadException = e;
			}
			finally
				//using the finally
				//https://stackoverflow.com/questions/11795770/will-statement-in-a-catch-block-be-executed-if-an-exception-is-thrown-in-the-thr
			{
				Queries.Clear();
			}
		})
		{
			IsBackground = true
		};
		thread.Name ??= "Query Thread: ";
		thread.Start();
		while (thread.IsAlive)
		{
			yield return null;
		}

		if (threadException != null)
		{
			Debug.LogError(message: threadException);
		}
	}

	/// <summary>
	/// After the worker ends, reports through setSuccessCallback on the coroutine's thread: false
	/// if ConnectToDB threw, true otherwise; a null callback is skipped.
	/// </summary>
	public IEnumerator ExecuteQuery(List<Action> Queries, DBType dbselector, Action<bool> setSuccessCallback) 
	{
		Exception threadException = null;

		var thread = new Thread(start: () =>
		{
			try
			{
				ConnectToDB(Queries, dbselector);
			}
			catch (Exception e)
			{
				threadException = e;
			}
			finally
				//using the finally
				//https://stackoverflow.com/questions/11795770/will-statement-in-a-catch-block-be-executed-if-an-exception-is-thrown-in-the-thr
			{
				Queries.Clear();
			}
		})
		{
			IsBackground = true
		};
		thread.Name ??= "Query Thread: ";
		thread.Start();
		while (thread.IsAlive)
		{
			yield return null;
		}

		if (threadException != null)
		{
			Debug.LogError(message: threadException);
			setSuccessCallback?.Invoke(obj: false);
		}
		else
		{
			// if the query was performed successfully, set the value to true
			setSuccessCallback?.Invoke(obj: true);
		}

	}

	public void CloseCheckErrors()
	{
		// Throws on the first of dbcmd, reader or dbconn still set; using blocks dispose these but
		// leave them set, so this passes only after CloseConnection or when nothing was opened.
		if (dbcmd != null) throw new Exception("command not closed after usingblock " + dbcmd.CommandText);
		if (reader != null) throw new Exception("reader not closed after usingblock");
		if (dbconn != null) throw new Exception("dbconnection not closed after usingblock");
	}

	public void CloseConnection()
	{
		lock (connectionLock)
		{
		// Releases reader, then command, then connection, and nulls each one, so a repeated call
		// does nothing.
		if (reader != null)
		{
			reader.Dispose();
			reader.Close();
			reader = null;
		}
		if (dbcmd != null)
		{
			dbcmd.Dispose();
			dbcmd = null;
		}
		if (dbconn != null)
		{
			// A failure while disposing is only logged, and finally clears dbconn anyway so the
			// next connection starts from null.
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
	}

	public void DeleteUseDB()
	{
		// Builds the use path from persistentDataPath rather than dBUsePath, so it does not rely
		// on SetDBPaths; it closes connections through DBBase, not this instance.
		var destinationfile = Application.persistentDataPath + "/use" + ".db";
		DBBase.CloseConnection();
		if (File.Exists(path: destinationfile))
		{
			Debug.Log(message: "<color=olive>SettingsService: " + destinationfile + " deleted.</color>");
			File.Delete(path: destinationfile);
		}
		else
		{
			Debug.Log(message: "<color=olive> File not found " + destinationfile + " </color>");
		}
	}
}
