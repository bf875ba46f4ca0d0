/*
 * Drives one seat category row of friendly match settings. The seat count is fixed by Init, while
 * the entry fee changes through the increase and decrease buttons or the typed field. Decreasing
 * stops at one, increasing stops at the upper limit, and a typed fee is held between both. Each
 * change recomputes the maximum as fee times seats and redraws through SetText. Init must run
 * first, since it wires the buttons and sets the starting fee.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FriendlyMatchSettingsElement : MonoBehaviour
{
    [SerializeField]
    private FriendlyMatchSeatSettingContainer.ESeat _type;
    [SerializeField]
    private TextMeshProUGUI _numbersOfSeats;
    [SerializeField]
    private Button _decreaseButton;
    [SerializeField]
    private Button _increaseButton;
    [SerializeField]
    private TMP_InputField _entryFee;
    [SerializeField]
    private TextMeshProUGUI _maximumText;
    [SerializeField]
    private int _upperLimit;
    [SerializeField]
    private decimal _steps = decimal.One;
    private decimal _fee;
    private int _basicSeats;
    private decimal _maximum;

    public FriendlyMatchSeatSettingContainer.ESeat Type { get { return _type; } }
    public Button DecreaseButton { get { return _decreaseButton; } }
    public Button IncreaseButton { get { return _increaseButton; } }

    public int GetSeats()
    {
        return _basicSeats;
    }
    public decimal GetMaximum()
    {
        return _maximum;
    }

    public void Init(int basicSeats, decimal basicFee)
    {
        _fee = basicFee;
        _basicSeats = basicSeats;
        // The starting maximum is seats times fee, so 500 seats at 3 gives 1500; the given fee is
        // not clamped here.
        _maximum = basicSeats * basicFee;

        // Clearing the listeners first leaves each button with one handler even when Init is
        // called again.
        _decreaseButton.onClick.RemoveAllListeners();
        _increaseButton.onClick.RemoveAllListeners();

        _decreaseButton.onClick.AddListener(() => { DecreaseButtonPressed(); });
        _increaseButton.onClick.AddListener(() => { IncreaseButtonPressed(); });

        SetText();

        if (_entryFee)
        {
            _entryFee.onEndEdit.AddListener(ValueChanged);
        }
    }
    public decimal GetFee()
    {
        return _fee;
    }

    public void IncreaseButtonPressed()
    {
        Debug.Log("Increase " + _fee);
        _fee += _steps;
        // With fee 9.5, step 1 and limit 10, the sum 10.5 is cut to 10.
        if (_fee >= _upperLimit)
        {
            _fee = _upperLimit;
        }
        Debug.Log("AfterIncrease " + _fee);
        _maximum = _fee * _basicSeats;
        SetText();
    }
    public void DecreaseButtonPressed()
    {
        _fee -= _steps;
        // Below one the fee is set to one, so the maximum then equals the seat count.
        if (_fee < decimal.One)
        {
            _fee = decimal.One;
            _maximum = _basicSeats;
        }
        else
        {
            _maximum = _fee * _basicSeats;
        }
        
        SetText();
    }

    private void SetText()
    {
        _numbersOfSeats.text = _basicSeats.ToString();
        if (_entryFee != null)
        {
            _entryFee.text = GUIUtilities.ConvertDecimalToString(_fee, 0);
        }
        _maximumText.text = GUIUtilities.ConvertDecimalToString(_maximum, 0);
    }

    private void ValueChanged(string typedFee)
    {
        // Currency signs are stripped only at the ends, and a comma becomes a point, so "€12,5"
        // ends up as "12.5".
        var feeText = typedFee.Trim('€', '$');
        if (feeText.Contains(","))
        {
            feeText = feeText.Replace(",", ".");
        }
        // The point is read as the decimal separator in every culture; text that is not a number
        // keeps the previous fee.
        _fee = decimal.TryParse(feeText, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal typedValue) ? typedValue : _fee;
        // The typed value is held between one and the upper limit before the maximum is
        // recomputed.
        if (_fee > _upperLimit)
        {
            _fee = _upperLimit;
        }
        if (_fee < decimal.One)
        {
            _fee = decimal.One;
        }
        _maximum = _fee * _basicSeats;
        SetText();
    }
}
