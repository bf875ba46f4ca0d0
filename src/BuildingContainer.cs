/*
 * Editable asset holding a list of building configurations, with a nested enum naming twelve kinds
 * of building.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Container for easier editing of Construction Assets
/// </summary>
public class BuildingContainer : ScriptableObject
{

    public enum BuildingType
    {
        Training,
        Street,
        TrainStation,
        Tram,
        Restaurant,
        Youth,
        Doctor,
        BusStation,
        Fans,
        Store,
        Parking,
        Monument,
    }

    public List<BuildingConfig> ConstructionBlueprints = new List<BuildingConfig>();
}
