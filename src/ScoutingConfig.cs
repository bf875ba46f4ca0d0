using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains global scouting values
/// </summary>
[CreateAssetMenu(fileName = "new ScoutingData", menuName = "Anstoss/ScoutingData")]
public class ScoutingConfig : ScriptableObject
{
    public int ScoutingProgressInterval; // scouting progress will check every x in-game days
    public int ScoutingCoverageModifier; // modifier that determines how strong region-scouting impacts the amount of possible kickers
    public float ClusterDurationModifier; // modifier that determines how square weeks are getting longer
    public float NewPositionDurationModifier; // modifier that determines how fast new square weeks are getting longer if a square contains positions that have not been scouted before
    public float WorldNetworkModifier; // modifier that determines how big would be the theoretical vizibility of the Transfermarkt, when considering scouting progress, coverage etc.
    public float ScoutedKickerStrengthWorshipBonus; // will be multiplied with CurrentAreaModifier and Kicker.StrengthProfile and handed to ScoutingMission.KickersStrengthWorshipBonus
    public float ScoutedKickerTalentPotentialBonus; // will be multiplied with CurrentAreaModifier and Kicker.TalentProfile and handed to ScoutingMission.KickersTalentPotentialBonus
    public List<int> ScoutCountRegionCoverageModifier; // a multiplier for how much a region cost if more then one scouts are active in it
    public List<int> MissionDurations; // different available amounts of days to do weekly squares
    public float OutOfPocketExpenses; // this amount is supposed to be paid from cash reserves if less scouts are active or available
    public float ScoutingInRegionCostPercentage; // scouting in other regions then the main scouting area cost a higher sallary exmple 10%

    /// <summary>
    /// The Region values must be unique, because building the dictionary throws on a duplicate key.
    /// </summary>
    [SerializeField] private List<ScoutingAreaData> ScoutingAreaData = new List<ScoutingAreaData>(); // list of region datas
    private Dictionary<ScoutingArea.Area, ScoutingAreaData> ScoutingAreaDataDictionary = new Dictionary<ScoutingArea.Area, ScoutingAreaData>(); // list converted into a dictionary

    /// <summary>
    /// Returns ScoutingAreaData from dictionary
    /// </summary>
    /// <param name="region"></param>
    /// <returns></returns>
    public ScoutingAreaData GetAreaData(ScoutingArea.Area region)
    {
        // Filled lazily on first use. If the list is empty, every call tries to fill it again.
        if (ScoutingAreaDataDictionary.Count == 0) // is dictionary empty?
        {
            InitializeDictionary(); // fill it
        }

        // A region with no data throws KeyNotFoundException.
        return ScoutingAreaDataDictionary[region];
    }

    /// <summary>
    /// Loops trough scouting region datas and returns the region with the lowest potential growth modifier.
    /// </summary>
    /// <returns></returns>
    public float GetMinimumPotentialModifierOfRegion()
    {
        if (ScoutingAreaDataDictionary.Count == 0) // is dictionary empty?
        {
            InitializeDictionary(); // fill it
        }

        // If there are no regions, the result stays positive infinity.
        float CurrentModifier = float.PositiveInfinity;

        foreach (var region in ScoutingAreaDataDictionary)
        {
            if (region.Value.Potential < CurrentModifier)
            {
                CurrentModifier = region.Value.Potential;
            }
            else
            {
                // Logs for every region that is not a new minimum, including ties.
                Debug.LogWarning(this + ": No potential candidates found in " + region.Value.Region);
            }
        }

        return CurrentModifier;
    }

    /// <summary>
    /// Fills dictionary by adding scouting area data
    /// </summary>
    private void InitializeDictionary()
    {
        for (int i = 0; i < ScoutingAreaData.Count; i++)
        {
            ScoutingAreaDataDictionary.Add(ScoutingAreaData[i].Region, ScoutingAreaData[i]);
        }
    }
}
