/*
 * Binds the scouting filter widgets (four position toggles, age and strength range sliders,
 * market-worth and contract-end sliders, and an optional transfer dropdown) to the current user's
 * saved scouting filter settings, and tests kickers against those settings. Setup runs once,
 * lazily, from Start or from whichever public method is called first; it reads the config and
 * saved settings, then wires the listeners. Toggle changes write the setting and invoke
 * ApplyFilterAction at once. Slider and dropdown changes go to a UIActivityTracker, whose handlers
 * later invoke ApplyFilterAction. DoesKickerPassFilter reads the same settings object, so the
 * subscriber can refilter whenever ApplyFilterAction fires.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;

public class ScoutingKickerFilters : MonoBehaviour
{
    /// <summary>
    /// Raised after a filter setting changes, so the list owner can refilter; it is invoked with ?.
    /// so leaving it unset is allowed.
    /// </summary>
    public UnityAction ApplyFilterAction;

    [SerializeField]
    private Toggle positionGKToggle;

    [SerializeField]
    private Toggle positionDEFToggle;

    [SerializeField]
    private Toggle positionMIDToggle;

    [SerializeField]
    private Toggle positionFWDToggle;

    [SerializeField]
    private Slider contractUntilSlider;

    [SerializeField]
    private Slider marketworthSlider;

    [SerializeField]
    private TextMeshProUGUI contractUntilText;

    [SerializeField]
    private TextMeshProUGUI marketworthText;

    [SerializeField]
    private RangeSlider AgeSlider;

    [SerializeField]
    private RangeSlider StrengthSlider;

    [SerializeField]
    private TextMeshProUGUI AgeLowerLimit;

    [SerializeField]
    private TextMeshProUGUI AgeUpperLimit;

    [SerializeField]
    private TextMeshProUGUI StrengthLowerLimit;

    [SerializeField]
    private TextMeshProUGUI StrengthUpperLimit;

    [SerializeField]
    private CM_DropDown TransferDropdown;

    /// <summary>
    /// Supplies the age and strength slider bounds and the table of market-worth thresholds.
    /// </summary>
    private KickerAttributesConfig config;
    /// <summary>
    /// The user's settings object, mutated in place by every widget listener.
    /// </summary>
    private ScoutingFilterSettings savedFilters;
    private UIActivityTracker tracker;
    private bool isInitialized;

    #region Main
    private void Start()
    {
        // Setup may already have run because UpdateFilterDisplay or DoesKickerPassFilter was
        // called before Start; the toggle listeners are added without clearing, so a second Setup
        // would register them twice.
        if (!isInitialized)
        {
            Setup();
        }
    }

    private void Setup()
    {
        config = GameDesignData.KickerAttributes.Config;
        savedFilters = GameManager.Instance.GetCurrentUser().userSettings.ScoutingFilters;
        // Created before the Setup* calls because the slider and dropdown listeners they register
        // call into the tracker.
        tracker = new UIActivityTracker(0.5f);
        SetupPositionToggles();
        SetupAge();
        SetupStrength();
        SetupMarketworth();
        SetupContractEnd();
        if (TransferDropdown != null)
        {
            SetupTransferDropdown();
        }
        isInitialized = true;
    }

    public void UpdateFilterDisplay()
    {
        if (!isInitialized)
        {
            Setup();
        }
        positionGKToggle.isOn = savedFilters.PositionDisplayStatus[Kicker.Positions.Goalkeeper];
        positionDEFToggle.isOn = savedFilters.PositionDisplayStatus[Kicker.Positions.Defense];
        positionMIDToggle.isOn = savedFilters.PositionDisplayStatus[Kicker.Positions.Midfield];
        positionFWDToggle.isOn = savedFilters.PositionDisplayStatus[Kicker.Positions.Forward];

        // Age and strength settings are taken from the sliders' current values here rather than
        // pushed to them; the labels then show those values.
        savedFilters.ageRange[1] = (int)AgeSlider.HighValue;
        savedFilters.ageRange[0] = (int)AgeSlider.LowValue;
        AgeLowerLimit.text = savedFilters.ageRange[0].ToString();
        AgeUpperLimit.text = savedFilters.ageRange[1].ToString();

        savedFilters.strengthRange[1] = (int)StrengthSlider.HighValue;
        savedFilters.strengthRange[0] = (int)StrengthSlider.LowValue;
        StrengthLowerLimit.text = ((float)savedFilters.strengthRange[0]).GetDisplayValue();
        StrengthUpperLimit.text = ((float)savedFilters.strengthRange[1]).GetDisplayValue();

        // Marketworth is an index into MarketworthBoundaries, not an amount; the label shows the
        // boundary at that index.
        marketworthText.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)config.MarketworthBoundaries[savedFilters.Marketworth]);
        contractUntilText.text = savedFilters.ContractEnd.ToString();
        if (TransferDropdown != null)
        {
            TransferDropdown.value = (int)savedFilters.Option;
        }
    }

    /// <summary>
    /// Applies the checks in order and returns false at the first one that fails. Range checks are
    /// inclusive, e.g. with ageRange [18, 30] a kicker aged 30 passes and one aged 31 fails.
    /// </summary>
    public bool DoesKickerPassFilter(Kicker k)
    {
        if (!isInitialized)
        {
            Setup();
        }
        // Filter: only interested in kickers that is part of filter area
        if (!savedFilters.PositionDisplayStatus[k.Position]) return false;
        // Filter: by age
        if (k.Age < savedFilters.ageRange[0] || k.Age > savedFilters.ageRange[1]) return false;

        // Filter: by strength
        if (k.Strength < savedFilters.strengthRange[0] || k.Strength > savedFilters.strengthRange[1]) return false;

        // Filter: to only show those with contract expiring on certain time
        if (k.CurrentClub != null && k.GetCurrentContract().GetEndDate().GetYear() > savedFilters.ContractEnd) return false;

        // Filter: to only show those with worth below threshold
        if (k.MarketWorth > (decimal)config.MarketworthBoundaries[savedFilters.Marketworth]) return false;

        // Filter based on transfer status.
        if (TransferDropdown != null && savedFilters.Option != Kicker.TransferOption.None && k.Transfer != savedFilters.Option) return false;

        return true;
    }

    /// <summary>
    /// Listeners are added before isOn is assigned, so assigning a value that differs from the
    /// toggle's current state fires the listener, which writes the same value back and invokes
    /// ApplyFilterAction.
    /// </summary>
    private void SetupPositionToggles()
    {
        positionGKToggle.onValueChanged.AddListener((x) =>
        {
            savedFilters.PositionDisplayStatus[Kicker.Positions.Goalkeeper] = x;
            ApplyFilterAction?.Invoke();
        });
        positionDEFToggle.onValueChanged.AddListener((x) =>
        {
            savedFilters.PositionDisplayStatus[Kicker.Positions.Defense] = x;
            ApplyFilterAction?.Invoke();
        });
        positionMIDToggle.onValueChanged.AddListener((x) =>
        {
            savedFilters.PositionDisplayStatus[Kicker.Positions.Midfield] = x;
            ApplyFilterAction?.Invoke();
        });
        positionFWDToggle.onValueChanged.AddListener((x) =>
        {
            savedFilters.PositionDisplayStatus[Kicker.Positions.Forward] = x;
            ApplyFilterAction?.Invoke();
        });

        positionGKToggle.isOn = savedFilters.PositionDisplayStatus[Kicker.Positions.Goalkeeper];
        positionDEFToggle.isOn = savedFilters.PositionDisplayStatus[Kicker.Positions.Defense];
        positionMIDToggle.isOn = savedFilters.PositionDisplayStatus[Kicker.Positions.Midfield];
        positionFWDToggle.isOn = savedFilters.PositionDisplayStatus[Kicker.Positions.Forward];
    }

    private void SetupAge()
    {
        // Whole numbers are set first so the range snaps to integers, matching the int casts in
        // the listener below.
        AgeSlider.WholeNumbers = true;
        AgeSlider.MaxValue = config.AgeBoundaries[1];
        AgeSlider.MinValue = config.AgeBoundaries[0];

        AgeLowerLimit.text = savedFilters.ageRange[0].ToString();
        AgeUpperLimit.text = savedFilters.ageRange[1].ToString();

        AgeSlider.HighValue = savedFilters.ageRange[1];
        AgeSlider.LowValue = savedFilters.ageRange[0];

        // The listener is attached only after the initial HighValue and LowValue are assigned, so
        // seeding the slider does not reach the tracker.
        AgeSlider.OnValueChanged.RemoveAllListeners();
        AgeSlider.OnValueChanged.AddListener((low, high) =>
        {
            savedFilters.ageRange[0] = (int)low;
            savedFilters.ageRange[1] = (int)high;
            AgeLowerLimit.text = savedFilters.ageRange[0].ToString();
            AgeUpperLimit.text = savedFilters.ageRange[1].ToString();

            // Labels follow every drag step at once, but applying the filter is handed to the
            // tracker with UpdateAge as the callback.
            tracker.UpdateTracker(this, UpdateAge);
        });
    }

    /// <summary>
    /// Removes itself from the tracker's DeselectAction before applying, so a later deselect does
    /// not run it again.
    /// </summary>
    private void UpdateAge()
    {
        tracker.DeselectAction -= UpdateAge;
        ApplyFilterAction?.Invoke();
    }

    private void SetupStrength()
    {
        StrengthSlider.WholeNumbers = true;
        StrengthSlider.MaxValue = config.StrengthBoundaries[1];
        StrengthSlider.MinValue = config.StrengthBoundaries[0];
        StrengthLowerLimit.text = ((float)savedFilters.strengthRange[0]).GetDisplayValue();
        StrengthUpperLimit.text = ((float)savedFilters.strengthRange[1]).GetDisplayValue();
        StrengthSlider.HighValue = savedFilters.strengthRange[1];
        StrengthSlider.LowValue = savedFilters.strengthRange[0];

        StrengthSlider.OnValueChanged.RemoveAllListeners();
        StrengthSlider.OnValueChanged.AddListener((low, high) =>
        {
            savedFilters.strengthRange[0] = (int)low;
            savedFilters.strengthRange[1] = (int)high;
            StrengthLowerLimit.text = ((float)savedFilters.strengthRange[0]).GetDisplayValue();
            StrengthUpperLimit.text = ((float)savedFilters.strengthRange[1]).GetDisplayValue();

            tracker.UpdateTracker(this, UpdateStrength);
        });
    }

    /// <summary>
    /// Same pattern as UpdateAge: detach from DeselectAction, then apply.
    /// </summary>
    private void UpdateStrength()
    {
        tracker.DeselectAction -= UpdateStrength;
        ApplyFilterAction?.Invoke();
    }

    private void SetupMarketworth()
    {
        marketworthSlider.minValue = 0;
        // The slider ranges over array indices, e.g. five boundaries give 0 through 4, so the
        // value can be used to index MarketworthBoundaries directly.
        marketworthSlider.maxValue = config.MarketworthBoundaries.Length - 1;
        marketworthSlider.value = savedFilters.Marketworth;
        marketworthText.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)config.MarketworthBoundaries[savedFilters.Marketworth]);

        // Delegates.
        marketworthSlider.onValueChanged.RemoveAllListeners();
        marketworthSlider.onValueChanged.AddListener((value) =>
        {
            // A kicker passes while its MarketWorth is at or below the boundary at this index.
            savedFilters.Marketworth = (int)value;
            marketworthText.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)config.MarketworthBoundaries[savedFilters.Marketworth]);

            tracker.UpdateTracker(this, UpdateMarketworth);
        });
    }

    /// <summary>
    /// Detaches from the tracker's DeselectAction, then applies the filter.
    /// </summary>
    private void UpdateMarketworth()
    {
        tracker.DeselectAction -= UpdateMarketworth;
        ApplyFilterAction?.Invoke();
    }

    private void SetupContractEnd()
    {
        // The slider spans six years: a start year Y gives Y+1 through Y+6.
        contractUntilSlider.minValue = GameDesignData.SeasonData.StartYear + 1;
        contractUntilSlider.maxValue = GameDesignData.SeasonData.StartYear + 1 + 5;
        contractUntilSlider.value = savedFilters.ContractEnd;
        contractUntilText.text = savedFilters.ContractEnd.ToString();

        contractUntilSlider.onValueChanged.RemoveAllListeners();
        contractUntilSlider.onValueChanged.AddListener((value) =>
        {
            // Kickers with a club whose contract ends in a later year than this are filtered out;
            // kickers without a club skip this check.
            savedFilters.ContractEnd = (int)value;
            contractUntilText.text = savedFilters.ContractEnd.ToString();

            tracker.UpdateTracker(this, UpdateContractEnd);
        });
    }

    /// <summary>
    /// Detaches from the tracker's DeselectAction, then applies the filter.
    /// </summary>
    private void UpdateContractEnd()
    {
        tracker.DeselectAction -= UpdateContractEnd;
        ApplyFilterAction?.Invoke();
    }

    private void SetupTransferDropdown()
    {
        // The dropdown shows "-" at index 0 in place of enum value 0, followed by the localized
        // names of values 1 to 3. Dropdown index i therefore equals TransferOption value i, which
        // the casts in UpdateTransferDropdown and UpdateFilterDisplay rely on.
        TransferDropdown.ClearOptions();
        var optionList = new System.Collections.Generic.List<TMPro.TMP_Dropdown.OptionData>();
        optionList.Add(new TMPro.TMP_Dropdown.OptionData("-"));

        for (int i = 0; i < System.Enum.GetValues(typeof(Kicker.TransferOption)).Length; i++)
        {
            // Enum values from 4 upward are never offered; if the enum has fewer values, the loop
            // simply ends at its length.
            if (i == 4)
            {
                break;
            }
            if(i!=0)
            optionList.Add(new TMPro.TMP_Dropdown.OptionData(SettingsService.Localization.GetLocalizedValue(((Kicker.TransferOption)i).GetLocalizationKey(), LocalizationManager.Category.Words))); ;
        }

        TransferDropdown.AddOptions(optionList);

        TransferDropdown.onValueChanged.RemoveAllListeners();
        // Unlike the slider listeners, this one writes no setting itself; UpdateTransferDropdown
        // reads the dropdown value when the tracker calls it.
        TransferDropdown.onValueChanged.AddListener((x) =>
        {
            tracker.UpdateTracker(this, UpdateTransferDropdown);
        });
    }

    private void UpdateTransferDropdown()
    {
        // The cast is valid only because of the index-to-enum mapping built in
        // SetupTransferDropdown.
        savedFilters.Option = (Kicker.TransferOption)TransferDropdown.value;

        tracker.DeselectAction -= UpdateTransferDropdown;
        ApplyFilterAction?.Invoke();
    }
    #endregion
}
