/*
 * Asks the player to confirm buying the asset stored in privateMattersModel.currentAssetHolder.
 * Every time the popup is enabled it localizes its texts and rebinds its three buttons. Confirm
 * checks the balance again, takes the cost from the coach's account, grants ownership, and
 * refreshes affordability and the financial GUI. It then closes itself, and closes the info popup
 * too when the buy started from there. Cancel and Close perform only the closing steps.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class PrivateLifeBuyConfirmPopup : MonoBehaviour, IPopUp
{
    [SerializeField] public TextMeshProUGUI HeaderTXT;
    [SerializeField] public TextMeshProUGUI AssetNameTXT;
    [SerializeField] public TextMeshProUGUI QuestionTXT;

    [SerializeField] private Button ConfirmButton;
    [SerializeField] private Button CancelButton;
    [SerializeField] private Button CloseButton;

    [SerializeField] public TextMeshProUGUI ConfirmButtonTXT;
    [SerializeField] public TextMeshProUGUI CancelButtonTXT;

    [SerializeField] public PrivateAssetHolder AssetToBuy; 
    [SerializeField] public bool InfoWindowStillOpen; 


    [HideInInspector]
    public UnityEvent<bool> OnUserSelection = new UnityEvent<bool>();
    /// <summary>
    /// The getter always returns GUIManager's PopUpMgr, and the setter discards any value it is
    /// given.
    /// </summary>
    public PopUpManager Manager
    {
        get
        {
            return GUIManager.Instance.PopUpMgr;
        }
        set
        {
        }
    }

    private void OnEnable()
    {
        Init();
    }
    public void InitializeGUI()
    {
    }
    public void Init()
    {
        PrivateMattersController.instance.privateLifeLocalisation.LocalizeBuyConfirmPopup(this);

        // Old listeners are removed first because OnEnable can run again on the same popup object.
        // Without this, one click on a reused popup could buy the asset several times.
        ConfirmButton.onClick.RemoveAllListeners();
        CancelButton.onClick.RemoveAllListeners();
        CloseButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.AddListener(delegate { BuyAsset(); });
        CancelButton.onClick.AddListener(delegate { ClosePopup(); });
        CloseButton.onClick.AddListener(delegate { ClosePopup(); });
    }
    private void BuyAsset()
    {
        // The balance is checked again when the player confirms. If it falls short, nothing
        // happens and the popup stays open. With a balance of 1000 and a cost of 400, the balance
        // drops to 600.
        if (GameManager.Instance.GetCoachOfCurrentUser().AccountBalance >= PrivateMattersController.instance.privateMattersModel.currentAssetHolder.cost)
        {
            GameManager.Instance.GetCoachOfCurrentUser().AccountBalance -= PrivateMattersController.instance.privateMattersModel.currentAssetHolder.cost;
            PrivateMattersController.instance.GainAssetOwnership(PrivateMattersController.instance.privateMattersModel.currentAssetHolder);
            PrivateMattersController.instance.CheckIfAssetsAreAffordeable();
            PrivateMattersController.instance.UpdateFinancialDataGUI();
            // Clearing the flag stops a later confirm popup from closing an extra popup.
            if (PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent == true)
            {
                PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent = false;
                Manager.DespawnPopUp();       
            }
            Manager.DespawnPopUp();
        }
    }
    private void ClosePopup()
    {
        Manager.DespawnPopUp();

        if (PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent == true)
        {
            PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent = false;
            Manager.DespawnPopUp();
        }
    }
}
