/*
 * Shows a detail sheet for one youth player. From it the user can assign or remove academy and
 * mentoring seats, offer a preliminary U23 contract, or start a licence-player negotiation. Init
 * fills the header, data and button listeners. Each seat or contract action opens a confirmation
 * through the pop-up manager; on accept it changes youth manager state, refreshes the owning table
 * row and clears isUpdated. Update then redraws the seat and contract indicators once per change.
 * Close refreshes the youth table for the player's squad before despawning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;
using DorlaRen.Math;
public class YouthDataSheetPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    #region Serialized Variables

    [Header("General")]
    [SerializeField] private Button CloseButton;
    [SerializeField] private Button LicenseButton;

    [Header("Header")]
    [SerializeField] private GradientBoxWithDropdown HeaderBox;
    [SerializeField] private Image FlagImage;

    [Header("Details")]
    [SerializeField] private TextMeshProUGUI MainPositionText;
    [Space]
    [SerializeField] private TextMeshProUGUI SidePositionText;
    [Space]
    [SerializeField] private TextMeshProUGUI StrengthText;
    [Space]
    [SerializeField] private CellComponentTalent Talent;
    [Space]
    [SerializeField] private TextMeshProUGUI TendencyText;
    [SerializeField] private Slider TendencySlider;
    [Space]
    [SerializeField] private Transform AttributesContainer;
    [SerializeField] private GameObject AttributeTemplate;
    [Space]
    [SerializeField] private Transform SkillsContainer;
    [SerializeField] private GameObject SkillTemplate;

    [Header("Button Area")]
    [SerializeField] private GameObject AS_PositiveIcon;
    [SerializeField] private GameObject AS_NegativeIcon;
    [SerializeField] private TextMeshProUGUI AcademySeatTitle;
    [SerializeField] private Button AcademyAssignSeatButton;
    [SerializeField] private Button AcademyRemoveSeatButton;

    [Space]
    [SerializeField] private GameObject MS_PositiveIcon;
    [SerializeField] private GameObject MS_NegativeIcon;
    [SerializeField] private TextMeshProUGUI MentoringSeatTitle;
    [SerializeField] private Button MentoringAssignSeatButton;
    [SerializeField] private Button MentoringRemoveSeatButton;

    [Space]
    [SerializeField] private GameObject C_PositiveIcon;
    [SerializeField] private GameObject C_NegativeIcon;
    [SerializeField] private TextMeshProUGUI ContractTitle;
    [SerializeField] private TextMeshProUGUI ContractValueText;
    [SerializeField] private Button ContractButton;
    [SerializeField] private TextMeshProUGUI ContractButtonText;
    #endregion

    #region Private Variables

    private Kicker kicker;
    private YouthKickerManager youthManager;
    /// <summary>
    /// Must be set before any seat or contract action is accepted, since those callbacks call
    /// UpdateYKSeats on it.
    /// </summary>
    public YouthSquadTableRow owningRow = null;

    private CalendarManager calendar;

    [SerializeField] private Image KickerPortrait;

    /// <summary>
    /// Dirty flag: false means the button area is redrawn on the next frame. UpdateSeatDisplay sets
    /// it to true, and every accepted action sets it back to false.
    /// </summary>
    private bool isUpdated = false;

    private Club userClub;

    /// <summary>
    /// Cached so the same delegate instance can be removed from onDespawnPopUp later.
    /// </summary>
    private UnityAction despawnListener;

    private List<SkillIcon> attributeIcons = new List<SkillIcon>();
    private List<SkillIcon> skillIcons = new List<SkillIcon>();

    private enum DataTypes { AcademySeat, MentoringSeat, Contract }
    private enum ConfirmationType { AcademyAccept, AcademyRemove, AcademyFull, MentorAccept, MentorRemove, MentorFull }

    #endregion

    #region IPopUp

    public PopUpManager Manager { get => GUIManager.Instance.PopUpMgr; set { } }
    public void InitializeGUI() { }
    #endregion

    #region Unity Methods

    void Start()
    {
        calendar = GameManager.Instance.Calendar;
        // GetKickerSubText also assigns youthManager during Init, so header setup does not depend
        // on Start having run first.
        youthManager = GameManager.Instance.GetClubOfCurrentUser().GetYouthKickerManager();
        CloseButton.onClick.AddListener(() => {
            // Refreshes only the table of the squad the player is found in; if no squad is found,
            // the popup just despawns.
            if (kicker.TryGetSquadType(out Club.SquadType foundSquadType))
            {
                youthManager.YouthKickerTable.UpdateKickerTable(foundSquadType);
            }
            Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
        });
    }

    void Update()
    {
        // The redraw runs once per change because UpdateSeatDisplay sets isUpdated, and nothing
        // happens before Init supplies a kicker.
        if (kicker != null && !isUpdated) UpdateSeatDisplay();
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Order matters: SetupButtons reads kicker through HandleLicenseButtonInteractivity, so kicker
    /// is assigned first.
    /// </summary>
    public void Init(Kicker k, Club userClub)
    {
        kicker = k;
        this.userClub = userClub;
        SetupHeader(kicker);
        SetupData(kicker);
        SetupButtons(kicker);
    }

    #endregion

    #region Setups

    void SetupHeader(Kicker k)
    {
        // The header shows the full name and the age/youth-group sub text, with an empty dropdown
        // list.
        HeaderBox.Init(0, GradientBoxWithDropdown.BoxStates.Assigned,
            GradientBoxWithDropdown.KickerPositionToGradient(k.Position),
            null,
            k.FirstName + " " + k.LastName,
            GetKickerSubText(k),
            new List<string>());
        FlagImage.overrideSprite = GameDesignData.Flags.GetFlag(k.NativeCountry.ID);
    }

    void SetupData(Kicker k)
    {
        MainPositionText.text = GetPositionString(k.newPosition);
        var sidePositions = k.GetSidePositions();
        // Shows "-" when both side positions are None. Otherwise it shows the first, plus ", " and
        // the second when the second is not None, e.g. "Word (Token), Word (Token)".
        SidePositionText.text = (sidePositions.Item1 == Kicker.NewPositions.None && sidePositions.Item2 == Kicker.NewPositions.None) ? "-" :
            GetPositionString(sidePositions.Item1) + (sidePositions.Item2 != Kicker.NewPositions.None ? ", " + GetPositionString(sidePositions.Item2) : "");
        StrengthText.text = kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        Talent.SetTalent(k.Talent, false);
        // YouthTraining is treated as a percentage: 45 gives the text "45%" and a slider value of
        // 0.45.
        TendencyText.text = k.YouthTraining.ToString() + "%";
        TendencySlider.value = k.YouthTraining / 100f;

        // One icon per trait, each with its localized tooltip, kept in attributeIcons.
        foreach (var trait in k.Traits)
        {
            var skillIcon = Instantiate(AttributeTemplate, AttributesContainer).GetComponent<SkillIcon>();
            skillIcon.InitStaffSkillIcon(trait.Icon);
            skillIcon.SetTooltipText(trait.LocalizedToolTipString);
            attributeIcons.Add(skillIcon);
        }

        foreach (var skill in k.Skills.GetAllSkills())
        {
            // Only skills that count as a merit or a flaw get an icon; all others are skipped.
            if (k.HasMerit(skill.skillID) || k.HasFlaw(skill.skillID))
            {
                var skillIcon = Instantiate(SkillTemplate, SkillsContainer).GetComponent<SkillIcon>();
                skillIcon.InitKickerSkillIcon(skill.skillID, skill.LocalizedToolTipString);
                skillIcons.Add(skillIcon);
            }
        }
        // Templates are hidden after cloning so they stay out of the layout, while the clones keep
        // the state they had when copied.
        AttributeTemplate.SetActive(false);
        SkillTemplate.SetActive(false);
    }

    void SetupButtons(Kicker k)
    {
        // When the player is already scheduled for negotiation, the action buttons are disabled
        // and setup stops here, so none of the listeners below are attached.
        if (!HandleLicenseButtonInteractivity()) { return; }
        //Academy seat
        AcademyAssignSeatButton.onClick.RemoveAllListeners();
        // The seat buttons are cleared before adding, so a repeated Init leaves one listener per
        // seat button.
        AcademyAssignSeatButton.onClick.AddListener(AddKickerToAcademy);

        AcademyRemoveSeatButton.onClick.RemoveAllListeners();
        AcademyRemoveSeatButton.onClick.AddListener(RemoveKickerFromAcademy);

        //Mentoring seat
        MentoringAssignSeatButton.onClick.RemoveAllListeners();
        MentoringAssignSeatButton.onClick.AddListener(AddKickerToMentoring);

        MentoringRemoveSeatButton.onClick.RemoveAllListeners();
        MentoringRemoveSeatButton.onClick.AddListener(RemoveKickerFromMentoring);

        // Pre contract
        if (k.Age < 16) { ContractButton.interactable = false; }
        // The contract button is disabled under age 16 but still receives its listener.
        ContractButton.onClick.AddListener(OfferU23Contract);

        // Kicker Contract
        if (k.Age < 17) { LicenseButton.interactable = false; }
        // Under 17 the label offers a pre-contract; from 17 on it offers a full U23 contract.
        ContractButtonText.text = SettingsService.GetLocalizedWord(k.Age < 17 ?
                                                    "Youth_OfferU23PreContract" : "Youth_OfferU23Contract");
        LicenseButton.onClick.AddListener(OfferLicenceplayerContract);

        // This final assignment decides the licence button. It is enabled only for players older
        // than 17 while the user's club is below the maximum kicker count, overriding the earlier
        // age check and the scheduled-state value.
        LicenseButton.interactable =
             k.Age > 17 &&
            GameManager.Instance.GetClubOfCurrentUser().Kickers.Count < GameDesignData.NewNegotiationConfigs.MaxKickerCount;
    }
    #endregion
    #region Logic

    #region Button Behaviour
    #region Academy
    void AddKickerToAcademy()
    {
        // Check amount of Youth
        if (youthManager.IsAcademyFull())
        {
            // A full academy only shows an info window; no action is passed, so nothing changes.
            ShowConfirmationPopUp(ConfirmationType.AcademyFull, null, null);
            return;
        }

        // Positive Action
        ShowConfirmationPopUp(ConfirmationType.AcademyAccept, () =>
        {
            // Runs only on accept: seats the player, refreshes the owning row and marks the sheet
            // for redraw.
            youthManager.AddToAcademy(kicker);
            owningRow.UpdateYKSeats();
            isUpdated = false;
        }, null);
    }

    void RemoveKickerFromAcademy()
    {
        ShowConfirmationPopUp(ConfirmationType.AcademyRemove, () =>
        {
            // Accept-only removal, followed by the same row refresh and redraw flag as seating.
            youthManager.RemoveFromAcademy(kicker);
            owningRow.UpdateYKSeats();
            isUpdated = false;
        }, null);
    }
    #endregion
    #region Mentoring
    void AddKickerToMentoring()
    {
        // Same pattern as the academy: when mentoring is full only an info window appears,
        // otherwise a decision window whose accept callback changes the seat and flags a redraw.
        if (youthManager.IsMentoringFull())
        {
            ShowConfirmationPopUp(ConfirmationType.MentorFull, null, null);
            return;
        }

        ShowConfirmationPopUp(ConfirmationType.MentorAccept, () => { youthManager.AddToMentoring(kicker); owningRow.UpdateYKSeats(); isUpdated = false; }, null);
    }

    void RemoveKickerFromMentoring()
    {
        ShowConfirmationPopUp(ConfirmationType.MentorRemove, () => { youthManager.RemoveFromMentoring(kicker); owningRow.UpdateYKSeats(); isUpdated = false; }, null);
    }
    #endregion
    #region Contract
    void OfferU23Contract()
    {
        // The salary is computed once when the offer is shown, and the same value goes into the
        // confirmation text and the contract.
        var salary = CalculatePrelimContract();

        ShowConfirmationPopUp_Contract(salary, () =>
        {
            // Counts years up to age 20, e.g. a 16-year-old gets 4.
            var yearsUntilProAge = 20 - kicker.Age;
            // Duration in months: remaining season days in 30-day months plus 12 per year until
            // 20, e.g. 90 days left at age 16 gives 3 + 48 = 51.
            var futureDur = calendar.GetDaysLeftUntilSeasonEnd() / 30 + yearsUntilProAge * 12;
            KickerContract newContract = KickerContract.MakeKickerContract(
                userClub,
                futureDur,
                salary,
                calendar.GetCurrentDate(),
                Kicker.TransferOption.None,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero,
                false,
                false,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero);
            // Marks the contract as amateur; all fee and bonus amounts are zero and the start is
            // the current date.
            newContract.IsAmateur = true;

            var endDate = GameManager.Instance.Calendar.GetCurrentDate().AddDays(calendar.GetDaysLeftUntilSeasonEnd());
            CalDate contractStartDate = new CalDate(endDate, EventDefinitions.Season.None);
            CalDate proContractExpirationDate = new CalDate(contractStartDate.AddYears(yearsUntilProAge), EventDefinitions.Season.None);

            // From 17 the player leaves the youth setup: old contracts expire and the player moves
            // to U23 with the new contract. Younger players stay and only get the contract added.
            if (kicker.Age >= 17)
            {
                kicker.ExpireAllContracts();
                youthManager.MoveYouthKickerToU23(kicker, newContract);
            }
            else
            {
                kicker.AddNewContractWithSO(newContract);
            }
            owningRow.UpdateYKSeats();
            isUpdated = false;
        }, null);
    }

    /// <summary>
    /// The multiplier is 1 + (age in months − 192) / 48, so it is 1 at exactly 16, grows by 0.25
    /// per year and is 1.25 at 17. Age uses only year and month. ask is the strength remapped from
    /// 0–100 to 0–13 and rounded. With Talent 3, ask 8 and multiplier 1.25 the result is 3 * 8 *
    /// 1200 * 1.25 = 36000.
    /// </summary>
    private decimal CalculatePrelimContract()
    {
        //youth multiplier
        decimal multiplier = decimal.One + (decimal)((calendar.GetCurrentYear() - kicker.BirthDate.GetYear()) * 12
            + calendar.GetCurrentMonth() - kicker.BirthDate.GetMonth() - 16 * 12) / (4 * 12);

        // negotiation bonus multiplier
        int ask = Mathf.RoundToInt(MathExtension.RemapRange(kicker.Strength, 0.0f,
                100.0f, 0.0f,  13.0f));

        // formula
        decimal askingBase = (kicker.Talent * ask * 1200) * multiplier;

        return askingBase;
    }

    void OfferLicenceplayerContract()
    {
        // Only when CanPerformAction passes is the player flagged for conversion and the
        // negotiation opened; otherwise a warning window is shown.
        if (CanPerformAction(kicker))
        {
            kicker.Transfer = Kicker.TransferOption.ConvertToLicenseKicker;
            KickerProfessionalAction(kicker);
        }
        else
        {
            // Warning - Can't buy Kicker because U23 squad is full
            ShowAmateurWarningPopup(kicker);
        }
    }

    /// <summary>
    /// Uses the player's club, or the user's club if there is none, and counts U23 players not
    /// currently being bought. The result is true only when that count exceeds 18, e.g. 20 players
    /// with 1 being bought gives 19 and true. No club gives false.
    /// </summary>
    bool CanPerformAction(Kicker kicker)
    {
        Club currentU23Club = kicker.CurrentClub ?? GameManager.Instance.GetClubOfCurrentUser();
        if (currentU23Club == null)
        {
            return false;
        }
        int currentActiveU23Bidding = currentU23Club.U23Kickers.Count(x => x.currentlyBuying);
        return currentU23Club.U23Kickers.Count - currentActiveU23Bidding > 18;
    }

    // Open Negotiation interface in Kicker Profession
    void KickerProfessionalAction(Kicker kicker)
    {
        GameManager.Instance.NegotiationMgr.ShowNegotiationScheduler(kicker);
        // Created once and reused so the same delegate can be removed later. After a pop-up
        // despawns it re-checks the scheduled state and unregisters itself.
        if (despawnListener == null) despawnListener = () => { HandleLicenseButtonInteractivity(); };
        Manager.onDespawnPopUp.AddListener(despawnListener);
    }

    bool HandleLicenseButtonInteractivity(bool removeListener = true)
    {
        // A player already scheduled for negotiation gets all four action buttons disabled;
        // otherwise all four are enabled.
        bool state = !GameManager.Instance.NegotiationMgr.CheckIfKickerIsAlreadyScheduled(kicker.ID);
        LicenseButton.interactable = state;
        AcademyAssignSeatButton.interactable = state;
        MentoringAssignSeatButton.interactable = state;
        ContractButton.interactable = state;
        // With the default argument an existing despawn listener is always removed, so it runs at
        // most once per registration.
        if (removeListener && despawnListener != null)
        {
            Manager.onDespawnPopUp.RemoveListener(despawnListener);
        }
        return state;
    }

    void ShowAmateurWarningPopup(Kicker k)
    {
        Func<string, string> wGet = SettingsService.GetLocalizedWord;
        Func<string, string> pGet = SettingsService.GetLocalizedPhrase;

        string title = wGet("Warning") + "!";
        string body = pGet("NoOffersPossibleU23");
        string accept = wGet("Okay");
        string cancel = pGet("NoThanks");
        Action acceptAction = () => { };
        Action cancelAction = () => { };

        // Both actions are empty, so either button only closes the warning.
        Manager.SpawnWarningWindowDecision(title, body, acceptAction, cancelAction, option: PopUpManager.DisplayOption.None);
    }
    #endregion
    #endregion

    #region Misc Logic
    void UpdateSeatDisplay()
    {
        // Academy Seat
        var seatedInAcademy = youthManager.IsAssignedToAcademySeat(kicker);

        // Assign and remove are toggled through their parent objects, and exactly one of each pair
        // is visible.
        AcademyAssignSeatButton.transform.parent.gameObject.SetActive(!seatedInAcademy);
        AcademyRemoveSeatButton.transform.parent.gameObject.SetActive(seatedInAcademy);

        AcademySeatTitle.text = GetSeatText(DataTypes.AcademySeat, seatedInAcademy);
        SetIcon(DataTypes.AcademySeat, seatedInAcademy);

        // Mentoring Seat
        var seatedInMentoring = youthManager.IsAssignedToMentoringSeat(kicker);

        MentoringAssignSeatButton.transform.parent.gameObject.SetActive(!seatedInMentoring);
        MentoringRemoveSeatButton.transform.parent.gameObject.SetActive(seatedInMentoring);

        MentoringSeatTitle.text = GetSeatText(DataTypes.MentoringSeat, seatedInMentoring);
        SetIcon(DataTypes.MentoringSeat, seatedInMentoring);

        // Contract
        var hasContract = youthManager.HasPreliminaryContract(kicker);

        ContractButton.transform.parent.gameObject.SetActive(!hasContract);
        // With a preliminary contract, shows the current salary without cents followed by a
        // per-year token; otherwise the text is empty.
        ContractValueText.text = hasContract ? GUIUtilities.ConvertDecimalToStringNoCents(kicker.GetCurrentContract().Salary) + " " + SettingsService.GetLocalizedToken("PerAnno") : "";

        ContractTitle.text = GetSeatText(DataTypes.Contract, hasContract);
        SetIcon(DataTypes.Contract, hasContract);

        // Stops Update from redrawing until an accepted action clears the flag again.
        isUpdated = true;
    }
    void SetIcon(DataTypes type, bool positive)
    {
        // Each type toggles its own icon pair, so exactly one of positive and negative is active.
        switch (type)
        {
            case DataTypes.AcademySeat:
                AS_PositiveIcon.SetActive(positive);
                AS_NegativeIcon.SetActive(!positive);
                break;
            case DataTypes.MentoringSeat:
                MS_PositiveIcon.SetActive(positive);
                MS_NegativeIcon.SetActive(!positive);
                break;
            case DataTypes.Contract:
                C_PositiveIcon.SetActive(positive);
                C_NegativeIcon.SetActive(!positive);
                break;
            default: break;
        }
    }

    string GetSeatText(DataTypes type, bool assigned)
    {
        switch (type)
        {
            case DataTypes.AcademySeat:
                return SettingsService.GetLocalizedText(!assigned ?
                                                            "Youth_IsNotInAcademy" : "Youth_IsInAcademy",
                                                            LocalizationManager.Category.Phrases);
            case DataTypes.MentoringSeat:
                return SettingsService.GetLocalizedText(!assigned ?
                                                            "Youth_IsNotInMentoring" : "Youth_IsInMentoring",
                                                            LocalizationManager.Category.Phrases);
            case DataTypes.Contract:
                // Contract wording depends on age: under 17 it uses the pre-contract phrases,
                // otherwise the contract phrases.
                if (kicker.Age < 17)
                {
                    return SettingsService.GetLocalizedText(!assigned ?
                                                            "Youth_HasNoFuturePreContract" : "Youth_HasFuturePreContract",
                                                            LocalizationManager.Category.Phrases);
                }
                else
                {
                    return SettingsService.GetLocalizedText(!assigned ?
                                                            "Youth_HasNoFutureContract" : "Youth_HasFutureContract",
                                                            LocalizationManager.Category.Phrases);
                }

            default: return "";
        }
    }

    string GetPositionString(Kicker.NewPositions pos)
    {
        // Combines the localized word and the localized token of the same key as "Word (Token)".
        return SettingsService.GetLocalizedWord(pos.GetLocalizationKey()) + " ("
                                     + SettingsService.GetLocalizedToken(pos.GetLocalizationKey()) + ")";
    }

    string GetKickerAbbreviatedFirstName(Kicker k)
    {
        if (string.IsNullOrEmpty(k.FirstName))
            Debug.LogException(new Exception(this + " Kicker does not have a First Name?!"));

        // Builds the first character of the first name, ". " and the last name; a missing first
        // name is logged first.
        return k.FirstName.ToCharArray()[0].ToString() + ". " + k.LastName;
    }

    string GetKickerSubText(Kicker k)
    {
        // Re-reads the youth manager so SetupHeader does not depend on Start. The text is the age,
        // the localized "Years", a separator and the result of InWhichYouthIsTheKicker.
        youthManager = GameManager.Instance.GetClubOfCurrentUser().GetYouthKickerManager();
        return k.Age.ToString() + " " + SettingsService.GetLocalizedWord("Years") + " | "
              + youthManager.InWhichYouthIsTheKicker(k);
    }
    #endregion
    #endregion
    #region Popups

    void ShowConfirmationPopUp(ConfirmationType type, Action acceptAction, Action cancelAction)
    {
        string title, mainText, enabledButtonText;
        Func<string, string> wGet = SettingsService.GetLocalizedWord;
        Func<string, string> pGet = SettingsService.GetLocalizedPhrase;
        string cancelText;
        switch (type)
        {
            case ConfirmationType.AcademyAccept:
                title = wGet("Youth_AcademyAcceptConfirm");
                // "XXX" in the localized phrase is replaced by the player's formatted name.
                mainText = pGet("Youth_AcademyAcceptConfirm_MainText").Replace("XXX", kicker.GetFullFormattedName());
                enabledButtonText = wGet("Definitely");
                cancelText = wGet("NoWay");
                break;
            case ConfirmationType.AcademyRemove:
                title = wGet("Youth_AcademyRemoveConfirm");
                mainText = pGet("Youth_AcademyRemoveConfirm_MainText").Replace("XXX", kicker.GetFullFormattedName());
                enabledButtonText = wGet("Definitely");
                cancelText = wGet("NoWay");
                break;
            case ConfirmationType.AcademyFull:
                title = wGet("Youth_AcademyFullConfirm");
                mainText = pGet("Youth_AcademyFullConfirm_MainText");
                string subText = pGet("Youth_AcademyFullConfirm_SubText");
                enabledButtonText = wGet("Understood");
                // The full cases have no cancel text, which routes them to the info window below.
                cancelText = null;
                break;
            case ConfirmationType.MentorAccept:
                title = wGet("Youth_MentorAcceptConfirm");
                mainText = pGet("Youth_MentorAcceptConfirm_MainText").Replace("XXX", kicker.GetFullFormattedName());
                enabledButtonText = wGet("Definitely");
                cancelText = wGet("NoWay");
                break;
            case ConfirmationType.MentorRemove:
                title = wGet("Youth_MentorRemoveConfirm");
                mainText = pGet("Youth_MentorRemoveConfirm_MainText").Replace("XXX", kicker.GetFullFormattedName());
                enabledButtonText = wGet("Definitely");
                cancelText = wGet("NoWay");
                break;
            case ConfirmationType.MentorFull:
                title = wGet("Youth_MentorFullConfirm");
                // Joins the main and sub phrase with a blank line between them.
                mainText = pGet("Youth_MentorFullConfirm_MainText") + "\n\n" + pGet("Youth_MentorFullConfirm_SubText");
                enabledButtonText = wGet("Understood");
                cancelText = null;
                break;
            default:
                title = "";
                mainText = "";
                enabledButtonText = "";
                cancelText = "";
                break;
        }

        // A null or empty cancel text shows an info window, and neither action is passed to it.
        // Otherwise a decision window carries both actions.
        if (string.IsNullOrEmpty(cancelText))
        {
            Manager.SpawnWarningWindowInfo(title, mainText);
        }
        else
        {
            Manager.SpawnWarningWindowDecision(title, mainText, acceptAction, cancelAction);
        }
    }

    void ShowConfirmationPopUp_Contract(decimal yearlySalary, Action acceptAction, Action cancelAction)
    {
        // The title differs under 17. The main text fills XXX with the name and YYY with the
        // salary without cents, then appends the sub phrase after a blank line.
        string title = SettingsService.GetLocalizedWord(kicker.Age < 17 ?
                                            "Youth_U23Pre17Confirm" : "Youth_U23Confirm");
        string mainText = SettingsService.GetLocalizedPhrase("Youth_U23Confirm_MainText").Replace("XXX", kicker.GetFullFormattedName());
        mainText = mainText.Replace("YYY", GUIUtilities.ConvertDecimalToStringNoCents(yearlySalary)) + "\n\n"
                    + SettingsService.GetLocalizedPhrase("Youth_U23Confirm_SubText");

        string enabledButtonText = SettingsService.GetLocalizedWord("Definitely");
        string cancelText = SettingsService.GetLocalizedWord("NoWay");

        var buttonEnabledAction = new Tuple<string, Action>(enabledButtonText, acceptAction);
        var buttonDisabledAction = new Tuple<string, Action>(cancelText, cancelAction);

        var buttonsList = new List<Tuple<string, Action>> { buttonEnabledAction, buttonDisabledAction };

        // Spawns the decision window with the given accept and cancel actions and display option
        // None.
        Manager.SpawnWarningWindowDecision(title, mainText, acceptAction, cancelAction, option: PopUpManager.DisplayOption.None);
    }
    #endregion
}
