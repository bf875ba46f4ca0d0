/*
 * Sets up the kicker filter controls (position toggles, a transfer-type dropdown, age and strength
 * range sliders, contract-end and market-worth sliders) and tests single kickers against their
 * current values. SetupKickerFilters resets every control to its widest setting and rewires the
 * slider labels. DoesKickerPassFilter reads the controls at call time. Subscribers of
 * ApplyFilterAction run only when the apply button is clicked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using System.Collections.Generic;

public class KickerTableFilter : MonoBehaviour
{
    #region Sub-Objects
    public Toggle positionGKToggle;
    public Toggle positionDEFToggle;
    public Toggle positionMIDToggle;
    public Toggle positionFWDToggle;

    public CM_DropDown transferOptionsDropDown;

    public CellComponentSlider contractUntilSlider;
    public CellComponentSlider marketworthSlider;

    public RangeSlider AgeSlider;
    public RangeSlider StrengthSlider;

    public TextMeshProUGUI AgeLowerLimit;
    public TextMeshProUGUI AgeUpperLimit;
    public TextMeshProUGUI StrengthLowerLimit;
    public TextMeshProUGUI StrengthUpperLimit;

    public Button ApplyFilterButton;
    /// <summary>
    /// Invoked through a null check, so the apply button does nothing harmful when no subscriber is
    /// attached.
    /// </summary>
    public UnityAction ApplyFilterAction;
    #endregion

    /// <summary>
    /// Filled lazily by GetPositionState on its first call.
    /// </summary>
    private Dictionary<Kicker.Positions, bool> posFilter = new Dictionary<Kicker.Positions, bool>();

    /// <summary>
    /// Old listeners are removed before new ones are added, so calling this again does not stack
    /// handlers.
    /// </summary>
    public void SetupKickerFilters()
    {
        // The age check is inclusive, so kickers aged 18 through 45 pass at the default setting.
        AgeSlider.MinValue = 18f;
        AgeSlider.MaxValue = 45f;
        AgeSlider.LowValue = AgeSlider.MinValue;
        AgeSlider.HighValue = AgeSlider.MaxValue;

        // Strength bounds come from the first two entries of the configured boundaries.
        StrengthSlider.MinValue = GameDesignData.KickerAttributes.Config.StrengthBoundaries[0];
        StrengthSlider.MaxValue = GameDesignData.KickerAttributes.Config.StrengthBoundaries[1];
        StrengthSlider.LowValue = StrengthSlider.MinValue;
        StrengthSlider.HighValue = StrengthSlider.MaxValue;

        AgeLowerLimit.text = ((int)AgeSlider.MinValue).ToString();
        AgeUpperLimit.text = ((int)AgeSlider.MaxValue).ToString();
        StrengthLowerLimit.text = StrengthSystemExtension.GetDisplayValue((int)StrengthSlider.MinValue);
        StrengthUpperLimit.text = StrengthSystemExtension.GetDisplayValue((int)StrengthSlider.MaxValue);

        AgeSlider.OnValueChanged.RemoveAllListeners();
        AgeSlider.OnValueChanged.AddListener((low, high) =>
        {
            AgeLowerLimit.text = ((int)low).ToString();
            AgeUpperLimit.text = ((int)high).ToString();
        });

        StrengthSlider.OnValueChanged.RemoveAllListeners();
        StrengthSlider.OnValueChanged.AddListener((low, high) =>
        {
            StrengthLowerLimit.text = ((int)low).ToString();
            StrengthUpperLimit.text = ((int)high).ToString();
        });

        // Set without notify so restoring the defaults fires none of the toggle events.
        positionGKToggle.SetIsOnWithoutNotify(true);
        positionGKToggle.onValueChanged.RemoveAllListeners();
        positionGKToggle.onValueChanged.AddListener((value) =>
        {

        });
        positionDEFToggle.SetIsOnWithoutNotify(true);
        positionDEFToggle.onValueChanged.RemoveAllListeners();
        positionDEFToggle.onValueChanged.AddListener((value) =>
        {

        });
        positionMIDToggle.SetIsOnWithoutNotify(true);
        positionMIDToggle.onValueChanged.RemoveAllListeners();
        positionMIDToggle.onValueChanged.AddListener((value) =>
        {

        });
        positionFWDToggle.SetIsOnWithoutNotify(true);
        positionFWDToggle.onValueChanged.RemoveAllListeners();
        positionFWDToggle.onValueChanged.AddListener((value) =>
        {

        });
        // Each option's current text is used as a localization key and replaced by the translated
        // text.
        foreach (TMP_Dropdown.OptionData dropdownOption in transferOptionsDropDown.options)
        {
            dropdownOption.text = SettingsService.GetLocalizedText(dropdownOption.text, LocalizationManager.Category.Words);
        }
        transferOptionsDropDown.onValueChanged.RemoveAllListeners();
        transferOptionsDropDown.onValueChanged.AddListener((value) =>
        {

        });


        // The contract slider starts at its maximum of 2100, so no contract end year up to 2100 is
        // excluded at first.
        contractUntilSlider.CellSlider.minValue = GameDesignData.SeasonData.StartYear + 1;
        contractUntilSlider.CellSlider.maxValue = 2100;
        contractUntilSlider.SetSlider(contractUntilSlider.CellSlider.maxValue);
        contractUntilSlider.SetText(contractUntilSlider.CellSlider.value.ToString());

        // Market worth is in thousands. The maximum 999999 lets values up to 999,999,000 pass.
        marketworthSlider.CellSlider.minValue = 0;
        marketworthSlider.CellSlider.maxValue = 999999;
        marketworthSlider.SetSlider(marketworthSlider.CellSlider.maxValue);

        string marketworthValueText = marketworthSlider.CellSlider.maxValue.ToString();
        marketworthValueText += "K €";
        marketworthSlider.SetText(marketworthValueText);

        contractUntilSlider.CellSlider.onValueChanged.RemoveAllListeners();
        contractUntilSlider.CellSlider.onValueChanged.AddListener((value) =>
        {

            contractUntilSlider.SetText(value.ToString());
        });

        marketworthSlider.CellSlider.onValueChanged.RemoveAllListeners();
        marketworthSlider.CellSlider.onValueChanged.AddListener((value) =>
        {
            marketworthValueText = value.ToString();
            marketworthValueText += "K €";
            marketworthSlider.SetText(marketworthValueText);
        });

        ApplyFilterButton.onClick.RemoveAllListeners();
        ApplyFilterButton.onClick.AddListener(() =>
        {
            ApplyFilterAction?.Invoke();
        });

    }

    /// <summary>
    /// Checks run in order and the first failure returns false. A dropdown value of 0 accepts any
    /// transfer type. Any other value must equal the integer value of k.Transfer; for example,
    /// dropdown 2 passes only kickers whose Transfer casts to 2.
    /// </summary>
    public bool DoesKickerPassFilter(Kicker k)
    {
        if (transferOptionsDropDown.value != 0 && (int)k.Transfer != transferOptionsDropDown.value)
        {
            return false;
        }
        if (GetPositionState(k.Position) == false)
        {
            return false;
        }

        // Both range checks include their bounds.
        if (k.Age < AgeSlider.LowValue || k.Age > AgeSlider.HighValue)
        {
            return false;
        }
        if (k.Strength < StrengthSlider.LowValue || k.Strength > StrengthSlider.HighValue)
        {
            return false;
        }
        // Clubless kickers skip the contract check and have no contract end year.
        if (k.CurrentClub != null && k.GetCurrentContract().GetEndDate().GetYear() > contractUntilSlider.CellSlider.value)
        {
            return false;
        }
        // The slider value is multiplied by 1000 before comparing. For example, slider 500 lets a
        // market worth of up to 500000 pass.
        if (k.MarketWorth > (decimal)(marketworthSlider.CellSlider.value * 1000))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rereads all four toggles on every call, so the dictionary always mirrors their current
    /// state. A position other than these four has no key and the lookup throws.
    /// </summary>
    private bool GetPositionState(Kicker.Positions pos)
    {


        if (posFilter.Count == 0)
        {
            posFilter = new Dictionary<Kicker.Positions, bool>();
            posFilter.Add(Kicker.Positions.Goalkeeper, positionGKToggle.isOn);
            posFilter.Add(Kicker.Positions.Forward, positionFWDToggle.isOn);
            posFilter.Add(Kicker.Positions.Defense, positionDEFToggle.isOn);
            posFilter.Add(Kicker.Positions.Midfield, positionMIDToggle.isOn);
        }

        posFilter[Kicker.Positions.Goalkeeper] = positionGKToggle.isOn;
        posFilter[Kicker.Positions.Forward] = positionFWDToggle.isOn;
        posFilter[Kicker.Positions.Defense] = positionDEFToggle.isOn;
        posFilter[Kicker.Positions.Midfield] = positionMIDToggle.isOn;

        return posFilter[pos];
    }
}
