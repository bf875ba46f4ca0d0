/*
 * Asset holding per-league gage entries, each either a fixed value or not, plus a shared
 * multiplier that defaults to 250.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TournamentGageSettings", menuName = "Anstoss/Tournament/TournamentGageSettings")]
public class TournamentGageSettings : ScriptableObject
{
    public List<Container> Lists;
    public int Muliplier = 250;

    [System.Serializable]
    public class Container
    {
        public RulesStore.LeagueID LeagueID;
        public bool IsFixedValue;
        public int Value;
    }

}
