/*
 * Registers the 118 to 119 step for base databases and save files; it only logs and queues no
 * queries, so no data changes.
 */
using System.Collections.Generic;

namespace Database.Updater.Implementations
{
    [DBUpdater.DBUpdater(118, 119, DBUpdater.UpdaterTargetFlags.BaseDB | DBUpdater.UpdaterTargetFlags.SaveFile)]
    public class DBUpdater_118_119 : DBUpdater.DBUpdaterBase
    {
        protected override void AddQueries(List<System.Action> queries)
        {
            UnityEngine.Debug.Log("Updating from 118 to 119");
        }
    }
}
