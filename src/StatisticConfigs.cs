using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Limits for the statistics display.
/// </summary>
public class StatisticConfigs : MonoBehaviour
{
    /// <summary>
    /// The max count of boxes on an historical streak category for the TeamStatisticsSeasonStreaksPopUp
    /// </summary>
    [SerializeField]
    public int MaxStreakBoxCount;
}
