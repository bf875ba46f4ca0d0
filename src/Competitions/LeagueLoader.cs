/*
 * Turns a database row into a league. The first three league types go to the newer bridge-based
 * loader, and all others go to the older League class, which reads the row itself.
 */
using System;
using System.Data;
using static RulesStore;

namespace Competitions
{
    public static class LeagueLoader
    {
        private static readonly Random seedGen = new Random();

        public static LeaguesV2.ILeague LoadLeague(DataRow dataRow, CoreData tempCoreData)
        {
            if (IsUsingNewSystem((RulesStore.LeagueID)Convert.ToInt32(dataRow["Type"])))
                return LoadNewLeague(dataRow);

            return LoadOldLeague(dataRow, tempCoreData);
        }

        static bool IsUsingNewSystem(RulesStore.LeagueID type)
        {
            return type == RulesStore.LeagueID.FirstLeague || type == RulesStore.LeagueID.SecondLeague || type == RulesStore.LeagueID.ThirdLeague;
        }

        static LeaguesV2.ILeague LoadNewLeague(DataRow dataRow)
        {
            int id = Convert.ToInt32(dataRow["ID"]);
            string name = dataRow["Name"].ToString();
            int country = Convert.ToInt32(dataRow["countryIDFMZocker"]);
            var type = (RulesStore.LeagueID)Convert.ToInt32(dataRow["Type"]);
            // A stored seed of 0 is replaced by one from a shared Random, so such leagues get a
            // different seed on each load.
            int seed = Convert.ToInt32(dataRow["Seed"]);
            if (seed == 0)
                seed = seedGen.Next();
            var property = new LeagueV2Bridge(id, type, country, name, seed);
            var tempValue = dataRow["Matchday"];
            // A null Matchday column means the league starts at match day 1.
            property.CurrentMatchDayCount = tempValue == DBNull.Value ? 1 : Convert.ToInt32(tempValue);
            return property;
        }

        static LeaguesV2.ILeague LoadOldLeague(DataRow dataRow, CoreData tempCoreData)
        {
            var tempLeague = new League();
            tempLeague.Load(dataRow, tempCoreData);
            return tempLeague;
        }
    }
}
