/*
 * Turns the upgrade stages of a stadium's buildings, interiors and sectors into gameplay bonuses.
 * Each public method sums helper results, and each helper reads the current stage's design value
 * for one element and passes it through that element's GetBuildingDecayBonusReduction before
 * adding it. Nothing is cached: every call reads the stadium held since construction, so the
 * results follow its current stages.
 */
using UnityEngine;
using StadiumSpace;

using static StadiumSpace.Stadium;

public class StadiumBonusCalculator
{
    #region Constructor
    public StadiumBonusCalculator(StadiumSpace.Stadium userStadium)
    {
        UserStadium = userStadium;
    }
    #endregion

    #region CalculatedStats

    public float CalculateTrainingBonus()
    {
        var trainingFacilityBonus = GetTrainingFacilityBonusData();
        var youthAcademyBonus = GetYouthAcademyBonusData();

        return trainingFacilityBonus + youthAcademyBonus;
    }

    /// <summary>
    /// The visitor factor is the plain sum of the building, interior and sector parts; for example
    /// 0.1 + 0.05 + 0.2 gives 0.35.
    /// </summary>
    public float CalculateVisitorBonusFactor()
    {
        float visitorBonusBuild =  CalculateBuildingsVisitorBonusFactor();
        float visitorBonusInterior = CalculateInteriorVisitorBonusFactor();
        float visitorBonusSector = CalculateSectorVisitorBonusFactor();

        return visitorBonusBuild + visitorBonusInterior + visitorBonusSector;
    }

    /// <summary>
    /// Adds the management building's and the sidelines interior's shares, each 0 while its stage
    /// is 0.
    /// </summary>
    public float CalculateSponsorBonus()
    {
        float sponsorBonusBuilding = CalculateBuildingsSponsorBonus();
        float sponsorBonusInterior = CalculateInteriorSponsorBonus();

        return sponsorBonusBuilding + sponsorBonusInterior;
    }

    public int GetMerchandiseContractSlotCount()
    {
        int defaultContractCount = 4;

        var fanshop = UserStadium.Buildings[BuildingID.Fanshop];
        if (fanshop.CurrentStage > 0)
        {
            for (int i = 1; i < fanshop.CurrentStage + 1; i++)
            {
                
            }
        }

        return defaultContractCount;
    }

    /// <summary>
    /// Only a hospital above stage 0 contributes; its stage's injury-duration reduction goes
    /// through the building's decay method, and otherwise the result is 0.
    /// </summary>
    public float GetBuildingHealingBonus()
    {
        Building hospital = UserStadium.Buildings[BuildingID.Hospital];

        if (hospital.CurrentStage > 0)
        {
            return hospital.GetBuildingDecayBonusReduction(UserStadium.GetCurrentHospitalStage().InjuryDurationReductionBonus);
        }

        return 0.0f;
    }

    #endregion

    #region CalculationFunctions

        #region Sector
        /// <summary>
        /// Each sector above stage 0 adds a factor from the table for its kind: North and South
        /// read StandBonusFactor, East and West InnerCurveBonusFactor, and the four diagonals
        /// OuterCurveBonusFactor.
        /// </summary>
        public float CalculateSectorVisitorBonusFactor()
        {
            float visitorBonusSector = 0.0f;

            foreach (var sector in UserStadium.Sectors)
            {
                // Skipping stage 0 also keeps CurrentStage - 1 from reaching -1; a sector at stage
                // 3 reads element 2 of its table.
                if (sector.Value.CurrentStage > 0)
                {
                    switch (sector.Value.SectorID)
                    {
                        // Inside the switch, continue moves on to the next sector, so None and any
                        // unlisted ID add nothing.
                        case SectorID.None:
                            continue;
                        case SectorID.North:
                        case SectorID.South:
                            visitorBonusSector += sector.Value.GetBuildingDecayBonusReduction(GameDesignData.Stadium.SeatCapacity.StandBonusFactor[sector.Value.CurrentStage - 1]);
                            break;
                        case SectorID.East:
                        case SectorID.West:
                            visitorBonusSector += sector.Value.GetBuildingDecayBonusReduction(GameDesignData.Stadium.SeatCapacity.InnerCurveBonusFactor[sector.Value.CurrentStage - 1]);
                            break;
                        case SectorID.NorthEast:
                        case SectorID.SouthEast:
                        case SectorID.SouthWest:
                        case SectorID.NorthWest:
                            visitorBonusSector += sector.Value.GetBuildingDecayBonusReduction(GameDesignData.Stadium.SeatCapacity.OuterCurveBonusFactor[sector.Value.CurrentStage - 1]);
                            break;
                        default:
                            continue;
                    }
                }
            }

            return visitorBonusSector;
        }
        #endregion

        #region Sponsorship
        /// <summary>
        /// Only a management building above stage 0 contributes, adding its current stage's
        /// SponsorBonus after the decay method.
        /// </summary>
        private float CalculateBuildingsSponsorBonus()
        {
            Building management = UserStadium.Buildings[BuildingID.Management];

            float sponsorBonus = 0.0f;

            if (management.CurrentStage > 0)
            {
                sponsorBonus += management.GetBuildingDecayBonusReduction(UserStadium.GetCurrentManagementStage().SponsorBonus);

                return sponsorBonus;
            }

            return 0.0f;
        }

        /// <summary>
        /// Same rule for the sidelines interior, whose stage also feeds the visitor bonus.
        /// </summary>
        private float CalculateInteriorSponsorBonus()
        {
            Interior sidelines = UserStadium.Interior[InteriorID.Sidelines];

            float sponsorBonus = 0.0f;

            if (sidelines.CurrentStage > 0)
            {
                sponsorBonus += sidelines.GetBuildingDecayBonusReduction(UserStadium.GetCurrentSidelinesStage().SponsorBonus);

                return sponsorBonus;
            }

            return 0.0f;
        }
        #endregion

        #region Visitors
        /// <summary>
        /// Sums five outside buildings without a stage check, unlike the sponsor helpers, so each
        /// current-stage lookup is read even at stage 0.
        /// </summary>
        private float CalculateBuildingsVisitorBonusFactor()
        {
            float visitorBonus = 0.0f;

            var building = UserStadium.Buildings[BuildingID.Street];
            visitorBonus += building.GetBuildingDecayBonusReduction(UserStadium.GetCurrentStreetStage().VisitorBonus);

            building = UserStadium.Buildings[BuildingID.Busstation];
            visitorBonus += building.GetBuildingDecayBonusReduction(UserStadium.GetCurrentBusstationStage().VisitorBonus);

            building = UserStadium.Buildings[BuildingID.Trainstation];
            visitorBonus += building.GetBuildingDecayBonusReduction(UserStadium.GetCurrentTrainstationStage().VisitorBonus);

            building = UserStadium.Buildings[BuildingID.Restaurant];
            // The restaurant adds its stage's SalesBonus to this visitor total.
            visitorBonus += building.GetBuildingDecayBonusReduction(UserStadium.GetCurrentRestaurantStage().SalesBonus);

            building = UserStadium.Buildings[BuildingID.Parking];
            visitorBonus += building.GetBuildingDecayBonusReduction(UserStadium.GetCurrentParkingStage().VisitorBonus);

            return visitorBonus;
        }

        /// <summary>
        /// Same pattern over six interiors, again without a stage check; sidelines count both here
        /// and in the sponsor bonus.
        /// </summary>
        private float CalculateInteriorVisitorBonusFactor()
        {
            float visitorBonus = 0.0f;

            var interior = UserStadium.Interior[InteriorID.Scoreboards];
            visitorBonus += interior.GetBuildingDecayBonusReduction(UserStadium.GetCurrentScoreboardStage().VisitorBonus);

            interior = UserStadium.Interior[InteriorID.Restrooms];
            visitorBonus += interior.GetBuildingDecayBonusReduction(UserStadium.GetCurrentRestroomStage().VisitorBonus);

            interior = UserStadium.Interior[InteriorID.Caterings];
            visitorBonus += interior.GetBuildingDecayBonusReduction(UserStadium.GetCurrentCateringStage().VisitorBonus);

            interior = UserStadium.Interior[InteriorID.Floodlights];
            visitorBonus += interior.GetBuildingDecayBonusReduction(UserStadium.GetCurrentFloodlightStage().VisitorBonus);

            interior = UserStadium.Interior[InteriorID.Speakers];
            visitorBonus += interior.GetBuildingDecayBonusReduction(UserStadium.GetCurrentSpeakerStage().VisitorBonus);

            interior = UserStadium.Interior[InteriorID.Sidelines];
            visitorBonus += interior.GetBuildingDecayBonusReduction(UserStadium.GetCurrentSidelinesStage().VisitorBonus);

            return visitorBonus;
        }
        #endregion
    #endregion

    #region StatsCalculationFunctions

    private float GetTrainingFacilityBonusData()
    {
        return 0.0f;
    }

    private float GetYouthAcademyBonusData()
    {
        return 0.0f;
    }

    #endregion

    #region Members
    /// <summary>
    /// The stadium passed to the constructor, read afresh by every calculation.
    /// </summary>
    StadiumSpace.Stadium UserStadium;
    #endregion

}
