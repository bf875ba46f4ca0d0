/*
 * Asset holding sponsor balancing data: base offer tables, perimeter counts, offer modifiers,
 * payout percentages and per-type sponsor settings. The per-type list is indexed into a dictionary
 * on the first lookup, because Unity does not serialize the dictionary. Each getter then reads the
 * entry for its sponsor type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "new SponsorRules", menuName = "Anstoss/Finances/SponsorRules")]
public class SponsorRules : ScriptableObject
{
    [Header("Sponsor Base Value Table")]
    public List<SponsorBaseOfferTable> BaseTable;

    public int[] PerimeterCounts = new int[2];
    public float[] OfferModifiers = new float[2];

    public List<SponsorData> SponsorData;
    private Dictionary<Sponsor.SponsorType, SponsorData> SponsorDataLib = new Dictionary<Sponsor.SponsorType, SponsorData>();

    public int BasePayPercentage;
    public int LeagueMasteryPercentage;
    public int IntCupQualificationPercentage;
    public int NatCupPercentage;
    public int IntCupPercentage;
    public int RelegationFinePercentage;

    public SponsorTypeData SponsorGenerationData;

    private void FillSponsorDataLib()
    {
        SponsorDataLib.Clear();

        // The first entry for each type wins, and later duplicates are ignored.
        for (int i = 0; i < SponsorData.Count; i++)
        {
            if (!SponsorDataLib.ContainsKey(SponsorData[i].type))
                SponsorDataLib.Add(SponsorData[i].type, SponsorData[i]);
        }
    }

    public int[] GetSponsorOfferCountRange(Sponsor.SponsorType type)
    {
        // An empty lookup is rebuilt on every call, and a type with no entry makes the indexer
        // throw KeyNotFoundException.
        if (SponsorDataLib.Count == 0)
            FillSponsorDataLib();

        // The maximum is returned plus one as an exclusive upper bound, so 2 to 4 offers gives {2,
        // 5}.
        return new int[]{ SponsorDataLib[type].minOfferCount, SponsorDataLib[type].maxOfferCount + 1};
    }
    public int[] GetSponsorDurationRange(Sponsor.SponsorType type)
    {
        if (SponsorDataLib.Count == 0)
            FillSponsorDataLib();

        // Unlike the offer count range, both bounds are returned as stored, with nothing added.
        return new int[] { SponsorDataLib[type].minDuration, SponsorDataLib[type].maxDuration };
    }
    public float GetSponsorMultiplicator(Sponsor.SponsorType type)
    {
        if (SponsorDataLib.Count == 0)
            FillSponsorDataLib();

        return SponsorDataLib[type].multiplicator;
    }
}
