/*
 * Fills the preseason summary labels once, in Start, with finance figures, squad size and value,
 * the transfer amount needed to cover a forecast shortfall, best-eleven strength and the three
 * seasonal objective texts. Every value is read from GameManager at that moment, and nothing here
 * refreshes the labels later.
 */
using TMPro;
using UnityEngine;

public class PreseasonGUIData : MonoBehaviour
{
    [SerializeField, Header("Finances")]
    private TextMeshProUGUI BalanceOnStart;

    [SerializeField]
    private TextMeshProUGUI CreditLimit;

    [SerializeField]
    private TextMeshProUGUI SeasonProfitForecastValueTxt;

    [SerializeField, Header("Team")]
    private TextMeshProUGUI SquadCount;

    [SerializeField]
    private TextMeshProUGUI SquadTotalValue;

    [SerializeField]
    private TextMeshProUGUI TransfersNeededValue;

    [SerializeField]
    private TextMeshProUGUI BestEleven;

    [SerializeField, Header("Seasonal Objectives")]
    private TextMeshProUGUI SeasonalObjectiveLeague;

    [SerializeField]
    private TextMeshProUGUI SeasonalObjectiveNational;

    [SerializeField]
    private TextMeshProUGUI SeasonalObjectiveInternational;

    // Start is called before the first frame update
    private void Start()
    {
        SetFinancesAndSquadData();
        SetSeasonalObjectives();
    }

    private void SetFinancesAndSquadData()
    {
        // Team/Squad Data
        Club ClubOfCurrentUser = GameManager.Instance.GetClubOfCurrentUser();
        // Shows a net worth: the rounded professional squad value plus the rounded infrastructure
        // value plus the balance, minus current credit. For example, 5,000,000 + 2,000,000 +
        // 500,000 − 1,000,000 = 6,500,000.
        decimal kickerSquadMarketValue = decimal.Round(ClubOfCurrentUser.GetClubKickerMarketworth(Club.SquadType.Professional));
        decimal infraMarketValue = decimal.Round(ClubOfCurrentUser.GetClubInfrastructureMarketworth());
        BalanceOnStart.text = GUIUtilities.ConvertDecimalToStringNoCents(kickerSquadMarketValue + infraMarketValue + GameManager.Instance.Finances.Balance - GameManager.Instance.Finances.GetCurrentCredit());
        CreditLimit.text = GUIUtilities.ConvertDecimalToStringNoCents(GUIUtilities.GetCustomRoundedDecimal(GameManager.Instance.Finances.GetCreditLimit()));

        // Calculate Season Projection
        decimal CurrentProjection;
        decimal InitialBalance;
        InitialBalance = GameManager.Instance.Finances.InitialBalance;
        // The season forecast is computed from the finances' InitialBalance, not the current
        // balance.
        CurrentProjection = GameManager.Instance.Finances.CalculateCurrentSeasonForecast(InitialBalance);
        SeasonProfitForecastValueTxt.SetText(GUIUtilities.ConvertDecimalToString(CurrentProjection, 0));

        SquadCount.text = "( " + GameManager.Instance.GetClubOfCurrentUser().GetSquadSize(Club.SquadType.Professional).ToString() + " " + SettingsService.GetLocalizedWord("Kicker") + " )";

        decimal squadTotalValue = 0;
        // Sums the market worth of all entries in Kickers with no squad-type filter, unlike the
        // professional-only count above.
        foreach (Kicker kicker in GameManager.Instance.GetClubOfCurrentUser().Kickers)
        {
            squadTotalValue += kicker.MarketWorth;
        }

        SquadTotalValue.text = GUIUtilities.ConvertDecimalToStringNoCents(squadTotalValue);

        decimal currentBalance = GameManager.Instance.Finances.Balance;
        // The needed amount is the negated sum of balance and forecast, and it is shown only when
        // positive. With a balance of 200,000 and a forecast of −500,000 it is 300,000. With a
        // balance of 800,000 it comes out at −300,000, which is displayed as 0.
        decimal neededAmount = -1 * (currentBalance + (CurrentProjection));
        TransfersNeededValue.text = neededAmount > 0 ? GUIUtilities.ConvertDecimalToStringNoCents(neededAmount) : GUIUtilities.ConvertDecimalToStringNoCents(0);

        BestEleven.text = GameManager.Instance.GetClubOfCurrentUser().GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.BestElevenAverage);
    }

    /// <summary>
    /// Asks QuestMgr for the current user's league, national and international seasonal objective
    /// text, one label each.
    /// </summary>
    private void SetSeasonalObjectives()
    {
        User user = GameManager.Instance.GetCurrentUser();
        SeasonalObjectiveLeague.text = GameManager.Instance.QuestMgr.GetSeasonalObjective(user, Career.Quest.QuestContentTypes.SeasonLeague);
        SeasonalObjectiveNational.text = GameManager.Instance.QuestMgr.GetSeasonalObjective(user, Career.Quest.QuestContentTypes.SeasonNational);
        SeasonalObjectiveInternational.text = GameManager.Instance.QuestMgr.GetSeasonalObjective(user, Career.Quest.QuestContentTypes.SeasonInternational);
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
