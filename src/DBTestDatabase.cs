/*
 * Runs database round-trip tests from a Unity component when the scene starts, working on a
 * scratch copy of a base database file. Start picks the basic suite, the live-update suite or both
 * by the inspector flags, and runs them one after the other. The basic suite imports the base
 * database into a shared CoreData, adds test content, rebuilds and exports the tables, and imports
 * the result again. The live suite inserts, updates, reads and deletes Counts rows, checks each
 * step by row counts or values, and then stores a row holding null and empty strings. Each private
 * coroutine helper wraps one DBMain call with stopwatch timing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Reflection;
using System.Linq;

public class DBTestDatabase : MonoBehaviour
{
    public bool testBasicFeatures;
    public bool testLiveUpdateFeatures;
    /// <summary>
    /// When set, CreateTestDB reuses an existing use.db instead of replacing it, and DestroyTestDB
    /// leaves the file in place.
    /// </summary>
    public bool dontDeleteTestDB;

    /// <summary>
    /// Game data shared by the basic suite; it is replaced with fresh CoreData instances between
    /// phases.
    /// </summary>
    private CoreData _data;
    /// <summary>
    /// Set only by CreateTestDB, so DestroyTestDB must not run before CreateTestDB has run at least
    /// once.
    /// </summary>
    private string _dbUsePath;
    private string _dbBasePath;

    /// <summary>
    /// Puts a working database at the persistent data path, copied from the read-only base file
    /// under the streaming assets folder.
    /// </summary>
    private void CreateTestDB()
    {
        _dbBasePath = Application.streamingAssetsPath + "/Data/basic.db";
        _dbUsePath = Application.persistentDataPath + "/use.db";

        // Closes any open connection first, so the file is not held open while it is deleted or
        // replaced.
        DBBase.CloseConnection();

        // File.Copy without an overwrite flag throws if the target exists, so the old copy is
        // deleted before copying.
        if (!dontDeleteTestDB)
        {
            if (File.Exists(_dbUsePath))
            {
                File.Delete(_dbUsePath);
                Debug.Log("0. Create TestDB: Old DB File deleted!");
            }
            File.Copy(_dbBasePath, _dbUsePath);
            Debug.Log("0. Create TestDB: Test DB File copied to " + _dbUsePath);
        }
        else
        {
            // In keep mode, a file from an earlier run is reused as it is, and the base file is
            // copied only when none exists.
            if (!File.Exists(_dbUsePath))
            {
                File.Copy(_dbBasePath, _dbUsePath);
                Debug.Log("0. Create TestDB: Test DB File copied to " + _dbUsePath);
            }
        }
    }

    private void DestroyTestDB()
    {
        // In keep mode nothing is closed or deleted, so the connection stays open and the data
        // remains for inspection.
        if (dontDeleteTestDB)
        {
            return;
        }

        DBBase.CloseConnection();

        if (File.Exists(_dbUsePath))
        {
            File.Delete(_dbUsePath);
            Debug.Log("<color=olive>Test DB: " + _dbUsePath + " deleted.</color>");
        }
    }

    /// <summary>
    /// Each helper below follows one pattern: start a stopwatch, create a new DBMain, run its
    /// coroutine through StartCoroutine&lt;int&gt; and wait on its coroutine handle, then log the
    /// elapsed time.
    /// </summary>
    private IEnumerator ImportData(CoreData data, DBType dbType)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.ImportCoreDataFromDB(data, dbType)).coroutine;

        Debug.Log(sWatch.EndStopwatch("Importing Data from : " + dbType.ToString() + " db completed "));
    }

    /// <summary>
    /// Drops the tables of the working database and creates them again; the order gives empty
    /// tables ready for a full export.
    /// </summary>
    private IEnumerator ResetTables()
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.DeleteTables(DBType.dbUse)).coroutine;
        Debug.Log("Tables deleted.");

        yield return this.StartCoroutine<int>(dbMain.CreateTables(DBType.dbUse)).coroutine;

        Debug.Log("Tables re-created.");

        Debug.Log(sWatch.EndStopwatch("Tables reseted, DeleteTables and CreateTables completed "));
    }

    private IEnumerator ExportData(CoreData data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.ExportCoreDataToDB(data, DBType.dbUse)).coroutine;
        Debug.Log(sWatch.EndStopwatch("2. Exporting Data completed "));
    }

    /// <summary>
    /// Rows are matched by the column named in id, with the dictionary keys as that column's values
    /// and the values as replacement objects.
    /// </summary>
    private IEnumerator UpdateTableRows(string id, Dictionary<object, IDBSaveable> data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.UpdateTableRows(id, data)).coroutine;

        // The logged table name is the lowercased type name of the first value, so an empty
        // dictionary makes First throw after the update has already run.
        Debug.Log(sWatch.EndStopwatch("Updating " + data.Count + " Rows in table: "
            + data.Values.First().GetType().ToString().ToLower() + " completed!"));
    }

    private IEnumerator UpdateTableFields(string tableName, string fieldName, string id, Dictionary<object, object> data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.UpdateTableFields(tableName, fieldName, id, data)).coroutine;

        Debug.Log(sWatch.EndStopwatch("Updating field: " + fieldName + " in table: " + tableName + " completed!"));
    }

    private IEnumerator InsertRows(string tableName, IList<IDBSaveable> data)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.InsertRows(tableName, data)).coroutine;

        Debug.Log(sWatch.EndStopwatch("Insert Rows in table: " + tableName + " completed!"));
    }

    private IEnumerator DeleteRows(string tableName, string id, IList<object> idValue)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.DeleteRows(tableName, id, idValue)).coroutine;

        Debug.Log(sWatch.EndStopwatch("Delete " + idValue.Count + " Rows in table: " + tableName + " completed!"));
    }

    private IEnumerator GetTableFields(DBDataResultSet result, string tableName, string fieldName)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.GetTableFields(result, tableName, fieldName)).coroutine;

        Debug.Log(sWatch.EndStopwatch("Getting field: " + fieldName + " from table: " + tableName + " completed!"));
    }

    private IEnumerator GetTableRows(DBDataResultSet result, string tableName, string id, IList<object> idValues)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.GetTableRows(result, tableName, id, idValues)).coroutine;

        Debug.Log(sWatch.EndStopwatch("Getting rows from table: " + tableName + " completed "));
    }

    private IEnumerator GetAllTableRows(DBDataResultSet result, string tableName)
    {
        StopWatchHelper sWatch = new StopWatchHelper();
        sWatch.StartStopwatch();

        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.GetAllTableRows(result, tableName)).coroutine;

        Debug.Log(sWatch.EndStopwatch("Getting rows from table: " + tableName + " completed "));
    }

    /// <summary>
    /// Overwrites parts of the imported data with known test content, so a later export and import
    /// shows whether each part survives the database round trip.
    /// </summary>
    private void ChangeGameData()
    {
        _data.Counts.Init(0, 1, 2, 3, 4);
        Debug.Log("ChangeGameData: Changed Data for Counts");

        StandingOrder so1 = new StandingOrder(1, 420, new CalDate().GetTimeStamp(), new CalDate(2020, 3, 31).GetTimeStamp(),
            new LocalizableWordWithParameter("Kicker"), 1000, FinanceManager.BookingType.SalariesKicker, FinanceManager.BookingManner.Cost);
        StandingOrder so2 = new StandingOrder(2, 38, new CalDate().GetTimeStamp(), new CalDate(2020, 8, 31).GetTimeStamp(),
            new LocalizableWordWithParameter("Sponsor"), 1000, FinanceManager.BookingType.Sponsors, FinanceManager.BookingManner.Gain);
        StandingOrder so3 = new StandingOrder(3, 111, new CalDate().GetTimeStamp(), new CalDate(2020, 12, 31).GetTimeStamp(),
            new LocalizableWordWithParameter("Salary"), 1000, FinanceManager.BookingType.SalariesStaff, FinanceManager.BookingManner.Cost);

        // Replacing the dictionary drops every imported standing order, leaving only the three
        // below.
        _data.StandingOrders = new Dictionary<FinanceManager.BookingType, Dictionary<int, StandingOrder>>();

        // The outer map is keyed by booking type; the three orders use three different types, so
        // none of these Add calls hits a duplicate key.
        _data.StandingOrders.Add(so1.Type, new Dictionary<int, StandingOrder>());
        _data.StandingOrders.Add(so2.Type, new Dictionary<int, StandingOrder>());
        _data.StandingOrders.Add(so3.Type, new Dictionary<int, StandingOrder>());

        _data.StandingOrders[so1.Type].Add(so1.StandingOrderID, so1);
        _data.StandingOrders[so2.Type].Add(so2.StandingOrderID, so2);
        _data.StandingOrders[so3.Type].Add(so3.StandingOrderID, so3);

        Debug.Log("ChangeGameData: Added Test Data for StandingOrders");

        // Ensures a list exists for each staff type, then adds one generated staff member and one
        // separate candidate to it.
        foreach (StaffConfigs.StaffType staffType in System.Enum.GetValues(typeof(StaffConfigs.StaffType)))
        {
            if (!_data.Staffs.ContainsKey(staffType))
            {
                _data.Staffs.Add(staffType, new List<Staff>());
            }
            _data.Staffs[staffType].Add(GenerateTestStaff(staffType));

            if (!_data.StaffCandidates.ContainsKey(staffType))
            {
                _data.StaffCandidates.Add(staffType, new List<Staff>());
            }
            _data.StaffCandidates[staffType].Add(GenerateTestStaff(staffType));
        }

        Debug.Log("ChangeGameData: Added Test Data for Staff and Staff Candidate List");


        // Needed for Creating Testdata in Kickers Skills as in DBLoader kickerSkills will load by Deserializing
        foreach(Kicker k in _data.Kickers.Values)
        {
            // Goalkeepers get goalkeeper skills and every other position gets field skills, keyed
            // by the kicker's ID.
            if((int)k.Position  == (int)Kicker.Positions.Goalkeeper)
            {
                k.Skills = new GoalKeeperKickerSkills(k.ID);
            }
            else
            {
                k.Skills = new FieldKickerSkills(k.ID);
            }
        }

        // Add Test Data for Users
        Club c1 = new Club(0);
        int id1 = 1;
        User u1 = new User(id1, c1, new Difficulty(), CoreSystem.StrengthSystems.thirteen);
        // User 1 keeps the play style type it already has selected, but with the offensive tactic
        // in the opponent's half set to always shoot.
        PlayStyle ps1 = new PlayStyle(u1.userSettings.GetSelectedPlayStyle().PlayStyleType);
        ps1.SetOffensiveOpponentHalfTactic(Enums.Tactics.PlayStyle.OffensiveOpponentHalf.AlwaysShoot);
        u1.userSettings.SetPlayStyleSettings(ps1);
        _data.Users.Add(id1, u1);

        Club c2 = new Club(1);
        int id2 = 2;
        // User 2 gets two play styles with the same tactic, and Block is then chosen as the
        // selected one.
        User u2 = new User(id2, c2, new Difficulty(), CoreSystem.StrengthSystems.thirteen);
        PlayStyle ps2 = new PlayStyle(Enums.Tactics.PlayStyle.ID.Block);
        PlayStyle ps3 = new PlayStyle(Enums.Tactics.PlayStyle.ID.Counter);

        ps2.SetOffensiveOpponentHalfTactic(Enums.Tactics.PlayStyle.OffensiveOpponentHalf.AlwaysShoot);
        ps3.SetOffensiveOpponentHalfTactic(Enums.Tactics.PlayStyle.OffensiveOpponentHalf.AlwaysShoot);
        u2.userSettings.SetPlayStyleSettings(ps2);
        u2.userSettings.SetPlayStyleSettings(ps3);
        u2.userSettings.SelectedPlayStyle = Enums.Tactics.PlayStyle.ID.Block;
        _data.Users.Add(id2, u2);

        GameDesignData.PlayStyleSettings.EmptyDefaultPlayStyle();

        Debug.Log("ChangeGameData: completed!");
    }

    /// <summary>
    /// Builds a staff member of the concrete class for the given type, with empty names and zero
    /// values, then fills in random face, talent, age, country and skills. Unknown types log an
    /// error and return null.
    /// </summary>
    private Staff GenerateTestStaff(StaffConfigs.StaffType staffType)
    {
        Staff newStaff;
        StaffConfigs staffConfigs = GameDesignData.Staff;

        switch (staffType)
        {
            case StaffConfigs.StaffType.CoTrainer:
                int penalScore = 100;
                int cornerScore = 100;
                newStaff = new CoTrainer("", "", 0, new Country(), 0, 0, 0, new CalDate(), penalScore, cornerScore, 0);
                break;
            case StaffConfigs.StaffType.StaminaTrainer:
                newStaff = new StaminaTrainer("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.GoalkeeperTrainer:
                newStaff = new GoalkeeperTrainer("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.YouthTrainer:
                newStaff = new YouthTrainer("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.Doctor:
                newStaff = new Doctor("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.PhysioTherapist:
                newStaff = new PhysioTherapist("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.Psychologist:
                newStaff = new Psychologist("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.Chefscout:
                newStaff = new ChefScout("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.Scout:
                newStaff = new SecondScout("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.SalesManager:
                newStaff = new SalesManager("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            case StaffConfigs.StaffType.SalesTeam:
                newStaff = new SalesTeam("", "", 0, new Country(), 0, 0, 0, new CalDate(), 0);
                break;
            default:
                Debug.LogError("Error: Can't create staff instance of type: " + staffType + "! Staff type is not defined!");
                return null;
        }

        // Unity's integer Random.Range excludes the upper bound, so FaceID falls between 0 and 9.
        newStaff.FaceID = Random.Range(0, 10);

        // Talent is drawn between the two configured boundaries, and age is then derived from it.
        newStaff.Talent = Random.Range(staffConfigs.Data.TalentBoundaries[0], staffConfigs.Data.TalentBoundaries[1]);
        newStaff.Age = StaffGeneratorHelper.CalculateAge(newStaff.Talent);

        // Picks any index from 0 to Count - 1, so the imported data must already contain
        // countries.
        newStaff.NativeCountry = _data.Countries[Random.Range(0, _data.Countries.Count)];

        List<StaffSkillObject> staffSkillList = StaffGeneratorHelper.GetSkillListForType(newStaff.Occupation);

        if(staffSkillList != null && staffSkillList.Count > 0)
        {
            int staffSkillCount = staffSkillList.Count;
            BitArray skillBits = new BitArray(staffSkillCount);

            // Sets two fixed bits as a skill mask. Mathf.Round rounds halves to even: with 5
            // skills, 2.5 becomes 2 and 1.25 becomes 1, so bits 2 and 1 are set. With 1 skill,
            // both indices are 0 and only one bit is set.
            skillBits[(int)Mathf.Round(staffSkillCount / 2f)] = true;
            skillBits[(int)Mathf.Round(staffSkillCount / 4f)] = true;

            newStaff.Skills = KickerGeneratorHelper.BitArrayToInt(skillBits);
        }  
        else
        {
            // no skills available for Staff Type or no skills defined for staff type! skillvalue = 0 (binary 0000)
            newStaff.Skills = 0;
        }

        return newStaff;
    }

    /// <summary>
    /// Imports from the working database, rebuilds the tables, writes the same data back, and
    /// imports once more to confirm that an export can be read again.
    /// </summary>
    private IEnumerator ReimportTester(CoreData data)
    {
        DBMain dbMain = new DBMain();
        yield return this.StartCoroutine<int>(dbMain.ImportCoreDataFromDB(data, DBType.dbUse)).coroutine;
        Debug.Log("Game Data imported from Database Data.");

        // ResetTables is this class's own helper, so it also logs its timing between the import
        // and the export.
        yield return this.StartCoroutine<int>(ResetTables()).coroutine;
        yield return this.StartCoroutine<int>(dbMain.ExportCoreDataToDB(data, DBType.dbUse)).coroutine;
        Debug.Log("Tables filled with actual Game Data.");

        // This reassigns only the local parameter, so the last import fills a new object that the
        // caller never sees, and the caller's CoreData keeps the first import.
        data = new CoreData();
        yield return this.StartCoroutine<int>(dbMain.ImportCoreDataFromDB(data, DBType.dbUse)).coroutine;
        Debug.Log("Actual Game Data replaced with Database Data.");
    }


    /// <summary>
    /// Logs the Counts values so that runs before and after the export and reimport can be compared
    /// by eye in the console.
    /// </summary>
    private void CheckData()
    {
        Debug.Log("Check Counts Data: ");
        Debug.Log("Seasons: " + _data.Counts.Seasons);
        Debug.Log("SeasonalTurns: " + _data.Counts.SeasonalTurns);
        Debug.Log("Turns: " + _data.Counts.Turns);
        Debug.Log("BankStatementCounter: " + _data.Counts.BankStatementCounter);
        Debug.Log("ActivePlayerID: " + _data.Counts.ActivePlayerID);
        Debug.Log("");
        Debug.Log("");
        Debug.Log("");
        Debug.Log("Check StandingOrder Data: ");
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine; yielding a nested IEnumerator waits for it
    /// to finish, so the suites run one after the other.
    /// </summary>
    IEnumerator Start()
    {
        // Both suites share this instance; the basic suite replaces it again partway through.
        _data = new CoreData();

        Debug.Log("START: EXECUTING DB TEST CASES");

        if(testBasicFeatures)
        {
            Debug.Log("START: DB BASIC FEATURES TEST CASES");
            yield return DataBaseTestcases();
        }

        if(testLiveUpdateFeatures)
        {
            Debug.Log("START: DB LIVE FEATURES TEST CASES");
            yield return DataBaseLiveFeaturesTestcases();
        }
        
        Debug.Log("START: FINISHED DB TEST CASES");

        yield return null;
    }



    private IEnumerator DataBaseTestcases()
    {
        CreateTestDB();

        // The first import reads from the untouched base database, so the test data is added on
        // top of the shipped content.
        yield return this.StartCoroutine<int>(ImportData(_data, DBType.dbBase)).coroutine;

        ChangeGameData();

        // This first check shows the values changed in memory, before anything is written back.
        CheckData();
        
        // The tables are rebuilt before export so the written rows come only from the changed
        // in-memory data.
        yield return this.StartCoroutine<int>(ResetTables()).coroutine;
        yield return this.StartCoroutine<int>(ExportData(_data)).coroutine;

        CheckData();

        // A fresh CoreData ensures the reimport starts from nothing, not from the changed values.
        _data = new CoreData();

        yield return this.StartCoroutine<int>(ReimportTester(_data)).coroutine;

        CheckData();

        DestroyTestDB();
    }



    /// <summary>
    /// Each check below resets allright and logs success or failure in color; a failed check does
    /// not stop the later ones.
    /// </summary>
    private IEnumerator DataBaseLiveFeaturesTestcases()
    {
        bool allright = true;
        CreateTestDB();

        // Add different counts datasets
        List<IDBSaveable> newCountsEntries = new List<IDBSaveable>
        {
            new Counts(1,1,2,3), new Counts(2,4,5,6), new Counts(3,7,8,9)
        };

        // Getting all counts entries
        DBDataResultSet result = new DBDataResultSet(typeof(Counts));
        // The row count before inserting is the baseline for checking the insert.
        yield return this.StartCoroutine<int>(GetAllTableRows(result, "Counts")).coroutine;
        IList resultList = result.GetResultObjectList();
        int oldRowCount = resultList.Count;

        // Insert new counts entries
        yield return this.StartCoroutine<int>(InsertRows("Counts", newCountsEntries)).coroutine;

        // Getting all counts entries
        result = new DBDataResultSet(typeof(Counts));
        yield return this.StartCoroutine<int>(GetAllTableRows(result, "Counts")).coroutine;
        resultList = result.GetResultObjectList();

        // Checking Insert
        allright = (resultList.Count == (oldRowCount + newCountsEntries.Count) ? true : false);

        if (allright) { Debug.Log("<color=green>Test Insert Rows SUCCESSFUL!</color>"); }
        else { Debug.Log("<color=red>Test Insert Rows FAILED!</color>"); }

        // Update counts Turns field for the three inserted entries
        Dictionary<object, object> fieldUpdates = new Dictionary<object, object>();
        // Keys are Seasons values and values are new Turns values; for example, the row whose
        // Seasons is 2 should then read Turns 888.
        fieldUpdates.Add(1, 777);
        fieldUpdates.Add(2, 888);
        fieldUpdates.Add(3, 999);

        yield return this.StartCoroutine<int>(UpdateTableFields("Counts", "Turns", "Seasons", fieldUpdates)).coroutine;

        // Getting the updated counts entries
        result = new DBDataResultSet(typeof(Counts));
        yield return this.StartCoroutine<int>(GetTableRows(result, "Counts", "Seasons", 
            new List<object> {1, 2, 3})).coroutine;
        resultList = result.GetResultObjectList();

        allright = true;
        foreach (Counts c in resultList)
        {
            // c.Seasons is boxed to look up the object key; boxed integers compare by value, so 2
            // finds the entry stored under 2.
            if(c.Turns != (int)fieldUpdates[c.Seasons]) { allright = false; }
        }

        if (allright) { Debug.Log("<color=green>Test Update Table Fields SUCCESSFUL!</color>"); }
        else { Debug.Log("<color=red>Test Update Table Fields FAILED!</color>"); }


        // Whole replacement rows, again keyed by the Seasons value, which UpdateTableRows uses to
        // match rows.
        Dictionary<object, IDBSaveable> updateDataSet = new Dictionary<object, IDBSaveable>();
        updateDataSet.Add(1, new Counts(1, 10, 11, 12));
        updateDataSet.Add(2, new Counts(2, 13, 14, 15));
        updateDataSet.Add(3, new Counts(3, 16, 17, 18));

        yield return this.StartCoroutine<int>(UpdateTableRows("Seasons", updateDataSet)).coroutine;

        // Getting all counts entries
        result = new DBDataResultSet(typeof(Counts));
        yield return this.StartCoroutine<int>(GetTableRows(result, "Counts", "Seasons",
            new List<object> { 1, 2, 3 })).coroutine;
        resultList = result.GetResultObjectList();

        Debug.Log("result list count: " + resultList.Count);
        allright = true;
        foreach (Counts c in resultList)
        {
            foreach (string fieldName in c.GetSaveableData().Keys.ToList())
            {
                // Each saveable key is checked as a public field and as a public property, and
                // compared by Equals with the expected object for the same Seasons; keys that are
                // neither are skipped.
                if (c.GetType().GetField(fieldName) != null && !c.GetType().GetField(fieldName).GetValue(c).Equals(updateDataSet[c.Seasons].GetType().GetField(fieldName).GetValue(updateDataSet[c.Seasons])))
                {
                    allright = false;
                }
                if (c.GetType().GetProperty(fieldName) != null && !c.GetType().GetProperty(fieldName).GetValue(c).Equals(updateDataSet[c.Seasons].GetType().GetProperty(fieldName).GetValue(updateDataSet[c.Seasons])))
                {
                    allright = false;
                }
            }
        }

        if (allright) { Debug.Log("<color=green>Test Update Table Rows SUCCESSFUL!</color>"); }
        else { Debug.Log("<color=red>Test Update Table Rows FAILED!</color>"); }

        result = new DBDataResultSet(typeof(Counts));
        yield return this.StartCoroutine<int>(GetTableFields(result, "counts", "Turns")).coroutine;
        Debug.Log("Counts Turns GetFields result:");

        // Each Turns value is read back from the field list and cast to int when logged.
        resultList = result.GetFieldValueList("Turns");
        for (int i = 0; i < resultList.Count; i++)
        {
            Debug.Log("Counts Entry " + i);
            Debug.Log("Turns: " + (int)resultList[i]);
        }

        result = new DBDataResultSet(typeof(Counts));
        yield return this.StartCoroutine<int>(GetTableRows(result, "counts", "Seasons", new List<object> { 1, 2, 3 })).coroutine;

        resultList = result.GetResultObjectList();
        for (int i = 0; i<resultList.Count;i++)
        {
            Counts count = (Counts)resultList[i];
            Debug.Log("Counts Entry:");
            Debug.Log("Seasons: " + count.Seasons);
            Debug.Log("Turns: " + count.Turns);
            Debug.Log("SeasonalTurns: " + count.SeasonalTurns);
            Debug.Log("BankStatmentCounter: " + count.BankStatementCounter);
            Debug.Log("ActivePlayerID: " + count.ActivePlayerID);
        }

        result = new DBDataResultSet(typeof(Counts));
        // The count of this result becomes the baseline for the delete check below.
        yield return this.StartCoroutine<int>(GetTableRows(result, "Counts", null, null)).coroutine;
        resultList = result.GetResultObjectList();
        oldRowCount = resultList.Count;

        yield return this.StartCoroutine<int>(DeleteRows("Counts", "Seasons", 
            new List<object> { 1, 2, 3 })).coroutine;

        result = new DBDataResultSet(typeof(Counts));
        yield return this.StartCoroutine<int>(GetAllTableRows(result, "Counts")).coroutine;
        resultList = result.GetResultObjectList();

        // The delete passes only if exactly as many rows disappear as were inserted earlier.
        allright = (resultList.Count == (oldRowCount - newCountsEntries.Count) ? true : false);

        if (allright) { Debug.Log("<color=green>Test Delete Rows SUCCESSFUL!</color>"); }
        else { Debug.Log("<color=red>Test Delete Rows FAILED!</color>"); }


        // Test Empty and Null Values!
        List<IDBSaveable> newEntries = new List<IDBSaveable>();
        // Create new entry with Empty and Null values
        DatabaseTest entry = new DatabaseTest() { ID = 42, someString = null, otherString = "" };
        // The CREATE statement below stores the date in two columns, a timestamp and an event
        // value.
        entry.date = new CalDate(2020, 3, 3, EventDefinitions.Season.Vacation);
        newEntries.Add(entry);

        // Each action runs against the static DBBase connection; the command is stored in the
        // shared dbcmd field and disposed by the using block.
        List<System.Action> queries = new List<System.Action>
        {
            new System.Action(() =>
                {
                    DBBase.dbcmd = DBBase.dbconn.CreateCommand();
                    using (DBBase.dbcmd)
                    {
                        DBBase.dbcmd.CommandText = "CREATE TABLE IF NOT EXISTS databasetest(ID INTEGER, someString TEXT, otherString TEXT, date_TimeStamp TEXT, date_Event INTEGER)";
                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                 })
        };

        // try create a new table to test inserting entry with Empty and Null values
        yield return this.StartCoroutine<int>(DBBase.ExecuteQuery(queries, DBType.dbUse)).coroutine;

        yield return this.StartCoroutine<int>(InsertRows("DatabaseTest", newEntries)).coroutine;

        result = new DBDataResultSet(typeof(DatabaseTest));
        yield return this.StartCoroutine<int>(GetAllTableRows(result, "DatabaseTest")).coroutine;

        allright = true;
        // Mapping rows back to objects is where null or empty values would fail, so any exception
        // there marks this test as failed.
        try { resultList = result.GetResultObjectList(); }
        catch(System.Exception e)
        {
            Debug.LogError("Error: Can't get empty/null values from table: DatabaseTest! Error message: " + e.StackTrace);
            allright = false;
        }

        if (allright)
        {
            // Runs only when mapping succeeded, so resultList here holds the DatabaseTest rows
            // rather than the earlier Counts list.
            for (int i = 0; i < resultList.Count; i++)
            {
                DatabaseTest entry2 = (DatabaseTest)resultList[i];
                Debug.Log("DatabaseTest Entry:");
                Debug.Log("ID: " + entry2.ID);
                Debug.Log("someString: null");
                Debug.Log("otherString: " + entry2.otherString);
                Debug.Log("date: " + entry2.date.ToString("d"));
                Debug.Log("event: " + entry2.date.Event);
            }
            Debug.Log("<color=green>Test Empty and Null Values SUCCESSFUL!</color>");
        }
        else { Debug.Log("<color=red>TestTest Empty and Null Values FAILED!</color>"); }

        // The scratch table is not dropped; the whole file is removed unless keep mode is on.
        DestroyTestDB();

        yield return null;
    }
}
