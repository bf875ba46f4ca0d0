/*
 * Holds one location marker per scouting region, each set in the inspector, and returns them
 * together as a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapScoutingMarker : MonoBehaviour
{
    [SerializeField]
    LocationMarker NorthAmerica;
    [SerializeField]
    LocationMarker CentralAmerica;
    [SerializeField]
    LocationMarker SouthAmerica;
    [SerializeField]
    LocationMarker SouthAfrica;
    [SerializeField]
    LocationMarker EastAfrica;
    [SerializeField]
    LocationMarker CentralAfrica;
    [SerializeField]
    LocationMarker WestAfrica;
    [SerializeField]
    LocationMarker NorthAfrica;
    [SerializeField]
    LocationMarker WesternAsia;
    [SerializeField]
    LocationMarker CentralAsia;
    [SerializeField]
    LocationMarker SouthernAsia;
    [SerializeField]
    LocationMarker EasternAsia;
    [SerializeField]
    LocationMarker SouthEastAsia;
    [SerializeField]
    LocationMarker AustraliaOceania;
    [SerializeField]
    LocationMarker EastEurope;
    [SerializeField]
    LocationMarker SouthEurope;
    [SerializeField]
    LocationMarker MiddleEurope;
    [SerializeField]
    LocationMarker WesternEurope;
    [SerializeField]
    LocationMarker Scandinavia;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Builds a new list on every call, so callers may change it freely; the order is not the field
    /// order, since SouthernAsia, EasternAsia and WesternEurope come last, and index-based users
    /// depend on this order. Unassigned markers appear as null entries.
    /// </summary>
    public List<LocationMarker> GetMarkerList()
    {
        return new List<LocationMarker>
        {
            NorthAmerica,
            CentralAmerica,
            SouthAmerica,
            SouthAfrica,
            EastAfrica,
            CentralAfrica,
            WestAfrica,
            NorthAfrica,
            WesternAsia,
            CentralAsia,
            SouthEastAsia,
            AustraliaOceania,
            EastEurope, SouthEurope,
            MiddleEurope,
            Scandinavia,
            SouthernAsia,
            EasternAsia,
            WesternEurope
        };
    }
}
