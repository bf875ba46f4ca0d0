/*
 * Lets the user pick one transfer option for a kicker from a set of toggle buttons, writing the
 * choice straight onto the kicker as it is made. SetTargetKicker records the kicker's current
 * option and syncs the buttons. Each click flips that button's state and passes it to
 * UpdateToggles, which turns an off state into None, blocks loan options when the contract is
 * short, then highlights the matching button and stores the option. Back keeps whatever was set,
 * while Close restores the option recorded by SetTargetKicker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SellTransferOptionPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{

    [SerializeField]
    List<TransferOptionButton> AllButtons;
    [SerializeField]
    TransferOptionButton selectedButton;
    public Button BackBtn;
    public Button CloseBtn;

    private Kicker targetKicker;
    [SerializeField]
    private Kicker.TransferOption InitialOption;


    #region Classes

    /// <summary>
    /// Pairs one transfer option, set in the inspector, with its button and its current on/off
    /// state.
    /// </summary>
    [Serializable]
    public class TransferOptionButton
    {
        public Kicker.TransferOption Transferoption;
        public ButtonScript_Redesign Button;
        public bool isOn;
    }

    #endregion
    #region IPopUp Implementation

    public PopUpManager Manager { get; set; }

    /// <summary>
    /// Must run before any click, because UpdateToggles and the close reset read targetKicker, and
    /// InitialOption is what Close restores.
    /// </summary>
    public void SetTargetKicker(Kicker k)
    {
        targetKicker = k;
        InitialOption = targetKicker.Transfer;
        UpdateToggles(true, targetKicker.Transfer);
    }

    public void InitializeGUI()
    {
        foreach (TransferOptionButton button in AllButtons)
        {
            // Listeners are cleared first so that calling InitializeGUI again does not stack
            // duplicate handlers.
            button.Button.GetButton().onClick.RemoveAllListeners();
            button.Button.GetButton().onClick.AddListener(() => {
                // Clicking an active button turns it off, which UpdateToggles maps to None,
                // clearing the selection.
                button.isOn = !button.isOn;
                UpdateToggles(button.isOn, button.Transferoption);
                selectedButton = button.isOn ? button : null;
            });
        }
        
        BackBtn.onClick.RemoveAllListeners();
        CloseBtn.onClick.RemoveAllListeners();

        BackBtn.onClick.AddListener(delegate
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });

        CloseBtn.onClick.AddListener(delegate
        {
            ResetKickerOptionOnCloseButton();
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });
    }

    private void ResetKickerOptionOnCloseButton()
    {
        if (targetKicker != null)
        {
            targetKicker.Transfer = InitialOption;
        }
    }

    /// <summary>
    /// Each button is asked to compare itself with selectedButton; passing null is how UpdateButton
    /// clears every highlight.
    /// </summary>
    private void SetSelectedButton(Button selectedButton, List<TransferOptionButton> buttonList)
    {
        foreach (TransferOptionButton button in buttonList)
        {
            button.Button.AskForActiveButton(selectedButton);
        }
    }

    private void UpdateButton(Kicker.TransferOption option)
    {
        if (option == Kicker.TransferOption.None)
        {
            SetSelectedButton(null, AllButtons);
        }
        else
        {
            // Only the button matching the option stays on; every other button's isOn is reset
            // here.
            foreach(TransferOptionButton button in AllButtons)
            {
                button.isOn = button.Transferoption == option;
                if (button.isOn)
                    SetSelectedButton(button.Button.GetButton(), AllButtons);
            }
        }
    }

    private void UpdateToggles(bool state, Kicker.TransferOption option)
    {
        if (!state)
        {
            option = Kicker.TransferOption.None;
        }

        // Loans need more than 12 months left on the current contract. With exactly 12 remaining
        // the request is refused: the toggles are reset to the kicker's existing option, a warning
        // appears and Transfer is left unchanged.
        if (option == Kicker.TransferOption.Loan || option == Kicker.TransferOption.LoanWithPossiblePurchase)
        {
            KickerContract k_Contract = targetKicker.GetCurrentContract();

            if (k_Contract.GetRemainingContractDurationInMonths() <= 12)
            {
                foreach (TransferOptionButton other in AllButtons)
                    other.isOn = other.Transferoption == targetKicker.Transfer;
                ShowWarningPopup();
                return;
            }
        }
        UpdateButton(option);
        if (targetKicker != null)
        {
            targetKicker.Transfer = option;
        }

    }

    private void ShowWarningPopup()
    {
        Func<string, string> getTxt = SettingsService.GetLocalizedWord;
        Func<string, string> getPhrase = SettingsService.GetLocalizedPhrase;
        string title = getTxt("Warning") + "!";
        string message = getPhrase("KickerContractTooShort");
        string confirmBtnTxt = getTxt("Okay");
        string deniedBtnText = getPhrase("NoThanks");

        // Both choices of the warning run empty actions, so either one only closes the warning.
        Manager.SpawnWarningWindowDecision(title, message, delegate ()
        {
        }, delegate ()
        {
        }, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
    }

    #endregion
}
