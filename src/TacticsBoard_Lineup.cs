using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In charge of showing the lineup board.
/// </summary>
public class TacticsBoard_Lineup : TacticsBoard_InformationPanel
{
    // Assign it in inspector.
    [SerializeField] private MatchboardLineupGUI lineupGUI;

    /// <summary>
    /// Turns on lineup editing. Kickers can only be dragged when neither the injury mode nor the
    /// match end is active.
    /// </summary>
    public override void OnStart()
    {
        var gui = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner;
        
        
        // active lineup modus
        gui.GUIRef.LineUpConfiguration = true;
        // activates the kickers in play (= dragability)
        if (!gui.GUIRef.InjuryModus && !gui.GUIRef.IsMatchFinished) {
            gui.GUIRef.SetDragabilityOfAllKicker(true);
        }
        // activate gameObject only if not already set.
        if ( !lineupGUI.gameObject.activeInHierarchy ) {
            lineupGUI.gameObject.SetActive(true);
        }
    }

    public override void OnEnd()
    {
        var gui = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner;
        
        // disdable lineup modus
        gui.GUIRef.LineUpConfiguration = false;
        // In injury mode dragability is left as it is, so only the normal lineup mode switches it
        // off.
        if ( !gui.GUIRef.InjuryModus ) {
            gui.GUIRef.SetDragabilityOfAllKicker(false);
        }

        lineupGUI.gameObject.SetActive(false);
    }
}
