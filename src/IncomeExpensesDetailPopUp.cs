/*
 * Fills a popup with a caption and a paged table of bookings: date, category, income and expenses.
 * ShowBankStatmentDetails builds a dictionary with the header row under key -1 and each booking
 * under its list index. It then hands the dictionary to the CustomPageView and displays it.
 * Bookings of zero or more go to the income column in green with a "+" prefix; negative ones go to
 * the expenses column in red. InitializeGUI only wires the close button to despawn the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using TMPro;
using static LocalizationManager;

/// <summary>
/// This class use the cash statement infos for showing the detail infos
/// Example 1: captionText = Income details over sponsor
///            bookingList  sponsor empty bookinglist
/// Example 2: captionText = Income details over a kicker
///            bookingList kicker transfer booking list, filtered by that kicker
/// </summary>
public class IncomeExpensesDetailPopUp : MonoBehaviour, IPopUp
{
    [SerializeField]
        private TextMeshProUGUI _txtWindowTitle;
    [SerializeField]
        private CustomPageView _dateIncomeExpensesDetails;
    [SerializeField]
        private Button _closeButton;
    /// <summary>
    /// These colors are reloaded from the design data on every ShowBankStatmentDetails call.
    /// </summary>
    private Color _blue;
    private Color _red;
    private Color _green;
    private Color _cellGray; 

    [HideInInspector]
    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
        _closeButton.onClick.AddListener(delegate () {
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });
    }

    public void ShowBankStatmentDetails(string captionText, List<Booking> detailBookingList)
        {
            CustomPageView customPageView = null;
            // Keys are -1 for the header and 0 to Count-1 for the bookings.
            Dictionary<int, CustomPageCellSettings> cells = new Dictionary<int, CustomPageCellSettings>();

            // set window colors
            _blue = GameDesignData.Colors.GuiBase.Blue;
            _red = GameDesignData.Colors.GuiBase.BrightRed;
            _green = GameDesignData.Colors.GuiBase.BrightGreen;
            _cellGray = GameDesignData.Colors.GuiBase.Gray;

            // Either null check returns early, leaving the title and table unchanged. The colors
            // have already been set by then.
            if (_dateIncomeExpensesDetails == null)
            {
                Debug.LogError("Error: BankStatmentOverviewTable is not set!");
                return;
            }

            if (detailBookingList == null)
            {
                Debug.LogError("Error: Detail bank statment list is not set!");
                return;
            }

            _txtWindowTitle.text = captionText;



            customPageView = _dateIncomeExpensesDetails.GetComponent<CustomPageView>();

            // All four columns, header included, are 300 units wide.
            const int CELL_WIDTH = 300;
            List<CustomCellContent> headerRow = new List<CustomCellContent>();        
            headerRow.Add(new CustomCellContent(SettingsService.GetLocalizedText("Date", LocalizationManager.Category.Words),
                                            CELL_WIDTH,
                                            TextAlignmentOptions.MidlineLeft, null,
                                            null));
            headerRow.Add(new CustomCellContent(SettingsService.GetLocalizedText("Category", LocalizationManager.Category.Words),
                                            CELL_WIDTH,
                                            TextAlignmentOptions.MidlineLeft, null,
                                            null));
            headerRow.Add(new CustomCellContent(SettingsService.GetLocalizedText("Income", LocalizationManager.Category.Words),
                                            CELL_WIDTH,
                                            TextAlignmentOptions.MidlineLeft, null,
                                            null));
            headerRow.Add(new CustomCellContent(SettingsService.GetLocalizedText("Expenses", LocalizationManager.Category.Words),
                                            CELL_WIDTH,
                                            TextAlignmentOptions.MidlineLeft, null,
                                            null));
            // Key -1 cannot collide with booking indices, which start at 0.
            cells.Add(-1, new CustomPageCellSettings(headerRow, false, true, false, true));

            for (int i = 0; i < detailBookingList.Count; i++)
            {
                List<CustomCellContent> rowList = new List<CustomCellContent>();
                Color cellColor = Color.white;
                //Income and Expenses
                rowList.Add(new CustomCellContent(new CalDate(detailBookingList[i].DateTimeStamp, EventDefinitions.Season.None).ToString("d"),CELL_WIDTH));
                // The category column is the localized name of the booking type.
                rowList.Add(new CustomCellContent(SettingsService.GetLocalizedWord(detailBookingList[i].Type.GetLocalizationKey()),CELL_WIDTH));
                // Zero counts as income, so a value of 0 shows with a "+" in the income column and
                // an empty expenses cell.
                if (detailBookingList[i].Value >= 0)
                  {
                   rowList.Add(new CustomCellContent("+" + GUIUtilities.ConvertDecimalToString(detailBookingList[i].Value),CELL_WIDTH,TextAlignmentOptions.MidlineLeft, _green,null));
                   rowList.Add(new CustomCellContent( "", CELL_WIDTH));
                  }
               else
                  {
                   rowList.Add(new CustomCellContent( "",CELL_WIDTH));
                   // No sign prefix is added here; the expenses cell shows the converted value as
                   // is, in red.
                   rowList.Add(new CustomCellContent( GUIUtilities.ConvertDecimalToString(detailBookingList[i].Value),CELL_WIDTH,TextAlignmentOptions.MidlineLeft, _red,null));
                  }
                // Zebra striping: rows 0, 2, 4 are gray and rows 1, 3, 5 stay white.
                if (i % 2 == 0) { cellColor = _cellGray; }
                cells.Add(i, new CustomPageCellSettings(rowList, false, true, false, true, cellColor));
            }

            // Replaces the view's entries wholesale before redrawing them.
            customPageView.EntryLib = cells;
            customPageView.DisplayEntries();
        }
}
