/*
 * Produces fresh sponsor offers for the current user's club. GenerateNewSponsorOffers first
 * discards about half of the unsigned offers, then works out for each sponsor type how many new
 * offers are missing and creates them. An offer's value comes from a strength-based base table, a
 * per-type multiplier and a random modifier. Main, Premium and Outfitter get bonus-bearing
 * BigSponsorContracts, while Partner, Perimeter and StadiumName get plain SponsorContracts. Offers
 * go straight into the manager's AllUserSponsors lists, and template IDs are kept in its
 * UsedSponsorIDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SponsorGenerator
{
    private SponsorManager Mgr;
    SponsorRules rules;

    /// <summary>
    /// Counter for the SponsorID of generated sponsors; it starts at 0 for each generator and only
    /// rises.
    /// </summary>
    private int tempSponsorGlobalID;

    public SponsorGenerator(SponsorManager mgr)
    {
        Mgr = mgr;
        rules = GameDesignData.Sponsors.SponsorRules;
    }

    /// <summary>
    /// Generates the new sponsor offers according to the input file (BaseTable, PerimeterAdUsedChance, SponsorOfferCount etc.)
    /// </summary>
    public void GenerateNewSponsorOffers()
    {
        DeleteSponsorOffers();

        // Index 0 is SponsorType.None, which has no list in AllUserSponsors and is therefore
        // skipped.
        for (int i = 0; i < Mgr.SponsorTypeCount; i++)
        {
            if (i != 0)
            {
                var count = CheckIfNewSponsorOffersShouldBeGenerated((Sponsor.SponsorType)i);
                if (count > 0)
                {
                    GenerateSponsorOffers((Sponsor.SponsorType)i, count);
                }
            }
        }
    }

    private void DeleteSponsorOffers()
    {
        if (Mgr.AllUserSponsors.Count > 0)
        {
            foreach (var valuePair in Mgr.AllUserSponsors)
            {
                // Walking backwards lets RemoveAt drop entries without shifting the ones still to
                // be visited.
                for (int i = valuePair.Value.Count - 1; i >= 0; i--)
                {
                    // delete if not signed yet and coin flip is successful
                    if (!valuePair.Value[i].Contract.Accepted && UnityEngine.Random.Range(0, 2) == 0)
                    {
                        // The template's ID leaves UsedSponsorIDs along with the discarded offer;
                        // an ID of -1 is not removed.
                        var index = valuePair.Value[i].Template.internalID;
                        if (index != -1)
                        {
                            Mgr.UsedSponsorIDs.Remove(index);
                        }
                        valuePair.Value.RemoveAt(i);
                    }
                }
            }
        }
    }

    private int CheckIfNewSponsorOffersShouldBeGenerated(Sponsor.SponsorType sponsorType)
    {
        var countUnsignedSponsors = 0;

        for (int i = 0; i < Mgr.AllUserSponsors[sponsorType].Count; i++)
        {
            if (!Mgr.AllUserSponsors[sponsorType][i].Contract.Accepted)
            {
                countUnsignedSponsors++;
            }
        }
        var range = rules.GetSponsorOfferCountRange(sponsorType);

        // Unity's int Random.Range excludes its upper bound: with the range {2, 5} the target is 2
        // to 4, and with 3 unsigned offers already waiting the result is -1 to 1, where only
        // positive values generate offers.
        return UnityEngine.Random.Range(range[0], range[1]) - countUnsignedSponsors;
    }

    private void GenerateSponsorOffers(Sponsor.SponsorType type, int count)
    {
        var baseValue = GetBaseSponsorValue();
        // Example: a base of 1,000,000 with a multiplier of 0.5 gives 500,000, and a modifier of
        // 0.9 drawn below makes that offer 450,000; the float Random.Range includes both of its
        // bounds.
        baseValue *= (decimal)rules.GetSponsorMultiplicator(type);

        for (int i = 0; i < count; i++)
        {
            var sponsor = GenerateSponsor(type, (baseValue * (decimal)UnityEngine.Random.Range(rules.OfferModifiers[0], rules.OfferModifiers[1])));
            Mgr.AllUserSponsors[type].Add(sponsor);
        }
    }

    private Sponsor GenerateSponsor(Sponsor.SponsorType type, decimal baseValue)
    {
        Sponsor sponsor = null;

        SponsorContract contract = null;

        SponsorRules rules = GameDesignData.Sponsors.SponsorRules;

        var template = GetTemplate(type);

        // Only the six listed types build a sponsor; any other type leaves sponsor null, and the
        // SponsorID assignment below then throws.
        switch (type)
        {
            case Sponsor.SponsorType.Main:
                contract = GenerateBigSponsorContract( type, baseValue);
                sponsor = new MainSponsor(template, contract);
                break;
            case Sponsor.SponsorType.Premium:
                contract = GenerateBigSponsorContract(type, baseValue);
                sponsor = new PremiumSponsor(template, contract);
                break;
            case Sponsor.SponsorType.Outfitter:
                contract = GenerateBigSponsorContract(type, baseValue);
                sponsor = new OutfitterSponsor(template, contract);
                break;
            case Sponsor.SponsorType.Partner:
                contract = GenerateSmallSponsorContract(type, baseValue);
                sponsor = new PartnerSponsor(template, contract);
                break;
            case Sponsor.SponsorType.Perimeter:
                contract = GenerateSmallSponsorContract(type, baseValue);
                // The +1 makes the int Random.Range include PerimeterCounts[1].
                var perimeterCount = UnityEngine.Random.Range(rules.PerimeterCounts[0], rules.PerimeterCounts[1] + 1);
                sponsor = new PerimeterSponsor(template, contract, perimeterCount);
                break;
            case Sponsor.SponsorType.StadiumName:
                contract = GenerateSmallSponsorContract(type, baseValue);
                sponsor = new NamingRightsSponsor(template, contract);
                break;
            default:
                break;
        }

        sponsor.SponsorID = tempSponsorGlobalID;
        tempSponsorGlobalID++;

        return sponsor;
    }

    private SponsorTemplate GetTemplate(Sponsor.SponsorType type)
    {

        // Perimeter lookups get a throwaway empty set, so they leave Mgr.UsedSponsorIDs untouched;
        // all other types share that set by ref.
        if (type == Sponsor.SponsorType.Perimeter)
        {
            HashSet<int> dummyHashset = new HashSet<int>();

            return rules.SponsorGenerationData.GetSponsorTemplate(ref dummyHashset,
                Mgr.GetClubAverageStrength(GameManager.Instance.GetClubOfCurrentUser()), type);
        }
        return rules.SponsorGenerationData.GetSponsorTemplate(ref Mgr.UsedSponsorIDs, Mgr.GetClubAverageStrength(GameManager.Instance.GetClubOfCurrentUser()), type);
    }

    private SponsorContract GenerateSmallSponsorContract(Sponsor.SponsorType type, decimal baseValue)
    {
        var durationOffsets = rules.GetSponsorDurationRange(type);
        // The +1 makes the maximum inclusive: the range {1, 3} gives 1, 2 or 3 years, which is 12,
        // 24 or 36 months. The new contract has no start date and is not accepted yet.
        var durationInYears = UnityEngine.Random.Range(durationOffsets[0], durationOffsets[1] + 1);

        int durationInMonths = durationInYears * 12;

        return new SponsorContract(baseValue, durationInMonths);
    }

    private SponsorContract GenerateBigSponsorContract(Sponsor.SponsorType type, decimal baseValue)
    {
        // Each bonus and the relegation fine is baseValue/100 times a random draw between 0 and
        // the rule's percentage, so a draw of 10 on 1,000,000 gives 100,000.
        var durationOffsets = rules.GetSponsorDurationRange(type);

        // percentage of the base value
        decimal leagueMasteryBonus = ((baseValue / 100) * UnityEngine.Random.Range(0, rules.LeagueMasteryPercentage));
        decimal intCupQualification = ((baseValue / 100) * UnityEngine.Random.Range(0, rules.IntCupQualificationPercentage));
        decimal natCupBonus = ((baseValue / 100) * UnityEngine.Random.Range(0, rules.NatCupPercentage));
        decimal intCupBonus = ((baseValue / 100) * UnityEngine.Random.Range(0, rules.IntCupPercentage));
        // The base pay then drops by the sum of all five amounts but never below half: on
        // 1,000,000 with amounts totalling 550,000 it becomes 500,000, not 450,000. The float
        // round trip can lose precision before BasePay rounds the result.
        decimal relegationFine = ((baseValue / 100) * UnityEngine.Random.Range(0, rules.RelegationFinePercentage));

        // decrease basepay as to keep contract compensations in balance
        baseValue = (decimal)Mathf.Max((float)baseValue * 0.5f, (float)(baseValue - (leagueMasteryBonus +
            intCupQualification + natCupBonus + intCupBonus + relegationFine)));

        var durationInYears = UnityEngine.Random.Range(durationOffsets[0], durationOffsets[1] + 1);
        int durationInMonths = durationInYears * 12;

        return new BigSponsorContract(baseValue, durationInMonths, leagueMasteryBonus, intCupQualification,
            natCupBonus, intCupBonus, relegationFine);
    }

    private decimal GetBaseSponsorValue()
    {
        decimal baseValue = default;
        int overallStrength = Mgr.GetClubAverageStrength(GameManager.Instance.GetClubOfCurrentUser());

        // The first row whose strength range holds the club's strength wins; if no row matches,
        // the value stays 0 and every offer of this round is worth 0.
        for (int i = 0; i < rules.BaseTable.Count; i++)
        {
            if (overallStrength >= rules.BaseTable[i].minStrength && overallStrength <= rules.BaseTable[i].maxStrength)
            {
                // formula to calculate position in range
                float positionInRange = ((rules.BaseTable[i].maxValue / rules.BaseTable[i].minValue) * overallStrength) / 100f;

                // Mathf.Lerp clamps its factor to 0..1. Example: minValue 100,000, maxValue
                // 200,000 and strength 40 give 2 × 40 / 100 = 0.8 and a base of 180,000.
                baseValue = (decimal)Mathf.Lerp(rules.BaseTable[i].minValue, rules.BaseTable[i].maxValue, positionInRange);
                break;
            }
        }

        return baseValue;
    }
}
