/*
 * Holds one manager profile: current club and coach, difficulty, game mode, settings, inbox,
 * jersey, ticket and merchandise data, and counters taken from speeches. Json.NET serializes it
 * field by field, including private fields and property backing fields. Four constructors cover
 * start-menu creation, difficulty-only setup, and setup with a club or with a coach. Each creates
 * fresh settings, jerseys and inbox and selects the long-balls play style. Save writes ten
 * parameters, and the DataRow Load reads them back, mapping club ID -1 to no club.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using StateMachines.MatchViewStates;
using Inbox;


[JsonObject(MemberSerialization.Fields)]
public class User : ISaveGame
{
    public int userID;
    public Club currentClub;
    public Coach UserCoach;
    public Difficulty difficulty;
    public int difficultyID;
    public TicketDataHolder ticketDataHolder = new TicketDataHolder();
    public MerchandiseUserSettings merchUserSettings = new MerchandiseUserSettings();
    public List<MerchandiseProduct> ProductListHolder = new List<MerchandiseProduct>();

    public UserSettings userSettings;
    public int GameSavedCount;

    public enum GameMode { None, FoundClub, RandomClub, SelectClub, SwitchClub, RealManagerCareer }
    public GameMode CurrentGameMode;
    public bool ModeIsFavouriteClub;
    public bool LicensesFulfilled = true;

    public JerseyHolder JerseyHolder
    {
        get => jerseyHolder;
        set => jerseyHolder = value;
    }

    /// <summary>
    /// Returns the array itself, so callers see later counter values and can change them.
    /// </summary>
    public int[] CounterSpeechList => CounterSpeech;

    public int MonthOfLastContractCancellationTry = 0;
    public Dictionary<long, List<InboxDataContainer>> InboxItems;

    private JerseyHolder jerseyHolder;
    public CoreSystem.StrengthSystems StrengthSystem { get; set; }
    /// <summary>
    /// Holds nine slots, which SaveCounterFromSpeech fills in order.
    /// </summary>
    private int[] CounterSpeech = new int[9];
    public CoreSystem.SalaryTypes weeklySalary;
    public CoreSystem.SalaryTypes lastSalaryType;
    public int lastCurrency = 0;
    public int CoachID;
    /// <summary>
    /// Only the parameterless constructor sets this, from start-menu data. While it is true, the
    /// DataRow Load keeps the salary and currency values taken from the start menu instead of the
    /// saved ones.
    /// </summary>
    private bool firstTime = false;


    /// <summary>
    /// Reads salary types, currency and the first-time flag from StartMenuControl.Instance, which
    /// must exist. userID has no initializer and is still 0 here, so it becomes 1.
    /// </summary>
    public User()
    {
        if (userID == 0)
        {
            userID = 1;
        }

        this.currentClub = new Club();
        this.JerseyHolder = new JerseyHolder();
        this.userSettings = new UserSettings();
        InboxItems = new Dictionary<long, List<InboxDataContainer>>();
        this.userSettings.SelectedPlayStyle = Enums.Tactics.PlayStyle.ID.LongBalls;
        StrengthSystem = CoreSystem.StrengthSystems.thirteen;
        weeklySalary = StartMenuControl.Instance.Data.weeklySalary;
        lastSalaryType = StartMenuControl.Instance.Data.lastSalary;
        firstTime = StartMenuControl.Instance.Data.firstTime;
        lastCurrency = StartMenuControl.Instance.Data.currencyID;
    }
    /// <summary>
    /// Leaves currentClub null and does not read start-menu data; userID becomes 1 as in the
    /// parameterless constructor.
    /// </summary>
    public User(Difficulty selectedDifficulty, CoreSystem.StrengthSystems selectedStrengthSystems)
    {
        if (userID == 0)
        {
            userID = 1;
        }

        this.JerseyHolder = new JerseyHolder();
        this.userSettings = new UserSettings();
        InboxItems = new Dictionary<long, List<InboxDataContainer>>();
        this.difficulty = selectedDifficulty;
        this.StrengthSystem = selectedStrengthSystems;
        this.userSettings.SelectedPlayStyle = Enums.Tactics.PlayStyle.ID.LongBalls;
    }

    public User(int uid, Club club, Difficulty selectedDifficulty, CoreSystem.StrengthSystems selectedStrengthSystems)
    {
        this.userID = uid;
        this.currentClub = club;
        this.difficulty = selectedDifficulty;
        this.JerseyHolder = new JerseyHolder();
        this.userSettings = new UserSettings();
        InboxItems = new Dictionary<long, List<InboxDataContainer>>();
        this.userSettings.SelectedPlayStyle = Enums.Tactics.PlayStyle.ID.LongBalls;
        this.StrengthSystem = selectedStrengthSystems;
    }

    /// <summary>
    /// Differs from the club overload only in storing a coach instead of a club, which leaves
    /// currentClub null.
    /// </summary>
    public User(int uid, Coach coach, Difficulty selectedDifficulty, CoreSystem.StrengthSystems selectedStrengthSystems)
    {
        this.userID = uid;
        this.UserCoach = coach;
        this.difficulty = selectedDifficulty;
        this.JerseyHolder = new JerseyHolder();
        this.userSettings = new UserSettings();
        InboxItems = new Dictionary<long, List<InboxDataContainer>>();
        this.userSettings.SelectedPlayStyle = Enums.Tactics.PlayStyle.ID.LongBalls;
        this.StrengthSystem = selectedStrengthSystems;
    }



    /// <summary>
    /// Flattens the speeches into CounterSpeech in key order 0, 1, 2 and so on. With 4 speeches
    /// under key 0 and 5 under key 1, slots 0–3 and 4–8 are filled. Keys must run from 0 to Count -
    /// 1, or the lookup throws KeyNotFoundException. More than nine speeches in all throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void SaveCounterFromSpeech(Dictionary<int, List<SpeechValue>> dictionary)
    {
        var counter = 0;
        for (int i = 0; i < dictionary.Count; i++)
        {
            foreach (var speech in dictionary[i])
            {
                CounterSpeech[counter] = speech.GetCounter();
                counter++;
            }
        }
    }

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
            int tempClubID = Convert.ToInt32(dataRow["ClubID"]);
            object itemGameSavedCount = dataRow["GameSavedCount"];
            object itemGameModeDen = dataRow["GameModeID"];

            // Null GameSavedCount and GameModeID columns fall back to 0, which casts to
            // GameMode.None.
            int tempGameSavedCount = DBNull.Value != itemGameSavedCount ? System.Convert.ToInt32(itemGameSavedCount) : 0;
            int tempGameModeID = DBNull.Value != itemGameModeDen ? System.Convert.ToInt32(itemGameModeDen) : 0;

            // A ClubID of -1, which Save writes for a user without a club, loads as no club. Any
            // other ID must be a key in the temporary data's Clubs.
            Club tempCurrentClub = tempClubID != -1 ? tempCoreData.Clubs[tempClubID] : null;
            ModeIsFavouriteClub = DBNull.Value != dataRow["ModeIsFavouriteClub"] ? System.Convert.ToBoolean(dataRow["ModeIsFavouriteClub"]) : false;

            // StrengthSystem is saved as the enum name, so it parses back by name. An unparsable
            // value leaves the constructor's setting in place.
            if(Enum.TryParse<CoreSystem.StrengthSystems>(dataRow["StrengthSystem"].ToString(), out CoreSystem.StrengthSystems systems)) StrengthSystem = systems;

            if (firstTime == false)
            {
                if (Enum.TryParse<CoreSystem.SalaryTypes>(dataRow["WeeklySalary"].ToString(), out CoreSystem.SalaryTypes salary)) this.weeklySalary = salary;
                if (Enum.TryParse<CoreSystem.SalaryTypes>(dataRow["LastSalaryType"].ToString(), out CoreSystem.SalaryTypes type)) this.lastSalaryType = type;
                if (int.TryParse(dataRow["LastCurrency"].ToString(), out int currency)) this.lastCurrency = currency;
            }

            this.userID = Convert.ToInt32(dataRow["UserID"]);
            this.difficultyID = Convert.ToInt32(dataRow["DifficultyID"]);
            this.currentClub = tempCurrentClub;
            this.GameSavedCount = tempGameSavedCount;
            this.CurrentGameMode = (GameMode) tempGameModeID;
            this.CoachID = Convert.ToInt32(dataRow["CoachID"]);

        return true;
    }

    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        // Reads its columns through DBBase.reader. ClubID is looked up directly, so it must be a
        // key in Clubs. Strength system and salary data are not read here.
        int userIDOrdinal = DBBase.reader.GetOrdinal("UserID");
        int clubIDOrdinal = DBBase.reader.GetOrdinal("ClubID");
        int DifficultyIDOrdinal = DBBase.reader.GetOrdinal("DifficultyID");
        int GameSavedCountOrdinal = DBBase.reader.GetOrdinal("GameSavedCount");
        int GameModeIDOrdinal = DBBase.reader.GetOrdinal("GameModeID");
        int CoachIDOrdinal = DBBase.reader.GetOrdinal("CoachID");
        int tempUserID = DBBase.reader.GetInt32(userIDOrdinal);
        int tempClubID = DBBase.reader.GetInt32(clubIDOrdinal);
        int tempDifficultyID = DBBase.reader.GetInt32(DifficultyIDOrdinal);
        int tempGameSavedCount = DBBase.reader.IsDBNull(GameSavedCountOrdinal) ? 0 : DBBase.reader.GetInt32(GameSavedCountOrdinal);
        int tempGameModeID = DBBase.reader.IsDBNull(GameModeIDOrdinal) ? 0 : DBBase.reader.GetInt32(GameModeIDOrdinal);
        int tempCoachID = DBBase.reader.GetInt32(CoachIDOrdinal);

        Club tempCurrentClub = tempCoreData.Clubs[tempClubID];

        userID = tempUserID;
        difficultyID = tempDifficultyID;
        currentClub = tempCurrentClub;
        GameSavedCount = tempGameSavedCount;
        CurrentGameMode = (GameMode) tempGameModeID;
        CoachID = tempCoachID;
        return true;
    }

    public void Save(IDbCommand dbcmd,List<string> parameters)
    {
            DBBase.SetParameterValue(parameters[0], this.userID);
            DBBase.SetParameterValue(parameters[1], this.currentClub?.ID ?? -1);
            DBBase.SetParameterValue(parameters[2], this.difficultyID);
            DBBase.SetParameterValue(parameters[3], this.GameSavedCount);
            DBBase.SetParameterValue(parameters[4], (int)this.CurrentGameMode);
            DBBase.SetParameterValue(parameters[5], this.StrengthSystem.ToString());
            // Salary and currency come from the current user's settings rather than this
            // instance's fields. They are written as strings, which the DataRow Load parses back
            // into this user's own fields.
            DBBase.SetParameterValue(parameters[6], GameManager.Instance.GetCurrentUser().userSettings.weeklySalary.ToString());
            DBBase.SetParameterValue(parameters[7], GameManager.Instance.GetCurrentUser().userSettings.lastSalaryType.ToString());
            DBBase.SetParameterValue(parameters[8], GameManager.Instance.GetCurrentUser().userSettings.lastCurrency.ToString());
            DBBase.SetParameterValue(parameters[9], this.CoachID);
        
        dbcmd.ExecuteNonQuery();
    }
}
