/*
 * Fills a table with one row per booking type, showing the summed booking values of the previous,
 * selected and next season, followed by a final Total row. InitializeGUI waits for the finance
 * data to load and then shows the current season. UpdateSeasonOverviewTable stores the selected
 * season ID, resets three running totals and spawns the rows in order. Each type row's SetCellData
 * adds its values into those totals, so the Total row, built last, shows their sums. Columns for a
 * season below 0 or above SeasonCount show "-" and add nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SeasonOverviewTable : MonoBehaviour
{
    /// <summary>
    /// Chooses which running total the text-setting SetCellData adds a value to; None adds to no
    /// total.
    /// </summary>
    enum SeasonColumn
    {
        Previous = 0,
        Selected = 1,
        Next = 2,
        None = 3
    }


    [Space(5)]
    [Header("Table Header")]

    [SerializeField]
    private TextMeshProUGUI PreviousSeasonHeaderTxt;
    [SerializeField]
    private TextMeshProUGUI SelectedSeasonHeaderTxt;
    [SerializeField]
    private TextMeshProUGUI NextSeasonHeaderTxt;

    [Header("Table Content")]
    [SerializeField]
    private DataTable Table;
    [SerializeField]
    private Transform ScrollContent;
    [SerializeField]
    private GameObject Row;

    /// <summary>
    /// Rows alternate colors: even loop indexes use RowColor1, odd ones RowColor2.
    /// </summary>
    [SerializeField]
    private Color RowColor1;
    [SerializeField]
    private Color RowColor2;

    private Dictionary<FinanceManager.BookingType, List<Booking>> _accountStatements;
    private List<GameObject> _cells;
    /// <summary>
    /// Running column totals, reset on each update and filled while the type rows are built.
    /// </summary>
    private decimal _totalSelectedSeason;
    private decimal _totalPreviousSeason;
    private decimal _totalNextSeason;
    /// <summary>
    /// Season shown in the middle column; the per-row SetCellData reads it here instead of taking
    /// it as a parameter.
    /// </summary>
    private int _seletecSeasonID;
    private bool _isInitialized;

    public IEnumerator InitializeGUI()
    {
        if (!_isInitialized)
        {
            Coroutine<int> loadRoutine = this.StartCoroutine<int>(GameManager.Instance.Finances.LoadAccountStatmentsFromDatabase());
            yield return loadRoutine.coroutine;
            _accountStatements = GameManager.Instance.Finances.GetCachedAccountStatements();
            _cells = new List<GameObject>();
            // Opens on the current season as the bookings count it (from 0; the season history counts from 1).
            int selectedseasonID = GameManager.Instance.SeasonCount;
            UpdateSeasonOverviewTable(selectedseasonID);
            _isInitialized = true;
        }
    }

    public void UpdateSeasonOverviewTable(int selectedseasonID)
    {
        // Must be set before any row is built, since SetCellData reads it.
        _seletecSeasonID = selectedseasonID;

        //Get Current Season History (Current or Previous Season)
        SeasonHistoryEntry selectedSeason = GameManager.Instance.Data.SeasonHistory.SeasonHistoryData[selectedseasonID + 1];

        // Headers derive from the selected season's start year: with 2024, the previous column
        // reads 2023/2024 and the next reads 2025/2026.
        PreviousSeasonHeaderTxt.text = SettingsService.GetLocalizedText("PreviousSeason", LocalizationManager.Category.Words) + " " +
            (selectedSeason.StartYear - 1).ToString() + "/" + selectedSeason.StartYear.ToString();
        SelectedSeasonHeaderTxt.text = SettingsService.GetLocalizedText("SelectedSeason", LocalizationManager.Category.Words) + " " +
            selectedSeason.SeasonName;


        NextSeasonHeaderTxt.text = SettingsService.GetLocalizedText("NextSeason", LocalizationManager.Category.Words) + " " +
            (selectedSeason.StartYear + 1).ToString() + "/" +
            (selectedSeason.StartYear + 2).ToString();

        // Old rows go back through Pool.Destroy; DetachChildren then empties the content at once,
        // so only the new rows stay under it.
        foreach (Transform child in ScrollContent.transform)
        {
            Pool.Destroy(child.gameObject);
        }
        ScrollContent.transform.DetachChildren();

        // Totals must start at zero here, because the type rows below add into them.
        _totalSelectedSeason = 0;
        _totalPreviousSeason = 0;
        _totalNextSeason = 0;

        int numboookingTypes= System.Enum.GetValues(typeof(FinanceManager.BookingType)).Length;
        // Same scheme as the graph's category list: index 0 is skipped, indexes 1 to n-1 become
        // type rows, and index n becomes the Total row, which ends the loop with break.
        for (int i = 0; i <= numboookingTypes; i++)
        {
            if (i != 0)
            {
                CWSeasonOverviewDataCell cell = GUIUtilities.SpawnGUI(Row, true, ScrollContent).GetComponent<CWSeasonOverviewDataCell>();

                //Set RowColors
                if (i % 2 == 0)
                {
                    Button btn = cell.GetComponent<Button>();
                    // ColorBlock is a struct, so it is edited as a copy and assigned back. Normal
                    // and highlighted get the same color so hovering doesn't change the row.
                    ColorBlock colors = btn.colors;
                    colors.normalColor = RowColor1;
                    colors.highlightedColor = RowColor1;
                    btn.colors = colors;
                }
                else
                {
                    Button btn = cell.GetComponent<Button>();
                    ColorBlock colors = btn.colors;
                    colors.normalColor = RowColor2;
                    colors.highlightedColor = RowColor2;
                    btn.colors = colors;
                }

                if (i == numboookingTypes)
                {
                    // The Total row is tagged None and reads the totals summed by the rows above
                    // it.
                    cell.Type = FinanceManager.BookingType.None;

                    cell.TxtCategoryName.text = SettingsService.GetLocalizedText("Total", LocalizationManager.Category.Words);
                    cell.TxtSelectedSeasonMoneyValue.text = GUIUtilities.ConvertDecimalToString(_totalSelectedSeason);

                    // The same bounds as in SetCellData decide where "-" replaces a total, so a
                    // column the rows left empty shows no total either.
                    int previousSeasonID = selectedseasonID - 1;
                    int nextSeasonID = selectedseasonID + 1;
                    if (previousSeasonID < 0)
                    {
                        cell.TxtPreviousSeasonMoneyValue.text = "-";
                    }
                    else
                    {
                        cell.TxtPreviousSeasonMoneyValue.text = GUIUtilities.ConvertDecimalToString(_totalPreviousSeason);
                    }
                    if (nextSeasonID > GameManager.Instance.SeasonCount)
                    {
                        cell.TxtNextSeasonMoneyValue.text = "-";
                    }
                    else
                    {
                        cell.TxtNextSeasonMoneyValue.text = GUIUtilities.ConvertDecimalToString(_totalNextSeason);
                    }
                    _cells.Add(cell.gameObject);
                    break;
                }
                cell.Type = (FinanceManager.BookingType)i;
                cell.TxtCategoryName.text = SettingsService.GetLocalizedText(cell.Type.GetLocalizationKey(), LocalizationManager.Category.Words);

                SetCellData(cell);
                _cells.Add(cell.gameObject);
            }
        }
        Table.ScaleScrollTable();
    }

    /// <summary>
    /// Fills one type row's three columns; a column for a season below 0 or above SeasonCount shows
    /// "-" and adds nothing to its total.
    /// </summary>
    private void SetCellData(CWSeasonOverviewDataCell Cell)
    {
        int selectedseasonID = _seletecSeasonID;
        int previousSeasonID = selectedseasonID - 1;
        int nextSeasonID = selectedseasonID + 1;

        if (previousSeasonID < 0)
        {
            Cell.TxtPreviousSeasonMoneyValue.text = "-";
        }
        else
        {
            SetCellData(Cell.TxtPreviousSeasonMoneyValue, GetBookingValue(Cell.Type, previousSeasonID), SeasonColumn.Previous);
        }

        SetCellData(Cell.TxtSelectedSeasonMoneyValue, GetBookingValue(Cell.Type, selectedseasonID), SeasonColumn.Selected);

        if (nextSeasonID > GameManager.Instance.SeasonCount)
        {
            Cell.TxtNextSeasonMoneyValue.text = "-";
        }
        else
        {
            SetCellData(Cell.TxtNextSeasonMoneyValue, GetBookingValue(Cell.Type, nextSeasonID), SeasonColumn.Next);
        }
    }

    /// <summary>
    /// Sums every booking of the type whose SeasonID matches, positive and negative alike; a
    /// missing cache or a missing type yields 0.
    /// </summary>
    private decimal GetBookingValue(FinanceManager.BookingType bookingType, int seasonID)
    {
        if (_accountStatements == null)
        {
            return 0;
        }
        decimal value = 0;

        if (_accountStatements.ContainsKey(bookingType))
        {
            for (int i = 0; i < _accountStatements[bookingType].Count; i++)
            {
                if (_accountStatements[bookingType][i].SeasonID == seasonID)
                {
                    value += _accountStatements[bookingType][i].Value;
                }
            }
            return value;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Writes the formatted value when a text is given, and adds the value to the column's total
    /// either way.
    /// </summary>
    private void SetCellData(TextMeshProUGUI targetText, decimal Value, SeasonColumn columnType = SeasonColumn.None)
    {
        if (targetText != null)
            targetText.text = GUIUtilities.ConvertDecimalToString(Value);

        switch (columnType)
        {
            case SeasonColumn.Previous:
                _totalPreviousSeason += Value;
                break;
            case SeasonColumn.Selected:
                _totalSelectedSeason += Value;
                break;
            case SeasonColumn.Next:
                _totalNextSeason += Value;
                break;
            default:
                break;
        }
    }
}
