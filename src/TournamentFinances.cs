/*
 * Shows the player's credit, the seed capital each club pays and the resulting prize pool.
 * CalculateFinances takes the per-club seed capital and multiplies it by eight to get the pool. It
 * flags itself invalid and tints the pay text when the seed exceeds the credit. Each prize
 * container then shows its share of the pool and its placement counted from 1.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TournamentFinances : MonoBehaviour
{
    [System.Serializable]
    public class Container
    {
        public TournamentFinancesDistribution distribution;
        public TextMeshProUGUI _placementValue;
        public TextMeshProUGUI _placement;

        public void SetValue(decimal maxValue)
        {
            // The distribution cuts the share to whole units before it is formatted.
            _placementValue.text = GUIUtilities.ConvertDecimalToString((decimal)distribution.GetValue((float)maxValue));
            // Placement is counted from zero, so First shows 1.
            _placement.text = ((int)distribution.Placement+1).ToString();
        }
    }
    [SerializeField] private TextMeshProUGUI _finances;
    [SerializeField] private TextMeshProUGUI _payValue;
    [SerializeField] private List<Container> _winningPrice;
    [SerializeField] private TextMeshProUGUI _alTogether;
    [SerializeField] private Color _expensiveColor = Color.white;
    private decimal _initialCapital;
    private decimal _playerCredit;
    private decimal _maxValue;
    private Color _defaultColor;
    private bool _isValid;
    public bool IsValid { get { return _isValid; } }
    public decimal GetTournamentInitialCapital()
    {
        return _initialCapital;
    }

    public void Init(decimal playerCredit)
    {
        // The pay text's original color is kept so that CalculateFinances can restore it after
        // applying the expensive tint.
        _defaultColor = _payValue.color;
        _initialCapital = 0;
        _playerCredit = playerCredit;
        _finances.text = GUIUtilities.ConvertDecimalToString(_playerCredit);
        _payValue.text = GUIUtilities.ConvertDecimalToString(_initialCapital);
    }

    public void CalculateFinances(decimal defaultValue)
    {
        _initialCapital = defaultValue;
        // Eight clubs each pay the seed, so 1500 gives a pool of 12000.
        _maxValue = defaultValue * 8;
        _payValue.text = GUIUtilities.ConvertDecimalToString(_initialCapital);
        // A seed equal to the credit still counts as affordable.
        if(_initialCapital > _playerCredit)
        {
            _isValid = false;
            _payValue.color = _expensiveColor;
        }
        else
        {
            _isValid = true;
            _payValue.color = _defaultColor;
        }
        SetTextField(defaultValue);
        _alTogether.text = GUIUtilities.ConvertDecimalToString(_maxValue);
    }

    public void LoadData(TournamentData data)
    {
        // The int cast drops any fraction, so 1500.75 loads as 1500.
        CalculateFinances((int)data.Money);
    }

    private void SetTextField(decimal maxValue)
    {
        foreach (var item in _winningPrice)
        {
            item.SetValue(_maxValue);
        }
    }
}
