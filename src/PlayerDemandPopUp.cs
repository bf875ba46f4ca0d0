/*
 * Lets the user offer an amount to a kicker and rolls whether the kicker accepts.
 * InitializePlayerDemands gets the kicker's negotiation category, shows the demand computed from
 * it and the market worth, and wires the buttons. Accept checks the spin box value with
 * CheckIfKickerAcceptsOffer. It then either runs the caller's action or records a failed
 * negotiation.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using static TransferKickerAI;

public class PlayerDemandPopUp : MonoBehaviour, IPopUp
{
    [SerializeField]
    private SpinBox UserInput;

    [SerializeField]
    private Button CancelBtn;

    [SerializeField]
    private Button AcceptBtn;

    [SerializeField]
    private Button CloseBtn;

    public TextMeshProUGUI KickerDemand;

    public PopUpManager Manager { get; set; }

    // Start is called before the first frame update
    private void Start()
    {
        // The offer starts at 0 and the user sets it with the spin box.
        UserInput.SetValue(0);
    }

    public void InitializeGUI()
    {
    }

    public void InitializePlayerDemands(Kicker kicker, Action acceptAction)
    {
        var category = KickerNegotiationValidator.GetKickerNegotiationCategory(kicker);

        AcceptBtn.onClick.AddListener(() =>
        {
            if (CheckIfKickerAcceptsOffer(category, kicker.MarketWorth, UserInput.GetCurrentValue()))
            {
                // This path does not despawn the popup; it only runs acceptAction.
                acceptAction();
                return;
            }

            // On refusal the kicker's waiting days are set and its ID joins the failed list. A
            // warning is queued with PushPopUp, and this popup is then despawned with
            // OverrideDisplayBlock.
            kicker.SetWaitingDaysToTransferWindow();
            GameManager.Instance.TransferSys.FailedNegotiationKickers.Add(kicker.ID);

            GUIManager.Instance.PopUpMgr.PushPopUp(new Action(() =>
            {
                GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(SettingsService.GetLocalizedText("Negotiations_Head_Failed", LocalizationManager.Category.Phrases),
                    SettingsService.GetLocalizedText("Negotiations_Kicker_DeclineOffer", LocalizationManager.Category.Phrases),
                    PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn, null);
                kicker.SetWaitingDaysToTransferWindow();
            }));

            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        });

        CancelBtn.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.OverrideDisplayBlock);
        });

        CloseBtn.onClick.AddListener(() =>
        {
            // Close reuses the cancel handler, so both close the popup the same way.
            CancelBtn.onClick.Invoke();
        });

        var marketValueAsDecimal = GameDesignData.TransferKickerAIValues.GetKickerDemand(category, kicker.MarketWorth);
        KickerDemand.text = SettingsService.Localization.GetLocalizedValue("Negotiations_Kicker_Demand", LocalizationManager.Category.Phrases) +
                            ":\n\n" + GUIUtilities.ConvertDecimalToString(marketValueAsDecimal, 0);
    }

    private bool CheckIfKickerAcceptsOffer(Reason category, decimal marketWorth, decimal userInput)
    {
        var chanceToAccept = GameDesignData.TransferKickerAIValues.GetAcceptanceChanceWithUserInput(category, marketWorth, userInput);
        // The roll is 0 to 100, so any chance of 100 or more always accepts. A chance of 0 still
        // passes on a roll of 0, one time in 101.
        if (UnityEngine.Random.Range(0, 101) <= chanceToAccept)
        {
            return true;
        }

        return false;
    }
}
