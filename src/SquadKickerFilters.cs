using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class SquadKickerFilters : MonoBehaviour
{
    public UnityAction ApplyFilterAction;
    public UnityAction<bool> ApplyFilterActionBool;
    [SerializeField] private SliderToggle LentKickerSlider;
    [SerializeField] private TMP_Dropdown ageFromDropdown;
    [SerializeField] private TMP_Dropdown ageToDropdown;
    [SerializeField] private TMP_Dropdown strengthFromDropdown;
    [SerializeField] private TMP_Dropdown strengthToDropdown;
    [SerializeField] private System.Collections.Generic.List<PositionFilterToggle> positionFilters = new System.Collections.Generic.List<PositionFilterToggle>();
    private KickerAttributesConfig config;
    private SquadFilterSettings savedFilters;
    private UIActivityTracker tracker;
    private bool initialized = false;
    private ButtonScript_Redesign currentlySelectedButton;


    /// <summary>
    /// Lazy initialisation: whichever of Start or DoesKickerPassFilter runs first sets up the
    /// dropdowns, and the flag stops a second setup that would add duplicate listeners.
    /// </summary>
    private void Start()
    {
        //must initialize filters in a public function
        //squadview performs a call on squadview start
        //transferscreenpage and transferscreenbuy don't, so they aren't initialized properly
        if (!initialized) { InitializeFilters(); }
    }

    private void InitializeFilters() {
        config = GameDesignData.KickerAttributes.Config;
        savedFilters = GameManager.Instance.GetCurrentUser().userSettings.SquadFilters;
        // Changes within half a second are batched so quick dropdown edits trigger one refresh.
        tracker = new UIActivityTracker(0.5f);
            
        SetupPositionToggles();
        SetupAge();
        SetupStrength();
        SetupLentKicker();
        initialized = true;
    }

    /// <summary>
    /// Checks if kicker is displayed according to filters set
    /// </summary>
    /// <param name="k">kicker to check filters for</param>
    /// <returns>returns whether kicker is displayed</returns>
    public bool DoesKickerPassFilter(Kicker k)
    {
        //must initialize filters in a public function
        //squadview, transferscreenpage and transferscreenbuy all call here first
        if (!initialized) { InitializeFilters(); }

        // A position missing from the saved dictionary, which can happen for settings saved
        // before a position was added, is treated as shown.
        if (savedFilters.PositionDisplayStatus.TryGetValue(k.newPosition, out bool positionShown) && !positionShown)
        {
            return false; //sort out if the kicker is not to be shown due to his position
        }

        // Compares against the displayed option text, not savedFilters.ageRange, so the dropdowns
        // are the source of truth at filter time.
        if (k.Age < DropdownValueToInt(ageFromDropdown) || k.Age > DropdownValueToInt(ageToDropdown))
        {
            return false; //sort out if the kicker is not to be shown due to his age
        }

        // Strength is compared in display units, the same conversion used to build the strength
        // options; unparsable text counts as 0.
        float numerical = float.TryParse(((float)k.Strength).GetDisplayValue(), out numerical) ? Mathf.RoundToInt(numerical) : 0;
        if (numerical < DropdownValueToInt(strengthFromDropdown) || numerical > DropdownValueToInt(strengthToDropdown))
        {
            return false; //sort out if the kicker is not to be shown due to his strength
        }

        if (!savedFilters.lentKickerDisplay && k.IsCurrentlyLent()) {
            return false; //sort out if the kicker is on loan and not to be shown because of that
        }

        int currYear = GameManager.Instance.Calendar.GetCurrentDate().GetYear();
        //if contract is active, but has less time remaining than contractDropDown.value's year 
        //(example: dropdown is set to 3 years and kicker contract expires in 2, so he's not counted for the 3 years filter)
        if (k.GetCurrentContract().CurrentClub != null && savedFilters.selectedSeason != 0 && k.GetCurrentContract().GetEndDate().GetYear() - 1 < currYear + savedFilters.selectedSeason)
        {
            return false; //sort out if kicker is not to be shown due to his contract
        }

        return true;
    }

    #region Setup Filters
    private void SetupPositionToggles()
    {
        foreach (PositionFilterToggle pf in positionFilters)
        {
            pf.isOn = savedFilters.PositionDisplayStatus.TryGetValue(pf.Position, out bool positionShown) ? positionShown : true;
            // The lambda captures the loop variable pf; each toggle writes only its own position.
            pf.onValueChanged.AddListener(x =>
            {
                savedFilters.PositionDisplayStatus[pf.Position] = x;
                ApplyFilterAction?.Invoke();
            });
        }
    }

    private void SetupAge()
    {
        ageFromDropdown.ClearOptions();
        ageToDropdown.ClearOptions();

        var ageFromOptions = new System.Collections.Generic.List<string>();
        var ageToOptions = new System.Collections.Generic.List<string>();
        for (int i = config.AgeBoundaries[0]; i <= config.AgeBoundaries[1]; i++)
        {
            ageFromOptions.Add((i).ToString());
            ageToOptions.Add((i).ToString());
        }

        ageFromDropdown.AddOptions(ageFromOptions);
        ageToDropdown.AddOptions(ageToOptions);

        // Resets to the full range first; saved values replace it further down only if the user
        // has edited them.
        ageFromDropdown.value = 0;
        ageToDropdown.value = ageToDropdown.options.Count - 1;

        ageFromDropdown.onValueChanged.RemoveAllListeners();
        // A lower bound above the upper bound is snapped back; that assignment re-enters this
        // listener, which then saves the snapped value.
        ageFromDropdown.onValueChanged.AddListener(low => {
            if (low > ageToDropdown.value)
            {
                ageFromDropdown.value = ageToDropdown.value;
                return;
            }
            savedFilters.ageRange[0] = DropdownValueToInt(ageFromDropdown);
            // Checking initialized keeps setup-time value changes from being recorded as a user
            // edit.
            if(!savedFilters.userHasModifiedValues && initialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateAge);
        });

        ageToDropdown.onValueChanged.RemoveAllListeners();
        ageToDropdown.onValueChanged.AddListener(high => {
            if(high < ageFromDropdown.value) {
                ageToDropdown.value = ageFromDropdown.value;
                return;
            }
            savedFilters.ageRange[1] = DropdownValueToInt(ageToDropdown);
            if(!savedFilters.userHasModifiedValues && initialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateAge);
        });

        if(savedFilters.userHasModifiedValues)
        {
            ageFromDropdown.SetValueWithoutNotify(IntToDropdownValue(ageFromDropdown, savedFilters.ageRange[0]));
            // Looks up option indices in the From dropdown, valid only because both dropdowns hold
            // identical option lists; an unmatched upper value falls back to the last option.
            ageToDropdown.SetValueWithoutNotify(IntToDropdownValue(ageFromDropdown, savedFilters.ageRange[1], true));
        }
    }

    private void UpdateAge()
    {
        // Unsubscribes itself so the deselect callback fires once per batch.
        tracker.DeselectAction -= UpdateAge;
        ApplyFilterAction?.Invoke();
    }

    private void SetupStrength()
    {
        strengthFromDropdown.ClearOptions();
        strengthToDropdown.ClearOptions();

        var strengthOptions = new System.Collections.Generic.List<string>();
        for (int i = config.StrengthBoundaries[0]; i <= config.StrengthBoundaries[1]; i++)
        {
            // Several raw strengths can round to the same display value; text that fails to parse
            // becomes -1.
            int rounded = float.TryParse(((float)i).GetDisplayValue(), out float numerical) ? Mathf.RoundToInt(numerical) : -1;
            strengthOptions.Add(rounded.ToString());
        }
        //distinct to condense big lists -> A 1, E 1, and I 1 are all just '1' in Alphabetical
        strengthOptions = strengthOptions.Distinct().ToList();

        strengthFromDropdown.AddOptions(strengthOptions);
        strengthToDropdown.AddOptions(strengthOptions);

        strengthFromDropdown.value = 0;
        strengthToDropdown.value = strengthToDropdown.options.Count - 1;

        strengthFromDropdown.onValueChanged.RemoveAllListeners();
        strengthFromDropdown.onValueChanged.AddListener(low => {
            if (low > strengthToDropdown.value) {
                strengthFromDropdown.value = strengthToDropdown.value;
                return;
            }
            savedFilters.strengthRange[0] = DropdownValueToInt(strengthFromDropdown);
            if (!savedFilters.userHasModifiedValues && initialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateStrength);
        });

        strengthToDropdown.onValueChanged.RemoveAllListeners();
        strengthToDropdown.onValueChanged.AddListener(high => {
            if (high < strengthFromDropdown.value) {
                strengthToDropdown.value = strengthFromDropdown.value;
                return;
            }
            savedFilters.strengthRange[1] = DropdownValueToInt(strengthToDropdown);
            if (!savedFilters.userHasModifiedValues && initialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateStrength);
        });

        if (savedFilters.userHasModifiedValues) {
            strengthFromDropdown.SetValueWithoutNotify(IntToDropdownValue(strengthFromDropdown, savedFilters.strengthRange[0]));
            strengthToDropdown.SetValueWithoutNotify(IntToDropdownValue(strengthFromDropdown, savedFilters.strengthRange[1], true));
        }
    }

    private void UpdateStrength()
    {
        tracker.DeselectAction -= UpdateStrength;
        ApplyFilterAction?.Invoke();
    }

    private void SetupLentKicker()
    {
        LentKickerSlider.IsOn = savedFilters.lentKickerDisplay;

        // Uses the bool event so the squad list is rebuilt as well as the table.
        LentKickerSlider.onValueChanged.AddListener(x =>
        {
            savedFilters.lentKickerDisplay = x;
            ApplyFilterActionBool?.Invoke(x);
        });
    }
    #endregion
    /// <summary>
    /// Maps a number to the index of the option with that text; falls back to the last option when
    /// lastValIfFail is set, otherwise to 0.
    /// </summary>
    private int IntToDropdownValue(TMP_Dropdown dd, int number, bool lastValIfFail = false)
    {
        for (int i = 0; i < dd.options.Count; i++)
        {
            if (int.TryParse(dd.options[i].text, out var option) && option == number)
            {
                return i;
            }
        }
        if(lastValIfFail) { return dd.options.Count - 1; }
        else { return 0; }
    }

    private int DropdownValueToInt(TMP_Dropdown dd)
    {
        // Options whose text is not an integer read as 0.
        return int.TryParse(dd.options[dd.value].text, out var number) ? number : 0;
    }
}
