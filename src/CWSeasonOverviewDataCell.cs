/*
 * Holds a booking category and the text fields for one row's previous, selected and next season
 * money values.
 */
using UnityEngine;
using TMPro;

public class CWSeasonOverviewDataCell : MonoBehaviour
{
    public FinanceManager.BookingType Type;

    public TextMeshProUGUI TxtCategoryName;
    public TextMeshProUGUI TxtPreviousSeasonMoneyValue;
    public TextMeshProUGUI TxtSelectedSeasonMoneyValue;
    public TextMeshProUGUI TxtNextSeasonMoneyValue;
}
