/*
 * Writes the game's in-memory state into an SQLite database, with one table per kind of data. A
 * caller picks the kinds with FillQuery, which queues the matching insert methods as actions in
 * Queries. ExecuteQuery then hands the whole list to DBBase.ExecuteQuery for the chosen database.
 * Rows come partly from the CoreData given to the constructor and partly from live managers on
 * GameManager.Instance. Most insert methods follow one pattern on the static DBBase.dbcmd: turn on
 * foreign key checks, create a fresh command, prepare an INSERT whose VALUES list is built from a
 * list of parameter names, then set values and execute once per row. Each method overwrites
 * DBBase.dbcmd, so two of them running at once would share one command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using CoreSystem;
using StadiumSpace;
using UnityEngine;
using static FinanceManager;
using Inbox;
using System.Diagnostics;
using Career;
using static Career.ManagerTalentEnums;
using static StandingOrder;
using Newtonsoft.Json.Linq;
using static GameDesignData;

/// <summary>
/// Holds the data to export and the queue of insert actions. An instance is built with its
/// CoreData, filled through FillQuery and run through ExecuteQuery.
/// </summary>
public class DBQueriesExportToDB
{
    /// <summary>
    /// Source of most rows. It is set once in the constructor and read by the insert methods.
    /// Several methods read from GameManager.Instance instead, so what they write does not depend
    /// on this object. These include InsertStadiumUpgrades, InsertUpgradables, InsertInboxData, the
    /// ticket and merchandise inserts, and InsertTalents.
    /// </summary>
    CoreData DataToImport;
    /// <summary>
    /// Kicker skill names in config order, collected once in the constructor.
    /// InsertKickerTrainingProgress uses each name as a column name and, with an @ prefix, as a
    /// parameter name, so this order fixes the order of those columns.
    /// </summary>
    List<string> _kickerSkillNames;
    /// <summary>
    /// One helper shared by the insert methods that time themselves. Each calls StartStopwatch at
    /// entry and EndStopwatchDebugLog with a label at the end, so the reading belongs to whichever
    /// method started it last.
    /// </summary>
    private StopWatchHelper sWatch = new StopWatchHelper();


    /// <summary>
    /// Actions appended by FillQuery, in the order the options were given. ExecuteQuery passes this
    /// list as a whole to DBBase.ExecuteQuery. The list is public, so callers can also add actions
    /// directly.
    /// </summary>
    public List<System.Action> Queries = new List<System.Action>();


    /// <summary>
    /// Stores the data to export and copies the kicker skill names out of KickerAttributes.Config.
    /// PlayStyleSettings.InitDefaultPlayStyles is called before the skill list is read.
    /// </summary>
    public DBQueriesExportToDB(CoreData ImportableData)
    {
        DataToImport = ImportableData;

        _kickerSkillNames = new List<string>();
        PlayStyleSettings.InitDefaultPlayStyles();
        // The list is read only here, and its names are copied. Later additions to the config list
        // do not reach _kickerSkillNames for this instance.
        List<KickerSkillObject> skillList = KickerAttributes.Config.SkillList.SkillList;
        for (int i = 0; i < skillList.Count; i++)
        {
            _kickerSkillNames.Add(skillList[i].name);
        }
    }


    /// <summary>
    /// This Method takes a list of strings, where each string is a parameter name.
    /// The Method concats all elements of the parametrblist to one string, where each item is divided by a ,.
    /// This is used to prepare SQL Queries 
    /// </summary>
    private string StringifyList(List<string> parameterList)
    {
        // Joins the names with commas and no spaces. For "@a", "@b" and "@c" the loop appends
        // "@a,", then "@b,", then "@c" with no trailing comma, giving "@a,@b,@c". An empty list
        // gives an empty string.
        string transformedList = "";
        for (int i = 0, j = parameterList.Count; i < j; i++)
        {
            // j holds the count taken once before the loop, so i < j - 1 is true for every element
            // except the last, and only the last element gets no comma.
            transformedList += i < j - 1 ? parameterList[i] + "," : parameterList[i];
        }

        return transformedList;
    }

    /// <summary>
    /// This method enables foreign key enforcement: PRAGMA foreign_keys = ON
    /// </summary>
    void MainLines()
    {
        Command("PRAGMA foreign_keys = ON");
    }
    private void Command(string query)
    {
        // The new command is stored in the static DBBase.dbcmd and disposed when the using block
        // ends. After this call the field holds a disposed command, and callers run MainLines
        // before they create their own command.
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.ExecuteNonQuery();
        }
    }
    /// <summary>
    /// Adds a query to the list
    /// </summary>
    public void FillQuery(Option option)
    {
        // Each case only appends a delegate; nothing runs yet. The method runs later, when the
        // enumerator from ExecuteQuery is driven, and reads DataToImport and the game managers as
        // they are at that moment. Filling the same option twice queues the method twice.
        switch (option)
        {
            case Option.Users:
                Queries.Add(InsertUsers);
                break;
            case Option.UserSettings:
                Queries.Add(InsertUserSettings);
                break;
            case Option.PrivateLifeAssets:
                Queries.Add(InsertPrivateLifeAssets);
                break;
            case Option.Coaches:
                Queries.Add(InsertCoaches);
                break;
            case Option.UserCoachContract:
                Queries.Add(InsertUserCoachContract);
                break;
            case Option.UserCoach:
                Queries.Add(InsertUserCoach);
                break;
            case Option.Country:
                Queries.Add(InsertCountries);
                break;
            case Option.CountryRegions:
                Queries.Add(InsertCountryRegions);
                break;
            case Option.Squads:
                Queries.Add(InsertSquads);
                break;
            case Option.InboxData:
                Queries.Add(InsertInboxData);
                break;
            case Option.TicketDataHolder:
                Queries.Add(InsertTicketDataHolder);
                break;
            case Option.MerchandiseUserSettings:
                Queries.Add(InsertMerchandiseUserSettings);
                break;
            case Option.MerchandiseProducts:
                Queries.Add(InsertMerchandiseProducts);
                break;
            case Option.Leagues:
                Queries.Add(InsertLeauges);
                break;
            case Option.Chairmen:
                Queries.Add(InsertChairmen);
                break;
            case Option.Clubs:
                Queries.Add(InsertClubs);
                break;
            case Option.Stadiums:
                Queries.Add(InsertStadium);
                break;
            case Option.StadiumUpgrades:
                Queries.Add(InsertStadiumUpgrades);
                break;
            case Option.Upgradables:
                Queries.Add(InsertUpgradables);
                break;
            case Option.Kickers:
                Queries.Add(InsertKickers);
                break;
            case Option.Jerseys:
                // Home is queued before away. Both read DataToImport.Jerseys: home uses element 0
                // of each club's array and away uses element 1.
                Queries.Add(InsertJerseysHome);
                Queries.Add(InsertJerseysAway);
                break;
            case Option.UserJerseys:
                Queries.Add(InsertUserJerseys);
                break;
            case Option.SaveGameSnippet:
                Queries.Add(InsertSaveGameSnippet);
                break;
            case Option.Counts:
                Queries.Add(InsertCounts);
                break;
            case Option.Seasons:
                Queries.Add(InsertSeasonHistory);
                break;
            case Option.StandingOrder:
                Queries.Add(InsertStandingOrders);
                break;
            case Option.Staff:
                // Staff and StaffCandidates both run InsertStaff. The lambda supplies the flag:
                // false writes the staff table and true writes staffCandidates.
                Queries.Add(() => InsertStaff());
                break;
            case Option.StaffCandidates:
                Queries.Add(() => InsertStaff(true));
                break;
            case Option.ScoutMissions:
                Queries.Add(InsertScoutMissions);
                break;
            case Option.KickerTrainingProgress:
                Queries.Add(() => InsertKickerTrainingProgress());
                break;
            case Option.PlayStyles:
                Queries.Add(InsertPlayStyles);
                break;
            case Option.ClubTrainingProgress:
                Queries.Add(InsertClubTrainingProgress);
                break;
            case Option.SidePositionTracking:
                Queries.Add(InsertSidePositionTracking);
                break;
            case Option.TrainingSettings:
                Queries.Add(InsertTrainingSettings);
                break;
            case Option.TrainingStatistics:
                Queries.Add(InsertTrainingStatistics);
                break;
            case Option.Talents:
                Queries.Add(InsertTalents);
                break;
            default:
                // An option without a case ends here with an exception that names it. A new Option
                // value needs its own case before it can be queued.
                throw new Exception(string.Format("DB Option not found {0}", option.ToString()));
        }
    }

    /// <summary>
    /// Executes all queued queries on the selected database
    /// </summary>
    public IEnumerator ExecuteQuery(DBType dbselector)
    {
        // Yields whatever DBBase.ExecuteQuery returns for the queued list and the selected
        // database. When driven as a Unity coroutine, this one resumes after that nested one
        // finishes. Nothing executes until the returned enumerator is iterated, for example
        // through StartCoroutine.
        yield return DBBase.ExecuteQuery(Queries, dbselector);
    }

    void InsertSaveGameSnippet()
    {
        sWatch.StartStopwatch();

        if (DataToImport.SaveGameSnippetHolder != null)
        {
            var saveGameSnippet = DataToImport.SaveGameSnippetHolder.CurrentSaveGameSnippet;

            MainLines();

            using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
            {

            }
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert SaveGameSnippet");
    }

    /// <summary>
    /// Writes one jerseysHome row per club key in DataToImport.Jerseys, using element 0 of that
    /// club's array. Only the three color IDs come from the jersey; the three pattern IDs and three
    /// pattern colors are written as 0. Each array needs at least one element, or the index throws
    /// IndexOutOfRangeException. A null Jerseys dictionary writes no rows.
    /// </summary>
    void InsertJerseysHome()
    {
        sWatch.StartStopwatch();
        // MainLines must come before CreateCommand because it replaces DBBase.dbcmd with its own
        // command. Called inside the using block, it would swap out the insert command that the
        // loop relies on.
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {

            // Names bind to columns by position in the VALUES list, not by spelling. The first
            // name fills ClubID, the second jPatternID, and so on. Adding a column means adding a
            // name at the same index and using that index in the loop.
            List<string> reuseParameters = new List<string> { "@id", "@jPatID", "@tPatID", "@sPatID", "@jCol", "@tCol", "@sCol", "@jPatCol", "@tPatCol", "@sPatCol" };
            string query = "INSERT INTO jerseysHome(ClubID, jPatternID, tPatternID, sPatternID, jColor, tColor, sColor, jPatternColor, tPatternColor, sPatternColor) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            // The steps run in a fixed order: set the text, prepare, create the reusable
            // parameters from the name list, then attach them to dbcmd. After that the loop only
            // changes values, so the one prepared statement runs once per club.
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.Jerseys != null)
            {
                foreach (KeyValuePair<int, Jersey[]> kvp in DataToImport.Jerseys)
                {
                    // The club ID comes from the dictionary key, not from the Jersey objects.
                    DBBase.SetParameterValue(reuseParameters[0], kvp.Key);
                    DBBase.SetParameterValue(reuseParameters[1], 0);
                    DBBase.SetParameterValue(reuseParameters[2], 0);
                    DBBase.SetParameterValue(reuseParameters[3], 0);
                    DBBase.SetParameterValue(reuseParameters[4], kvp.Value[0].JerseyColorID);
                    DBBase.SetParameterValue(reuseParameters[5], kvp.Value[0].ShortsColorID);
                    DBBase.SetParameterValue(reuseParameters[6], kvp.Value[0].SocksColorID);
                    DBBase.SetParameterValue(reuseParameters[7], 0);
                    DBBase.SetParameterValue(reuseParameters[8], 0);
                    DBBase.SetParameterValue(reuseParameters[9], 0);
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            // Pairs with PrepareReusableParameters above. Each method that calls
            // PrepareReusableParameters also calls this before its using block ends, on the normal
            // path.
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert JerseyHome");
    }

    /// <summary>
    /// This methods inserts the jerseys from the data class inside the sqlite data base
    /// </summary>
    void InsertJerseysAway()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@jPatID", "@tPatID", "@sPatID", "@jCol", "@tCol", "@sCol", "@jPatCol", "@tPatCol", "@sPatCol" };
            string query = "INSERT INTO jerseysAway(ClubID, jPatternID, tPatternID, sPatternID, jColor, tColor, sColor, jPatternColor, tPatternColor, sPatternColor) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.Jerseys != null)
            {
                foreach (KeyValuePair<int, Jersey[]> kvp in DataToImport.Jerseys)
                {
                    DBBase.SetParameterValue(reuseParameters[0], kvp.Key);
                    DBBase.SetParameterValue(reuseParameters[1], 0);
                    DBBase.SetParameterValue(reuseParameters[2], 0);
                    DBBase.SetParameterValue(reuseParameters[3], 0);
                    DBBase.SetParameterValue(reuseParameters[4], kvp.Value[1].JerseyColorID);
                    DBBase.SetParameterValue(reuseParameters[5], kvp.Value[1].ShortsColorID);
                    DBBase.SetParameterValue(reuseParameters[6], kvp.Value[1].SocksColorID);
                    DBBase.SetParameterValue(reuseParameters[7], 0);
                    DBBase.SetParameterValue(reuseParameters[8], 0);
                    DBBase.SetParameterValue(reuseParameters[9], 0);
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert JerseyAway");
    }

    /// <summary>
    /// This methods inserts the user jerseys from the data class inside the sqlite data base
    /// </summary>
    void InsertUserJerseys()
    {
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@homejersey", "@jPatID", "@tPatID", "@sPatID", "@jCol", "@tCol", "@sCol", "@jPatCol", "@tPatCol", "@sPatCol" };
            string query = "INSERT INTO userjerseys(UserID, HomeJersey, jPatternID, tPatternID, sPatternID, jColor, tColor, sColor, jPatternColor, tPatternColor, sPatternColor) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.UserJerseys != null)
            {

                foreach (KeyValuePair<User, JerseyUser[]> kvp in DataToImport.UserJerseys)
                {
                    if (kvp.Value != null)
                    {
                        // Set once per user, outside the inner loop. The value stays on the
                        // parameter for each of that user's rows.
                        DBBase.SetParameterValue(reuseParameters[0], kvp.Key.userID);
                        for (int i = 0; i < kvp.Value.Length; i++)
                        {
                            DBBase.SetParameterValue(reuseParameters[1], i);
                            DBBase.SetParameterValue(reuseParameters[2], kvp.Value[i].JerseyPattern);
                            DBBase.SetParameterValue(reuseParameters[3], kvp.Value[i].ShortsPattern);
                            DBBase.SetParameterValue(reuseParameters[4], kvp.Value[i].SocksPattern);
                            DBBase.SetParameterValue(reuseParameters[5], kvp.Value[i].JerseyColorID);
                            DBBase.SetParameterValue(reuseParameters[6], kvp.Value[i].ShortsColorID);
                            DBBase.SetParameterValue(reuseParameters[7], kvp.Value[i].SocksColorID);
                            DBBase.SetParameterValue(reuseParameters[8], kvp.Value[i].BaseColorID);
                            DBBase.SetParameterValue(reuseParameters[9], kvp.Value[i].BaseColorID);
                            DBBase.SetParameterValue(reuseParameters[10], kvp.Value[i].BaseColorID);
                            DBBase.dbcmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        UnityEngine.Debug.Log("USER JERSEYS INSERTED TO DB");
    }


    /// <summary>
    /// This Methods Takes all Users and their information from the Data Class and write
    /// the data to the data base
    /// </summary>
    void InsertUsers()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@userID", "@clubID", "@diffID", "@gsCount", "@gmodeID" };

            string query = "INSERT INTO users(UserID, ClubID, DifficultyID, GameSavedCount, GameModeID) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.Users != null)
            {
                foreach (KeyValuePair<int, User> kvp in DataToImport.Users)
                {
                    DBBase.SetParameterValue(reuseParameters[0], kvp.Value.userID);
                    DBBase.SetParameterValue(reuseParameters[1], kvp.Value.currentClub.ID);
                    DBBase.SetParameterValue(reuseParameters[2], kvp.Value.difficultyID);
                    DBBase.SetParameterValue(reuseParameters[3], kvp.Value.GameSavedCount);
                    DBBase.SetParameterValue(reuseParameters[4], (int)kvp.Value.CurrentGameMode);
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Users");
    }

    /// <summary>
    /// Writes one usersettings row per user, with 33 columns. Most booleans become 1 or 0 by hand
    /// and enums become ints; isU23PlaystyleDifferent and U23LineUpPresets are bound as they are.
    /// Several flags are looked up in dictionaries keyed by settings enums, and each looked-up key
    /// must be present or the lookup throws KeyNotFoundException. The last two columns hold strings
    /// built with SaveStringWriter.
    /// </summary>
    void InsertUserSettings()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            // 33 names for 33 columns. The indices 0 to 32 used in the loop below follow this
            // order, so a new entry must go in at the matching position.
            List<string> reuseParameters = new List<string> { "@userID", "@weekroutineSpeed", "@coTrainerKeepFormation", "@squadWinPremiumIndex", "@paySquadWinPremium", "@automaticCommitmentReduction", "@selectedPlayStyle", "@selectedCommitment", "@selectedPlayingTechnique", "@selectedRoughness", "@selectedHoldingPosition", "@selectedFormationYouth", "@selectedYouthTrainingFocus", "@youthCampDate", "@youthDayDate", "@selectedPlayStyleU23", "@isU23PlaystyleDifferent", "@u23LineUpPresets", "@mailDeletionType", "@displayDaily", "@displayClubOfferings", "@interactiveMatchday", "@showReplayChances", "@showReplayGoals", "@matchAnnouncement", "@matchReport", "@matchEvaluation", "@training", "@showPallinosHints", "@showMoodAndPatience", "@startWeekInManagerOffice", "@myPageData", "@inboxCategoryFilters" };
            string query = "INSERT INTO usersettings(UserID, WeekroutineSpeed, CoTrainerKeepFormation, SquadWinPremiumIndex, PaySquadWinPremium, AutomaticCommitmentReduction, SelectedPlayStyle, SelectedCommitment, SelectedPlayingTechnique, SelectedRoughness, SelectedHoldingPosition, SelectedFormationYouth, SelectedYouthTrainingFocus, YouthCampDate, YouthDayDate, SelectedPlayStyleU23, IsU23PlaystyleDifferent, U23LineUpPresets, MailDeletionType, DisplayDaily, DisplayClubOfferings, InteractiveMatchday, ShowReplayChances, ShowReplayGoals, MatchAnnouncement, MatchReport, MatchEvaluation, Training, ShowPallinosHints, ShowMoodAndPatience, StartWeekInManagerOffice, MyPageData, InboxCategoryFilters) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.Users != null)
            {
                foreach (KeyValuePair<int, User> kvp in DataToImport.Users)
                {

                    // userSettings is read without a null check, so every user needs one.
                    UserSettings userSettings = kvp.Value.userSettings;

                    DBBase.SetParameterValue(reuseParameters[0], kvp.Value.userID);
                    DBBase.SetParameterValue(reuseParameters[1], userSettings.WeekroutineSpeed);
                    DBBase.SetParameterValue(reuseParameters[2], userSettings.LineUpCoTrainerShouldKeepFormation ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[3], userSettings.SquadWinPremiumIndex);
                    DBBase.SetParameterValue(reuseParameters[4], userSettings.PaySquadWinPremium ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[5], userSettings.AutomaticCommitmentReduction ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[6], (int)userSettings.SelectedPlayStyle);
                    DBBase.SetParameterValue(reuseParameters[7], (int)userSettings.SelectedCommitment);
                    DBBase.SetParameterValue(reuseParameters[8], (int)userSettings.SelectedPlayingTechnique);
                    DBBase.SetParameterValue(reuseParameters[9], (int)userSettings.SelectedRoughness);
                    DBBase.SetParameterValue(reuseParameters[10], (int)userSettings.SelectedHoldingPosition);
                    DBBase.SetParameterValue(reuseParameters[11], userSettings.selectedFormationYouth.ID);
                    DBBase.SetParameterValue(reuseParameters[12], (int)userSettings.SelectedYouthTrainingFocus);
                    DBBase.SetParameterValue(reuseParameters[13], userSettings.youthCampDate);
                    DBBase.SetParameterValue(reuseParameters[14], userSettings.youthDayDate);
                    DBBase.SetParameterValue(reuseParameters[15], (int)userSettings.SelectedPlayStyleU23);
                    DBBase.SetParameterValue(reuseParameters[16], userSettings.isU23PlaystyleDifferent);
                    DBBase.SetParameterValue(reuseParameters[17], userSettings.U23LineUpPresets);
                    DBBase.SetParameterValue(reuseParameters[18], (int)userSettings.mailDeletionType);
                    DBBase.SetParameterValue(reuseParameters[19], userSettings.TransferDisplayOptions[Enums.Users.Settings.TransferDisplaySettings.DisplayDaily] ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[20], userSettings.TransferDisplayOptions[Enums.Users.Settings.TransferDisplaySettings.DisplayClubOfferings] ? 1 : 0);
                    // The InteractiveMatchday column comes from the Match entry of
                    // MatchDayWindowOptions. The column name and the key name differ, and this
                    // line is where they are linked.
                    DBBase.SetParameterValue(reuseParameters[21], userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.Match] ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[22], userSettings.ShowReplayChances ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[23], userSettings.ShowReplayGoals ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[24], userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.MatchAnnouncement] ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[25], userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.MatchReport] ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[26], userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.MatchEvaluation] ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[27], userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.Training] ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[28], userSettings.ShowPallinosHints ? 1 : 0);
                    DBBase.SetParameterValue(reuseParameters[29], userSettings.ShowMoodAndPatienceDuringNegotiation ? 1 : 0);
                    // The StartWeekInManagerOffice column is the only value read from
                    // WeekRoutineOptions.
                    DBBase.SetParameterValue(reuseParameters[30], userSettings.WeekRoutineOptions[Enums.Users.Settings.WeekRoutine.StartWeekInManagerOffice] ? 1 : 0);

                    //MyPageData
                    using (SaveStringWriter writer = new SaveStringWriter())
                    {

                        // Each MyPageSettings window is written as its int value, in list order. A
                        // loader has to read the ints back in the same order to rebuild the list.
                        foreach (MyPageView.CustomWindows window in userSettings.MyPageSettings)
                        {
                            writer.WriteInt((int)window);
                        }

                        DBBase.SetParameterValue(reuseParameters[31], writer.GetString());
                    }

                    //InboxCategoryFilters
                    using (SaveStringWriter writer = new SaveStringWriter())
                    {
                        // Only the values of InboxCategoryFilters are copied, in the dictionary's
                        // enumeration order, and the keys are not stored. Loading has to pair the
                        // bools with categories by position.
                        List<bool> boolValues = new List<bool>();
                        foreach (var boolItem in userSettings.InboxCategoryFilters)
                        {
                            boolValues.Add(boolItem.Value);
                        }
                        writer.WriteBoolList(boolValues);

                        DBBase.SetParameterValue(reuseParameters[32], writer.GetString());
                    }

                    // One execute per user, after all 33 values have been set, including both
                    // writer strings.
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert UserSettings");
    }

    /// <summary>
    /// Writes one coaches row per entry of DataToImport.AvailableCoaches; a null dictionary writes
    /// nothing. IsPlayer becomes 1 or 0 through Convert.ToInt32. The PlayingTechnique enum goes
    /// into the PlayStyle column as an int. A null BirthDate is stored as 0 instead of a timestamp.
    /// </summary>
    void InsertCoaches()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@mainid", "@clid", "@isplayer", "@userid", "@playstyle", "@firstname", "@lastname", "@birthday", "@countryId", "@iconid", "@level", "@favouriteCountryId", "@favouriteClubId", "@accountBalance", "@formerClubId" };
            string query = "INSERT INTO coaches(ID, ClubID, IsPlayer, UserID, PlayStyle, FirstName, LastName, BirthDay, CountryID, IconID, Level, FavouriteCountryID, FavouriteClubID, AccountBalance, FormerClubID) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.AvailableCoaches != null)
            {
                foreach (KeyValuePair<int, Coach> kvp in DataToImport.AvailableCoaches)
                {
                    DBBase.SetParameterValue(reuseParameters[0], kvp.Value.ID);
                    DBBase.SetParameterValue(reuseParameters[1], kvp.Value.ClubID);
                    DBBase.SetParameterValue(reuseParameters[2], Convert.ToInt32(kvp.Value.IsPlayer));
                    DBBase.SetParameterValue(reuseParameters[3], kvp.Value.UserID);
                    DBBase.SetParameterValue(reuseParameters[4], (int)kvp.Value.PlayingTechnique);
                    DBBase.SetParameterValue(reuseParameters[5], kvp.Value.FirstName);
                    DBBase.SetParameterValue(reuseParameters[6], kvp.Value.LastName);
                    DBBase.SetParameterValue(reuseParameters[7], kvp.Value.BirthDate == null ? 0 : kvp.Value.BirthDate.GetTimeStamp());
                    DBBase.SetParameterValue(reuseParameters[8], kvp.Value.NativeCountry);
                    DBBase.SetParameterValue(reuseParameters[9], kvp.Value.iconID);
                    DBBase.SetParameterValue(reuseParameters[10], kvp.Value.Level);
                    DBBase.SetParameterValue(reuseParameters[11], kvp.Value.favouriteCountryID);
                    DBBase.SetParameterValue(reuseParameters[12], kvp.Value.favouriteClubID);
                    DBBase.SetParameterValue(reuseParameters[13], kvp.Value.AccountBalance);
                    // FormerClubID gets FormerClub.ID, as in InsertUserCoach; no former club is stored as 0.
                    DBBase.SetParameterValue(reuseParameters[14], kvp.Value.FormerClub != null ? kvp.Value.FormerClub.ID : 0);
                    DBBase.dbcmd.ExecuteNonQuery();

                }
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert Coaches");
    }

    /// <summary>
    /// Writes the single user coach contract as one row. There is no loop and no null check, so
    /// UserCoachContract, its SeasonGoal, ContractClub and its three dates must all be set. The
    /// dates are stored as GetTimeStamp values.
    /// </summary>
    void InsertUserCoachContract()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            // Names bind by position, not by name. @seasongoal fills QuestID with
            // SeasonGoal.QuestGroup, @contractclub fills ClubID, and
            // @contractdxtensionfailedduration fills ContractExtensionFailedDuration.
            List<string> reuseParameters = new List<string> { "@id", "@salary", "@pointbonus", "@cuproundbonus", "@titlepromotionbonus", "@seasongoal", "@seasongoalbonus", "@duration", "@optionforclub", "@startdate", "@contractclub", "@contractdxtensionfailedduration", "@lastrenegotiationattempt", "@lastcancellationattempt" };
            string query = "INSERT INTO coachContracts(ID, Salary, PointBonus, CupRoundBonus, TitlePromotionBonus, QuestID, SeasonGoalBonus, Duration, OptionForClub, StartDate, ClubID, ContractExtensionFailedDuration, LastRenegotiationAttempt, LastCancellationAttempt) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            DBBase.SetParameterValue(reuseParameters[0], DataToImport.UserCoachContract.ID);
            DBBase.SetParameterValue(reuseParameters[1], DataToImport.UserCoachContract.Salary);
            DBBase.SetParameterValue(reuseParameters[2], DataToImport.UserCoachContract.PointBonus);
            DBBase.SetParameterValue(reuseParameters[3], DataToImport.UserCoachContract.CupRoundBonus);
            DBBase.SetParameterValue(reuseParameters[4], DataToImport.UserCoachContract.TitlePromotionBonus);
            DBBase.SetParameterValue(reuseParameters[5], DataToImport.UserCoachContract.SeasonGoal.QuestGroup);
            DBBase.SetParameterValue(reuseParameters[6], DataToImport.UserCoachContract.SeasonGoalBonus);
            DBBase.SetParameterValue(reuseParameters[7], DataToImport.UserCoachContract.Duration);
            DBBase.SetParameterValue(reuseParameters[8], DataToImport.UserCoachContract.OptionForClub);
            DBBase.SetParameterValue(reuseParameters[9], DataToImport.UserCoachContract.StartDate.GetTimeStamp());
            DBBase.SetParameterValue(reuseParameters[10], DataToImport.UserCoachContract.ContractClub.ID);
            DBBase.SetParameterValue(reuseParameters[11], DataToImport.UserCoachContract.ContractExtensionFailedDuration);
            DBBase.SetParameterValue(reuseParameters[12], DataToImport.UserCoachContract.LastRenegotiationAttempt.GetTimeStamp());
            DBBase.SetParameterValue(reuseParameters[13], DataToImport.UserCoachContract.LastCancellationAttempt.GetTimeStamp());
            DBBase.dbcmd.ExecuteNonQuery();

            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert UserCoachContracts");
    }

    /// <summary>
    /// Same fifteen columns and conversions as InsertCoaches, written once for
    /// DataToImport.UserCoach into coachUser. BirthDate and FormerClub may be null and are then
    /// stored as 0, but UserCoach itself is read without a check.
    /// </summary>
    void InsertUserCoach()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@mainid", "@clid", "@isplayer", "@userid", "@playstyle", "@firstname", "@lastname", "@birthday", "@countryId", "@iconid", "@level", "@favouriteCountryId", "@favouriteClubId", "@accountBalance", "@formerClubId" };
            string query = "INSERT INTO coachUser(ID, ClubID, IsPlayer, UserID, PlayStyle, FirstName, LastName, BirthDay, CountryID, IconID, Level, FavouriteCountryID, FavouriteClubID, AccountBalance, FormerClubID) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            DBBase.SetParameterValue(reuseParameters[0], DataToImport.UserCoach.ID);
            DBBase.SetParameterValue(reuseParameters[1], DataToImport.UserCoach.ClubID);
            DBBase.SetParameterValue(reuseParameters[2], Convert.ToInt32(DataToImport.UserCoach.IsPlayer));
            DBBase.SetParameterValue(reuseParameters[3], DataToImport.UserCoach.UserID);
            DBBase.SetParameterValue(reuseParameters[4], (int)DataToImport.UserCoach.PlayingTechnique);
            DBBase.SetParameterValue(reuseParameters[5], DataToImport.UserCoach.FirstName);
            DBBase.SetParameterValue(reuseParameters[6], DataToImport.UserCoach.LastName);
            DBBase.SetParameterValue(reuseParameters[7], DataToImport.UserCoach.BirthDate == null ? 0 : DataToImport.UserCoach.BirthDate.GetTimeStamp());
            DBBase.SetParameterValue(reuseParameters[8], DataToImport.UserCoach.NativeCountry);
            DBBase.SetParameterValue(reuseParameters[9], DataToImport.UserCoach.iconID);
            DBBase.SetParameterValue(reuseParameters[10], DataToImport.UserCoach.Level);
            DBBase.SetParameterValue(reuseParameters[11], DataToImport.UserCoach.favouriteCountryID);
            DBBase.SetParameterValue(reuseParameters[12], DataToImport.UserCoach.favouriteClubID);
            DBBase.SetParameterValue(reuseParameters[13], DataToImport.UserCoach.AccountBalance);
            DBBase.SetParameterValue(reuseParameters[14], DataToImport.UserCoach.FormerClub != null ? DataToImport.UserCoach.FormerClub.ID : 0);
            DBBase.dbcmd.ExecuteNonQuery();
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert UserCoaches");
    }

    /// <summary>
    /// Hands the prepared command and the four parameter names to each club's Stadium.Save. Clubs
    /// whose Stadium is null get no row. This method never calls ExecuteNonQuery, so Stadium.Save
    /// decides which values are bound and when the command runs.
    /// </summary>
    void InsertStadium()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> parameters = new List<string> { "@clid", "@stname", "@stsize", "@isUserStadium" };
            string query = "INSERT INTO stadiums(ClubID, Name, Size, IsUserStadium) VALUES(" + StringifyList(parameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, Club> c in DataToImport.Clubs)
            {
                if (c.Value.Stadium != null)
                {
                    c.Value.Stadium.Save(DBBase.dbcmd, parameters);
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Stadium");
    }

    /// <summary>
    /// Empties stadiumUpgrades first, so each run replaces the whole table. It then writes the
    /// scheduled upgrades from the live stadium upgrader on GameManager.Instance, not from
    /// DataToImport. The upgrade kind is folded into UpgradeID: a building keeps its BuildingID
    /// value, an interior gets its InteriorID plus 100, and a sector gets its number plus 200, with
    /// the component in SectorComponent. For example, interior 3 is stored as 103 and sector 2 as
    /// 202.
    /// </summary>
    void InsertStadiumUpgrades()
    {
        sWatch.StartStopwatch();
        MainLines();

        //clear stadium upgrades table
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        // The delete runs on its own command, assigned to DBBase.dbcmd just before this using
        // block. The insert below then gets a fresh command.
        using (DBBase.dbcmd)
        {
            DBBase.dbcmd.CommandText = "DELETE FROM stadiumUpgrades";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> parameters = new List<string> { "@iD", "@upgradeStage", "@upgradeDuration", "@upgradeID", "@sectorComponent", "@extraData" };
            string query = "INSERT INTO stadiumUpgrades(ID, UpgradeStage, UpgradeDuration, UpgradeID, SectorComponent, ExtraData) VALUES(" + StringifyList(parameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();

            // Walks every BuildingID value. A building's list is iterated without a null check,
            // unlike the sector lists further down.
            foreach (StadiumSpace.Stadium.BuildingID buildingID in Enum.GetValues(typeof(StadiumSpace.Stadium.BuildingID)))
            {
                foreach (StadiumUpgrade upgrade in GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(buildingID))
                {
                    // UpgradeID is assigned on the live StadiumUpgrade object itself, right before
                    // Save is called with the shared command.
                    upgrade.UpgradeID = (int)buildingID;
                    upgrade.Save(DBBase.dbcmd, parameters);
                }
            }

            foreach (StadiumSpace.Stadium.InteriorID interiorID in Enum.GetValues(typeof(StadiumSpace.Stadium.InteriorID)))
            {
                foreach (StadiumUpgrade upgrade in GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(interiorID))
                {
                    // The offset of 100 keeps interior IDs apart from building IDs in the one
                    // UpgradeID column. Interior value 0 becomes 100.
                    upgrade.UpgradeID = (int)interiorID + 100;
                    upgrade.Save(DBBase.dbcmd, parameters);
                }
            }

            // Both loops count down from the number of enum values to 1 and cast the counter to
            // the enum. With four SectorID values, i takes 4, 3, 2 and 1, and 0 is never visited.
            // A null list for a sector and component pair is skipped.
            for (int i = Enum.GetValues(typeof(StadiumSpace.Stadium.SectorID)).Length; i > 0; i--)
            {
                for (int j = Enum.GetValues(typeof(StadiumSpace.Stadium.SectorComponentID)).Length; j > 0; j--)
                {
                    if (GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList((StadiumSpace.Stadium.SectorID)i, (StadiumSpace.Stadium.SectorComponentID)j) != null)
                    {
                        foreach (StadiumUpgrade upgrade in GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList((StadiumSpace.Stadium.SectorID)i, (StadiumSpace.Stadium.SectorComponentID)j))
                        {
                            // Sector upgrades store the component in its own field, because
                            // UpgradeID carries only the sector.
                            upgrade.UpgradeID = i + 200;
                            upgrade.SectorComponent = j;
                            upgrade.Save(DBBase.dbcmd, parameters);
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert StadiumUpgrades");
    }

    /// <summary>
    /// Empties upgradables, then passes the same command and six names to the Save of each part of
    /// the user's stadium: buildings, interiors, roofs, security, seats and sectors. The data comes
    /// from GameManager.Instance.StadiumMgr.UserStadium, so only the user's stadium is written.
    /// Timing uses a local Stopwatch instead of sWatch.
    /// </summary>
    void InsertUpgradables()
    {
        Stopwatch watch1 = new Stopwatch();
        watch1.Start();

        MainLines();

        //clear upgradables table
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            DBBase.dbcmd.CommandText = "DELETE FROM upgradables";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> parameters = new List<string> { "@upgradeID", "@currentStage", "@maxStage", "@isUpgrading", "@decay", "@extraData" };
            string query = "INSERT INTO upgradables(UpgradeID, CurrentStage, MaxStage, IsUpgrading, Decay, ExtraData) VALUES(" + StringifyList(parameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();

            //Buildings
            foreach (KeyValuePair<StadiumSpace.Stadium.BuildingID, Building> kvp in GameManager.Instance.StadiumMgr.UserStadium.Buildings)
            {
                kvp.Value.Save(DBBase.dbcmd, parameters);
            }

            //Interiors
            foreach (KeyValuePair<StadiumSpace.Stadium.InteriorID, Interior> kvp in GameManager.Instance.StadiumMgr.UserStadium.Interior)
            {
                kvp.Value.Save(DBBase.dbcmd, parameters);
            }

            //Roofs
            foreach (KeyValuePair<StadiumSpace.Stadium.SectorID, Roofs> kvp in GameManager.Instance.StadiumMgr.UserStadium.Roofs)
            {
                kvp.Value.Save(DBBase.dbcmd, parameters);
            }

            //Security
            GameManager.Instance.StadiumMgr.UserStadium.SaveSecurity();
            foreach (var kvp in GameManager.Instance.StadiumMgr.UserStadium.Security)
            {
                kvp.Value.Save(DBBase.dbcmd, parameters);
            }

            //Seats
            foreach (KeyValuePair<StadiumSpace.Stadium.SectorID, Dictionary<int, Seats>> kvp in GameManager.Instance.StadiumMgr.UserStadium.Seats)
            {
                foreach (KeyValuePair<int, Seats> kvp1 in kvp.Value)
                {
                    kvp1.Value.Save(DBBase.dbcmd, parameters);
                }
            }

            //Sectors
            foreach (KeyValuePair<StadiumSpace.Stadium.SectorID, Sector> kvp in GameManager.Instance.StadiumMgr.UserStadium.Sectors)
            {
                kvp.Value.Save(DBBase.dbcmd, parameters);
            }
            DBBase.ClearReusableParameters();
        }
        watch1.Stop();
    }

    /// <summary>
    /// Writes one row per chairman. DataToImport.Chairmen is read without a null check.
    /// TrustHistory is flattened into text with ", " between items, so a history of 3, 5 and 7 is
    /// stored as "3, 5, 7", and an empty history as an empty string.
    /// </summary>
    void InsertChairmen()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@type", "@trust", "@trustHistory" };
            string query = "INSERT INTO chairmen(ID, type, trust, trustHistory) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, ClubChairmen> kvp in DataToImport.Chairmen)
            {
                DBBase.SetParameterValue(reuseParameters[0], kvp.Value.ID);
                DBBase.SetParameterValue(reuseParameters[1], kvp.Value.ChairmenCharacter);
                DBBase.SetParameterValue(reuseParameters[2], kvp.Value.ChairmenTrust);
                DBBase.SetParameterValue(reuseParameters[3], string.Join(", ", kvp.Value.TrustHistory));
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert Chairmen");
    }

    /// <summary>
    /// Writes one clubs row per entry of DataToImport.Clubs. Nation, CurrentLeague, the
    /// Professional squad entry and the youth kicker manager are read without null checks, so each
    /// club needs all of them.
    /// </summary>
    void InsertClubs()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@name", "@nationid", "@kickercount", "@balance", "@curLid", "@curPla", "@region", "@darkcolor", "@lightcolor", "@youthBudget" };
            // There are eleven parameter names for eleven columns, in the same order.
            string query = "INSERT INTO clubs(ID, Name, NationID, KickerCount, Balance, CurrentLeagueID, Placement, Region, DarkColor, LightColor, YouthBudget) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, Club> kvp in DataToImport.Clubs)
            {

                DBBase.SetParameterValue(reuseParameters[0], kvp.Value.ID);
                DBBase.SetParameterValue(reuseParameters[1], kvp.Value.Name);
                DBBase.SetParameterValue(reuseParameters[2], kvp.Value.Nation.ID);
                // KickerCount is derived from the size of the club's Kickers collection, not read
                // from a stored counter.
                DBBase.SetParameterValue(reuseParameters[3], kvp.Value.Kickers.Count);
                DBBase.SetParameterValue(reuseParameters[4], kvp.Value.Balance);
                DBBase.SetParameterValue(reuseParameters[5], kvp.Value.CurrentLeague.ID);
                // Placement is taken from the Professional squad only. Other squad types of the
                // club do not affect this column.
                DBBase.SetParameterValue(reuseParameters[6], kvp.Value.Squads[Club.SquadType.Professional].CurrentPlacementInLeague);
                DBBase.SetParameterValue(reuseParameters[7], kvp.Value.Region);
                DBBase.SetParameterValue(reuseParameters[8], kvp.Value.LightColorString); //Hier muss das Flip vom Club Color gemacht werden
                DBBase.SetParameterValue(reuseParameters[9], kvp.Value.DarkColorString);
                // YouthBudget comes from the club's youth kicker manager, fetched through
                // GetYouthKickerManager for each row.
                DBBase.SetParameterValue(reuseParameters[10], kvp.Value.GetYouthKickerManager().youthBudget);
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Clubs");

    }

    /// <summary>
    /// Writes one squads row per squad. The club ID comes from OwningClub, and the squad type is
    /// stored as its int value.
    /// </summary>
    void InsertSquads()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@clubID", "@squadType" };
            string query = "INSERT INTO squads(ID, ClubID, SquadType) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();


            foreach (KeyValuePair<int, Squad> kvp in DataToImport.Squads)
            {
                DBBase.SetParameterValue(reuseParameters[0], kvp.Value.ID);
                DBBase.SetParameterValue(reuseParameters[1], kvp.Value.OwningClub.ID);
                DBBase.SetParameterValue(reuseParameters[2], (int)kvp.Value.squadType);
                DBBase.dbcmd.ExecuteNonQuery();

            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Squads");
    }

    /// <summary>
    /// Empties inboxDataContainers and refills it from the current user's InboxItems on
    /// GameManager.Instance, not from DataToImport. After it runs, the table holds only that user's
    /// messages. The outer dictionary is keyed by a long and holds lists; each container in each
    /// list becomes one row with eleven fields.
    /// </summary>
    void InsertInboxData()
    {
        sWatch.StartStopwatch();
        MainLines();
        // Same pattern as the other clearing inserts: the delete command is assigned to
        // DBBase.dbcmd before the using block, and the insert gets a new command afterwards.
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        //clear inbox data table
        using (DBBase.dbcmd)
        {
            DBBase.dbcmd.CommandText = "DELETE FROM inboxDataContainers";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {

            List<string> reuseParameters = new List<string> { "@iD", "@userID", "@dayID", "@orderID", "@inboxType", "@inboxCategory", "@displayLocaKey", "@dynamicTitle", "@wasOpened", "@extraData", "@serializedMessage" };
            string query = "INSERT INTO inboxDataContainers(ID, UserID, DayID, OrderID, InboxType, InboxCategory, DisplayLocaKey, DynamicTitle, WasOpened, ExtraData, SerializedMessage) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            //Schreibe alle Blöcke von allen Tagen
            foreach (KeyValuePair<long, List<InboxDataContainer>> kvp in GameManager.Instance.GetCurrentUser().InboxItems)
            {
                foreach (InboxDataContainer block in kvp.Value)
                {

                    DBBase.SetParameterValue(reuseParameters[0], block.ID);
                    DBBase.SetParameterValue(reuseParameters[1], block.UserID);
                    DBBase.SetParameterValue(reuseParameters[2], block.DayID);
                    DBBase.SetParameterValue(reuseParameters[3], block.OrderID);
                    DBBase.SetParameterValue(reuseParameters[4], block.InboxType);
                    DBBase.SetParameterValue(reuseParameters[5], block.InboxCategory);
                    DBBase.SetParameterValue(reuseParameters[6], block.displayLocaKey);
                    DBBase.SetParameterValue(reuseParameters[7], block.DynamicTitle);
                    // The WasOpened column is filled from the WasOpenend property, as spelled on
                    // the container.
                    DBBase.SetParameterValue(reuseParameters[8], block.WasOpenend);
                    DBBase.SetParameterValue(reuseParameters[9], block.ExtraData);
                    DBBase.SetParameterValue(reuseParameters[10], block.SerializedMessage);

                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert InboxData");

    }

    /// <summary>
    /// Writes the ticket pricing held by GameManager.Instance.TicketMgr, not DataToImport. The
    /// prepared command and its thirteen names go to TicketDataHolder.Save, which binds the values;
    /// this method has no ExecuteNonQuery of its own.
    /// </summary>
    void InsertTicketDataHolder()
    {
        sWatch.StartStopwatch();
        MainLines();
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            List<string> reuseParameters = new List<string> { "@userID", "@standPrice", "@standRoofedPrice", "@seatPrice", "@seatRoofedPrice", "@vIPPrice", "@discountstep", "@calculatedSeasonTicketSaleValue", "@maxSalesValue", "@leaguePriceChangeForNextMatch", "@nationalCupPriceChangeForNextMatch", "@internationCupPriceChangeForNextMatch", "@incomeData" };
            string query = "INSERT INTO ticketDataHolder(UserID, StandPrice, StandRoofedPrice, SeatPrice, SeatRoofedPrice, VIPPrice, Discountstep, CalculatedSeasonTicketSaleValue, MaxSalesValue, LeaguePriceChangeForNextMatch, NationalCupPriceChangeForNextMatch, InternationCupPriceChangeForNextMatch, IncomeData) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();
            GameManager.Instance.TicketMgr.TicketDataHolder.Save(DBBase.dbcmd, reuseParameters);
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert TicketDataHolder");
    }

    /// <summary>
    /// Same shape as InsertTicketDataHolder, for the merchandise user settings on
    /// GameManager.Instance.MerchandiseMgr. MerchUserSettings.Save receives the eleven prepared
    /// names and decides how the row is written.
    /// </summary>
    void InsertMerchandiseUserSettings()
    {
        sWatch.StartStopwatch();
        MainLines();
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            List<string> reuseParameters = new List<string> { "@userID", "@smallAmountDiscount", "@mediumAmountDiscount", "@largeAmountDiscount", "@veryLargeAmountDiscount", "@fanDiscount", "@isAutomationEnabled", "@automatedBatchOrder", "@seasonalPurchaseExpenses", "@seasonalIncome", "@weeklyIncomeHistory" };
            string query = "INSERT INTO merchandiseUserSettings(UserID, SmallAmountDiscount, MediumAmountDiscount, LargeAmountDiscount, VeryLargeAmountDiscount, FanDiscount, IsAutomationEnabled, AutomatedBatchOrder, SeasonalPurchaseExpenses, SeasonalIncome, WeeklyIncomeHistory) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();
            GameManager.Instance.MerchandiseMgr.MerchUserSettings.Save(DBBase.dbcmd, reuseParameters);
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert MerchandiseUserSettings");
    }
    /// <summary>
    /// Each product in the merchandise manager's ProductList is passed to its own Save with the
    /// shared command. The list and Save together decide how many rows result.
    /// </summary>
    void InsertMerchandiseProducts()
    {
        sWatch.StartStopwatch();
        MainLines();
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {

            List<string> reuseParameters = new List<string> { "@userID", "@productID", "@nameLocaKey", "@purchaseValue", "@saleValue", "@sellFactor", "@storageCount", "@residualDiscount", "@weeklySales", "@weeklyIncome", "@purchasePriceHistory" };
            string query = "INSERT INTO merchandiseProducts( UserID, ProductID, NameLocaKey, PurchaseValue, SaleValue, SellFactor, StorageCount, ResidualDiscount, WeeklySales, WeeklyIncome, PurchasePriceHistory) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            foreach (MerchandiseProduct product in GameManager.Instance.MerchandiseMgr.ProductList)
            {
                product.Save(DBBase.dbcmd, reuseParameters);
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert MerchandiseProducts");
    }

    /// <summary>
    /// Writes one kickers row per kicker in DataToImport.Kickers, with 27 columns. BirthDate and
    /// NativeCountry are read without checks. The Position column takes newPosition, Favorited
    /// becomes 1 or 0, and trainingPosition is stored as its int value.
    /// </summary>
    void InsertKickers()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@fname", "@lname", "@faceid", "@bdate", "@age", "@pos", "@str", "@tal", "@curClubID", "@natCountryID", "@tfs", "@tra", "@mor", "@sta", "@fre", "@inj", "@squadnum", "@ethnos", "@currentSquadID", "@hasAcademySeat", "@hasMentoringSeat", "@negotiationWaitingDays", "@favorited", "@marketWorth", "@trainingPosition", "@selectedMentorID" };
            // There are 27 names, one for each column, in the same order.
            string query = "INSERT INTO kickers(ID,Forename,Lastname,FaceID,Birthdate,Age,Position,Strength,Talent,CurrentClubID,NativeCountryIDFMZocker,Transfer,Training,Morale,Stamina,Freshness,Injured,SquadNumber, Ethnos, CurrentSquadID, HasAcademySeat, HasMentoringSeat, NegotiationWaitingDays, Favorited, MarketWorth, TrainingPosition, SelectedMentorID) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, Kicker> kvp in DataToImport.Kickers)
            {
                Kicker kicker = kvp.Value;
                DBBase.SetParameterValue(reuseParameters[0], kicker.ID);
                DBBase.SetParameterValue(reuseParameters[1], kicker.FirstName);
                DBBase.SetParameterValue(reuseParameters[2], kicker.LastName);
                DBBase.SetParameterValue(reuseParameters[3], kicker.Face);
                DBBase.SetParameterValue(reuseParameters[4], kicker.BirthDate.GetTimeStamp());
                DBBase.SetParameterValue(reuseParameters[5], kicker.Age);
                DBBase.SetParameterValue(reuseParameters[6], kicker.newPosition);
                DBBase.SetParameterValue(reuseParameters[7], kicker.Strength);
                DBBase.SetParameterValue(reuseParameters[8], kicker.Talent);
                // A kicker without a club is stored with -1 as CurrentClubID rather than null.
                DBBase.SetParameterValue(reuseParameters[9], kicker.CurrentClub == null ? -1 : kicker.CurrentClub.ID);
                DBBase.SetParameterValue(reuseParameters[10], kicker.NativeCountry.ID);
                DBBase.SetParameterValue(reuseParameters[11], kicker.Transfer);
                DBBase.SetParameterValue(reuseParameters[12], kicker.Training);
                DBBase.SetParameterValue(reuseParameters[13], kicker.Motivation);
                DBBase.SetParameterValue(reuseParameters[14], kicker.Stamina);
                DBBase.SetParameterValue(reuseParameters[15], kicker.Freshness);
                DBBase.SetParameterValue(reuseParameters[16], kicker.Injured);
                DBBase.SetParameterValue(reuseParameters[17], kicker.SquadNumber);
                DBBase.SetParameterValue(reuseParameters[18], kicker.Ethnos);
                // As in Kicker.Save: a kicker in none of its club's squads gets null.
                DBBase.SetParameterValue(reuseParameters[19], kicker.GetSquadIDIn(kicker.CurrentClub));
                DBBase.SetParameterValue(reuseParameters[20], kicker.hasAcademySeat);
                DBBase.SetParameterValue(reuseParameters[21], kicker.hasMentoringSeat);
                DBBase.SetParameterValue(reuseParameters[22], kicker.NegotiationWaitingDays);
                DBBase.SetParameterValue(reuseParameters[23], kicker.Favorited ? 1 : 0);
                DBBase.SetParameterValue(reuseParameters[24], kicker.MarketWorth);
                DBBase.SetParameterValue(reuseParameters[25], (int)kicker.trainingPosition);
                // The ?. operator yields null when no mentor is selected, so SelectedMentorID gets
                // a null value instead of throwing.
                DBBase.SetParameterValue(reuseParameters[26], kicker.selectedMentor?.ID);
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Kickers");
    }

    /// <summary>
    /// Walks every country's leagues array and writes one row per league. The country ID comes from
    /// the Country object, not the dictionary key, and the league type is stored as an int. A
    /// country with an empty array adds no rows.
    /// </summary>
    void InsertLeauges()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@countryid", "@name", "@type" };
            string query = "INSERT INTO leagues(ID, countryID, Name, Type) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, Country> country in DataToImport.Countries)
            {
                for (int i = 0; i < country.Value.leagues.Length; i++)
                {
                    var league = country.Value.leagues[i];
                    DBBase.SetParameterValue(reuseParameters[0], league.ID);
                    DBBase.SetParameterValue(reuseParameters[1], country.Value.ID);
                    DBBase.SetParameterValue(reuseParameters[2], league.Name);
                    DBBase.SetParameterValue(reuseParameters[3], (int)league.Type);
                    DBBase.dbcmd.ExecuteNonQuery();
                }

            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Leagues");
    }

    /// <summary>
    /// Writes one PrivateAssetBlueprint row per asset. The counter i starts at 0 for each asset and
    /// advances with every SetParameterValue. The order of the eleven lines below therefore has to
    /// match the name list; a line added in the middle would shift every later value into the next
    /// column.
    /// </summary>
    void InsertPrivateLifeAssets()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string>
                {"@ID", "@Name", "@Description", "@Image", "@Cost", "@SellValue", "@MaintenanceCostPerMonth", "@DaysToExpireOnInit", "@DaysToExpireLeft", "@PlayerOwned", "@Category"};
            string query = "INSERT INTO PrivateAssetBlueprint(ID, Name, Description, Image, Cost, SellValue, MaintenanceCostPerMonth, DaysToExpireOnInit, DaysToExpireLeft, PlayerOwned, Category) VALUES(" + StringifyList(reuseParameters) + ") ";

            // The full INSERT text is written to the Unity console before the command is prepared.
            UnityEngine.Debug.Log("Export: " + query);

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, PrivateAsset> assetEntry in DataToImport.PrivateLifeAssets)
            {
                int i = 0;
                DBBase.SetParameterValue(reuseParameters[i++], assetEntry.Value.assetID);
                DBBase.SetParameterValue(reuseParameters[i++], assetEntry.Value.assetName);
                DBBase.SetParameterValue(reuseParameters[i++], assetEntry.Value.assetDescription);
                DBBase.SetParameterValue(reuseParameters[i++], assetEntry.Value.assetImage);
                // cost, sellValue and maintenanceCost are cast to int before binding. The other
                // asset fields are bound as they are.
                DBBase.SetParameterValue(reuseParameters[i++], (int)assetEntry.Value.cost);
                DBBase.SetParameterValue(reuseParameters[i++], (int)assetEntry.Value.sellValue);
                DBBase.SetParameterValue(reuseParameters[i++], (int)assetEntry.Value.maintenanceCost);
                DBBase.SetParameterValue(reuseParameters[i++], assetEntry.Value.daysToExpireOnInit);
                DBBase.SetParameterValue(reuseParameters[i++], assetEntry.Value.daysToExpireLeft);
                DBBase.SetParameterValue(reuseParameters[i++], assetEntry.Value.playerOwnsAsset);
                DBBase.SetParameterValue(reuseParameters[i++], assetEntry.Value.category);

                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert PrivateAssetBlueprint ");
    }

    /// <summary>
    /// Writes one countries row per entry, using the dictionary key as ID. LeagueCount is the
    /// length of the country's leagues array, which equals the number of rows InsertLeauges writes
    /// for that country. The Area enum goes into ScoutAreaID as an int. Each row also writes a
    /// debug log line with the key and name.
    /// </summary>
    void InsertCountries()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@continentid", "@name", "@leagueCount", "@minPstr", "@maxPstr", "@isPlay", "@scoutAreaID" };
            string query = "INSERT INTO countries(ID, FMZockerContinentID, Name, LeagueCount, minPlayerStrength, maxPlayerStrength, isPlayable, ScoutAreaID) VALUES(" + StringifyList(reuseParameters) + ") ";

            UnityEngine.Debug.Log("Export: " + query);

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, Country> kvp in DataToImport.Countries)
            {
                UnityEngine.Debug.Log("PARAMS ARE:" + kvp.Key.ToString() + " " + kvp.Value.Name);
                DBBase.SetParameterValue(reuseParameters[0], kvp.Key);
                DBBase.SetParameterValue(reuseParameters[1], kvp.Value.ContinentID);
                DBBase.SetParameterValue(reuseParameters[2], kvp.Value.Name);
                // Derived from the array rather than stored separately, so it always matches the
                // leagues the country holds at export time.
                DBBase.SetParameterValue(reuseParameters[3], kvp.Value.leagues.Length);
                DBBase.SetParameterValue(reuseParameters[4], kvp.Value.minimumPlayerStrength);
                DBBase.SetParameterValue(reuseParameters[5], kvp.Value.maximumPlayerStrength);
                DBBase.SetParameterValue(reuseParameters[6], kvp.Value.isPlayable);
                DBBase.SetParameterValue(reuseParameters[7], (int)kvp.Value.Area);
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert 198 Countries ");
    }


    /// <summary>
    /// Writes one countriesRegions row per entry, with the key as ID, the region name and its
    /// scouting cost. Each row is logged with its key and name.
    /// </summary>
    void InsertCountryRegions()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@id", "@name", "@scoutingCost" };
            string query = "INSERT INTO countriesRegions(ID, Name, ScoutingCost) VALUES(" + StringifyList(reuseParameters) + ") ";

            UnityEngine.Debug.Log("Export: " + query);

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, CountryRegion> kvp in DataToImport.CountryRegions)
            {
                UnityEngine.Debug.Log("PARAMS ARE:" + kvp.Key.ToString() + " " + kvp.Value.Name);
                DBBase.SetParameterValue(reuseParameters[0], kvp.Key);
                DBBase.SetParameterValue(reuseParameters[1], kvp.Value.Name);
                DBBase.SetParameterValue(reuseParameters[2], kvp.Value.ScoutingCost);
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert CountryRegions ");
    }


    /// <summary>
    /// Asks SQLite for its library version with SELECT SQLITE_VERSION() and writes the result to
    /// the Unity log. ExecuteScalar returns the first column of the single result row, and ToString
    /// turns it into the version text.
    /// </summary>
    private void GetSQLVersion()
    {
        sWatch.StartStopwatch();
        MainLines();
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            string query = "SELECT SQLITE_VERSION()";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            string version = DBBase.dbcmd.ExecuteScalar().ToString();

            UnityEngine.Debug.Log("Version: " + version);
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert 198 Countries ");
    }

    /// <summary>
    /// Writes the single counts row from DataToImport.Counts. Instead of reusable parameters, it
    /// uses PrepareParameter, which takes each name with its value, and then attaches them all once
    /// with AddPreparedParametersToDbcmd before the one execute.
    /// </summary>
    void InsertCounts()
    {
        sWatch.StartStopwatch();
        MainLines();

        Counts counts = DataToImport.Counts;

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            string query = "INSERT INTO counts(Seasons, Turns, SeasonalTurns, BankStatementCounter, ActivePlayerID) VALUES(@seasons,@turns,@seasonalTurns,@bankStatementCounter,@activePlayerID)";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();

            DBBase.PrepareParameter("@seasons", counts.Seasons);
            DBBase.PrepareParameter("@turns", counts.Turns);
            DBBase.PrepareParameter("@seasonalTurns", counts.SeasonalTurns);
            DBBase.PrepareParameter("@bankStatementCounter", counts.BankStatementCounter);
            DBBase.PrepareParameter("@activePlayerID", counts.ActivePlayerID);
            DBBase.AddPreparedParametersToDbcmd();

            DBBase.dbcmd.ExecuteNonQuery();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");

    }



    void InsertSeasonHistory()
    {
        sWatch.StartStopwatch();
        MainLines();

        // DataToImport.SeasonHistory is read before the command exists, so it must be set even
        // when it holds no entries.
        Dictionary<int, SeasonHistoryEntry> seasonHistory = DataToImport.SeasonHistory.SeasonHistoryData;

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            foreach (KeyValuePair<int, SeasonHistoryEntry> element in seasonHistory)
            {
                // For each entry, the command text is set and prepared again, and the three
                // parameters are prepared with that entry's values and attached before the
                // execute. The values come from PrepareParameter here, not from SetParameterValue.
                DBBase.dbcmd.CommandText = "INSERT INTO seasons(ID, Startyear, SeasonName) VALUES(@ID,@Startyear,@SeasonName)";
                DBBase.dbcmd.Prepare();

                DBBase.PrepareParameter("@ID", element.Value.SeasonID);
                DBBase.PrepareParameter("@Startyear", element.Value.StartYear);
                DBBase.PrepareParameter("@SeasonName", element.Value.SeasonName);
                DBBase.AddPreparedParametersToDbcmd();

                DBBase.dbcmd.ExecuteNonQuery();
            }
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");
    }

    /// <summary>
    /// Standing orders are grouped by BookingType and then keyed by ID. Each order becomes one row,
    /// with StandingOrderID taken from the inner key; the booking type itself is not a column. A
    /// null or empty outer dictionary, and null or empty groups, write nothing. The four parts of
    /// Title go into separate Title_ columns, and Type and Manner are stored as ints.
    /// </summary>
    void InsertStandingOrders()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@standingOrderID", "@clubID", "@startDateTimeStamp", "@endDateTimeStamp", "@titleBaseLocaKey", "@titleParameter", "@titleParameterInterpretation", "@titleParameterLocation", "@value", "@type", "@manner" };
            string query = "INSERT INTO standingorder(StandingOrderID, ClubID, StartDateTimeStamp, EndDateTimeStamp, Title_BaseLocaKey, Title_Parameter, Title_ParameterInterpretation, Title_ParameterLocation, Value, Type, Manner) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.StandingOrders != null && DataToImport.StandingOrders.Count > 0)
            {
                foreach (KeyValuePair<BookingType, Dictionary<int, StandingOrder>> kvp in DataToImport.StandingOrders)
                {
                    if (kvp.Value != null && kvp.Value.Count > 0)
                    {
                        var bookingType = kvp.Key;

                        foreach (KeyValuePair<int, StandingOrder> standingOrder in kvp.Value)
                        {
                            DBBase.SetParameterValue(reuseParameters[0], standingOrder.Key);
                            DBBase.SetParameterValue(reuseParameters[1], standingOrder.Value.ClubID);
                            DBBase.SetParameterValue(reuseParameters[2], standingOrder.Value.StartDateTimeStamp);
                            DBBase.SetParameterValue(reuseParameters[3], standingOrder.Value.EndDateTimeStamp);
                            DBBase.SetParameterValue(reuseParameters[4], standingOrder.Value.Title.BaseLocaKey);
                            DBBase.SetParameterValue(reuseParameters[5], standingOrder.Value.Title.Parameter);
                            DBBase.SetParameterValue(reuseParameters[6], standingOrder.Value.Title.ParameterInterpretation);
                            DBBase.SetParameterValue(reuseParameters[7], standingOrder.Value.Title.ParameterLocation);
                            DBBase.SetParameterValue(reuseParameters[8], standingOrder.Value.Value);
                            DBBase.SetParameterValue(reuseParameters[9], (int)standingOrder.Value.Type);
                            DBBase.SetParameterValue(reuseParameters[10], (int)standingOrder.Value.Manner);
                            DBBase.dbcmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Users");
    }

    /// <summary>
    /// Writes staff members grouped by StaffType. Every entry in every non-empty list becomes one
    /// row, and the type key is not stored. NativeCountry and Contract are read without checks. The
    /// contract start and end are stored as GetTimeStamp values, and ID is the last column.
    /// </summary>
    void InsertStaff(bool candidates = false)
    {
        // The same columns are used for both tables; the candidates flag picks the table and the
        // list written to it.
        string keyString = "staff";
        sWatch.StartStopwatch();
        MainLines();

        if (candidates)
        {
            keyString = "staffCandidates";
        }

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@firstName", "@lastName", "@face", "@occupation", "@countryId", "@age", "@talent", "@salary", "@bonus", "@contractStart", "@contractEnd", "@skills", "@id" };
            // The table name is spliced into the SQL text and can only be one of the two literals
            // set above. The values still go through parameters.
            string query = "INSERT INTO " + keyString + "(FirstName, LastName, Face, Occupation, CountryID, Age, Talent, Salary, Bonus, ContractStart, ContractEnd, Skills, ID) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            // staff is filled from DataToImport.Staffs and staffCandidates from DataToImport.StaffCandidates.
            Dictionary<StaffConfigs.StaffType, List<Staff>> staffByType = candidates ? DataToImport.StaffCandidates : DataToImport.Staffs;
            if (staffByType != null && staffByType.Count > 0)
            {
                foreach (KeyValuePair<StaffConfigs.StaffType, List<Staff>> kvp in staffByType)
                {
                    if (kvp.Value != null && kvp.Value.Count > 0)
                    {
                        foreach (Staff element in kvp.Value)
                        {
                            DBBase.SetParameterValue(reuseParameters[0], element.FirstName);
                            DBBase.SetParameterValue(reuseParameters[1], element.LastName);
                            DBBase.SetParameterValue(reuseParameters[2], element.FaceID);
                            DBBase.SetParameterValue(reuseParameters[3], element.Occupation);
                            DBBase.SetParameterValue(reuseParameters[4], element.NativeCountry.ID);
                            DBBase.SetParameterValue(reuseParameters[5], element.Age);
                            DBBase.SetParameterValue(reuseParameters[6], element.Talent);
                            DBBase.SetParameterValue(reuseParameters[7], element.Contract.YearlySalary);
                            DBBase.SetParameterValue(reuseParameters[8], element.Bonus);
                            DBBase.SetParameterValue(reuseParameters[9], element.Contract.ContractStart.GetTimeStamp());
                            DBBase.SetParameterValue(reuseParameters[10], element.Contract.ContractEnd.GetTimeStamp());
                            DBBase.SetParameterValue(reuseParameters[11], element.Skills);
                            DBBase.SetParameterValue(reuseParameters[12], element.ID);
                            DBBase.dbcmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Users");
    }

    private void InsertScoutMissions()
    {
    }

    /// <summary>
    /// Builds its column and parameter lists at run time. There are five fixed columns, then one
    /// column per name in _kickerSkillNames, with "@" plus the name as the parameter. With ten
    /// skills, the statement has fifteen parameters. Goalkeepers get the Goalkeeper skill type and
    /// everyone else Field.
    /// </summary>
    void InsertKickerTrainingProgress()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {

            List<string> reuseParameters = new List<string> { "@kickerID", "@positionType", "@skillToTrainID", "@trainingIntensity", "@kickerStatus" };
            for (int i = 0; i < _kickerSkillNames.Count; i++)
            {
                // Skill names are used exactly as the config spells them, so each must work as
                // both an SQLite column name and a parameter name.
                reuseParameters.Add("@" + _kickerSkillNames[i]);
            }

            string query = "INSERT INTO kickertrainingprogress(KickerID, PositionType, SkillToTrainID, TrainingIntensity, KickerStatus";
            for (int i = 0; i < _kickerSkillNames.Count; i++)
            {
                query += ", " + _kickerSkillNames[i];

            }
            query += ") VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<int, Kicker> kvp in DataToImport.Kickers)
            {
                Kicker kicker = kvp.Value;

                KickerSkills.SkillType skillType = KickerSkills.SkillType.Field;
                if (kicker.Position == Kicker.Positions.Goalkeeper)
                {
                    skillType = KickerSkills.SkillType.Goalkeeper;
                }

                DBBase.SetParameterValue(reuseParameters[0], kicker.ID);
                DBBase.SetParameterValue(reuseParameters[1], skillType);
                DBBase.SetParameterValue(reuseParameters[2], kicker.Skills.GetSkillToTrainID());
                // A kicker with no entry in TrainingIntensityPerKicker is stored with intensity 1.
                // Otherwise, its enum value is stored as an int.
                DBBase.SetParameterValue(reuseParameters[3], DataToImport.TrainingIntensityPerKicker.ContainsKey(kicker.ID) ? (int)DataToImport.TrainingIntensityPerKicker[kicker.ID] : 1);
                DBBase.SetParameterValue(reuseParameters[4], (int)kicker.KickerStatus);
                // Parameter i, starting at 5, receives GetSkillTrainingProgress(i - 2). The first
                // skill column reads index 3, and with ten skills the loop covers i = 5 to 14 and
                // indexes 3 to 12.
                for (int i = 5; i < reuseParameters.Count; i++)
                {
                    DBBase.SetParameterValue(reuseParameters[i], kicker.Skills.GetSkillTrainingProgress(i - 2));
                }

                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");

    }

    /// <summary>
    /// Writes one row per club: ClubID, then one column per club skill. The column and parameter
    /// names come from Clubs.Skills.ID for values 0 up to GetClubSkillEnumIDCount minus one, so
    /// those enum names have to match the table's columns.
    /// </summary>
    void InsertClubTrainingProgress()
    {
        sWatch.StartStopwatch();
        MainLines();
        int skillEnumCount = Utils.ClubHelper.GetClubSkillEnumIDCount();

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@clubID" };
            for (int i = 0; i < skillEnumCount; i++)
            {
                // Concatenating an enum with a string uses the member's name, so this adds "@"
                // plus a member name. A value with no named member would give its number instead.
                reuseParameters.Add("@" + (Clubs.Skills.ID)i);
            }
            string query = "INSERT INTO clubtrainingprogress(ClubID";
            for (int i = 0; i < skillEnumCount; i++)
            {
                query += ", " + (Clubs.Skills.ID)(i);

            }
            query += ") VALUES(" + StringifyList(reuseParameters) + ")";

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();
            if (DataToImport.Clubs != null)
            {

                foreach (KeyValuePair<int, Club> kvp in DataToImport.Clubs)
                {
                    Club club = kvp.Value;

                    DBBase.SetParameterValue(reuseParameters[0], club.ID);
                    for (int i = 1; i < reuseParameters.Count; i++)
                    {
                        // Parameter i holds skill i - 1, and progress is stored as a whole number
                        // of tenths: 4.26 becomes 43. Math.Round rounds halves to even by default,
                        // so 4.25 gives 42.5 and then 42, while 4.75 gives 47.5 and then 48.
                        DBBase.SetParameterValue(reuseParameters[i], (int)Math.Round(club.ClubSkills[(Clubs.Skills.ID)(i - 1)].Progress * 10));
                    }

                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");

    }

    /// <summary>
    /// Tracks each kicker's side positions. sidePositions is built from the defense, forward and
    /// midfield clusters in that order. That one list drives the PlayedAtCount_ columns, the
    /// ResetAtCount_ columns and the dictionary lookups in the loop, so all three stay in step.
    /// Each kicker's DaysPlayedPerSidePosition and ResetCountPerSidePosition need an entry for
    /// every listed position.
    /// </summary>
    void InsertSidePositionTracking()
    {

        sWatch.StartStopwatch();
        MainLines();

        List<Kicker.NewPositions> sidePositions = new List<Kicker.NewPositions>();
        sidePositions.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Defense));
        sidePositions.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Forward));
        sidePositions.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Midfield));


        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@kickerID", "@learnedsideposition1", "@learnedsideposition2" };
            foreach (Kicker.NewPositions item in sidePositions)
            {
                // Enum concatenation again uses the member name, giving "@playedatcount_" followed
                // by the position's name.
                reuseParameters.Add("@playedatcount_" + item);
            }

            List<string> newPositionResetCount = new List<string>();
            foreach (Kicker.NewPositions item in sidePositions)
            {
                newPositionResetCount.Add("@resetatcount_" + item);
            }

            // The combined list holds the three fixed names, then one played-at name per position,
            // then one reset-at name per position. With six side positions, reuseParameters has 9
            // names and the combined list 15.
            List<string> reuseParametersAndValues = new List<string>();
            reuseParametersAndValues.AddRange(reuseParameters);
            reuseParametersAndValues.AddRange(newPositionResetCount);


            string query = "INSERT INTO sidepositiontracking(KickerID, LearnedSidePosition1, LearnedSidePosition2";
            foreach (Kicker.NewPositions item in sidePositions)
            {
                query += ", PlayedAtCount_" + item;
            }
            foreach (Kicker.NewPositions item in sidePositions)
            {
                query += ", ResetAtCount_" + item;
            }
            query += ") VALUES(" + StringifyList(reuseParametersAndValues) + ")";

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParametersAndValues);

            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.Kickers != null)
            {

                foreach (KeyValuePair<int, Kicker> kvp in DataToImport.Kickers)
                {
                    Kicker kicker = kvp.Value;

                    DBBase.SetParameterValue(reuseParametersAndValues[0], kicker.ID);
                    // GetSidePositions is called once for each of its two items. Both positions
                    // are stored as ints.
                    DBBase.SetParameterValue(reuseParametersAndValues[1], (int)kicker.GetSidePositions().Item1);
                    DBBase.SetParameterValue(reuseParametersAndValues[2], (int)kicker.GetSidePositions().Item2);

                    // In the six-position case, i from 3 to 8 is below reuseParameters.Count and
                    // reads the played count of sidePositions[i - 3]. From 9 to 14, i reads the
                    // reset count of sidePositions[i - 9].
                    for (int i = 3; i < reuseParametersAndValues.Count; i++)
                    {
                        if (i < reuseParameters.Count)
                        {
                            DBBase.SetParameterValue(reuseParametersAndValues[i], kicker.DaysPlayedPerSidePosition[sidePositions[(i - 3)]]);
                        }
                        else
                        {
                            DBBase.SetParameterValue(reuseParametersAndValues[i], kicker.ResetCountPerSidePosition[sidePositions[(i - reuseParameters.Count)]]);
                        }
                    }

                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");
    }

    /// <summary>
    /// Writes two tables with the same sixteen columns: trainingsettings from each user's
    /// TrainingAutomationSettings, and trainingsettingsU23 from U23TrainingAutomationSettings. The
    /// intensity button states and the last used plan and week set names come from the same
    /// UserSettings fields in both tables, so both rows share them. Null users are skipped.
    /// IntensityButtonSettings needs at least four entries. A fixed log line replaces the
    /// stopwatch.
    /// </summary>
    void InsertTrainingSettings()
    {
        MainLines();

        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            List<string> reuseParameters = new List<string> { "@userid", "@weektrainingdays", "@weektrainingunits", "@weekconditionunits", "@weektechniqueunits", "@weekgameformunits", "@weekplaystyleunits", "@weekregenerationunits", "@weekselectedpersonaltrainingrule", "@weekautocreationenabled", "@intensitybuttonstate_overseventy", "@intensitybuttonstate_thirtytoseventy", "@intensitybuttonstate_underthirty", "@intensitybuttonstate_noplaytime", "@lastusedtrainingplanname", "@lastusedweeksetname" };
            string query = "INSERT INTO trainingsettings(UserID, WeekTrainingDays, WeekTrainingUnits, WeekConditionUnits, WeekTechniqueUnits, WeekGameFormUnits, WeekPlayStyleUnits, WeekRegenerationUnits, WeekSelectedPersonalTrainingRule, WeekAutoCreationEnabled, IntensityButtonState_OverSeventy, IntensityButtonState_ThirtyToSeventy, IntensityButtonState_UnderThirty, IntensityButtonState_NoPlaytime, LastUsedTrainingPlanName, LastUsedWeekSetName) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.UserJerseys != null)
            {
                foreach (User user in DataToImport.Users.Values)
                {

                    if (user != null)
                    {
                        UserSettings userSettings = user.userSettings;
                        TrainingAutomationSettings trainingSettings = userSettings.TrainingAutomationSettings;

                        DBBase.SetParameterValue(reuseParameters[0], user.userID);
                        DBBase.SetParameterValue(reuseParameters[1], trainingSettings.DayValue);
                        DBBase.SetParameterValue(reuseParameters[2], trainingSettings.UnitValue);
                        DBBase.SetParameterValue(reuseParameters[3], trainingSettings.ConditionValue);
                        DBBase.SetParameterValue(reuseParameters[4], trainingSettings.TechniqueValue);
                        DBBase.SetParameterValue(reuseParameters[5], trainingSettings.PlayformValue);
                        DBBase.SetParameterValue(reuseParameters[6], trainingSettings.PlaystyleValue);
                        DBBase.SetParameterValue(reuseParameters[7], trainingSettings.RegenerationValue);
                        DBBase.SetParameterValue(reuseParameters[8], trainingSettings.PersonalTrainingOption);
                        DBBase.SetParameterValue(reuseParameters[9], trainingSettings.AutomationEnabled ? 1 : 0);
                        // The four intensity button states are read by position 0 to 3, in the
                        // column order OverSeventy, ThirtyToSeventy, UnderThirty and NoPlaytime.
                        DBBase.SetParameterValue(reuseParameters[10], userSettings.IntensityButtonSettings[0]);
                        DBBase.SetParameterValue(reuseParameters[11], userSettings.IntensityButtonSettings[1]);
                        DBBase.SetParameterValue(reuseParameters[12], userSettings.IntensityButtonSettings[2]);
                        DBBase.SetParameterValue(reuseParameters[13], userSettings.IntensityButtonSettings[3]);
                        DBBase.SetParameterValue(reuseParameters[14], userSettings.LastUsedPlanName);
                        DBBase.SetParameterValue(reuseParameters[15], userSettings.LastUsedWeekSetName);

                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        // MainLines runs again before the second command is created, because it replaces
        // DBBase.dbcmd. The first command has already been disposed at this point.
        MainLines();

        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            List<string> reuseParameters = new List<string> { "@userid", "@weektrainingdays", "@weektrainingunits", "@weekconditionunits", "@weektechniqueunits", "@weekgameformunits", "@weekplaystyleunits", "@weekregenerationunits", "@weekselectedpersonaltrainingrule", "@weekautocreationenabled", "@intensitybuttonstate_overseventy", "@intensitybuttonstate_thirtytoseventy", "@intensitybuttonstate_underthirty", "@intensitybuttonstate_noplaytime", "@lastusedtrainingplanname", "@lastusedweeksetname" };
            string query = "INSERT INTO trainingsettingsU23(UserID, WeekTrainingDays, WeekTrainingUnits, WeekConditionUnits, WeekTechniqueUnits, WeekGameFormUnits, WeekPlayStyleUnits, WeekRegenerationUnits, WeekSelectedPersonalTrainingRule, WeekAutoCreationEnabled, IntensityButtonState_OverSeventy, IntensityButtonState_ThirtyToSeventy, IntensityButtonState_UnderThirty, IntensityButtonState_NoPlaytime, LastUsedTrainingPlanName, LastUsedWeekSetName) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();

            if (DataToImport.UserJerseys != null)
            {
                foreach (User user in DataToImport.Users.Values)
                {

                    if (user != null)
                    {
                        UserSettings userSettings = user.userSettings;
                        // Only the automation block differs from the first table. Every other
                        // value below is read from the same places as above.
                        TrainingAutomationSettings trainingSettings = userSettings.U23TrainingAutomationSettings;

                        DBBase.SetParameterValue(reuseParameters[0], user.userID);
                        DBBase.SetParameterValue(reuseParameters[1], trainingSettings.DayValue);
                        DBBase.SetParameterValue(reuseParameters[2], trainingSettings.UnitValue);
                        DBBase.SetParameterValue(reuseParameters[3], trainingSettings.ConditionValue);
                        DBBase.SetParameterValue(reuseParameters[4], trainingSettings.TechniqueValue);
                        DBBase.SetParameterValue(reuseParameters[5], trainingSettings.PlayformValue);
                        DBBase.SetParameterValue(reuseParameters[6], trainingSettings.PlaystyleValue);
                        DBBase.SetParameterValue(reuseParameters[7], trainingSettings.RegenerationValue);
                        DBBase.SetParameterValue(reuseParameters[8], trainingSettings.PersonalTrainingOption);
                        DBBase.SetParameterValue(reuseParameters[9], trainingSettings.AutomationEnabled ? 1 : 0);
                        DBBase.SetParameterValue(reuseParameters[10], userSettings.IntensityButtonSettings[0]);
                        DBBase.SetParameterValue(reuseParameters[11], userSettings.IntensityButtonSettings[1]);
                        DBBase.SetParameterValue(reuseParameters[12], userSettings.IntensityButtonSettings[2]);
                        DBBase.SetParameterValue(reuseParameters[13], userSettings.IntensityButtonSettings[3]);
                        DBBase.SetParameterValue(reuseParameters[14], userSettings.LastUsedPlanName);
                        DBBase.SetParameterValue(reuseParameters[15], userSettings.LastUsedWeekSetName);

                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        UnityEngine.Debug.Log("TRAINING SETTINGS INSERTED TO DB");
    }

    /// <summary>
    /// Empties trainingstatistics, then passes the eight prepared names to
    /// DataToImport.TrainingStatisticData.Save. The table ends up holding only what that Save
    /// writes.
    /// </summary>
    void InsertTrainingStatistics()
    {

        sWatch.StartStopwatch();
        MainLines();
        //clear table of save game
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            DBBase.dbcmd.CommandText = "DELETE FROM trainingstatistics";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            List<string> reuseParameters = new List<string> { "@injuryAverage", "@freshnessAverage", "@staminaAverage", "@formAverage", "@motivationAverage", "@trainingInfluenceWeek", "@trainingUnitsSeason", "@lastWeekKickerValues" };
            string query = "INSERT INTO trainingstatistics(InjuryAverage, FreshnessAverage, StaminaAverage, FormAverage, MotivationAverage, TrainingInfluenceWeek, TrainingUnitsSeason, LastWeekKickerValues) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            // TrainingStatisticData is read without a null check, and its Save decides how the row
            // is bound and executed.
            DataToImport.TrainingStatisticData.Save(DBBase.dbcmd, reuseParameters);

            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Training Statistics");
    }

    /// <summary>
    /// Empties talents, then writes one row per talent slot of every Tree and Tier combination,
    /// read from ManagerTalentMgr on GameManager.Instance. If Tree had three values and Tier five,
    /// that would be 3 × (4 × 2 + 1) = 27 rows. Each lookup has to return a talent, because
    /// CurrentLevel and Unlocked are read from it directly.
    /// </summary>
    void InsertTalents()
    {
        sWatch.StartStopwatch();
        MainLines();
        //ClearTable
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            DBBase.dbcmd.CommandText = "DELETE FROM talents";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        DBBase.dbcmd = DBBase.dbconn.CreateCommand();
        using (DBBase.dbcmd)
        {
            List<string> reuseParameters = new List<string> { "@tree", "@tier", "@talentIndex", "@currentLevel", "@unlocked" };
            string query = "INSERT INTO talents(Tree, Tier, TalentIndex, CurrentLevel, Unlocked) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            foreach (Tree tree in Enum.GetValues(typeof(Tree)))
            {
                foreach (Tier tier in Enum.GetValues(typeof(Tier)))
                {
                    // Tier.Five has one slot (index 0); every other tier has two (indexes 0 and
                    // 1).
                    for (int i = 0; i < (tier != Tier.Five ? 2 : 1); i++)
                    {
                        var manager = GameManager.Instance.ManagerTalentMgr;
                        var t = manager.GetManagerTalent(tree, tier, i);
                        DBBase.SetParameterValue(reuseParameters[0], (int)tree);
                        DBBase.SetParameterValue(reuseParameters[1], (int)tier);
                        DBBase.SetParameterValue(reuseParameters[2], i);
                        DBBase.SetParameterValue(reuseParameters[3], t.CurrentLevel);
                        DBBase.SetParameterValue(reuseParameters[4], t.Unlocked ? 1 : 0);
                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
            }

            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert Training Statistics");
    }
    /// <summary>
    /// Writes one row per week of WeeklyTrainingUnitsCurrentSeason, with the list index as WeekID,
    /// so the first week is 0. There are 39 names: WeekID plus 38 unit counts, in column order.
    /// Each week dictionary must hold all 38 training unit keys, because every one is looked up
    /// directly.
    /// </summary>
    void InsertTrainingUnitStatistics()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@WeekID", "@count_free", "@count_regeneration", "@count_socialengagement", "@count_motivationexercises", "@count_punishment", "@count_matchplan", "@count_easycondition", "@count_hardcondition", "@count_brutalcondition", "@count_gymnastics", "@count_strengthtraining", "@count_sprints", "@count_header", "@count_pass", "@count_flanking", "@count_balltechnique", "@count_chancecreation", "@count_conversionratio", "@count_dribbling", "@count_pressing", "@count_pressingagainst", "@count_fallback", "@count_practicesession", "@count_defensiveformation", "@count_defenseofoffense", "@count_saveplaymakingindefense", "@count_wingplay", "@count_directattacks", "@count_standards", "@count_individualplays", "@count_longballsstyle", "@count_counterpressingstyle", "@count_tikitakastyle", "@count_counterstyle", "@count_wingplaystyle", "@count_ballpossessionstyle", "@count_blockstyle", "@count_individualstyle" };
            string query = "INSERT INTO trainingunitstatistics(WeekID, Count_Free, Count_Regeneration, Count_SocialEngagement, Count_MotivationExercises, Count_Punishment, Count_Matchplan, Count_EasyCondition, Count_HardCondition, Count_BrutalCondition, Count_Gymnastics, Count_StrengthTraining, Count_Sprints, Count_Header,Count_Pass, Count_Flanking, Count_BallTechnique, Count_ChanceCreation, Count_ConversionRatio, Count_Dribbling, Count_Pressing, Count_PressingAgainst, Count_FallBack, Count_PracticeSession, Count_DefensiveFormation, Count_DefenseOfOffense, Count_SavePlaymakingInDefense, Count_WingPlay, Count_DirectAttacks, Count_Standards, Count_IndividualPlays, Count_LongBallsStyle, Count_CounterPressingStyle, Count_TikiTakaStyle, Count_CounterStyle, Count_WingPlayStyle, Count_BallPossessionStyle, Count_BlockStyle, Count_IndividualStyle) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            for (int i = 0; i < DataToImport.TrainingStatisticData.WeeklyTrainingUnitsCurrentSeason.Count; i++)
            {

                Dictionary<TrainingIDSystem.TrainingUnits, int> week = DataToImport.TrainingStatisticData.WeeklyTrainingUnitsCurrentSeason[i];
                DBBase.SetParameterValue(reuseParameters[0], i);
                DBBase.SetParameterValue(reuseParameters[1], week[TrainingIDSystem.TrainingUnits.Free]);
                DBBase.SetParameterValue(reuseParameters[2], week[TrainingIDSystem.TrainingUnits.Regeneration]);
                DBBase.SetParameterValue(reuseParameters[3], week[TrainingIDSystem.TrainingUnits.SocialEngagement]);
                DBBase.SetParameterValue(reuseParameters[4], week[TrainingIDSystem.TrainingUnits.MotivationExercises]);
                DBBase.SetParameterValue(reuseParameters[5], week[TrainingIDSystem.TrainingUnits.Punishment]);
                DBBase.SetParameterValue(reuseParameters[6], week[TrainingIDSystem.TrainingUnits.Matchplan]);
                DBBase.SetParameterValue(reuseParameters[7], week[TrainingIDSystem.TrainingUnits.EasyCondition]);
                DBBase.SetParameterValue(reuseParameters[8], week[TrainingIDSystem.TrainingUnits.HardCondition]);
                DBBase.SetParameterValue(reuseParameters[9], week[TrainingIDSystem.TrainingUnits.BrutalCondition]);
                DBBase.SetParameterValue(reuseParameters[10], week[TrainingIDSystem.TrainingUnits.Gymnastics]);
                DBBase.SetParameterValue(reuseParameters[11], week[TrainingIDSystem.TrainingUnits.StrengthTraining]);
                DBBase.SetParameterValue(reuseParameters[12], week[TrainingIDSystem.TrainingUnits.Sprints]);
                DBBase.SetParameterValue(reuseParameters[13], week[TrainingIDSystem.TrainingUnits.Header]);
                DBBase.SetParameterValue(reuseParameters[14], week[TrainingIDSystem.TrainingUnits.Pass]);
                DBBase.SetParameterValue(reuseParameters[15], week[TrainingIDSystem.TrainingUnits.Flanking]);
                DBBase.SetParameterValue(reuseParameters[16], week[TrainingIDSystem.TrainingUnits.BallTechnique]);
                DBBase.SetParameterValue(reuseParameters[17], week[TrainingIDSystem.TrainingUnits.ChanceCreation]);
                DBBase.SetParameterValue(reuseParameters[18], week[TrainingIDSystem.TrainingUnits.ConversionRatio]);
                DBBase.SetParameterValue(reuseParameters[19], week[TrainingIDSystem.TrainingUnits.Dribbling]);
                DBBase.SetParameterValue(reuseParameters[20], week[TrainingIDSystem.TrainingUnits.Pressing]);
                DBBase.SetParameterValue(reuseParameters[21], week[TrainingIDSystem.TrainingUnits.PressingAgainst]);
                DBBase.SetParameterValue(reuseParameters[22], week[TrainingIDSystem.TrainingUnits.FallBack]);
                DBBase.SetParameterValue(reuseParameters[23], week[TrainingIDSystem.TrainingUnits.PracticeSession]);
                DBBase.SetParameterValue(reuseParameters[24], week[TrainingIDSystem.TrainingUnits.DefensiveFormation]);
                DBBase.SetParameterValue(reuseParameters[25], week[TrainingIDSystem.TrainingUnits.DefenseOfOffense]);
                DBBase.SetParameterValue(reuseParameters[26], week[TrainingIDSystem.TrainingUnits.SavePlaymakingInDefense]);
                DBBase.SetParameterValue(reuseParameters[27], week[TrainingIDSystem.TrainingUnits.WingPlay]);
                DBBase.SetParameterValue(reuseParameters[28], week[TrainingIDSystem.TrainingUnits.DirectAttacks]);
                DBBase.SetParameterValue(reuseParameters[29], week[TrainingIDSystem.TrainingUnits.Standards]);
                DBBase.SetParameterValue(reuseParameters[30], week[TrainingIDSystem.TrainingUnits.IndividualPlays]);
                DBBase.SetParameterValue(reuseParameters[31], week[TrainingIDSystem.TrainingUnits.LongBallsStyle]);
                DBBase.SetParameterValue(reuseParameters[32], week[TrainingIDSystem.TrainingUnits.CounterPressingStyle]);
                DBBase.SetParameterValue(reuseParameters[33], week[TrainingIDSystem.TrainingUnits.TikiTakaStyle]);
                DBBase.SetParameterValue(reuseParameters[34], week[TrainingIDSystem.TrainingUnits.CounterStyle]);
                DBBase.SetParameterValue(reuseParameters[35], week[TrainingIDSystem.TrainingUnits.WingPlayStyle]);
                DBBase.SetParameterValue(reuseParameters[36], week[TrainingIDSystem.TrainingUnits.BallPossessionStyle]);
                DBBase.SetParameterValue(reuseParameters[37], week[TrainingIDSystem.TrainingUnits.BlockStyle]);
                DBBase.SetParameterValue(reuseParameters[38], week[TrainingIDSystem.TrainingUnits.IndividualStyle]);
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert Training Unit Statistics");
    }

    /// <summary>
    /// Writes one row per entry of CurrentWeekTrainingInfluencePerKicker: the kicker's ID, its
    /// current club's ID, and the TrainingInfluences.Type value in the KickerStatus column.
    /// CurrentClub is read without a check, so every kicker listed there needs a club.
    /// </summary>
    void InsertTrainingPerformances()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@kickerid", "@clubid", "@kickerstatus" };
            string query = "INSERT INTO trainingperformances(KickerID, ClubID, KickerStatus) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);
            DBBase.AddReuseParametersToDbcmd();

            foreach (KeyValuePair<Kicker, TrainingInfluences.Type> kicker in DataToImport.TrainingStatisticData.CurrentWeekTrainingInfluencePerKicker)
            {
                DBBase.SetParameterValue(reuseParameters[0], kicker.Key.ID);
                DBBase.SetParameterValue(reuseParameters[1], kicker.Key.CurrentClub.ID);
                DBBase.SetParameterValue(reuseParameters[2], kicker.Value);
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert Training Statistics");
    }

    /// <summary>
    /// Writes one row per play style of each user, so a user with three entries in PlayStyles gets
    /// three rows. The tactic enums are stored as ints, and SelectedFormation is bound as it is.
    /// </summary>
    void InsertPlayStyles()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (DBBase.dbcmd = DBBase.dbconn.CreateCommand())
        {
            List<string> reuseParameters = new List<string> { "@userID", "@playStyleType", "@offensiveTurnUpTactic", "@offensiveOpponentHalfTactic", "@offensiveOwnHalfTactic", "@defensiveTurnUpTactic", "@defensivePressingTactic", "@formation", "@attackSideLeft", "@attackSideRight", "@attackSideMiddle" };
            string query = "INSERT INTO playstyles(UserID, PlayStyleType, OffensiveTurnUpTactic, OffensiveOpponentHalfTactic, OffensiveOwnHalfTactic, DefensiveTurnUpTactic, DefensivePressingTactic, Formation, AttackSideLeft, AttackSideRight, AttackSideMiddle) VALUES(" + StringifyList(reuseParameters) + ")";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(reuseParameters);

            DBBase.AddReuseParametersToDbcmd();


            if (DataToImport.Users != null)
            {
                foreach (KeyValuePair<int, User> kvp in DataToImport.Users)
                {
                    foreach (var item in kvp.Value.userSettings.PlayStyles.Values)
                    {
                        DBBase.SetParameterValue(reuseParameters[0], kvp.Value.userID);
                        DBBase.SetParameterValue(reuseParameters[1], (int)item.PlayStyleType);
                        DBBase.SetParameterValue(reuseParameters[2], (int)item.SelectedOffensiveTurnUpTactic);
                        DBBase.SetParameterValue(reuseParameters[3], (int)item.SelectedOffensiveOpponentHalfTactic);
                        DBBase.SetParameterValue(reuseParameters[4], (int)item.SelectedOffensiveOwnHalfTactic);
                        DBBase.SetParameterValue(reuseParameters[5], (int)item.SelectedDefensiveTurnUpTactic);
                        DBBase.SetParameterValue(reuseParameters[6], (int)item.SelectedDefensivePressingTactic);
                        DBBase.SetParameterValue(reuseParameters[7], item.SelectedFormation);
                        // AttackSide indexes 0, 1 and 2 go to the left, right and middle columns,
                        // each converted with Convert.ToInt32. The array needs at least three
                        // elements.
                        DBBase.SetParameterValue(reuseParameters[8], Convert.ToInt32(item.AttackSide[0]));
                        DBBase.SetParameterValue(reuseParameters[9], Convert.ToInt32(item.AttackSide[1]));
                        DBBase.SetParameterValue(reuseParameters[10], Convert.ToInt32(item.AttackSide[2]));

                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert UserSettings");
    }
}
