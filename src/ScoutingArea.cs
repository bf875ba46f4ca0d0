/// <summary>
/// Wraps one Area value, fixed at construction, with two public numbers the constructor sets:
/// regionCoverage starting at 0 and Kickerfundmodifier at 1. ScoutMission stores only the Area and
/// rebuilds the object from it on load, so both numbers return to these defaults.
/// </summary>
public class ScoutingArea {
    public enum SoccerWorship {
        None,
        Tiny,
        Small,
        Average,
        Big,
        VeryBig
    }

    public enum PlayerPotential {
        None,
        Tiny,
        Small,
        Average,
        Big,
        VeryBig
    }

    private Area sArea;
    public Area SArea { get { return sArea; } }

    public int Kickerfundmodifier = 1;

    public int regionCoverage;

    public enum Area {
        None,
        CentralAmerica,
        NorthAmerica,
        SouthAmerica,
        CentralAfrica,
        NorthAfrica,
        EastAfrica,
        SouthAfrica,
        WestAfrica,
        Oceania,
        CentralAsia,
        EastAsia,
        SouthEastAsia,
        SouthAsia,
        WesternAsia,
        CentralEurope,
        NorthernEurope,
        EasternEurope,
        SouthernEurope,
        WesternEurope
    }

    public ScoutingArea( Area newArea ) {
        sArea = newArea;
        regionCoverage = 0;
        Kickerfundmodifier = 1;
    }

}
