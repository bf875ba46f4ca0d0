/*
 * Editor-created asset that lists, for each league, the league IDs banned for it in friendly match
 * team selection.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "new FriendlyMatchTeamSettings", menuName = "Anstoss/FriendlyMatch/FriendlyMatchTeamSettings")]
public class FriendlyMatchTeamSelectionSetting : ScriptableObject
{
    public List<FriendlyMatchHelper> TeamSettings;

    [System.Serializable]
    public class FriendlyMatchHelper
    {
        public RulesStore.LeagueID _myLeagueId;
        public List<RulesStore.LeagueID> _bannedIds;
    }
}
