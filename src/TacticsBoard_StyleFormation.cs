/*
 * Moves the user's match kicker objects on the live-feed field to follow a given line-up. Outfield
 * players go under the object for their position, bench players under the bench anchor, and the
 * goalkeeper under the keeper panel. Each moved kicker's CurrentPosition and name label are
 * updated. Then the match team's position cluster lists and the kicker tab are refreshed.
 */
using UnityEngine;

public class TacticsBoard_StyleFormation : TacticsBoard_InformationPanel
{
    #region Fields & Props

        [SerializeField]
        private MatchLiveFeedGUI guiScript;
        
        private Club userClub;

        #endregion

    #region Methods

    /// <summary>
    /// userClub may still be null when UpdateField runs first, so UpdateField calls Awake itself.
    /// </summary>
    private void Awake()
    {
        userClub = GameManager.Instance.GetClubOfCurrentUser();
    }

    public void UpdateField(LineUp lineUp, bool tacticsboard = false)
    {
        if (userClub == null)
        {
            Awake();
        }
        // used during a match if the user changes his tactical formation
        int index = 0;
        FieldLibrary fieldLib = guiScript.UserField.GetComponent<FieldLibrary>();
        foreach (var positionToKeys in lineUp.PositionToList)
        {
            if (positionToKeys.Value.Count > 0)
            {
                // index counts placed players and stops placement once it reaches the number of
                // kickers on the field; empty slots do not advance it.
                for (int i = 0; i < positionToKeys.Value.Count && index < userClub.MatchTeam.KickersOnField.Count; i++)
                {

                    if (positionToKeys.Value[i].Key != null)
                    {
                        // Every non-null kicker needs an entry in KickerToKickerInMatch, and every
                        // position key an entry in GameObjectOfPosition, or the indexer throws.
                        Transform objectPool = fieldLib.GameObjectOfPosition[positionToKeys.Key].transform;
                        guiScript.KickerToKickerInMatch[positionToKeys.Value[i].Key].transform.SetParent(objectPool);
                        // The slot offset is negated and scaled separately on each axis to give
                        // the local position under the position object.
                        guiScript.KickerToKickerInMatch[positionToKeys.Value[i].Key].transform.localPosition =
                            new Vector3(-positionToKeys.Value[i].Value.x * 0.6f,
                                        -positionToKeys.Value[i].Value.y * 1.77f,
                                        0);
                        // CurrentPosition is read back from the field object, not taken from the
                        // line-up key.
                        positionToKeys.Value[i].Key.MatchKicker.CurrentPosition = fieldLib.PositionOfGameObject[objectPool.gameObject];
                        guiScript.KickerToKickerInMatch[positionToKeys.Value[i].Key].NameText.text = positionToKeys.Value[i].Key.LastName + " (" + SettingsService.GetLocalizedToken(positionToKeys.Value[i].Key.MatchKicker.CurrentPosition.GetLocalizationKey()) + ")";

                        index++;
                    }
                }
                
            }
        }

        // bench players will be handled here
        foreach(var kvp in lineUp.Bench)
        {
            if (kvp.Key != null)
            {
                guiScript.KickerToKickerInMatch[kvp.Key].transform.SetParent(guiScript.TacticModeGUI.BenchAnchor);
                // Bench players get position None and a localized bench label.
                kvp.Key.MatchKicker.CurrentPosition = Kicker.NewPositions.None;
                guiScript.KickerToKickerInMatch[kvp.Key].NameText.text = kvp.Key.LastName + " (" + SettingsService.GetLocalizedToken("Bench") + ")";
            }
        }

        if (lineUp.Goalkeeper.Key != null)
        {
            guiScript.KickerToKickerInMatch[lineUp.Goalkeeper.Key].transform.SetParent(fieldLib.keeperPanel.transform);
            // Unlike outfield players, the keeper's offset is not scaled and gets
            // OffsetKickerInMatch added vertically.
            guiScript.KickerToKickerInMatch[lineUp.Goalkeeper.Key].transform.localPosition =
                new Vector3(-lineUp.Goalkeeper.Value.x, -lineUp.Goalkeeper.Value.y + guiScript.OffsetKickerInMatch, 0);
            lineUp.Goalkeeper.Key.MatchKicker.CurrentPosition = fieldLib.PositionOfGameObject[fieldLib.keeperPanel];
            guiScript.KickerToKickerInMatch[lineUp.Goalkeeper.Key].NameText.text = lineUp.Goalkeeper.Key.LastName + " (" + SettingsService.GetLocalizedToken(lineUp.Goalkeeper.Key.MatchKicker.CurrentPosition.GetLocalizationKey()) + ")";
        }

        guiScript.MEP.LiveMatchDataHandler.MatchStats.MatchTeams[guiScript.MEP.LiveMatchDataHandler.MatchStats.GetUserClubIndex()].UpdateMatchKickerPositionClusterLists(lineUp);
        guiScript.TacticModeGUI.KickerTab.Reinitialize();
    }



    public override void OnStart()
    {

    }



    public override void OnEnd()
    {

    }

    #endregion
}
