/*
 * Confirmation popup for selling a private-life asset. Each time it is enabled it has its texts
 * localized through PrivateMattersController and rewires its three buttons. Confirming credits the
 * current asset holder's sell value, removes ownership, refreshes affordability and the financial
 * display, and despawns the popup together with an info popup flagged as present; cancel and close
 * despawn without selling.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PrivateLifeSellConfirmPopup : MonoBehaviour, IPopUp
{
    [HideInInspector]
    public UnityEvent<bool> OnUserSelection = new UnityEvent<bool>();
    
    [SerializeField] public TextMeshProUGUI HeaderTXT; //3d gui als public gesetzt, damit von anderem skript zugreifbar
    [SerializeField] public TextMeshProUGUI QuestionTXT;
    [SerializeField] public TextMeshProUGUI AssetNameTXT;
    [SerializeField] Button ConfirmButton;
    [SerializeField] Button CancelButton;
    [SerializeField] Button CloseButton; 
    [SerializeField] public TextMeshProUGUI ConfirmButtonTXT;
    [SerializeField] public TextMeshProUGUI CancelButtonTXT;
    
    /// <summary>
    /// Always resolves to the global popup manager; assignments are ignored.
    /// </summary>
    public PopUpManager Manager
    {
        get => GUIManager.Instance.PopUpMgr;
        set { }
    }

    void OnEnable()
    {
        // Init runs on every enable; it clears earlier listeners before adding them again,
        // so each click fires SellAsset only once.
        Init();
    }
    
    public void InitializeGUI()
    {

    }
    public void Init()
    {
        //3d gui neue methode -> strings werden per csv datei bzw. privateLifeLocalisation gesetzt
        PrivateMattersController.instance.privateLifeLocalisation.LocalizeSellConfirmPopup(this);

        ConfirmButton.onClick.RemoveAllListeners();
        CancelButton.onClick.RemoveAllListeners();
        CloseButton.onClick.RemoveAllListeners();

        ConfirmButton.onClick.AddListener(() =>
        {
            SellAsset();
        });

        CancelButton.onClick.AddListener(() =>
        {
            ClosePopup();
        });

        CloseButton.onClick.AddListener(() =>
        {
            ClosePopup();
        });
    }

    [SerializeField] public PrivateAssetHolder AssetToSell;

    #region Methods
    
    void SellAsset()
    {
        // The balance is credited before ownership is removed, so the affordability check and GUI
        // refresh that follow already see the sale proceeds.
        GameManager.Instance.GetCoachOfCurrentUser().AccountBalance += PrivateMattersController.instance.privateMattersModel.currentAssetHolder.sellValue;

        PrivateMattersController.instance.LoseAssetOwnership(PrivateMattersController.instance.privateMattersModel.currentAssetHolder);

        PrivateMattersController.instance.CheckIfAssetsAreAffordeable();
        PrivateMattersController.instance.UpdateFinancialDataGUI();


        // Clearing infoPopupIsPresent before despawning keeps a later close from despawning the
        // info popup a second time.
        if (PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent)
        {
            PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent = false;
            Manager.DespawnPopUp();//InfoPopUpController
        }

        Manager.DespawnPopUp();//sellConfirmPopUp
    }
    
    /// <summary>
    /// Same despawn pair as after a sale, but this popup goes first and the flagged info popup
    /// second.
    /// </summary>
    void ClosePopup()
    {
        Manager.DespawnPopUp();//schließt das Popup

        if (PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent)
            {
                PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent = false;
                Manager.DespawnPopUp();//InfoPopUpController
            }
    }

    #endregion
}
