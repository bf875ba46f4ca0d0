/*
 * Plain data holder for a sector, roof and security stage and a seat dictionary. The full
 * constructor stores the dictionary reference it is given.
 */
using System.Collections.Generic;

public class SectorPreviewCache
{
    public int SectorStage;
    public Dictionary<int, StadiumSpace.Seats> SectorSeats;
    public int RoofStage;
    public int SecurityStage;

    /// <summary>
    /// Leaves every stage at 0 and SectorSeats null.
    /// </summary>
    public SectorPreviewCache()
    {

    }

    public SectorPreviewCache(int sectorStage,int roofStage, int securityStage,Dictionary<int, StadiumSpace.Seats> sectorSeats)
    {
        SectorStage = sectorStage;
        SectorSeats = sectorSeats;
        RoofStage = roofStage;
        SecurityStage = securityStage;

    }
}
