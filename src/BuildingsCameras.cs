/*
 * Looks up a camera anchor transform for a building at a given upgrade tier. Each building ID is
 * tied to its own inspector-assigned array of per-tier transforms, and the tier number indexes
 * that array directly. None and any unlisted ID get the default anchor.
 */
using UnityEngine;
using StadiumSpace;
using UnityEngine.Serialization;

public class BuildingsCameras : MonoBehaviour
{
    /// <summary>
    /// Arrays are indexed by tier starting at 0, so each must hold an entry for every tier that
    /// callers pass.
    /// </summary>
    [SerializeField] private Transform[] _camPosTrainingTiers;
    [SerializeField] private Transform[] _camPosParkingTiers;
    [SerializeField] private Transform[] _camPosFanShopTiers; 
    [SerializeField] private Transform[] _camPosStreetsTiers;
    [SerializeField] private Transform[] _camPosHospitalTiers;
    [SerializeField] private Transform[] _camPosBusTiers;
    [SerializeField] private Transform[] _camPosRestaurantTiers;
    [SerializeField] private Transform[] _camPosSchoolTiers;
    [SerializeField] private Transform[] _camPosTrainStationTiers;
    [SerializeField] private Transform[] _camPosTrainTiers;
    [SerializeField] private Transform[] _camPosManagementTiers;
    [SerializeField] private Transform _camPosDefault;

    public Transform GetCameraPosition(Stadium.BuildingID buildingID, int tier)
    {
        Transform[] tierArray;
        switch (buildingID)
        {
            // None returns before any array is touched, so the tier is ignored here.
            case Stadium.BuildingID.None:
                return _camPosDefault;
            case Stadium.BuildingID.Street:
                tierArray = _camPosStreetsTiers;
                break;
            case Stadium.BuildingID.Train:
                tierArray = _camPosTrainTiers;
                break;
            case Stadium.BuildingID.TrainingFacility:
                tierArray = _camPosTrainingTiers;
                break;
            case Stadium.BuildingID.Trainstation:
                tierArray = _camPosTrainStationTiers;
                break;
            case Stadium.BuildingID.Restaurant:
                tierArray = _camPosRestaurantTiers;
                break;
            // YouthAcademy reads the school array and Busstation reads the bus array.
            case Stadium.BuildingID.YouthAcademy:
                tierArray = _camPosSchoolTiers;
                break;
            case Stadium.BuildingID.Hospital:
                tierArray = _camPosHospitalTiers;
                break;
            case Stadium.BuildingID.Busstation:
                tierArray = _camPosBusTiers;
                break;
            case Stadium.BuildingID.Parking:
                tierArray = _camPosParkingTiers;
                break;
            case Stadium.BuildingID.Fanshop:
                tierArray = _camPosFanShopTiers;
                break;
            case Stadium.BuildingID.Management:
                tierArray = _camPosManagementTiers;
                break;
            default:
                return _camPosDefault;
        }

        // The tier must lie in 0 to Length-1; for a three-entry array, tier 3 throws
        // IndexOutOfRangeException, and an unassigned entry comes back as null.
        return tierArray[tier];
    }
}
