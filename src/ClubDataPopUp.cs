using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up sheet of one club: its name, the overview panel and the transfer tabs.
/// </summary>
public class ClubDataPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    [SerializeField] private TextMeshProUGUI TxtClubName;
    [SerializeField] private ClubDataOverview Overview;
    [SerializeField] private ClubDataTransferParent Transfers;
    [SerializeField] private Button BtnClose;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(() => { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
    }

    /// <summary>
    /// Fills the sheet from the given club; the views are filled once and not refreshed later.
    /// </summary>
    public void InitializeClub(Club club)
    {
        InitializeGUI();
        TxtClubName.text = club.Name;
        Overview.InitializeGUI(club);
        Transfers.InitializeView(club);
    }
}
