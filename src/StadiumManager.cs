/*
 * Keeps the user's stadium with its upgrader and bonus calculator, set up by InitializeData. It
 * also offers helpers that shape any Stadium: RandomStadium rolls every stage, while the seat,
 * roof and security setters walk the SectorID values by index and skip index 0. Those setters cast
 * each index back to SectorID, so they expect the enum values to run from 0 without gaps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using StadiumSpace;


public class StadiumManager
{
    // klassen referenzen
    public Stadium UserStadium;
    public StadiumUpgrader stadiumUpgrader;
    public StadiumSceneManager stadiumSceneManager;
    public StadiumBonusCalculator stadiumBonusCalculator;

    /// <summary>
    /// Must be called before any of the private variables are used!
    /// </summary>
    public void InitializeData(Club userClub)
    {
        stadiumUpgrader = new StadiumUpgrader(userClub.Stadium); // Erstellt ein Stadiumsupgrader Objekt um Aufwertungen vornehmen zu können
        UserStadium = userClub.Stadium;
        stadiumBonusCalculator = new StadiumBonusCalculator(UserStadium);
    }

    public Stadium RandomStadium()
    {
        Stadium rndStadium = new Stadium();

        foreach (KeyValuePair<Stadium.SectorID, Sector> sector in rndStadium.Sectors)
        {
            // Random.Range with int bounds excludes the maximum, so the + 1 makes MaxStage itself
            // a possible result.
            sector.Value.CurrentStage = UnityEngine.Random.Range(0, sector.Value.MaxStage + 1);
            foreach (KeyValuePair<int, Seats> seats in sector.Value.SeatsPerStage)
            {
                seats.Value.CurrentStage = UnityEngine.Random.Range(0, seats.Value.MaxStage + 1);
            }
            sector.Value.Roofs.CurrentStage = UnityEngine.Random.Range(0, sector.Value.Roofs.MaxStage + 1);
            sector.Value.Security.CurrentStage = UnityEngine.Random.Range(0, sector.Value.Security.MaxStage + 1);
        }

        foreach (KeyValuePair<Stadium.InteriorID, Interior> interior in rndStadium.Interior)
        {
            interior.Value.CurrentStage = UnityEngine.Random.Range(0, interior.Value.MaxStage + 1);
        }

        foreach (KeyValuePair<Stadium.BuildingID, Building> building in rndStadium.Buildings)
        {
            building.Value.CurrentStage = UnityEngine.Random.Range(0, building.Value.MaxStage + 1);
        }

        return rndStadium;
    }

    /// <summary>
    /// Raises all non-field sectors to stage 1, then stage 2 and so on, stopping as soon as total
    /// capacity reaches SeatAmount. If the target can never be reached, the loop stops once every
    /// sector is at its highest stage.
    /// </summary>
    public void SetStadionTotalSeatAmount(Stadium stadion, int SeatAmount)
    {
        int stageSelector = 1;
        bool DoIt = false;
        while (!DoIt)
        {
            bool allMaxed = true;
            // All non-field sectors move to stageSelector, with capacity checked after each one,
            // so the loop can stop midway with earlier sectors one stage ahead of later ones.
            for (int i = 0, j = Enum.GetValues(typeof(Stadium.SectorID)).Length; i < j; i++)
            {
                if (i != 0)
                {
                    stadion.Sectors[(Stadium.SectorID)i].CurrentStage = stageSelector;
                    // A sector counts as done once stageSelector reaches MaxStage - 1: with
                    // MaxStage 4 for all sectors, the passes at stages 1 and 2 continue and the
                    // pass at 3 ends the loop.
                    if (stageSelector < stadion.Sectors[(Stadium.SectorID)i].MaxStage - 1) allMaxed = false;
                    if (stadion.GetTotalSeatCapacity() >= SeatAmount)
                    {
                        DoIt = true;
                        break;
                    }
                }
            }
            if (allMaxed) DoIt = true;
            stageSelector++;
        }
    }

    public void SetSeatPercentageToRoofed(Stadium stadion, int Percentage)
    {
        // Integer division runs before the multiplication: 1050 seats at 30 percent give 1050 /
        // 100 = 10, times 30 = 300.
        int seatThreshold = stadion.GetTotalSeatCapacity() / 100 * Percentage;
        for (int i = 0, j = Enum.GetValues(typeof(Stadium.SectorID)).Length; i < j; i++)
        {
            if (i != 0)
            {
                // Roofs go on sector by sector; since the check follows the assignment, at least
                // the first non-field sector is roofed even when Percentage is 0.
                stadion.Sectors[(Stadium.SectorID)i].Roofs.CurrentStage = 1;
                if (stadion.GetTotalSeatAmountBySetting(true, true) >=
                    seatThreshold) break;
            }
        }
    }

    public void SetSecurityLevelForAllSectors (Stadium stadion, int securityStage)
    {
        for (int i = 0, j = Enum.GetValues(typeof(Stadium.SectorID)).Length; i < j; i++)
        {
            // start at 1 because field sector has no security levels
            if (i != 0)
            {
                // The stage is written as given, without checking it against Security.MaxStage.
                stadion.Sectors[(Stadium.SectorID)i].Security.CurrentStage = securityStage;
            }
        }
    }
}
