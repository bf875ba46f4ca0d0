/*
 * Holds references to the summary screen's images and texts for the user, mode, country, league
 * and club choices; it fills none of them itself.
 */
using Assets.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SummarySelectGUI : MonoBehaviour
{
    #region Publics

    public Image UserImage;
    public Image ModeImage;
    public Image CountryImage;
    public Image LeagueImage;
    public Image ClubImage;
    public TextMeshProUGUI UserText;
    public TextMeshProUGUI NationalityText;
    public TextMeshProUGUI DifficultyText;
    public TextMeshProUGUI StrengthSystemText;
    public TextMeshProUGUI ModeText;
    public TextMeshProUGUI CountryText;
    public TextMeshProUGUI LeagueText;
    /// <summary>
    /// Kept apart from LeagueText, so a league's number and name have their own fields.
    /// </summary>
    public TextMeshProUGUI LeagueNumber;
    public TextMeshProUGUI ClubText;
    public TextMeshProUGUI SalaryCalculationText;
    public TextMeshProUGUI CurrencyText;
    public TextMeshProUGUI CountryTitle;
    public TextMeshProUGUI ClubTitle;

    #endregion
}
