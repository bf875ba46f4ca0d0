/*
 * Keeps the stadium scene's objects in step with a club's stadium data. For each building, sector
 * block, roof, floodlight, pitch and scoreboard, it switches on the one object that matches the
 * stage and switches the others off. Awake waits for the game manager's StadiumMgr and registers
 * this component with it. Start then fills lookup dictionaries from the inspector reference
 * holders, caches the current user's stadium and attaches AlphaSinus to renderers so objects can
 * blink. The Show methods draw built or scheduled stages and blink pending upgrades, while the
 * Preview methods draw a requested stage and blink it. In the list lookups an index is a stage
 * minus one, so stage 0 matches no entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StadiumSpace;

/// <summary>
/// The display methods depend on Start and the Awake coroutine having run. The Show and Preview
/// paths read userStadium and stadiumMgr, which stay null until then.
/// </summary>
public class StadiumSceneManager : MonoBehaviour {
    /// <summary>
    /// Keys for MonumentsRef; FillMonumentsDictionary maps each value to the field of the same name
    /// on StadiumBuildings.
    /// </summary>
    public enum Monuments {
        NationalCup, EuropeanCup, ChampionsLeagueCup, MasteryCup, EuroSymbol, MarbleStadium, BankSafe, StadiumEnvironmentPlate, StadiumSeatingPlan, SoccerShoe
    }

    /// <summary>
    /// Holder of building and monument objects. When it is unassigned, neither BuildingsRef nor
    /// MonumentsRef is filled, so building display calls return early and ShowMonument fails on its
    /// dictionary lookup.
    /// </summary>
    public StadiumBuildingsPrefabReferences StadiumBuildings;
    /// <summary>
    /// Holder of sector, pitch and scoreboard objects. AddAlphaSinusScript and the pitch and
    /// scoreboard methods use it without a null check.
    /// </summary>
    public StadiumPrefabReferences StadiumSectors;

    public SeatDisplayer SeatDisplayer;
    public GuardWallManager GuardWallDisplayer;

    public UnityStandardAssets.Water.Water WaterScript;

    /// <summary>
    /// Building objects by ID, listed in stage order, so index 0 is stage 1. List lengths differ
    /// per building (two for Train, three or four for the rest), and ShowSetBuildingTier loops over
    /// whatever length is stored.
    /// </summary>
    private Dictionary<Stadium.BuildingID, List<GameObject>> BuildingsRef = new Dictionary<Stadium.BuildingID, List<GameObject>>();
    /// <summary>
    /// One object per monument, switched on or off as a whole by ShowMonument.
    /// </summary>
    private Dictionary<Monuments, GameObject> MonumentsRef = new Dictionary<Monuments, GameObject>();
    /// <summary>
    /// Four stand blocks per sector ID, where the index is the sector stage minus one;
    /// SetSectorDisplay activates at most one of them.
    /// </summary>
    private Dictionary<Stadium.SectorID, List<GameObject>> StadiumSectorRef = new Dictionary<Stadium.SectorID, List<GameObject>>();

    /// <summary>
    /// Roof objects keyed by sector ID and block index (sector stage minus one). Each list holds
    /// four roof stages, so the roof that shows depends on both the sector stage and the roof
    /// stage.
    /// </summary>
    private Dictionary<KeyValuePair<Stadium.SectorID, int>, List<GameObject>> StadiumRoofRef = new Dictionary<KeyValuePair<Stadium.SectorID, int>, List<GameObject>>();
    // Reference for Standalone Lights (lights with pole)
    private Dictionary<KeyValuePair<Stadium.SectorID, int>, List<GameObject>> StandaloneLightRef = new Dictionary<KeyValuePair<Stadium.SectorID, int>, List<GameObject>>();
    // Reference for Lights on stadium roof (without pole)
    private Dictionary<KeyValuePair<Stadium.SectorID, int>, List<GameObject>> RoofLightRef = new Dictionary<KeyValuePair<Stadium.SectorID, int>, List<GameObject>>();

    /// <summary>
    /// The current user's stadium, cached in Start. The building, sector-preview, pitch and
    /// scoreboard methods read upgrade state from it, not from a stadium passed in as an argument.
    /// </summary>
    private Stadium userStadium;
    /// <summary>
    /// Set by the Awake coroutine once the game manager has one; used to query scheduled upgrade
    /// target stages.
    /// </summary>
    private StadiumManager stadiumMgr;

    /// <summary>
    /// Overwritten in Start by a Shader.Find lookup, so any inspector value is replaced;
    /// Shader.Find returns null when no shader of that name is included in the build.
    /// </summary>
    [SerializeField] private Shader stadiumTerrain;

    /// <summary>
    /// The coroutine lets registration complete on a later frame when StadiumMgr does not exist yet
    /// as this object wakes.
    /// </summary>
    private void Awake() {
        StartCoroutine(SetStadiumSceneManagerForGameManager());
    }

    /// <summary>
    /// Polls at the end of each frame until GameManager.Instance.StadiumMgr is non-null, then
    /// stores it, hands this component to it and ends. If StadiumMgr never appears, the coroutine
    /// keeps polling for as long as it runs.
    /// </summary>
    private IEnumerator SetStadiumSceneManagerForGameManager() {
        bool set = false;
        while (!set) {
            if (GameManager.Instance.StadiumMgr == null) {
                yield return new WaitForEndOfFrame();
            } else {
                stadiumMgr = GameManager.Instance.StadiumMgr;
                stadiumMgr.stadiumSceneManager = this;
                set = true;
                break;
            }
        }
    }

    // Use this for initialization
    private void Start() {
        // Start may run while the Awake coroutine is still waiting; nothing here needs stadiumMgr,
        // only the later display calls do.
        stadiumTerrain = Shader.Find("sybeVia/ClubManager/StadiumTerrain");
        // Buildings and monuments are registered only when the holder is assigned; later code
        // checks BuildingsRef membership instead of checking the holder.
        if (StadiumBuildings != null) {
            FillBuildingsDictionary();
            FillMonumentsDictionary();
        }

        if (StadiumSectors != null && StadiumSectors.GetComponent<StadiumPrefabReferences>() != null) {
            // Reading NorthSector's component works as a probe. When it throws,
            // FillStadiumDictionary is skipped and the sector, roof and light dictionaries stay
            // empty, which makes SetSectorDisplay and SetRoofDisplay return without changes.
            try {
                bool check = StadiumSectors.GetComponent<StadiumPrefabReferences>().NorthSector.GetComponent<StadiumSectorPrefabReferences>() != null;
                FillStadiumDictionary();
            } catch (System.Exception e) {
                Debug.Log("Check for bool failed, which means, there is no NorthSector StadiumSectorPrefabReference available. If you like Stadium to work, please Import Stadium Asset Packages." + System.Environment.NewLine + e);
            }
        }
        // GetClubOfCurrentUser must already return a club at this point, since its Stadium is read
        // straight away.
        userStadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;

        // Runs last because it walks the filled dictionaries; an empty dictionary adds nothing.
        AddAlphaSinusScript();
    }

    /// <summary>
    /// Attaches AlphaSinus to every MeshRenderer object under each registered building, sector
    /// block, light and roof, plus the four pitch objects, so SetBlinking later has components to
    /// toggle. Sector blocks also get their materials switched to the stadium shader.
    /// </summary>
    private void AddAlphaSinusScript() {
        foreach (var stageObjects in BuildingsRef.Values) {
            foreach (GameObject stageObject in stageObjects) {
                FindAllMeshRendererAndAddAlphaSinusScript(stageObject);
            }
        }
        foreach (var stageObjects in StadiumSectorRef.Values) {
            foreach (GameObject stageObject in stageObjects) {
                FindAllMeshRendererAndAddAlphaSinusScript(stageObject);
                SetAllMaterialsWithStadiumShader(stageObject);
            }
        }
        foreach (var stageObjects in StandaloneLightRef.Values) {
            foreach (GameObject stageObject in stageObjects) {
                FindAllMeshRendererAndAddAlphaSinusScript(stageObject);
            }
        }
        foreach (var stageObjects in RoofLightRef.Values) {
            foreach (GameObject stageObject in stageObjects) {
                FindAllMeshRendererAndAddAlphaSinusScript(stageObject);
            }
        }
        foreach (var stageObjects in StadiumRoofRef.Values) {
            foreach (GameObject stageObject in stageObjects) {
                FindAllMeshRendererAndAddAlphaSinusScript(stageObject);
            }
        }
        // Unlike the dictionary loops above, these pitch and scoreboard lines need StadiumSectors
        // assigned.
        FindAllMeshRendererAndAddAlphaSinusScript(StadiumSectors.FieldT0);
        FindAllMeshRendererAndAddAlphaSinusScript(StadiumSectors.FieldT1);
        FindAllMeshRendererAndAddAlphaSinusScript(StadiumSectors.FieldT2);
        FindAllMeshRendererAndAddAlphaSinusScript(StadiumSectors.FieldT3);

        // The scoreboard objects get AlphaSinus only on their root, not on child renderers, so
        // SetBlinking reaches the root component and any the objects already carry.
        StadiumSectors.DisplayT0.AddComponent<AlphaSinus>();
        StadiumSectors.DisplayT1.AddComponent<AlphaSinus>();
        StadiumSectors.DisplayT2.AddComponent<AlphaSinus>();
        StadiumSectors.DisplayT3.AddComponent<AlphaSinus>();
    }

    /// <summary>
    /// Adds the component to the object's own renderer and to every renderer that
    /// GetComponentsInChildren returns. Unity's GetComponentsInChildren also returns components on
    /// the object itself, so a root with a MeshRenderer is visited by both steps.
    /// </summary>
    private void FindAllMeshRendererAndAddAlphaSinusScript(GameObject obj) {
        MeshRenderer rend = obj.GetComponent<MeshRenderer>();
        if (rend != null) {
            rend.gameObject.AddComponent<AlphaSinus>();
        }
        foreach (MeshRenderer rend2 in obj.GetComponentsInChildren<MeshRenderer>()) {
            rend2.gameObject.AddComponent<AlphaSinus>();
        }
    }

    /// <summary>
    /// Replaces the shader on each material of the object's renderer and its children's renderers.
    /// Renderer.materials hands out per-renderer material instances, so the shared material assets
    /// keep their shader.
    /// </summary>
    private void SetAllMaterialsWithStadiumShader(GameObject obj) {
        MeshRenderer rend = obj.GetComponent<MeshRenderer>();
        if (rend != null) {
            foreach (Material mat in rend.materials) {
                mat.shader = stadiumTerrain;
            }
        }
        foreach (MeshRenderer rend2 in obj.GetComponentsInChildren<MeshRenderer>()) {
            foreach (Material mat in rend2.materials) {
                mat.shader = stadiumTerrain;
            }
        }
    }

    /// <summary>
    /// Sets HasToBlink on the AlphaSinus components of the object and its descendants. Objects
    /// without AlphaSinus are left untouched, so blinking only works after AddAlphaSinusScript has
    /// run.
    /// </summary>
    private void SetBlinking(GameObject obj, bool on) {
        AlphaSinus sinus = obj.GetComponent<AlphaSinus>();
        if (sinus != null) {
            sinus.HasToBlink = on;
        }
        foreach (AlphaSinus sinus2 in obj.GetComponentsInChildren<AlphaSinus>()) {
            sinus2.HasToBlink = on;
        }
    }

    /// <summary>
    /// Each Add inserts a new key, so a second call throws on the duplicate key. The order of each
    /// list sets which object stage N maps to (index N - 1).
    /// </summary>
    private void FillBuildingsDictionary() {
        BuildingsRef.Add(Stadium.BuildingID.Busstation, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Busstation].Add(StadiumBuildings.BusStationT0);
        BuildingsRef[Stadium.BuildingID.Busstation].Add(StadiumBuildings.BusStationT1);
        BuildingsRef[Stadium.BuildingID.Busstation].Add(StadiumBuildings.BusStationT2);

        BuildingsRef.Add(Stadium.BuildingID.Hospital, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Hospital].Add(StadiumBuildings.HospitalT0);
        BuildingsRef[Stadium.BuildingID.Hospital].Add(StadiumBuildings.HospitalT1);
        BuildingsRef[Stadium.BuildingID.Hospital].Add(StadiumBuildings.HospitalT2);
        BuildingsRef[Stadium.BuildingID.Hospital].Add(StadiumBuildings.HospitalT3);

        BuildingsRef.Add(Stadium.BuildingID.Fanshop, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Fanshop].Add(StadiumBuildings.FanShopT0);
        BuildingsRef[Stadium.BuildingID.Fanshop].Add(StadiumBuildings.FanShopT1);
        BuildingsRef[Stadium.BuildingID.Fanshop].Add(StadiumBuildings.FanShopT2);

        BuildingsRef.Add(Stadium.BuildingID.Parking, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Parking].Add(StadiumBuildings.ParkingT0);
        BuildingsRef[Stadium.BuildingID.Parking].Add(StadiumBuildings.ParkingT1);
        BuildingsRef[Stadium.BuildingID.Parking].Add(StadiumBuildings.ParkingT2);
        BuildingsRef[Stadium.BuildingID.Parking].Add(StadiumBuildings.ParkingT3);

        BuildingsRef.Add(Stadium.BuildingID.YouthAcademy, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.YouthAcademy].Add(StadiumBuildings.SchoolT0);
        BuildingsRef[Stadium.BuildingID.YouthAcademy].Add(StadiumBuildings.SchoolT1);
        BuildingsRef[Stadium.BuildingID.YouthAcademy].Add(StadiumBuildings.SchoolT2);

        BuildingsRef.Add(Stadium.BuildingID.Street, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Street].Add(StadiumBuildings.StreetsT0);
        BuildingsRef[Stadium.BuildingID.Street].Add(StadiumBuildings.StreetsT1);
        BuildingsRef[Stadium.BuildingID.Street].Add(StadiumBuildings.StreetsT2);
        BuildingsRef[Stadium.BuildingID.Street].Add(StadiumBuildings.StreetsT3);

        BuildingsRef.Add(Stadium.BuildingID.Restaurant, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Restaurant].Add(StadiumBuildings.RestaurantT0);
        BuildingsRef[Stadium.BuildingID.Restaurant].Add(StadiumBuildings.RestaurantT1);
        BuildingsRef[Stadium.BuildingID.Restaurant].Add(StadiumBuildings.RestaurantT2);
        BuildingsRef[Stadium.BuildingID.Restaurant].Add(StadiumBuildings.RestaurantT3);

        BuildingsRef.Add(Stadium.BuildingID.Management, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Management].Add(StadiumBuildings.ManagementT0);
        BuildingsRef[Stadium.BuildingID.Management].Add(StadiumBuildings.ManagementT1);
        BuildingsRef[Stadium.BuildingID.Management].Add(StadiumBuildings.ManagementT2);

        BuildingsRef.Add(Stadium.BuildingID.TrainingFacility, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.TrainingFacility].Add(StadiumBuildings.TrainingT0);
        BuildingsRef[Stadium.BuildingID.TrainingFacility].Add(StadiumBuildings.TrainingT1);
        BuildingsRef[Stadium.BuildingID.TrainingFacility].Add(StadiumBuildings.TrainingT2);
        BuildingsRef[Stadium.BuildingID.TrainingFacility].Add(StadiumBuildings.TrainingT3);

        BuildingsRef.Add(Stadium.BuildingID.Trainstation, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Trainstation].Add(StadiumBuildings.RailstationT0);
        BuildingsRef[Stadium.BuildingID.Trainstation].Add(StadiumBuildings.RailstationT1);
        BuildingsRef[Stadium.BuildingID.Trainstation].Add(StadiumBuildings.RailstationT2);
        BuildingsRef[Stadium.BuildingID.Trainstation].Add(StadiumBuildings.RailstationT3);

        // Only two train objects exist, so a Train stage above 2 points past the list and
        // ShowSetBuildingTier hides both.
        BuildingsRef.Add(Stadium.BuildingID.Train, new List<GameObject>());
        BuildingsRef[Stadium.BuildingID.Train].Add(StadiumBuildings.TrainsT0);
        BuildingsRef[Stadium.BuildingID.Train].Add(StadiumBuildings.TrainsT1);

        Debug.Log("<color=red> StadiumSceneManager: Filled Building Dictionary. Dict Count: " + BuildingsRef.Count + "</color>");
    }

    private void FillMonumentsDictionary() {
        MonumentsRef.Add(Monuments.BankSafe, StadiumBuildings.BankSafe);
        MonumentsRef.Add(Monuments.ChampionsLeagueCup, StadiumBuildings.ChampionsLeagueCup);
        MonumentsRef.Add(Monuments.EuropeanCup, StadiumBuildings.EuropeanCup);
        MonumentsRef.Add(Monuments.EuroSymbol, StadiumBuildings.EuroSymbol);
        MonumentsRef.Add(Monuments.MarbleStadium, StadiumBuildings.MarbleStadium);
        MonumentsRef.Add(Monuments.MasteryCup, StadiumBuildings.MasteryCup);
        MonumentsRef.Add(Monuments.NationalCup, StadiumBuildings.NationalCup);
        MonumentsRef.Add(Monuments.SoccerShoe, StadiumBuildings.SoccerShoe);
        MonumentsRef.Add(Monuments.StadiumEnvironmentPlate, StadiumBuildings.StadiumEnvironmentPlate);
        MonumentsRef.Add(Monuments.StadiumSeatingPlan, StadiumBuildings.StadiumSeatingPlan);
    }

    /// <summary>
    /// Fills sector blocks for all eight sector IDs and four roof keys per sector, but fills pole
    /// and roof lights only for the four corner sectors. SetLightState indexes the light
    /// dictionaries directly, so it works only for those corner IDs.
    /// </summary>
    private void FillStadiumDictionary() {
        StadiumSectorRef.Add(Stadium.SectorID.North, GetSectorPrefabList(StadiumSectors.NorthSector));
        StadiumSectorRef.Add(Stadium.SectorID.South, GetSectorPrefabList(StadiumSectors.SouthSector));
        StadiumSectorRef.Add(Stadium.SectorID.West, GetSectorPrefabList(StadiumSectors.WestSector));
        StadiumSectorRef.Add(Stadium.SectorID.East, GetSectorPrefabList(StadiumSectors.EastSector));
        StadiumSectorRef.Add(Stadium.SectorID.NorthWest, GetSectorPrefabList(StadiumSectors.NorthWestSector));
        StadiumSectorRef.Add(Stadium.SectorID.NorthEast, GetSectorPrefabList(StadiumSectors.NorthEastSector));
        StadiumSectorRef.Add(Stadium.SectorID.SouthWest, GetSectorPrefabList(StadiumSectors.SouthWestSector));
        StadiumSectorRef.Add(Stadium.SectorID.SouthEast, GetSectorPrefabList(StadiumSectors.SouthEastSector));

        // Four block indices per sector, matching the four Block_T objects, so the keys (sector,
        // 0) to (sector, 3) exist.
        FillStadiumRoofRef(Stadium.SectorID.North, StadiumSectors.NorthSector, 4);
        FillStadiumRoofRef(Stadium.SectorID.South, StadiumSectors.SouthSector, 4);
        FillStadiumRoofRef(Stadium.SectorID.West, StadiumSectors.WestSector, 4);
        FillStadiumRoofRef(Stadium.SectorID.East, StadiumSectors.EastSector, 4);
        FillStadiumRoofRef(Stadium.SectorID.NorthWest, StadiumSectors.NorthWestSector, 4);
        FillStadiumRoofRef(Stadium.SectorID.NorthEast, StadiumSectors.NorthEastSector, 4);
        FillStadiumRoofRef(Stadium.SectorID.SouthWest, StadiumSectors.SouthWestSector, 4);
        FillStadiumRoofRef(Stadium.SectorID.SouthEast, StadiumSectors.SouthEastSector, 4);

        FillStandaloneLightRef(Stadium.SectorID.NorthWest, StadiumSectors.NorthWestSector, 4);
        FillStandaloneLightRef(Stadium.SectorID.NorthEast, StadiumSectors.NorthEastSector, 4);
        FillStandaloneLightRef(Stadium.SectorID.SouthWest, StadiumSectors.SouthWestSector, 4);
        FillStandaloneLightRef(Stadium.SectorID.SouthEast, StadiumSectors.SouthEastSector, 4);

        FillRoofLightRef(Stadium.SectorID.NorthWest, StadiumSectors.NorthWestSector, 4);
        FillRoofLightRef(Stadium.SectorID.NorthEast, StadiumSectors.NorthEastSector, 4);
        FillRoofLightRef(Stadium.SectorID.SouthWest, StadiumSectors.SouthWestSector, 4);
        FillRoofLightRef(Stadium.SectorID.SouthEast, StadiumSectors.SouthEastSector, 4);

        Debug.Log("Filled StadiumSectorRef Dict. ");
    }

    /// <summary>
    /// Both overloads return the four blocks in stage order; C# picks the overload from the
    /// declared type of each sector field passed in.
    /// </summary>
    private List<GameObject> GetSectorPrefabList(StadiumSectorPrefabReferences reference) {
        return new List<GameObject> { reference.Block_T0, reference.Block_T1, reference.Block_T2, reference.Block_T3 };
    }
    private List<GameObject> GetSectorPrefabList(StadiumSectorCornerPrefabReferences reference) {
        return new List<GameObject> { reference.Block_T0, reference.Block_T1, reference.Block_T2, reference.Block_T3 };
    }

    /// <summary>
    /// blockTier selects the roof set built for that sector block, and the list holds roof stages
    /// T0 to T3. A blockTier outside 0 to 3 yields an empty list.
    /// </summary>
    private List<GameObject> GetSectorTierRoofPrefabList(StadiumSectorPrefabReferences reference, int blockTier) {
        switch (blockTier) {
            case 0: return new List<GameObject> { reference.B0_Roof_T0, reference.B0_Roof_T1, reference.B0_Roof_T2, reference.B0_Roof_T3 };
            case 1: return new List<GameObject> { reference.B1_Roof_T0, reference.B1_Roof_T1, reference.B1_Roof_T2, reference.B1_Roof_T3 };
            case 2: return new List<GameObject> { reference.B2_Roof_T0, reference.B2_Roof_T1, reference.B2_Roof_T2, reference.B2_Roof_T3 };
            case 3: return new List<GameObject> { reference.B3_Roof_T0, reference.B3_Roof_T1, reference.B3_Roof_T2, reference.B3_Roof_T3 };
        }
        return new List<GameObject>();
    }
    private List<GameObject> GetSectorTierRoofPrefabList(StadiumSectorCornerPrefabReferences reference, int blockTier) {
        switch (blockTier) {
            case 0: return new List<GameObject> { reference.B0_Roof_T0, reference.B0_Roof_T1, reference.B0_Roof_T2, reference.B0_Roof_T3 };
            case 1: return new List<GameObject> { reference.B1_Roof_T0, reference.B1_Roof_T1, reference.B1_Roof_T2, reference.B1_Roof_T3 };
            case 2: return new List<GameObject> { reference.B2_Roof_T0, reference.B2_Roof_T1, reference.B2_Roof_T2, reference.B2_Roof_T3 };
            case 3: return new List<GameObject> { reference.B3_Roof_T0, reference.B3_Roof_T1, reference.B3_Roof_T2, reference.B3_Roof_T3 };
        }
        return new List<GameObject>();
    }

    private void FillStadiumRoofRef(Stadium.SectorID slot, StadiumSectorPrefabReferences reference, int tierCount) {
        for (int i = 0; i < tierCount; i++) {
            StadiumRoofRef.Add(new KeyValuePair<Stadium.SectorID, int>(slot, i), GetSectorTierRoofPrefabList(reference, i));
        }
    }
    private void FillStadiumRoofRef(Stadium.SectorID slot, StadiumSectorCornerPrefabReferences reference, int tierCount) {
        for (int i = 0; i < tierCount; i++) {
            StadiumRoofRef.Add(new KeyValuePair<Stadium.SectorID, int>(slot, i), GetSectorTierRoofPrefabList(reference, i));
        }
    }

    /// <summary>
    /// Pole-mounted light stages T0 to T3 for one block of a corner sector; a block outside 0 to 3
    /// yields an empty list.
    /// </summary>
    private List<GameObject> GetSectorStandaloneLightPrefabList(StadiumSectorCornerPrefabReferences reference, int blockTier) {
        switch (blockTier) {
            case 0: return new List<GameObject> { reference.B0_LightT0_Pole, reference.B0_LightT1_Pole, reference.B0_LightT2_Pole, reference.B0_LightT3_Pole };
            case 1: return new List<GameObject> { reference.B1_LightT0_Pole, reference.B1_LightT1_Pole, reference.B1_LightT2_Pole, reference.B1_LightT3_Pole };
            case 2: return new List<GameObject> { reference.B2_LightT0_Pole, reference.B2_LightT1_Pole, reference.B2_LightT2_Pole, reference.B2_LightT3_Pole };
            case 3: return new List<GameObject> { reference.B3_LightT0_Pole, reference.B3_LightT1_Pole, reference.B3_LightT2_Pole, reference.B3_LightT3_Pole };
        }
        return new List<GameObject>();
    }

    private void FillStandaloneLightRef(Stadium.SectorID slot, StadiumSectorCornerPrefabReferences reference, int tierCount) {
        for (int i = 0; i < tierCount; i++) {
            StandaloneLightRef.Add(new KeyValuePair<Stadium.SectorID, int>(slot, i), GetSectorStandaloneLightPrefabList(reference, i));
        }
    }

    /// <summary>
    /// Block 0 lists only the four lights for roof stage T0. Blocks 1 to 3 add four more for roof
    /// stages T1 to T3 at indices 4 to 7, which SetLightDisplay reaches by adding 4 to the light
    /// tier.
    /// </summary>
    private List<GameObject> GetSectorRoofLightPrefabList(StadiumSectorCornerPrefabReferences reference, int blockTier) {
        switch (blockTier) {
            case 0: return new List<GameObject> { reference.B0_RoofT0_LightT0, reference.B0_RoofT0_LightT1, reference.B0_RoofT0_LightT2, reference.B0_RoofT0_LightT3 };
            case 1: return new List<GameObject> { reference.B1_RoofT0_LightT0, reference.B1_RoofT0_LightT1, reference.B1_RoofT0_LightT2, reference.B1_RoofT0_LightT3,
                reference.B1_RoofT123_LightT0, reference.B1_RoofT123_LightT1, reference.B1_RoofT123_LightT2, reference.B1_RoofT123_LightT3 };
            case 2: return new List<GameObject> { reference.B2_RoofT0_LightT0, reference.B2_RoofT0_LightT1, reference.B2_RoofT0_LightT2, reference.B2_RoofT0_LightT3,
                reference.B2_RoofT123_LightT0, reference.B2_RoofT123_LightT1, reference.B2_RoofT123_LightT2, reference.B2_RoofT123_LightT3 };
            case 3: return new List<GameObject> { reference.B3_RoofT0_LightT0, reference.B3_RoofT0_LightT1, reference.B3_RoofT0_LightT2, reference.B3_RoofT0_LightT3,
                reference.B3_RoofT123_LightT0, reference.B3_RoofT123_LightT1, reference.B3_RoofT123_LightT2, reference.B3_RoofT123_LightT3 };
        }
        return new List<GameObject>();
    }

    private void FillRoofLightRef(Stadium.SectorID slot, StadiumSectorCornerPrefabReferences reference, int tierCount) {
        for (int i = 0; i < tierCount; i++) {
            RoofLightRef.Add(new KeyValuePair<Stadium.SectorID, int>(slot, i), GetSectorRoofLightPrefabList(reference, i));
        }
    }

    private void Update() {
    }

    /// <summary>
    /// For each building ID from 0 up to BuildingCount - 1 that the stadium contains, shows one
    /// stage object: the scheduled target stage while upgrading, otherwise the built stage.
    /// Example: a hospital at stage 2 with an upgrade scheduled to stage 3 shows index 2
    /// (HospitalT2), which blinks when userStadium marks it as upgrading.
    /// </summary>
    public void ShowSetBuildings(Stadium env) {
        Debug.Log("in ShowSetBuildings");
        for (int i = 0; i < Stadium.BuildingCount; i++) {
            if (env.Buildings.ContainsKey((Stadium.BuildingID)i)) {
                Building t;
                t = env.Buildings[(Stadium.BuildingID)i];
                Debug.Log("in ShowSetBuildings and found my Type.");
                if (t != null) {
                    Debug.Log("ShowSetBuildings and Type is not null.");

                    // Stage 0 gives index -1, which matches no object, so every stage of that
                    // building is hidden.
                    int currentStageIndex = 0;
                    if (t.IsUpgrading) {
                        currentStageIndex = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(t.BuildingID) - 1;
                    } else {
                        currentStageIndex = t.CurrentStage - 1;
                    }
                    ShowSetBuildingTier((Stadium.BuildingID) i, currentStageIndex);
                }
            }
        }
    }

    /// <summary>
    /// Street's stage objects are offset by one against the other buildings. A Street preview tier
    /// of 1 becomes index 1 (StreetsT1), while a hospital preview tier of 1 shows index 0
    /// (HospitalT0). ShowSetBuildings applies no such offset.
    /// </summary>
    public void PreviewBuilding(Stadium.BuildingID type, int previewTier) {
        // Prewview Tier Index parameter is 1-4. -> -1 to get SameTier-Index for Array
        if (type == Stadium.BuildingID.Street) {
            previewTier = previewTier + 1;
        }
        ShowSetBuildingTier(type, previewTier - 1, true);
    }

    /// <summary>
    /// Activates only the object at displayTierIndex and hides the rest, clearing their blinking.
    /// The shown object blinks when userStadium marks the building as upgrading, or, in preview,
    /// when the previewed stage (index + 1) is above the built stage. Example: preview index 2 for
    /// a building at stage 2 gives 2 &lt; 3, so it blinks.
    /// </summary>
    private void ShowSetBuildingTier(Stadium.BuildingID type, int displayTierIndex, bool preview = false) {
        if (!BuildingsRef.ContainsKey(type)) {
            return;
        }
        Debug.Log("in private ShowSetBuildingTier. " + type + " | Tier: " + displayTierIndex);
        for (int i = 0; i < BuildingsRef[type].Count; i++) {
            if (i == displayTierIndex) {
                BuildingsRef[type][i].SetActive(true);
                if (userStadium.Buildings[type].IsUpgrading == true || (preview && userStadium.Buildings[type].CurrentStage < displayTierIndex + 1)) {
                    SetBlinking(BuildingsRef[type][i], true);
                } else {
                    SetBlinking(BuildingsRef[type][i], false);
                }
            } else {
                BuildingsRef[type][i].SetActive(false);
                SetBlinking(BuildingsRef[type][i], false);
            }
        }
    }

    /// <summary>
    /// Dictionary indexer: fails when MonumentsRef was never filled or lacks the key.
    /// </summary>
    public void ShowMonument(Monuments monument, bool status) {
        MonumentsRef[monument].SetActive(status);
    }

    /// <summary>
    /// Walks sector IDs from 0 to SectorCount - 1, skipping None, and assumes stadium.Sectors holds
    /// every other ID. After the sectors, the pitch and scoreboard are redrawn from userStadium and
    /// the upgrader, and the guard wall from the argument.
    /// </summary>
    public void ShowSetStadium(Stadium stadium) {
        for (int j = 0, sCount = Stadium.SectorCount; j < sCount; j++) {
            if (j == (int)Stadium.SectorID.None) {
                continue;
            }
            SetSectorDisplay(stadium.Sectors[(Stadium.SectorID)j], (Stadium.SectorID)j);
            SetRoofDisplay(stadium.Sectors[(Stadium.SectorID)j].CurrentStage, (Stadium.SectorID) j, stadium.Sectors[(Stadium.SectorID) j].Roofs);
            // Only corner sectors carry floodlight objects, so lights are set only for them.
            switch (j) {
                case (int)Stadium.SectorID.NorthWest:
                case (int)Stadium.SectorID.NorthEast:
                case (int)Stadium.SectorID.SouthWest:
                case (int)Stadium.SectorID.SouthEast:
                    SetLightDisplay((Stadium.SectorID) j, stadium);
                    break;
            }
        }
        SetFieldDisplay(0);
        SetScoreboardDisplay(0);
        GuardWallDisplayer.UpdateGuardWallDisplay(stadium);
    }

    /// <summary>
    /// Redraws the stands from userStadium, then previews each sector's roof at customRoofStage on
    /// the block chosen by customSectorStages, and the corner lights at customFloodLightStage. A
    /// floodlight stage of 0 falls back to the scheduled or built light stage.
    /// </summary>
    public void PreviewFloodlights(int customFloodLightStage, Dictionary<Stadium.SectorID, int> customSectorStages, int customRoofStage) {
        for (int j = 0, sCount = Stadium.SectorCount; j < sCount; j++) {
            if (j == (int)Stadium.SectorID.None) {
                continue;
            }
            SetSectorDisplay(userStadium.Sectors[(Stadium.SectorID)j], (Stadium.SectorID)j);
            // This indexer throws unless customSectorStages holds every sector ID except None (the field).
            PreviewRoofDisplay(customSectorStages[(Stadium.SectorID)j], (Stadium.SectorID)j, customRoofStage);
            switch (j) {
                case (int)Stadium.SectorID.NorthWest:
                case (int)Stadium.SectorID.NorthEast:
                case (int)Stadium.SectorID.SouthWest:
                case (int)Stadium.SectorID.SouthEast:
                    SetLightDisplay((Stadium.SectorID)j, userStadium, customFloodLightStage);
                    break;
            }
        }
    }

    /// <summary>
    /// Logs, then forwards to SetSectorPreviewDisplay, with previewTier counted from 1.
    /// </summary>
    public void PreviewSector(Sector sector, Stadium.SectorID type, int previewTier) {
        Debug.Log("Previewing type: " + type + " | tier: " + previewTier);
        SetSectorPreviewDisplay(sector, type, previewTier);
    }

    /// <summary>
    /// Chooses the pitch stage in priority order: a positive customStage, then a scheduled upgrade
    /// target, then the built stage; only the first two blink. Stages 0 and 1 both show FieldT0,
    /// stage N from 2 to 4 shows FieldT(N-1), and any other value leaves all four hidden. Example:
    /// with no custom stage and a scheduled target of 3, FieldT2 shows, blinking.
    /// </summary>
    public void SetFieldDisplay(int customStage = 0) {
        int displayTier = 0;
        bool preview = false;
        if (customStage > 0) {
            displayTier = customStage;
            preview = true;
        } else if (stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(Stadium.InteriorID.PitchSurfaces) > 0) {
            displayTier = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(Stadium.InteriorID.PitchSurfaces);
            preview = true;
        } else {
            displayTier = userStadium.Interior[Stadium.InteriorID.PitchSurfaces].CurrentStage;
        }

        // All four are hidden first, so the switch only has to activate one.
        StadiumSectors.FieldT0.SetActive(false);
        StadiumSectors.FieldT1.SetActive(false);
        StadiumSectors.FieldT2.SetActive(false);
        StadiumSectors.FieldT3.SetActive(false);

        switch (displayTier) {
            case 1:
            case 0:
                StadiumSectors.FieldT0.SetActive(true);
                SetBlinking(StadiumSectors.FieldT0, preview);
                break;
            case 2:
                StadiumSectors.FieldT1.SetActive(true);
                SetBlinking(StadiumSectors.FieldT1, preview);
                break;
            case 3:
                StadiumSectors.FieldT2.SetActive(true);
                SetBlinking(StadiumSectors.FieldT2, preview);
                break;
            case 4:
                StadiumSectors.FieldT3.SetActive(true);
                SetBlinking(StadiumSectors.FieldT3, preview);
                break;
        }
    }

    /// <summary>
    /// Same priority rules as SetFieldDisplay, but stage 0 has no case here, so a scoreboard at
    /// stage 0 shows no object. Example: built stage 4 with nothing scheduled shows DisplayT3
    /// without blinking.
    /// </summary>
    public void SetScoreboardDisplay(int customStage = 0) {
        int displayTier = 0;
        bool preview = false;
        if (customStage > 0) {
            displayTier = customStage;
            preview = true;
        } else if (stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(Stadium.InteriorID.Scoreboards) > 0) {
            displayTier = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(Stadium.InteriorID.Scoreboards);
            preview = true;
        } else {
            displayTier = userStadium.Interior[Stadium.InteriorID.Scoreboards].CurrentStage;
        }

        StadiumSectors.DisplayT0.SetActive(false);
        StadiumSectors.DisplayT1.SetActive(false);
        StadiumSectors.DisplayT2.SetActive(false);
        StadiumSectors.DisplayT3.SetActive(false);

        switch (displayTier) {
            case 1:
                StadiumSectors.DisplayT0.SetActive(true);
                SetBlinking(StadiumSectors.DisplayT0, preview);
                break;
            case 2:
                StadiumSectors.DisplayT1.SetActive(true);
                SetBlinking(StadiumSectors.DisplayT1, preview);
                break;
            case 3:
                StadiumSectors.DisplayT2.SetActive(true);
                SetBlinking(StadiumSectors.DisplayT2, preview);
                break;
            case 4:
                StadiumSectors.DisplayT3.SetActive(true);
                SetBlinking(StadiumSectors.DisplayT3, preview);
                break;
        }
    }

    /// <summary>
    /// Shows the one block that matches the sector's stage and hides the other three. When the
    /// sector ID has no blocks registered, for example None or when FillStadiumDictionary was
    /// skipped, it returns without changes.
    /// </summary>
    private void SetSectorDisplay(Sector sector, Stadium.SectorID type) {
        Debug.Log("StadiumSectorRef Count: " + StadiumSectorRef.Count);
        if (!StadiumSectorRef.ContainsKey(type)) {
            return;
        }

        // The stage that a queued upgrade of the sector itself reaches, or 0.
        int targetStage = sector.IsUpgrading == true ? stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(type, Stadium.SectorComponentID.Sector) : 0;
        for (int i = 0; i < StadiumSectorRef[type].Count; i++) {
            if (type != Stadium.SectorID.None) {
                Debug.Log("i : " + i + "   sector.CurrentStage: " + sector.CurrentStage);
                // During an upgrade of the sector stage only the target block is active and blinks.
                // Otherwise the built block is shown, blinking while another part is upgrading.
                if (i == (targetStage > 0 ? targetStage : sector.CurrentStage) - 1) {
                    StadiumSectorRef[type][i].SetActive(true);

                    if (sector.IsUpgrading == true) {
                        SetBlinking(StadiumSectorRef[type][i], true);
                    } else {
                        SetBlinking(StadiumSectorRef[type][i], false);
                    }
                } else {
                    StadiumSectorRef[type][i].SetActive(false);
                    SetBlinking(StadiumSectorRef[type][i], false);
                }
            }
        }
    }

    /// <summary>
    /// Unlike SetSectorDisplay there is no ContainsKey guard, so an unregistered sector ID throws
    /// on the lookup. previewTier counts from 1: tier 3 activates index 2, which blinks when
    /// userStadium's sector is built below stage 3.
    /// </summary>
    private void SetSectorPreviewDisplay(Sector sector, Stadium.SectorID type, int previewTier) {
        for (int i = 0; i < StadiumSectorRef[type].Count; i++) {
            if (type != Stadium.SectorID.None) {
                if (i == previewTier - 1) {
                    StadiumSectorRef[type][i].SetActive(true);
                    if (userStadium.Sectors[type].CurrentStage < previewTier) {
                        SetBlinking(StadiumSectorRef[type][i], true);
                    }
                } else {
                    SetBlinking(StadiumSectorRef[type][i], false);
                    StadiumSectorRef[type][i].SetActive(false);
                }
            }
        }
    }

    public void ToggleRoofDisplay(bool status) {
        KeyValuePair<Stadium.SectorID, int> key = new KeyValuePair<Stadium.SectorID, int>();
        List<GameObject> lgo;
        // Keys are probed with TryGetValue because the field (sector None) has no roof keys. This
        // switches every roof tier on or off at once, ignoring stages.
        for (int j = 0, sCount = Stadium.SectorCount; j < sCount; j++) {
            if (j == (int)Stadium.SectorID.None) {
                continue;
            }
            for (int i = 0; i < 4; i++) {
                key = new KeyValuePair<Stadium.SectorID, int>((Stadium.SectorID)j, i);
                if (StadiumRoofRef.TryGetValue(key, out lgo)) {
                    foreach (GameObject go in lgo) {
                        go.SetActive(status);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the roof list for the block that the sector stage selects, shows the roof at
    /// roof.CurrentStage - 1 and hides the rest. A sector at stage 0 gives the missing key -1, so
    /// the roofs stay as they were; a roof at stage 0 hides every roof of that block. Example:
    /// sector stage 3 with roof stage 2 uses key (sector, 2) and shows index 1 (B2_Roof_T1).
    /// </summary>
    private void SetRoofDisplay(int sectorStage, Stadium.SectorID sectorType, Roofs roof) {
        KeyValuePair<Stadium.SectorID, int> key = new KeyValuePair<Stadium.SectorID, int>(sectorType, sectorStage - 1);
        if (!StadiumRoofRef.ContainsKey(key)) {
            return;
        }

        for (var i = 0; i < StadiumRoofRef[key].Count; i++) {
            if (roof.CurrentStage > 0 && roof.CurrentStage - 1 == i) {
                StadiumRoofRef[key][i].SetActive(true);
                // The shown roof blinks only when the roof is upgrading and the scheduled roof
                // target equals the displayed stage.
                if (roof.IsUpgrading == true && i == stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(sectorType, Stadium.SectorComponentID.Roofs) - 1) {
                    SetBlinking(StadiumRoofRef[key][i], true);
                }
            } else {
                StadiumRoofRef[key][i].SetActive(false);
                SetBlinking(StadiumRoofRef[key][i], false);
            }
        }
    }

    /// <summary>
    /// Uses the same block selection as SetRoofDisplay but shows roof stage previewRoofStage,
    /// blinking. A previewRoofStage of 0, or one above the list length, shows no roof.
    /// </summary>
    public void PreviewRoofDisplay(int sectorStage, Stadium.SectorID sectorType, int previewRoofStage) {
        Debug.Log("Previewing Roof Display");
        KeyValuePair<Stadium.SectorID, int> key = new KeyValuePair<Stadium.SectorID, int>(sectorType, sectorStage - 1);
        if (!StadiumRoofRef.ContainsKey(key)) {
            return;
        }

        for (var i = 0; i < StadiumRoofRef[key].Count; i++) {
            if (i == previewRoofStage - 1) {
                StadiumRoofRef[key][i].SetActive(true);
                SetBlinking(StadiumRoofRef[key][i], true);
            } else {
                StadiumRoofRef[key][i].SetActive(false);
                SetBlinking(StadiumRoofRef[key][i], false);
            }
        }
    }

    /// <summary>
    /// Chooses the light stage: a positive customStage, else a scheduled floodlight target above
    /// the built stage, else the built stage; the first two blink. Without a roof, the pole lights
    /// show and the roof lights are hidden, since tier -1 matches no index; with a roof it is the
    /// reverse.
    /// </summary>
    private void SetLightDisplay(Stadium.SectorID slot, Stadium stadion, int customStage = 0) {
        int lightTier = stadion.Interior[Stadium.InteriorID.Floodlights].CurrentStage;
        bool preview = false;
        if (customStage > 0) {
            lightTier = customStage;
            preview = true;
        } else if (stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(Stadium.InteriorID.Floodlights) > lightTier) {
            lightTier = stadiumMgr.stadiumUpgrader.GetScheduledUpgradeTargetStage(Stadium.InteriorID.Floodlights);
            preview = true;
        }

        if (!stadion.Sectors.ContainsKey(slot)) {
            return;
        }

        if (stadion.Sectors[slot].Roofs.CurrentStage == 0) {
            SetLightState(StandaloneLightRef, slot, stadion, lightTier, preview);
            SetLightState(RoofLightRef, slot, stadion, -1, preview);
        } else {
            // A roof stage above 1 on a built sector selects the RoofT123 entries, which sit four
            // places later in the roof-light lists. Example: floodlight stage 2, roof stage 3 and
            // sector stage 2 give tier 6, which is index 5 in block 1, B1_RoofT123_LightT1.
            if (lightTier > 0 && stadion.Sectors[slot].Roofs.CurrentStage > 1 && stadion.Sectors[slot].CurrentStage > 0) {
                lightTier = lightTier + 4;
            }
            SetLightState(RoofLightRef, slot, stadion, lightTier, preview);
            SetLightState(StandaloneLightRef, slot, stadion, -1, preview);
        }
    }

    /// <summary>
    /// Across the slot's four block lists, activates only the light at index lightTier - 1 in the
    /// block that matches the sector stage, and hides every other entry. All four keys (slot, 0) to
    /// (slot, 3) must exist, which holds only for corner sectors. Hidden lights keep their blink
    /// state.
    /// </summary>
    private void SetLightState(Dictionary<KeyValuePair<Stadium.SectorID, int>, List<GameObject>> lights, Stadium.SectorID slot,
                               Stadium stadion, int lightTier, bool preview) {
        // Sector stage 0 gives -1, which matches no block, so every light of the slot is switched
        // off.
        int sectorTier = stadion.Sectors[slot].CurrentStage - 1;
        List<GameObject> lightGOList = new List<GameObject>();
        for (int i = 0; i < 4; i++) {
            lightGOList = lights[new KeyValuePair<Stadium.SectorID, int>(slot, i)];
            for (int j = 0; j < lightGOList.Count; j++) {
                // Light lists are keyed by sector stage minus one as the block index, like
                // sectors and roofs elsewhere. A sector at stage 2 lights block index 1.
                if (i == sectorTier && j == lightTier - 1) {
                    lightGOList[j].SetActive(true);
                    SetBlinking(lightGOList[j], preview);
                }
                else {
                    lightGOList[j].SetActive(false);
                }
            }
        }
    }
}
