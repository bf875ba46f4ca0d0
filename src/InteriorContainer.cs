/*
 * Holds the ordered stage configs of one interior building type, with list index equal to stage
 * number.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "InteriorContainer", menuName = "Anstoss/Stadium/New InteriorContainer")]
public class InteriorContainer : ScriptableObject
{
    [SerializeField]
    List<BuildingConfig> BuildingStages = new List<BuildingConfig>();

    public StadiumSpace.Stadium.InteriorID BuildingType;

    public T GetStage<T>(int stage) where T : BuildingConfig
    {
        // Casts the stored entry to T, which gives null when it is another config type. An
        // out-of-range stage throws.
        return BuildingStages[stage] as T;
    }

    public int GetBuildingMaxStage()
    {
        // Stages are zero-based, so three entries give a max stage of 2, and an empty list gives
        // -1.
        return BuildingStages.Count - 1;
    }


}
