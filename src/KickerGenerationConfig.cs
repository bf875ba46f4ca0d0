/*
 * Builds new Kicker records for three sources: scouting, transfer requests and amateur lists.
 * KickerGenerationConfig hands each request to its ScoutRules asset, its TransferRules asset or
 * the AmateurRules singleton. The scout and transfer paths both take a fresh ID from CoreData and
 * pick a native country and a name drawn for it. They then set positions, age, birth date, talent,
 * strength and attributes, attach a purchase contract without a club, and register the kicker in
 * data.Kickers. On the scout path, skills of the first chef scout on staff shift strength, age,
 * talent and skills. YouthAgeGroup and YouthKickerStrengthRange only hold inspector data.
 */
using System;
using System.Collections.Generic;
using Enums.Training;
using DorlaRen;
using DorlaRen.Math;
using UnityEngine;
using static ScoutingArea;
using static StaffConfigs;
using static TransferRequest;
using Random = UnityEngine.Random;

[CreateAssetMenu(fileName = "KickerGenerationConfig", menuName = "Anstoss/KickerGeneration/KickerGeneration Config")]
public class KickerGenerationConfig : ScriptableObject
{
    public int MaxKickersPerClub = 99;
    [SerializeField] private ScoutRules ScoutRules;
    [SerializeField] private TransferRules TransferRules;
    /// <summary>
    /// Holds the kicker last returned by GenerateTransferKicker and is overwritten on every call.
    /// </summary>
    private Kicker generatedKicker;

    /// <summary>
    /// With the default cluster Goalkeeper and position None, ScoutRules rolls both at random. The
    /// argument order differs here, because ScoutRules.GenerateKicker takes cluster and position
    /// before legendary.
    /// </summary>
    public Kicker GenerateScoutedKicker(CoreData data, Area area, RulesStore.LeagueID clubLeagueID, Scout scout, bool legendary = false, Kicker.Positions cluster = Kicker.Positions.Goalkeeper, Kicker.NewPositions position = Kicker.NewPositions.None) => ScoutRules.GenerateKicker(data, area, clubLeagueID, scout, cluster, position, legendary);


    public Kicker GenerateTransferKicker(CoreData data, TransferRequest request)
    {
        generatedKicker = TransferRules.GenerateKicker(data, request);
        // Every new transfer kicker gets an entry at Normal in the training intensity table, keyed
        // by the ID that TransferRules just assigned.
        GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[generatedKicker.ID] = TrainingEnums.TrainingIntensities.Normal;
        return generatedKicker;
    }

    public List<Kicker> GenerateAmateurKickers(Country clubCountry) => AmateurRules.Instance.GenerateAmateurKickerList(clubCountry);
}

[CreateAssetMenu(fileName = "ScoutingRules", menuName = "Anstoss/KickerGeneration/ScoutingRules")]
public class ScoutRules : ScriptableObject
{
    /// <summary>
    /// Relative weight per fine position; it is copied lazily into NewPosRelativeFrequency on the
    /// first lookup.
    /// </summary>
    [SerializeField] private List<PositionAmount> PositionAmounts;

    /// <summary>
    /// Relative weight per cluster; the index returned by the weighted draw is an index into this
    /// list.
    /// </summary>
    [SerializeField] private List<ClusterAmount> ClusterAmount;

    /// <summary>
    /// Only the first entry whose leagueID matches the club league is used, and a league with no
    /// entry yields strength 0.
    /// </summary>
    [Header("Strength Bounds Per League")]
    [SerializeField] private List<BoundsPerLeague> StrengthBoundsPerLeague = new List<BoundsPerLeague>();

    /// <summary>
    /// Age is drawn from one group picked uniformly, and talent then uses the last group whose
    /// range contains that age.
    /// </summary>
    [Header("Agegroups")]
    [SerializeField] private List<AgeGroup> AgeGroups = new List<AgeGroup>();

    // position probability dictionary to improve random selection
    private Dictionary<Kicker.NewPositions, int> NewPosRelativeFrequency =
        new Dictionary<Kicker.NewPositions, int>();

    /// <summary>
    /// Order matters: the country comes before the last name, which is drawn from its ID, and age
    /// comes before birth date and talent, which both use it. Market worth is computed after the
    /// attributes and chef scout skills are set. The kicker is stored in data.Kickers before its
    /// contract is attached.
    /// </summary>
    public Kicker GenerateKicker(CoreData data, Area area, RulesStore.LeagueID clubLeagueID, Scout scout, Kicker.Positions cluster = Kicker.Positions.Goalkeeper, Kicker.NewPositions position = Kicker.NewPositions.None, bool isLegendary = false)
    {
        var kicker = new Kicker();

        kicker.ID = data.ComputeNextKickerID();

        kicker.NativeCountry = GetKickerCountry(area, data);

        KickerGeneratorHelper.SetKickerRandomName(kicker);
        SettingsService.Instance.KickerPicUtils.SetSpriteForKicker(kicker);

        // Replaces the last name set by SetKickerRandomName with one drawn for the native country.
        kicker.LastName = NameGenerator.GetRandomName(kicker.NativeCountry.ID,
            NameType.COMMON | NameType.OLD);

        SetKickerPosition(kicker, cluster, position);
        SetKickerSidePosition(kicker);

        kicker.Age = GetKickerAge();
        kicker.BirthDate = new CalDate(KickerGeneratorHelper.AgeToDateTimeTicks(kicker.Age));
        kicker.Strength = GetKickerStrength(clubLeagueID, scout, area);
        kicker.IsLegendary = isLegendary;

        kicker.Talent = GetKickerTalent(kicker.Age, area);

        KickerGeneratorHelper.SetKickerAttributeValues(kicker);

        // Only the first chef scout returned by the staff manager counts. With the detect-skills
        // skill, its first bonus value, cast to int, is passed to SetRandomSkills.
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffType.Chefscout))
        {
            ChefScout chefscout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffType.Chefscout)[0] as ChefScout;
            StaffSkillObject skill = GameDesignData.Staff.GetStaffSkillList(StaffType.Chefscout).GetChefScoutDetectSkillsConfig();
            if (chefscout.HasSkill(skill.skillID))
            {
                KickerGeneratorHelper.SetRandomSkills(kicker, (int)skill.BonusValues[0].value);
            }
        }

        kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(kicker, null, true);

        data.Kickers.Add(kicker.ID, kicker);

        kicker.MatchKicker = new MatchKickerCache(kicker);

        // The contract is made without a club, with the Purchase transfer option and zero for all
        // of its decimal amounts.
        kicker.AddNewContract(KickerContract.MakeKickerContractWithoutClub(0, 0.0M, new CalDate(2016, 1, 1), Kicker.TransferOption.Purchase, 0.0M, 0.0M, 0.0M, 0.0M, 0.0M, 0.0M, 0.0M, 0.0M, true, false, 0.0M, 0.0M, 0.0M, false, 0, false, false, false, 0, false, KickerContract.ExpiringReason.None));

        return kicker;
    }

    /// <summary>
    /// Goalkeeper as cluster serves as the value for "no cluster given". With position None, both
    /// cluster and position are rolled from the weights. With GK, the kicker becomes a goalkeeper,
    /// and any other position is taken as given with its cluster derived from it. A non-goalkeeper
    /// cluster is kept and its position rolled, and a given position then replaces the rolled one.
    /// </summary>
    private void SetKickerPosition(Kicker k, Kicker.Positions cluster, Kicker.NewPositions position)
    {
        void RandomPos()
        {
            k.Position = GetKickerCluster();
            k.newPosition = GetKickerPosition(k.Position);
        }

        if (cluster == Kicker.Positions.Goalkeeper)
        {
            if (position == Kicker.NewPositions.None)
            {
                RandomPos();
            }
            else if (position == Kicker.NewPositions.GK)
            {
                k.Position = cluster;
                k.newPosition = GetKickerPosition(k.Position);
            }
            else
            {
                k.newPosition = position;
                k.Position = Kicker.NewPositionToPosition(k.newPosition);
            }
        }
        else if (cluster != Kicker.Positions.Goalkeeper)
        {
            k.Position = cluster;
            k.newPosition = GetKickerPosition(k.Position);
            if (position != Kicker.NewPositions.None)
            {
                k.newPosition = position;
            }
        }
    }

    private void SetKickerSidePosition(Kicker k)
    {
        List<Kicker.NewPositions> mixedTalentPositions = new List<Kicker.NewPositions>();
        int mainPosition = (int)k.newPosition;
        for (int i = 0; i < Enum.GetValues(typeof(Kicker.NewPositions)).Length; i++)
        {
            int pos = i;
            if (pos == 0 || pos == mainPosition)
            {
                continue;
            }

            mixedTalentPositions.Add((Kicker.NewPositions)pos);
        }

        float bonus = 0.0f;
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffType.Chefscout))
        {
            ChefScout chefscout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffType.Chefscout)[0] as ChefScout;
            StaffSkillObject skill = GameDesignData.Staff.GetStaffSkillList(StaffType.Chefscout).GetChefScoutTacticalUnderstandingConfig();
            bonus = chefscout.HasSkill(skill.skillID) ? skill.BonusValues[0].value : bonus;
        }
    }

    /// <summary>
    /// Picks uniformly among the area's country IDs; the area lookup runs twice, once for the count
    /// and once to index.
    /// </summary>
    private Country GetKickerCountry(Area area, CoreData data)
    {
        int i = Random.Range(0, GameDesignData.CountryRegions.GetCountryIDByArea(area).Count);

        return data.Countries[GameDesignData.CountryRegions.GetCountryIDByArea(area)[i]];
    }

    private int GetKickerStrength(RulesStore.LeagueID clubLeagueID, Scout scout, Area region)
    {
        // With the detect-performance skill, both league bounds are scaled by its first bonus
        // value; otherwise the factor stays 1.
        float bonus = 1.0f;
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffType.Chefscout))
        {
            ChefScout chefscout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffType.Chefscout)[0] as ChefScout;
            StaffSkillObject skill = GameDesignData.Staff.GetStaffSkillList(StaffType.Chefscout).GetChefScoutDetectPerformanceConfig();
            bonus = chefscout.HasSkill(skill.skillID) ? skill.BonusValues[0].value : bonus;
        }

        int strength = 0;
        for (int i = 0; i < StrengthBoundsPerLeague.Count; i++)
        {
            if (StrengthBoundsPerLeague[i].leagueID == clubLeagueID)
            {
                // Float Random.Range includes both ends, so adding 1 to the max and truncating
                // makes StrengthMax reachable. For example, bounds 40 and 50 give a float in
                // 40..51 that is cast to 40..50, with 51 only at the exact top.
                strength = (int)Random.Range(StrengthBoundsPerLeague[i].StrengthMin * bonus, StrengthBoundsPerLeague[i].StrengthMax * bonus + 1);
                break;
            }
        }

        return strength + (strength / 100 * AddAreaWorshipBonus(strength, region));
    }

    /// <summary>
    /// Maps worship linearly onto minus to plus ScoutedKickerStrengthWorshipBonus and rounds. With
    /// a maximum of 10, worship 0 gives -10 and worship 1 gives 10. Lerp clamps its t, so worship
    /// outside 0..1 stays at the bounds.
    /// </summary>
    private int AddAreaWorshipBonus(int result, Area region)
    {
        float worshipValueCenteredAroundZero = GameDesignData.Scouting.GetAreaData(region).Worship - 0.5f;
        float maximalBonusPercentage = GameDesignData.Scouting.ScoutedKickerStrengthWorshipBonus;
        // Shifting back by 0.5 maps worship 0..1 to t 0..1, so worship 0.5 gives no bonus. For example,
        // worship 0.75 gives t 0.75.
        return Mathf.RoundToInt(Mathf.Lerp(maximalBonusPercentage * -1f, maximalBonusPercentage, worshipValueCenteredAroundZero + 0.5f));
    }

    /// <summary>
    /// A youth-promotion chef scout lowers only the minimum age, by its bonus value. The group is
    /// picked uniformly, and int Random.Range excludes its max, hence MaxAge + 1. For example,
    /// group 18..21 with a reduction of 2 yields ages 16..21.
    /// </summary>
    private int GetKickerAge()
    {
        int reduction = 0;
        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffType.Chefscout))
        {
            ChefScout chefscout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffType.Chefscout)[0] as ChefScout;


            StaffSkillObject skill = GameDesignData.Staff.GetStaffSkillList(StaffType.Chefscout).GetChefScoutYouthPromotionConfig();
            reduction = chefscout.HasSkill(skill.skillID) ? (int)skill.BonusValues[0].value : reduction;
        }

        int i = Random.Range(0, AgeGroups.Count);
        return Random.Range(AgeGroups[i].MinAge - reduction, AgeGroups[i].MaxAge + 1);
    }

    /// <summary>
    /// Talent is the index drawn from the age group's weights plus one. It is then shifted by the
    /// area bonus (-1, 0 or 1) and by the chef scout detect-potential and detect-skills bonuses.
    /// The loop never breaks, so with overlapping groups the last match decides. An age in no
    /// group, or a total outside 0..5, returns -1; for example, index 3 gives 4, and adding area 1
    /// and staff 1 makes 6, which becomes -1.
    /// </summary>
    private int GetKickerTalent(int age, Area region)
    {
        int talentBonus = AddAreaPotentialTalentBonus(region);
        int talent = -1;
        int talentBonusStaff = 0;

        for (int i = 0; i < AgeGroups.Count; i++)
        {
            if (age >= AgeGroups[i].MinAge
                && age <= AgeGroups[i].MaxAge)
            {
                talent = MathExtension.RelativeFrequencyRandom(AgeGroups[i].TalentRelativeFrequency) + 1;
            }
        }

        if (talent == -1) // no talent found
        {
            return -1;
        }

        if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffType.Chefscout))
        {
            ChefScout chefscout = GameManager.Instance.StaffMgr.GetStaffMembers(StaffType.Chefscout)[0] as ChefScout;
            StaffSkillsList skills = GameDesignData.Staff.GetStaffSkillList(StaffType.Chefscout);

            StaffSkillObject skill = skills.GetChefScoutDetectPotentialConfig();
            talentBonusStaff = chefscout.HasSkill(skill.skillID) ? talentBonusStaff + (int)skill.BonusValues[0].value : talentBonusStaff;

            skill = skills.GetChefScoutDetectSkillsConfig();
            talentBonusStaff = chefscout.HasSkill(skill.skillID) ? talentBonusStaff + (int)skill.BonusValues[0].value : talentBonusStaff;
        }

        return talent + talentBonus + talentBonusStaff <= 5 && talent + talentBonus + talentBonusStaff >= 0 ? talent + talentBonus + talentBonusStaff : -1;
    }

    // Returns fixed value anything between -1, 0 and 1
    private int AddAreaPotentialTalentBonus(Area region)
    {
        float minimum = GameDesignData.Scouting.GetMinimumPotentialModifierOfRegion();
        float potentialValueCenteredAround0 = GameDesignData.Scouting.GetAreaData(region).Potential - minimum;
        float maximalBonusPercentage = GameDesignData.Scouting.ScoutedKickerTalentPotentialBonus;
        int effectIntensity = 0;

        int bonus = Mathf.RoundToInt(Mathf.Lerp(maximalBonusPercentage * -1f, maximalBonusPercentage, potentialValueCenteredAround0));
        if (Random.Range(0, 101) <= Mathf.Abs(bonus))
        {
            effectIntensity = potentialValueCenteredAround0 < minimum ? -1 : 1;
        }
        return effectIntensity;
    }

    /// <summary>
    /// Weighted draw over ClusterAmount; the loop builds the weights in list order, so the returned
    /// index selects the matching cluster.
    /// </summary>
    private Kicker.Positions GetKickerCluster()
    {
        var frequency = new List<int>();
        for (int i = 0; i < ClusterAmount.Count; i++)
        {
            frequency.Add(ClusterAmount[i].RelativeFrequency);
        }
        int clusterRandom = MathExtension.RelativeFrequencyRandom(frequency);
        return ClusterAmount[clusterRandom].Cluster;
    }

    /// <summary>
    /// A goalkeeper always gets GK, while other clusters draw among their fine positions using the
    /// PositionAmounts weights.
    /// </summary>
    private Kicker.NewPositions GetKickerPosition(Kicker.Positions cluster)
    {
        if (cluster == Kicker.Positions.Goalkeeper)
        {
            return Kicker.NewPositions.GK;
        }

        var positions = Kicker.ClusterToNewPositions(cluster);

        var frequency = new List<int>();
        foreach (Kicker.NewPositions position in positions)
        {
            frequency.Add(GetRelativeFrequencyForNewPos(position));
        }
        int posRandom = MathExtension.RelativeFrequencyRandom(frequency);
        return positions[posRandom];
    }

    /// <summary>
    /// Fills the cache from PositionAmounts on first use and keeps it for the asset's lifetime, so
    /// later edits to PositionAmounts are not seen. Dictionary.Add throws on a duplicate position,
    /// and the indexer throws KeyNotFoundException for a position that has no entry.
    /// </summary>
    private int GetRelativeFrequencyForNewPos(Kicker.NewPositions pos)
    {
        if (NewPosRelativeFrequency.Count == 0)
        {
            for (int i = 0; i < PositionAmounts.Count; i++)
            {
                NewPosRelativeFrequency.Add(PositionAmounts[i].Position, PositionAmounts[i].RelativeFrequency);
            }
        }

        return NewPosRelativeFrequency[pos];
    }
}

[CreateAssetMenu(fileName = "TransferRules", menuName = "Anstoss/KickerGeneration/TransferRules")]
public class TransferRules : ScriptableObject
{
    [SerializeField] private List<BoundsPerLeague> StrengthBoundsPerLeague;

    [SerializeField] private List<AgeGroup> AgeGroups;

    [SerializeField] private int ChanceForScoutedKicker;

    [SerializeField] private int NonEuropeanChance;

    [SerializeField] private int EuropeanChance;

    /// <summary>
    /// Unlike the scout path, position comes from the request, strength comes from its min and max,
    /// no chef scout bonuses apply, and Transfer is set to Purchase directly. Talent is set before
    /// strength, and the kicker is stored only after its contract is attached.
    /// </summary>
    public Kicker GenerateKicker(CoreData data, TransferRequest request)
    {
        var kicker = new Kicker();

        kicker.ID = data.ComputeNextKickerID();

        // The selling club's nation, looked up through request.FromClubID, is the fallback
        // country.
        kicker.NativeCountry = GetTransferCountry(data, data.Clubs[request.FromClubID].Nation);

        KickerGeneratorHelper.SetKickerRandomName(kicker);

        kicker.LastName = NameGenerator.GetRandomName(kicker.NativeCountry.ID,
            NameType.COMMON | NameType.OLD);
        kicker.newPosition = request.RequiredNewPosition;
        kicker.Position = Kicker.GetCluster(kicker.newPosition);
        SettingsService.Instance.KickerPicUtils.SetSpriteForKicker(kicker);

        kicker.Age = GetKickerAge();
        kicker.BirthDate = new CalDate(KickerGeneratorHelper.AgeToDateTimeTicks(kicker.Age));
        kicker.Talent = GetTransferKickerTalent(kicker.Age);
        kicker.Strength = GetTransferKickerStrength(request);
        KickerGeneratorHelper.SetKickerAttributeValues(kicker);

        kicker.Transfer = Kicker.TransferOption.Purchase;

        kicker.MatchKicker = new MatchKickerCache(kicker);
        kicker.AddNewContract(KickerContract.MakeKickerContractWithoutClub(0, 0.0M, new CalDate(2016, 1, 1), Kicker.TransferOption.Purchase, 0.0M, 0.0M, 0.0M, 0.0M, 0.0M, 0.0M, 0.0M, 0.0M, true, false, 0.0M, 0.0M, 0.0M, false, 0, false, false, false, 0, false, KickerContract.ExpiringReason.None));
        data.Kickers.Add(kicker.ID, kicker);

        return kicker;
    }

    /// <summary>
    /// One 0..100 roll is compared against cumulative thresholds, so EuropeanChance includes the
    /// non-European share. With NonEuropeanChance 10 and EuropeanChance 40, rolls 0–10 give a
    /// non-European country, rolls 11–40 a European one, and rolls 41–100 the club's own nation.
    /// </summary>
    private Country GetTransferCountry(CoreData data, Country clubCountry)
    {
        Country GetRandomCountryFromList(List<int> ids)
        {
            int i = Random.Range(0, ids.Count);
            return data.Countries[ids[i]];
        }

        int rand = Random.Range(0, 101);
        if (rand <= NonEuropeanChance)
        {
            return GetRandomCountryFromList(GameDesignData.CountryRegions.GetNonEuropeanCountries());
        }

        if (rand > NonEuropeanChance && rand <= EuropeanChance)
        {
            return GetRandomCountryFromList(GameDesignData.CountryRegions.GetEuropeanCountries());
        }

        return clubCountry;
    }

    /// <summary>
    /// The required minimum is the receiver of the extension method and the required maximum its
    /// argument; the result is cast to int.
    /// </summary>
    private int GetTransferKickerStrength(TransferRequest request) => (int)request.RequiredMinStrength.RandomNormallyDistributedNumberClamped(request.RequiredMaxStrength);

    /// <summary>
    /// Needs at least two age groups: group 0 is used when a 0..100 roll is at or below
    /// ChanceForScoutedKicker, and group 1 otherwise. With a chance of 30, 31 of the 101 possible
    /// rolls pick group 0.
    /// </summary>
    private int GetKickerAge()
    {
        if (Random.Range(0, 101) <= ChanceForScoutedKicker)
        {
            return Random.Range(AgeGroups[0].MinAge, AgeGroups[0].MaxAge + 1);
        }

        return Random.Range(AgeGroups[1].MinAge, AgeGroups[1].MaxAge + 1);
    }

    /// <summary>
    /// Unlike ScoutRules, the first group containing the age decides. Its weights are copied into a
    /// new list before the draw, the drawn index plus one is the talent, and an age in no group
    /// gives -1. No area or staff bonus is added.
    /// </summary>
    private int GetTransferKickerTalent(int age)
    {
        for (int i = 0; i < AgeGroups.Count; i++)
        {
            if (age >= AgeGroups[i].MinAge
                && age <= AgeGroups[i].MaxAge)
            {
                var frequency = new List<int>();
                for (int j = 0; j < AgeGroups[i].TalentRelativeFrequency.Count; j++)
                {
                    frequency.Add(AgeGroups[i].TalentRelativeFrequency[j]);
                }

                return frequency.RelativeFrequencyRandom() + 1;
            }
        }

        return -1;
    }
}

[CreateAssetMenu(fileName = "YouthAgegroup", menuName = "Anstoss/KickerGeneration/YouthAgeGroups")]
public class YouthAgeGroup : AgeGroup
{
    /// <summary>
    /// Per-league strength bounds carried alongside the inherited age range and talent weights.
    /// </summary>
    public List<BoundsPerLeague> StrengthBoundsPerLeague;
}

/// <summary>
/// Holds a plain pair of minimum and maximum strength values set in the inspector.
/// </summary>
public class YouthKickerStrengthRange : ScriptableObject
{
    public int MinStrength;
    public int MaxStrength;
}
