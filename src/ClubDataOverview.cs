/*
 * Fills a club summary panel from a Club. The panel shows its logo and the total market value of
 * the squad. Localized captions are each followed by a colon. Next to each caption goes a team
 * attribute value: average condition, average freshness, team trust, mood, respect and will to
 * win.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClubDataOverview : MonoBehaviour
{
    [SerializeField] private Image ClubLogo;

    [SerializeField] private TextMeshProUGUI TotalKickerMarketValue;
    [SerializeField] private TextMeshProUGUI MarketValue;

    [Header("Club Team Attributes")]
    [SerializeField] private TextMeshProUGUI TeamAttributeTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeConditionTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeConditionValueTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeFreshnessTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeFreshnessValueTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeTeamTrustTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeTeamTrustValueTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeMoodTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeMoodValueTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeRespectTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeRespectValueTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeWillToWinTxt;
    [SerializeField] private TextMeshProUGUI TeamAttributeWillToWinValueTxt;

    /// <summary>
    /// Must be called with a club before the panel shows anything, because all the labels are
    /// written here and nowhere else. Calling it again with another club overwrites every label.
    /// </summary>
    public void InitializeGUI(Club club)
    {
        ClubLogo.sprite = club.TeamLogo;

        // The caption is two localized words joined by a space, in the order market value, then
        // total.
        TotalKickerMarketValue.text = SettingsService.Localization.GetLocalizedValue("KickerMarketValue", LocalizationManager.Category.Words) + " " + SettingsService.Localization.GetLocalizedValue("Total", LocalizationManager.Category.Words);
        // The sum is formatted by the shared decimal-to-string helper with its default settings.
        MarketValue.text = GUIUtilities.ConvertDecimalToString(GetTotalMarketValueFromClubSquad(club));

        #region Team Attributes
        TeamAttributeTxt.text = SettingsService.Localization.GetLocalizedValue("TeamAttributes", LocalizationManager.Category.Words) + ":";

        TeamAttributeConditionTxt.text = SettingsService.Localization.GetLocalizedValue("Stamina", LocalizationManager.Category.Words) + ":";
        // The condition value goes under the "Stamina" caption. Each value is written with plain
        // ToString, so its format follows the type and the current culture.
        TeamAttributeConditionValueTxt.text = club.GetAverageCondition().ToString();

        TeamAttributeFreshnessTxt.text = SettingsService.Localization.GetLocalizedValue("Freshness", LocalizationManager.Category.Words) + ":";
        TeamAttributeFreshnessValueTxt.text = club.GetAverageFreshness().ToString();

        TeamAttributeTeamTrustTxt.text = SettingsService.Localization.GetLocalizedValue("TeamTrust", LocalizationManager.Category.Words) + ":";
        TeamAttributeTeamTrustValueTxt.text = club.GetTeamTrust().ToString();

        TeamAttributeMoodTxt.text = SettingsService.Localization.GetLocalizedValue("Mood", LocalizationManager.Category.Words) + ":";
        TeamAttributeMoodValueTxt.text = club.Mood.ToString();
        
        TeamAttributeRespectTxt.text = SettingsService.Localization.GetLocalizedValue("Respect", LocalizationManager.Category.Words) + ":";
        TeamAttributeRespectValueTxt.text = club.GetTeamRespect().ToString();
        
        TeamAttributeWillToWinTxt.text = SettingsService.Localization.GetLocalizedValue("WillToWin", LocalizationManager.Category.Words) + ":";
        TeamAttributeWillToWinValueTxt.text = club.WillToWin.ToString();
        #endregion
    }

    /// <summary>
    /// Adds up the market worth of every player in the squad. For players worth 1.5 M, 2 M and 0.5
    /// M the sum is 4 M. An empty squad gives 0.
    /// </summary>
    private decimal GetTotalMarketValueFromClubSquad(Club club)
    {
        decimal totalMoney = 0;
        for (int i = 0; i < club.Kickers.Count; i++)
        {
            totalMoney += club.Kickers[i].MarketWorth;
        }
        return totalMoney;
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
