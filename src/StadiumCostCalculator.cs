/*
 * Computes stadium renovation prices and durations, and the stadium's total worth. Total worth is
 * the sum of three parts: buildings, interior and sectors. A building or interior item is valued
 * by building a per-stage list of construction costs from its config and taking the entry at its
 * current stage. A sector is valued differently: seat costs are added up over every stage from 0
 * to its current one, and roof and security costs are then added per seat of current capacity.
 */
using System.Collections.Generic;
using DorlaRen.Math;
using UnityEngine;
using static StadiumSpace.Stadium;


public static class StadiumCostCalculator
{
    /// <summary>
    /// The price is the share of the basic value that matches the undecayed part. For example,
    /// basic value 1000 with decay 30 passes 70 as the percentage.
    /// </summary>
    public static decimal GetRenovationCosts(int buildingBasicValue, float percentageDecay)
    {
        float percentageRenovaton = 100 - percentageDecay;

        return MathExtension.GetPercentage(buildingBasicValue, (decimal)percentageRenovaton);
    }

    public static int GetRenovationDuration(int fullTime, float decay)
    {
        int price = 0;
        float renovationPercent = (100 - decay);

        // The cast to int drops any fractional part of the percentage result.
        price = (int)MathExtension.GetPercentage(fullTime, (decimal)renovationPercent);

        // Results of 3 or less become 3, so a nearly intact building still takes 3 time units.
        if (price <= 3)
            return 3;

        return price;
    }

    public static int GetRenovationInteriorDuration(int fullTime, float decay)
    {

        // Uses the same calculation as GetRenovationDuration, including its minimum of 3.
        int price = GetRenovationDuration(fullTime, decay);

        if (price <= 1)
            return 1;

        return price;
    }

    /// <summary>
    /// This is an extension method, so it can be called as stadium.GetTotalWorth().
    /// </summary>
    public static decimal GetTotalWorth(this StadiumSpace.Stadium stadium)
    {
        return decimal.Zero +
            GetWorthBuildings(stadium) +
            GetWorthInterior(stadium) +
            GetWorthAllSectors(stadium);
    }

    public static decimal GetWorthBuildings(StadiumSpace.Stadium stadium)
    {
        decimal buildings = 0;

        // Each building adds only the construction cost of its current stage. Lower stages are not
        // summed.
        foreach (KeyValuePair<StadiumSpace.Stadium.BuildingID, StadiumSpace.Building> pair in stadium.Buildings)
        {
            List<decimal> baseCosts = GetStadiumPartCost(pair.Value);

            buildings = buildings + GetStageCost(pair.Value.CurrentStage, baseCosts);
        }

        return buildings;
    }

    public static decimal GetWorthInterior(StadiumSpace.Stadium stadium)
    {
        decimal interior = 0;

        foreach (KeyValuePair<StadiumSpace.Stadium.InteriorID, StadiumSpace.Interior> pair in stadium.Interior)
        {
            List<decimal> baseCosts = GetStadiumPartCost(pair.Value);

            interior = interior + GetStageCost(pair.Value.CurrentStage, baseCosts);
        }

        return interior;
    }

    public static decimal GetWorthAllSectors(StadiumSpace.Stadium stadium)
    {
        decimal allSectors = 0;

        foreach (StadiumSpace.Sector sector in stadium.Sectors.Values)
        {
            allSectors += GetWorthSector(sector);
        }

        return allSectors;
    }

    public static decimal GetWorthSector(StadiumSpace.Sector sector)
    {
        StadiumSpace.Stadium.SectorID sectorID = sector.SectorID;
        decimal totalSectorWorth = 0m;
        // The loop includes CurrentStage, so a sector at stage 2 counts stages 0, 1 and 2.
        // SeatsPerStage must have an entry for each of those indices.
        for (int i = 0; i <= sector.CurrentStage; i++)
        {
            // add worth of the seats
            totalSectorWorth += (decimal)GameDesignData.Stadium.SeatCapacity.GetBuildCost(sectorID, i);

            // add worth of the mixed seat types
            StadiumSpace.Seats seatsOfCurrentStage = sector.SeatsPerStage[i];

            // The seat-type cost comes from the block setting chosen by that stage's seat type
            // stage. It is multiplied by that stage's ConstructedSeats.
            totalSectorWorth += (decimal)(GameDesignData.Stadium.SeatTypes.BlockSetting[seatsOfCurrentStage.CurrentStage].Cost * seatsOfCurrentStage.ConstructedSeats);
        }

        // Roofs and security use only their current stage. Each is priced per seat of the sector's
        // current total capacity.
        var seatCapacity = sector.GetCurrentSeatCapacity();

        // add worth of the roofs
        totalSectorWorth += (decimal)(GameDesignData.Stadium.RoofTypes.BlockSetting[sector.Roofs.CurrentStage].Cost * seatCapacity);
        totalSectorWorth += (decimal)(GameDesignData.Stadium.SecurityTypes.BlockSetting[sector.Security.CurrentStage].Cost * seatCapacity);

        return totalSectorWorth;
    }

    private static List<decimal> GetStadiumPartCost(StadiumSpace.Interior interior)
    {
        List<decimal> costList = new List<decimal>();

        InteriorContainer interiorContainer = interior.GetInteriorConfig();

        int maxStage = interiorContainer.GetBuildingMaxStage();

        // The list index equals the stage number, with entries from 0 through maxStage inclusive.
        for (int i = 0; i <= maxStage; i++)
        {
            costList.Add(interiorContainer.GetStage<BuildingConfig>(i).ConstructionCost);
        }

        return costList;
    }

    private static List<decimal> GetStadiumPartCost(StadiumSpace.Building building)
    {
        List<decimal> costList = new List<decimal>();

        BuildingsConfigContainer buildingsConfigContainer = building.ConfigContainer;

        int maxStage = buildingsConfigContainer.GetBuildingMaxStage();

        for (int i = 0; i <= maxStage; i++)
        {
            costList.Add(buildingsConfigContainer.GetBuildingConfig<BuildingConfig>(i).ConstructionCost);
        }

        return costList;
    }

    private static decimal GetStageCost(int stage, List<decimal> Costs)
    {
        // A stage below 0 or above the config's max stage throws ArgumentOutOfRangeException.
        return Costs[stage];
    }

}
