/*
 * Holds one club's stadium as keyed collections of upgradable parts: interiors, surrounding
 * buildings, and sectors, where each sector carries seats per stage, a roof and security. The
 * constructor seeds each enum value except None (and Train for buildings) with a stage-0 part.
 * Load can then take the collections from GameManager.Instance.Data and top up missing entries the
 * same way. Upgrade methods write new stages into these parts, and Decay runs the buildings' and
 * sectors' own decay. The counting methods sum stages or ask GameDesignData for seat capacities
 * and per-stage configs. Save writes only the four identity columns, not the parts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

namespace StadiumSpace
{

    public class Stadium : ISaveGame
    {
        /// <summary>
        /// Read from and written to the Size column; no other method here uses it.
        /// </summary>
        public int Size;

        public string Name;

        /// <summary>
        /// Read from the ClubID column, and compared with the current user's club in Save.
        /// </summary>
        public int ClubID;

        /// <summary>
        /// Set from the IsUserStadium column on Load. Only a user stadium takes its part
        /// collections from GameManager.Instance.Data.
        /// </summary>
        public bool IsUserStadium;

        /// <summary>
        /// Keyed by interior type. Holds a stage-0 Interior for every type except None, so the
        /// getters below, such as Interior[InteriorID.Scoreboards], find their key.
        /// </summary>
        public Dictionary<InteriorID, Interior> Interior = new Dictionary<InteriorID, Interior>();
        /// <summary>
        /// Hashed through BuildingsComparer. Holds every building type except None and Train, so
        /// Buildings[BuildingID.Train] throws KeyNotFoundException.
        /// </summary>
        public Dictionary<BuildingID, Building> Buildings = new Dictionary<BuildingID, Building>(new BuildingsComparer());
        public Dictionary<SectorID, Sector> Sectors = new Dictionary<SectorID, Sector>();

        /// <summary>
        /// The outer key is the sector and the inner key is a stage index from 0 to MaxStage-1.
        /// Each inner dictionary added here is the sector's own SeatsPerStage object, so a write
        /// through either one is seen by both.
        /// </summary>
        public Dictionary<SectorID, Dictionary<int, Seats>> Seats = new Dictionary<SectorID, Dictionary<int, Seats>>();
        /// <summary>
        /// Holds the same Roofs objects that the sectors hold in their Roofs field; they are added
        /// alongside them in FillSector and FillOnLoad.
        /// </summary>
        public Dictionary<SectorID, Roofs> Roofs = new Dictionary<SectorID, Roofs>();
        /// <summary>
        /// Stays empty until SaveSecurity adds each sector's Security object. Load tests the count
        /// of GameManager.Instance.Data.Security, not this dictionary.
        /// </summary>
        public Dictionary<SectorID, Security> Security = new Dictionary<SectorID, Security>();

        /// <summary>
        /// VIP seats are kept apart from the sectors and only added on top in GetTotalSeatCapacity.
        /// </summary>
        private int SeatsVIP;

        /// <summary>
        /// Set to true only when Load takes the user-stadium branch and runs FillOnLoad.
        /// </summary>
        public bool hasBeenLoaded;

        /// <summary>
        /// Counts of enum members. The fill loops cast each index from 0 to Count-1 back to the
        /// enum, which works because each enum below numbers its members one after another from 0.
        /// </summary>
        public static int BuildingCount = Enum.GetValues(typeof(BuildingID)).Length;
        public static int InteriorCount = Enum.GetValues(typeof(InteriorID)).Length;
        public static int SectorCount = Enum.GetValues(typeof(SectorID)).Length;
        public static int SectorComponentCount = Enum.GetValues(typeof(SectorComponentID)).Length;

        /// <summary>
        /// Every stadium is seeded with stage-0 parts before any Load, so Load starts from these
        /// defaults.
        /// </summary>
        public Stadium()
        {
            InitializeStadium();
        }

        /// <summary>
        /// Each fill skips types already present in its dictionary, so parts that are already built
        /// keep their stages.
        /// </summary>
        public void InitializeStadium()
        {
            FillInterior();
            FillBuildings();
            FillSector();
        }

        /// <summary>
        /// Adds a stage-0 Interior for each InteriorID except None that is not present yet.
        /// </summary>
        private void FillInterior()
        {
            for (int i = 0; i < InteriorCount; i++)
            {
                if (i != (int)InteriorID.None)
                {
                    if (!Interior.ContainsKey((InteriorID)i))
                    {
                        Interior.Add((InteriorID)i, new Interior(0, (InteriorID)i));
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the user stadium is loaded. Interior, Buildings and Sectors are taken from
        /// GameManager.Instance.Data and then topped up the same way the constructor fills them.
        /// Seats and Roofs are cleared first and refilled only for sectors created here, so after a
        /// load they list just those sectors.
        /// </summary>
        private void FillOnLoad()
        {
            Seats.Clear();
            Roofs.Clear();

            Interior = GameManager.Instance.Data.Interior;
            for (int i = 0; i < InteriorCount; i++)
            {
                if (i != (int)InteriorID.None)
                {
                    if (!Interior.ContainsKey((InteriorID)i))
                    {
                        Interior.Add((InteriorID)i, new Interior(0, (InteriorID)i));
                    }
                }
            }

            Buildings = GameManager.Instance.Data.Buildings;
            for (int i = 0; i < BuildingCount; i++)
            {
                // None and Train never get an entry, matching FillBuildings.
                switch ((BuildingID)i)
                {
                    case BuildingID.None:
                        continue;
                    case BuildingID.Train:
                        continue;
                }

                if (!Buildings.ContainsKey((BuildingID)i))
                {
                    Buildings.Add((BuildingID)i, new Building(0, (BuildingID)i));
                }
            }

            Sectors = GameManager.Instance.Data.Sectors;            
            for (int i = 0; i < SectorCount; i++)
            {
                if (i != (int)SectorID.None)
                {
                    if (!Sectors.ContainsKey((SectorID)i))
                    {
                        // A new sector gets one Seats per stage index, plus a Roofs and a
                        // Security, all at stage 0. Only Seats and Roofs are also added to the
                        // stadium-level dictionaries; Security waits for SaveSecurity.
                        var sector = new Sector(0, (SectorID)i);

                        for (int ii = 0; ii < sector.MaxStage; ii++)
                        {
                            sector.SeatsPerStage.Add(ii, new Seats(0, (SectorID)i));
                        }

                        Seats.Add((SectorID)i, sector.SeatsPerStage);

                        sector.Roofs = new Roofs(0, (SectorID)i);
                        Roofs.Add((SectorID)i, sector.Roofs);

                        sector.Security = new Security(0, (SectorID)i);

                        Sectors.Add((SectorID)i, sector);
                    }
                }
            }
        }

        /// <summary>
        /// Same skip rule as FillOnLoad: None and Train are left out, and every other building
        /// starts at stage 0.
        /// </summary>
        private void FillBuildings()
        {
            for (int i = 0; i < BuildingCount; i++)
            {
                BuildingID type = ((BuildingID)i);
                switch (type)
                {
                    case BuildingID.None:
                        continue;
                    case BuildingID.Train:
                        continue;
                }

                if (!Buildings.ContainsKey(type))
                {
                    Buildings.Add((BuildingID)i, new Building(0, type));
                }
            }
        }

        /// <summary>
        /// For each sector except None that is not present yet, builds stage-0 seats for each stage
        /// index, plus a roof and security. For example, if MaxStage is 3, SeatsPerStage gets the
        /// keys 0, 1 and 2.
        /// </summary>
        private void FillSector()
        {
            for (int i = 0; i < SectorCount; i++)
            {
                if (i != (int)SectorID.None)
                {
                    if (!Sectors.ContainsKey((SectorID)i))
                    {
                        var sector = new Sector(0, (SectorID)i);

                        for (int ii = 0; ii < sector.MaxStage; ii++)
                        {
                            sector.SeatsPerStage.Add(ii, new Seats(0, (SectorID)i));
                        }

                        Seats.Add((SectorID)i, sector.SeatsPerStage);

                        sector.Roofs = new Roofs(0, (SectorID)i);
                        Roofs.Add((SectorID)i, sector.Roofs);

                        sector.Security = new Security(0, (SectorID)i);

                        Sectors.Add((SectorID)i, sector);
                    }
                }
            }
        }

        /// <summary>
        /// Save Security when it is initialized
        /// </summary>
        public void SaveSecurity()
        {
            // Adds only sectors that are not listed yet, so repeated calls keep the first Security
            // object recorded for each sector.
            foreach (KeyValuePair<SectorID, Sector> sectorid in Sectors)
            {
                if (!Security.ContainsKey(sectorid.Key))
                {
                    Security.Add(sectorid.Key, sectorid.Value.Security);
                }
            }
        }

        /// <summary>
        /// The VIP count is set from outside and is not derived from any sector.
        /// </summary>
        public int GetNumberOfVIPSeats()
        {
            return SeatsVIP;
        }
        public void SetNumberOfVIPSeats(int newVIPSeatCount)
        {
            SeatsVIP = newVIPSeatCount;
        }

        /// <summary>
        /// Decay is reset, then the stage jumps straight to upgrade.UpgradeStage, which is taken as
        /// given rather than stepped up by one. Throws KeyNotFoundException for None or Train.
        /// </summary>
        public void UpgradeBuilding(BuildingID type, StadiumUpgrade upgrade)
        {
            Buildings[type].ResetDecay();
            Buildings[type].CurrentStage = upgrade.UpgradeStage;
        }

        /// <summary>
        /// Same steps as UpgradeBuilding but for interiors, plus a log line with the new stage.
        /// </summary>
        public void UpgradeInterior(InteriorID type, StadiumUpgrade upgrade)
        {
            Interior interior = Interior[type];
            interior.ResetDecay();
            interior.CurrentStage = upgrade.UpgradeStage;
            Debug.Log("Upgraded Interior type: " + type.ToString() + " new Stage: " + interior.CurrentStage.ToString());
        }

        /// <summary>
        /// Item1 picks the sector and Item2 picks which part of it to change. None falls to the
        /// default branch and returns with no change. Only the Sector case resets decay.
        /// </summary>
        public void UpgradeSector(Tuple<SectorID, SectorComponentID> type, StadiumUpgrade upgrade)
        {
            Sector sector = Sectors[type.Item1];
            switch (type.Item2)
            {
                default: return;

                case SectorComponentID.Sector:            
                    {
                        sector.ResetDecay();
                        sector.CurrentStage = upgrade.UpgradeStage;
                        break;
                    }
                case SectorComponentID.Seats:
                    {
                        // For Seats, the upgrade must be a SeatUpgrade; otherwise the as cast
                        // yields null and the next line throws. TargetSectorStage picks the
                        // SeatsPerStage entry, so it must be an index below MaxStage. That entry
                        // receives the seat count and the stage.
                        SeatUpgrade seatUpgrade = upgrade as SeatUpgrade;
                        sector.SeatsPerStage[seatUpgrade.TargetSectorStage].ConstructedSeats = seatUpgrade.UpgradeSeatAmount;
                        sector.SeatsPerStage[seatUpgrade.TargetSectorStage].CurrentStage = upgrade.UpgradeStage;
                        break;
                    }
                case SectorComponentID.Roofs:
                    {
                        sector.Roofs.CurrentStage = upgrade.UpgradeStage;
                        break;
                    }
                case SectorComponentID.Security:
                    {
                        sector.Security.CurrentStage = upgrade.UpgradeStage;
                        break;
                    }
            }

        }

        #region Costs

        /// <summary>
        /// Returns the currently worth of the stadium.
        /// </summary>
        public decimal GetWorth()
        {
            return StadiumCostCalculator.GetTotalWorth(this);
        }

        /// <summary>
        /// Looks up the build cost of a sector's current seat stage in the table for its shape:
        /// stands for North and South, inner curves for East and West, outer curves for the four
        /// diagonals. Stage 0 costs 0, and stage 3 in North reads StandBuildCost[2]. None matches
        /// no case and returns 0.
        /// </summary>
        private decimal GetSeatBuildCost(SectorID type, int currentStage)
        {
            decimal cost = 0;
            switch (type)
            {
                case SectorID.North:
                case SectorID.South:
                    cost += (currentStage - 1) >= 0 ? GameDesignData.Stadium.SeatCapacity.StandBuildCost[currentStage - 1] : 0;
                    break;

                case SectorID.East:
                case SectorID.West:
                    cost += (currentStage - 1) >= 0 ? GameDesignData.Stadium.SeatCapacity.InnerCurveBuildCost[currentStage - 1] : 0;
                    break;

                case SectorID.NorthEast:
                case SectorID.SouthEast:
                case SectorID.SouthWest:
                case SectorID.NorthWest:
                    cost += (currentStage - 1) >= 0 ? GameDesignData.Stadium.SeatCapacity.OuterCurveBuildCost[currentStage - 1] : 0;
                    break;
            }

            return cost;
        }



        #endregion



        /// <summary>
        /// Sums the MaxStage of each interior and each building. For each sector it adds the
        /// sector's own MaxStage, its roof's and its security's, plus the sector's maximum possible
        /// seat stage.
        /// </summary>
        public int GetMaxStadiumUpgradePoints()
        {
            int points = 0;

            foreach (KeyValuePair<InteriorID, Interior> interior in Interior)
            {
                points += interior.Value.MaxStage;
            }

            foreach (KeyValuePair<BuildingID, Building> building in Buildings)
            {
                points += building.Value.MaxStage;
            }

            foreach (KeyValuePair<SectorID, Sector> sector in Sectors)
            {
                points += sector.Value.MaxStage;
                points += sector.Value.Roofs.MaxStage;
                points += sector.Value.Security.MaxStage;
                points += sector.Value.GetMaxPossibleSeatStage();
            }

            return points;
        }

        /// <summary>
        /// Walks the same parts as GetMaxStadiumUpgradePoints but adds their CurrentStage values;
        /// seats count through GetCurrentStagesPerSeats.
        /// </summary>
        public int GetCurrentStadiumUpgradePoints()
        {
            int points = 0;

            foreach (KeyValuePair<InteriorID, Interior> interior in Interior)
            {
                points += interior.Value.CurrentStage;
            }

            foreach (KeyValuePair<BuildingID, Building> building in Buildings)
            {
                points += building.Value.CurrentStage;
            }

            foreach (KeyValuePair<SectorID, Sector> sector in Sectors)
            {
                points += sector.Value.CurrentStage;
                points += sector.Value.Roofs.CurrentStage;
                points += sector.Value.Security.CurrentStage;
                points += sector.Value.GetCurrentStagesPerSeats();
            }

            return points;
        }

        /// <summary>
        /// Sector and None have no block settings and return null. Seats, Roofs and Security map to
        /// their type tables in GameDesignData.
        /// </summary>
        public BlockSettingContainer GetSectorComponentUpgradeData(SectorComponentID type)
        {
            switch (type)
            {
                case SectorComponentID.None:
                    { return null; }
                case SectorComponentID.Sector:
                    { return null; }
                case SectorComponentID.Seats:
                    { return GameDesignData.Stadium.SeatTypes; }
                case SectorComponentID.Roofs:
                    { return GameDesignData.Stadium.RoofTypes; }
                case SectorComponentID.Security:
                    { return GameDesignData.Stadium.SecurityTypes; }
            }

            return null;
        }

        /// <summary>
        /// Interiors are not decayed here; buildings, then sectors, each run their own
        /// CalculateDecay.
        /// </summary>
        public void Decay()
        {
            foreach (KeyValuePair<BuildingID, Building> building in Buildings)
            {
                building.Value.CalculateDecay();
            }

            foreach (KeyValuePair<SectorID, Sector> sector in Sectors)
            {
                sector.Value.CalculateDecay();
            }
        }

        /// <summary>
        /// Sums the GameDesignData capacity of built sectors (CurrentStage above 0) whose roof and
        /// seating match the request. A sector counts as roofed when its roof stage is above 0, and
        /// as seated when IsNotStand is true. For example, roofed=true and seated=false counts
        /// built stands that have a roof. Sectors is indexed for each non-None ID, so all of them
        /// must be present.
        /// </summary>
        public int GetTotalSeatAmountBySetting(bool roofed, bool seated)
        {
            int amount = 0;
            for (int i = 0; i < Enum.GetValues(typeof(SectorID)).Length; i++)
            {

                if (i == (int)SectorID.None) continue;

                if (Sectors[(SectorID)i].CurrentStage > 0)
                {
                    int currentStageRoof = Sectors[(SectorID)i].Roofs.CurrentStage > 0 ? 1 : 0;
                    bool isNotStand = Sectors[(SectorID)i].IsNotStand();

                    if (currentStageRoof == (roofed == true ? 1 : 0) && isNotStand == seated)
                    {
                        amount += GameDesignData.Stadium.SeatCapacity.GetSectorSeatCapacity((SectorID)i, Sectors[(SectorID)i].CurrentStage);
                    }
                }
            }

            return amount;
        }

        /// <summary>
        /// Returns the lowest CurrentStage among built sectors and ignores stage-0 sectors. For
        /// example, stages 2, 0 and 3 give 2. With no built sector, the int.MaxValue start is
        /// mapped to 0.
        /// </summary>
        public int GetTotalSecurityType()
        {
            int minimum = int.MaxValue;

            for (int i = 0; i < Enum.GetValues(typeof(SectorID)).Length; i++)
            {
                var sectorID = (SectorID)i;

                if (sectorID == SectorID.None) continue;

                int currentStage = Sectors[sectorID].CurrentStage;
                if (currentStage == 0) continue;

                minimum = Mathf.Min(currentStage, minimum);

            }

            if (minimum != int.MaxValue)
            {
                return minimum;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Unlike GetTotalSeatAmountBySetting, this also passes unbuilt sectors to
        /// GetSectorSeatCapacity, with stage 0, before adding the VIP seats.
        /// </summary>
        public int GetTotalSeatCapacity()
        {
            int capacity = 0;
            foreach (KeyValuePair<SectorID, Sector> sector in Sectors)
            {
                capacity += GameDesignData.Stadium.SeatCapacity.GetSectorSeatCapacity(sector.Key, sector.Value.CurrentStage);
            }

            capacity += SeatsVIP;

            return capacity;
        }

        /// <summary>
        /// Returns a BlockSettingContainer of Stadium StadiumComponents with component.Index being their respective enum Index
        /// </summary>
        private BlockSettingContainer GetBlockSettingConfigData(SectorComponentID componentid)
        {
            switch (componentid)
            {
                case SectorComponentID.None:
                    { return null; }
                case SectorComponentID.Sector:
                    { return null; }
                case SectorComponentID.Seats:
                    { return GameDesignData.Stadium.SeatTypes; }
                case SectorComponentID.Roofs:
                    { return GameDesignData.Stadium.RoofTypes; }
                case SectorComponentID.Security:
                    { return GameDesignData.Stadium.SecurityTypes; }
            }
            return null;
        }

        #region Buildings

        /// <summary>
        /// The seat count depends only on the youth academy stage: stages 1, 2 and 3 give 4, 8 and
        /// 10 seats, and forMentoring halves them to 2, 4 and 5. Any other stage, including 0,
        /// gives 0.
        /// </summary>
        public int GetYouthAcademySeatCount(bool forMentoring = false)
        {
            switch (Buildings[BuildingID.YouthAcademy].CurrentStage)
            {
                case 0: return 0;
                case 1:
                    {
                        if (forMentoring) { return 2; }
                        return 4;
                    }
                case 2:
                    {
                        if (forMentoring) { return 4; }
                        return 8;
                    }
                case 3:
                    {
                        if (forMentoring) { return 5; }
                        return 10;
                    }
            }
            return 0;
        }

        #endregion

        #region Get Stages

        /// <summary>
        /// Each getter below fetches the config for a part's current stage, cast to that part's
        /// config type. Interiors go through GetInteriorConfig().GetStage and buildings through
        /// ConfigContainer.GetBuildingConfig.
        /// </summary>
        public ScoreboardsBuildingConfig GetCurrentScoreboardStage()
        {
            return Interior[InteriorID.Scoreboards].GetInteriorConfig().GetStage<ScoreboardsBuildingConfig>(Interior[InteriorID.Scoreboards].CurrentStage);
        }

        public RestroomBuildingConfig GetCurrentRestroomStage()
        {
            return Interior[InteriorID.Restrooms].GetInteriorConfig().GetStage<RestroomBuildingConfig>(Interior[InteriorID.Restrooms].CurrentStage);
        }

        public CateringBuildingConfig GetCurrentCateringStage()
        {
            return Interior[InteriorID.Caterings].GetInteriorConfig().GetStage<CateringBuildingConfig>(Interior[InteriorID.Caterings].CurrentStage);
        }

        public FloodlightBuildingConfig GetCurrentFloodlightStage()
        {
            return Interior[InteriorID.Floodlights].GetInteriorConfig().GetStage<FloodlightBuildingConfig>(Interior[InteriorID.Floodlights].CurrentStage);
        }

        public SpeakerBuildingConfig GetCurrentSpeakerStage()
        {
            return Interior[InteriorID.Speakers].GetInteriorConfig().GetStage<SpeakerBuildingConfig>(Interior[InteriorID.Speakers].CurrentStage);
        }

        public SidelinesBuildingConfig GetCurrentSidelinesStage()
        {
            return Interior[InteriorID.Sidelines].GetInteriorConfig().GetStage<SidelinesBuildingConfig>(Interior[InteriorID.Sidelines].CurrentStage);
        }

        public PitchSurfaceBuildingConfig GetCurrentPitchsurfaceStage()
        {
            return Interior[InteriorID.PitchSurfaces].GetInteriorConfig().GetStage<PitchSurfaceBuildingConfig>(Interior[InteriorID.PitchSurfaces].CurrentStage);
        }

        public DugoutsBuildingConfig GetCurrentDugoutStage()
        {
            return Interior[InteriorID.Dugouts].GetInteriorConfig().GetStage<DugoutsBuildingConfig>(Interior[InteriorID.Dugouts].CurrentStage);
        }

        public TrainingFacilityBuildingConfig GetCurrentTrainingFacilityStage()
        {
            return Buildings[BuildingID.TrainingFacility].ConfigContainer.GetBuildingConfig<TrainingFacilityBuildingConfig>(Buildings[BuildingID.TrainingFacility].CurrentStage);
        }

        /// <summary>
        /// Returns the raw stage number instead of the config object.
        /// </summary>
        public int GetCurrentTrainingFacilityStageInt()
        {
            return Buildings[BuildingID.TrainingFacility].CurrentStage;
        }

        public YouthAcademyBuildingConfig GetCurrentYouthAcademyStage()
        {
            return Buildings[BuildingID.YouthAcademy].ConfigContainer.GetBuildingConfig<YouthAcademyBuildingConfig>(Buildings[BuildingID.YouthAcademy].CurrentStage);
        }

        public StreetBuildingConfig GetCurrentStreetStage()
        {
            return Buildings[BuildingID.Street].ConfigContainer.GetBuildingConfig<StreetBuildingConfig>(Buildings[BuildingID.Street].CurrentStage);
        }

        /// <summary>
        /// Trainstation has an entry in Buildings, unlike Train, which is left out.
        /// </summary>
        public TrainstationBuildingConfig GetCurrentTrainstationStage()
        {
            return Buildings[BuildingID.Trainstation].ConfigContainer.GetBuildingConfig<TrainstationBuildingConfig>(Buildings[BuildingID.Trainstation].CurrentStage);
        }

        public RestaurantBuildingConfig GetCurrentRestaurantStage()
        {
            return Buildings[BuildingID.Restaurant].ConfigContainer.GetBuildingConfig<RestaurantBuildingConfig>(Buildings[BuildingID.Restaurant].CurrentStage);
        }

        public BusstationBuildingConfig GetCurrentBusstationStage()
        {
            return Buildings[BuildingID.Busstation].ConfigContainer.GetBuildingConfig<BusstationBuildingConfig>(Buildings[BuildingID.Busstation].CurrentStage);
        }

        public ParkingBuildingConfig GetCurrentParkingStage()
        {
            return Buildings[BuildingID.Parking].ConfigContainer.GetBuildingConfig<ParkingBuildingConfig>(Buildings[BuildingID.Parking].CurrentStage);
        }

        public HospitalBuildingConfig GetCurrentHospitalStage()
        {
            return Buildings[BuildingID.Hospital].ConfigContainer.GetBuildingConfig<HospitalBuildingConfig>(Buildings[BuildingID.Hospital].CurrentStage);
        }

        public FanshopBuildingConfig GetCurrentFanshopStage()
        {
            return Buildings[BuildingID.Fanshop].ConfigContainer.GetBuildingConfig<FanshopBuildingConfig>(Buildings[BuildingID.Fanshop].CurrentStage);
        }

        public ManagementBuildingConfig GetCurrentManagementStage()
        {
            return Buildings[BuildingID.Management].ConfigContainer.GetBuildingConfig<ManagementBuildingConfig>(Buildings[BuildingID.Management].CurrentStage);
        }


        #endregion

        #region Load/Save
        /// <summary>
        /// Reads the identity columns; IsUserStadium is true only when its column equals 1. Parts
        /// come from the shared data only for the user stadium, and only once Data.Security has
        /// entries. Other stadiums keep the constructor's stage-0 defaults. Returns true in every
        /// case.
        /// </summary>
        public bool Load(DataRow dataRow, CoreData tempCoreData)
        {
            ClubID = Convert.ToInt32(dataRow["ClubID"]);
            Name = dataRow["Name"].ToString();
            Size = Convert.ToInt32(dataRow["Size"]);
            IsUserStadium = Convert.ToInt32(dataRow["IsUserStadium"]) == 1 ? true : false;

            if (GameManager.Instance.Data.Security.Count > 0 && IsUserStadium)
            {
                hasBeenLoaded = true;
                FillOnLoad();
            }

            return true;
        }

        /// <summary>
        /// Reads nothing and returns false.
        /// </summary>
        public bool Load(IDataReader reader, CoreData tempCoreData)
        {
            return false;
        }

        /// <summary>
        /// Writes the four identity columns in the given parameter order. The user flag is computed
        /// by comparing ClubID with the current user's club, not taken from IsUserStadium.
        /// </summary>
        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
            DBBase.SetParameterValue(parameters[0], ClubID);
            DBBase.SetParameterValue(parameters[1], Name);
            DBBase.SetParameterValue(parameters[2], Size);
            DBBase.SetParameterValue(parameters[3], ClubID == GameManager.Instance.GetClubOfCurrentUser().ID);

            dbcmd.ExecuteNonQuery();
        }
        #endregion

        /// <summary>
        /// Numbered from 0 without gaps, so the fill loops can cast an index back to an ID.
        /// </summary>
        public enum BuildingID
        {
            None = 0,
            TrainingFacility = 1,
            Street = 2,
            Trainstation = 3,
            Train = 4,
            Restaurant = 5,
            YouthAcademy = 6,
            Hospital = 7,
            Busstation = 8,
            Fanshop = 9,
            Management = 10,
            Parking = 11,
        }

        public enum InteriorID
        {
            None = 0,
            PitchSurfaces = 1,
            Scoreboards = 2,
            Sidelines = 3,
            Dugouts = 4,
            Restrooms = 5,
            Caterings = 6,
            Floodlights = 7,
            Speakers = 8,
        }

        public enum SectorComponentID
        {
            None = 0,
            Sector = 1,
            Seats = 2,
            Roofs = 3,
            Security = 4,
        }

        /// <summary>
        /// None is skipped everywhere. GetSeatBuildCost groups the other eight into North and
        /// South, East and West, and the four diagonals.
        /// </summary>
        public enum SectorID
        {
            None = 0,
            North = 1,
            NorthEast = 2,
            East = 3,
            SouthEast = 4,
            South = 5,
            SouthWest = 6,
            West = 7,
            NorthWest = 8,
        }
    }

    /// <summary>
    /// Equality comparer for building IDs, used by the Buildings dictionary; two IDs are equal when
    /// their enum values match.
    /// </summary>
    public class BuildingsComparer : IEqualityComparer<Stadium.BuildingID>
    {
        public bool Equals(Stadium.BuildingID x, Stadium.BuildingID y)
        {
            return x == y;
        }

        public int GetHashCode(Stadium.BuildingID obj)
        {
            // Multiplies the ID's int hash by FNVConstants.Prime, then XORs the product with
            // OffsetBasis. Equal IDs always hash alike, which is what the dictionary relies on.
            return FNVConstants.OffsetBasis ^ (((int)obj).GetHashCode() * FNVConstants.Prime);
        }
    }
}
