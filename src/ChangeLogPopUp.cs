/*
 * Popup for change-log text; InitializeGUI wires the close button to despawn popups through the
 * shared GUI manager with DisplayOption.None.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChangeLogPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    public TextMeshProUGUI txtChangeLog;

    [SerializeField]
    private Button BtnClose;

    public PopUpManager Manager { get; set; }
    
    public void InitializeGUI()
    {
        BtnClose.onClick.AddListener(() => { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
    }
}
