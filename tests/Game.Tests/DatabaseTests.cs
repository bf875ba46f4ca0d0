/*
 * Points the engine's persistent data path at a new temporary folder, has DBBase copy basic.db
 * there as use.db, then opens use.db and loads five whole tables into DataTables before checking
 * their contents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Xunit;

/// <summary>
/// The built basic.db through the game's own data layer: DBBase copies it to use.db under
/// persistentDataPath (a temporary folder) and reads the playable countries, leagues, clubs and kickers back.
/// </summary>
[Collection("engine")]
public class DatabaseTests
{
	[Fact]
	public void BasicDbIsCopiedToUseDbAndReadBack()
	{
		// A GUID-named folder per run means any use.db found later can only come from this copy.
		string folder = Path.Combine(Path.GetTempPath(), "game-db-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", folder);
		Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);

		DBBase.SetDBPaths();
		DBBase.CopyBasicDBAsUseDBToPersistentPath(false);
		Assert.True(File.Exists(Path.Combine(UnityEngine.Application.persistentDataPath, "use.db")));

		var rows = new Dictionary<string, System.Data.DataTable>();
		// The queries run inside the action handed to ConnectToDB, where dbconn is the open use.db
		// connection.
		DBBase.ConnectToDB(new List<Action>
		{
			() =>
			{
				foreach (string table in new[] { "countries", "leagues", "clubs", "kickers", "savegamesnippet" })
				{
					rows[table] = DBBase.Fill(DBBase.dbconn as DbConnection, "SELECT * FROM " + table);
				}
			}
		}, DBType.dbUse);

		// The sort argument "Name" orders the playable countries alphabetically before comparing.
		Assert.Equal(new[] { "Deutschland", "England", "Frankreich", "Italien", "Spanien" },
			Names(rows["countries"].Select("isPlayable = 1", "Name")));
		Assert.Equal(26, rows["leagues"].Rows.Count);
		// "ID > -1" leaves out clubs with negative IDs; 361 clubs times 22 kickers gives 7942
		// kicker rows.
		Assert.Equal(361, rows["clubs"].Select("ID > -1").Length);
		Assert.Equal(361 * 22, rows["kickers"].Rows.Count);
		Assert.Equal(131, Convert.ToInt32(rows["savegamesnippet"].Rows[0]["BuildNumber"]));
	}

	static string[] Names(DataRow[] found) => Array.ConvertAll(found, r => (string)r["Name"]);
}
