using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Credit popup: lets the player borrow up to the credit limit and repay from the balance; every
/// successful take or payback closes the popup.
/// </summary>
public class CWCredits : MonoBehaviour, IPopUp
{
    public PopUpManager Manager { get; set; }

    [Header("General"), Space(5f), SerializeField]
    private Button PopUpCloseButton;

    [Header("Buttons"), Space(5f), SerializeField]
    private Button BtnTakeCredit;
    [SerializeField]
    private Button BtnPaybackCredit;

    [Header("Text Fields"), Space(5f), SerializeField]
    private TextMeshProUGUI TxtAccountBalance;
    [SerializeField]
    private TextMeshProUGUI TxtCurrentCredit;
    [SerializeField]
    private TextMeshProUGUI TxtCreditLimit;
    [SerializeField]
    private TextMeshProUGUI TxtAccountRate;
    [SerializeField]
    private TextMeshProUGUI TxtCreditRate;
    [SerializeField]
    private TextMeshProUGUI TxtDailyRate;
    [SerializeField]
    private TextMeshProUGUI TxtDailyAccountRate;
    [SerializeField]
    private TextMeshProUGUI TxtDailyCreditRate;

    [SerializeField]
    private GameObject InfoTextContainer;
    [SerializeField]
    private TextMeshProUGUI InfoText;

    [SerializeField]
    private SpinBox SpinBox;

    [Header("Colors"), Space(5f), SerializeField]
    private Color ColorInfoTextNeutral;
    [SerializeField]
    private Color ColorInfoTextError;

    private StateMachines.GameMenuStates.FinancesViewStates.ShowFinancesOverview financesOverviewState;

    /// <summary>
    /// Runs once per popup open from InitializeGUI; the button listeners are added without
    /// clearing, so calling it again on the same instance would fire TakeCredit or PayOffCredit
    /// twice per click.
    /// </summary>
    public void InitCreditsView()
    {
        ShowInfoText(SettingsService.GetLocalizedPhrase("CreditInitialText"), false);
        HandlePaybackButtonInteractivity();
        // The take check runs last so its info text (limit exhausted, or hidden) overrides the
        // initial phrase shown just above.
        HandleTakeButtonInteractivity();

        // add button listeners
        BtnTakeCredit.onClick.AddListener(() => TakeCredit(SpinBox.GetCurrentValue()));
        BtnPaybackCredit.onClick.AddListener(() => PayOffCredit(SpinBox.GetCurrentValue()));

        // Any edit to the amount clears the info text, so a stale error never stays next to a new
        // value.
        SpinBox.onValueChanged.AddListener(delegate (string val)
        {
            HandlePaybackButtonInteractivity();
            ShowInfoText("", false);
        });
        UpdateGUIText();
    }

    /// <summary>
    /// Disables the PaybackButton if its pointless to the user (values are so low theres no money to pay back)
    /// </summary>
    private void HandlePaybackButtonInteractivity()
    {
        // Both conditions are needed: with no debt, or an amount of zero or less, paying back has
        // no effect.
        BtnPaybackCredit.interactable = GameManager.Instance.Finances.GetCurrentCredit() > 0 && SpinBox.GetCurrentValue() > 0;
    }

    /// <summary>
    /// Disables the TakeButton if the limit of credit is reached and shows a message that the limit is reached
    /// </summary>
    private void HandleTakeButtonInteractivity()
    {
        // Headroom is limit minus current credit, e.g. limit 10000 and credit 10000 gives 0, so
        // taking is disabled.
        bool isPossible = GameManager.Instance.Finances.GetCreditLimit() - GameManager.Instance.Finances.GetCurrentCredit() > 0;
        BtnTakeCredit.interactable = isPossible;
        if (!isPossible)
        {
            ShowInfoText(SettingsService.GetLocalizedPhrase("CreditLimitExhausted"), true);
        } else
        {
            ShowInfoText("", true);
        }

    }

    /// <summary>
    /// performs a few checks (if the amount it acceptable to be taken as credit) 
    /// </summary>
    /// <param name="input"></param>
    private void TakeCredit(decimal input)
    {
        decimal possibleCreditTakeAmount = GameManager.Instance.Finances.GetCreditLimit() - GameManager.Instance.Finances.GetCurrentCredit();
        // Too high an amount is clamped to the remaining headroom rather than rejected outright,
        // so one more click takes the maximum.
        if (input > possibleCreditTakeAmount)
        {
            SpinBox.SetValue(possibleCreditTakeAmount, true);
            ShowInfoText(SettingsService.GetLocalizedText("CreditTakeAmountTooHigh", LocalizationManager.Category.Phrases), true);
        }
        else if (input <= 0)
        {
            SpinBox.SetValue(possibleCreditTakeAmount, true);
            ShowInfoText(SettingsService.GetLocalizedText("CreditTakeAmountInvalid", LocalizationManager.Category.Phrases), true);
        }
        else
        {
            SpinBox.SetValue(input, true);
            AttemptTakeLoan();
        }
    }

    /// <summary>
    /// Performs checks for valid input to pay off the dispo/credit with the player's balance. (If there are enough value to entirely pay it off, if so then the "pay out" button will be deactivated)
    /// </summary>
    /// <param name="input"></param>
    private void PayOffCredit(decimal input)
    {
        decimal currentCredit = GameManager.Instance.Finances.GetCurrentCredit();
        // Balance is rounded down to whole units so clamped amounts never exceed the actual balance,
        // e.g. 1234.6 becomes 1234.
        decimal curBalance = decimal.Floor(GameManager.Instance.Finances.Balance);

        if (input > curBalance)
        {
            // When the amount exceeds the balance, the clamp goes to whichever is smaller: the
            // balance if the debt is larger, otherwise the full debt.
            if (currentCredit > curBalance)
            {
                SpinBox.SetValue(curBalance, true);
                ShowInfoText(SettingsService.GetLocalizedPhrase("CreditPayoffBalanceTooLow"), true);
            } else
            {
                SpinBox.SetValue(currentCredit, true);
                ShowInfoText(SettingsService.GetLocalizedPhrase("CreditPayoffAmountTooHigh"), true);
            }
        } else if (input > currentCredit)
        {
            SpinBox.SetValue(currentCredit, true);
            ShowInfoText(SettingsService.GetLocalizedPhrase("CreditPayoffAmountTooHigh"), true);
        }
        else
        {
            // Only reached when the amount is within both the balance and the current credit;
            // PaybackCredit still rechecks with the unrounded balance.
            PaybackCredit();
        }
    }


    private void ShowInfoText(string text, bool error)
    {
        InfoText.SetText(text);
        // An empty text hides the whole container, so callers pass "" to clear the message.
        InfoTextContainer.SetActive(!string.IsNullOrEmpty(text));
        InfoText.color = error ? ColorInfoTextError : ColorInfoTextNeutral;
    }

    /// <summary>
    /// updates all text relevant values to the current ones
    /// </summary>
    public void UpdateGUIText()
    {
        FinanceManager fMan = GameManager.Instance.Finances;

        TxtAccountBalance.text = GUIUtilities.ConvertDecimalToString(fMan.Balance, 0);
        TxtCreditLimit.text = GUIUtilities.ConvertDecimalToString(fMan.GetCreditLimit(), 0);
        TxtCurrentCredit.text = GUIUtilities.ConvertDecimalToString(fMan.GetCurrentCredit(), 0);

        TxtDailyAccountRate.text = GUIUtilities.ConvertDecimalToString(fMan.GetDailyDispoInterest(), 0);
        TxtDailyCreditRate.text = GUIUtilities.ConvertDecimalToString(fMan.GetDailyCreditInterest(), 0);
        TxtDailyRate.text = GUIUtilities.ConvertDecimalToString(fMan.GetDailyInterest(), 0);

        // Rates are appended as-is with a percent sign, without the decimal formatting used above.
        TxtAccountRate.text = fMan.GetDispoRate() + " %";
        TxtCreditRate.text = fMan.GetCreditRate() + " %";

    }

    /// <summary>
    /// Performs more checks to see if the player has actually enough money to payback the credit
    /// </summary>
    private void PaybackCredit()
    {
        decimal curVal = SpinBox.GetCurrentValue();
        decimal amountCheckCredit = GameManager.Instance.Finances.GetCurrentCredit() - curVal;
        decimal amountCheckBalance = GameManager.Instance.Finances.Balance - curVal;

        // Rechecks against the unrounded balance and the current credit before paying.
        if (curVal > 0 && amountCheckCredit >= 0 && amountCheckBalance >= 0)
        {
            GameManager.Instance.Finances.PayOffCredit(curVal, GameManager.Instance.Calendar.GetCurrentDate());
            // Reset to zero before despawning so the next open does not start with the old amount.
            SpinBox.SetValue(0, true);
            DespawnPopUpAndReloadFinancesOverview();
            LOG.PrintSingle("BANKER:Thank you for paying " + curVal, LOG.COLOR.none);
        }
        else
        {
            LOG.PrintSingle("BANKER: Payback Credit Values invalid!", LOG.COLOR.none);
        }
        // Runs on both success and failure so the fields reflect the current finances either way.
        UpdateGUIText();
    }

    private void DespawnPopUpAndReloadFinancesOverview()
    {
        if (financesOverviewState != null)
        {
            // The reload is queued to run once the popup is gone; OnDestroy clears these listeners
            // so they don't pile up across opens.
            Manager.onDespawnPopUp.AddListener(() => financesOverviewState.GetCWFinancesOverview().Reload());
        }
        else
        {
            Debug.Log("Credits-Popup: Triggered in SeasonPreparation.");
        }
        Manager.DespawnPopUp();
    }

    /// <summary>
    /// Another series of checks. Are there enough Value available? -> Add the loan amount to the balance and substract it from the possible credit. This will also increase a dept -> changes something in the AccountStatment!
    /// </summary>
    private void AttemptTakeLoan()
    {
        // Second guard against GetPossibleCredit, separate from the limit-minus-credit check in
        // TakeCredit.
        if (SpinBox.GetCurrentValue() > GameManager.Instance.Finances.GetPossibleCredit())
        {
            Debug.Log("BANKER:cannot lend money. Maximal possible credit is: " + GameManager.Instance.Finances.GetPossibleCredit());
        }
        else
        {
            Debug.Log("BANKER:the loan was successfuly transferred into your account");
            GameManager.Instance.Finances.TakeCredit(SpinBox.GetCurrentValue(), GameManager.Instance.Calendar.GetCurrentDate());
            // The popup closes only for a positive amount; a zero amount leaves it open.
            if (SpinBox.GetCurrentValue() > 0)
            {
                SpinBox.SetValue(0, true);
                DespawnPopUpAndReloadFinancesOverview();
            }
        }
        UpdateGUIText();
    }

    public void InitializeGUI()
    {
        // The cast yields null when the finances processor is in another state, which
        // DespawnPopUpAndReloadFinancesOverview handles.
        financesOverviewState = (SMUtils.Select<FinancesGUIProcessor>().currentState as StateMachines.GameMenuStates.FinancesViewStates.ShowFinancesOverview);

        Manager = GUIManager.Instance.PopUpMgr;

        PopUpCloseButton.gameObject.SetActive(true);
        // Listeners are cleared first so reopening does not stack close handlers.
        PopUpCloseButton.onClick.RemoveAllListeners();
        PopUpCloseButton.onClick.AddListener(() =>
        {
            Manager.DespawnPopUp();
        });

        InitCreditsView();
    }

    private void OnDestroy()
    {
        Manager.onDespawnPopUp.RemoveAllListeners();
    }

    public enum ValueModifier
    {
        Raise = 0,
        Lower = 1,
        Minimalize = 2,
        Maximalize = 3,
    }
}
