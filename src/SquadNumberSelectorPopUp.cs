/*
 * Lets the user pick a squad number from 1 to 99 for one kicker of a club. InitializePopUp spawns
 * one button per number, keyed by number in SquadButtons. UpdateButtons then marks which club
 * kicker holds each number, sets which buttons can be pressed depending on whether the kicker is a
 * goalkeeper, and refreshes the info line. Picking a free number changes it at once, while picking
 * a taken one asks for confirmation before swapping. Changes reach the club immediately, and
 * Accept only destroys the buttons and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SquadNumberSelectorPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{

    [SerializeField]
    private Transform ButtonGrid;
    [SerializeField]
    private GameObject SquadNumberBtn;

    [SerializeField]
    private Button CloseBtn;
    [SerializeField]
    private Button AcceptButton;

    [Space]
    [SerializeField]
    private TextMeshProUGUI QuestionText;
    [SerializeField]
    private Image PortraitImage;
    [SerializeField]
    private TextMeshProUGUI InfoText;

    private Kicker currentKicker;
    private Club currentUserClub;
    private Dictionary<int, SquadNumberSelectionButton> SquadButtons = new Dictionary<int, SquadNumberSelectionButton>();
    private Color defaultButtonColor;
    /// <summary>
    /// Stays -1 until the first change; after that it is the number shown as the previous one in
    /// the info line.
    /// </summary>
    private int previouseSquadNum = -1;

    private KickerDataView kickerSpecSheet;
    /// <summary>
    /// Set by a confirmed swap and reset by UpdateInfoText, so the swap label only reflects the
    /// latest change.
    /// </summary>
    private bool swappedNumbers;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
    }

    /// <summary>
    /// Manager is filled in only if nothing assigned it before Start.
    /// </summary>
    void Start()
    {
        if (Manager == null)
        {
            Manager = GUIManager.Instance.PopUpMgr;
        }
    }

    public void InitializePopUp(Kicker kicker)
    {
        currentUserClub = kicker.CurrentClub;
        currentKicker = kicker;

        QuestionText.text = SettingsService.GetLocalizedPhrase("SquadNumberQuestion").Replace("XXX", kicker.GetFullFormattedName(true));
        PortraitImage.enabled = false;
        PortraitGenerator.instance.CreatePortrait(currentKicker, PortraitImage.transform);

        kickerSpecSheet = null;
        // The close button is hidden, leaving Accept as the visible way to close.
        CloseBtn.gameObject.SetActive(false);

        AcceptButton.onClick.AddListener(delegate 
        {
            if (SquadButtons.Count > 0)
            {
                foreach (SquadNumberSelectionButton squadNumberSelectionButton in SquadButtons.Values)
                {
                    // Buttons are destroyed and the dictionary emptied before despawning, so a
                    // later InitializePopUp starts from an empty grid.
                    Destroy(squadNumberSelectionButton.gameObject);
                }

                SquadButtons.Clear();
            }

            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });
        SpawnButtons();
        UpdateButtons();
    }

    /// <summary>
    /// The spec sheet is assigned after the base setup. The handlers read kickerSpecSheet when
    /// clicked, so they still refresh it.
    /// </summary>
    public void InitializePopUp(Kicker kicker, KickerDataView specSheet)
    {
        InitializePopUp(kicker);
        kickerSpecSheet = specSheet;
    }

    private void SpawnButtons()
    {
        // Numbers run from 1 to 99 inclusive, giving SquadButtons.Count of 99.
        for (int i = 1; i < 100; i++)
        {
            var go = Instantiate(SquadNumberBtn, ButtonGrid);
            SquadNumberSelectionButton squadNumBtn = go.GetComponent<SquadNumberSelectionButton>();
            squadNumBtn.Init(i);
            SetupButton(squadNumBtn);

            SquadButtons.Add(squadNumBtn.AssignedNumber, squadNumBtn);
        }
    }

    private void SetupButton(SquadNumberSelectionButton button)
    {
        button.NumberButton.onClick.AddListener(
            delegate
            {
                // Clicking the kicker's own number does nothing.
                if (currentKicker.SquadNumber != button.AssignedNumber)
                {
                    if (currentUserClub.SquadNumbers.IsSquadNumberTaken(button.AssignedNumber))
                    {
                        ShowWarningPopup(button.AssignedNumber);
                    }
                    else
                    {
                        // On direct changes the previous number is recorded only once. A kicker
                        // with 7 who picks free 23 and then free 30 shows previous 7 and new 30.
                        previouseSquadNum = previouseSquadNum == -1 ? currentKicker.SquadNumber : previouseSquadNum;

                        currentUserClub.SquadNumbers.CheckAndSwapKickerNumber(currentKicker, button.AssignedNumber);
                        UpdateButtons();
                    }

                    if (kickerSpecSheet != null)
                    {
                        kickerSpecSheet.UpdateKickerNameAndSquadNumberDisplay(currentKicker);
                    }
                }
            }
        );
    }

    private void UpdateButtons()
    {       
        // All buttons are cleared first, then filled from the club's kickers. Each kicker's
        // SquadNumber must be a key from 1 to 99, or the lookup throws.
        foreach (KeyValuePair<int, SquadNumberSelectionButton> pair in SquadButtons)
        {
            pair.Value.AssignKicker(null, currentKicker);
        }

        foreach (Kicker kicker in currentUserClub.Kickers)
        {
            SquadButtons[kicker.SquadNumber].AssignKicker(kicker, currentKicker);
        }

        // A kicker counts as a goalkeeper by either the old or the new position field.
        if (currentKicker.Position == Kicker.Positions.Goalkeeper ||
            currentKicker.newPosition == Kicker.NewPositions.GK)
        {
            HandleButtonInteractivityForGK();
        }
        else
        {
            HandleButtonInteractivityForKickers();
        }

        UpdateInfoText();
    }

    private void UpdateInfoText()
    {
        // After a change the line shows the previous number and the current one, labeled either as
        // a swap or as new; before any change it shows only the current number.
        if (previouseSquadNum >= 0)
        {
            InfoText.text = string.Format("{0}: {1} / {2}: {3}", SettingsService.GetLocalizedWord("Previous2"), previouseSquadNum,
                swappedNumbers ? SettingsService.GetLocalizedWord("SwapWith") : SettingsService.GetLocalizedWord("New"), currentKicker.SquadNumber);
        }
        else
        {
            InfoText.text = string.Format("{0}: {1}", SettingsService.GetLocalizedWord("Current"), currentKicker.SquadNumber);
        }

        swappedNumbers = false;
    }

    /// <summary>
    /// Buttons 41 to 98 become pressable only when the club's query about its first forty numbers
    /// returns true.
    /// </summary>
    private void CheckFirstFourtyTaken()
    {
        bool firstFourtUnused = currentUserClub.SquadNumbers.AreFirstFourtyNumbersTaken();

        for (int i = 41; i < 99; i++)
        {
            SquadButtons[i].SetInteractable(firstFourtUnused);
        }
    }

    private void HandleButtonInteractivityForGK()
    {
        if (SquadButtons[1].AssignedKicker == null)//fÜr die Ersatz goalies die GK Nummer 
        {
            SquadButtons[1].SetInteractable(true);
        }

        // Numbers 2 to 10 are never opened to goalkeepers here; number 1 is enabled only when
        // nobody holds it.
        for (int i = 2; i < 11; i++)
        {
            SquadButtons[i].SetInteractable(false);
        }

        // A goalkeeper wearing 1 may only swap with other goalkeepers from 11 up, and free numbers
        // keep their current state. Any other goalkeeper gets every number from 11 to 99 except
        // its own.
        if (currentKicker.SquadNumber == 1)
        {
            for (int i = 11; i <= SquadButtons.Count; i++)
            {
                SquadButtons[i].SetInteractable(SquadButtons[i].AssignedKicker != null ? SquadButtons[i].AssignedKicker.Position == Kicker.Positions.Goalkeeper : SquadButtons[i].Interactable);
            }
        }
        else
        {
            for (int i = 11; i <= SquadButtons.Count; i++)
            {
                if (i != currentKicker.SquadNumber)
                {
                    SquadButtons[i].SetInteractable(true);
                }
            }
        }
    }

    private void HandleButtonInteractivityForKickers()
    {
        // A kicker holding a number below 12 may take a taken number of 12 or more only if that
        // number's holder is not a goalkeeper.
        if (currentKicker.SquadNumber < 12)
        {
            foreach (KeyValuePair<int, SquadNumberSelectionButton> pair in SquadButtons)
            {
                if (pair.Key >= 12 && currentUserClub.SquadNumbers.IsSquadNumberTaken(pair.Value.AssignedNumber))
                {
                    pair.Value.SetInteractable(pair.Value.AssignedKicker.Position != Kicker.Positions.Goalkeeper);
                }
            }
        }

        // Number 1 is locked for every non-goalkeeper.
        SquadButtons[1].SetInteractable(false);
    }

    private void ShowWarningPopup(int squadNumber)
    {
        GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedText("KickerDataPopUp_SquadNumberSwap_WarningTitle", LocalizationManager.Category.Phrases) + "!",
                                                                SettingsService.GetLocalizedText("KickerDataPopUp_SquadNumberSwap_WarningMeesage", LocalizationManager.Category.Phrases) + "?\n\n" + currentKicker.GetFullFormattedName() + " | " + currentKicker.SquadNumber + "\n" + SettingsService.GetLocalizedWord("With") + "\n" + currentUserClub.SquadNumbers.GetKickerBySquadNumber(squadNumber).GetFullFormattedName() + " | " + squadNumber + "?",

                                                                delegate
                                                                {
                                                                    // A confirmed swap records the number held right
                                                                    // before it, unlike the direct path, which keeps the
                                                                    // first one recorded.
                                                                    previouseSquadNum = currentKicker.SquadNumber;

                                                                    currentUserClub.SquadNumbers.CheckAndSwapKickerNumber(currentKicker, squadNumber);
                                                                    swappedNumbers = true;
                                                                    UpdateButtons();

                                                                    if (kickerSpecSheet != null)
                                                                    {
                                                                        kickerSpecSheet.UpdateKickerNameAndSquadNumberDisplay(currentKicker);
                                                                    }
                                                                },
                                                                delegate    // CANCEL
                                                                {
                                                                },
                                                                PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
    }
}
