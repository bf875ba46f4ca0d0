/*
 * Binds the transfer filter controls (position and clubless toggles, age and strength ranges,
 * market worth, contract end year, nationality and an optional transfer option dropdown) to the
 * current user's saved transfer filter settings, and tests kickers against them. Setup fills each
 * dropdown from game config, calendar or country data, then adds listeners that write each change
 * into savedFilters. Toggle listeners invoke ApplyFilterAction at once; the other controls hand an
 * Update* callback to the tracker, and that callback removes itself from tracker.DeselectAction
 * before invoking ApplyFilterAction. Setup runs once, from Start, UpdateFilterDisplay or
 * DoesKickerPassFilter, whichever comes first.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TransferKickerFilters : MonoBehaviour {
    [SerializeField]
    List<PositionFilterToggle> positionFilters = new List<PositionFilterToggle>();

    // for transfer, where we can set an external filter way - in this case select kickers
    // from the transfer board
    public UnityAction ApplyFilterAction;
    [SerializeField]
    private TMP_Dropdown transferDropdown;

    // Dropdowns
    [SerializeField]
    private TMP_Dropdown nationalityDropdown;
    [SerializeField]
    private TMP_Dropdown contractEndDropdown;
    [SerializeField]
    private SpinBox marketworthSpinBox;
    [Space]
    [SerializeField]
    private TMP_Dropdown ageFromDropdown;
    [SerializeField]
    private TMP_Dropdown ageToDropdown;
    [Space]
    [SerializeField]
    private TMP_Dropdown strengthFromDropdown;
    [SerializeField]
    private TMP_Dropdown strengthToDropdown;
    [SerializeField]
    private Toggle clublessToggle;

    /// <summary>
    /// Supplies the age and strength boundaries used to build the range dropdowns.
    /// </summary>
    private KickerAttributesConfig config;
    private TransferFilterSettings savedFilters;
    private UIActivityTracker tracker;
    private bool isInitialized = false;

    private void Start() {
        if(!isInitialized) {
            Setup();
        }
    }

    private void Setup() {
        config = GameDesignData.KickerAttributes.Config;
        savedFilters = GameManager.Instance.GetCurrentUser().userSettings.TransferFilters;
        // One tracker serves every dropdown and the spin box, each registering its own Update*
        // callback.
        tracker = new UIActivityTracker(0.5f);

        SetupPositionToggles();
        SetupAge();
        SetupStrength();
        SetupMarketworth();
        SetupContractEnd();
        SetupClublessKicker();
        SetupNationalityDropdown();
        // The transfer dropdown is optional; without it, DoesKickerPassFilter skips the transfer
        // option check.
        if(transferDropdown != null) {
            SetupTransferDropdown();
        }
        isInitialized = true;
    }

    /// <summary>
    /// This is an already initialized object, so let's update it according to filter settings.
    /// </summary>
    public void UpdateFilterDisplay() {
        if(!isInitialized) {
            Setup();
        }
        // position toggles
        foreach(var p in positionFilters) {
            // A position missing from PositionDisplayStatus counts as shown, and setting without
            // notify keeps the toggle's listener from firing and triggering ApplyFilterAction.
            p.SetIsOnWithoutNotify(savedFilters.PositionDisplayStatus.TryGetValue(p.Position, out bool val) ? val : true);
        }
        // Outside the transfer period the clubless flag is forced on, so with the check in
        // DoesKickerPassFilter only kickers without a club pass.
        if(!TransferPeriodHelper.IsTransferMarketAvailable(GameManager.Instance.Calendar.GetCurrentDate())) {
            savedFilters.showClubless = true;
        }

        // Assigning isOn, unlike the position toggles, fires the listener when the state changes,
        // which writes the flag back and invokes ApplyFilterAction.
        clublessToggle.isOn = savedFilters.showClubless;
        if(transferDropdown != null) {
            transferDropdown.value = (int)savedFilters.Option;
        }
    }

    /// <summary>
    /// Apply filter to kicker
    /// </summary>
    /// <param name="k">kicker to check</param>
    /// <returns>Is kicker still okay?</returns>
    public bool DoesKickerPassFilter(Kicker k) {
        if (!isInitialized) {
            Setup();
        }
        // The clubless flag is exclusive, not additive: when on, only clubless kickers pass; when
        // off, only kickers with a club pass.
        if (!savedFilters.showClubless && k.CurrentClub == null || savedFilters.showClubless && k.CurrentClub != null) {
            return false;
        }

        // Only an explicit false entry hides a position; positions with no entry pass.
        if (savedFilters.PositionDisplayStatus.TryGetValue(k.newPosition, out bool positionShown) && !positionShown) {
            return false;
        }

        // Age, strength and contract bounds are read from the dropdowns' selected option text
        // rather than from savedFilters, and both age bounds are inclusive.
        if (k.Age < DropdownValueToInt(ageFromDropdown) || k.Age > DropdownValueToInt(ageToDropdown)) {
            return false;
        }

        // Strength is compared in display units: the raw value goes through GetDisplayValue, is
        // parsed and rounded, just like the option texts built in SetupStrength; a parse failure
        // gives 0.
        float strengthDisplayNumber = float.TryParse(((float)k.Strength).GetDisplayValue(), out float performance) ? Mathf.RoundToInt(performance) : 0;
        if (strengthDisplayNumber < DropdownValueToInt(strengthFromDropdown) || strengthDisplayNumber > DropdownValueToInt(strengthToDropdown)) {
            return false;
        }

        // Only kickers with a club are checked; a contract ending after the selected year fails,
        // so with the default last option (current year plus five) nothing is excluded unless a
        // contract runs longer.
        if (k.CurrentClub != null && k.GetCurrentContract().GetEndDate().GetYear() > DropdownValueToInt(contractEndDropdown)) {
            return false;
        }

        if (k.MarketWorth > savedFilters.Marketworth) {
            return false;
        }

        // Kicker.TransferOption.None means no transfer option filtering.
        if(transferDropdown != null && savedFilters.Option != Kicker.TransferOption.None && k.Transfer != savedFilters.Option) {
            return false;
        }

        // A null nationality means any country passes; countries are compared by ID.
        if (savedFilters.selectedNationality != null && k.NativeCountry.ID != savedFilters.selectedNationality.ID) {
            return false;
        }

        return true;
    }



    // ---------------- SETUP METHODS

    private void SetupPositionToggles() {
        foreach (var pf in positionFilters) {
            // Each toggle writes its own position's entry, so positions without a toggle keep
            // whatever value the dictionary already holds.
            pf.onValueChanged.AddListener(x => { // x = is active?
                savedFilters.PositionDisplayStatus[pf.Position] = x;
                ApplyFilterAction?.Invoke();
            });
        }
    }

    private void SetupClublessKicker() {
        clublessToggle.onValueChanged.AddListener(x => { // x = is active?
            savedFilters.showClubless = x;
            ApplyFilterAction?.Invoke();
        });
    }

    private void SetupAge() {
        ageFromDropdown.ClearOptions();
        ageToDropdown.ClearOptions();
        List<string> optionsList = new List<string>();

        // Options run inclusively from the lower to the upper age boundary, so index i holds lower
        // plus i; for boundaries 16 and 40 there are 25 options and index 24 is "40".
        for (int i = config.AgeBoundaries[0]; i <= config.AgeBoundaries[1]; i++) {
            optionsList.Add(i.ToString());
        }

        ageFromDropdown.AddOptions(optionsList);
        ageToDropdown.AddOptions(optionsList);

        ageFromDropdown.value = 0;
        ageToDropdown.value = ageToDropdown.options.Count - 1;

        ageFromDropdown.onValueChanged.RemoveAllListeners();
        ageFromDropdown.onValueChanged.AddListener(low => {
            // Options ascend, so comparing indices compares ages; when low passes high the from
            // dropdown snaps to the to index, and that assignment fires this listener again with
            // an equal index, which then saves normally.
            if (low > ageToDropdown.value) {
                ageFromDropdown.value = ageToDropdown.value;
                return;
            }
            savedFilters.ageRange[0] = DropdownValueToInt(ageFromDropdown);
            // The isInitialized check keeps value changes made during Setup from counting as user
            // changes.
            if (!savedFilters.userHasModifiedValues && isInitialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateAge);
        });

        ageToDropdown.onValueChanged.RemoveAllListeners();
        ageToDropdown.onValueChanged.AddListener(high => {
            if (high < ageFromDropdown.value) {
                ageToDropdown.value = ageFromDropdown.value;
                return;
            }
            savedFilters.ageRange[1] = DropdownValueToInt(ageToDropdown);
            if (!savedFilters.userHasModifiedValues && isInitialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateAge);
        });
        // Saved bounds are restored only after the user has changed a filter; otherwise the full
        // default range set above stays.
        if (savedFilters.userHasModifiedValues) {
            ageFromDropdown.SetValueWithoutNotify(IntToDropdownValue(ageFromDropdown, savedFilters.ageRange[0]));
            // Both age dropdowns hold the same option list, so the index found in the from
            // dropdown is valid for the to dropdown; an unmatched upper bound falls back to the
            // last option.
            ageToDropdown.SetValueWithoutNotify(IntToDropdownValue(ageFromDropdown, savedFilters.ageRange[1], true));
        }
    }

    /// <summary>
    /// Linear search for the first option whose text parses to num; with options "16" to "40", 20
    /// gives index 4, while 99 gives 0, or 24 when lastValIfFail is set.
    /// </summary>
    private int IntToDropdownValue(TMP_Dropdown dd, int num, bool lastValIfFail = false) {
        for(int i = 0; i< dd.options.Count; i++) {
            if(int.TryParse(dd.options[i].text, out int val)) {
                if(val == num) {
                    return i;
                }
            }
        }
        return lastValIfFail ? dd.options.Count - 1 : 0;
    }

    private int DropdownValueToInt(TMP_Dropdown dd) {
        // Non-numeric option text yields 0.
        return int.TryParse(dd.options[dd.value].text, out int val) ? val : 0;
    }

    /// <summary>
    /// Removes itself from the tracker so the filter is applied once for this change.
    /// </summary>
    private void UpdateAge() {
        tracker.DeselectAction -= UpdateAge;
        ApplyFilterAction?.Invoke();
    }
    private void SetupStrength() {
        strengthFromDropdown.ClearOptions();
        strengthToDropdown.ClearOptions();
        List<string> optionsList = new List<string>();

        for (int i = config.StrengthBoundaries[0]; i <= config.StrengthBoundaries[1]; i++) {
            // Option text is each raw strength's display value, rounded; a value that fails to
            // parse shows as "-1".
            optionsList.Add(float.TryParse(((float)i).GetDisplayValue(), out float val) ? Mathf.RoundToInt(val).ToString() : (-1).ToString());
        }
        optionsList = optionsList.Distinct().ToList(); //filter, because displayed value can be the same

        strengthFromDropdown.AddOptions(optionsList);
        strengthToDropdown.AddOptions(optionsList);
        strengthFromDropdown.value = 0;
        // Defaults select the widest range, from the first to the last display value.
        strengthToDropdown.value = strengthToDropdown.options.Count - 1;

        strengthFromDropdown.onValueChanged.RemoveAllListeners();
        strengthFromDropdown.onValueChanged.AddListener(low => {
            if (low > strengthToDropdown.value) {
                strengthFromDropdown.value = strengthToDropdown.value;
                return;
            }
            savedFilters.strengthRange[0] = DropdownValueToInt(strengthFromDropdown);
            if (!savedFilters.userHasModifiedValues && isInitialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateStrength);
        });

        strengthToDropdown.onValueChanged.RemoveAllListeners();
        strengthToDropdown.onValueChanged.AddListener(high => {
            if (high < strengthFromDropdown.value) {
                strengthToDropdown.value = strengthFromDropdown.value;
                return;
            }
            savedFilters.strengthRange[1] = DropdownValueToInt(strengthToDropdown);
            if (!savedFilters.userHasModifiedValues && isInitialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateStrength);
        });
        if (savedFilters.userHasModifiedValues) {
            strengthFromDropdown.SetValueWithoutNotify(IntToDropdownValue(strengthFromDropdown, savedFilters.strengthRange[0]));
            // The saved upper strength is looked up in the from dropdown, which holds the same
            // options; a missing value falls back to the last option.
            strengthToDropdown.SetValueWithoutNotify(IntToDropdownValue(strengthFromDropdown, savedFilters.strengthRange[1], true));
        }
    }

    private void UpdateStrength() {
        tracker.DeselectAction -= UpdateStrength;
        ApplyFilterAction?.Invoke();
    }
    
    private void SetupMarketworth() {
        // Starts at 999999999 so the market worth check in DoesKickerPassFilter excludes no kicker
        // worth up to that amount.
        marketworthSpinBox.SetValue(999999999, true);
        marketworthSpinBox.onValueChanged.RemoveAllListeners();
        marketworthSpinBox.onValueChanged.AddListener(
            stringValue =>
            {
                // The value is read back from the spin box as a number and cast to int; the string
                // argument is ignored.
                savedFilters.Marketworth = (int)marketworthSpinBox.GetCurrentValue();
                if (!savedFilters.userHasModifiedValues && isInitialized) { savedFilters.userHasModifiedValues = true; }
                tracker.UpdateTracker(this, UpdateMarketworth);
            }
        );

        if (savedFilters.userHasModifiedValues) {
            // Replaces the default with the saved ceiling only once the user has changed a filter.
            marketworthSpinBox.SetValue(savedFilters.Marketworth, false);
        }
    }

    private void UpdateMarketworth() {
        tracker.DeselectAction -= UpdateMarketworth;
        ApplyFilterAction?.Invoke();
    }

    private void SetupContractEnd() {
        contractEndDropdown.ClearOptions();
        List<string> optionsList = new List<string>();

        int year = GameManager.Instance.Calendar.GetCurrentDate().GetYear();
        // Six years are offered, the current year through five years ahead, with the last one
        // selected by default.
        for (int i = year; i < year + 6; i++) {
            optionsList.Add(i.ToString());
        }

        contractEndDropdown.AddOptions(optionsList);
        contractEndDropdown.value = optionsList.Count - 1;

        contractEndDropdown.onValueChanged.RemoveAllListeners();
        contractEndDropdown.onValueChanged.AddListener(value => {
            savedFilters.ContractEnd = DropdownValueToInt(contractEndDropdown);
            if (!savedFilters.userHasModifiedValues && isInitialized) { savedFilters.userHasModifiedValues = true; }
            tracker.UpdateTracker(this, UpdateContractEnd);
        });
        if (savedFilters.userHasModifiedValues) {
            contractEndDropdown.SetValueWithoutNotify(IntToDropdownValue(contractEndDropdown, savedFilters.ContractEnd, true));
        }
    }

    private void UpdateContractEnd() {
        tracker.DeselectAction -= UpdateContractEnd;
        ApplyFilterAction?.Invoke();
    }

    private void SetupTransferDropdown() {
        transferDropdown.ClearOptions();
        // Index 0 holds the "-" placeholder and indices 1 to 3 hold localized names of enum values
        // 1 to 3, because the listener casts the selected index straight to Kicker.TransferOption.
        List<string> optionsList = new List<string>() { "-" };

        for(int i = 1; i < 4; i++) {
            optionsList.Add(SettingsService.GetLocalizedWord(((Kicker.TransferOption)i).GetLocalizationKey()));
        }
        transferDropdown.AddOptions(optionsList);

        transferDropdown.onValueChanged.RemoveAllListeners();
        transferDropdown.onValueChanged.AddListener(x => {
            if (!savedFilters.userHasModifiedValues && isInitialized) { savedFilters.userHasModifiedValues = true; }
            savedFilters.Option = (Kicker.TransferOption)x;
            tracker.UpdateTracker(this, UpdateTransfer);
        });
        if (savedFilters.userHasModifiedValues) {
            // The saved option is cast back to an index under the same index-equals-enum-value
            // mapping.
            transferDropdown.SetValueWithoutNotify((int)savedFilters.Option);
        }
    }

    private void UpdateTransfer() {
        tracker.DeselectAction -= UpdateTransfer;
        ApplyFilterAction?.Invoke();
    }

    private void SetupNationalityDropdown() {
        nationalityDropdown.ClearOptions();
        List<string> optionsList = new List<string>() { "-" };

        // Adds one localized name per country, keyed by its ISO 3 code.
        foreach(var c in GameManager.Instance.Data.Countries) {
            optionsList.Add(SettingsService.GetLocalizedCountryByISO3(c.Value.ISO_3));
        }

        // After sorting, an option's index no longer ties to a country, so both lookups below
        // match by localized text.
        optionsList.Sort();
        nationalityDropdown.AddOptions(optionsList);

        nationalityDropdown.onValueChanged.RemoveAllListeners();
        nationalityDropdown.onValueChanged.AddListener(x => {
            if (!savedFilters.userHasModifiedValues && isInitialized) { savedFilters.userHasModifiedValues = true; }
            savedFilters.selectedNationality = CountryDropdownValueToCountry();
            tracker.UpdateTracker(this, UpdateNationality);
        });
        if (savedFilters.userHasModifiedValues) {
            nationalityDropdown.SetValueWithoutNotify(CountryToCountryDropdownValue(savedFilters.selectedNationality));
        }
    }

    private Country CountryDropdownValueToCountry () {
        if(nationalityDropdown.value <= 0) { return null; } // since index 0 is spot for - (representing no filtering)

        string searchedCountry = nationalityDropdown.options[nationalityDropdown.value].text;

        // The first country whose localized name equals the selected text wins; if none matches,
        // an error is logged and null is returned, which removes the nationality filter.
        foreach(var c in GameManager.Instance.Data.Countries.Values) {
            if(SettingsService.GetLocalizedCountryByISO3(c.ISO_3) == searchedCountry) {
                return c;
            }
        }

        Debug.LogError("Couldn't find country in dropdown. Don't know what exactly led to this. ISO_3 messed up? Localization issue?");
        return null;
    }

    /// <summary>
    /// Returns the index of the option whose text equals the country's localized name; a null
    /// country, or a name that isn't found, gives index 0.
    /// </summary>
    private int CountryToCountryDropdownValue(Country c) {
        if(c == null) { return 0; }

        string searchedCountry = SettingsService.GetLocalizedCountryByISO3(c.ISO_3);

        for (int i = 0; i < nationalityDropdown.options.Count; i++) {
            if (nationalityDropdown.options[i].text == searchedCountry) {
                return i;
            }
        }

        Debug.LogError("Couldn't find country in dropdown. Don't know what exactly led to this. ISO_3 messed up? Localization issue?");
        return 0;
    }

    /// <summary>
    /// Runs once for the pending nationality change, like the other Update* callbacks.
    /// </summary>
    private void UpdateNationality() {
        tracker.DeselectAction -= UpdateNationality;
        ApplyFilterAction?.Invoke();
    }
}
