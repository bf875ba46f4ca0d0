using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Container containing all gamestates of one kind of building.
/// </summary>
[CreateAssetMenu(fileName = "BuildingsContainer", menuName = "Anstoss/Stadium/New BuildingsContainer")]
public class BuildingsConfigContainer : ScriptableObject
{
    public StadiumSpace.Stadium.BuildingID BuildingType;
    /// <summary>
    /// Index is the stage, starting at 0.
    /// </summary>
    [SerializeField] private List<BuildingConfig> BuildingConfigs = new List<BuildingConfig>();

    /// <summary>
    /// Downcasts Generic argument to configs of actual building. Null if not found.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="stage">Which gamestate</param>
    /// <returns></returns>
    public T GetBuildingConfig<T>(int stage) where T: BuildingConfig
    {
        return BuildingConfigs[stage] as T;
    }

    /// <summary>
    /// The highest valid stage index. An empty list returns -1.
    /// </summary>
    public int GetBuildingMaxStage()
    {
        return BuildingConfigs.Count-1;
    }


}
