/*
 * A numeric input box that keeps a decimal value between MinValue and MaxValue and shows it in a
 * TMP input field with up and down buttons, plus optional mouse-wheel stepping. Typed text, button
 * clicks, wheel scrolls and calls from code all pass through SetValue. SetValue reduces the text
 * to digits, parses and clamps it, formats it for display, writes it back into the field and
 * raises onValueChanged. The up and down buttons add or subtract a step that
 * GetCurrentStepIncrement and GetCurrentStepDecrement derive from the digit count of the current
 * value. Awake wires every listener and sets the starting value, so all references must be
 * assigned before it runs.
 */
using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class SpinBox : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public enum MaxValueOptions { DecimalMaxValue, IntMaxValue, Custom }
    public enum FormattingTypes { None, Currency, CurrencyNoCents, CurrencyAbbreviated, Percentage, Years, Games, ThousandSeparator}

    public enum IncrementTypes { Dynamic, Custom }

    [Header("SpinBox Config")]
    [SerializeField]
    private bool _interactable = true;
    [SerializeField]
    [Tooltip("Custom MaxValue is only in effect if MaxValueOption is Set to 'Custom'")]
    private int MaxValue_Custom = 10;

    /// <summary>
    /// A negative value means no value was set from code: InitialValue then falls back to the
    /// serialized _initialValue, and MaxValue falls back to the MaxValueOption choice.
    /// </summary>
    private decimal _initialDecValue = -1;
    private decimal _maxDecValue = -1;

    [Tooltip("Custom Increment is only in effect if IncrementType is Set to 'Custom'. Value is Mathf.Absolute")]
    public int Increment_Custom = 10;

    [Space]
    public int CharacterLimit = 12;
    [Tooltip("Example:\nNone = 1000\nCurrency = 1.000,00 €\nCurrencyNoCents = 1.000 €\nCurrencyAbbreviated = 1K € (Only above 1000)\nYears = 1 Year, 2 Years...\nGames = 1 Match, 2 Matches...\nThousand Separator = 100, 1.000, 10.000, 1.234.567")]
    public FormattingTypes Formatting = FormattingTypes.CurrencyNoCents;

    public bool Interactable
    {
        get
        {
            return _interactable;
        }
        set
        {
            _interactable = value;
            SetInteractive(_interactable);
        }
    }

    /// <summary>
    /// In this class only Awake reads this, so assigning it afterwards does not move the current
    /// value.
    /// </summary>
    public decimal InitialValue { get { return _initialDecValue < 0 ? _initialValue : _initialDecValue; } set { _initialDecValue = value; } }
    /// <summary>
    /// GetMaxValue uses a stored value only when it is zero or more, so assigning a negative number
    /// brings back the MaxValueOption result.
    /// </summary>
    public decimal MaxValue { get { return GetMaxValue(); } set { _maxDecValue = value; } }

    [SerializeField]
    private int _initialValue;
    public int MinValue;
    public MaxValueOptions MaxValueOption;

    [Space]
    public IncrementTypes IncrementType;
    [Tooltip("If Min Increment > 0, increment will start at Min Increment ignoring Dynamic Increment up until Current Value reaches Min Increment (Only applies to Increment Type: Dynamic)")]
    public int MinIncrement;

    [Space]
    [Tooltip("True: Makes it possible to scroll Up/Down while hovering over this Element to increase/decrease current Box value. (Same behaviour as Up/Down Arrows)")]
    public bool EnableMouseWheelControl;

    [Header("Debug")]
    [SerializeField]
    private bool DebugLogValues;

    [Header("References")]
    #region References
    public Image Background;
    public TMP_InputField InputField;
    public Button UpButton;
    public Button DownButton;

    [HideInInspector]
    public UnityEvent<string> onValueChanged;
    [HideInInspector]
    public UnityEvent<string> onEndEdit;

    [HideInInspector]
    public UnityEvent<string> onUpButtonClicked;
    [HideInInspector]
    public UnityEvent<string> onDownButtonClicked;
    #endregion

    /// <summary>
    /// Always stored already clamped. displayValue holds the formatted text that was last written
    /// into InputField.
    /// </summary>
    private decimal currentValue;
    private string displayValue;

    /// <summary>
    /// Set by the pointer handlers so that Update reads the wheel only while the pointer is over
    /// this box.
    /// </summary>
    private bool isMouseHoveringOverThis;

    void Awake()
    {
        // This listener is registered before the initial SetValue at the end of Awake, so that
        // first value is logged too when DebugLogValues is on.
        onValueChanged.AddListener((string input) => {
            if(DebugLogValues)
                Debug.Log("SpinBox Debug: " + gameObject.name + "(SpinBox) Current Value: " + currentValue.ToString() + "; Display Value: " + displayValue + "; Current Increment: " + GetCurrentStepIncrement() + "; Current Decrement: " + GetCurrentStepDecrement() + "; Max Value: " + MaxValue);
        });

        InputField.onEndEdit.AddListener((string input) => {
            SetValue(input); //Invokes 'onValueChanged' as well
            onEndEdit.Invoke(input); //Invokes onEndEdit and passes the entered text
        });

        UpButton.onClick.AddListener(() =>
        {
            // The sum may pass the limits for a moment; it is clamped here, and SetValue parses
            // and clamps it again.
            currentValue += GetCurrentStepIncrement();
            currentValue = DecimalClamp(currentValue, (decimal)MinValue, MaxValue);
            SetValue(currentValue); //Invokes 'onValueChanged' as well
            onUpButtonClicked.Invoke(currentValue.ToString()); //Invokes onUpButtonClicked and passes current value as a string
        });
        DownButton.onClick.AddListener(() =>
        {
            currentValue -= GetCurrentStepDecrement();
            currentValue = DecimalClamp(currentValue, (decimal)MinValue, MaxValue);
            SetValue(currentValue); //Invokes 'onValueChanged' as well
            onDownButtonClicked.Invoke(currentValue.ToString()); //Invokes onDownButtonClicked and passes current value as a string
        });

        if (InputField.characterLimit != 0)
            Debug.LogWarning("Character Limit in InputField GameObject was not 0 during Start! Character limit should be set through SpinBox Script on the SpinBox GameObject to avoid confusion!", InputField.gameObject);

        InputField.characterLimit = CharacterLimit; //Sets Character limit on this SpinBox (Through Character limit attribute on script)
        SetValue(DecimalClamp(InitialValue, MinValue, MaxValue), false); //Sets current value during initialization and does not raise the onValueChanged event during calling
    }

    public decimal GetCurrentValue()
    {
        return currentValue;
    }
    public string GetCurrentDisplayValue()
    {
        return displayValue;
    }

    public decimal GetCurrentStepIncrement()
    {
        switch (IncrementType)
        {
            case IncrementTypes.Dynamic:
                if (MinIncrement > 0)
                {
                    // Compares digit counts. With MinIncrement 1000 (4 digits), 25000 has 5 digits
                    // and steps by DecimalPosition, 10^(5-2) = 1000. A value of 500 still steps by
                    // 1000.
                    if(currentValue.ToString().Length >= MinIncrement.ToString().Length + 1) //Clicking up on MinIncrement should not go down to 100,000.9 instead of 101,000!
                        return DecimalPosition(currentValue);
                    return MinIncrement;
                }

                // Without MinIncrement the step grows with the value: 7 steps by 1, 45 by 10, 350
                // by 10^(3-2) = 10 and 4500 by 100.
                if (currentValue < 10)
                    return 1;
                if (currentValue < 100)
                    return 10;
                return DecimalPosition(currentValue);
            case IncrementTypes.Custom:
                return Mathf.Abs(Increment_Custom);
            // Reached only for an IncrementType outside the declared members; it repeats the
            // Dynamic rules without MinIncrement.
            default:
                if (currentValue < 10)
                    return 1;
                if (currentValue < 100)
                    return 10;
                return DecimalPosition(currentValue);
        }
    }

    public decimal GetCurrentStepDecrement()
    {
        switch (IncrementType)
        {
            case IncrementTypes.Dynamic:
                if (MinIncrement > 0)
                {
                    if (currentValue.ToString().Length >= MinIncrement.ToString().Length + 1) //Clicking down on MinIncrement should not lead to 101,000 instead of 1,000!
                    {
                        // Same digit-boundary rule as the one explained below, applied once the
                        // value has more digits than MinIncrement.
                        if (DecimalPosition(currentValue) > DecimalPosition(currentValue - DecimalPosition(currentValue)))
                            return DecimalPosition(currentValue, 3);
                        return DecimalPosition(currentValue);
                    }
                    return MinIncrement;
                }

                // These thresholds are tested on the value after the step. So 10 goes down by 1 to
                // 9, and 100 goes down by 10 to 90, matching the steps Up uses from 9 and from 90.
                if (currentValue - 1 < 10)
                    return 1;
                if (currentValue - 10 < 100)
                    return 10;

                // When the normal step would drop the value to fewer digits, a step one tenth as
                // large is used instead, so Down then Up returns to the start. At 1000,
                // DecimalPosition gives 100, but 900 would step by 10, so the step is 10^(4-3) =
                // 10. That gives 990, and Up from 990 goes back to 1000.
                if(DecimalPosition(currentValue) > DecimalPosition(currentValue - DecimalPosition(currentValue)))
                    return DecimalPosition(currentValue, 3);
                return DecimalPosition(currentValue);
            case IncrementTypes.Custom:
                return Mathf.Abs(Increment_Custom);
            // Reached only for an IncrementType outside the declared members. Unlike Dynamic, it
            // tests the thresholds on the value before the step.
            default:
                if (currentValue < 10)
                    return 1;
                if (currentValue < 100)
                    return 10;

                if (DecimalPosition(currentValue) > DecimalPosition(currentValue - DecimalPosition(currentValue)))
                    return DecimalPosition(currentValue, 3);
                return DecimalPosition(currentValue);
        }
    }

    #region SetValue - Call This To Set Current Value of SpinBox Programmatically
    /// <summary>
    /// Sets SpinBox current value from a string
    /// </summary>
    public void SetValue(string value, bool notify = true)
    {
        // With notify true, the event carries the text exactly as passed in, not the clamped
        // value, and it fires even if parsing fails. With notify false, SetSpinBoxData raises the
        // event itself, but only after a successful parse, and passes the clamped value.
        SetSpinBoxData(value, notify);
        if(notify)
            onValueChanged.Invoke($"{value}");
    }
    /// <summary>
    /// Sets SpinBox current value from a decimal value
    /// </summary>
    public void SetValue(decimal value, bool notify = true)
    {
        // Every numeric overload ends here and goes through the same text parsing as typed input.
        SetValue(value.ToString(), notify);
    }
    /// <summary>
    /// Sets SpinBox current value from an integer value
    /// </summary>
    public void SetValue(int value, bool notify = true)
    {
        SetValue((decimal)value, notify);
    }
    /// <summary>
    /// Sets SpinBox current value from a float value
    /// </summary>
    public void SetValue(float value, bool notify = true)
    {
        SetValue((decimal)value, notify);
    }
    #endregion

    public void SetInteractive(bool active)
    {
        InputField.interactable = active;
        Background.gameObject.SetActive(active);
        UpButton.interactable = active;
        UpButton.gameObject.SetActive(active);
        DownButton.interactable = active;
        DownButton.gameObject.SetActive(active);

        // This overwrites the inspector setting, so turning interaction back on also turns
        // mouse-wheel stepping on.
        EnableMouseWheelControl = active;
    }

    private void SetSpinBoxData(string value, bool notify)
    {
        decimal result;
        // Null or empty input counts as 0. Input at least as long as the text of decimal.MaxValue
        // (29 characters) is replaced by that maximum before digits are extracted. Text with no
        // digits, such as "abc", becomes an empty string and fails to parse.
        if (decimal.TryParse(StringToRawNumbers(string.IsNullOrEmpty(value) ? "0" : value.Length >= decimal.MaxValue.ToString().Length ? decimal.MaxValue.ToString() : value), out result))
        {
            // Clamped here as well, so typed or pasted values cannot leave the MinValue to
            // MaxValue range.
            currentValue = DecimalClamp(result, MinValue, MaxValue);

            displayValue = FormatDecimal(currentValue);
            // Writing the formatted text back replaces whatever the user typed.
            InputField.text = displayValue;

            if(!notify) //If 'notify' was toggled and an event present, current value was already notified with this event, skips second notify call
                onValueChanged.Invoke($"{currentValue}");
        }
        else
        {
            // On failure, currentValue, displayValue and the field text keep their previous
            // values, and no event is raised here.
            Debug.LogException(new FormatException("Could not parse Input value as Decimal! Tried to parse: " + value));
        }
    }

    private string StringToRawNumbers(string str)
    {
        // The class [\D+] matches any non-digit character, so signs and separators are removed
        // too.
        return Regex.Replace(str, @"[\D+]", ""); //Removes all non-number characters to support pasting special chars into the SpinBox Input Field! Example (1.339,53asdasd€) -> 133953
    }

    private decimal DecimalClamp(decimal value, decimal min, decimal max)
    {
        if (value > max)
            return max;
        if (value < min)
            return min;
        return value;
    }
    private decimal GetMaxValue()
    {
        if (_maxDecValue >= 0) //If _maxDecValue was set from outside
            return _maxDecValue;

        switch (MaxValueOption)
        {
            case MaxValueOptions.DecimalMaxValue:
                return decimal.MaxValue; //Returns the biggest value a decimal type value can hold (currently 79228162514264337593543950335)
            case MaxValueOptions.IntMaxValue:
                return int.MaxValue; //Returns the biggest value an integer can hold (currently 2147483647)
            case MaxValueOptions.Custom:
                return MaxValue_Custom;
            default:
                return decimal.MaxValue;
        }
    }

    private string FormatDecimal(decimal value)
    {
        switch (Formatting)
        {
            case FormattingTypes.None:
                return value.ToString();
            case FormattingTypes.Currency:
                return GUIUtilities.ConvertDecimalToString(value);
            case FormattingTypes.CurrencyNoCents:
                return GUIUtilities.ConvertDecimalToStringNoCents(value);
            case FormattingTypes.CurrencyAbbreviated:
                return GUIUtilities.GetCurrencyoTokenNumberString(value);
            case FormattingTypes.Percentage:
                return value.ToString() + " %";
            case FormattingTypes.Years:
                // The singular word is used only for exactly 1; the word itself comes from
                // SettingsService localization.
                return value.ToString() + " " + SettingsService.GetLocalizedWord(value == 1 ? "Year" : "Years");
            case FormattingTypes.Games:
                return value.ToString() + " " + SettingsService.GetLocalizedWord(value == 1 ? "Match" : "Matches");
            case FormattingTypes.ThousandSeparator:
                // Values below 1000 need no separator and are printed unchanged.
                return value >= 1000 ? GUIUtilities.ConvertIntToStringWithThousandSeparator((int)value, true) : value.ToString();
            default:
                return value.ToString();
        }
    }

    private decimal DecimalPosition(decimal val, int offset = 2)
    {
        // Returns 10 raised to the length of the value's text minus offset. 4500 has 4 characters,
        // which gives 10^2 = 100 with the default offset and 10 with offset 3.
        return (decimal)Mathf.Pow(10, val.ToString().Length - offset);
    }

    private void Update()
    {
        if (EnableMouseWheelControl && isMouseHoveringOverThis)
        {
            // Invoking the button events directly means a scroll step runs the same add, clamp and
            // notify path as a click. Up is skipped once the value reaches MaxValue, and Down once
            // it reaches 0.
            if(currentValue < MaxValue && Input.GetAxis("Mouse ScrollWheel") > 0f)
                UpButton.onClick.Invoke();
            if(currentValue > 0 && Input.GetAxis("Mouse ScrollWheel") < 0f)
                DownButton.onClick.Invoke();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isMouseHoveringOverThis = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        isMouseHoveringOverThis = false;
    }
}
