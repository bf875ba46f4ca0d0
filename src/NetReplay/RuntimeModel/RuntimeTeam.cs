/*
 * Holds a team's incident data and the RuntimePlayer objects created for its players.
 */
using System.Collections.Generic;
using NetReplay.XmlClasses.Incidents;

namespace NetReplay.RuntimeModel
{
    public class RuntimeTeam
    {
        public readonly Team Team;
        public readonly List<RuntimePlayer> Players;

        public RuntimeTeam(Team team)
        {
            Team = team;
            // Starts empty. The owner adds players after construction.
            Players = new List<RuntimePlayer>();
        }
    }
}
