/*
 * Shows a season dropdown and a set of transfer tabs, and keeps one overall balance label for the
 * club. InitializeView fills the dropdown with four seasons and then hands the club to every tab.
 * When the user picks a season, the balance is set back to zero and each tab is asked to rebuild.
 * Each tab then reports its signed fee total through UpdateOverallBalance, which adds it to the
 * balance.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClubDataTransferParent : MonoBehaviour
{
    [SerializeField] private CM_DropDown SeasonDropDown;
    [SerializeField] private ClubDataTransferTab[] children;
    [SerializeField] private TextMeshProUGUI overallBalance;

    private decimal balance;

    public void InitializeView(Club club)
    {
        SetupSeasonDropdown();

        foreach (var child in children)
        {
            child.InitializeView(club);
        }
    }

    /// <summary>
    /// year is the dropdown index, not a calendar year: 0 is the current season and 3 is three
    /// seasons back.
    /// </summary>
    private void UpdateSeason(int year)
    {
        balance = 0;
        // The balance was just zeroed, so the sign picked here is always "+".
        overallBalance.text = SettingsService.GetLocalizedText("OverallBalance", LocalizationManager.Category.Words) + ": " + (balance > 0 ? "-" : "+") + GUIUtilities.ConvertDecimalToStringNoCents(balance);

        foreach (var child in children)
        {
            child.UpdateSeason(year);
        }
    }

    public void UpdateOverallBalance(decimal value)
    {
        balance += value;
        // A positive balance gets a leading "-". A negative balance gets a "+" after the first
        // character of its formatted text is dropped. A zero balance shows as "+" and the
        // formatted zero.
        overallBalance.text = SettingsService.GetLocalizedText("OverallBalance", LocalizationManager.Category.Words) + ": " + (balance > 0 ? "-" + GUIUtilities.ConvertDecimalToStringNoCents(balance) : "+" + (balance < 0 ? GUIUtilities.ConvertDecimalToStringNoCents(balance).Remove(0, 1) : GUIUtilities.ConvertDecimalToStringNoCents(balance)));
    }

    private void SetupSeasonDropdown()
    {
        SeasonDropDown.ClearOptions();

        var options = new List<TMP_Dropdown.OptionData>();

        var currentYear = GameManager.Instance.Calendar.GetCurrentYear();

        for (int i = 0; i < 4; i++)
        {
            // For a current year Y, i = 0 gives "Y/Y+1" and i = 3 gives "Y-3/Y-2", so the option
            // index counts seasons back from now.
            options.Add(new TMP_Dropdown.OptionData($"{currentYear - i}/{currentYear + 1 - i}"));
        }

        SeasonDropDown.AddOptions(options);
        // The selected option's index goes straight to UpdateSeason, which matches the offset each
        // tab subtracts from the current year.
        SeasonDropDown.onValueChanged.AddListener(x =>
        {
            UpdateSeason(x);
        });
    }
}
