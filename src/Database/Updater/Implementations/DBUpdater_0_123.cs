/*
 * Registers an updater that takes a base database or save file to version 123 by setting
 * RevisionNumber to 1 on every savegamesnippet row.
 */
using System.Collections.Generic;

namespace Database.Updater.Implementations
{
	[DBUpdater.DBUpdater(0, 0123, DBUpdater.UpdaterTargetFlags.BaseDB | DBUpdater.UpdaterTargetFlags.SaveFile)]
	public class DBUpdater_0_123 : DBUpdater.DBUpdaterBase
	{
		protected override void AddQueries(List<System.Action> queries)
		{
			UnityEngine.Debug.Log("Updating from 122 to 123");

			void Query()
			{
				// The shared static command is replaced here and disposed when this block ends, so
				// nothing may reuse it afterwards.
				using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
				{
					DBBase.dbcmd.CommandText = "UPDATE savegamesnippet SET RevisionNumber = 1;";
					DBBase.dbcmd.ExecuteNonQuery();
				}
			}
			queries.Add(Query);
		}


	}
}
