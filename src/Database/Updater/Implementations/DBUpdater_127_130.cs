/*
 * Registers one updater class for three steps, 127, 128 and 129 to 130, so the update graph gets
 * three edges that all run the same query. The query adds a Seed column to leagues and fills it
 * with -1 on every row.
 */
using System;
using System.Collections.Generic;

namespace Database.Updater.Implementations
{

    [DBUpdater.DBUpdater(127, 130, DBUpdater.UpdaterTargetFlags.BaseDB | DBUpdater.UpdaterTargetFlags.SaveFile)]
    [DBUpdater.DBUpdater(128, 130, DBUpdater.UpdaterTargetFlags.BaseDB | DBUpdater.UpdaterTargetFlags.SaveFile)]
    [DBUpdater.DBUpdater(129, 130, DBUpdater.UpdaterTargetFlags.BaseDB | DBUpdater.UpdaterTargetFlags.SaveFile)]
    public class DBUpdater_127_130 : DBUpdater.DBUpdaterBase
    {
        protected override void AddQueries(List<System.Action> queries)

        {
            UnityEngine.Debug.Log("Updating from 127 to 130");
            // The query only runs later, when the caller invokes the queued actions.
            queries.Add(Query);
        }

        private void Query()
        {
            using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd.CommandText = "ALTER TABLE leagues ADD Seed INTEGER;";
                DBBase.dbcmd.ExecuteNonQuery();

                // Without this, existing rows would hold NULL in the new column instead of -1.
                DBBase.dbcmd.CommandText = "UPDATE leagues SET Seed = -1;";
                DBBase.dbcmd.ExecuteNonQuery();
            }
        }
    }
}
