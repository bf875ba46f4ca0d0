using System.Collections.Generic;

/// <summary>
/// Contract duration modifiers for a given age.
/// </summary>
[System.Serializable]
public struct AgeToContractDurModifiers
{
    public int Age;
    public float defaultModifier;
    /// <summary>
    /// Each entry pairs a contract duration with its own age modifier for this Age.
    /// </summary>
    public List<ContractDurModifiers> modifiers;
}

/// <summary>
/// Age modifier for a given contract duration.
/// </summary>
[System.Serializable]
public struct ContractDurModifiers
{
    public int ContractDur;
    public float AgeModifier;
}

/// <summary>
/// Strength bounds of a league.
/// </summary>
[System.Serializable]
public struct BoundsPerLeague
{
    public string Name;
    public RulesStore.LeagueID leagueID;
    public int StrengthMin;
    public int StrengthMax;
}

/// <summary>
/// Maps a range of club strength to a range of template indices.
/// </summary>
[System.Serializable]
public struct ClubStrengthToTemplateRanges
{
    /// <summary>
    /// Low values pair with each other and high values pair with each other: LowStrengthValue goes
    /// with LowTemplateIndex, HighStrengthValue with HighTemplateIndex.
    /// </summary>
    public int LowStrengthValue;
    public int HighStrengthValue;
    public int LowTemplateIndex;
    public int HighTemplateIndex;
}

/// <summary>
/// Minimum and maximum of a duration.
/// </summary>
[System.Serializable]
public struct DurationRange
{
    public int minRange;
    public int maxRange;
}

/// <summary>
/// XP needed for a range of levels.
/// </summary>
[System.Serializable]
public struct LevelToXPCaps
{
    /// <summary>
    /// One XP value covers the whole level range from StartLevel to EndLevel.
    /// </summary>
    public int StartLevel;
    public int EndLevel;
    public int XP;
}
