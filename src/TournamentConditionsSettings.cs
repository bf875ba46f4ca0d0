/*
 * Asset listing a seed-capital range for each league; lookups by LeagueID use the first matching
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "TournamentConditionsSettings", menuName = "Anstoss/Tournament/TournamentConditionsSettings")]
public class TournamentConditionsSettings : ScriptableObject
{
    public List<Container> Lists;

    [System.Serializable]
    public class Container
    {
        public RulesStore.LeagueID LeagueID;
        public int Min;
        public int Max;
    }

}
