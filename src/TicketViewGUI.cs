/*
 * Builds and drives a ticket-pricing screen: one price slider per seat type, season-ticket
 * discount, sales and max-sales sliders, per-competition price-change sliders, several income
 * estimates, and a date graph of home-match income. Awake caches the ticket manager, the user's
 * club and the next-match helper, and InitializeGUI must run after it because every initializer
 * reads those references. Each slider writes its value into ticketManager.TicketDataHolder and
 * then recomputes labels from what was stored. SeatTypeToPossibleIncome is the shared state: seat
 * rows fill it, and the league and national income labels sum it. The graph code later parses
 * those label texts back into numbers, so they must be filled first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityEngine.Events;
using TMPro;

/// <summary>
/// Unity component behind the ticket screen; it holds no data of its own beyond cached references,
/// slider ranges and the per-row income map.
/// </summary>
public class TicketViewGUI : MonoBehaviour
{

    /// <summary>
    /// The row prefab is instantiated once per seat type under this anchor, and each instance must
    /// carry a TicketPriceRow component because CreateSeatTypeRow fetches it with GetComponent.
    /// </summary>
    [Header("Entrance Fees")]
    [SerializeField]
    private Transform TicketPricePerSeatTypeAnchor;

    [SerializeField]
    private GameObject TicketPricePerSeatTypeRow;

    [SerializeField]
    private TextMeshProUGUI TotalCapacityValue;

    [SerializeField]
    private TextMeshProUGUI IncomeOnFullCapacityUtilizationValue;



    [Header("Seasontickets")]
    [SerializeField]
    private TextMeshProUGUI SoldSeasonTicketsValue;

    /// <summary>
    /// Holds a discount step index rather than a percentage; the shown label multiplies it by
    /// discountStepSize.
    /// </summary>
    [SerializeField]
    private CellComponentSlider DiscountSlider;

    [SerializeField]
    private CellComponentSlider CalculatedSalesSlider;

    [SerializeField]
    private CellComponentSlider MaxSalesSlider;



    [Header("League")]
    [SerializeField]
    private TextMeshProUGUI CalculatedAvgViewerCount;
    [SerializeField]
    private TextMeshProUGUI CurrentAvgViewerCount;

    [SerializeField]
    private TextMeshProUGUI CalculatedLeagueIncome;
    [SerializeField]
    private TextMeshProUGUI LeagueExtrapolation;
    /// <summary>
    /// Unlike the two cup counterparts, this one is never hidden, even if no next home enemy is
    /// returned.
    /// </summary>
    [SerializeField]
    private TicketViewNextEnemyGUI LeagueNextEnemy;
    [SerializeField]
	private CellComponentSlider LeaguePriceSlider;



    [Header("National")]
    [SerializeField]
    private TextMeshProUGUI CalculatedNationalIncome;
    [SerializeField]
    private TextMeshProUGUI NationalExtrapolation;
    [SerializeField]
    private TicketViewNextEnemyGUI NationalNextEnemy;
    [SerializeField]
    private CellComponentSlider NationalPriceSlider;



    [Header("International")]
    [SerializeField]
    private TextMeshProUGUI CalculatedInternationalIncome;
    [SerializeField]
    private TextMeshProUGUI InternationalExtrapolation;
    [SerializeField]
    private TicketViewNextEnemyGUI InternationalNextEnemy;
    [SerializeField]
    private CellComponentSlider InternationalPriceSlider;




    [Header("Graph")]
    [SerializeField]
    private Transform GraphAnchor;

    private TicketManager ticketManager;

    private Club userClub;

    private float calculatedSeasonTicketSalesStep;

    /// <summary>
    /// Cast to int, a value indexes the per-seat-type arrays of TicketDataHolder, so the order must
    /// match theirs; VIP is 0, which OnPriceChange tests for, and Total never gets a row.
    /// </summary>
    private enum SeatType
    {
        VIP,
        SeatRoofed,
        Seat,
        StandRoofed,
        Stand,
        Total,
    }

    /// <summary>
    /// Possible per-match income of each seat type at full capacity; the sum of its values feeds
    /// the full-capacity, league and national labels.
    /// </summary>
    private Dictionary<SeatType, decimal> SeatTypeToPossibleIncome;

    private Dictionary<SeatType, TicketPriceRow> SeatTypeToTicketPriceRow;

    /// <summary>
    /// Only the league next-enemy lookup goes through this helper; the cup enemies are asked of the
    /// cups directly.
    /// </summary>
    private NextMatchDataHelper nextMatchHelper;

    /// <summary>
    /// Written through ref by CalcHomeMatchCount in InitializeGUI; the extrapolations and graph
    /// subtract from or divide by them.
    /// </summary>
    private int leagueHomeMatchCount;
    private int natCupHomeMatchCount;
    private int amCupHomeMatchCount;

    /// <summary>
    /// Slider bounds copied from GameDesignData in InitializeSliderPriceValues, which must run
    /// before any slider is configured.
    /// </summary>
    private int minDiscount;
    private int maxDiscount;
    private int discountStepSize;
    private int minPriceStep;
    private int maxPriceStep;
    private int minVipPriceStep;
    private int maxVipPriceStep;
    /// <summary>
    /// Price table for the non-VIP sliders: those sliders hold an index into this array, not a
    /// price.
    /// </summary>
    decimal[] priceSteps;

    /// <summary>
    /// Links each dot of the calculated graph to the match it stands for; rebuilt on every
    /// FillGraphDotDict call.
    /// </summary>
    private Dictionary<GraphDot, GraphDotDetail> graphDotToDotDetail;

    /// <summary>
    /// One home match for the graph: its date, the away club and the income estimated for it.
    /// </summary>
    private class GraphDotDetail
    {
        public CalDate MatchDate;
        public Club EnemyClub;
        public decimal CalculatedIncome;
        public GraphDotDetail(CalDate matchDate, Club enemyClub, decimal calculatedIncome)
        {
            MatchDate = matchDate;
            EnemyClub = enemyClub;
            CalculatedIncome = calculatedIncome;
        }
    }

    /// <summary>
    /// UpdateTotalNumberOfSeats runs here so the per-seat-type seat counts read by rows and income
    /// math are current before InitializeGUI.
    /// </summary>
    private void Awake()
    {
        ticketManager = GameManager.Instance.TicketMgr;
        userClub = GameManager.Instance.GetClubOfCurrentUser();
        ticketManager.UpdateTotalNumberOfSeats();
        nextMatchHelper = GameManager.Instance.NextMatchHelper;
    }

    /// <summary>
    /// Order matters: seat rows fill SeatTypeToPossibleIncome before the income labels sum it, and
    /// the league, national and international income labels are set before InitializeGraphGUI
    /// parses their text. preSeason decides whether the discount and max-sales sliders can be
    /// moved.
    /// </summary>
    public void InitializeGUI(bool preSeason)
    {
        SeatTypeToPossibleIncome = new Dictionary<SeatType, decimal>();
        SeatTypeToTicketPriceRow = new Dictionary<SeatType, TicketPriceRow>();

        InitializeSliderPriceValues();

        // Each count is passed by ref into a field, so the later extrapolation and graph steps see
        // the values set here.
        ticketManager.CalcHomeMatchCount(userClub.CurrentAMCup, ref amCupHomeMatchCount);
        ticketManager.CalcHomeMatchCount(userClub.CurrentNatCup, ref natCupHomeMatchCount);
        ticketManager.CalcHomeMatchCount(userClub.CurrentLeague, ref leagueHomeMatchCount);

        CheckAndSetSeasonPassInteractivity(preSeason);
        InitializeDiscountSlider();
        InitializeSeatTypeRows();
        InitializeTotalCapacity();
        InitializeCalculatedSeasonTicketSalesSlider();
        InitializeCalculatedAvgViewerCount();
        InitializeSoldSeasonTickets();



        InitializeCalculatedLeagueIncome();
        InitializeLeagueExtrapolation();
        InitializeLeaguePriceSlider();

        InitializeNationalCupCalculatedIncome();
        InitializeInternationalCupCalculatedIncome();

        InitializeNationalCupExtrapolation();
        InitializeInternationalCupExtrapolation();

        InitializeNationalCupPriceSlider();
        InitializeInternationalCupPriceSlider();

        InitializeCurrentAvgViewerCount();

        InitializeGraphGUI();
        UpdateIncomeOnFullCapacityUtilization();

        InitializeMaxSalesSlider();

        InitializeNextLeagueEnemy();
        InitializeNextNationalCupEnemy();
        InitializeNextInternationalCupEnemy();
    }

    /// <summary>
    /// Loads discount bounds and step size, normal and VIP price bounds, and the price step table
    /// in one place.
    /// </summary>
    private void InitializeSliderPriceValues()
    {
        minDiscount = GameDesignData.TicketPriceSettings.MinDiscountStep;
        maxDiscount = GameDesignData.TicketPriceSettings.MaxDiscountStep;
        discountStepSize = GameDesignData.TicketPriceSettings.DiscountStepSize;

        minPriceStep = GameDesignData.TicketPriceSettings.MinTicketPriceStep;
        maxPriceStep = GameDesignData.TicketPriceSettings.MaxTicketPriceStep;

        minVipPriceStep = GameDesignData.TicketPriceSettings.MinVipPriceStep;
        maxVipPriceStep = GameDesignData.TicketPriceSettings.MaxVipPriceStep;

        priceSteps = GameDesignData.TicketPriceSettings.GetPriceSteps();
    }
    /// <summary>
    /// Sum of the per-seat-type full-capacity incomes times a fixed 3; with a sum of 50,000 the
    /// label shows 150,000 formatted with no decimals.
    /// </summary>
    private void InitializeNationalCupCalculatedIncome()
    {
        CalculatedNationalIncome.text = GUIUtilities.ConvertDecimalToString(SeatTypeToPossibleIncome.Values.Sum() * 3, 0);
    }
    /// <summary>
    /// Range 0 to 100 whole numbers shown as a percent. The stored value is set without notify, so
    /// loading never calls UpdateQuotas; the direct OnMaxSalesChange call then writes it back and
    /// sets the label. Quotas are only recomputed on user changes.
    /// </summary>
    private void InitializeMaxSalesSlider()
    {
        MaxSalesSlider.CellSlider.minValue = 0;
        MaxSalesSlider.CellSlider.maxValue = 100;
        MaxSalesSlider.CellSlider.wholeNumbers = true;
        MaxSalesSlider.CellSlider.SetValueWithoutNotify(ticketManager.TicketDataHolder.GetMaxSales());

        MaxSalesSlider.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnMaxSalesChange();
            UpdateQuotas();
        });
        OnMaxSalesChange();
    }
    /// <summary>
    /// Takes the estimate straight from the ticket manager rather than from the seat-type incomes.
    /// </summary>
    private void InitializeInternationalCupCalculatedIncome()
    {
        CalculatedInternationalIncome.text = GUIUtilities.ConvertDecimalToString(ticketManager.CalcCalculatedInterNatCupTicketIncome(), 0);
    }
    /// <summary>
    /// The panel holding the enemy view is hidden when the user has no national cup or the cup
    /// returns no next enemy.
    /// </summary>
    private void InitializeNextNationalCupEnemy()
    {
        if (userClub.CurrentNatCup != null && userClub.CurrentNatCup.GetNextEnemy(userClub, true) != null)
        {
            NationalNextEnemy.Club = userClub.CurrentNatCup.GetNextEnemy(userClub, true);
            NationalNextEnemy.InitializeGUI();
        }
        else
        {
            NationalNextEnemy.transform.parent.gameObject.SetActive(false);
        }
    }

    private void InitializeNextInternationalCupEnemy()
    {
        if (userClub.CurrentAMCup != null && userClub.CurrentAMCup.GetNextEnemy(userClub, true) != null)
        {
            InternationalNextEnemy.Club = userClub.CurrentAMCup.GetNextEnemy(userClub, true);
            InternationalNextEnemy.InitializeGUI();
        }
        else
        {
            InternationalNextEnemy.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// No null check here: the helper's result is assigned as is.
    /// </summary>
    private void InitializeNextLeagueEnemy()
    {
        LeagueNextEnemy.Club = nextMatchHelper.GetNextLeagueHomeEnemy(userClub);
        LeagueNextEnemy.InitializeGUI();
    }

    /// <summary>
    /// Range 5 to 20 shown as value times 10 percent, so 5 reads "50 %" and 20 reads "200 %". The
    /// first listener stores the value, the second refreshes the league and national labels. A
    /// stored value below 5, such as an unset 0, is replaced by 10, i.e. 100 %.
    /// </summary>
    private void InitializeLeaguePriceSlider()
    {
        LeaguePriceSlider.CellSlider.minValue = 5;
        LeaguePriceSlider.CellSlider.maxValue = 20;
        LeaguePriceSlider.CellSlider.wholeNumbers = true;
        LeaguePriceSlider.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnLeaguePriceChange();
        });
        LeaguePriceSlider.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnAnySliderChange();
        });
        int val = ticketManager.TicketDataHolder.GetLeaguePriceChangeForNextMatch() < 5 ? 10 : ticketManager.TicketDataHolder.GetLeaguePriceChangeForNextMatch();
        LeaguePriceSlider.CellSlider.SetValueWithoutNotify(val);
        OnLeaguePriceChange();
    }
    /// <summary>
    /// Same 5 to 20 range, times-10 percent label and below-5 fallback to 10 as the league slider.
    /// </summary>
    private void InitializeNationalCupPriceSlider()
    {
        NationalPriceSlider.CellSlider.minValue = 5;
        NationalPriceSlider.CellSlider.maxValue = 20;
        NationalPriceSlider.CellSlider.wholeNumbers = true;
        NationalPriceSlider.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnNationalCupPriceChange();
        });
        NationalPriceSlider.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnAnySliderChange();
        });
        int val = ticketManager.TicketDataHolder.GetNationalCupPriceChangeForNextMatch() < 5 ? 10 : ticketManager.TicketDataHolder.GetNationalCupPriceChangeForNextMatch();
        NationalPriceSlider.CellSlider.SetValueWithoutNotify(val);
        OnNationalCupPriceChange();
    }
    /// <summary>
    /// Same range and fallback as the other price sliders, but only the storing listener is
    /// attached, so a change here refreshes no income label.
    /// </summary>
    private void InitializeInternationalCupPriceSlider()
    {
        InternationalPriceSlider.CellSlider.minValue = 5;
        InternationalPriceSlider.CellSlider.maxValue = 20;
        InternationalPriceSlider.CellSlider.wholeNumbers = true;
        InternationalPriceSlider.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnInternationalCupPriceChange();
        });

        int val = ticketManager.TicketDataHolder.GetInternationalCupPriceChangeForNextMatch() < 5 ? 10 : ticketManager.TicketDataHolder.GetInternationalCupPriceChangeForNextMatch();

        InternationalPriceSlider.CellSlider.SetValueWithoutNotify(val);
        OnInternationalCupPriceChange();
    }

    /// <summary>
    /// Shows the visitor calculator's maximum visitor amount for the user's club.
    /// </summary>
    private void InitializeCalculatedAvgViewerCount()
    {
        CalculatedAvgViewerCount.text = GUIUtilities.ConvertIntToStringWithoutComma(ticketManager.VisitorCalculator.GetMaxVisitorAmount(userClub));
    }

    /// <summary>
    /// Recomputes the league home-match count locally rather than using the field; with a
    /// seat-income sum of 40,000 and 17 home matches the label shows 680,000.
    /// </summary>
    private void InitializeCalculatedLeagueIncome()
    {
        int matchAmount = 0;
        GameManager.Instance.TicketMgr.CalcHomeMatchCount(userClub.CurrentLeague, ref matchAmount);
        decimal calculatedIncome = SeatTypeToPossibleIncome.Values.Sum() * matchAmount;
        CalculatedLeagueIncome.text = GUIUtilities.ConvertDecimalToString(calculatedIncome, 0);
    }

    /// <summary>
    /// Remaining matches are the home-match count minus the league income entries recorded this
    /// season; 17 minus 5 gives 12, so the label shows the seat-income sum times 12.
    /// </summary>
    private void InitializeLeagueExtrapolation()
    {
        int matchAmount = 0;
        GameManager.Instance.TicketMgr.CalcHomeMatchCount(userClub.CurrentLeague, ref matchAmount);

        int remainingMatchCount = matchAmount - ticketManager.TicketDataHolder.GetLeagueIncomePerMatchCurrentSeason().Count;

        LeagueExtrapolation.text = GUIUtilities.ConvertDecimalToString(SeatTypeToPossibleIncome.Values.Sum() * remainingMatchCount, 0);
    }

    /// <summary>
    /// The remaining count uses the natCupHomeMatchCount field set in InitializeGUI; without a
    /// national cup the label shows zero.
    /// </summary>
    private void InitializeNationalCupExtrapolation()
    {
        if (userClub.CurrentNatCup != null)
        {
            int matchAmount = 0;
            GameManager.Instance.TicketMgr.CalcHomeMatchCount(userClub.CurrentNatCup, ref matchAmount);

            int remainingMatchCount = natCupHomeMatchCount - ticketManager.TicketDataHolder.GetNationalCupIncomePerMatchCurrentSeason().Count;

            NationalExtrapolation.text = GUIUtilities.ConvertDecimalToString(SeatTypeToPossibleIncome.Values.Sum() * remainingMatchCount, 0);
        }
        else
        {
            NationalExtrapolation.text = GUIUtilities.ConvertDecimalToString(decimal.Zero, 0);
        }
    }

    /// <summary>
    /// Ignores seat prices: the average of the per-type international cup ticket values times the
    /// maximum visitor amount is the per-match value, multiplied by the remaining home matches.
    /// </summary>
    private void InitializeInternationalCupExtrapolation()
    {
        if (userClub.CurrentAMCup != null)
        {
            int remainingMatchCount = amCupHomeMatchCount - ticketManager.TicketDataHolder.GetInternationCupIncomePerMatchCurrentSeason().Count;
            decimal teamValue = (decimal)(GameDesignData.AmCupTicketValues.TicketValuesPerType.Average(x => x.GetValue()) * ticketManager.VisitorCalculator.GetMaxVisitorAmount(userClub));
            InternationalExtrapolation.text = GUIUtilities.ConvertDecimalToString(teamValue * remainingMatchCount, 0);
        }
        else
        {
            InternationalExtrapolation.text = GUIUtilities.ConvertDecimalToString(decimal.Zero, 0);
        }
    }

    /// <summary>
    /// An empty list yields 0 instead of calling Average; otherwise the mean is truncated by the
    /// int cast.
    /// </summary>
    private void InitializeCurrentAvgViewerCount()
    {
        IReadOnlyList<int> viewerCount = ticketManager.TicketDataHolder.GetViewerCountPerMatchCurrentSeason();
        CurrentAvgViewerCount.text = GUIUtilities.ConvertIntToStringWithoutComma(viewerCount.Count == 0 ? 0 : (int)viewerCount.Average());
    }
    /// <summary>
    /// Each new row is moved to the first sibling position, so Stand ends up on top and VIP at the
    /// bottom.
    /// </summary>
    private void InitializeSeatTypeRows()
    {
        CreateSeatTypeRow(SeatType.VIP);
        CreateSeatTypeRow(SeatType.SeatRoofed);
        CreateSeatTypeRow(SeatType.Seat);
        CreateSeatTypeRow(SeatType.StandRoofed);
        CreateSeatTypeRow(SeatType.Stand);
    }

    /// <summary>
    /// Re-runs OnPriceChange for every row, which stores its price again and recomputes its income;
    /// needed after discount or sales changes because GetPossibleIncome depends on both.
    /// </summary>
    private void UpdateSeatTypeRows()
    {
        foreach (var kvp in SeatTypeToTicketPriceRow)
        {
            OnPriceChange(kvp.Value, (int)kvp.Key);
        }
    }

    /// <summary>
    /// Total of sold season passes across all seat types.
    /// </summary>
    private void InitializeSoldSeasonTickets()
    {
        SoldSeasonTicketsValue.text = GUIUtilities.ConvertIntToStringWithoutComma(ticketManager.TicketDataHolder.GetTotalSoldSeasonPasses().Sum());
    }

    private void InitializeTotalCapacity()
    {
        TotalCapacityValue.text = GUIUtilities.ConvertIntToStringWithoutComma(GameManager.Instance.GetClubOfCurrentUser().Stadium.GetTotalSeatCapacity());
    }
    /// <summary>
    /// Range 0 to 100 whole numbers. Listeners and the stored value are applied only when the
    /// stadium has seats; otherwise the slider stays at its default with no listener. The final
    /// call still writes the value and sets the label in both cases.
    /// </summary>
    private void InitializeCalculatedSeasonTicketSalesSlider()
    {
        CalculatedSalesSlider.CellSlider.minValue = 0;
        CalculatedSalesSlider.CellSlider.maxValue = 100;
        CalculatedSalesSlider.CellSlider.wholeNumbers = true;
        if(ticketManager.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType().Sum() != 0)
        {
            calculatedSeasonTicketSalesStep = ticketManager.TicketDataHolder.GetCalcluatedSeasonTicketSalesStep();

            CalculatedSalesSlider.CellSlider.onValueChanged.AddListener((float a) =>
            {
                OnCalculatedSeasonTicketSalesChange();
            });
            CalculatedSalesSlider.CellSlider.onValueChanged.AddListener((float a) =>
            {
                OnAnySliderChange();
            });
            CalculatedSalesSlider.CellSlider.SetValueWithoutNotify(ticketManager.TicketDataHolder.GetCalculatedSeasonTicketSalesSliderValue());
        }
        OnCalculatedSeasonTicketSalesChange();
    }

    /// <summary>
    /// Refreshes only the league and national income and extrapolation labels; the international
    /// labels and the full-capacity total are not touched here.
    /// </summary>
    private void OnAnySliderChange()
    {
        InitializeCalculatedLeagueIncome();
        InitializeLeagueExtrapolation();

        InitializeNationalCupCalculatedIncome();
        InitializeNationalCupExtrapolation();
    }

    /// <summary>
    /// Bounds come from minDiscount and maxDiscount. With step 3 and a discountStepSize of 5 the
    /// label reads "15 %". GetPossibleIncome reads GetDiscount(true) and divides it by 100.
    /// </summary>
    private void InitializeDiscountSlider()
    {
        DiscountSlider.CellSlider.minValue = minDiscount;
        DiscountSlider.CellSlider.maxValue = maxDiscount;
        DiscountSlider.CellSlider.wholeNumbers = true;
        DiscountSlider.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnDiscountChange();
        });
        DiscountSlider.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnAnySliderChange();
        });
        DiscountSlider.CellSlider.SetValueWithoutNotify(ticketManager.TicketDataHolder.GetDiscount(false));
        OnDiscountChange();
    }

    /// <summary>
    /// Discount and max-sales sliders can be moved only in preseason; the other sliders are
    /// unaffected.
    /// </summary>
    private void CheckAndSetSeasonPassInteractivity(bool isPreSeason)
    {
        MaxSalesSlider.CellSlider.interactable = isPreSeason;
        DiscountSlider.CellSlider.interactable = isPreSeason;
    }
    
    /// <summary>
    /// Per-match income if every seat were sold at current prices, summed over all rows.
    /// </summary>
    private void UpdateIncomeOnFullCapacityUtilization()
    {
        IncomeOnFullCapacityUtilizationValue.text = GUIUtilities.ConvertDecimalToString(SeatTypeToPossibleIncome.Values.Sum(), 0);
    }

    /// <summary>
    /// VIP sliders hold a price directly within the VIP bounds, while other rows hold an index into
    /// priceSteps found by FindIndexForPrice. The value is set without notify, the income is
    /// computed, and OnPriceChange then writes the price back; for non-VIP rows this snaps the
    /// stored price to a priceSteps entry.
    /// </summary>
    private void CreateSeatTypeRow(SeatType seatType)
    {
        var row = Instantiate(TicketPricePerSeatTypeRow, TicketPricePerSeatTypeAnchor).GetComponent<TicketPriceRow>();

        //Seattype
        SeatTypeToTicketPriceRow[seatType] = row;
        // The enum name is used as the localization key for the row label.
        row.Type.text = SettingsService.GetLocalizedWord(seatType.ToString());

        //Capacity
        decimal calculatedIncome = 0;
        // Holds the slider value to set, not a visual width.
        float width = 0;
        if (seatType == SeatType.VIP)
        {
            row.Capacity.text = GUIUtilities.ConvertIntToStringWithoutComma(GameManager.Instance.GetClubOfCurrentUser().Stadium.GetNumberOfVIPSeats());
            row.SliderComponent.CellSlider.minValue = minVipPriceStep;
            row.SliderComponent.CellSlider.maxValue = maxVipPriceStep;

            width = (float)ticketManager.TicketDataHolder.GetNationalPricesPerSeatType()[(int)seatType];
        }
        else
        {

            row.Capacity.text = GUIUtilities.ConvertIntToStringWithoutComma(ticketManager.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType()[(int)seatType]);
            row.SliderComponent.CellSlider.minValue = minPriceStep;
            row.SliderComponent.CellSlider.maxValue = maxPriceStep;

            width = FindIndexForPrice(ticketManager.TicketDataHolder.GetNationalPricesPerSeatType()[(int)seatType]);
        }
        row.SliderComponent.CellSlider.wholeNumbers = true;

        row.SliderComponent.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnPriceChange(row, (int)seatType);
        });
        row.SliderComponent.CellSlider.onValueChanged.AddListener((float a) =>
        {
            OnAnySliderChange();
        });

        // Set without notify so the two listeners do not fire during construction; the slider
        // still clamps the value to its min and max.
        row.SliderComponent.CellSlider.SetValueWithoutNotify(width);
        calculatedIncome = GetPossibleIncome(seatType);
        SeatTypeToPossibleIncome[seatType] = calculatedIncome;
        //Possible Income
        row.PossibleIncome.text = GUIUtilities.ConvertDecimalToString(calculatedIncome, 0);

        row.transform.SetAsFirstSibling();

        OnPriceChange(row, (int)seatType);
    }

    /// <summary>
    /// Exact match returns its index; otherwise the first step at or above the price; otherwise the
    /// last index. With steps {10, 15, 20}: 15 gives 1, 12 gives 1, 25 gives 2. An empty array
    /// yields -1.
    /// </summary>
    private int FindIndexForPrice(decimal price)
    {

        if (priceSteps.Contains(price))
        {
            return Array.IndexOf(priceSteps, price);
        }

        for (int i = 0; i < priceSteps.Count(); i++)
        {
            if (priceSteps[i] >= price)
            {
                return i;
            }
        }

        return priceSteps.Count() - 1;
    }

    /// <summary>
    /// Season-ticket sales are spread over rows by capacity share. Example: capacity 1000 of 10000
    /// seats, 2000 season tickets, price 20, discount 25: 200 season seats earn 200×20×0.75 = 3000,
    /// the other 800 earn 16000, total 19000. With no seats it returns zero before dividing by the
    /// total.
    /// </summary>
    private decimal GetPossibleIncome(SeatType seatType)
    {
        if(ticketManager.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType().Sum() == 0)
        {
            return decimal.Zero;
        }
        int capacityOfRow = ticketManager.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType()[(int)seatType];
        // The price is read from the data holder, so callers must store a changed price before
        // calling this.
        decimal priceOfRow = ticketManager.TicketDataHolder.GetNationalPricesPerSeatType()[(int)seatType];
        float sst = ticketManager.TicketDataHolder.GetCaluclatedSeasonTicketSales();
        int totalSeats = ticketManager.TicketDataHolder.GetTotalNumberOfSeatsPerSeatType().Sum();
        float discount = ticketManager.TicketDataHolder.GetDiscount(true) / 100f;
        float tmpSSt = sst * ((float)capacityOfRow / (float)totalSeats);
        float tmpNorm = capacityOfRow - tmpSSt;
        decimal incomeSST = (decimal)tmpSSt * (priceOfRow * (decimal)(1 - discount));
        decimal incomeNorm = (decimal)tmpNorm * priceOfRow;
        return incomeSST + incomeNorm;
    }

    /// <summary>
    /// Stores the slider value as an int and labels it as a percent.
    /// </summary>
    private void OnMaxSalesChange()
    {
        ticketManager.TicketDataHolder.SetMaxSalesValue((int)MaxSalesSlider.CellSlider.value);
        MaxSalesSlider.SetText(MaxSalesSlider.CellSlider.value.ToString() + " %");
    }

    /// <summary>
    /// Replaces the per-seat-type quotas with the holder's discounted seats per type; called only
    /// from the max-sales listener.
    /// </summary>
    private void UpdateQuotas()
    {
        ticketManager.TicketDataHolder.SetQuotasPerSeatType(ticketManager.TicketDataHolder.GetDiscountedSeatsPerType());
    }

    private void OnLeaguePriceChange()
    {
        ticketManager.TicketDataHolder.SetLeaguePriceChangeForNextMatch((int) LeaguePriceSlider.CellSlider.value);
        LeaguePriceSlider.SetText((LeaguePriceSlider.CellSlider.value * 10).ToString() + " %");
    }

    private void OnNationalCupPriceChange()
    {
        ticketManager.TicketDataHolder.SetNationalCupPriceChangeForNextMatch((int)NationalPriceSlider.CellSlider.value);
        NationalPriceSlider.SetText((NationalPriceSlider.CellSlider.value * 10).ToString() + " %");
    }

    private void OnInternationalCupPriceChange()
    {
        ticketManager.TicketDataHolder.SetInternationCupPriceChangeForNextMatch((int)InternationalPriceSlider.CellSlider.value);
        InternationalPriceSlider.SetText((InternationalPriceSlider.CellSlider.value * 10).ToString() + " %");
    }

    /// <summary>
    /// Index 0 (VIP) uses the slider value as the price; other rows map the slider index through
    /// priceSteps. The price is stored before GetPossibleIncome runs because that method reads it
    /// back from the holder.
    /// </summary>
    private void OnPriceChange(TicketPriceRow row, int seatTypeIndex)
    {
        if (seatTypeIndex == 0)
        {
            row.SliderComponent.SetText(GUIUtilities.ConvertDecimalToString((decimal)row.SliderComponent.CellSlider.value, 0));
            ticketManager.TicketDataHolder.SetNationalPriceForSeatType(seatTypeIndex, (decimal)row.SliderComponent.CellSlider.value);
        }
        else
        {
            row.SliderComponent.SetText(GUIUtilities.ConvertDecimalToString(priceSteps[(int)row.SliderComponent.CellSlider.value], 0));
            ticketManager.TicketDataHolder.SetNationalPriceForSeatType(seatTypeIndex, priceSteps[(int)row.SliderComponent.CellSlider.value]);
        }
        SeatTypeToPossibleIncome[(SeatType)seatTypeIndex] = GetPossibleIncome((SeatType)seatTypeIndex);
        row.PossibleIncome.text = GUIUtilities.ConvertDecimalToString(GetPossibleIncome((SeatType)seatTypeIndex), 0);
        UpdateIncomeOnFullCapacityUtilization();
    }

    /// <summary>
    /// Stores the discount step and refreshes every row, since the discount changes the
    /// season-ticket share of each row's income.
    /// </summary>
    private void OnDiscountChange()
    {
        ticketManager.TicketDataHolder.SetDiscount((int)DiscountSlider.CellSlider.value);
        DiscountSlider.SetText( (DiscountSlider.CellSlider.value*discountStepSize).ToString() + " %");
        UpdateSeatTypeRows();
        UpdateIncomeOnFullCapacityUtilization();

    }

    /// <summary>
    /// Stores the slider value, but the label shows the resulting season-ticket sales count from
    /// the holder, not a percent. Rows are refreshed because that count feeds GetPossibleIncome.
    /// </summary>
    private void OnCalculatedSeasonTicketSalesChange()
    {
        ticketManager.TicketDataHolder.SetCalculatedSeasonTicketSalesSliderValue((int)CalculatedSalesSlider.CellSlider.value);
        CalculatedSalesSlider.SetText(GUIUtilities.ConvertIntToStringWithoutComma((int)ticketManager.TicketDataHolder.GetCaluclatedSeasonTicketSales()));
        UpdateSeatTypeRows();
        UpdateIncomeOnFullCapacityUtilization();
    }

    /// <summary>
    /// Collects league, international and national home matches, sorts them by date and draws a
    /// calculated line for all of them. The actual line is added only when the recorded incomes
    /// match the number of matches up to today one to one; otherwise errors are logged and only the
    /// calculated line is drawn.
    /// </summary>
    private void InitializeGraphGUI()
    {
        Club userClub = GameManager.Instance.GetClubOfCurrentUser();
        CalendarManager calManager = GameManager.Instance.Calendar;
        AmCup amCup = GameManager.Instance.CompetitionMgr.theAMCup;
        NatCup natCup = GameManager.Instance.CompetitionMgr.TheNatCup;

        List<GraphDotDetail> homeMatchDays = new List<GraphDotDetail>();
        AddLeagueHomeMatches(userClub, calManager, ref homeMatchDays);
        AddAmCupHomeMatches(userClub, calManager, amCup, ref homeMatchDays);
        AddNatCupHomeMatches(userClub, calManager, natCup, ref homeMatchDays);

        // Sorting makes list positions line up with dates, which the actual graph and the per-dot
        // enemy lists rely on.
        homeMatchDays.Sort((GraphDotDetail a, GraphDotDetail b) => { return a.MatchDate.CompareTo(b.MatchDate); });

        List<Graph> graphs = new List<Graph>();

        List<decimal> netIncome = ticketManager.TicketDataHolder.GetTotalIncomePerMatchCurrentSeason().ToList();

        Color grey = new Color(0.68235296f, 0.68235296f, 0.68235296f, 1f);
        ColorUtility.TryParseHtmlString("#ADADAD", out grey);
        Color green = new Color(0.44705883f, 0.6117647f, 0.32941177f, 1f);
        ColorUtility.TryParseHtmlString("#49A542", out green);

        graphs.Add(new Graph(
           SettingsService.GetLocalizedWord("Calculated"),
           homeMatchDays.Select(a => a.MatchDate).ToList(),
           homeMatchDays.Select(a => a.CalculatedIncome).ToList(),
           (Graph a, GraphDot b) => { },
           grey,
           3));

        // Past matches come first after sorting, so index i here refers to the same match as index
        // i in homeMatchDays.
        List<CalDate> matchDates = homeMatchDays.Where(a => a.MatchDate <= calManager.GetCurrentDate()).Select(a => a.MatchDate).ToList();
        if (netIncome.Count != matchDates.Count)
        {
            if (netIncome.Count == 0)
            {
                Debug.LogError("<color=red> TicketViewGUI: Actual-Graph not loaded. (TBD) Tickets Income list is not serialized and loads with 0 on SaveGame Load. </color>");
            }
            Debug.LogError("<color=red> TicketViewGUI: Actual-Graph not loaded. (TBD) Tickets Income list does not match matchdates list size. </color> " + netIncome.Count + ", " + matchDates.Count);
        }
        else
        {
            graphs.Add(new Graph(
            SettingsService.GetLocalizedWord("Actually"),
            matchDates,
            netIncome,
            (Graph a, GraphDot b) => { },
            green,
            -1));
        }
    
        // Only the calculated graph's dots are entered into the dot-detail map.
        FillGraphDotDict(graphs[0], homeMatchDays);

        GraphScript.GraphSettings graphSettings = new GraphScript.GraphSettings(
          GraphAnchor.GetComponent<RectTransform>(), // anchor
          SettingsService.GetLocalizedWord("Date"), // x-axis name
          SettingsService.GetLocalizedText("Income", LocalizationManager.Category.Words), // y-axis name
          Color.clear, // background color
          true, // draw points
          null, // x-min
          null, // x-max
          true, // use y-min or y-max
          1000M, // y-min
          decimal.Zero, // y-max
          null, // x div size
          null, // y div size
          0, // x axis decimal count
          3, // y axis decimal count
          GraphScript.XAxisValueDisplayFormat.Default, // x axis value display format
          GraphScript.XAxisValueDisplayFormat.Default, // y axis value display format
          true, // display x axis value
          false, // display y axis value
          GraphScript.GraphType.Line, // graph type
          GraphScript.LegendAlignment.Bottom, // legend position
          false, // use max value of recent achsis size
          true, // use padding
          true, // display x axis labels
          true, // display y axis labels
          true, // display x axis legend
          false, // display y axis legend
          false, // use Old X-Axis values
          true, // can drag
          false, // set final x-max date
          false, // use actual date as last xMax date value
          false, // view just x axis
          false,
          true, // undermark limit lines by color change
          false
          );
        GUIManager.Instance.GraphScript.CreateGraphGUI(graphs, graphSettings);
        // Dot setup is skipped when there are no home matches. The actual graph gets buttons and
        // tooltips but no logos, and the shared enemy list fits it because its dates are the
        // leading, past part of homeMatchDays.
        if (homeMatchDays.Count > 0)
        {
            UpdateGraphDotVisualization(graphs[0], homeMatchDays.Select(a => a.EnemyClub).ToList());
            if (graphs.Count > 1)
            {
                UpdateGraphDotVisualization(graphs[1], homeMatchDays.Select(a => a.EnemyClub).ToList(), false);
            }
        }
    }

    /// <summary>
    /// Pairs dots and details by index and stops at the shorter list.
    /// </summary>
    private void FillGraphDotDict(Graph graph, List<GraphDotDetail> detailList)
    {
        graphDotToDotDetail = new Dictionary<GraphDot, GraphDotDetail>();
        for (int i = 0; i < detailList.Count && i < graph.Values.Count; i++)
        {
            graphDotToDotDetail.Add(graph.Values[i], detailList[i]);
        }
    }

    /// <summary>
    /// For each dot, child 0's image can show the enemy logo enlarged by offsets of 25 on each
    /// side. The dot's button opens the club spec sheet, and hovering shows a tooltip with club
    /// name, income and short date.
    /// </summary>
    private void UpdateGraphDotVisualization(Graph graph, List<Club> enemyList, bool withIcon = true)
    {
        Image tmpImg = null;
        for (int i = 0; i < enemyList.Count && i < graph.Values.Count; i++)
        {
            tmpImg = graph.Values[i].DotObject.transform.GetChild(0).GetComponent<Image>();

            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(enemyList[i], graph.Values[i].DotObject.GetComponentInChildren<Button>());

            if (withIcon)
            {
                tmpImg.sprite = enemyList[i].TeamLogo;
                tmpImg.color = Color.white;
                tmpImg.rectTransform.offsetMax = new Vector2(25, 25);
                tmpImg.rectTransform.offsetMin = new Vector2(-25, -25);
            }

            // set dot tooltip.
            string toolTipText = enemyList[i].Name;
            toolTipText += "\n" + GUIUtilities.GetCurrencyoTokenNumberString(graph.Values[i].YValue, 1, true);
            toolTipText += "\n" + ((CalDate)graph.Values[i].XValue).ToString("d");
            graph.Values[i].DotObject.GetComponent<UIHover>().EnterAction = () => { GUIManager.Instance.ToolTip.ShowToolTip(toolTipText); };
        }

    }

    /// <summary>
    /// Compares year, then month, then day against the current date; a date equal to today counts
    /// as past.
    /// </summary>
    private bool IsDatePastDate(CalDate date)
    {
        if (date.GetYear() < GameManager.Instance.Calendar.GetCurrentDate().GetYear())
        {
            return true;
        }
        else if (date.GetYear() == GameManager.Instance.Calendar.GetCurrentDate().GetYear() && date.GetMonth() < GameManager.Instance.Calendar.GetCurrentDate().GetMonth())
        {
            return true;
        }
        else if (date.GetYear() == GameManager.Instance.Calendar.GetCurrentDate().GetYear() && date.GetMonth() == GameManager.Instance.Calendar.GetCurrentDate().GetMonth() && date.GetDay() <= GameManager.Instance.Calendar.GetCurrentDate().GetDay())
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Future home matches come from the pairings, and past ones come from the league statistics.
    /// Each dot gets the league income label parsed back to a number and divided by
    /// leagueHomeMatchCount, so that label must be filled first. Future entries are skipped when
    /// the count is zero.
    /// </summary>
    private void AddLeagueHomeMatches(Club userClub, CalendarManager calManager, ref List<GraphDotDetail> homeMatchDays)
    {
        // add pairings to graph for the given league
        Dictionary<int, List<LeaguesV2.IMatch>> allPairings = userClub.CurrentLeague.GetAllPairings();
        // Pairing keys are read as 1 through Count, so they must run consecutively from 1.
        for (int i = 1; i <= allPairings.Count; ++i)
        {
            foreach (LeaguesV2.IMatch m in allPairings[i])
            {
                if (m.HomeClub == userClub)
                {
                    CalDate date = calManager.GetCalDateOfMatchDayIndex(i, EventDefinitions.Season.MatchLeague);
                    // Dates up to today are left out here because past matches are added from the
                    // statistics below.
                    if (date != null && !IsDatePastDate(date) && leagueHomeMatchCount != 0)
                        homeMatchDays.Add(new GraphDotDetail(date, m.AwayClub, GUIUtilities.ConvertCurrencyStringToDecimal(CalculatedLeagueIncome.text) / leagueHomeMatchCount));
                }
            }
        }


        // add past league matches
        foreach (ContestStatistics value in userClub.CurrentLeague.Statistics)
        {
            foreach (KeyValuePair<int, Dictionary<KeyValuePair<int, int>, MatchData>> kvp in value.MatchDays)
            {
                foreach (KeyValuePair<KeyValuePair<int, int>, MatchData> kvp2 in kvp.Value)
                {
                    // Clubs[0] is taken as the home side, so only matches where the user played at
                    // home are added.
                    if (kvp2.Value.Clubs[0] == userClub)
                    {
                        CalDate date = calManager.GetCalDateOfMatchDayIndex(kvp.Key, EventDefinitions.Season.MatchLeague);
                        if (date != null && IsDatePastDate(date))
                        {
                            homeMatchDays.Add(new GraphDotDetail(date, kvp2.Value.Clubs[1], GUIUtilities.ConvertCurrencyStringToDecimal(CalculatedLeagueIncome.text) / leagueHomeMatchCount));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only when the given cup is the user's current one. It walks rounds 1 through the
    /// reached round, which requires the user club to be a key of ClubReachedRound. Each home match
    /// gets the international income label divided by the number of pairing entries.
    /// </summary>
    private void AddAmCupHomeMatches(Club userClub, CalendarManager calManager, AmCup amCup, ref List<GraphDotDetail> homeMatchDays)
    {
        if (userClub.CurrentAMCup == amCup && amCup != null)
        {

            int round = amCup.ClubReachedRound[userClub];
            for (int i = 1; i <= round; ++i)
            {
                if (amCup.LatestStatistics.MatchDays.ContainsKey(i))
                {
                    //Er ist uns wichtig, ob der Verein Heim oder Auswärt spielt.
                    MatchData md = amCup.LatestStatistics.GetMatchDataOfClubOnDay(userClub, i);
                    // A user-club index of 0 marks a home match.
                    if (md != null && md.GetUserClubIndex() == 0)
                    {
                        CalDate date = calManager.GetCalDateOfMatchDayIndex(i, EventDefinitions.Season.MatchAmCup);
                        if (date != null)
                            homeMatchDays.Add(new GraphDotDetail(date, md.Clubs[1], GUIUtilities.ConvertCurrencyStringToDecimal(CalculatedInternationalIncome.text) / amCup.GetAllPairings().Count));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same scheme as the international cup: rounds up to the reached round, home matches only,
    /// each valued at the national income label divided by the number of pairing entries.
    /// </summary>
    private void AddNatCupHomeMatches(Club userClub, CalendarManager calManager, NatCup natCup, ref List<GraphDotDetail> homeMatchDays)
    {
        if (userClub.CurrentNatCup == natCup && natCup != null)
        {
            int round = natCup.ClubReachedRound[userClub];

            int leagueDays = natCup.GetLastMatchDayCount();
            for (int i = 1; i <= round; ++i)
            {
                if (natCup.LatestStatistics.MatchDays.ContainsKey(i))
                {
                    //Er ist uns wichtig, ob der Verein Heim oder Auswärt spielt.
                    MatchData md = natCup.LatestStatistics.GetMatchDataOfClubOnDay(userClub, i);
                    if (md != null && md.GetUserClubIndex() == 0)
                    {
                        CalDate date = calManager.GetCalDateOfMatchDayIndex(i, EventDefinitions.Season.MatchNatCup);
                        if (date != null)
                            homeMatchDays.Add(new GraphDotDetail(date, md.Clubs[1], GUIUtilities.ConvertCurrencyStringToDecimal(CalculatedNationalIncome.text) / natCup.GetAllPairings().Count));
                    }
                }
            }
        }
    }
}
