/*
 * Drives the transfer-search filter panel and decides which kickers pass it. Setup runs once,
 * lazily from Start or the first public call, and binds position toggles, age and strength
 * dropdowns, a contract-end dropdown and a market-worth spin box to the current user's saved
 * TransferSearchFilterSettings, so edits persist in that shared object. Dropdown and spin-box
 * edits reach ApplyFilterAction only through the tracker and the matching Update method, while
 * position toggles invoke it at once. DoesKickerPassFilter reads position, age and market worth
 * from the saved settings but strength and contract end from the dropdowns' current text.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TransferSearchKickerFilters : MonoBehaviour {
    /// <summary>
    /// Raised after a filter change so the owner can rerun the search; it may be null.
    /// </summary>
    public UnityAction ApplyFilterAction;

    [SerializeField] private SliderToggle negotiable;
    [SerializeField] private TMP_Dropdown ageFromDropdown;
    [SerializeField] private TMP_Dropdown ageToDropdown;
    [SerializeField] private TMP_Dropdown strengthFromDropdown;
    [SerializeField] private TMP_Dropdown strengthToDropdown;
    [SerializeField] private TMP_Dropdown contractEndDropdown;
    [SerializeField] private SpinBox marketworthSpinBox;

    [SerializeField] private List<PositionFilterToggle> positionFilters = new List<PositionFilterToggle>();

    private KickerAttributesConfig config;
    private TransferSearchFilterSettings savedFilters;
    private UIActivityTracker tracker;
    /// <summary>
    /// Keeps Setup to one run and keeps edits made during Setup from setting userHasModifiedValues.
    /// </summary>
    private bool isInitialized = false;

    private void Start() {
        if (!isInitialized) {
            Setup();
        }
    }

    /// <summary>
    /// savedFilters and the tracker must exist before the Setup steps bind listeners that use them.
    /// </summary>
    private void Setup() {
        config = GameDesignData.KickerAttributes.Config;
        savedFilters = GameManager.Instance.GetCurrentUser().userSettings.TransferSearchFilters;
        tracker = new UIActivityTracker(0.5f);

        SetupPositionToggles();
        SetupAge();
        SetupStrength();
        SetupMarketworth();
        SetupContractEnd();

        isInitialized = true;
    }

    /// <summary>
    /// Re-syncs only the position toggles; a position missing from the dictionary shows as on.
    /// </summary>
    public void UpdateFilterDisplay() {
        if (!isInitialized) {
            Setup();
        }

        foreach (PositionFilterToggle pft in positionFilters) {
            pft.isOn = savedFilters.PositionDisplayStatus.TryGetValue(pft.Position, out bool positionShown) ? positionShown : true;
        }
    }

    /// <summary>
    /// Checks each filter in turn and returns false at the first failure. The contract-end check is
    /// skipped for kickers without a club, and for every kicker when canBeClubless is true.
    /// </summary>
    public bool DoesKickerPassFilter(Kicker k, bool canBeClubless = false) {
        if (!isInitialized) {
            Setup();
        }

        // With the negotiable toggle on, kickers that the current user's club cannot negotiate
        // with are dropped.
        if (negotiable.IsOn) {
            if (!KickerNegotiationValidator.ValidateKickerNegotiation(k, GameManager.Instance.GetClubOfCurrentUser())) {
                return false;
            }
        }

        // A position absent from the dictionary counts as shown.
        if (savedFilters.PositionDisplayStatus.TryGetValue(k.newPosition, out bool positionShown) && !positionShown) {
            return false;
        }
        // Bounds are inclusive: with ageRange {18, 30}, ages 18 and 30 pass and 31 fails.
        if (k.Age < savedFilters.ageRange[0] ||
            k.Age > savedFilters.ageRange[1]) {
            return false;
        }
        float kickerStrength, tmpFloatHolder;
        // Converted to the display value and rounded, the same way SetupStrength builds its option
        // text, so the comparison uses the units the user picked; an unparseable value becomes 0.
        kickerStrength = (float.TryParse(((float)k.Strength).GetDisplayValue(), out tmpFloatHolder)) ? Mathf.RoundToInt(tmpFloatHolder) : 0;

        if (kickerStrength < DropdownValueToInt(strengthFromDropdown) ||
            kickerStrength > DropdownValueToInt(strengthToDropdown)) {
            return false;
        }
        // A contract ending in the selected year still passes; only a later year fails.
        if (k.CurrentClub != null && !canBeClubless && k.GetCurrentContract().GetEndDate().GetYear() > DropdownValueToInt(contractEndDropdown)) {
            return false;
        }
        if (k.MarketWorth > savedFilters.Marketworth) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Listeners write straight into the saved dictionary and apply at once, without the tracker;
    /// they are added without clearing, which relies on Setup running only once.
    /// </summary>
    private void SetupPositionToggles() {
        foreach (PositionFilterToggle pft in positionFilters) {
            pft.isOn = savedFilters.PositionDisplayStatus.TryGetValue(pft.Position, out bool positionShown) ? positionShown : true;
            pft.onValueChanged.AddListener(delegate (bool x) {
                savedFilters.PositionDisplayStatus[pft.Position] = x;
                ApplyFilterAction?.Invoke();
            });
        }
    }

    /// <summary>
    /// Options are the integers from AgeBoundaries[0] to AgeBoundaries[1] inclusive; with 16 and
    /// 40, index 0 is 16 and index 24 is 40. The defaults are set before the listeners are added,
    /// so they leave savedFilters alone.
    /// </summary>
    private void SetupAge() {
        ageFromDropdown.ClearOptions();
        ageToDropdown.ClearOptions();
        List<string> opts = new List<string>();
        for (int i = config.AgeBoundaries[0]; i <= config.AgeBoundaries[1]; i++) {
            opts.Add(i.ToString());
        }
        ageFromDropdown.AddOptions(opts);
        ageToDropdown.AddOptions(opts);

        ageFromDropdown.value = 0;
        ageToDropdown.value = ageToDropdown.options.Count - 1;

        ageFromDropdown.onValueChanged.RemoveAllListeners();
        ageFromDropdown.onValueChanged.AddListener(delegate (int low) {
            // Moving From past To snaps From back to To's index; that assignment fires this
            // listener again with an equal index, which then takes the save branch.
            if (low > ageToDropdown.value) {
                ageFromDropdown.value = ageToDropdown.value;
            } else {
                savedFilters.ageRange[0] = DropdownValueToInt(ageFromDropdown);
                if (!savedFilters.userHasModifiedValues && isInitialized) {
                    savedFilters.userHasModifiedValues = true;
                }
                // Applying is deferred through the tracker instead of running on every change.
                tracker.UpdateTracker(this, UpdateAge);
            }
        });

        ageToDropdown.onValueChanged.RemoveAllListeners();
        ageToDropdown.onValueChanged.AddListener(delegate (int high) {
            if (high < ageFromDropdown.value) {
                ageToDropdown.value = ageFromDropdown.value;
            } else {
                savedFilters.ageRange[1] = DropdownValueToInt(ageToDropdown);
                if (!savedFilters.userHasModifiedValues && isInitialized) {
                    savedFilters.userHasModifiedValues = true;
                }
                tracker.UpdateTracker(this, UpdateAge);
            }
        });

        if (savedFilters.userHasModifiedValues) {
            ageFromDropdown.SetValueWithoutNotify(IntToDropdownValue(ageFromDropdown, savedFilters.ageRange[0]));
            // Both age dropdowns hold the same options, so an index found in ageFromDropdown is
            // valid for ageToDropdown; true falls back to the last option when the saved age is
            // not listed.
            ageToDropdown.SetValueWithoutNotify(IntToDropdownValue(ageFromDropdown, savedFilters.ageRange[1], true));
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so each registration leads to one apply.
    /// </summary>
    private void UpdateAge() {
        tracker.DeselectAction -= UpdateAge;
        ApplyFilterAction?.Invoke();
    }

    /// <summary>
    /// Each raw strength is mapped to its display value, parsed, rounded and deduplicated, so
    /// dropdown indices do not match raw strengths and several raw values can share one option;
    /// unparseable ones become "-1".
    /// </summary>
    private void SetupStrength() {
        strengthFromDropdown.ClearOptions();
        strengthToDropdown.ClearOptions();

        List<string> opts = new List<string>();
        for (int i = config.StrengthBoundaries[0]; i <= config.StrengthBoundaries[1]; i++) {
            float tmpFloatHolder;
            opts.Add((float.TryParse(((float)i).GetDisplayValue(), out tmpFloatHolder)) ? Mathf.RoundToInt(tmpFloatHolder).ToString() : (-1).ToString());
        }
        opts = opts.Distinct().ToList();
        strengthFromDropdown.AddOptions(opts);
        strengthToDropdown.AddOptions(opts);

        strengthFromDropdown.value = 0;
        strengthToDropdown.value = strengthToDropdown.options.Count - 1;

        strengthFromDropdown.onValueChanged.RemoveAllListeners();
        strengthFromDropdown.onValueChanged.AddListener(delegate (int low) {
            if (low > strengthToDropdown.value) {
                strengthFromDropdown.value = strengthToDropdown.value;
            } else {
                savedFilters.strengthRange[0] = DropdownValueToInt(strengthFromDropdown);
                if (!savedFilters.userHasModifiedValues && isInitialized) {
                    savedFilters.userHasModifiedValues = true;
                }
                tracker.UpdateTracker(this, UpdateStrength);
            }
        });

        strengthToDropdown.onValueChanged.RemoveAllListeners();
        strengthToDropdown.onValueChanged.AddListener(delegate (int high) {
            if (high < strengthFromDropdown.value) {
                strengthToDropdown.value = strengthFromDropdown.value;
            } else {
                savedFilters.strengthRange[1] = DropdownValueToInt(strengthToDropdown);
                if (!savedFilters.userHasModifiedValues && isInitialized) {
                    savedFilters.userHasModifiedValues = true;
                }
                tracker.UpdateTracker(this, UpdateStrength);
            }
        });

        if (savedFilters.userHasModifiedValues) {
            strengthFromDropdown.SetValueWithoutNotify(IntToDropdownValue(strengthFromDropdown, savedFilters.strengthRange[0]));
            // Same cross-dropdown index lookup as for age, since both strength dropdowns share one
            // option list.
            strengthToDropdown.SetValueWithoutNotify(IntToDropdownValue(strengthFromDropdown, savedFilters.strengthRange[1], true));
        }
    }

    private void UpdateStrength() {
        tracker.DeselectAction -= UpdateStrength;
        ApplyFilterAction?.Invoke();
    }

    /// <summary>
    /// Starts at 999999999 before the listener is bound; the listener casts the spin box value to
    /// int and stores it as the saved cap.
    /// </summary>
    private void SetupMarketworth() {
        marketworthSpinBox.SetValue(999999999, true);
        marketworthSpinBox.onValueChanged.RemoveAllListeners();
        marketworthSpinBox.onValueChanged.AddListener(delegate (string stringValue) {
            savedFilters.Marketworth = (int)marketworthSpinBox.GetCurrentValue();
            if (!savedFilters.userHasModifiedValues && isInitialized) {
                savedFilters.userHasModifiedValues = true;
            }
            tracker.UpdateTracker(this, UpdateMarketworth);
        });
        if (savedFilters.userHasModifiedValues) {
            marketworthSpinBox.SetValue(savedFilters.Marketworth, false);
        }
    }

    private void UpdateMarketworth() {
        tracker.DeselectAction -= UpdateMarketworth;
        ApplyFilterAction?.Invoke();
    }

    /// <summary>
    /// Options are the current game year and the five years after it; the default selects the last
    /// one.
    /// </summary>
    private void SetupContractEnd() {
        contractEndDropdown.ClearOptions();
        List<string> opts = new List<string>();
        int startingYear = GameManager.Instance.Calendar.GetCurrentDate().GetYear();
        for (int i = startingYear; i < startingYear + 6; i++) {
            opts.Add(i.ToString());
        }
        contractEndDropdown.AddOptions(opts);
        contractEndDropdown.value = opts.Count - 1;
        contractEndDropdown.onValueChanged.RemoveAllListeners();
        contractEndDropdown.onValueChanged.AddListener(delegate (int value) {
            savedFilters.ContractEnd = DropdownValueToInt(contractEndDropdown);
            if (!savedFilters.userHasModifiedValues && isInitialized) {
                savedFilters.userHasModifiedValues = true;
            }
            tracker.UpdateTracker(this, UpdateContractEnd);
        });
        if (savedFilters.userHasModifiedValues) {
            // A saved year outside the list, such as the constructor default 9999, falls back to
            // the last option.
            contractEndDropdown.SetValueWithoutNotify(IntToDropdownValue(contractEndDropdown, savedFilters.ContractEnd, true));
        }
    }

    private void UpdateContractEnd() {
        tracker.DeselectAction -= UpdateContractEnd;
        ApplyFilterAction?.Invoke();
    }

    /// <summary>
    /// Linear search by option text that returns the first match; when nothing matches it returns
    /// 0, or the last index when lastValIfFail is set.
    /// </summary>
    private int IntToDropdownValue(TMP_Dropdown dd, int num, bool lastValIfFail = false) {
        for (int i = 0; i < dd.options.Count; i++) {
            int ddOption;
            if (int.TryParse(dd.options[i].text, out ddOption)) {
                if (ddOption == num) {
                    return i;
                }
            }
        }
        return (lastValIfFail) ? dd.options.Count - 1 : 0;
    }

    /// <summary>
    /// Reads the selected option's text as an int and returns 0 if it does not parse.
    /// </summary>
    private int DropdownValueToInt(TMP_Dropdown dd) {
        int curOption;
        return (int.TryParse(dd.options[dd.value].text, out curOption)) ? curOption : 0;
    }
}
