/*
 * Fills one column of the interested clubs view: overview figures, the initial contract offer for
 * the current user's coach, club info and a negotiate button. DisplayClub sets ColumnClub before
 * the Set methods run, because they and the league helpers read ColumnClub rather than their
 * parameter. Most sliders show the club's figure as a share of the highest in its league. A fixed
 * divisor is used instead when the club has no league or the league group is empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InterestedClubColumn : MonoBehaviour
{
    [Header("Overview")]
    [SerializeField]
    private Image GradientImage;
    [SerializeField]
    private Image CrestImage;
    [SerializeField]
    private TextMeshProUGUI ClubNameText;
    [SerializeField]
    private TextMeshProUGUI ClubPlacementText;
    [SerializeField]
    private TextMeshProUGUI ClubStrengthText;

    [Space, SerializeField]
    private Slider TotalMarketWorthSlider;
    [SerializeField]
    private TextMeshProUGUI TotalMarketWorthText;

    [Space, SerializeField]
    private Slider AverageMarketWorthSlider;
    [SerializeField]
    private TextMeshProUGUI AverageMarketWorthText;

    [Space, SerializeField]
    private Slider AverageAgeSlider;
    [SerializeField]
    private TextMeshProUGUI AverageAgeText;

    [Space, SerializeField]
    private Slider StrongestPlayerSlider;
    [SerializeField]
    private TextMeshProUGUI StrongestPlayerText;
    [SerializeField]
    private UIHoverToolTip StrongestPlayerToolTip;

    [Space, SerializeField]
    private TextMeshProUGUI CupSeasonGoalText;
    [Space, SerializeField]
    private TextMeshProUGUI InternationalSeasonGoalText;

    [Space, Header("Contract Offer"), SerializeField]
    private Slider SalarySlider;
    [SerializeField]
    private TextMeshProUGUI SalaryText;

    [Space, SerializeField]
    private Slider PointPremiumSlider;
    [SerializeField]
    private TextMeshProUGUI PointPremiumText;

    [Space, SerializeField]
    private Slider PerCupSlider;
    [SerializeField]
    private TextMeshProUGUI PerCupText;

    [Space, SerializeField]
    private Slider PerTitleSlider;
    [SerializeField]
    private TextMeshProUGUI PerTitleText;

    [Space, SerializeField]
    private TextMeshProUGUI SeasonGoalBonusText;
    [Space, SerializeField]
    private TextMeshProUGUI DurationText;

    [Space, Header("Club Info"), SerializeField]
    private Slider StadiumSlider;
    [SerializeField]
    private TextMeshProUGUI StadiumText;

    [Space, SerializeField]
    private TextMeshProUGUI PresidiumText;

    [Space, SerializeField]
    private TextMeshProUGUI FansText;

    [Space, SerializeField]
    private TextMeshProUGUI FinancialStateText;

    [Space, SerializeField]
    private Button NegotiateButton;
    [SerializeField]
    private TextMeshProUGUI NegotiateButtonText;

    public Club ColumnClub { get; private set; }
    public ClubOffer InitialOffer;

    private InterestedClubsView _interestedClubView;
    private ClubOfferCalculator _clubOfferCalculator = new ClubOfferCalculator();

    public void DisplayClub( Club club, InterestedClubsView clubView )
    {
        // A null club is logged as an exception and the column is left as it was.
        if(club == null)
        {
            Debug.LogException(new System.NullReferenceException("Club for Column " + this + " is null!"));
            return;
        }
        _interestedClubView = clubView;

        // The offer is computed from the passed club before ColumnClub changes, and is kept in
        // InitialOffer for the button handler.
        InitialOffer = _clubOfferCalculator.CalcualteInitialClubOffer(club, GameManager.Instance.GetCoachOfCurrentUser());

        ColumnClub = club;
        SetOverviewData(club);
        SetContractOfferData(club, InitialOffer);
        SetClubInfoData(club);
        SetNegotiateButtonState(NegotiationState.Default, true);

        // Clearing listeners keeps a redisplayed column at one negotiation per click; the handler
        // reads ColumnClub and InitialOffer at click time, not when wired.
        NegotiateButton.onClick.RemoveAllListeners();
        NegotiateButton.onClick.AddListener(() =>{
            GameManager.Instance.NegotiationMgr.SetupAndInitializeCoachNegotiation(ColumnClub, GameManager.Instance.Data.UserCoach, InitialOffer, _interestedClubView, false);
        });
    }

    /// <summary>
    /// Chooses the negotiate button's label in SetNegotiateButtonState.
    /// </summary>
    public enum NegotiationState
    {
        Default = -1,
        AlreadyInClub = 0,
        Failed = 1,
        Success = 2
    }

    private void SetOverviewData(Club club)
    {
        GradientImage.color = GUIUtilities.GetEnemyOrUserColor(false);
        CrestImage.sprite = club.TeamLogo;
        ClubNameText.text = club.Name;
        ClubPlacementText.text = SettingsService.GetLocalizedText(ColumnClub.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " + ColumnClub.CurrentLeague.GetPositionOfClub(ColumnClub) + ". " + SettingsService.GetLocalizedWord("Place");
        ClubStrengthText.text = ColumnClub.GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength);

        decimal totalMarketWorth = GetTotalMarketWorthOfClub();
        TotalMarketWorthText.text = GUIUtilities.GetCurrencyoTokenNumberString(totalMarketWorth, 2);
        // Decimal division gives the share before the cast: 20,000,000 against a league high of
        // 40,000,000 sets 0.5.
        TotalMarketWorthSlider.value = (float)(totalMarketWorth / GetHighestTotalMarketworthInLeague());

        decimal averageMarketWorth = GetAverageMarketWorthOfClub();
        AverageMarketWorthText.text = GUIUtilities.GetCurrencyoTokenNumberString(averageMarketWorth, 2);
        AverageMarketWorthSlider.value = (float)(averageMarketWorth / GetHighestAverageMarketworthInLeague());

        float averageKickerAge = GetAverageKickerAgeInClub();
        AverageAgeText.text = averageKickerAge.ToString("N1");
        AverageAgeSlider.value = averageKickerAge / GetHighestAverageAgeInLeague();

        Kicker strongestKicker = GetStrongestKickerInClub();
        // Shows last name, localized position and display strength; the tooltip repeats the same
        // text.
        StrongestPlayerText.text = string.Format("{0} ({1} | {2})", strongestKicker.LastName, SettingsService.GetLocalizedToken(strongestKicker.Position.GetLocalizationKey()), StrengthSystemExtension.GetDisplayValueInNumber(strongestKicker.ActualStrength));
        StrongestPlayerToolTip.UpdateToolTipText(StrongestPlayerText.text);
        // Strength is scaled by the second entry of the configured actual strength boundaries.
        StrongestPlayerSlider.value = strongestKicker.ActualStrength / GameDesignData.KickerAttributes.Config.ActualStrengthBoundaries[1];
    }

    private void SetContractOfferData(Club club, ClubOffer clubOffer)
    {
        SalaryText.text = GUIUtilities.GetCurrencyoTokenNumberString(clubOffer.YearlySalary, 1, false);
        PointPremiumText.text = GUIUtilities.GetCurrencyoTokenNumberString(clubOffer.PointsBonus, 0, false);
        PerCupText.text = GUIUtilities.GetCurrencyoTokenNumberString(clubOffer.CupRoundBonus, 0, false);
        PerTitleText.text = GUIUtilities.GetCurrencyoTokenNumberString(clubOffer.TitleOrPromotionBonus, 0, false);
        // The salary fills its slider as a share of the highest yearly salary the offer allows.
        SalarySlider.value = (float)(clubOffer.YearlySalary / clubOffer.MaxPossibleYearlySalary);
        // Each bonus is a fixed share of the salary, so against the same share of the highest
        // salary it fills as far as the salary does.
        PointPremiumSlider.value = PerCupSlider.value = PerTitleSlider.value = SalarySlider.value;

        SeasonGoalBonusText.text = SettingsService.GetLocalizedText(clubOffer.SeasonGoal.DescriptionLocaKey, LocalizationManager.Category.Phrases) + " / " + GUIUtilities.GetCurrencyoTokenNumberString(clubOffer.SeasonGoalBonus, 0, false);
        // Cup and international goals always show "- / -" in this column.
        CupSeasonGoalText.text = "- / -";
        InternationalSeasonGoalText.text = "- / -";

        string yearsLoca = SettingsService.GetLocalizedWord("Years");
        string yearLoca = SettingsService.GetLocalizedWord("Year");
        // The singular form is used below two. A 1-year deal with no club option reads "1 Year /
        // - ", and a 3-year deal with a 1-year option reads "3 Years / 1 Year".
        DurationText.text = clubOffer.Duration + " " + (clubOffer.Duration < 2 ? yearLoca : yearsLoca) + " / " + (clubOffer.OptionForClub == 0 ? " - " : clubOffer.OptionForClub + " " + (clubOffer.OptionForClub < 2 ? yearLoca : yearsLoca));
    }

    private void SetClubInfoData(Club club)
    {
        int stadiumSeats = ColumnClub.Stadium.GetTotalSeatCapacity();
        StadiumText.text = stadiumSeats + " " + SettingsService.GetLocalizedWord("Seats");
        // Casting to float before dividing avoids integer division: 15000 of 30000 seats gives 0.5
        // rather than 0.
        StadiumSlider.value = (float)stadiumSeats / GetHighestStadiumSeatsInLeague();

        // The localization key is built from the chairman's character value.
        PresidiumText.text = SettingsService.GetLocalizedWord("ClubManagement_ChairmenTrust_" + club.Chairmen.ChairmenCharacter);

        // Random.Range with int bounds excludes the top, so a value from 0 to 7 is cast to the fan
        // type. It is stored on the club itself on every display.
        club.TypeOfFans = (Enums.Club.FanType)Random.Range(0, 8);
        FansText.text = SettingsService.GetLocalizedWord("FanType_" + club.TypeOfFans);

        FinancialStateText.text = SettingsService.GetLocalizedWord("FinancialState_" + club.FinancialPower);
    }

    public void SetNegotiateButtonState(NegotiationState state, bool interactable)
    {
        NegotiateButton.interactable = interactable;
        // A state outside the four cases leaves the label as it was.
        switch (state)
        {
            case NegotiationState.Default:
                NegotiateButtonText.text = SettingsService.GetLocalizedText("Negotiate", LocalizationManager.Category.Words);
                break;

            case NegotiationState.AlreadyInClub:
                NegotiateButtonText.text = SettingsService.GetLocalizedText("AlreadyInClub", LocalizationManager.Category.Words);
                break;

            case NegotiationState.Failed:
                NegotiateButtonText.text = SettingsService.GetLocalizedText("Negotiations_Head_Failed", LocalizationManager.Category.Phrases);
                break;

            case NegotiationState.Success:
                NegotiateButtonText.text = SettingsService.GetLocalizedText("Negotiations_Head_Successful", LocalizationManager.Category.Phrases);
                break;
        }

        // Rebuilds the parent layout at once so the button's size follows its new label in the
        // same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(NegotiateButton.transform.parent.GetComponent<RectTransform>());
    }

    public bool IsNegotiationButtonActive()
    {
        return NegotiateButton.interactable;
    }

    private decimal GetTotalMarketWorthOfClub()
    {
        decimal mw = 0;
        // Sums every kicker's market worth; a club with no kickers gives 0.
        ColumnClub.Kickers.ForEach(x => { mw += x.MarketWorth; });
        return mw;
    }

    private decimal GetAverageMarketWorthOfClub()
    {
        return ColumnClub.Kickers.Average(x => x.MarketWorth);
    }

    private float GetAverageKickerAgeInClub()
    {
        return (float)ColumnClub.Kickers.Average(x => x.Age);
    }

    private Kicker GetStrongestKickerInClub()
    {
        // Sorts by actual strength descending and takes the first; the result is null when the
        // club has no kickers.
        return ColumnClub.Kickers.OrderByDescending(x => x.ActualStrength).FirstOrDefault();
    }

    private decimal GetHighestTotalMarketworthInLeague()
    {
        // Without a league, or with an empty group, the divisor is fixed at 1,000,000.
        if(ColumnClub.CurrentLeague == null || ColumnClub.CurrentLeague.Group.Count <= 0)
        {
            return 1000000;
        }
        // Sums each club's squad market worth and returns the largest sum.
        return ColumnClub.CurrentLeague.Group.Max(x => { decimal mw = 0; foreach (Kicker kicker in x.Kickers) { mw += kicker.MarketWorth; } return mw; });
    }

    private decimal GetHighestAverageMarketworthInLeague()
    {
        if (ColumnClub.CurrentLeague == null || ColumnClub.CurrentLeague.Group.Count <= 0)
        {
            return 500000;
        }
        // Collects each club's average market worth and returns the largest.
        List<decimal> averageList = new List<decimal>();
        ColumnClub.CurrentLeague.Group.ForEach(x => 
        {
            averageList.Add(x.Kickers.Average(y => y.MarketWorth));
        });
        return averageList.Max();
    }

    private float GetHighestAverageAgeInLeague()
    {
        if (ColumnClub.CurrentLeague == null || ColumnClub.CurrentLeague.Group.Count <= 0)
        {
            // Falls back to 100, so the age slider then shows age as a fraction of 100.
            return 100;
        }
        List<float> ageList = new List<float>();
        ColumnClub.CurrentLeague.Group.ForEach(x =>
        {
            ageList.Add((float)x.Kickers.Average(y => y.Age));
        });
        return ageList.Max();
    }

    private int GetHighestStadiumSeatsInLeague()
    {
        if (ColumnClub.CurrentLeague == null || ColumnClub.CurrentLeague.Group.Count <= 0)
        {
            return 25000;
        }
        // The largest total seat capacity among the clubs in the league group.
        return ColumnClub.CurrentLeague.Group.Max(x => x.Stadium.GetTotalSeatCapacity());
    }
}
