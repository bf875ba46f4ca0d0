/*
 * Holds the stadium's design data as Inspector-serialized fields on a component: seat capacity,
 * block options, VIP data, interior containers and the containers for surrounding buildings. Each
 * public property hands back its private field after passing it to Verify with a name string.
 * Callers therefore go through the properties rather than the fields. GetConfigContainer and
 * GetInteroirContainer turn a BuildingID or InteriorID into the matching container property. The
 * static GetAvailableStaffsForBuilding uses a building's own container to fetch the staff list
 * offered at a given stage.
 */
using UnityEngine;
using StadiumSpace;
using static StadiumSpace.Stadium;

public class StadiumConfigs : MonoBehaviour
{
    // SEAT CAPACITY

    [Header("Seat Capacity")]
    [SerializeField]
    private SeatAmountConfig seatCapacity;
    /// <summary>
    /// Each accessor pairs its field with that field's own name in the Verify call; new entries
    /// should keep the name string matching the field.
    /// </summary>
    public SeatAmountConfig SeatCapacity { get { return seatCapacity.Verify("seatCapacity"); } }

    // BLOCK COMPONENTS

    [Header("Block Components")]
    [SerializeField]
    private BlockSettingContainer roofTypes;
    public BlockSettingContainer RoofTypes { get { return roofTypes.Verify("roofTypes"); } }

    [SerializeField]
    private BlockSettingContainer seatTypes;
    public BlockSettingContainer SeatTypes { get { return seatTypes.Verify("seatTypes"); } }

    [SerializeField]
    private BlockSettingContainer securityTypes;
    public BlockSettingContainer SecurityTypes { get { return securityTypes.Verify("securityTypes"); } }

    // VIP

    [Header("VIP")]
    [SerializeField]
    private InternalVIPData vip;
    public InternalVIPData VIP { get { return vip.Verify("vip"); } }

    // INTERIOR

    [Header("Stadium Interior")]
    //Floors and Rooms
    [SerializeField]
    private InteriorContainer pitchSurface;
    public InteriorContainer PitchSurface { get { return pitchSurface.Verify("pitchSurface"); } }

    [SerializeField]
    private InteriorContainer scoreBoards;
    public InteriorContainer ScoreBoards { get { return scoreBoards.Verify("scoreBoards"); } }

    [SerializeField]
    private InteriorContainer sideLines;
    public InteriorContainer SideLines { get { return sideLines.Verify("sideLines"); } }

    [SerializeField]
    private InteriorContainer dugOuts;
    public InteriorContainer DugOuts { get { return dugOuts.Verify("dugOuts"); } }

    [SerializeField]
    private InteriorContainer restRooms;
    public InteriorContainer RestRooms { get { return restRooms.Verify("restRooms"); } }

    [SerializeField]
    private InteriorContainer catering;
    public InteriorContainer Catering { get { return catering.Verify("catering"); } }

    //Special Attributes
    [SerializeField]
    private InteriorContainer floodLights;
    public InteriorContainer FloodLights { get { return floodLights.Verify("floodLights"); } }

    [SerializeField]
    private InteriorContainer speakers;
    public InteriorContainer Speakers { get { return speakers.Verify("speakers"); } }

    // BUILDINGS

    [Header("Surroundings")]
    [SerializeField]
    private BuildingsConfigContainer training;
    public BuildingsConfigContainer Training { get { return training.Verify("training"); } }

    [SerializeField]
    private BuildingsConfigContainer street;
    public BuildingsConfigContainer Street { get { return street.Verify("street"); } }

    [SerializeField]
    private BuildingsConfigContainer trainStation;
    public BuildingsConfigContainer TrainStation { get { return trainStation.Verify("trainStation"); } }

    [SerializeField]
    private BuildingsConfigContainer tram;
    public BuildingsConfigContainer Tram { get { return tram.Verify("tram"); } }

    [SerializeField]
    private BuildingsConfigContainer restaurant;
    public BuildingsConfigContainer Restaurant { get { return restaurant.Verify("restaurant"); } }

    [SerializeField]
    private BuildingsConfigContainer youthCenter;
    public BuildingsConfigContainer YouthCenter { get { return youthCenter.Verify("youthCenter"); } }

    [SerializeField]
    private BuildingsConfigContainer doctor;
    public BuildingsConfigContainer Doctor { get { return doctor.Verify("doctor"); } }

    [SerializeField]
    private BuildingsConfigContainer busStation;
    public BuildingsConfigContainer BusStation { get { return busStation.Verify("busStation"); } }

    [SerializeField]
    private BuildingsConfigContainer fanShop;
    public BuildingsConfigContainer FanShop { get { return fanShop.Verify("fanShop"); } }

    [SerializeField]
    private BuildingsConfigContainer management;
    public BuildingsConfigContainer Management { get { return management.Verify("management"); } }

    [SerializeField]
    private BuildingsConfigContainer parking;
    public BuildingsConfigContainer Parking { get { return parking.Verify("parking"); } }

    /// <summary>
    /// Maps a building ID to its container by returning the matching property, so each result still
    /// passes through Verify. None returns null explicitly, and any value without a case falls
    /// through to the final null, so callers must null-check. Some IDs map to differently named
    /// properties: TrainingFacility gives Training, YouthAcademy gives YouthCenter and Hospital
    /// gives Doctor.
    /// </summary>
    public BuildingsConfigContainer GetConfigContainer(StadiumSpace.Stadium.BuildingID ID)
    {
        switch (ID)
        {
            case BuildingID.None:
                return null;
            case BuildingID.TrainingFacility:
                return Training;
            case BuildingID.Street:
                return Street;
            case BuildingID.Trainstation:
                return TrainStation;
            // The Train ID is served by the Tram container.
            case BuildingID.Train:
                return Tram;
            case BuildingID.Restaurant:
                return Restaurant;
            case BuildingID.YouthAcademy:
                return YouthCenter;
            case BuildingID.Hospital:
                return Doctor;
            case BuildingID.Busstation:
                return BusStation;
            case BuildingID.Fanshop:
                return FanShop;
            case BuildingID.Management:
                return Management;
            case BuildingID.Parking:
                return Parking;
        }
        return null;
    }

    /// <summary>
    /// Uses the same scheme for interiors: InteriorID.None and any uncovered value return null, and
    /// each of the eight named IDs reaches its own InteriorContainer property.
    /// </summary>
    public InteriorContainer GetInteroirContainer(StadiumSpace.Stadium.InteriorID ID)
    {
        switch (ID)
        {
            case InteriorID.None:
                return null;
            case InteriorID.Caterings:
                return Catering;
            case InteriorID.Dugouts:
                return DugOuts;
            case InteriorID.Floodlights:
                return FloodLights;
            case InteriorID.PitchSurfaces:
                return PitchSurface;
            case InteriorID.Restrooms:
                return RestRooms;
            case InteriorID.Scoreboards:
                return ScoreBoards;
            case InteriorID.Sidelines:
                return SideLines;
            case InteriorID.Speakers:
                return Speakers;
        }
        return null;
    }

    /// <summary>
    /// Static, so it needs no StadiumConfigs instance; the config comes from the building's own
    /// ConfigContainer for the requested stage, not from this component.
    /// </summary>
    public static BuildingConfig.AvailableStaff[] GetAvailableStaffsForBuilding(Building building, int stage)
    {
        // Asking for the base BuildingConfig lets one generic call serve every building type
        // before the switch narrows it.
        BuildingConfig config = building.ConfigContainer.GetBuildingConfig<BuildingConfig>(stage);
        BuildingConfig.AvailableStaff[] availableStaffs = null;

        // Only these five building types carry staff lists. The config stored for the stage must
        // be the concrete subtype named in its case, or the explicit cast throws
        // InvalidCastException.
        switch (building.BuildingID)
        {
            case BuildingID.TrainingFacility:
                availableStaffs = ((TrainingFacilityBuildingConfig)config).AvailableStaffs;
                break;
            case BuildingID.YouthAcademy:
                availableStaffs = ((YouthAcademyBuildingConfig)config).AvailableStaffs;
                break;
            case BuildingID.Hospital:
                availableStaffs = ((HospitalBuildingConfig)config).AvailableStaffs;
                break;
            case BuildingID.Fanshop:
                availableStaffs = ((FanshopBuildingConfig)config).AvailableStaffs;
                break;
            case BuildingID.Management:
                availableStaffs = ((ManagementBuildingConfig)config).AvailableStaffs;
                break;
            // Every other ID, such as Street or Parking, leaves the result null, and the caller
            // receives that null.
            default:
                break;
        }
        return availableStaffs ;
    }
   
}
