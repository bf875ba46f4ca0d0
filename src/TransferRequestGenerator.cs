/*
 * Decides, for every club except the user's, which kickers go on the transfer market and which
 * transfer requests the club posts. The constructor builds a table for each play style giving the
 * most kickers any of its formations needs per position. CalculateTransferMarketKickerFilters
 * computes club and league average strengths and passes them to the bound helpers, and
 * CheckClubKickers reads the club and league strength bounds. For each club, FilterKickers takes a
 * copy of the play style's table, and each kept kicker uses up one slot of its position. Any slots
 * left become requests, and more requests top the squad up to the size limits, all added to the
 * shared TransferSystem lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
using Newtonsoft.Json;
using Enums;
using Enums.Tactics;

public class TransferRequestGenerator
{
    private TransferSystem Sys;
    private TransferSettings gDDTransferSettings;
    private CoreData DataRef;
    private User CurrentUserRef;
    /// <summary>
    /// Kickers put on the market for the club being checked; reset at the start of CheckClubKickers
    /// and subtracted from the squad size to get the leftover count.
    /// </summary>
    private int removedKickerCount;
    private int requiredPositionCount;
    /// <summary>
    /// Total of the position-table requests for the current club, passed on to the squad-size
    /// top-up.
    /// </summary>
    private int positionRequestCount;
    private int additionalKickers;
    /// <summary>
    /// Counts every enum value, including index 0, which the position loops skip.
    /// </summary>
    private int KickerNewPositionLength = System.Enum.GetValues(typeof(Kicker.NewPositions)).Length;
    /// <summary>
    /// For each play style, the largest number of kickers any of its formations puts on each
    /// position.
    /// </summary>
    public Dictionary<Enums.Tactics.PlayStyle.ID, Dictionary<Kicker.NewPositions, int>> TacticsPositionAmounts = new Dictionary<Enums.Tactics.PlayStyle.ID, Dictionary<Kicker.NewPositions, int>>(new MatchClubCache.PlayingTechniqueComparer());
    private Kicker reusableKicker;
    private KickerContract reusableContract;
    /// <summary>
    /// Working copy of the position counts; IsClubWillingToSell decrements it for each kicker the
    /// club keeps.
    /// </summary>
    private Dictionary<Kicker.NewPositions, int> reusablePositionCounts = new Dictionary<Kicker.NewPositions, int>(new Kicker.NewPositionsEqualityComparer());

    /// <summary>
    /// Cached at the start of CheckClubKickers for the club being checked.
    /// </summary>
    private float reusableClubLower;
    private float reusableClubUpper;
    private float reusableLeagueLower;
    private float reusableLeagueUpper;

    public TransferRequestGenerator(CoreData dataref, User user, TransferSystem sys)
    {
        this.Sys = sys;
        this.DataRef = dataref;
        this.CurrentUserRef = user;
        // Built here, before any method reads TacticsPositionAmounts.
        CreatePlaystyleBasedPositionAmount();
        gDDTransferSettings = GameDesignData.TransferMarketSettings;
    }

    public void CalculateTransferMarketKickerFilters(Dictionary<int, Country> Countries)
    {
        foreach (KeyValuePair<int, Country> country in Countries)
        {
            foreach (LeaguesV2.ILeague league in country.Value.leagues)
            {
                foreach (Club club in league.Group)
                {
                    if (club.AverageStrength == 0) //No kicker in this club, or there is no kicker in the db, need recalc
                    {
                        // Full strength must be set first because the average divides it by the
                        // kicker count; for example, strengths 60, 70 and 80 give 210 / 3 = 70.
                        CalculateClubFullStrength(club);
                        club.AverageStrength = CalculateClubAverageStrength(club.FullStrength, club.FullStrengthKickerCount);
                        ClubHelper.UpdateClubStrengthBounds(club, club.AverageStrength);
                    }
                    else if (gDDTransferSettings.UseDynamicClubStrength)
                    {
                        CalculateClubFullStrength(club);
                        club.AverageStrength = CalculateClubAverageStrength(club.FullStrength, club.FullStrengthKickerCount);
                        ClubHelper.UpdateClubStrengthBounds(club, club.AverageStrength);
                    }
                }

                // Recomputed only when unset, or on every call when dynamic strength is on.
                if (league.LeagueAverageStrength == 0) //Nobody has loaded the save, let's calculate it
                {
                    LeagueHelper.CalculateLeagueAverageStrength(league);
                }
                else if (gDDTransferSettings.UseDynamicClubStrength)
                {
                    LeagueHelper.CalculateLeagueAverageStrength(league);
                }
            }
        }
    }

    /// <summary>
    /// Counts weekdays from dateFirst up to but not including dateLast; Monday to the next Monday
    /// gives 5, and equal or reversed dates give 0.
    /// </summary>
    public int CalculateTransferPeriodWorkdayCount(System.DateTime dateFirst, System.DateTime dateLast)
    {
        int workingDays = 0;

        if (dateFirst <= dateLast)
        {
            while (dateFirst < dateLast)
            {
                if (dateFirst.DayOfWeek != DayOfWeek.Saturday && dateFirst.DayOfWeek != DayOfWeek.Sunday)
                { workingDays++; }

                dateFirst = dateFirst.AddDays(1);
            }
        }
        return (workingDays);
    }
    
    public void FilterKickers(CalDate currentDay)
    {
        foreach (KeyValuePair<int, Club> club in DataRef.Clubs)
        {
            // The user's club is skipped, so it gets no market listings or requests.
            if (club.Value != CurrentUserRef.currentClub)
            {
                CheckClubKickers(club.Value, currentDay);
            }
        }
    }

    /// <summary>
    /// Free room is the maximum minus leftover, requested and extra kickers, capped at
    /// BenchKickers; for example, max 30 with 20 + 5 + 2 gives room 3, so BenchKickers 4 yields 3.
    /// The result is negative when the squad already exceeds the maximum.
    /// </summary>
    private int AddMaximumPossibleBenchKickers(int leftoverKickers, int positionRequestCount, int maximumSquadSize, int additionalKickers)
    {
        int KickerCountToGenerate = 0;
        if ((maximumSquadSize - (leftoverKickers + positionRequestCount + additionalKickers)) >= gDDTransferSettings.BenchKickers)
        {
            KickerCountToGenerate += gDDTransferSettings.BenchKickers;
        }
        else
        {
            KickerCountToGenerate += (maximumSquadSize - (leftoverKickers + positionRequestCount + additionalKickers));
        }
        return KickerCountToGenerate;
    }

    /// <summary>
    /// For example, minimum 18 with 10 leftover and 5 requested returns 3; a squad already at the
    /// minimum returns 0.
    /// </summary>
    private int AddMinimumKickerRequirements(int leftoverKickers, int positionRequestCount, int minimumSquadSize)
    {
        int KickerCountToGenerate = 0;
        if ((leftoverKickers + positionRequestCount) < minimumSquadSize)
        {
            KickerCountToGenerate = minimumSquadSize - (leftoverKickers + positionRequestCount);
        }
        return KickerCountToGenerate;
    }

    private int CalculateAdditionalRequestCount(Club club, int positionRequestCount, int removedKickerCount)
    {
        int additionalKickerAmounts = 0;
        // Professional squad size minus kickers just put on the market.
        int leftoverKickers = club.GetSquadSize(Club.SquadType.Professional) - removedKickerCount;

        KeyValuePair<int, int> SquadSizeLimits = new KeyValuePair<int, int>(gDDTransferSettings.SquadSizeLimits[0], gDDTransferSettings.SquadSizeLimits[1]);

        additionalKickerAmounts = AddMinimumKickerRequirements(leftoverKickers, positionRequestCount, SquadSizeLimits.Key);
        // The minimum shortfall is passed in so that bench room counts the kickers already added
        // to reach the minimum.
        additionalKickerAmounts += AddMaximumPossibleBenchKickers(leftoverKickers, positionRequestCount, SquadSizeLimits.Value, additionalKickerAmounts);
        return additionalKickerAmounts;
    }

    private float CalculateClubAverageStrength(float strength, int count)
    {
        // A club with no kickers gets 0, which makes the next filter pass recompute it.
        return count == 0 ? 0f : strength / count;
    }

    private void CalculateClubFullStrength(Club club)
    {
        float kickerStrength = 0f;
        int kickerStrengthCount = 0;
        for (int i = 0, count = club.Kickers.Count; i < count; i++)
        {
            kickerStrength += club.Kickers[i].Strength;
            kickerStrengthCount += 1;
        }
        club.FullStrength = kickerStrength;
        club.FullStrengthKickerCount = kickerStrengthCount;
    }

    private void CheckClubKickers(Club club, CalDate currentDay)
    {
        removedKickerCount = 0;
        // Copied so that the decrements made for this club leave the shared play-style table
        // unchanged.
        reusablePositionCounts = new Dictionary<Kicker.NewPositions, int>(TacticsPositionAmounts[club.Coach.PlayStyle.PlayStyleType], new Kicker.NewPositionsEqualityComparer());

        reusableClubLower = club.LowerStrengthBound;
        reusableClubUpper = club.UpperStrengthBound;
        reusableLeagueLower = club.CurrentLeague.LowerStrengthBound;
        reusableLeagueUpper = club.CurrentLeague.UpperStrengthBound;

        for (int i = 0; i < club.Kickers.Count; i++)
        {
            reusableKicker = club.Kickers[i];
            reusableContract = reusableKicker.GetCurrentContract();

            if (reusableContract != null)
            {
                // A contract option forces a Purchase listing and skips the club's sell check.
                if (reusableContract.IsKickerOnTransfermarketThroughContractOption())
                {
                    MarkKickerForTransferMarket(reusableKicker, Kicker.TransferOption.Purchase);
                    continue;
                }

                // Kickers whose contract option is neither Purchase nor None stay and use up no
                // position slot.
                if (reusableContract.Option == Kicker.TransferOption.Purchase || reusableContract.Option == Kicker.TransferOption.None)
                {
                    ///check the willingness of the Club to sell, or if they want to keep them
                    if (IsClubWillingToSell(reusableKicker, reusableClubLower, reusableClubUpper, reusableLeagueLower, reusableLeagueUpper) && IsKickerWillingToGo(reusableKicker, currentDay))
                    {
                        MarkKickerForTransfermarket(reusableKicker);
                        continue;
                    }
                }
            }
            else
            {
                // Kickers with no contract are always listed.
                MarkKickerForTransfermarket(reusableKicker);
            }
        }
        // The strength range is widened to cover both the club and the league bounds; club 50–70
        // with league 45–75 gives 45–75.
        this.GenerateRequestsForClub(club, reusablePositionCounts,
            GetLowerValue(reusableClubLower, reusableLeagueLower),
            GetHigherValue(reusableClubUpper, reusableLeagueUpper),
            removedKickerCount);
    }

    /// <summary>
    /// Keeps an existing Purchase option and otherwise lets a random option be picked. Each call
    /// counts one removed kicker.
    /// </summary>
    private void MarkKickerForTransfermarket(Kicker kicker)
    {
        if (kicker.Transfer == Kicker.TransferOption.Purchase)
            MarkKickerForTransferMarket(kicker, Kicker.TransferOption.Purchase);
        else
            MarkKickerForTransferMarket(kicker);

        removedKickerCount++;
    }

    private void CreatePlaystyleBasedPositionAmount()
    {
        int PlayingTechniqueSize = System.Enum.GetValues(typeof(Enums.Tactics.PlayStyle.ID)).Length;
        for (int i = 0; i < PlayingTechniqueSize; i++)
        {
            List<FormationID> formations = LineUpHelper.GetPlaystyleBasedFormationList((Enums.Tactics.PlayStyle.ID)i, false);
            Dictionary<Kicker.NewPositions, int> positionListAmounts = new Dictionary<Kicker.NewPositions, int>();

            // Index 0 of the positions is skipped, so every table holds only the real positions,
            // starting at 0.
            for(int j = 0; j < LineUpHelper.KickerNewPositionsCount; j++)
            {
                if (j == 0)
                    continue;
                positionListAmounts.Add((Kicker.NewPositions)j, 0);
            }

            for (int j = 0; j < formations.Count; j++)
            {
                int[] positionList = LineUpHelper.FormationDefinitions[formations[j]];
                // Formation arrays are indexed by position number with index 0 ignored. Keeping
                // the maximum means formations needing 2 and 3 at a position store 3.
                for (int k = 1; k < positionList.Count(); k++)
                {
                    if (positionList[k] > positionListAmounts[(Kicker.NewPositions)k])
                        positionListAmounts[(Kicker.NewPositions)k] = positionList[k];
                }
            }
            TacticsPositionAmounts.Add((Enums.Tactics.PlayStyle.ID)i, positionListAmounts);
        }
    }

    private void GenerateAdditionalKickersForClub(int additionalKickers, Club club, float minStrength, float maxStrength)
    {
        // Reads the shared play-style table, not the club's decremented copy.
        reusablePositionCounts = TacticsPositionAmounts[club.Coach.PlayStyle.PlayStyleType];

        // Each pass requests every position whose table value equals the counter, then raises the
        // counter. A pass that matches nothing resets it to 1. For example, with {A:1, B:2} and 3
        // extras, the order is A, B, no match (reset), A.
        int requestedCounter = 1;
        // Zero or a negative count adds no requests.
        while (additionalKickers > 0)
        {
            bool positionWasFilled = true;
            for (int i = 0; i < KickerNewPositionLength; i++)
            {
                if (i == 0)
                    continue;

                if (reusablePositionCounts[(Kicker.NewPositions)i] == requestedCounter)
                {
                    Sys.TransferRequests.Add(new TransferRequest(club.ID, minStrength, maxStrength, (Kicker.NewPositions)i));
                    additionalKickers--;
                    positionWasFilled = false;
                    if (additionalKickers <= 0)
                        break;
                }
            }
            requestedCounter++;

            if (additionalKickers > 0 && positionWasFilled)
                requestedCounter = 1;
        }
    }

    private void GenerateRequestsForClub(Club club, Dictionary<Kicker.NewPositions, int> requiredPositions, float minStrength, float maxStrength, int removedKickerCount = 0)
    {
        positionRequestCount = 0;
        for (int i = 0; i < KickerNewPositionLength; i++)
        {
            if (i == 0)
                continue;
            // TryGetValue sets the count to 0 for a position missing from the table.
            requiredPositions.TryGetValue((Kicker.NewPositions)i, out requiredPositionCount);
            positionRequestCount += requiredPositionCount;
            // One request is added for each slot that no kept kicker filled.
            for (int j = 0; j < requiredPositionCount; j++)
            {
                Sys.TransferRequests.Add(new TransferRequest(club.ID, minStrength, maxStrength, (Kicker.NewPositions)i));
            }
        }

        additionalKickers = CalculateAdditionalRequestCount(club, positionRequestCount, removedKickerCount);
        GenerateAdditionalKickersForClub(additionalKickers, club, minStrength, maxStrength);
    }

    private float GetHigherValue(float compareA, float compareB)
    {
        return compareA >= compareB ? compareA : compareB;
    }

    private float GetLowerValue(float compareA, float compareB)
    {
        return compareA <= compareB ? compareA : compareB;
    }

    private Kicker.TransferOption GetRandomTransferOption(Kicker kicker)
    {
        // Null when the kicker has no contract; comparisons with null are false, so that case
        // falls through to the random draw.
        var remainingContractDurationInMonths = kicker.GetCurrentContract()?.GetRemainingContractDurationInMonths();
        if (remainingContractDurationInMonths <= 5)
        {
            // Five months or less returns None only when the workaround or preview setting is on;
            // otherwise it logs and falls through to the random draw.
            if (SettingsService.Instance.TransferRequestOnLoadExceptionWorkaround || SettingsService.IsPreviewModeOn)
            {
                return Kicker.TransferOption.None;
            }
            Debug.LogError("TransferOption failed. Remaining Duration is:" + remainingContractDurationInMonths);
        }
        else if (remainingContractDurationInMonths == 6)
        {
            return Kicker.TransferOption.Purchase;
        }
        
        // Range with int arguments excludes the upper value, so the draw is 0–100. 0–10 (11 of
        // 101) gives LoanWithPossiblePurchase, 11–20 (10 of 101) gives Loan, and the rest gives
        // Purchase.
        int number = UnityEngine.Random.Range(0, 101);
        if (number <= 10)
        {
            return Kicker.TransferOption.LoanWithPossiblePurchase;
        }

        if (number <= 20)
        {
            return Kicker.TransferOption.Loan;
        }

        return Kicker.TransferOption.Purchase;
    }

    /// <summary>
    /// The checks run in order and the first match sells. These are an existing Purchase option, an
    /// age in the window from KickerAgeLimit up to but not including KickerTransfermarketAgeLimit,
    /// and a strength outside the club or league bounds.
    /// </summary>
    private bool IsClubWillingToSell(Kicker kicker, float clubStrengthLowerLimit, float clubStrengthUpperLimit, float leagueStrengthLowerLimit, float leagueStrengthUpperLimit)
    {
        if (kicker.Transfer == Kicker.TransferOption.Purchase)
            return true;

        if (kicker.Age >= gDDTransferSettings.KickerAgeLimit && kicker.Age < gDDTransferSettings.KickerTransfermarketAgeLimit)
            return true;

        if (kicker.Strength > clubStrengthUpperLimit || kicker.Strength < clubStrengthLowerLimit)
            return true;

        if (kicker.Strength > leagueStrengthUpperLimit || kicker.Strength < leagueStrengthLowerLimit)
            return true;

        // The club sells once every slot for this position is taken; with one slot, the first
        // kicker in range is kept and the next is sold.
        if (reusablePositionCounts[kicker.newPosition] == 0)
        {
            return true;
        }

        reusablePositionCounts[kicker.newPosition]--;
        return false;
    }

    private bool IsKickerWillingToGo(Kicker kicker, CalDate currentDay = null)
    {
        return true;
    }

    private void MarkKickerForTransferMarket(Kicker kicker, Kicker.TransferOption option = Kicker.TransferOption.None)
    {
        // The ID is added to the list for the kicker's position before the transfer option is set.
        Sys.TransferrableKickerIDs[kicker.newPosition].Add(kicker.ID);
        // None means no option was forced, so a random one is drawn from the remaining contract
        // length.
        if (option == Kicker.TransferOption.None)
        {
            kicker.Transfer = GetRandomTransferOption(kicker);
        }
        else
        {
            kicker.Transfer = option;
        }
    }
}
