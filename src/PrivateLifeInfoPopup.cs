/*
 * Shows the details of the asset stored in privateMattersModel.currentAssetHolder. Init copies the
 * card's image and localizes the texts. It shows either the buy group or the sell group, depending
 * on ownership. When the cost is higher than the coach's balance, it greys out and disables Buy.
 * Buy and Sell store the asset again, set infoPopupIsPresent and open the matching confirm popup.
 * Close clears the flag and despawns.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class PrivateLifeInfoPopup : MonoBehaviour, IPopUp
{
    [SerializeField] private List<KeyTuple<Effect, float>> allEffects = new List<KeyTuple<Effect, float>>();

    [SerializeField] public Image assetImage;
    [SerializeField] public TMP_Text headerTXT;
    [SerializeField] public TMP_Text assetDescription;
    [SerializeField] public TMP_Text buyButtonTXT;
    [SerializeField] public TMP_Text sellButtonTXT;
    [SerializeField] public TMP_Text costTXT;
    [SerializeField] public TMP_Text costValue;
    [SerializeField] public TMP_Text sellValueTXT;
    [SerializeField] public TMP_Text sellValue;
    [SerializeField] public TMP_Text maintenanceCostTXT;
    [SerializeField] public TMP_Text maintenanceCostValue;
    [SerializeField] public Transform greyOverlayButton;
    [SerializeField] public TMP_Text greyOverlayText;

    [SerializeField] private TMP_Text questionText2;
    [SerializeField] private TMP_Text questionText3;

    [SerializeField] private Button buyButton;
    [SerializeField] private Button sellButton;
    [SerializeField] private Button closeButton;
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
        // The holder is captured in a local, so the button listeners below keep pointing at this
        // asset even if currentAssetHolder changes while the popup is open.
        PrivateAssetHolder assetHolderScript = PrivateMattersController.instance.privateMattersModel.currentAssetHolder;
        assetImage.sprite = assetHolderScript.assetImage.sprite;
        PrivateMattersController.instance.privateLifeLocalisation.LocalizeInfoPopup(this);

        if (assetHolderScript.playerOwnsAsset == true)
        {
            // The button's grandparent is toggled, so the whole buy or sell group appears or
            // disappears, not just the button.
            buyButton.transform.parent.parent.gameObject.SetActive(false);
            sellButton.transform.parent.parent.gameObject.SetActive(true);            
        }
        else
        {
            buyButton.transform.parent.parent.gameObject.SetActive(true);
            sellButton.transform.parent.parent.gameObject.SetActive(false);           
            // The test is strict, so an equal balance still allows buying. With a cost of 500 and
            // a balance of 500, Buy stays interactable and the overlay is hidden. The test uses
            // assetData.cost, not the card's cost field.
            if (assetHolderScript.assetData.cost > GameManager.Instance.GetCoachOfCurrentUser().AccountBalance)
            {
                greyOverlayButton.transform.gameObject.SetActive(true);
                buyButton.interactable = false;
            }
            else
            {
                greyOverlayButton.transform.gameObject.SetActive(false);
                buyButton.interactable = true;
            }
        }

        // These values match what LocalizeInfoPopup has just written.
        costValue.text = GUIUtilities.ConvertDecimalToString(assetHolderScript.assetData.cost);
        maintenanceCostValue.text = GUIUtilities.ConvertDecimalToString(assetHolderScript.assetData.maintenanceCost);
        sellValue.text = GUIUtilities.ConvertDecimalToString(assetHolderScript.assetData.sellValue);


        // infoPopupIsPresent tells the confirm popup to close this popup too when it finishes.
        // Earlier listeners are cleared first, since Init runs on every enable.
        buyButton.onClick.RemoveAllListeners();
        sellButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        // Setting the flag makes the confirm popup also close this popup when it finishes or is
        // cancelled.
        buyButton.onClick.AddListener(delegate { PrivateMattersController.instance.privateMattersModel.currentAssetHolder = assetHolderScript; PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent = true; Manager.SpawnPopUp(PrivateMattersController.instance.privateMattersModel.PrivateLifeBuyConfirmPopupPrefab); });
        sellButton.onClick.AddListener(delegate { PrivateMattersController.instance.privateMattersModel.currentAssetHolder = assetHolderScript; PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent = true; Manager.SpawnPopUp(PrivateMattersController.instance.privateMattersModel.PrivateLifeSellConfirmPopupPrefab); });

        closeButton.onClick.AddListener(delegate { PrivateMattersController.instance.privateMattersModel.infoPopupIsPresent = false; Manager.DespawnPopUp(); });
    }
    /// <summary>
    /// This enum is separate from PrivateLifeManager.Effect, which PrivateAssetHolder uses, so
    /// values of the two types cannot be swapped directly.
    /// </summary>
    public enum Effect
    {
        PlayerReputation,
        GeneralReputation,
        MentalConstitution,
        MentalChangeDurationInWeeks,
        LanguageEnglish,
        LanguageSpanish,
        LanguageItalian
    }
}
