/*
 * Drives the user's youth academy screen. It fills the academy and mentoring seat boxes with youth
 * kickers, shows the building stage, the seat counts and the monthly budget slider, and shows the
 * youth trainer with the training-focus and formation dropdowns. Start reads the current user and
 * youth manager first. SetupBoxes must run before SetupYouthArea, because the seat trackers count
 * the boxes that are already in the Assigned state. Slider moves reach the youth manager through
 * onBudgetSliderValueChange, while seat dropdown edits write the training position or mentor
 * straight to the kicker. Update refreshes the trainer label, name and skill stars every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using UnityEngine.Events;
using System;
using Enums.Tactics;
using Utils;

public class CWYouthAcademyView: MonoBehaviour
{
    [HeaderAttribute("Youth Area")]
    [SerializeField] private Button BuildingConfigButton;
    [SerializeField] private TextMeshProUGUI BuildingNameText;
    /// <summary>
    /// SetStars turns these on in list order, showing the first N, where N is the academy
    /// building's current stage.
    /// </summary>
    [SerializeField] private List<GameObject> StageStars;
    [Space]
    [SerializeField] private TextMeshProUGUI AvailableAcademySeatsText;
    [SerializeField] private TextMeshProUGUI FilledAcademySeatsText;
    [SerializeField] private TextMeshProUGUI AvailableMentoringSeatsText;
    [SerializeField] private TextMeshProUGUI FilledMentoringSeatsText;
    [SerializeField] private Slider MonthlyBudgetSlider;
    [SerializeField] private TextMeshProUGUI MonthlyBudgetSliderLabel;

    [HeaderAttribute("Academy and Mentoring Seats")]
    [SerializeField] private List<GradientBoxWithDropdown> AcademySeatBoxes = new List<GradientBoxWithDropdown>();
    [SerializeField] private List<GradientBoxWithDropdown> MentoringSeatBoxes = new List<GradientBoxWithDropdown>();

    [HeaderAttribute("Youth Trainer")]
    [SerializeField] private Button StaffDataSheet;
    [SerializeField] private TextMeshProUGUI StaffDataSheetButtonText;
    [SerializeField] private TextMeshProUGUI TrainerNameText;
    [SerializeField] private List<GameObject> SkillStars;
    [Space]
    [SerializeField] private TMP_Dropdown YouthTrainingFocus;
    [SerializeField] private TMP_Dropdown PreferredFormation;

    [HideInInspector] public UnityEvent<int, Kicker, Kicker.NewPositions> onAcademySeatChange = new UnityEvent<int, Kicker, Kicker.NewPositions>();
    [HideInInspector] public UnityEvent<int, Kicker, Kicker> onMentoringSeatChange = new UnityEvent<int, Kicker, Kicker>();
    /// <summary>
    /// Carries the raw slider step (0 to 20) and the budget that SliderValueToBudget maps it to.
    /// </summary>
    [HideInInspector] public UnityEvent<float, decimal> onBudgetSliderValueChange = new UnityEvent<float, decimal>();
    [HideInInspector] public UnityEvent<Enums.Tactics.PlayStyle.ID> onTrainingFocusChange = new UnityEvent<Enums.Tactics.PlayStyle.ID>();
    [HideInInspector] public UnityEvent<int> onPreferredFormationChange = new UnityEvent<int>();

    /// <summary>
    /// Resolved again on each read, so it follows the current user's club.
    /// </summary>
    private StadiumSpace.Stadium UserStadium => GameManager.Instance.GetClubOfCurrentUser().Stadium;
    /// <summary>
    /// The order of this list sets the order of the options in PreferredFormation, because
    /// GetFormationNames walks it style by style.
    /// </summary>
    private readonly List<Enums.Tactics.PlayStyle.ID> allStyles = new List<Enums.Tactics.PlayStyle.ID>
    {
        Enums.Tactics.PlayStyle.ID.LongBalls, Enums.Tactics.PlayStyle.ID.CounterPressing, Enums.Tactics.PlayStyle.ID.TikiTaka, Enums.Tactics.PlayStyle.ID.Counter, Enums.Tactics.PlayStyle.ID.WingPlay,
        Enums.Tactics.PlayStyle.ID.BallPossession,Enums.Tactics.PlayStyle.ID.Block
    };
    /// <summary>
    /// Kept parallel to the PreferredFormation options, so option i stands for formationIDs[i].
    /// GetFormationNames rebuilds it, and SetFormation reads from it.
    /// </summary>
    private List<FormationID> formationIDs = new List<FormationID>();
    private User _curUser;
    private YouthKickerManager youthManager;
    private Enums.Tactics.PlayStyle.ID previouslySelectedStyle;

    /// <summary>
    /// Chooses which options a seat box offers and what its dropdown change writes in InitBox.
    /// </summary>
    public enum BoxTypes { AcademySeat, MentoringSeat }

    void Start()
    {
        // The user and youth manager are cached first because every setup step below reads them.
        _curUser = GameManager.Instance.GetCurrentUser();
        youthManager = _curUser.currentClub.GetYouthKickerManager();

        SetupBoxes();
        SetupYouthArea();
        SetupYouthTraining();

        onAcademySeatChange.AddListener((boxID, kicker, trainedPosition) =>
        {
        });
        onMentoringSeatChange.AddListener((boxID, kicker, mentorKicker) =>
        {
            Debug.LogException(new NotImplementedException($"{this}: Changing 'Mentor' currently does nothing. Only UI is handled. || Kicker: {kicker.GetFullFormattedName(true)} | Mentor: {mentorKicker.GetFullFormattedName(true)}"));
        });
        onBudgetSliderValueChange.AddListener((sliderValue, sliderValueAsBudget) =>
        {
            // Both the budget amount and the slider step are stored. The int cast drops no value,
            // since SliderValueToBudget returns whole amounts well inside the int range.
            youthManager.youthBudget = (int)sliderValueAsBudget;
            youthManager.youthBudgetValue = (int)sliderValue;
            GameManager.Instance.GetClubOfCurrentUser().GetYouthKickerManager().UpdateYouthBudget();
        });
        onTrainingFocusChange.AddListener(playstyleID =>
        {
            Debug.LogException(new NotImplementedException($"{this}: Changing 'Training Focus' currently does nothing. Only UI is handled. || Dropdown Value: {(int)playstyleID} | Selected Style: {playstyleID}"));
        });
        onPreferredFormationChange.AddListener(dropdownValue =>
        {
            Debug.LogException(new NotImplementedException($"{this}: Changing 'Preferred Formation' currently does nothing. Only UI is handled. || Dropdown Value: {dropdownValue}"));
        });
    }

    void Update()
    {
        UpdateYouthTrainerData();
    }

    private void SetupBoxes()
    {
        // Set up Academy Seat Boxes
        List<Kicker> seatKickers = youthManager.GetYouthInAcademy();
        foreach (var seat in AcademySeatBoxes)
        {
            // With IndexOf, a box listed twice would get the id of its first entry.
            int id = AcademySeatBoxes.IndexOf(seat);
            // Seats below the stadium's seat count are usable. With a count of 3, boxes 0 to 2 are
            // active and the rest become Inactive.
            bool available = id < GameManager.Instance.GetClubOfCurrentUser().Stadium.GetYouthAcademySeatCount();
            Kicker k = null;
            int ddIndex = -1;

            // Boxes past the end of the youth list get no kicker and are shown empty.
            if (id < seatKickers.Count)
            {
                k = seatKickers[id];
                // A set training position takes priority over the kicker's newPosition. Either
                // enum value is shifted down by 2 to get the dropdown index, so a value of 3 opens
                // at index 1.
                if (seatKickers[id].trainingPosition != Kicker.NewPositions.None)
                {
                    ddIndex = (int)seatKickers[id].trainingPosition - 2;
                }
                else
                {
                    ddIndex = (int)seatKickers[id].newPosition - 2;
                }
            }

            InitBox(seat, id, k, available, BoxTypes.AcademySeat, ddIndex);
        }

        // Set up Mentoring Seat Boxes
        List<Kicker> mentoringKickers = youthManager.GetYouthInMentoring();
        foreach (var seat in MentoringSeatBoxes)
        {
            int id = MentoringSeatBoxes.IndexOf(seat);
            // Passing true asks the stadium for the mentoring seat count rather than the academy
            // count.
            bool available = id < GameManager.Instance.GetClubOfCurrentUser().Stadium.GetYouthAcademySeatCount(true);
            Kicker k = null;
            // Left at -1, so InitBox works out the mentor selection itself.
            int ddIndex = -1;

            if (id < mentoringKickers.Count)
            {
                k = mentoringKickers[id];
            }

            InitBox(seat, id, k, available, BoxTypes.MentoringSeat, ddIndex);
        }
    }

    private void SetupYouthArea()
    {
        // Button
        BuildingConfigButton.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.BuildingConfiguratorPopUp).GetComponent<StadiumConfigurationGUI>().SetUpBuildingPopUp(GameManager.Instance.StadiumMgr.UserStadium.Buildings[StadiumSpace.Stadium.BuildingID.YouthAcademy]);
        });

        // Building Name
        BuildingNameText.text = UserStadium.GetCurrentYouthAcademyStage().LocalizedName;

        // Stars
        SetStars(StageStars, UserStadium.Buildings[StadiumSpace.Stadium.BuildingID.YouthAcademy].CurrentStage);

        // Seats Trackers
        int seatsCount = UserStadium.GetYouthAcademySeatCount();
        // Counts boxes in the Assigned state, which InitBox gives only to active seats that hold a
        // kicker.
        int occupiedSeats = 0;
        AcademySeatBoxes.ForEach(x => { if (x.BoxState == GradientBoxWithDropdown.BoxStates.Assigned) occupiedSeats++; });

        AvailableAcademySeatsText.text = seatsCount.ToString();
        FilledAcademySeatsText.text = occupiedSeats.ToString();

        seatsCount = UserStadium.GetYouthAcademySeatCount(true);
        occupiedSeats = 0;
        MentoringSeatBoxes.ForEach(x => { if (x.BoxState == GradientBoxWithDropdown.BoxStates.Assigned) occupiedSeats++; });

        AvailableMentoringSeatsText.text = seatsCount.ToString();
        FilledMentoringSeatsText.text = occupiedSeats.ToString();

        // Monthly Budget Slider
        MonthlyBudgetSlider.wholeNumbers = true;
        MonthlyBudgetSlider.maxValue = 20;
        MonthlyBudgetSlider.onValueChanged.AddListener(x =>
        {
            // The float is rounded before conversion, so the label and the event both use the same
            // whole step.
            MonthlyBudgetSliderLabel.text = GUIUtilities.ConvertDecimalToStringNoCents(SliderValueToBudget(Mathf.RoundToInt(x)));
            onBudgetSliderValueChange.Invoke(x, SliderValueToBudget(Mathf.RoundToInt(x)));
        });
        // Slider Value gets calculated from the current youth budget
        MonthlyBudgetSlider.SetValueWithoutNotify(BudgetToSliderValue(GameManager.Instance.GetClubOfCurrentUser().GetYouthKickerManager().youthBudget));

        // Initial Label Set based on Slider Value
        MonthlyBudgetSliderLabel.text = GUIUtilities.ConvertDecimalToStringNoCents(SliderValueToBudget(Mathf.RoundToInt(MonthlyBudgetSlider.value)));
    }

    private void SetupYouthTraining()
    {
        // Open Staff Contract
        StaffDataSheet.onClick.AddListener(delegate {
            // Without a youth trainer the button opens the candidate list; with one, it opens the
            // data sheet of the first youth trainer found.
            if (!GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.YouthTrainer))
            {
                GameManager.Instance.StaffMgr.ShowStaffCandidateListPopUp(StaffConfigs.StaffType.YouthTrainer, null);
            }
            else
            {
                GameManager.Instance.StaffMgr.ShowStaffDataSheet(GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer)[0], null);
            }
            
        });

        // Dropdowns
        YouthTrainingFocus.ClearOptions();
        Func<string, string> getLocWord = SettingsService.GetLocalizedWord;
        // SetYouthTraining casts the selected index straight to the YouthTrainingFocus enum, so
        // these four options must stay in that enum's order.
        List<string> LsDrdwnOptions = new List<string>()
        {
            getLocWord("YouthTrainingFocus_Balanced"),
            getLocWord("YouthTrainingFocus_PlayingStrength"),
            getLocWord("YouthTrainingFocus_CharacterTraining"),
            getLocWord("YouthTrainingFocus_IndividualSkills")
        };
        YouthTrainingFocus.AddOptions(LsDrdwnOptions);
        // Set before the listener is added, so restoring the saved focus does not call
        // SetYouthTraining.
        YouthTrainingFocus.value = (int)_curUser.userSettings.SelectedYouthTrainingFocus;
        YouthTrainingFocus.onValueChanged.AddListener(x => { SetYouthTraining(x); }); 

        // Runs after the focus dropdown is filled, because the formation list reads
        // YouthTrainingFocus.value.
        UpdatePreferredFormationsDropdown();
    }


    private void SetYouthTraining(int index)
    {
        _curUser.userSettings.SelectedYouthTrainingFocus = (Enums.Tactics.YouthTrainingFocus)index;
    }

    private void UpdateYouthTrainerData()
    {
        var hasYouthTrainerStaff = GameManager.Instance.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.YouthTrainer);
        StaffDataSheetButtonText.text = hasYouthTrainerStaff ? SettingsService.GetLocalizedWord("DataSheet") : SettingsService.GetLocalizedWord("CandidateList");
        // Without a hired trainer, the name field shows a localized phrase instead.
        TrainerNameText.text = hasYouthTrainerStaff? GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer)[0].GetFullName(true) : SettingsService.GetLocalizedText("Staff_YouthTrainerNotHired", LocalizationManager.Category.Phrases);
        // Shows the first youth trainer's Talent in stars, or none when no trainer is hired.
        SetStars(SkillStars, hasYouthTrainerStaff?GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer)[0].Talent:0);
    }
    private void UpdatePreferredFormationsDropdown()
    {
        LineUpHelper.GetPlaystyleBasedFormationList(Enums.Tactics.PlayStyle.ID.BallPossession, true);
        // Listeners are removed first, so clearing the options and restoring the value below
        // cannot call SetFormation against a list being rebuilt.
        PreferredFormation.onValueChanged.RemoveAllListeners();
        PreferredFormation.ClearOptions();
        PreferredFormation.AddOptions(GetFormationNames((Enums.Tactics.PlayStyle.ID)YouthTrainingFocus.value));
        int savedFormationIndex = 0;
        // Finds the saved youth formation by ID; if several match, the last one wins. With no
        // match it stays at 0, so the first formation is selected.
        for (int i = 0; i < formationIDs.Count; i++)
        {
            if (formationIDs[i].ID == _curUser.userSettings.selectedFormationYouth.ID)
                savedFormationIndex = i;
        }
        PreferredFormation.value = savedFormationIndex;
        PreferredFormation.onValueChanged.AddListener(x => { SetFormation(x); }); 
        // Called directly because the listener was removed while the value was set. This stores
        // the shown formation in user settings even when it fell back to index 0.
        SetFormation(savedFormationIndex);
    }

    private void SetFormation(int formationIndex)
    {
        // The index must be valid for formationIDs, which GetFormationNames keeps the same length
        // as the option list.
        _curUser.userSettings.selectedFormationYouth = formationIDs[formationIndex];
    }

    /// <summary>
    /// Builds a lineup for the given play style and formation. If the previously selected style has
    /// a saved lineup, the lineup is filled from that lineup's non-null field kickers, choosing the
    /// most experienced, and the old bench is copied over.
    /// </summary>
    private LineUp CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID lineUpPlayStyleSource, int selectedFormationButtonIdx)
    {
        LineUp lineUp = LineUpHelper.GeneratePlayStyleBasedFormationLineUp(lineUpPlayStyleSource, selectedFormationButtonIdx);

        var oldLineUp = _curUser.userSettings.PlayStyles[this.previouslySelectedStyle].SelectedLineUp;

        if (oldLineUp != null)
        {
            List<Kicker> allKickers = oldLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();

            if (allKickers.Count > 0)
                lineUp = LineUpHelper.GenerateOptimalLineUp(lineUp, allKickers, LineUpHelper.LineUpOption.MostExperienced);

            lineUp.Bench = oldLineUp.Bench;
        }

        return lineUp;
    }

    /// <summary>
    /// Shows the first level stars and hides the rest. With 5 stars, level 3 shows three of them,
    /// level 0 hides all, and any level of 5 or more shows all five.
    /// </summary>
    private void SetStars(List<GameObject> stars, int level)
    {
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].SetActive(i < level);
        }
    }

    /// <summary>
    /// Maps slider steps to budgets in four bands of five steps. Each band starts at five times the
    /// previous base and rises by 0.8 of its base per step: 0–4 give 5,000–21,000, 5–9 give
    /// 25,000–85,000, 10–14 give 100,000–340,000, 15–19 give 400,000–1,360,000, and 20 or more give
    /// 1,600,000. For example, step 7 is 25,000 + 15,000 × 2 = 55,000.
    /// </summary>
    private decimal SliderValueToBudget(int sliderVal)
    {
        decimal output;

        if (sliderVal < 5)
            output = new decimal(5000) + new decimal(4000) * sliderVal;
        else if (sliderVal < 10)
            output = new decimal(25000) + new decimal(15000) * (sliderVal % 5);
        else if (sliderVal < 15)
            output = new decimal(100000) + new decimal(60000) * (sliderVal % 5);
        else if (sliderVal < 20)
            output = new decimal(400000) + new decimal(240000) * (sliderVal % 5);
        else
            output = new decimal(1600000);

        return decimal.Round(output);
    }

    /// <summary>
    /// Inverts SliderValueToBudget by building the 21 budgets, which all differ and rise with the
    /// step, and returning the step of the nearest one. A budget of 60,000 lies 5,000 from step 7
    /// and 10,000 from step 8, so it gives 7. Anything above 1,600,000 gives 20.
    /// </summary>
    private float BudgetToSliderValue(decimal budget)
    {
        budget = decimal.Round(budget);

        List<decimal> calculatedGrid = new List<decimal>();

        // The grid holds slider values 0 to 20, matching the slider's range.
        for (int i = 0; i <= 20; i++)
        {
            calculatedGrid.Add(SliderValueToBudget(i));
        }

        // The strict < keeps the later candidate on a tie. For 23,000, steps 4 (21,000) and 5
        // (25,000) are equally far away, and step 5 is chosen.
        decimal closestMatch = calculatedGrid.Aggregate((current, next) => { return Math.Abs(current - budget) < Math.Abs(next - budget) ? current : next; });

        return calculatedGrid.IndexOf(closestMatch);
    }

    /// <summary>
    /// Picks a starting step by league: 15, 10, 5 and 0 are the first steps of the four budget
    /// bands, and any other league gets 0.
    /// </summary>
    private float GetInitialSliderValue()
    {
        switch(GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetLeagueID())
        {
            case RulesStore.LeagueID.FirstLeague:
            {
                return 15;
            }
            case RulesStore.LeagueID.SecondLeague:
            {
                return 10;
            }
            case RulesStore.LeagueID.ThirdLeague:
            {
                return 5;
            }
            case RulesStore.LeagueID.FourthLeague:
            {
                return 0;
            }
            default:
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Returns a localized name for every PlayStyle ID except Individual, in the enum's declaration
    /// order.
    /// </summary>
    private List<string> GetPlaystyleNames()
    {
        List<string> playstyles = new List<string>();

        foreach (var item in Enum.GetValues(typeof(Enums.Tactics.PlayStyle.ID)))
        {
            if ((Enums.Tactics.PlayStyle.ID)item != Enums.Tactics.PlayStyle.ID.Individual) //skipping individual style
                playstyles.Add(SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey((Enums.Tactics.PlayStyle.ID)item)));
        }

        return playstyles;
    }

    /// <summary>
    /// Lists formation labels across every style in allStyles. Each label is made from the digits
    /// in a formation object's name, one digit per row joined by dashes, so a name such as "F4231"
    /// becomes "4-2-3-1". Only the first object with a given label is kept, together with the ID at
    /// the same index of the library's ID list, so formations shared by several styles appear once.
    /// </summary>
    private List<string> GetFormationNames(Enums.Tactics.PlayStyle.ID playStyleID)
    {
        List<string> formations = new List<string>();
        // Cleared here so it stays parallel to the list this call returns.
        formationIDs.Clear();
        foreach (var item in allStyles)
        {
            List<GameObject> formationObjects =
            GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().GetPlayStyleFormationObjects(item);
            List<FormationID> formationIDList =
                        GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().GetPlayStyleFormations(item);
            for (int i = 0; i < formationObjects.Count; i++)
            {
                string fixedRowCountString = "";
                // Splitting on every non-digit and joining with no separator leaves only the
                // digits, in order.
                string rowCountString = String.Join(null, System.Text.RegularExpressions.Regex.Split(formationObjects[i].name, @"[^\d]"));
                for (int j = 0; j < rowCountString.Length; j++)
                {
                    fixedRowCountString += rowCountString[j];
                    if (j < rowCountString.Length - 1)
                        fixedRowCountString += "-";
                }
                if (!formations.Contains(fixedRowCountString))
                {
                    formations.Add(fixedRowCountString);
                    formationIDs.Add(formationIDList[i]);
                }
            }
        }
        return formations;
    }

    /// <summary>
    /// A box is Assigned only when it is active and holds a kicker. Mentoring seats offer the
    /// club's kickers as mentors, and academy seats offer positions. When initialDropdownValue is
    /// -1, the starting selection comes from the kicker's mentor or newPosition. The change
    /// listener captures this box's kicker, so edits on an empty box do nothing.
    /// </summary>
    private void InitBox(GradientBoxWithDropdown gb, int id, Kicker k, bool isActive, BoxTypes boxType, int initialDropdownValue = -1)
    {
        if ((k != null) & isActive)
        {
            gb.Init(
                id,
                GradientBoxWithDropdown.BoxStates.Assigned,
                GradientBoxWithDropdown.KickerPositionToGradient(k.Position),
                null,
                GetKickerAbbreviatedFirstName(k),
                GetKickerSubText(k),
                boxType == BoxTypes.MentoringSeat ? GetMentorNames() : GetLocalizedPositions(k));
        }
        else
        {
            // Empty seats are Unassigned within the seat count and Inactive beyond it, always green
            // with no options.
            gb.Init(
                id,
                isActive ? GradientBoxWithDropdown.BoxStates.Unassigned : GradientBoxWithDropdown.BoxStates.Inactive,
                GradientBoxWithDropdown.GradientColorTypes.Green,
                null,
                "",
                "",
                new List<string> { }
                );
        }

        if (isActive && k!=null)
        {
            if (initialDropdownValue <= -1)
            {
                if (boxType == BoxTypes.MentoringSeat)
                {
                    var myMentor = k.selectedMentor != null ? k.selectedMentor : null;
                    gb.SetValueWithoutNotify(myMentor != null ? KickerToDropdownValue(gb, myMentor) : 0);
                }
                else
                {
                    // Converts newPosition with a one-step offset into the position options built
                    // by GetLocalizedPositions.
                    gb.SetValueWithoutNotify(NewPosToDropdownValue(k.newPosition));
                }
            }
            else gb.SetValueWithoutNotify(initialDropdownValue);
        }

        gb.onValueChanged.AddListener(x => {
            if (k != null)
            {
                switch (boxType)
                {
                    case BoxTypes.AcademySeat:
                        // Reads the NewPositions value stored with the chosen option rather than
                        // converting from the index.
                        k.trainingPosition = DropdownValueToNewPosition(gb);
                        break;
                    case BoxTypes.MentoringSeat:
                        // Index 0 is the "no mentor" placeholder from GetMentorNames, so index i
                        // maps to the club kicker at i - 1, relying on the options following the
                        // club's Kickers order.
                        youthManager.SetMentorForYouthKicker(k, gb.DropdownValue == 0 ? null : GameManager.Instance.GetClubOfCurrentUser().Kickers[gb.DropdownValue - 1]);
                        break;
                }
            }
        });
    }

    private string GetKickerAbbreviatedFirstName(Kicker k)
    {
        // An empty first name is logged as an exception before the first character is read below.
        if (string.IsNullOrEmpty(k.FirstName))
        {
            Debug.LogException(new Exception($"{this} Kicker does not have a First Name?!"));
        }

        // Shows the first letter of the first name, a period and the last name; "Max" and "Berg"
        // give "M. Berg".
        return k.FirstName.ToCharArray()[0] + ". " + k.LastName;
    }

    private string GetKickerSubText(Kicker k)
    {
        // Re-reads the youth manager from the current club and stores it in the shared field
        // before use.
        youthManager = GameManager.Instance.GetClubOfCurrentUser().GetYouthKickerManager();
        // Joins three parts with " | ": the localized position, the localized "Strength" token
        // with the default strength value, and the youth group the manager reports for the kicker.
        return SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(k.newPosition)) + " | " + SettingsService.GetLocalizedToken("Strength") + " " + StrengthSystemExtension.GetDisplayValue(k, CoreSystem.StrengthTypes.DefaultStrength) + " | " + youthManager.InWhichYouthIsTheKicker(k);
    }

    /// <summary>
    /// Maps localized position names to NewPositions values, skipping None. A goalkeeper is offered
    /// only GK, and any other kicker is offered every position except GK. Because keys are
    /// localized words, two positions with the same word keep only the later one.
    /// </summary>
    private Dictionary<string, object> GetLocalizedPositions(Kicker k)
    {
        var output = new Dictionary<string, object>();

        foreach (Kicker.NewPositions item in Enum.GetValues(typeof(Kicker.NewPositions)))
        {
            if (item != Kicker.NewPositions.None)
            {
                if ((k.newPosition == Kicker.NewPositions.GK && item == Kicker.NewPositions.GK) || (k.newPosition != Kicker.NewPositions.GK && item != Kicker.NewPositions.GK))
                {
                    var locPos = SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(item));
                    output[locPos] = item;
                }
            }
        }

        return output;
    }

    private Dictionary<string, object> GetMentorNames()
    {
        var output = new Dictionary<string, object>();
        var k = GameManager.Instance.GetClubOfCurrentUser().Kickers;

        // The placeholder entry holds a fresh Kicker as its value. It always sits at index 0,
        // which the listener in InitBox reads as no mentor.
        output.Add(SettingsService.GetLocalizedText("NoMentorSelected", LocalizationManager.Category.Phrases), new Kicker()); // To ensure Dropdown index 0 is never "anything"

        foreach (var kicker in k)
        {
            // Label format is "full name, localized position", which KickerToDropdownValue
            // rebuilds to find a kicker's option.
            var newKey =  kicker.GetFullFormattedName(true) + ", " + SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(kicker.newPosition));
            output[newKey] = kicker;
        }

        return output;
    }

    private Kicker.NewPositions DropdownValueToNewPosition(GradientBoxWithDropdown gb, int value=-1)
    {
        // A value of -1 or less means the dropdown's current selection is used.
        return gb.GetDropdownValueAs<Kicker.NewPositions>((value > -1)? value : gb.DropdownValue);
    }

    private Kicker DropdownValueToKicker(GradientBoxWithDropdown gb, int value=-1)
    {
        // As above, reading the option's stored Kicker instead of a position.
        return gb.GetDropdownValueAs<Kicker>((value > -1) ? value : gb.DropdownValue);
    }

    private int NewPosToDropdownValue(Kicker.NewPositions pos)
    {
        // Turns an enum value into an option index by subtracting one, so a value of 3 becomes
        // index 2.
        return (int)pos - 1;
    }

    /// <summary>
    /// Finds a club kicker's option by rebuilding its label and matching the option text; it
    /// returns -1 if no option has that text. A kicker who is not in the club is logged as a
    /// warning and gets 0, the "no mentor" entry.
    /// </summary>
    private int KickerToDropdownValue(GradientBoxWithDropdown gb, Kicker k)
    {
        List<Kicker> Kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;

        if (Kickers.Contains(k))
        {
            string name = k.GetFullFormattedName(true) + ", " + SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(k.newPosition));
            return gb.DropdownOptions.FindIndex(x => x.text == name);
        }
        else
        {
            Debug.LogWarning($"{this}: Tried to set " + k.GetFullFormattedName(true) + " as dropdown value. But kicker is not part of User Club and therefore not in the dropdown. If kicker IS in dropdown but this still failed, then it's a bug.");
            return 0;
        }
    }
}
