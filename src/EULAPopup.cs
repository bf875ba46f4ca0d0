/*
 * Popup with accept and deny buttons: accept despawns the popup through GUIManager's PopUpMgr, and
 * deny quits the game. InitializeGUI removes earlier listeners first, so repeated calls leave a
 * single handler per button.
 */
using StateMachines;
using UnityEngine;
using UnityEngine.UI;

public class EULAPopup : MonoBehaviour, IPopUp
{
    [Header("Buttons")]
    public Button BtnAccept;
    public Button BtnDeny;

    public PopUpManager Manager
    {
        get;
        set;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Falls back to the global popup manager when nothing assigned Manager before Start.
        if (null == Manager)
        {
            Manager = GUIManager.Instance.PopUpMgr;
        }
    }

    public void InitializeGUI()
    {
        this.BtnAccept.onClick.RemoveAllListeners();
        this.BtnAccept.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());

        this.BtnDeny.onClick.RemoveAllListeners();
        this.BtnDeny.onClick.AddListener(() => StateControl.QuitGame());
    }
}
