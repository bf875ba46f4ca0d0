/*
 * Maps each scouting area to a name and the country renderers drawn for it, and looks regions up
 * by area.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct ScoutingRegion
{
    public string Name;
    public ScoutingArea.Area Area;
    public List<Renderer> CountryMeshes;

    public ScoutingRegion(ScoutingArea.Area area)
    {
        this.Area = area;
        this.Name = area.ToString();
        this.CountryMeshes = new List<Renderer>();
    }
}

public class WorldMapScoutingRegions : MonoBehaviour
{
    public List<ScoutingRegion> Regions = new List<ScoutingRegion>();
    

    public ScoutingRegion GetRegionDataByArea(ScoutingArea.Area region)
    {
        for (int i = 0; i < Regions.Count; i++)
        {
            if (Regions[i].Area == region)
            {
                return Regions[i];
            }
        }

        // With no match the default struct is returned: Name and CountryMeshes are null and Area
        // holds its default value.
        return new ScoutingRegion();
    }
}
