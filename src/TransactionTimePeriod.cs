/*
 * Keeps a pair of date input fields that describe a from/to period within the game calendar. Init
 * must run before use: it wraps both fields, seeds them with the calendar's start and current
 * dates, and hooks per-keystroke filtering plus validation on deselect and submit. Each validation
 * clamps both dates into the range from the start date to the current game date, keeps From from
 * passing To, and writes the results back as the new fallback text. OnDestroy unhooks the
 * handlers.
 */
using System;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TransactionTimePeriod : MonoBehaviour
{
    public TMP_InputField inputDateFrom;
    public TMP_InputField inputDateTo;

    /// <summary>
    /// Both wrappers are null until Init runs.
    /// </summary>
    [HideInInspector] public TransactionInputField transactionFrom;
    public TransactionInputField transactionTo;

    private bool allSlashAdded;

    private void Start()
    {
    }

    public void Init()
    {
        transactionFrom = new TransactionInputField(inputDateFrom);
        transactionTo = new TransactionInputField(inputDateTo);

        transactionFrom.SetDateText(GameManager.Instance.Calendar.GetStartDate().ToString("d"));
        transactionFrom.SetOldDateText(transactionFrom.GetDateText());

        transactionTo.SetDateText(GameManager.Instance.Calendar.GetCurrentDate().ToString("d"));
        transactionTo.SetOldDateText(transactionTo.GetDateText());

        inputDateFrom.onValidateInput += OnValidateTextInput;
        inputDateFrom.onDeselect.AddListener(dateInput => OnValidateDate(dateInput, transactionFrom)); // OnDeselect
        inputDateFrom.onSubmit.AddListener(dateInput => OnValidateDate(dateInput, transactionFrom)); // OnSubmit

        inputDateTo.onValidateInput += OnValidateTextInput;
        inputDateTo.onDeselect.AddListener(dateInput => OnValidateDate(dateInput, transactionTo)); // OnDeselect
        inputDateTo.onSubmit.AddListener(dateInput => OnValidateDate(dateInput, transactionTo)); // OnSubmit
    }

    /// <summary>
    /// Shared by both fields, with inputField telling which one changed. An unparsable entry
    /// restores that field's last accepted text and leaves the other field untouched. A parsable
    /// entry is written first so the clamp below sees it, then both fields get the clamped text and
    /// store it as their new fallback.
    /// </summary>
    private void OnValidateDate(string dateInput, TransactionInputField inputField)
    {
        if (DateTime.TryParse(dateInput, out var dateParsed) == false)
        {
            inputField.ResetOldDateText();
            return;
        }

        inputField.SetDateText(dateInput);

        var dateTextFrom = string.Copy(transactionFrom.GetDateText());
        var dateTextTo = string.Copy(transactionTo.GetDateText());

        ValidateTransactionsFromTo(ref dateTextFrom, ref dateTextTo);

        transactionFrom.SetDateText(dateTextFrom);
        transactionTo.SetDateText(dateTextTo);

        transactionFrom.SetOldDateText(dateTextFrom);
        transactionTo.SetOldDateText(dateTextTo);
    }

    /// <summary>
    /// Returning '\0' makes TMP_InputField drop the typed character, so only digits and the date
    /// separator get in.
    /// </summary>
    private char OnValidateTextInput(string text, int charIndex, char addedChar)
    {
        return char.IsDigit(addedChar) || IsDateSeparator(addedChar) ? addedChar : '\0';
    }

    /// <summary>
    /// Only the first character of the culture's separator is compared, for example '/' for en-US
    /// or '.' for de-DE.
    /// </summary>
    private bool IsDateSeparator(char inputCharacter)
    {
        return Thread.CurrentThread.CurrentCulture.DateTimeFormat.DateSeparator.ToCharArray()[0] ==
               inputCharacter;
    }

    private void OnDestroy()
    {
        inputDateFrom.onValidateInput -= OnValidateTextInput;
        inputDateFrom.onDeselect.RemoveAllListeners();
        inputDateFrom.onSubmit.RemoveAllListeners();


        inputDateTo.onValidateInput -= OnValidateTextInput;
        inputDateTo.onDeselect.RemoveAllListeners();
        inputDateTo.onSubmit.RemoveAllListeners();
    }

    /// <summary>
    /// Clamps both strings in place, using current-culture parsing. Example with start date 1 Jan
    /// and game date 10 Mar: From 5 Apr becomes 10 Mar, To 1 Feb stays, then From is pulled back to
    /// 1 Feb, giving 1 Feb to 1 Feb.
    /// </summary>
    public void ValidateTransactionsFromTo(ref string dateTextFrom, ref string dateTextTo)
    {
        var gameDate = GameManager.Instance.Calendar.GetCurrentDate().GetDateTime();
        var startDate = GameManager.Instance.Calendar.GetStartDate().GetDateTime();
        var canParseFrom = DateTime.TryParse(dateTextFrom, out var dateFrom);
        var canParseTo = DateTime.TryParse(dateTextTo, out var dateTo);

        // Unparsable input falls back to the matching end of the range instead of failing, and an
        // error is logged.
        if (canParseFrom == false)
        {
            Debug.LogError("Error: Can't parse date string with value: " + dateTextFrom);
            dateFrom = startDate;
        }

        if (canParseTo == false)
        {
            Debug.LogError("Error: Can't parse date string with value: " + dateTextTo);
            dateTo = gameDate;
        }

        // Validate start date
        if (dateFrom < startDate)
        {
            dateFrom = startDate;
        }

        // Validate input date (update to each input)
        if (dateFrom > gameDate)
        {
            dateFrom = gameDate;
        }

        // Validate end date
        if (dateTo > gameDate)
        {
            dateTo = gameDate;
        }

        // Validate input date (update to each input)
        if (dateTo < startDate)
        {
            dateTo = startDate;
        }

        // Validate From - must not be after To
        if (dateFrom > dateTo)
        {
            dateFrom = new DateTime(dateTo.Ticks);
        }

        // Validate To - must not be before From
        if (dateTo < dateFrom)
        {
            dateTo = new DateTime(dateFrom.Ticks);
        }

        dateTextFrom = dateFrom.ToShortDateString();
        dateTextTo = dateTo.ToShortDateString();
    }
}
