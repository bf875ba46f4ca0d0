/*
 * Asks the player to confirm a merchandise purchase and reports true or false through
 * OnUserSelection, after despawning itself. Init fills in a localized sentence. Confirm sends
 * true, while Cancel and Close send false.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MerchConfirmationPopUp : MonoBehaviour, IPopUp
{
    [HideInInspector]
    public UnityEvent<bool> OnUserSelection = new UnityEvent<bool>();

    [SerializeField]
    private TextMeshProUGUI QuestionText;

    [SerializeField]
    private Button ConfirmButton;

    [SerializeField]
    private Button CancelButton;

    [SerializeField]
    private Button CloseButton;


    public PopUpManager Manager
    {
        get { return GUIManager.Instance.PopUpMgr; }
        set { }
    }

    public void InitializeGUI() { }

    public void Init(int amount, MerchandiseProduct product, decimal cost)
    {
        // XXX becomes the amount followed by the product name, or by the generic localized
        // merchandise word when product is null, as in batch orders. Amounts of 1000 or more get a
        // thousands separator. YYY becomes the cost without cents.
        QuestionText.text = SettingsService.GetLocalizedText("Merchandise_PurchaseWarning", LocalizationManager.Category.Phrases)
            .Replace("XXX", (amount >= 1000 ? GUIUtilities.ConvertIntToStringWithThousandSeparator(amount) : amount.ToString()) + " " + (product != null ? product.Name : SettingsService.GetLocalizedWord("Merchandise")))
            .Replace("YYY", GUIUtilities.ConvertDecimalToStringNoCents(cost));

        ConfirmButton.onClick.AddListener(delegate { InteractionAction(true); });
        CancelButton.onClick.AddListener(delegate { InteractionAction(false); });
        CloseButton.onClick.AddListener(delegate { InteractionAction(false); });
    }

    private void InteractionAction(bool confirmed)
    {
        Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
        OnUserSelection.Invoke(confirmed);
    }
}
