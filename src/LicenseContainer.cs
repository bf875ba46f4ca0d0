/*
 * Stores per-league stadium and facility values as assets and finds the entry for a given league.
 */
using System.Collections.Generic;
using UnityEngine;
using static RulesStore;

public class LicenseContainer : ScriptableObject
{
    public List<LicenseLeagueData> Data = new();

    /// <summary>
    /// A linear search that returns the first entry whose League matches, or null, the default for
    /// this reference type, when none does.
    /// </summary>
    public LicenseLeagueData GetLicenseLeagueData(LeagueID league)
    {
        var val = default(LicenseLeagueData);
        for (int i = 0, j = Data.Count; i < j; ++i)
            if (Data[i].League == league)
            {
                val = Data[i];
                break;
            }
        return val;
    }
}

public class LicenseLeagueData : ScriptableObject
{
    public LeagueID League;

    [Header("Stadium Size")]
    public int ViewerCount;
    public int SeatCount;
    /// <summary>
    /// Limits the inspector value to 0..100.
    /// </summary>
    [Range(0, 100)]
    public int RoofedSeatPercentage;
    public int VIPSeatCount;

    [Header("Interior")]
    public int SecurityLevel;
    public int FloodlightLevel;
    public int ToiletLevel;
    public int PitchSurfaceLevel;
    public int ScoreBoardLevel;
    public int SidelineLevel;
    public int DugoutLevel;
    public int CateringLevel;
    public int SpeakerLevel;

    [Header("Environment")]
    public int ParkingLevel;
    public int YouthAcademyLevel;
    public int TrainingLevel;
}
