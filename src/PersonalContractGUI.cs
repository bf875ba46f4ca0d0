/*
 * Fills a coach contract screen. Awake reformats three premium labels from the text set in the
 * editor. InitPersonalContractGUI, called later with the user, writes the current coach's
 * experience figures, disables the salary, popularity and trust buttons, and then fills the
 * contract panels. In real manager career mode every panel gets a value. Other modes set only
 * salary, objective, exit, duration, extension and reputation, so the remaining labels keep their
 * earlier text.
 */
using UnityEngine;
using TMPro;
using System;

public class PersonalContractGUI : MonoBehaviour
{
    [Header("Salary Panel")]
    [SerializeField][Space(5)] private TextMeshProUGUI PersonalFixedSalaryValue;
    [SerializeField] private TextMeshProUGUI PointPremiumValue;
    [SerializeField] private TextMeshProUGUI CupRoundPremiumValue;
    [SerializeField] private TextMeshProUGUI TitelAscentPremiumValue;
    [SerializeField] private ButtonScript_Redesign SalaryDevelopmentButton;

    [Header("Season Panel")]
    [SerializeField][Space(5)] private TextMeshProUGUI SeasonObjectiveValue;
    [SerializeField] private TextMeshProUGUI BonusOnSuccessValue;
    [SerializeField] private TextMeshProUGUI ExitPossibleWithOfferValue;

    [Header("Contract Duration Panel")]
    [SerializeField][Space(5)] private TextMeshProUGUI ContractDurarionValue;
    [SerializeField] private TextMeshProUGUI ClubOptionExtendContractValue;

    [Header("National Trainer Panel")]
    [SerializeField][Space(5)] private TextMeshProUGUI NationalTrainerOfValue;
    [SerializeField] private TextMeshProUGUI NationalTrainerFixedSalaryValue;
    [SerializeField] private TextMeshProUGUI NationalTrainerPremiumValue;

    [Header("Reputation Panel")]
    [SerializeField][Space(5)] private TextMeshProUGUI PopularityValue;
    [SerializeField] private TextMeshProUGUI ReputationValue;
    [SerializeField] private TextMeshProUGUI ExecutiveTrustValue;
    [SerializeField] private ButtonScript_Redesign PopularityButton;
    [SerializeField] private ButtonScript_Redesign ExecutiveTrustButton;

    [Header("Reputation Panel")]
    [SerializeField][Space(5)] private TextMeshProUGUI CurrentEXPValue;
    [SerializeField] private TextMeshProUGUI NeededEXPForNextLevelValue;
    [SerializeField] private TextMeshProUGUI TotalEXPValue;

    /// <summary>
    /// Kept for the seasonal objective lookup in modes other than real manager career.
    /// </summary>
    private User _user;

    /// <summary>
    /// Runs before any contract is shown, so it reformats whatever number the three premium labels
    /// hold from the editor.
    /// </summary>
    private void Awake()
    {
        UpdateGUI(PointPremiumValue);
        UpdateGUI(CupRoundPremiumValue);
        UpdateGUI(TitelAscentPremiumValue);
    }

    /// <summary>
    /// Drops the last character of the label's text and formats the rest as currency without cents.
    /// Convert.ToDecimal throws a FormatException if the remaining text is not a number, and empty
    /// text makes Substring throw an ArgumentOutOfRangeException.
    /// </summary>
    private void UpdateGUI(TextMeshProUGUI gui)
    {
        string centValue = gui.text;
        centValue = centValue.Substring(0, centValue.Length-1);
        string currency = GUIUtilities.ConvertDecimalToStringNoCents(Convert.ToDecimal(centValue));
        gui.text = currency;
    }

    public void InitPersonalContractGUI(User user)
    {
        _user = user;

        Coach coach = GameManager.Instance.GetCoachOfCurrentUser();

        // Item1 and Item2 are the experience bounds of the coach's level. For example, bounds of
        // 1000 and 1500 with 1200 experience show 200 earned in this level, 300 still needed and
        // 1200 in total.
        Tuple<int, int> currentNextLevel = GameDesignData.ProgressionConfigurations.GetMinMaxXPForLevel(coach.Level);

        CurrentEXPValue.text = (coach.Experience - currentNextLevel.Item1).ToString();
        NeededEXPForNextLevelValue.text = (currentNextLevel.Item2 - coach.Experience).ToString();
        TotalEXPValue.text = coach.Experience.ToString();

        PopularityButton.SetButtonInteractable(false);
        SalaryDevelopmentButton.SetButtonInteractable(false);
        ExecutiveTrustButton.SetButtonInteractable(false);
        
        // The contract is read from the current coach, not from the user passed in.
        SetContractValues(GameManager.Instance.GetCoachOfCurrentUser().CurrentContract);
    }

    private void SetContractValues(CoachContract contract)
    {

        if(GameManager.Instance.GetCurrentUser().CurrentGameMode == User.GameMode.RealManagerCareer)
        {
            PersonalFixedSalaryValue.text = GUIUtilities.ConvertDecimalToStringNoCents(contract.Salary);
            PointPremiumValue.text = GUIUtilities.ConvertDecimalToStringNoCents(contract.PointBonus);
            CupRoundPremiumValue.text = GUIUtilities.ConvertDecimalToStringNoCents(contract.CupRoundBonus);
            TitelAscentPremiumValue.text = GUIUtilities.ConvertDecimalToStringNoCents(contract.TitlePromotionBonus);
            BonusOnSuccessValue.text = GUIUtilities.ConvertDecimalToStringNoCents(contract.SeasonGoalBonus);
            ExitPossibleWithOfferValue.text = "-";
            // The end date uses the short date pattern ("d") of the current culture.
            ContractDurarionValue.text = SettingsService.GetLocalizedWord("Until") + " " + contract.EndDate.ToString("d");
            // Zero shows "-", one uses the localized singular, and any other count uses the
            // plural; for example, 3 shows "3" followed by the localized plural word.
            ClubOptionExtendContractValue.text = contract.OptionForClub == 0 ? "-" : contract.OptionForClub.ToString() + " " + (contract.OptionForClub == 1 ? SettingsService.GetLocalizedWord("Year") : SettingsService.GetLocalizedWord("Years"));
            NationalTrainerOfValue.text = "-";
            NationalTrainerFixedSalaryValue.text = "-";
            NationalTrainerPremiumValue.text = "-";
            PopularityValue.text = "-";
            ReputationValue.text = "-";
            SeasonObjectiveValue.text = 
                SettingsService.GetLocalizedText(contract.SeasonGoal.DescriptionLocaKey, LocalizationManager.Category.Phrases);
            // Chairman trust is shown as a percentage, for example 75 becomes "75%".
            ExecutiveTrustValue.text = contract.ContractClub.Chairmen.ChairmenTrust.ToString() + "%";
        }
        else
        {
            PersonalFixedSalaryValue.text = "";
            // This is the only place the stored user is read.
            SeasonObjectiveValue.text = GameManager.Instance.QuestMgr.GetSeasonalObjective(_user, Career.Quest.QuestContentTypes.SeasonLeague);
            ExitPossibleWithOfferValue.text = "-";
            ContractDurarionValue.text = SettingsService.GetLocalizedWord("Until") + " " + "30.12.2999";
            ClubOptionExtendContractValue.text = "-";
            ReputationValue.text = "-";
        }
      
    }
}
