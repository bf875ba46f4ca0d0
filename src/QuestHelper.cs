/*
 * Picks a random stadium building or interior part that can still be upgraded. Each helper starts
 * at a random index and steps through every candidate once, wrapping around the end. It returns
 * the first candidate present in the stadium whose current stage is below its configured maximum
 * stage. On failure it sets the out value to null and returns false.
 */
using System.Collections.Generic;
using static StadiumSpace.Stadium;

public static class QuestHelper
{
    /// <summary>
    /// Returns true with the first building found below its maximum stage. Otherwise it returns
    /// false with building set to null.
    /// </summary>
    public static bool TryGetUpgradeableBuilding(StadiumSpace.Stadium stadium, out StadiumSpace.Building building)
    {
        List<BuildingID> possibleBuildingTypes = new List<BuildingID>() { GameDesignData.Stadium.BusStation.BuildingType,
                                                                                GameDesignData.Stadium.Doctor.BuildingType,
                                                                                GameDesignData.Stadium.FanShop.BuildingType,
                                                                                GameDesignData.Stadium.Management.BuildingType,
                                                                                GameDesignData.Stadium.Parking.BuildingType,
                                                                                GameDesignData.Stadium.Restaurant.BuildingType,
                                                                                GameDesignData.Stadium.Street.BuildingType,
                                                                                GameDesignData.Stadium.Tram.BuildingType,
                                                                                GameDesignData.Stadium.Training.BuildingType,
                                                                                GameDesignData.Stadium.TrainStation.BuildingType,
                                                                                GameDesignData.Stadium.YouthCenter.BuildingType};

        int availableBuildingTypes = possibleBuildingTypes.Count;
        // The random start index spreads the choice across buildings. The list is used only for
        // its count, and each candidate is the BuildingID whose numeric value equals the wrapped
        // index.
        int potentialBuildingIndex = UnityEngine.Random.Range(0, availableBuildingTypes);

        for (int i = 0; i < availableBuildingTypes; i++)
        {
            // The wrap means each index from 0 to count - 1 is tried exactly once. With 11 types
            // and a start of 9, the order is 9, 10, 0, 1 and so on up to 8.
            BuildingID potBuildingType = (BuildingID)((potentialBuildingIndex + i) % availableBuildingTypes);

            // A building type missing from the stadium is skipped, and so is one already at its
            // maximum stage.
            if (stadium.Buildings.TryGetValue(potBuildingType, out building) && building.CurrentStage < building.ConfigContainer.GetBuildingMaxStage())
            {
                return true;
            }
        }

        // Reached only when no building can be upgraded.
        building = null;
        return false;
    }

    public static bool TryGetUpgradeableInterior(StadiumSpace.Stadium stadium, out StadiumSpace.Interior interior)
    {
        List<InteriorID> possibleInteriorTypes = new List<InteriorID>() { GameDesignData.Stadium.Catering.BuildingType,
                                                                                GameDesignData.Stadium.DugOuts.BuildingType,
                                                                                GameDesignData.Stadium.FloodLights.BuildingType,
                                                                                GameDesignData.Stadium.PitchSurface.BuildingType,
                                                                                GameDesignData.Stadium.RestRooms.BuildingType,
                                                                                GameDesignData.Stadium.ScoreBoards.BuildingType,
                                                                                GameDesignData.Stadium.SideLines.BuildingType,
                                                                                GameDesignData.Stadium.Speakers.BuildingType};

        int availableInteriorTypes = possibleInteriorTypes.Count;
        // Works like the building search over the 8 interior types: random start, then wrapping by
        // the list count to an InteriorID value.
        int potentialBuildingIndex = UnityEngine.Random.Range(0, availableInteriorTypes);

        for (int i = 0; i < availableInteriorTypes; i++)
        {
            InteriorID possibleInteriorType = (InteriorID)((potentialBuildingIndex + i) % availableInteriorTypes);

            if (stadium.Interior.TryGetValue(possibleInteriorType, out interior))
            {
                // The maximum stage comes from the interior's own config. An interior at or above
                // it is passed over.
                int maxImprovementStage = interior.GetInteriorConfig().GetBuildingMaxStage();

                if (interior.CurrentStage < maxImprovementStage)
                {
                    return true;
                }
            }
        }

        // Reached only when no interior can be upgraded.
        interior = null;
        return false;
    }
}
