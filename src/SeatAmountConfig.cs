/*
 * Stores per-stage seat counts, build times, build costs and ticket price factors for three sector
 * kinds, and answers lookups by sector. North and South read the Stand arrays. The four diagonal
 * sectors read the OuterCurve arrays. East and West read the InnerCurve arrays. Every getter
 * repeats this mapping and throws for any other sector. Stage indexes are zero-based and not
 * range-checked, so a stage at or beyond an array's length throws IndexOutOfRangeException.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "newStandSeatCount", menuName = "Anstoss/Stadium/StandSeatCount")]

public class SeatAmountConfig : ScriptableObject
{
    /// <summary>
    /// All four arrays of one sector kind are indexed by stage. Keep their lengths equal, because
    /// GetMaxSectorStages reads only the seat count array.
    /// </summary>
    public int[] OuterCurveSeatCount = new int[4]; //SeatCount per stage
    public int[] OuterCurveBuildTime = new int[4]; //Matches in construction per stage
    public int[] OuterCurveBuildCost = new int[4]; //Cost in €(Euro) per seat of the stage
    public float[] OuterCurveBonusFactor = new float[4]; //Factor for TicketPrice per stage

    /// <summary>
    /// Inner curve arrays serve the East and West sectors.
    /// </summary>
    public int[] InnerCurveSeatCount = new int[4]; //SeatCount per stage
    public int[] InnerCurveBuildTime = new int[4]; //Matches in construction per stage
    public int[] InnerCurveBuildCost = new int[4]; //Cost in €(Euro) per seat of the stage
    public float[] InnerCurveBonusFactor = new float[4]; //Factor for TicketPrice per stage

    /// <summary>
    /// Stand arrays serve the North and South sectors.
    /// </summary>
    public int[] StandSeatCount = new int[4]; //SeatCount per stage
    public int[] StandBuildTime = new int[4]; //Matches in construction per stage
    public int[] StandBuildCost = new int[4]; //Cost in €(Euro) per seat of the stage
    public float[] StandBonusFactor = new float[4]; //Factor for TicketPrice per stage

    /// <summary>
    /// Returns the array length, not the highest index. Four entries give 4 stages, and the highest
    /// valid stage index is 3.
    /// </summary>
    public int GetMaxSectorStages(StadiumSpace.Stadium.SectorID sectorID)
    {
        switch (sectorID)
        {
            case StadiumSpace.Stadium.SectorID.North:
            case StadiumSpace.Stadium.SectorID.South:
                return StandSeatCount.Length;
            case StadiumSpace.Stadium.SectorID.NorthEast:
            case StadiumSpace.Stadium.SectorID.SouthEast:
            case StadiumSpace.Stadium.SectorID.SouthWest:
            case StadiumSpace.Stadium.SectorID.NorthWest:
                return OuterCurveSeatCount.Length;
            case StadiumSpace.Stadium.SectorID.East:
            case StadiumSpace.Stadium.SectorID.West:
                return InnerCurveSeatCount.Length;
            default:
                // Reached for any SectorID not listed in the cases above.
                throw new Exception("SeatCount of requested sector (" + sectorID.ToString() + ") not defined");
        }
    }
    /// <summary>
    /// Returns only the seats added by this one stage, unlike GetSectorSeatCapacity, which sums
    /// every stage up to the given one.
    /// </summary>
    public int GetSectorStageSeatCapacity(StadiumSpace.Stadium.SectorID sectorID, int stage)
    {
        switch (sectorID)
        {
            case StadiumSpace.Stadium.SectorID.North:
            case StadiumSpace.Stadium.SectorID.South:
                return StandSeatCount[stage];
            case StadiumSpace.Stadium.SectorID.NorthEast:
            case StadiumSpace.Stadium.SectorID.SouthEast:
            case StadiumSpace.Stadium.SectorID.SouthWest:
            case StadiumSpace.Stadium.SectorID.NorthWest:
                return OuterCurveSeatCount[stage];
            case StadiumSpace.Stadium.SectorID.East:
            case StadiumSpace.Stadium.SectorID.West:
                return InnerCurveSeatCount[stage];
            default:
                throw new Exception("SeatCount of requested sector (" + sectorID.ToString() + ") not defined");
        }
    }

    /// <summary>
    /// Builds a running total of all stages from 0 through currentStage inclusive.
    /// </summary>
    public int GetSectorSeatCapacity(StadiumSpace.Stadium.SectorID sectorID, int currentStage)
    {
        int seatCapacity = 0;

        switch (sectorID)
        {
            case StadiumSpace.Stadium.SectorID.North:
            case StadiumSpace.Stadium.SectorID.South:
                // Example: stand counts [1000, 2000, 3000, 4000] with currentStage 2 give 6,000. A
                // negative stage skips the loop and returns 0.
                for (int i = 0; i <= currentStage; i++)
                    seatCapacity = seatCapacity + StandSeatCount[i];

                return seatCapacity;

            case StadiumSpace.Stadium.SectorID.NorthEast:
            case StadiumSpace.Stadium.SectorID.SouthEast:
            case StadiumSpace.Stadium.SectorID.SouthWest:
            case StadiumSpace.Stadium.SectorID.NorthWest:
                for (int i = 0; i <= currentStage; i++)
                    seatCapacity = seatCapacity + OuterCurveSeatCount[i];

                return seatCapacity;

            case StadiumSpace.Stadium.SectorID.East:
            case StadiumSpace.Stadium.SectorID.West:
                for (int i = 0; i <= currentStage; i++)
                    seatCapacity = seatCapacity + InnerCurveSeatCount[i];

                return seatCapacity;

            default:
                throw new Exception("SeatCount of requested sector (" + sectorID.ToString() + ") not defined");
        }
    }

    /// <summary>
    /// Returns the build time of a single stage, not a running total.
    /// </summary>
    public int GetBuildTime(StadiumSpace.Stadium.SectorID sectorID, int stage)
    {
        switch (sectorID)
        {
            case StadiumSpace.Stadium.SectorID.North:
            case StadiumSpace.Stadium.SectorID.South:
                return StandBuildTime[stage];
            case StadiumSpace.Stadium.SectorID.NorthEast:
            case StadiumSpace.Stadium.SectorID.SouthEast:
            case StadiumSpace.Stadium.SectorID.SouthWest:
            case StadiumSpace.Stadium.SectorID.NorthWest:
                return OuterCurveBuildTime[stage];
            case StadiumSpace.Stadium.SectorID.East:
            case StadiumSpace.Stadium.SectorID.West:
                return InnerCurveBuildTime[stage];
            default:
                throw new Exception("BuildTime of requested sector (" + sectorID.ToString() + ") not defined");
        }
    }

    /// <summary>
    /// Returns the stored value unchanged; this method does no seat-count math.
    /// </summary>
    public int GetBuildCost(StadiumSpace.Stadium.SectorID sectorID, int stage)
    {
        switch (sectorID)
        {
            case StadiumSpace.Stadium.SectorID.North:
            case StadiumSpace.Stadium.SectorID.South:
                return StandBuildCost[stage];
            case StadiumSpace.Stadium.SectorID.NorthEast:
            case StadiumSpace.Stadium.SectorID.SouthEast:
            case StadiumSpace.Stadium.SectorID.SouthWest:
            case StadiumSpace.Stadium.SectorID.NorthWest:
                return OuterCurveBuildCost[stage];
            case StadiumSpace.Stadium.SectorID.East:
            case StadiumSpace.Stadium.SectorID.West:
                return InnerCurveBuildCost[stage];
            default:
                throw new Exception("BuildCost of requested sector (" + sectorID.ToString() + ") not defined");
        }
    }

    /// <summary>
    /// Returns the factor of the given stage alone; stages are not combined here.
    /// </summary>
    public float GetBonusFactor(StadiumSpace.Stadium.SectorID sectorID, int stage)
    {
        switch (sectorID)
        {
            case StadiumSpace.Stadium.SectorID.North:
            case StadiumSpace.Stadium.SectorID.South:
                return StandBonusFactor[stage];
            case StadiumSpace.Stadium.SectorID.NorthEast:
            case StadiumSpace.Stadium.SectorID.SouthEast:
            case StadiumSpace.Stadium.SectorID.SouthWest:
            case StadiumSpace.Stadium.SectorID.NorthWest:
                return OuterCurveBonusFactor[stage];
            case StadiumSpace.Stadium.SectorID.East:
            case StadiumSpace.Stadium.SectorID.West:
                return InnerCurveBonusFactor[stage];
            default:
                throw new Exception("BounusFactor of requested sector (" + sectorID.ToString() + ") not defined");
        }
    }

}
