/*
 * Popup for playing systems. ApplyChanges redraws the lineup GUI from the current coach's selected
 * lineup, then resets the lineup GUI processor's current state.
 */
using UnityEngine;
using UnityEngine.UI;
using StateMachines.GameMenuStates.TeamViewStates.LineUpStates;

public class PlayingSystemPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    public PlayingSystemsView PlayingSystemGUI;
    public Button CloseButton;
    public Button ApplyButton;
    public LineUpManager LoadLineUpManager;
    public LineUpGUI LineUpGUI;
    public PopUpManager Manager { get; set; }

    public void ApplyChanges()
    {
        LineUpGUI.UpdateGUI(GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp);
        
        //Update Lineup Strength Calculations
        ((ShowLineUpSquad)SMUtils.Select<LineUpGUIProcessor>().currentState).ResetUI();
    }

    public void InitializeGUI()
    {
    }
}
