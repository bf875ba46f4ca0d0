/*
 * Holds the summary of one saved game: slot and user, play time, in-game and real-life dates,
 * coach, club and league standing, difficulty, game mode, save count and a four-part version. The
 * save file itself is found through FullPathToSaveGame, which resolves the relative PathToSaveGame
 * under the app's SaveGames folder. IsSaveGameValid decides whether the save can still be used by
 * comparing its build number with the build of the last database update.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// All the data needed to load a game, for the LoadGameSelect screen.
/// </summary>
public class SaveGameSnippet
{
    public int SavedSlotID { get; set; }                //the same number you use for ManagerSave_X and ManagerSave_X_Sav
    public int UserID { get; set; }
    public float PlayDurationSeconds { get; set; }
    /// <summary>
    /// In-game calendar date, kept apart from the real-life save time below, which uses the game's
    /// own DateData type.
    /// </summary>
    public DateTime CurrentDateInGame { get; set; }
    public DateData SaveGameDateRealLife { get; set; }
    public int NationID { get; set; }                   //NOT cultureID (so no en-GB, de-AT, etc.)

    public string CoachFirstName { get; set; }
    public string CoachLastName { get; set; }
    public int CoachIconID { get; set; }
    public int CoachLevel { get; set; }

    public int ClubID { get; set; }
    public string ClubName { get; set; }
    public string CurrentLeagueName { get; set; }
    public int LeaguePosition { get; set; }

    public int DifficultyID { get; set; }
    public User.GameMode GameMode { get; set; }
    public int GameSavedCount { get; set; }
    public int MajorVersion { get; set; }
    public int MinorVersion { get; set; }
    public int RevisionNumber { get; set; }
    public int BuildNumber { get; set; }

    /// <summary>
    /// Relative to the SaveGames folder under Application.persistentDataPath; FullPathToSaveGame
    /// adds that prefix.
    /// </summary>
    public string PathToSaveGame { get; set; }
    public string FullPathToSaveGame
    {
        // With PathToSaveGame "Slot3" this yields persistentDataPath/SaveGames/Slot3; Path.Combine
        // skips an empty last part, so the constructor's default "" yields the SaveGames folder
        // itself.
        get { return Path.Combine(Application.persistentDataPath, "SaveGames", PathToSaveGame); }
    }

    public string Description { get; set; }

    /// <summary>
    /// Default constructor, used by serialization.
    /// </summary>
    public SaveGameSnippet()
    {
        // Every property except Description gets a zero, "NoName" or "NoPath" placeholder, so a
        // snippet that is not fully filled has no null names or path; the in-game date starts at
        // the current UTC time, not at a zero date.
        SavedSlotID = 0;
        UserID = 0;
        PlayDurationSeconds = 0;
        CurrentDateInGame = DateTime.UtcNow;
        SaveGameDateRealLife = new DateData();
        NationID = 0;
        CoachFirstName = "NoName";
        CoachLastName = "NoName";
        CoachLevel = 0;
        CoachIconID = 0;
        ClubID = 0;
        ClubName = "NoName";
        CurrentLeagueName = "NoName";
        LeaguePosition = 0;
        DifficultyID = 0;
        GameMode = User.GameMode.None;
        GameSavedCount = 0;
        MajorVersion = 0;
        MinorVersion = 0;
        RevisionNumber = 0;
        BuildNumber = 0;
        PathToSaveGame = "NoPath";
    }

    /// <summary>
    /// Parameter names differ from the properties they set: mgrFaceID goes to CoachIconID, mgrLevel
    /// to CoachLevel, selDifficulty to DifficultyID and savedCount to GameSavedCount. Description
    /// is left unset.
    /// </summary>
    public SaveGameSnippet(int savedSlotID,int userID, float playDur, DateTime currDateInGame,
                           DateData saveGameDateRL, int nationID,
                           string coachFName, string coachLName, int mgrFaceID, int mgrLevel,
                           int clubID, string clubName,
                           string leagueName, int leaguePos,
                           int selDifficulty,
                           User.GameMode gameMode, int savedCount,
                           int majorVersion, int minorVersion, int revisionNumber, int buildNumber,
                           string path = "")
    {
        SavedSlotID = savedSlotID;
        UserID = userID;
        PlayDurationSeconds = playDur;
        CurrentDateInGame = currDateInGame;
        SaveGameDateRealLife = saveGameDateRL;
        NationID = nationID;
        CoachFirstName = coachFName;
        CoachLastName = coachLName;
        CoachLevel = mgrLevel;
        CoachIconID = mgrFaceID;
        ClubID = clubID;
        ClubName = clubName;
        CurrentLeagueName = leagueName;
        LeaguePosition = leaguePos;
        DifficultyID = selDifficulty;
        GameMode = gameMode;
        GameSavedCount = savedCount;
        MajorVersion = majorVersion;
        MinorVersion = minorVersion;
        RevisionNumber = revisionNumber;
        BuildNumber = buildNumber;
        PathToSaveGame = path;
    }

    public bool IsSaveGameValid()
    {
        // Only BuildNumber is compared; the other version parts play no role. A save from build
        // 120 with the last database update at 125 is invalid, and one from build 125 or later is
        // valid. VersionDisplayer.Instance must exist when this is called.
        return BuildNumber >= VersionDisplayer.Instance.LastDBUpdateBuildNumber;
    }
}
