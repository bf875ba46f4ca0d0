/*
 * Owns the current user's sponsors, keeping one list per sponsor type, and moves them along the
 * game calendar. The constructor builds the type lists and then fills them from loaded core data.
 * OnTurnStart regenerates offers through SponsorGenerator on Mondays and flags contracts that end
 * that day. OnSeasonEnd books season bonuses and fines for Main, Premium and Outfitter sponsors,
 * and the cup handlers return per-match bonus totals. Money moves through FinanceManager as
 * standing orders keyed by SponsorID and as one-off gains and costs. UsedSponsorIDs is shared with
 * the generator, and both update it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SponsorManager
{
    private SponsorGenerator SponsorGenerator;
    private CalendarManager calendar;
    private FinanceManager finances;
    /// <summary>
    /// Number of SponsorType members, None included; loops do their real work from index 1 onward.
    /// </summary>
    public int SponsorTypeCount;

    public HashSet<int> UsedSponsorIDs;
    public Dictionary<Sponsor.SponsorType, List<Sponsor>> AllUserSponsors { get; private set; }
    public int NextContractID
    {
        get
        {
            // Scans all keys on each read and changes only once a contract is added to the
            // dictionary: with keys 1, 2 and 7 it returns 8, and with no keys it returns 1.
            if (GameManager.Instance.Data.SponsorContracts.Count > 0)
            {
                return GameManager.Instance.Data.SponsorContracts.Keys.Max() + 1;
            }
            return 1;
        }
    }

    public SponsorManager(CalendarManager calendarMgr, FinanceManager financeMgr)
    {
        UsedSponsorIDs = new HashSet<int>();
        calendar = calendarMgr;
        SponsorTypeCount = Enum.GetValues(typeof(Sponsor.SponsorType)).Length;

        SponsorGenerator = new SponsorGenerator(this);
        finances = financeMgr;

        AllUserSponsors = new Dictionary<Sponsor.SponsorType, List<Sponsor>>();
        // The lists must exist before loading, because LoadSponsorsFromCoreData indexes
        // AllUserSponsors by each sponsor's type.
        PrepareSponsorDictionary();

        LoadSponsorsFromCoreData();
    }

    public void RemoveSponsorOffer(Sponsor sponsor)
    {
        // Releasing the template ID works like the discard step in SponsorGenerator, including
        // skipping -1.
        var templateID = sponsor.Template.internalID;
        if (templateID != -1)
        {
            UsedSponsorIDs.Remove(templateID);
        }

        AllUserSponsors[sponsor.Sponsortype].Remove(sponsor);
    }

    public void OnSeasonStart()
    {
        SponsorGenerator.GenerateNewSponsorOffers();
    }

    public void OnSeasonLoad()
    {
        // Adds each stored offering unless its type list already holds one with the same SponsorID
        // and Index, so a second call adds nothing new.
        foreach (var tempSponsor in GameManager.Instance.Data.SponsorOfferings)
        {
            var CurSponsor = AllUserSponsors[tempSponsor.Value.Sponsortype].
                Where(x => x.SponsorID == tempSponsor.Value.SponsorID &&
                    x.Index == tempSponsor.Value.Index).
                FirstOrDefault();
            if (CurSponsor == null)
            {
                AllUserSponsors[tempSponsor.Value.Sponsortype].Add(tempSponsor.Value);
            }
        }
    }

    public void OnTurnStart()
    {
        // Offers are regenerated and announced only on Mondays, while contract expiry is checked
        // on every turn.
        if (calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Monday)
        {
            SponsorGenerator.GenerateNewSponsorOffers();
            GameManager.Instance.InboxMgr.AddNewSponsorOfferNotificationToInbox();
        }

        HandleRunningOutContracts();
    }

    private void HandleRunningOutContracts()
    {
        var currentDate = calendar.GetCurrentDate();

        foreach (var sponsoringType in AllUserSponsors)
        {
            for (int i = 0; i < sponsoringType.Value.Count; i++)
            {
                if (sponsoringType.Value[i].Contract.Accepted)
                {
                    // Only an exact match with the end date flags a contract, so this relies on a
                    // turn falling on that date; accepted contracts need a StartDate for
                    // GetEndDate.
                    if (currentDate.GetTimeStamp() == sponsoringType.Value[i].Contract.GetEndDate().GetTimeStamp())
                    {
                        GameManager.Instance.InboxMgr.AddSponsorExpiredNotificationToInbox
                            (sponsoringType.Value[i].Sponsortype, sponsoringType.Value[i].Name,
                            sponsoringType.Value[i].Contract.GetEndDate());
                        // Once isExpired is set, IsAcceptedAndCurrentContract returns false, which
                        // keeps the contract out of season-end payouts.
                        sponsoringType.Value[i].Contract.isExpired = true;
                        // remove standing order if sponsor not needed anymore
                        finances.DeleteStandingOrder(FinanceManager.BookingType.Sponsors,
                            sponsoringType.Value[i].SponsorID, currentDate);
                    }
                }
            }
        }
    }

    public void SetupMonthlySponsorPayment(Sponsor sponsor)
    {
        // Needs a StartDate. The standing order runs from the start timestamp to the start plus
        // DurationMonths and pays BasePay as a sponsor gain, tagged with the SponsorID that
        // HandleRunningOutContracts later uses to delete it.
        var ending = sponsor.Contract.StartDate.AddMonth(sponsor.Contract.DurationMonths);

        finances.CreateStandingOrder(sponsor.Contract.StartDate.GetTimeStamp(), ending, new LocalizableWordWithParameter(LocalizationEnumExtensions.GetLocalizationKey(sponsor.Sponsortype)),
            sponsor.Contract.BasePay, FinanceManager.BookingType.Sponsors, FinanceManager.BookingManner.Gain, sponsor.SponsorID);
    }

    /// <summary>
    /// Returns, without booking it, the summed share of each accepted BigSponsorContract's national
    /// cup bonus for one won match: a 60,000 bonus over a schedule limit of 6 adds 10,000. A loss
    /// returns 0.
    /// </summary>
    public decimal HandleNatCupMatchResults(bool userClubWon = false)
    {
        var cupDuration = GameManager.Instance.GetClubOfCurrentUser().CurrentNatCup.GetScheduleLimit();
        var cupBonusTotal = 0m;
        BigSponsorContract tempContract = null;

        if (userClubWon)
        {
            foreach (var sponsoringType in AllUserSponsors)
            {
                for (int i = 0; i < sponsoringType.Value.Count; i++)
                {
                    if (sponsoringType.Value[i].Contract.Accepted)
                    {
                        // The exact-type check skips plain contracts and subclasses of
                        // BigSponsorContract; only Accepted is checked here, not the cancelled or
                        // expired flags.
                        if (sponsoringType.Value[i].Contract.GetType() == typeof(BigSponsorContract))
                        {
                            tempContract = (sponsoringType.Value[i].Contract as BigSponsorContract);
                            cupBonusTotal += tempContract.NationalCupBonus / cupDuration;
                        }
                    }
                }
            }
        }
        return cupBonusTotal;
    }

    /// <summary>
    /// Same calculation as HandleNatCupMatchResults, using the AM cup's schedule limit and each
    /// contract's InternationalCupBonus.
    /// </summary>
    public decimal HandleAMCupMatchResults(bool userClubWon = false)
    {
        var cupDuration = GameManager.Instance.GetClubOfCurrentUser().CurrentAMCup.GetScheduleLimit();
        var cupBonusTotal = 0m;
        BigSponsorContract tempContract = null;

        if (userClubWon)
        {
            foreach (var sponsoringType in AllUserSponsors)
            {
                for (int i = 0; i < sponsoringType.Value.Count; i++)
                {
                    if (sponsoringType.Value[i].Contract.Accepted)
                    {
                        if (sponsoringType.Value[i].Contract.GetType() == typeof(BigSponsorContract))
                        {
                            tempContract = (sponsoringType.Value[i].Contract as BigSponsorContract);
                            cupBonusTotal += tempContract.InternationalCupBonus / cupDuration;
                        }
                    }
                }
            }
        }
        return cupBonusTotal;
    }

    public void OnSeasonEnd()
    {
        HandleYearlySponsorPayout();
    }

    private void HandleYearlySponsorPayout()
    {
        // get all bonusses

        //is Master of league?
        bool isLeagueMaster = false;
        bool qualifiedForIntCup = false;
        int NatCupRound = 0;
        int IntCupRound = 0;
        bool relegation = false;

        var club = GameManager.Instance.GetClubOfCurrentUser();

        // Placement is zero-based: 0 is first place, and Group.Count - 1 is last place, which
        // counts as relegation.
        if (club.Squads[Club.SquadType.Professional].CurrentPlacementInLeague == 0)
        {
            isLeagueMaster = true;
        }

        NatCupRound = club.GetMaxReachedRoundInCup(0);
        // Argument 0 is read as the national cup and 1 as the international cup; any round above 0
        // counts as international qualification.
        IntCupRound = club.GetMaxReachedRoundInCup(1);

        if(IntCupRound > 0)
        {
            qualifiedForIntCup = true;
        }
       
        if(club.Squads[Club.SquadType.Professional].CurrentPlacementInLeague == club.CurrentLeague.Group.Count - 1)
        {
            relegation = true;
        }

        PayOutSeasonEndSponsorships(isLeagueMaster, qualifiedForIntCup, NatCupRound, IntCupRound, relegation);
    }

    private void PayOutSeasonEndSponsorships(bool isLeagueMaster, bool qualifiedForIntCup, int NatCupRound, int IntCupRound, bool relegation)
    {
        var currentDate = calendar.GetCurrentDate();
        BigSponsorContract tempContract = null;

        foreach (var sponsoringType in AllUserSponsors)
        {
            // skip type none
            if (sponsoringType.Key != Sponsor.SponsorType.None)
            {
                // SponsorGenerator builds only these three types with BigSponsorContract, and the
                // 'as' cast below relies on that; a plain contract here would leave tempContract
                // null.
                if (sponsoringType.Key == Sponsor.SponsorType.Main
                    || sponsoringType.Key == Sponsor.SponsorType.Premium
                    || sponsoringType.Key == Sponsor.SponsorType.Outfitter)
                {
                    for (int i = 0; i < sponsoringType.Value.Count; i++)
                    {
                        // Only contracts that are accepted, not cancelled, not expired and whose
                        // window covers today are paid.
                        if (sponsoringType.Value[i].Contract.IsAcceptedAndCurrentContract(currentDate))
                        {
                            tempContract = (sponsoringType.Value[i].Contract as BigSponsorContract);

                            // The base amount is booked at every season end; mastery and
                            // qualification add gains, and relegation books the fine as a cost,
                            // each dated today.
                            finances.ExecuteGain("BasicAmount",
                                tempContract.BasePay, FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());

                            if (isLeagueMaster)
                            {
                                finances.ExecuteGain("MasteryRise",
                                    tempContract.LeagueMasteryBonus, FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());
                            }

                            if (qualifiedForIntCup)
                            {
                                finances.ExecuteGain("QualiIntCup",
                                    tempContract.IntCupQualification, FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());
                            }

                            if (relegation)
                            {
                                finances.ExecuteCost("RelegationFine",
                                    tempContract.RelegationFine, FinanceManager.BookingType.Sponsors, currentDate.GetTimeStamp());
                            }
                        }
                    }
                }
            }
        }
    }

    private void PrepareSponsorDictionary()
    {
        //add a new list of sponsors for each sponsor type
        for (int i = 0; i < SponsorTypeCount; i++)
        {
            // Skips None and any type already present, so repeated calls keep the existing lists.
            if (i != 0 && !AllUserSponsors.ContainsKey((Sponsor.SponsorType)i))
            {
                AllUserSponsors.Add((Sponsor.SponsorType)i, new List<Sponsor>());
            }
        }
    }

    /// <summary>
    /// Loads User Sponsors from CoreData (inputted from savegame load function) to AllUserSponsors
    /// </summary>
    private void LoadSponsorsFromCoreData()
    {
        var currentUserID = GameManager.Instance.GetCurrentUser().userID;
        // Sponsors are stored per user ID; only the current user's list is copied, with each
        // sponsor going into the list for its type.
        if (GameManager.Instance.Data.Sponsors.Count > 0)
        {
            var tempSponsorList = new List<Sponsor>();
            tempSponsorList = GameManager.Instance.Data.Sponsors[currentUserID];

            for (int i = 0; i < tempSponsorList.Count; i++)
            {
                AllUserSponsors[tempSponsorList[i].Sponsortype].Add(tempSponsorList[i]);
            }
        }
    }

    public Sponsor GetMainSponsor()
    {
        Sponsor tempSponsor = null;

        // Returns the first accepted Main sponsor in list order, or null; expiry and cancellation
        // are not checked.
        for (int i = 0; i < AllUserSponsors[Sponsor.SponsorType.Main].Count; i++)
        {
            if (AllUserSponsors[Sponsor.SponsorType.Main][i].Contract.Accepted)
            {
                tempSponsor = AllUserSponsors[Sponsor.SponsorType.Main][i];
                break;
            }
        }

        return tempSponsor;
    }

    /// <summary>
    /// Calculates Average Strength of Club
    /// </summary>
    /// <param name="club"></param> The club of CurrentUser
    /// <returns></returns> Average Strength
    public int GetClubAverageStrength(Club club)
    {
        int value = default;
        // Sorted ascending, so the weakest players are summed. The loop stops after 15 players (i
        // == 14) and divides by 15; a squad of fewer than 15 is still divided by 15.
        var lstMain = club.Kickers.OrderBy(x => x.Strength).ToList();

        for (int i = 0; i < lstMain.Count; i++)
        {
            value += lstMain[i].Strength;
            if (i == 14) break;
        }

        // Integer division truncates and the result is capped at 100: 15 players summing 1,000
        // give 66.
        value = Mathf.Min(100, value / 15);

        return value;
    }

    public decimal GetSponsorInitialPayValue(Sponsor sponsor)
    {
        decimal initialValue = 0;
        // A twelfth of BasePay serves as the monthly amount, e.g. 1,200,000 gives 100,000.
        decimal basePay = (sponsor.Contract.BasePay / 12);
        int lengthFactor;

        switch (sponsor.Sponsortype)
        {
            case Sponsor.SponsorType.Main:
            case Sponsor.SponsorType.Premium:
            case Sponsor.SponsorType.Outfitter:
                lengthFactor = 0;
                // When the calendar's end lies after the contract's end, the months left on the
                // contract are used; otherwise the months left of 12 since the calendar's start
                // are used, e.g. 4 months passed gives 8 and 800,000 at the example pay.
                if (calendar.GetEndDate().GetTimeStamp() > sponsor.Contract.GetEndDate().GetTimeStamp())
                {
                    lengthFactor = calendar.GetPassedMonths(calendar.GetCurrentDate(), sponsor.Contract.GetEndDate());
                }
                else
                {
                    lengthFactor = 12 - calendar.GetPassedMonths(calendar.GetStartDate(), calendar.GetCurrentDate());
                }

                initialValue = basePay * lengthFactor;
                break;
            case Sponsor.SponsorType.Partner:
            case Sponsor.SponsorType.StadiumName:
            case Sponsor.SponsorType.Perimeter:
                // Small sponsor types pay one month up front; any other type yields 0.
                initialValue = basePay;
                break;
            default:
                break;
        }

        return initialValue;
    }

    /// <summary>
    /// The fine is the remaining contract months times 1% of the annual BasePay for Main, Premium
    /// and Outfitter, or times 1% of the monthly amount for the other types, plus
    /// GetSponsorInitialPayValue. A 1,200,000 Main deal over 36 months signed 10 months ago gives
    /// 26 × 12,000 = 312,000 before that addition.
    /// </summary>
    public decimal GetContractTerminationFine(Sponsor sponsor)
    {
        // The current date ends the month count that starts at the contract's StartDate, which
        // must be set.
        var startDate = calendar.GetCurrentDate();
        var monthlyPay = (sponsor.Contract.BasePay / 12);
        var fineOnTermination = 0m;

        var monthOfSigning = calendar.GetPassedMonths(sponsor.Contract.StartDate, startDate);

        switch (sponsor.Sponsortype)
        {
            case Sponsor.SponsorType.Main:
            case Sponsor.SponsorType.Premium:
            case Sponsor.SponsorType.Outfitter:
                fineOnTermination = (sponsor.Contract.DurationMonths - monthOfSigning) * (sponsor.Contract.BasePay * 0.01m);
                break;
            case Sponsor.SponsorType.Partner:
            case Sponsor.SponsorType.StadiumName:
            case Sponsor.SponsorType.Perimeter:
                fineOnTermination = (sponsor.Contract.DurationMonths - monthOfSigning) * (monthlyPay * 0.01m);
                break;
            default:
                break;
        }

        fineOnTermination += GetSponsorInitialPayValue(sponsor);

        return fineOnTermination;
    }

    public void ClearAllSponsors()
    {
        // Empties each list but keeps every type key, so lookups by type still work;
        // UsedSponsorIDs is left unchanged.
        foreach (var sponsoringType in AllUserSponsors)
        {
            sponsoringType.Value.Clear();
        }
    }
}
