using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// This script is used to turn the default transaction window input fields into date picker input fields when clicked.
public class TransactionInputField
{
    private TMP_InputField dateInputField;          // Handle on display in the transaction window
    private string oldValue;                        // old value if no date was picked and player clicked away
    public Vector2 datePickerPosition;
    /// <summary>
    /// Wraps an existing input field; the constructor stores its current text both as the shown
    /// value and as the value to restore if no date gets picked.
    /// </summary>
    public TransactionInputField(TMP_InputField inputField)
    {
        dateInputField = inputField;
        SetDateText(inputField.text);
        SetOldDateText(inputField.text);
        datePickerPosition = new Vector2();
    }

    public void SetDateText(string value)
    {
        // Sets the text without firing change events, so listeners on the field do not react to
        // programmatic updates.
        dateInputField.SetTextWithoutNotify(value);
    }

    public void SetOldDateText(string value)
    {
        oldValue = value;
    }

    public string GetDateText()
    {
        return dateInputField.text;
    }

    public void ResetOldDateText()
    {
        dateInputField.SetTextWithoutNotify(oldValue);
    }

    public void OnDatePicked(CalDate pickedDate)
    {
        SetDateText(pickedDate.GetDateTime().ToShortDateString());
        // Deselecting right after setting the text ends editing with the picked date in place.
        dateInputField.OnDeselect(null);
    }
}
