using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using CoreSystem;
using LeaguesV2;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the choices made while setting up a new game, plus the data loaded at app start that later
/// goes to the game's core data.
/// </summary>
public class NewGameData
{
    #region VARIABLES

    private Country selectedCountry;

    public Dictionary<int, User> Users = new Dictionary<int, User>();
    public Dictionary<int, Coach> Coaches = new Dictionary<int, Coach>();

    public Dictionary<int, Country> selectableCountries = new Dictionary<int, Country>();
    public Dictionary<int, Club> selectableClubs = new Dictionary<int, Club>();

    public Dictionary<int, Club> allClubs = new Dictionary<int, Club>();

    // All countries in the game. Indexed by country ID. May not contain duplicate countries!
    public Dictionary<int, Country> AllCountriesForNationality = new Dictionary<int, Country>();

    // Kicker and coach data loaded on app start.
    // These values can be copied and handed down to the CoreData.
    public Dictionary<int, Kicker> kickerData = new Dictionary<int, Kicker>();
    public Dictionary<int, Coach> coachesData = new Dictionary<int, Coach>();

    public User selectedUser;
    public Coach userCoach;

    // Selected Campaign
    public User.GameMode selectedGameMode;

    public ILeague selectedLeague;

    // Selected Club
    public Club selectedClub;

    // Selected Salary
    public int selectedSalary;

    // Stores Players favourite club and country
    public Country selectedFavouriteCountry;
    public Club selectedFavouriteClub;

    // Data needed for new competitions
    public CompetitionData CompData;
    
    // Saving the last selector position so it can be reset after the currency or strength system is chosen and not reset to the champ selection
    public Vector3 currentSelectorPosition;

    // Determines if the strength system will be visible in the game.
    public bool strengthSystem = false;
    

    public SalaryTypes weeklySalary;
    public SalaryTypes lastSalary;
    
    // Currency-management
    public bool firstTime = false;
    public int currencyID = 0;
    public List<CurrencyValues> currencies = new List<CurrencyValues>();

    #endregion

    public Country SelectedCountry
    {
        get { return selectedCountry; }
        set { selectedCountry = value; }
    }

    public NewGameData()
    {
        selectedGameMode = User.GameMode.None;

        CompData = new CompetitionData();

        // Default selector position; setting it here means a new setup starts from the same place
        // on screen.
        currentSelectorPosition = new Vector3(-62.7f, -19.3f, 100f);
    }

    public SaveGameSnippetHolder SaveGameSnippetHolder = new SaveGameSnippetHolder();

    /// <summary>
    /// Per-club figures cached for the selection GUI, keyed by the Club object in ClubInfoDict.
    /// </summary>
    public struct ClubInfo
    {
        public int position;
        public decimal totalWorth;
        public float avgStrength;
    }


    // GUI related

    public Dictionary<Club, ClubInfo> ClubInfoDict = new Dictionary<Club, ClubInfo>();
}

/// <summary>
/// Fields-only serialization; the static LeagueIDLength below is the value that changes stored
/// league ids.
/// </summary>
[JsonObject(MemberSerialization.Fields)]
public static class RulesStore
{
    //WARNING: Changing this may DESTROY current Save Games! Only change this if you know what you're doing.
    public static int LeagueIDLength = 16;

    /// <summary>
    /// The numbers are fixed by hand, and stored data may refer to them, so existing values must
    /// not be renumbered.
    /// </summary>
    public enum LeagueID
    {
        ForeignLeague = 0,
        FirstLeague = 1,
        SecondLeague = 2,
        ThirdLeague = 3,
        FourthLeague = 4,
        FifthLeague = 5,
        SixthLeague = 6,
        SeventhLeague = 7,
        EighthLeague = 8,
        AmateurCup = 9,
        NationalCup = 10,
        ChampionsLeague = 11,
        EuropaLeague = 12,
        WorldCup = 13,
        EuropaCup = 14,
        YouthLeague = 15
    }
}

public class SaveGameSnippetHolder
{
    /// <summary>
    /// Constructor
    /// </summary>
    public SaveGameSnippetHolder()
    {
        this.SaveGameSnippets = new List<SaveGameSnippet>();
        this.CurrentSaveGameSnippet = new SaveGameSnippet();
    }

    /// <summary>
    /// Contains all save game snippets that exist, for display on the load menu page. (See SaveGameSnippetHolder.FindSaveGames)
    /// </summary>
    public List<SaveGameSnippet> SaveGameSnippets { get; private set; }

    /// <summary>
    /// Contains save game snippet data of the CURRENT session. Used to construct the save snippet for this session that is to be saved in a db.
    /// </summary>
    public SaveGameSnippet CurrentSaveGameSnippet;

    /// <summary>
    /// Finds and loads all save game snippets that were stored in the save game dbs.
    /// </summary>
    public IEnumerator FindSaveGames(CoreData Data)
    {
        // Clear all the old snippets, so no duplicates will appear.
        SaveGameSnippets.Clear();
        
        List<string> dbPaths;
        
        // The folder is created first so GetFiles does not fail on a fresh install; with no .db
        // files both loops run zero times.
        var path = Application.persistentDataPath + "/SaveGames/";
        
        System.IO.Directory.CreateDirectory(path);

        Debug.Log(path);
        
        DirectoryInfo info = new DirectoryInfo(path);
        List<FileInfo> fileInfo = info.GetFiles("*.db").ToList();

        dbPaths = new List<string>();
        
        foreach (var file in fileInfo)
        {
            // Only the file name without ".db" is kept, because SelectSaveGameDB takes a database
            // name, not a path.
            dbPaths.Add(System.IO.Path.GetFileNameWithoutExtension(file.FullName));
        }
        
        foreach (var dbName in dbPaths)
        {
            // Databases are imported one at a time; each call selects a different save database,
            // so running them in parallel would mix them up.
            yield return ImportSaveGameSnippetsFromDB(Data, dbName);
        }

        yield break;
    }

    /// <summary>
    /// Same scan as FindSaveGames, but fills NewGameData for the main menu, before any CoreData
    /// exists.
    /// </summary>
    public IEnumerator FindSaveGamesForMainMenu(NewGameData Data)
    {
        // Clear all the old snippets, so no duplicates will appear.
        SaveGameSnippets.Clear();
        
        List<string> dbPaths;
        
        var path = Application.persistentDataPath + "/SaveGames/";
        
        System.IO.Directory.CreateDirectory(path);
        
        DirectoryInfo info = new DirectoryInfo(path);
        List<FileInfo> fileInfo = info.GetFiles("*.db").ToList();

        dbPaths = new List<string>();
        
        foreach (var file in fileInfo)
        {
            dbPaths.Add(System.IO.Path.GetFileNameWithoutExtension(file.FullName));
        }
        
        foreach (var dbName in dbPaths)
        {
            yield return ImportSaveGameSnippetsFromDBForMainGame(Data, dbName);
        }

        yield break;
    }
    
    /// <summary>
    /// Gathers save game data to construct a save game snippet, that in turn will be saved in a db to display save games on the load game page.
    /// </summary>
    public void SaveCurrentSaveGameSnippet(User user, string saveFileName, string description)
    {
        // A fresh snippet is created each time, so PlayDurationSeconds below starts at zero and
        // holds only the time since the level loaded.
        this.CurrentSaveGameSnippet = new SaveGameSnippet();

        // Always written as 0, so older readers still find a value in this field.
        CurrentSaveGameSnippet.SavedSlotID = 0; // No longer used

        // The user is part of the game manager data, so we get the user id this way.
        CurrentSaveGameSnippet.UserID = user.userID;

        CurrentSaveGameSnippet.PlayDurationSeconds += Time.timeSinceLevelLoad;

        // The current date of the CoreData
        CurrentSaveGameSnippet.CurrentDateInGame = GameManager.Instance.Calendar.GetCurrentDateAsDateTime();

        CurrentSaveGameSnippet.SaveGameDateRealLife = new DateData();

        CurrentSaveGameSnippet.NationID = user.currentClub.Nation.ID;

        CurrentSaveGameSnippet.CoachFirstName = user.currentClub.Coach.FirstName;
        CurrentSaveGameSnippet.CoachLastName = user.currentClub.Coach.LastName;
        CurrentSaveGameSnippet.CoachIconID = user.currentClub.Coach.iconID;

        CurrentSaveGameSnippet.CoachLevel = user.currentClub.Coach.Level;

        CurrentSaveGameSnippet.ClubID = user.currentClub.ID;
        CurrentSaveGameSnippet.ClubName = user.currentClub.Name;

        CurrentSaveGameSnippet.CurrentLeagueName = user.currentClub.CurrentLeague.Name;
        // Needs user.currentClub and its coach, nation and league to be set; any null here throws
        // before the snippet is complete.
        CurrentSaveGameSnippet.LeaguePosition = user.currentClub.CurrentLeague.GetPositionOfClub(user.currentClub);

        CurrentSaveGameSnippet.DifficultyID = user.difficultyID;

        CurrentSaveGameSnippet.GameMode = user.CurrentGameMode;

        CurrentSaveGameSnippet.GameSavedCount = user.GameSavedCount;

        CurrentSaveGameSnippet.MajorVersion = AppVersionReader.Version.MajorVersion;
        CurrentSaveGameSnippet.MinorVersion = AppVersionReader.Version.MinorVersion;
        CurrentSaveGameSnippet.RevisionNumber = AppVersionReader.Version.RevisionNumber;
        CurrentSaveGameSnippet.BuildNumber = AppVersionReader.Version.BuildNumber;

        // The stored path is the file name plus ".db", matching the "*.db" filter used when
        // scanning for saves.
        CurrentSaveGameSnippet.PathToSaveGame = saveFileName + ".db";
        CurrentSaveGameSnippet.Description = description;

        return;
    }

    IEnumerator ImportSaveGameSnippetsFromDB(CoreData targetData, string DBName)
    {
        // Switches the active save database; the query below reads whatever database this
        // selected.
        DBBase.SelectSaveGameDB(DBName);

        DBQueriesImportFromDB query = new DBQueriesImportFromDB(targetData);
        query.FillQuery(Option.SaveGameSnippet);

        yield return query.ExecuteQuery(DBType.dbSaveGame);

        yield break;
    }
    
    IEnumerator ImportSaveGameSnippetsFromDBForMainGame(NewGameData targetData, string DBName)
    {
        DBBase.SelectSaveGameDB(DBName);
        
        DBQueriesNewGameData MainMenuImportQuery = new DBQueriesNewGameData();

        List<Action> loadCommands = new List<Action>();

        loadCommands.Add(() => { MainMenuImportQuery.GetSaveGameSnippetData(targetData); });

        yield return DBBase.ExecuteQuery(loadCommands, DBType.dbSaveGame);

        yield break;
    }
}

/// <summary>
/// Season records keyed by a running ID that starts at 1.
/// </summary>
public class SeasonHistory : IDBSaveable{

    public SeasonHistory() { }
    public SeasonHistory(Dictionary<int, SeasonHistoryEntry> history) { Init(history); }

    public Dictionary<int, SeasonHistoryEntry> SeasonHistoryData;


    public void Init(Dictionary<int, SeasonHistoryEntry> history)
    {
        SeasonHistoryData = history;
    }

    public void OnSeasonStart()
    {
        // IDs come from Count + 1, so entries must never be removed; a gap would make a later Add
        // hit a duplicate key and throw.
        int NewSeasonID = SeasonHistoryData.Count + 1;
        // The name spans two years, e.g. a start year of 2023 gives "2023/2024".
        SeasonHistoryData.Add(NewSeasonID, new SeasonHistoryEntry(NewSeasonID, GameManager.Instance.Calendar.GetCurrentYear(), GameManager.Instance.Calendar.GetCurrentYear().ToString() + "/" + (GameManager.Instance.Calendar.GetCurrentYear() + 1).ToString()));
    }
    
    public void OnSeasonEnd() {}

    #region SAVE GAME

        #region GET SAVE GAME DATA
            public Dictionary<string, object> GetSaveableData()
            {
                return new Dictionary<string, object>{
                { "SeasonHistoryData", SeasonHistoryData },
            };
            }
        #endregion

        #region LOAD FROM SAVE GAME DATA
            public void LoadClassData(Dictionary<string, object> loadedData)
            {
                // Make sure that the loaded data's keys contain all saveable data, so the class is definetly loaded correctly!
                if (DBDataHelper.ContainsAllSaveableData(GetSaveableData().Keys.ToList(), loadedData.Keys.ToList()))
                {
                    // Relies on the loader having stored the value under this key as this exact
                    // dictionary type; otherwise the cast throws.
                    SeasonHistoryData = (Dictionary<int, SeasonHistoryEntry>)loadedData["SeasonHistoryData"];

                    return;
                }
                else
                {
                    // On a mismatch the old SeasonHistoryData is kept and only an error is logged.
                    Debug.LogError("Fatal Error: Loading class data for class: " + GetType() + " failed! Loaded data does not match class structure!");
                }
            }
        #endregion
    #endregion
}

public class SeasonHistoryEntry
{
    public int SeasonID { get; private set; }
    public int StartYear { get; private set; }
    public string SeasonName { get; private set; }

    private SeasonHistoryEntry() { }

    public SeasonHistoryEntry(int seasonID, int startYear, string seasonName)
    {
        this.SeasonID = seasonID;
        this.StartYear = startYear;
        this.SeasonName = seasonName;
    }
}

/// <summary>
/// Sponsor template read from and written to a database row.
/// </summary>
[System.Serializable]
public class SponsorTemplate : ISaveGame
{
    public string SponsorName;
    public string SponsorDescription;

    public Sprite SponsorLogo
    {
        get { return SettingsService.Instance.SponsorLogoUtils.GetResource(LogoResource); }
    }

    public string LogoResource { get; private set; }
    

    /// <summary>
    /// List of all supported types of sponsorship. Derived from the Sponsor.SponsorType enum.
    /// </summary>
    public List<Sponsor.SponsorType> SponsorshipTypes = new List<Sponsor.SponsorType>();

    [HideInInspector]
    public int internalID;

    public SponsorTemplate()
    {

    }

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        this.internalID = Convert.ToInt32(dataRow["TemplateID"]);

        this.SponsorName = dataRow["Name"].ToString();
        this.SponsorDescription = dataRow["Description"].ToString();
        this.LogoResource = dataRow["Logo"].ToString();

        // Unknown names are skipped without an error, so a bad entry in the "Types" column drops
        // that type instead of failing the load.
        foreach (var item in dataRow["Types"].ToString().Split(','))
        {
            Sponsor.SponsorType t;
            if (Enum.TryParse(item, out t))
            {
                SponsorshipTypes.Add(t);
            }
        }

        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        int i = 0;

        // Parameter order must match the column order of the command: ID, name, description, logo,
        // types.
        DBBase.SetParameterValue(parameters[i++], internalID);

        DBBase.SetParameterValue(parameters[i++], this.SponsorName);
        DBBase.SetParameterValue(parameters[i++], this.SponsorDescription);
        DBBase.SetParameterValue(parameters[i++], this.LogoResource);
        // Written as a comma-separated list of enum names, which Load splits again.
        DBBase.SetParameterValue(parameters[i++], string.Join(",", this.SponsorshipTypes.Select(s => s.ToString()).ToArray()));

        dbcmd.ExecuteNonQuery();
    }
}
