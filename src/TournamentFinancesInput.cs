/*
 * Reads the seed capital the player types, normalises it, and raises FinancesInputFinished with
 * the parsed amount when editing ends. Init attaches the end-edit listener and shows a starting
 * value. LoadData instead hides the field and the icon, leaving only the saved amount visible.
 */
using TMPro;
using UnityEngine;

public class TournamentFinancesInput : MonoBehaviour
{
    public delegate void TournamentHandler(object source, decimal args);
    public event TournamentHandler FinancesInputFinished;
    [SerializeField] private TMP_InputField _inputField;
    [SerializeField] private TextMeshProUGUI _SeedCapitalTxt;
    [SerializeField] private TextMeshProUGUI _moneyIcon;

    public void Init(decimal defaultSeedCapital)
    {
        _inputField.onEndEdit.AddListener(ValueChanged);
        _SeedCapitalTxt.text = GUIUtilities.ConvertDecimalToString(defaultSeedCapital);
    }

    public void LoadData(TournamentData data)
    {
        _inputField.gameObject.SetActive(false);
        _moneyIcon.gameObject.SetActive(false);
        _SeedCapitalTxt.text = GUIUtilities.ConvertDecimalToString(data.Money);
    }

    private void ValueChanged(string enteredText)
    {
        // Only leading and trailing euro and dollar signs are removed.
        string source = enteredText.Trim(new char[] { '€', '$' });
         
        // A comma is read as the decimal mark with dots as thousands marks, so "1.250,50" becomes
        // "1250.50".
        if(source.Contains(","))
        {
            source = source.Replace(".", "");
            source = source.Replace(",", ".");
        }
        // Text that is still not a number, such as an empty entry, is ignored.
        decimal amount;
        if (!decimal.TryParse(source, out amount))
        {
            return;
        }
        string displayValue = GUIUtilities.ConvertDecimalToString(amount);
        _SeedCapitalTxt.text = displayValue;
        // Writing the formatted value back replaces what was typed with the normalised amount.
        _inputField.text = displayValue;
        OnFinancesInputFinished(amount);
    }

    protected virtual void OnFinancesInputFinished(decimal value)
    {
        if (FinancesInputFinished != null) 
        {
            FinancesInputFinished(this, value);
        }
    }
}
