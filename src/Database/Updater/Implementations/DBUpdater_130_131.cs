/*
 * Registers the 130 to 131 step, which adds the leagues Seed column only when it is missing and
 * fills it with -1. It then stamps build number 131 on every savegamesnippet row.
 */
using System.Collections.Generic;

namespace Database.Updater.Implementations
{
	[DBUpdater.DBUpdater(130, 131, DBUpdater.UpdaterTargetFlags.BaseDB | DBUpdater.UpdaterTargetFlags.SaveFile)]
	public class DBUpdater_130_131 : DBUpdater.DBUpdaterBase
	{
		protected override void AddQueries(List<System.Action> queries)
		{
			UnityEngine.Debug.Log("Updating from 130 to 131");
			queries.Add(Query);
		}

		private void Query()
		{
			using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
			{
				DBBase.dbcmd.CommandText = "PRAGMA table_info(leagues);";
				bool hasSeed = false;
				using (var reader = DBBase.dbcmd.ExecuteReader())
				{
					while (reader.Read())
						if (string.Equals(reader["name"].ToString(), "Seed", System.StringComparison.OrdinalIgnoreCase))
							hasSeed = true;
				}

				// Skipping here keeps a database that already has Seed from getting the column
				// added a second time.
				if (!hasSeed)
				{
					DBBase.dbcmd.CommandText = "ALTER TABLE leagues ADD Seed INTEGER;";
					DBBase.dbcmd.ExecuteNonQuery();

					DBBase.dbcmd.CommandText = "UPDATE leagues SET Seed = -1;";
					DBBase.dbcmd.ExecuteNonQuery();
				}

				// Runs whether or not the column was added.
				DBBase.dbcmd.CommandText = "UPDATE savegamesnippet SET BuildNumber = 131;";
				DBBase.dbcmd.ExecuteNonQuery();
			}
		}
	}
}
