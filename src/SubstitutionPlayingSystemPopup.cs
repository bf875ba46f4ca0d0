/*
 * Applies the selected play style's line-up: ApplyChanges draws it in the line-up view, then has
 * the manager respawn the view from a copy while keeping the counters and play styles.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class SubstitutionPlayingSystemPopup : MonoBehaviour, IPopUp
{
    public SubstitutionPlayStylePopup PlayingSystemGUI;
    public Button CloseButton;
    public Button ApplyButton;
    public SubstitutionLineUpManager LoadLineUpManager;
    public SubstitutionPopupGUI LineUpGUI;






    public PopUpManager Manager { get; set; }

    

    

    public void ApplyChanges()
    {
        LineUpGUI.UpdateGUI(LoadLineUpManager.GetSelectedPlayStyle().SelectedLineUp);
        LoadLineUpManager.ReInitializeGUI(LoadLineUpManager.GetSelectedPlayStyle().SelectedLineUp);
    }

    public void InitializeGUI()
    {

    }
}
