/*
 * Holds one scouting mission: the scout running it, its start, length and cost, the filters for
 * the kickers it searches, and the kickers it found, each with a display flag. The main
 * constructor first sets a false flag for every position and then switches on the requested ones.
 * ProgressDays advances a day counter that RemainingDays and IsMissionActive read, while end and
 * expiry dates come from the start date and settings. Save writes the fields in a fixed parameter
 * order, flattening lists and dictionaries into strings with SaveStringWriter. Load reads the same
 * columns back, resolving kicker IDs through the given CoreData and trait IDs through the
 * design-data trait list. Empty result, display-status and position collections are saved as a
 * single -1 ID, which Load skips, so both sides must keep the same order and that marker.
 */
using System.Collections.Generic;

using System.Data;

using UnityEngine;



public class ScoutMission : ISaveGame {

    /// <summary>
    /// None is the default of the constructor's type parameter; GetScoutingString adds filter
    /// details only for Scouting.
    /// </summary>
    public enum MissionType {

        None,

        Network,

        Watch,

        Scouting

    }

    /// <summary>
    /// AddResultKicker appends here and records the kicker's ID in ScoutedKickerDisplayStatus in
    /// the same call; Save stores only the kickers' IDs.
    /// </summary>
    public List<Kicker> ResultList = new List<Kicker>();
    public int MissionID {
        get { return missionID; }
        set { missionID = value; }
    }
    /// <summary>
    /// Shared counter read by SetScoutMissionID; nothing in this class changes it, so its value at
    /// that moment becomes the mission's ID.
    /// </summary>
    static public int uniqueMissionID = 1;





    /// <summary>
    /// Set only through MissionID, SetScoutMissionID or Load; the copy constructor leaves it at 0.
    /// </summary>
    private int missionID;



    private int scoutID;

    public int ScoutID {

        get { return scoutID; }

        set { scoutID = value; }

    }



    /// <summary>
    /// Can be null: the main constructor defaults it to null, Load sets null for a stored -1, and
    /// Save writes -1 back in that case.
    /// </summary>
    public ScoutingArea Area;



    /// <summary>
    /// Raw date value passed to the CalDate constructor in GetEndDate.
    /// </summary>
    public long StartDate;

    public int DurationInDays;

    public decimal Cost;

    public MissionType missionType;

    public Kicker.Positions searchedCluster;

    public Kicker.NewPositions searchedPosition;

    /// <summary>
    /// Maps a result kicker's ID to a flag that AddResultKicker sets to true; it is saved and
    /// loaded as parallel ID and flag lists.
    /// </summary>
    public Dictionary<int, bool> ScoutedKickerDisplayStatus;

    // Searching Specifics:

    public Dictionary<Kicker.NewPositions, bool> TargetedKickerPositions = new Dictionary<Kicker.NewPositions, bool>();

    /// <summary>
    /// Values above 0 name a country looked up in GameManager data; the constructor default -1
    /// means no country, and the lookups are skipped then.
    /// </summary>
    public int TargetCountryID;

    /// <summary>
    /// Null means no league; Save writes a database null for it and Load turns DBNull back into
    /// null.
    /// </summary>
    public RulesStore.LeagueID? TargetLeagueID;

    /// <summary>
    /// -1 is the constructor default; GetScoutingString shows the club for any other value,
    /// DebugMissionInfo only for values above 0.
    /// </summary>
    public int TargetClubID;



    public List<KickerTraitSO> TargetTraitsGood = new List<KickerTraitSO>();

    /// <summary>
    /// Bit set over the design-data skill list: DebugMissionInfo expands it with
    /// KickerGeneratorHelper.IntToBitArray and reads entry i as SkillList[i]. The constructor
    /// default is -1.
    /// </summary>
    public int TargetSkillMerits;



    /// <summary>
    /// The min and max pairs stay 0 unless the constructor gets a two-element range array.
    /// </summary>
    public int minTargetAge;

    public int maxTargetAge;

    public int minTargetStrength;

    public int maxTargetStrength;

    public int TargetMaxContractEndYear;

    public decimal TargetMaxMarketworth;

    public int TargetMinimumTalent;



    /// <summary>
    /// Advanced once per ProgressDays call and cleared by ResetPassedDays; RemainingDays subtracts
    /// it from DurationInDays.
    /// </summary>
    private int passedDays;

    /// <summary>
    /// Load reads a stored 1 as true and anything else as false; Save writes it back as 1 or 0.
    /// </summary>
    public bool IsFinished;



    /// <summary>
    /// Logs the mission's filters as one warning text; country and club names are only looked up
    /// for IDs above 0, otherwise a slash is shown.
    /// </summary>
    public void DebugMissionInfo() {

        Debug.LogWarning("Debugging Mission Info");

        List<KickerSkillObject> SkillList = GameDesignData.KickerAttributes.Config.SkillList.SkillList;

        List<KickerTraitSO> TraitsList = GameDesignData.KickerAttributes.Config.TraitsList.TraitsList;



        List<int> allTargetedNewPositionsID = GameManager.Instance.ScoutingMgr.MissionHandler.GetSearchedSkillIDList(this, SkillList);



        string DummyString = "";

        DummyString += "Mission Type: " + missionType.ToString() + "\n";

        DummyString += "searched Cluster: " + searchedCluster.ToString() + "\n";

        DummyString += "searched Position: " + searchedPosition.ToString() + "\n";
        
        DummyString += "Target Country: " + (TargetCountryID > 0 ? GameManager.Instance.Data.Countries[TargetCountryID].Name : "/") + "\n";
        DummyString += "Target League ID: " + TargetLeagueID.ToString() + "\n"; 
        DummyString += "Target Club: " + (TargetClubID > 0 ? GameManager.Instance.Data.Clubs[TargetClubID].Name : "/") + "\n";

        DummyString += "Targeted Kicker Positions: ";

        // Only positions whose flag is true are listed, each with a leading comma.
        foreach (var kvPair in TargetedKickerPositions) {

            if (kvPair.Value == true) {

                DummyString += ", " + kvPair.Key.ToString();

            }

        }

        DummyString += "\n";



        DummyString += "Traits: ";

        DummyString += TargetTraitsGood;

        DummyString += "\n";

        foreach (KickerTraitSO trait in TraitsList) {

            if (trait) {

                DummyString += ", " + trait.TraitID;

            }

        }

        DummyString += "\n";

        DummyString += "\n";



        DummyString += "Skills: ";

        DummyString += TargetSkillMerits;

        DummyString += "\n";

        List<KickerSkillObject> tempSkillList = GameDesignData.KickerAttributes.Config.SkillList.SkillList;

        // Turns the skill bit set into one bool per skill, sized to the skill list so index i
        // matches tempSkillList[i].
        var bitArray = KickerGeneratorHelper.IntToBitArray(TargetSkillMerits, tempSkillList.Count);

        for (int i = 0; i < bitArray.Length; i++) {

            if (bitArray[i] == true) {

                DummyString += ", " + tempSkillList[i].name;

            }

        }

        DummyString += "\n";

        DummyString += "AgeRange: " + minTargetAge.ToString() + ", " + maxTargetAge.ToString() + "\n";

        DummyString += "StrengthRange: " + minTargetStrength.ToString() + ", " + maxTargetStrength.ToString() + "\n";

        DummyString += "Max ContractEndYear: " + TargetMaxContractEndYear.ToString() + "\n";

        DummyString += "Max Marketworth: " + TargetMaxMarketworth.ToString() + "\n";

        DummyString += "Target Minimum Talent: " + TargetMinimumTalent.ToString() + "\n";



        Debug.LogWarning(DummyString);

    }

    /// <summary>
    /// Leaves TargetedKickerPositions and ResultList as new empty collections and
    /// ScoutedKickerDisplayStatus null, the state Load works from, since Load adds to the
    /// collections rather than replacing them.
    /// </summary>
    public ScoutMission ( ){ }

    /// <summary>
    /// Copies every field but the mission ID by plain assignment, so ResultList,
    /// ScoutedKickerDisplayStatus, TargetedKickerPositions, TargetTraitsGood and Area are the same
    /// objects in both missions and a change through one shows in the other. The copy is logged at
    /// once through DebugMissionInfo.
    /// </summary>
    public ScoutMission ( ScoutMission otherMission ) {
        ResultList = otherMission.ResultList; 
        ScoutedKickerDisplayStatus = otherMission.ScoutedKickerDisplayStatus;

        ScoutID = otherMission.ScoutID; 

        DurationInDays				= otherMission.DurationInDays;
        StartDate 					= otherMission.StartDate;
        Cost 						= otherMission.Cost;
        missionType 				= otherMission.missionType;
        passedDays 					= otherMission.passedDays;
        searchedCluster				= otherMission.searchedCluster;
        TargetedKickerPositions 	= otherMission.TargetedKickerPositions;
        searchedPosition 			= otherMission.searchedPosition;
        TargetCountryID 			= otherMission.TargetCountryID;
        TargetLeagueID 				= otherMission.TargetLeagueID;
        TargetClubID 				= otherMission.TargetClubID;
        Area 						= otherMission.Area;
        TargetSkillMerits 			= otherMission.TargetSkillMerits;
        TargetTraitsGood 			= otherMission.TargetTraitsGood;
        minTargetAge 				= otherMission.minTargetAge;
        maxTargetAge 				= otherMission.maxTargetAge;
        minTargetStrength 			= otherMission.minTargetStrength;
        maxTargetStrength 			= otherMission.maxTargetStrength;
        TargetMaxContractEndYear 	= otherMission.TargetMaxContractEndYear;
        TargetMaxMarketworth 		= otherMission.TargetMaxMarketworth;
        TargetMinimumTalent 		= otherMission.TargetMinimumTalent;

        Debug.LogWarning("COPIED MISSION:");
        DebugMissionInfo();

    }



    /// <summary>
    /// -1 defaults mark the country, club, skill, contract-end, market-worth and talent filters as
    /// unset; a null trait list leaves TargetTraitsGood null, which Save treats as no traits.
    /// </summary>
    public ScoutMission( int scoutID, int duration, long startDate, decimal cost,
                    MissionType type = MissionType.None, int newPassedDays = 0, int targetCountryID = -1, int targetClubID = -1,
                    ScoutingArea newArea = null, Kicker.Positions cluster = Kicker.Positions.Goalkeeper, List<Kicker.NewPositions> allTargetedNewPositions = null, int targetSkillMerits = -1,
                    List<KickerTraitSO> targetTraitsGood = null, int[] ageRange = null, int[] strengthRange = null, 
                    int maxContractEndYear = -1, decimal maxMarketworth = -1, int minimumTalent = -1, RulesStore.LeagueID? leagueID = null) {

        // Every NewPositions value from 0 to the count minus 1 gets a false flag first, so Save
        // always writes a full set of position flags.
        int length = System.Enum.GetValues(typeof(Kicker.NewPositions)).Length;

        for (int i = 0; i < length; i++) {
            TargetedKickerPositions.Add((Kicker.NewPositions)i, false);
        }

        ResultList = new List<Kicker>();

        ScoutedKickerDisplayStatus = new Dictionary<int, bool>();

        TargetLeagueID = leagueID ?? null;
        ScoutID = scoutID; 

        DurationInDays = duration; 
        StartDate = startDate; 
        Cost = cost;
        
        missionType = type;
        passedDays = newPassedDays;

        searchedCluster = cluster;
        // Each listed position is switched to true, repeats included without effect;
        // searchedPosition is taken only when exactly one is given, so for [A, B] both flags are
        // true and searchedPosition keeps its default.
        if (allTargetedNewPositions != null) {
            for (int i = 0; i < allTargetedNewPositions.Count; i++) {
                TargetedKickerPositions[allTargetedNewPositions[i]] = true;
            }

            if (allTargetedNewPositions.Count == 1) {
                searchedPosition = allTargetedNewPositions[0];
            }
        }
        TargetCountryID = targetCountryID;
        TargetClubID = targetClubID;
        Area = newArea;
        TargetSkillMerits = targetSkillMerits;
        TargetTraitsGood = targetTraitsGood;

        // Ranges are read as [min, max] only with exactly two elements; any other array or null
        // leaves both bounds at 0.
        if (ageRange != null && ageRange.Length == 2) {
            minTargetAge = ageRange[0];
            maxTargetAge = ageRange[1];
        }

        if (strengthRange != null && strengthRange.Length == 2) {
            minTargetStrength = strengthRange[0];
            maxTargetStrength = strengthRange[1];
        }

        TargetMaxContractEndYear = maxContractEndYear;
        TargetMaxMarketworth = maxMarketworth;
        TargetMinimumTalent = minimumTalent;
    }

    /// <summary>
    /// Example: DurationInDays 7 after three ProgressDays calls gives 4; it goes negative if days
    /// keep being progressed past the duration.
    /// </summary>
    public int RemainingDays {
        get { return DurationInDays - passedDays; }
    }

    public int GetDuration() {
        return DurationInDays;
    }

    public decimal GetCost() {
        return Cost;
    }



    /// <summary>
    /// StartDate plus the duration, or plus one day when the scouting-mission debug setting is on.
    /// </summary>
    public CalDate GetEndDate() {

        return new CalDate( new CalDate( StartDate ).AddDays( SettingsService.Instance.ScoutingMissionDebug ? 1 : DurationInDays ));

    }



    /// <summary>
    /// Expiry follows the end date by ReportExpirationTime days, or 6 in debug, so a debug mission
    /// expires 7 days after its start.
    /// </summary>
    public CalDate GetExpirationDate() {

        int days =  SettingsService.Instance.ScoutingMissionDebug ? 6 : GameDesignData.SeasonData.ReportExpirationTime;

        return new CalDate( GetEndDate().AddDays( days ) );

    }



    public bool IsMissionExpired() {

        // Uses >=, so the mission counts as expired on its expiration date itself.
        return GameManager.Instance.Calendar.GetCurrentDate() >= GetExpirationDate();

    }

    public Kicker.Positions GetCluster() {
        return searchedCluster;
    }

    public Kicker.NewPositions GetPosition() {
        return searchedPosition;
    }

    /// <summary>
    /// Each kicker ID can be added only once, since Dictionary.Add throws on a repeated key; the
    /// new kicker's display flag starts as true.
    /// </summary>
    public void AddResultKicker( Kicker k ) {
        ResultList.Add( k );
        ScoutedKickerDisplayStatus.Add(k.ID, true);
    }


    public void ProgressDays() {

        passedDays++;

    }



    /// <summary>
    /// Starts with the localized word for scouting; only Scouting missions get more, each part
    /// depending on the one before: country when its ID is above 0, then league if set, then club
    /// if not -1. Example: country and club but no league gives only the word, the separator and
    /// the country.
    /// </summary>
    public string GetScoutingString() {
        string Result = "";

        Result = SettingsService.Localization.GetLocalizedValue( "Scouting", LocalizationManager.Category.Words );

        if ( missionType == MissionType.Scouting ) {
            Result += " / ";
            if ( TargetCountryID > 0 ) {
                Result += SettingsService.Localization.GetLocalizedValue( GameManager.Instance.Data.Countries[TargetCountryID].ISO_3, LocalizationManager.Category.Countries );
            
                if ( TargetLeagueID.HasValue ) {
                    Result += " / " + SettingsService.GetLocalizedWord( TargetLeagueID.ToString() );

                    if ( TargetClubID != -1 ) {
                        Result += " / "; 
                        Result += GameManager.Instance.Data.Clubs[TargetClubID].Name;
                    }
                }
            }
        }

        return Result;
    }



    // OLD INTERFACE ##########################################################################
    public ScoutingArea.Area GetMissionArea() {
        // Area can be null, as after a stored -1 area, and then this dereference throws
        // NullReferenceException.
        return Area.SArea;
    }
    public ScoutingArea GetMissionRegion() {
        return Area;
    }
    public int GetScoutID() {
        return ScoutID;
    }



    public int GetPassedDays() {

        return passedDays;

    }



    public void ResetPassedDays() {

        passedDays = 0;

    }



    public bool IsMissionActive() {

        // Active while days remain; DurationInDays 7 with passedDays 7 or more returns false.
        if ( RemainingDays <= 0 ) {

            return false;

        } else {

            return true;

        }

    }



	#region Save/Load



	////This is the function that will load out data from the database

    public bool Load( DataRow dataRow, CoreData tempCoreData ) {

        // Columns are read by name and converted with System.Convert; the collections below are
        // appended to, not replaced.
        missionID = System.Convert.ToInt32(dataRow["MissionID"]);

        ScoutID = System.Convert.ToInt32(dataRow["ScoutID"]);

        int jobSearchArea = System.Convert.ToInt32(dataRow["ScoutingArea"]);

        // -1 gives a null Area, matching what Save writes for a missing area.
        Area = jobSearchArea == -1 ? null : new ScoutingArea((ScoutingArea.Area)jobSearchArea);



        StartDate = System.Convert.ToInt64(dataRow["StartDate"]);

        DurationInDays = System.Convert.ToInt32(dataRow["Duration"]);

        Cost = System.Convert.ToDecimal(dataRow["Cost"]);

        missionType = (MissionType)System.Convert.ToInt32(dataRow["MissionType"]);

        searchedCluster = (Kicker.Positions)System.Convert.ToInt32( dataRow["SearchedCluster"] );

        searchedPosition = (Kicker.NewPositions)System.Convert.ToInt32(dataRow["SearchedPosition"]);

        // Result kickers come back as an ID list resolved through tempCoreData.Kickers; negative
        // IDs, such as the -1 Save writes for an empty list, are skipped.
        string SavedString = System.Convert.ToString( dataRow["ResultList"] );

        if ( SavedString != "" ) {
            using (SaveStringReader rS = new SaveStringReader(SavedString)) {
                List<int> ResultKickerList = new List<int>();

                ResultKickerList = rS.ReadIntList();

                foreach (int kickerID in ResultKickerList) {
                    if (kickerID >= 0) {
                        ResultList.Add(tempCoreData.Kickers[kickerID]);
                    }
                }

            }
        }

        // Needed because the parameterless constructor leaves it null.
        if ( ScoutedKickerDisplayStatus == null ) {
            ScoutedKickerDisplayStatus = new Dictionary<int, bool>();
        }
        SavedString = System.Convert.ToString(dataRow["ScoutedKickerDisplayStatus"]);
        if (SavedString != "") {
            using (SaveStringReader rS = new SaveStringReader(SavedString)) {
                List<int> displayKickerID = new List<int>();
                List<bool> displayKickerSeenStatus = new List<bool>();

                displayKickerID = rS.ReadIntList();
                // IDs and flags are read as parallel lists. For an empty status Save writes IDs
                // [-1] and no flags, and the -1 is skipped before its flag index is read.
                displayKickerSeenStatus = rS.ReadBoolList();
                
                for (int i = 0; i < displayKickerID.Count; i++) {
                    if ( displayKickerID[i] >= 0 ) {
                        ScoutedKickerDisplayStatus.Add(displayKickerID[i], displayKickerSeenStatus[i]);
                    }
                }

            }
        }

        TargetCountryID = System.Convert.ToInt32(dataRow["TargetCountryID"]);
        // A database null becomes no league; otherwise the stored int is cast back to the league
        // enum.
        TargetLeagueID  = System.DBNull.Value == dataRow["TargetLeagueID"] ? null : (RulesStore.LeagueID?)System.Convert.ToInt32(dataRow["TargetLeagueID"]);
        TargetClubID = System.Convert.ToInt32(dataRow["TargetClubID"]);

        SavedString = System.Convert.ToString(dataRow["TargetKickerPositions"]);
        if ( SavedString != "" ) {
            using (SaveStringReader rS = new SaveStringReader(SavedString)) {
                List<int> allKickerPositionsID = new List<int>();
                List<bool> isKickerPositionChecked = new List<bool>();

                allKickerPositionsID = rS.ReadIntList();
                isKickerPositionChecked = rS.ReadBoolList();

                for (int i = 0; i < allKickerPositionsID.Count; i++) {
                    if (allKickerPositionsID[i] >= 0) {
                        // Add throws on an existing key, so this needs the empty dictionary the
                        // parameterless constructor leaves; the main constructor already adds
                        // every position.
                        TargetedKickerPositions.Add((Kicker.NewPositions)allKickerPositionsID[i], isKickerPositionChecked[i]);
                    }
                }

            }
        }

        TargetSkillMerits = System.Convert.ToInt32(dataRow["TargetSkillMerits"]);

        SavedString = System.Convert.ToString(dataRow["TargetTraitsGood"]);
        if ( SavedString != "" ) {
            using (SaveStringReader rS = new SaveStringReader(SavedString)) {
                List<int> traitsID = rS.ReadIntList();

                for (int i = 0; i < traitsID.Count; i++) {
                    // Each saved trait ID is matched by a full scan of the design-data trait list;
                    // the last match wins and IDs with no match are dropped.
                    List<KickerTraitSO> KickerTraits = GameDesignData.KickerAttributes.Config.TraitsList.TraitsList;
                    KickerTraitSO holderKickerTrait = null;
                    foreach (KickerTraitSO KickerTrait in KickerTraits) {
                        if ( (int)KickerTrait.TraitID == traitsID[i] ) {
                            holderKickerTrait = KickerTrait;
                        }
                    }
                    if ( holderKickerTrait != null ) {
                        TargetTraitsGood.Add( holderKickerTrait );
                    }
                }

            }
        }


        minTargetAge = System.Convert.ToInt32(dataRow["MinTargetAge"]);
        maxTargetAge = System.Convert.ToInt32(dataRow["MaxTargetAge"]);
        minTargetStrength = System.Convert.ToInt32(dataRow["MinTargetStrength"]);
        maxTargetStrength = System.Convert.ToInt32(dataRow["MaxTargetStrength"]);
        TargetMaxContractEndYear = System.Convert.ToInt32(dataRow["TargetMaxContractEndYear"]);
        TargetMaxMarketworth = System.Convert.ToDecimal(dataRow["TargetMaxMarketworth"]);
        TargetMinimumTalent = System.Convert.ToInt32(dataRow["TargetMinimumTalent"]);

        passedDays = System.Convert.ToInt32(dataRow["PassedDays"]);

        // 1 means finished; any other stored value reads as false.
        IsFinished = ( System.Convert.ToInt32( dataRow["IsFinished"] ) == 1 ? true : false );
    
        return true;
 

    }



    public void Save( IDbCommand dbcmd, List<string> parameters ) {

        // Written in place of an empty ID list; Load skips its -1 entry, so an empty collection
        // comes back empty.
        List<int> DefaultArray = new List<int> { -1 };

        // parameters must follow the fixed column order used here, index 0 to 25.
        DBBase.SetParameterValue( parameters[0], missionID );

        DBBase.SetParameterValue( parameters[1], ScoutID );

        using (SaveStringWriter sW = new SaveStringWriter()) {

            // The area is written as one int through SaveStringWriter, with -1 for no area.
            sW.WriteInt( Area == null ? -1 : (int)Area.SArea );

            DBBase.SetParameterValue( parameters[2], sW.GetString() );

        }



        DBBase.SetParameterValue( parameters[3], StartDate );

        DBBase.SetParameterValue( parameters[4], DurationInDays );

        DBBase.SetParameterValue( parameters[5], Cost );

        DBBase.SetParameterValue( parameters[6], (int)missionType );

        DBBase.SetParameterValue( parameters[7], (int)searchedCluster );
        DBBase.SetParameterValue( parameters[8], (int)searchedPosition );

        using (SaveStringWriter sW = new SaveStringWriter()) {

            List<int> ResultKickerList = new List<int>();

            // Only kicker IDs are stored; Load resolves them back to Kicker objects.
            if ( ResultList != null ) {
                foreach ( Kicker k in ResultList ) {
                    ResultKickerList.Add( k.ID );
                }
            }
            if ( ResultKickerList.Count == 0 ) {
                sW.WriteIntList( DefaultArray );
            } else {
                sW.WriteIntList( ResultKickerList );
            }

            DBBase.SetParameterValue( parameters[9], sW.GetString() );

        }

        using (SaveStringWriter sW = new SaveStringWriter()) {

            List<int> DisplayKickerID_List = new List<int>();
            List<bool> DisplayKickerSeenStatus_List = new List<bool>();

            if ( ScoutedKickerDisplayStatus != null ) {
                foreach ( KeyValuePair<int, bool> IDStatusPair in ScoutedKickerDisplayStatus ) {
                    DisplayKickerID_List.Add( IDStatusPair.Key );
                    DisplayKickerSeenStatus_List.Add( IDStatusPair.Value );
                }
            }
            if ( DisplayKickerID_List.Count == 0 ) {
                sW.WriteIntList( DefaultArray );
            } else {
                sW.WriteIntList( DisplayKickerID_List );
            }

            // Flags follow the IDs in the same dictionary order, so Load can pair them by index.
            sW.WriteBoolList( DisplayKickerSeenStatus_List );

            DBBase.SetParameterValue( parameters[10], sW.GetString() );

        }



        DBBase.SetParameterValue( parameters[11], TargetCountryID );

        // Boxed as object so a missing league reaches the database as null rather than as an int.
        DBBase.SetParameterValue( parameters[12], TargetLeagueID == null ? null : (object)(int)TargetLeagueID );

        DBBase.SetParameterValue( parameters[13], TargetClubID );

        using (SaveStringWriter sW = new SaveStringWriter()) {

            List<int> KickerPositions_List = new List<int>();
            List<bool> KickerPositionStatus_List = new List<bool>();

            if ( TargetedKickerPositions != null ) {
                foreach ( KeyValuePair<Kicker.NewPositions, bool> kv in TargetedKickerPositions ) {
                    KickerPositions_List.Add( (int)kv.Key );
                    KickerPositionStatus_List.Add( kv.Value );
                }
            }
            if ( KickerPositions_List.Count == 0 ) {
                sW.WriteIntList( DefaultArray );
            } else {
                sW.WriteIntList( KickerPositions_List );
            }

            sW.WriteBoolList( KickerPositionStatus_List );

            DBBase.SetParameterValue( parameters[14], sW.GetString() );

        }



        DBBase.SetParameterValue( parameters[15], TargetSkillMerits );

        using (SaveStringWriter sW = new SaveStringWriter()) {

            // Traits are written as their TraitID ints with no -1 placeholder; a null trait list
            // saves as an empty list.
            List<int> TraitsList = new List<int>();

            if ( TargetTraitsGood != null ) {
                foreach ( KickerTraitSO TargetTrait in TargetTraitsGood ) {
                    TraitsList.Add( (int)TargetTrait.TraitID );
                }
            }

            sW.WriteIntList( TraitsList );

            DBBase.SetParameterValue( parameters[16], sW.GetString() );

        }

        DBBase.SetParameterValue( parameters[17], minTargetAge );
        
        DBBase.SetParameterValue( parameters[18], maxTargetAge );
        
        DBBase.SetParameterValue( parameters[19], minTargetStrength );
        
        DBBase.SetParameterValue( parameters[20], maxTargetStrength );
        
        DBBase.SetParameterValue( parameters[21], TargetMaxContractEndYear );
        
        DBBase.SetParameterValue( parameters[22], TargetMaxMarketworth );
        
        DBBase.SetParameterValue( parameters[23], TargetMinimumTalent );



        DBBase.SetParameterValue( parameters[24], passedDays );

        DBBase.SetParameterValue( parameters[25], IsFinished ? 1 : 0 );



        // Runs the command once every parameter has its value.
        dbcmd.ExecuteNonQuery();



    }

	#endregion

    /// <summary>
    /// Copies the shared static counter; this method does not advance it.
    /// </summary>
    public void SetScoutMissionID() {
        missionID = uniqueMissionID;
    }
}
