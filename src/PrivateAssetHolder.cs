/*
 * Runs one clickable card for a private-life asset. Setup copies prices, mental and reputation
 * values, description and results text into public fields, then writes the name and the buy and
 * sell prices into the card's labels. Awake wires each of the three buttons to a hover sound and a
 * click handler. Every click handler stores this card as currentAssetHolder on the shared
 * privateMattersModel before it spawns a popup, and that popup reads the selected asset back from
 * there. The Show and Hide methods only toggle objects: one of buy or sell, the ownership label,
 * and the grey overlay.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The public fields are filled by Setup and read by the popups and by PrivateLifeLocalisation. The
/// scene references are expected to be assigned in the Inspector.
/// </summary>
public class PrivateAssetHolder : MonoBehaviour
{
    [Header("Script References")]
    [SerializeField] public PrivateMattersController privateMattersController;
    [SerializeField] public PrivateAssetRow parentRowScript;

    [Header("Scene References and Values")]
    [SerializeField] public Image assetImage;
    [SerializeField] private Transform ownershipLabel;
    [SerializeField] public TMP_Text ownershipLabelTXT;
    [SerializeField] public bool playerOwnsAsset;
    [SerializeField] public string assetName;
    [SerializeField] public TMP_Text assetNameTXT;
    [SerializeField] public string assetDescription;
    [SerializeField] public TMP_Text buyButtonTXT;
    [SerializeField] public TMP_Text sellButtonTXT;
    [SerializeField] public decimal cost;
    [SerializeField] public decimal sellValue;
    [SerializeField] public decimal maintenanceCost;
    [SerializeField] public int mentalConstitution;
    [SerializeField] public int mentalChangeDurationInWeeks;
    [SerializeField] public int generalReputation;
    [SerializeField] public int playerReputation;
    [SerializeField] public string allResultsString;
    [SerializeField] private List<KeyTuple<PrivateLifeManager.Effect, float>> allEffects = new List<KeyTuple<PrivateLifeManager.Effect, float>>();
    [SerializeField] private int currentCurrency;
    [SerializeField] private Transform greyOverlay;

    [Header("Scene References and Values")]
    [SerializeField] private Button infoButton;
    [SerializeField] private Button sellButton;
    [SerializeField] private Button buyButton;
    [SerializeField] private GameObject infoButtonGO;
    [SerializeField] private GameObject buyButtonGO;
    [SerializeField] private GameObject sellButtonGO;

    /// <summary>
    /// Setup leaves this field untouched. The popups and PrivateLifeLocalisation take cost, sell
    /// value, maintenance cost and the localized names from it, not from the plain fields above.
    /// </summary>
    [SerializeField] public PrivateLifeManager.AssetData assetData;
    
    /// <summary>
    /// This runs once per instance. Calling SubscribeButtons again would append a second hover
    /// entry and a second click listener to each button, so one click would open two popups.
    /// </summary>
    private void Awake()
    {
        SubscribeButtons(); //Subscribe the buttons of this GO

    }
    /// <summary>
    /// The name label gets the raw name passed in here.
    /// PrivateLifeLocalisation.LocalizePrivateAsset can later overwrite it with the localized name
    /// from assetData. The allEffects parameter is not stored.
    /// </summary>
    public void Setup(string name, Sprite sprite, decimal cost, decimal sellValue, decimal maintenanceCost, int mentalConstitution, int mentalChangeDuritonWeeks, int playerReputation, int generalReputation, string description, string allResults, List<KeyTuple<PrivateLifeManager.Effect, float>> allEffects)
    {
        this.assetName = name;
        this.assetImage.sprite = sprite;
        this.cost = cost;
        this.sellValue = sellValue;
        this.maintenanceCost = maintenanceCost;
        this.mentalConstitution = mentalConstitution;
        this.mentalChangeDurationInWeeks = mentalChangeDuritonWeeks;
        this.playerReputation = playerReputation;
        this.generalReputation = generalReputation;
        assetDescription = description;
        allResultsString = allResults;

        assetNameTXT.text = assetName; //Fill the asset labels
        // These labels use the cost and sellValue arguments, which were just copied into the
        // fields of the same name.
        buyButtonTXT.text = GUIUtilities.ConvertDecimalToString(cost);
        sellButtonTXT.text = GUIUtilities.ConvertDecimalToString(sellValue);
    }
    private void SubscribeButtons()
    {
        EventTrigger buttonOnHoverEffect;

        List<Button> buttonList = new List<Button>() { infoButton, sellButton, buyButton };

        foreach (var btn in buttonList)
        {
            // An EventTrigger already on the button is reused, so entries set up in the editor are
            // kept and the new entry is added beside them.
            buttonOnHoverEffect = btn.gameObject.GetComponent<EventTrigger>();
            if (buttonOnHoverEffect == null)
            {
                buttonOnHoverEffect = btn.gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry onMouseEnter = new EventTrigger.Entry();

            onMouseEnter.eventID = EventTriggerType.PointerEnter;
            // Each lambda captures that iteration's btn, so it checks its own button. A hover over
            // a non-interactable button plays no sound.
            onMouseEnter.callback.AddListener((data) => { 
                if(btn.interactable == true){SettingsService.SoundMgr.PlayOnHover();} });
            
            buttonOnHoverEffect.triggers.Add(onMouseEnter);
        }

        infoButton.onClick.AddListener(delegate { InfoButtonPressed(); }); //Buttons
        buyButton.onClick.AddListener(delegate { AssetBuyButtonPressed(); });
        sellButton.onClick.AddListener(delegate { AssetSellButtonPressed(); });
    }
    /// <summary>
    /// The popup opens only when the balance covers the cost, and an equal amount is enough. With a
    /// balance of 500 and a cost of 500 the popup opens; with 499 the click does nothing.
    /// </summary>
    private void AssetBuyButtonPressed()
    {
        if (GameManager.Instance.GetClubOfCurrentUser().Coach.AccountBalance >= cost)
        {
            // This must be set before SpawnPopUp, because the popup's OnEnable calls Init at once,
            // and Init reads currentAssetHolder.
            privateMattersController.privateMattersModel.currentAssetHolder = this;
            GUIManager.Instance.PopUpMgr.SpawnPopUp(privateMattersController.privateMattersModel.PrivateLifeBuyConfirmPopupPrefab);
        }
    }
    /// <summary>
    /// Selling has no balance check, so the sell confirmation always opens.
    /// </summary>
    private void AssetSellButtonPressed()
    {
        privateMattersController.privateMattersModel.currentAssetHolder = this;
        GUIManager.Instance.PopUpMgr.SpawnPopUp(privateMattersController.privateMattersModel.PrivateLifeSellConfirmPopupPrefab);
    }
    private void InfoButtonPressed()
    {
        privateMattersController.privateMattersModel.currentAssetHolder = this;
        GUIManager.Instance.PopUpMgr.SpawnPopUp(privateMattersController.privateMattersModel.PrivateLifeInfoPopUpPrefab);
    }
    /// <summary>
    /// ShowSellButton and ShowBuyButton are counterparts: each turns one button object off and the
    /// other on, so only one of them is active afterwards.
    /// </summary>
    public void ShowSellButton()
    {
        buyButtonGO.SetActive(false);
        sellButtonGO.SetActive(true);
    }
    public void ShowBuyButton()
    {
        sellButtonGO.SetActive(false);
        buyButtonGO.SetActive(true);
    }
    public void ShowOwnershipLabel()
    {
        ownershipLabel.gameObject.SetActive(true);
    }
    public void HideOwnershipLabel()
    {
        ownershipLabel.gameObject.SetActive(false);        
    }
    /// <summary>
    /// The grey overlay is only switched on or off here. Whether the buttons under it stay
    /// interactable is not changed.
    /// </summary>
    public void ShowGreyOverlay()
    {
        greyOverlay.gameObject.SetActive(true);
    }
    public void HideGreyOverlay()
    {
        greyOverlay.gameObject.SetActive(false);
    }
}
