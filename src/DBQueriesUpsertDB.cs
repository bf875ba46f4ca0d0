/*
 * Copies in-memory game state into a SQLite save database, one table per writer method. FillQuery
 * maps an Option to one or two private writers and appends them to Queries, and ExecuteQuery hands
 * that list to DBBase.ExecuteQuery and reports the outcome through a callback. Most writers turn
 * on foreign key checks, put a fresh command into the shared DBBase.dbcmd, and build an INSERT
 * from parallel column and parameter name lists, often with an upsert clause from
 * ListToSETExcludeString. Each prepares its statement once and runs it per row, either setting
 * values itself or passing the command to an entity's Save.
 */
using Career;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using MELVIREN.Negotiations;
using static Career.ManagerTalentEnums;
using Clubs.Skills;
using CoreSystem;
using Enums.Users.Settings;
using Inbox;
using static KickerSkills;
using LeaguesV2;
using static MyPageView;
using static Sponsor;
using StadiumSpace;
using static Staff;
using Debug = UnityEngine.Debug;

/// <summary>
/// Holds no connection of its own: every statement goes through the static DBBase.dbconn and
/// DBBase.dbcmd. Each writer reassigns DBBase.dbcmd, so two writers running at the same time would
/// replace each other's command; the queued actions are meant to run one after another.
/// </summary>
public class DBQueriesUpsertDB
{
    /// <summary>
    /// Source for most writers. Several writers (inbox, tickets, merchandise, stadium upgrades,
    /// injuries, contracts, sponsors, scouting, negotiations, talents, line-ups, youth mentoring)
    /// read GameManager.Instance instead, so those tables reflect the live game objects whatever
    /// CoreData was passed in.
    /// </summary>
    private CoreData DataToImport;
    /// <summary>
    /// FillQuery only appends and ExecuteQuery passes the whole list, so the actions keep the order
    /// of the FillQuery calls. Nothing in this class clears the list, so filling again after an
    /// execution adds to the earlier entries, and the same Option added twice queues its writer
    /// twice.
    /// </summary>
    public List<Action> Queries = new List<Action>();
    /// <summary>
    /// One timer shared by the writers that use StartStopwatch and EndStopwatchDebugLog; the others
    /// use a local System.Diagnostics.Stopwatch. Because it is shared, a writer must end its own
    /// measurement before another writer starts one.
    /// </summary>
    private StopWatchHelper sWatch = new StopWatchHelper();
    /// <summary>
    /// Filled once in the constructor in config order. Each name is used twice in the kicker
    /// training progress writer: as a column name and, with an "@" prefix, as a parameter name, so
    /// the names must be valid column identifiers.
    /// </summary>
    private List<string> _kickerSkillNames;
    /// <summary>
    /// Scratch list of parameter names, rewritten by each writer before its statement is built.
    /// Entity Save methods receive this list, so its order has to match the order those Save
    /// methods expect.
    /// </summary>
    private List<string> parameters;
    /// <summary>
    /// Scratch list of column names, rewritten by each writer. ListToSETExcludeString edits the
    /// list it receives in place, so after a command text is built this list no longer holds its
    /// index-0 entry and must be rebuilt before it is used again.
    /// </summary>
    private List<string> columns;
    /// <summary>
    /// Club skill IDs in config order; the club training progress writer turns each ToString result
    /// into a column and an "@" parameter name.
    /// </summary>
    private List<ID> _clubSkillIDs;

    /// <summary>
    /// Reads GameDesignData during construction, so that configuration must already be loaded when
    /// a writer object is created.
    /// </summary>
    public DBQueriesUpsertDB(CoreData ImportableData)
    {
        DataToImport = ImportableData;
        _kickerSkillNames = new List<string>();
        // Runs on every construction, before the skill lists are read; it is the only call here
        // whose effect is not kept in a field of this class.
        GameDesignData.PlayStyleSettings.InitDefaultPlayStyles();
        List<KickerSkillObject> skillList = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
        // Only the name of each skill object is kept, in list order; that order later decides both
        // the column order and which progress index feeds each column.
        foreach (KickerSkillObject kickerSkillObject in skillList)
            _kickerSkillNames.Add(kickerSkillObject.name);
        _clubSkillIDs = new List<ID>();
        List<ClubSkillConfig> clubSkills = GameDesignData.Training.ClubSkills.ClubSkills;
        // IDs are stored in config order; the club training progress writer relies on this order
        // for its column list.
        foreach (ClubSkillConfig clubSkillConfig in clubSkills)
            _clubSkillIDs.Add(clubSkillConfig.ID);
    }

    /// <summary>
    /// Builds the SET part of a SQLite upsert by dropping the key column at IDidx and any indices
    /// in entriesToIgnore, then pairing each remaining name with excluded.name. Example:
    /// ["ClubID","Name","Size"] with IDidx 0 yields "Name=excluded.Name,Size=excluded.Size". The
    /// entries are nulled and removed from paramList itself, so the caller's list shrinks; callers
    /// join the list into the INSERT column list first, which works because C# evaluates a
    /// concatenation left to right.
    /// </summary>
    private string ListToSETExcludeString(List<string> paramList, int IDidx, params int[] entriesToIgnore)
    {
        string setClause = "";

        // With no extra arguments the params array is empty, not null; null appears only when a
        // caller passes null explicitly. Every call in this class passes no extras.
        if (entriesToIgnore != null)
        {
            for (int index = 0; index < entriesToIgnore.Length; ++index)
            {
                // Naming the key index again only logs a warning; that entry is still nulled by
                // the unconditional step after the loop, so the result is the same.
                if (entriesToIgnore[index] == IDidx)
                    Debug.LogWarning("Unneccesary asignment of ID in entriesToIgnore: " + entriesToIgnore[index].ToString() + " | " + paramList[entriesToIgnore[index]]);
                else
                    paramList[entriesToIgnore[index]] = null;
            }
        }
        // Nulling instead of removing at once keeps the indices in entriesToIgnore valid while the
        // loop runs; a RemoveAt here would shift every later index by one.
        paramList[IDidx] = null;
        // Removes the nulled entries and also any entry that was already an empty string, so an
        // empty column name never reaches the SET text.
        paramList.RemoveAll(new Predicate<string>(string.IsNullOrEmpty));
        // Count is taken after the removal, so it is the number of pairs written; with IDidx 0 on
        // a two-column list it is 1 and the result has no comma.
        int count = paramList.Count;

        // The last pair gets no trailing comma. Example: ["CupID","ClubID"] with IDidx 0 leaves
        // ["ClubID"], count 1, and the result is "ClubID=excluded.ClubID".
        for (int index = 0; index < count; ++index)
            setClause += index < count - 1 ? paramList[index] + "=excluded." + paramList[index] + "," : paramList[index] + "=excluded." + paramList[index];

        return setClause;
    }

    private void MainLines()
    {
        this.Command("PRAGMA foreign_keys = ON");
    }

    /// <summary>
    /// Runs a statement that returns no rows. DBBase.dbcmd is left pointing at the command after
    /// the using block disposes it, until the next writer assigns a new one.
    /// </summary>
    private void Command(string query)
    {
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Maps one Option to the writer methods that save it and appends them to Queries; nothing runs
    /// until ExecuteQuery.
    /// </summary>
    public void FillQuery(Option option)
    {
        switch (option)
        {
            case Option.Users:
                Queries.Add(new System.Action(UpsertUsers));
                break;
            case Option.UserSettings:
                Queries.Add(new System.Action(UpsertUserSettings));
                break;
            case Option.Coaches:
                Queries.Add(new System.Action(UpsertCoaches));
                break;
            case Option.UserCoachContract:
                Queries.Add(new System.Action(UpsertUserCoachContract));
                break;
            case Option.UserCoach:
                Queries.Add(new System.Action(UpsertUserCoach));
                break;
            case Option.PrivateLifeAssets:
                Queries.Add(new System.Action(UpsertPrivateLifeAssets));
                break;
            case Option.Country:
                Queries.Add(new System.Action(UpsertCountries));
                break;
            case Option.CountryRegions:
                Queries.Add(new System.Action(UpsertCountryRegions));
                break;
            case Option.Leagues:
                Queries.Add(new System.Action(UpsertLeagues));
                break;
            case Option.Chairmen:
                Queries.Add(new System.Action(UpsertChairmen));
                break;
            case Option.Clubs:
                Queries.Add(new System.Action(UpsertClubs));
                break;
            case Option.Stadiums:
                Queries.Add(new System.Action(UpsertStadium));
                break;
            case Option.Kickers:
                Queries.Add(new System.Action(UpsertKickers));
                break;
            case Option.KickerInjuries:
                Queries.Add(new System.Action(SaveKickerInjuries));
                break;
            case Option.KickerContracts:
                Queries.Add(new System.Action(SaveKickerContracts));
                break;
            case Option.InjuriesNotifications:
                Queries.Add(new System.Action(SaveInjuriesNotifications));
                break;
            case Option.Jerseys:
                // Jerseys queues two actions, home table first, then away table; both read the
                // same Jerseys dictionary, from array slots 0 and 1.
                Queries.Add(new System.Action(UpsertJerseysHome));
                Queries.Add(new System.Action(UpsertJerseysAway));
                break;
            case Option.UserJerseys:
                Queries.Add(new System.Action(UpsertUserJerseys));
                break;
            case Option.SaveGameSnippet:
                Queries.Add(new System.Action(UpsertSaveGameSnippet));
                break;
            case Option.Counts:
                Queries.Add(new System.Action(UpsertCounts));
                break;
            case Option.Seasons:
                Queries.Add(new System.Action(UpsertSeasonHistory));
                break;
            case Option.StandingOrder:
                Queries.Add(new System.Action(UpsertStandingOrders));
                break;
            case Option.Staff:
                Queries.Add(new System.Action(UpdateInsertDeleteStaff));
                break;
            case Option.StaffCandidates:
                // The lambda fixes candidates to true, so this option writes the staffCandidates
                // table; the staff table itself is written by UpdateInsertDeleteStaff under
                // Option.Staff.
                Queries.Add(() => UpsertStaff(true));
                break;
            case Option.ScoutMissions:
                Queries.Add(new System.Action(UpsertScoutMissions));
                break;
            case Option.KickerTrainingProgress:
                Queries.Add(() => UpsertKickerTrainingProgress());
                break;
            case Option.PlayStyles:
                Queries.Add(new System.Action(UpsertPlayStyles));
                break;
            case Option.ClubTrainingProgress:
                Queries.Add(new System.Action(UpsertClubTrainingProgress));
                break;
            case Option.SidePositionTracking:
                Queries.Add(new System.Action(UpsertSidePositionTracking));
                break;
            case Option.TrainingSettings:
                Queries.Add(new System.Action(UpsertTrainingSettings));
                break;
            case Option.TrainingStatistics:
                Queries.Add(new System.Action(InsertTrainingStatistics));
                break;
            case Option.FinanceData:
                Queries.Add(new System.Action(SaveFinanceData));
                break;
            case Option.ContestStatistics:
                Queries.Add(new System.Action(SaveContestStats));
                break;
            case Option.ContenderStatistics:
                Queries.Add(new System.Action(SaveContenderStats));
                break;
            case Option.MatchDayStatistics:
                Queries.Add(new System.Action(SaveMatchDayStatistics));
                break;
            case Option.SponsorTemplates:
                Queries.Add(new System.Action(SaveSponsorTemplates));
                break;
            case Option.SponsorContracts:
                Queries.Add(new System.Action(SaveSponsorContracts));
                break;
            case Option.SponsorsOfferings:
                Queries.Add(new System.Action(SaveSponsorOfferings));
                break;
            case Option.Squads:
                Queries.Add(new System.Action(UpsertSquads));
                break;
            case Option.InboxData:
                Queries.Add(new System.Action(UpsertInboxData));
                break;
            case Option.TicketDataHolder:
                Queries.Add(new System.Action(UpsertTicketDataHolder));
                break;
            case Option.Quests:
                Queries.Add(new System.Action(SaveQuests));
                break;
            case Option.MerchandiseUserSettings:
                Queries.Add(new System.Action(UpsertMerchandiseUserSettings));
                break;
            case Option.MerchandiseProducts:
                Queries.Add(new System.Action(UpsertMerchandiseProducts));
                break;
            case Option.StadiumUpgrades:
                Queries.Add(new System.Action(UpsertStadiumUpgrades));
                break;
            case Option.Upgradables:
                Queries.Add(new System.Action(UpsertUpgradables));
                break;
            case Option.LineUps:
                Queries.Add(new System.Action(UpsertLineUps));
                break;
            case Option.Negotiations:
                Queries.Add(new System.Action(UpsertNegotiations));
                break;
            case Option.Talents:
                Queries.Add(new System.Action(UpsertTalents));
                break;
            case Option.NatCups:
                Queries.Add(new System.Action(SaveCups));
                break;
            case Option.NatCupCondenders:
                Queries.Add(new System.Action(SaveCupContenders));
                break;
            case Option.NatCupStatistics:
                Queries.Add(new System.Action(SaveCupStatistics));
                break;
            case Option.NatCupPairings:
                Queries.Add(new System.Action(SaveCupPairings));
                break;
            case Option.YouthMentoring:
                Queries.Add(new System.Action(SaveYouthMentoring));
                break;
            default:
                // Any Option without a case, including ones added to the enum later, throws here
                // with the option's name, before anything is queued.
                throw new Exception(string.Format("DB Option not found {0}", option.ToString()));
        }
    }

    /// <summary>
    /// Unity coroutine that runs the queued actions through DBBase.ExecuteQuery for the chosen
    /// database and then passes the reported success to the caller.
    /// </summary>
    public IEnumerator ExecuteQuery(DBType dbselector, Action<bool> callbackOnSuccess)
    {
        // Starts false, so if DBBase never invokes the callback the caller is told the run failed.
        bool success = false;
        // When run as a Unity coroutine, the nested enumerator finishes before execution
        // continues, so success holds the value DBBase reported.
        yield return DBBase.ExecuteQuery(Queries, dbselector, s => success = s);
        // Invoked once, after DBBase has finished; a caller that needs the result must wait for
        // this callback rather than read it earlier.
        callbackOnSuccess(success);
    }

    /// <summary>
    /// Writes one row describing the current save slot, replacing the existing row for the same
    /// SavedSlotID and UserID.
    /// </summary>
    private void UpsertSaveGameSnippet()
    {
        sWatch.StartStopwatch();
        // A null holder writes nothing and skips MainLines as well; the timer still logs a run
        // time.
        if (DataToImport.SaveGameSnippetHolder != null)
        {
            // Column and parameter lists are positional pairs: the nth column receives the nth
            // parameter, so both lists must change together.
            columns = new List<string>
            {
                "SavedSlotID",
                "UserID",
                "PlayDurationSeconds",
                "CurrentDateInGame",
                "SaveGameDateRL",
                "NationID",
                "CoachFirstName",
                "CoachLastName",
                "CoachIconID",
                "CoachLevel",
                "ClubID",
                "ClubName",
                "CurrentLeagueName",
                "LeaguePosition",
                "DifficultyID",
                "GameModeID",
                "GameSavedCount",
                "MajorVersion",
                "MinorVersion",
                "RevisionNumber",
                "BuildNumber",
                "PathToSaveGame",
                "Description",
            };

            parameters = new List<string>
            {
                "@slotID",
                "@uID",
                "@duration",
                "@curDateIG",
                "@dateRL",
                "@natID",
                "@cFname",
                "@cLname",
                "@cIconId",
                "@clvl",
                "@clubID",
                "@clubName",
                "@curLeagueName",
                "@leaguePos",
                "@diffID",
                "@gmID",
                "@gsCount",
                "@gMajorVersion",
                "@gMinorVersion",
                "@gRevisionNumber",
                "@gBuildNumber",
                "@pathSave",
                "@Description",
            };
            SaveGameSnippet currentSaveGameSnippet = DataToImport.SaveGameSnippetHolder.CurrentSaveGameSnippet;
            MainLines();

            using (IDbCommand c = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = c;
                // The INSERT column list is joined before ListToSETExcludeString strips
                // SavedSlotID, so every column is inserted while all columns except SavedSlotID
                // appear in the update part; UserID stays in it and receives the same value the
                // row was matched on.
                DBBase.dbcmd.CommandText =
                    "INSERT INTO savegamesnippet(" + string.Join<string>(',', columns) + ") VALUES(" +
                    string.Join<string>(',', parameters) + ") ON CONFLICT(SavedSlotID,UserID) DO UPDATE SET " +
                    ListToSETExcludeString(columns, 0);
                // This writer uses the one-row path (PrepareParameter per value, then
                // AddPreparedParametersToDbcmd) instead of the reusable parameter path the
                // multi-row writers use.
                DBBase.dbcmd.Prepare();
                DBBase.PrepareParameter("@slotID", currentSaveGameSnippet.SavedSlotID);
                DBBase.PrepareParameter("@uID", currentSaveGameSnippet.UserID);
                DBBase.PrepareParameter("@duration", currentSaveGameSnippet.PlayDurationSeconds);
                // The in-game date is stored as raw DateTime.Ticks, the real-life save date as UTC
                // ticks through GetUtcTicks, so both columns hold 100-nanosecond tick counts.
                DBBase.PrepareParameter("@curDateIG", currentSaveGameSnippet.CurrentDateInGame.Ticks);
                DBBase.PrepareParameter("@dateRL", currentSaveGameSnippet.SaveGameDateRealLife.GetUtcTicks());
                DBBase.PrepareParameter("@natID", currentSaveGameSnippet.NationID);
                DBBase.PrepareParameter("@cFname", currentSaveGameSnippet.CoachFirstName);
                DBBase.PrepareParameter("@cLname", currentSaveGameSnippet.CoachLastName);
                DBBase.PrepareParameter("@cIconId", currentSaveGameSnippet.CoachIconID);
                DBBase.PrepareParameter("@clvl", currentSaveGameSnippet.CoachLevel);
                DBBase.PrepareParameter("@clubID", currentSaveGameSnippet.ClubID);
                DBBase.PrepareParameter("@clubName", currentSaveGameSnippet.ClubName);
                DBBase.PrepareParameter("@curLeagueName", currentSaveGameSnippet.CurrentLeagueName);
                DBBase.PrepareParameter("@leaguePos", currentSaveGameSnippet.LeaguePosition);
                DBBase.PrepareParameter("@diffID", currentSaveGameSnippet.DifficultyID);
                // The game mode enum is stored by its integer value, so reordering or renumbering
                // that enum changes the meaning of rows already saved.
                DBBase.PrepareParameter("@gmID", (int) currentSaveGameSnippet.GameMode);
                DBBase.PrepareParameter("@gsCount", currentSaveGameSnippet.GameSavedCount);
                DBBase.PrepareParameter("@gMajorVersion", currentSaveGameSnippet.MajorVersion);
                DBBase.PrepareParameter("@gMinorVersion", currentSaveGameSnippet.MinorVersion);
                DBBase.PrepareParameter("@gRevisionNumber", currentSaveGameSnippet.RevisionNumber);
                DBBase.PrepareParameter("@gBuildNumber", currentSaveGameSnippet.BuildNumber);
                DBBase.PrepareParameter("@pathSave", currentSaveGameSnippet.PathToSaveGame);
                DBBase.PrepareParameter("@Description", currentSaveGameSnippet.Description);
                // Attaches the values prepared above to the command; it has to come after the last
                // PrepareParameter and before execution.
                DBBase.AddPreparedParametersToDbcmd();
                DBBase.dbcmd.ExecuteNonQuery();
            }
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert SaveGameSnippet");
    }

    /// <summary>
    /// Upserts each club's home jersey, taken from slot 0 of the club's jersey array, keyed on
    /// ClubID.
    /// </summary>
    private void UpsertJerseysHome()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ClubID",
                "jPatternID",
                "tPatternID",
                "sPatternID",
                "jColor",
                "tColor",
                "sColor",
                "jPatternColor",
                "tPatternColor",
                "sPatternColor",
            };

            parameters = new List<string>
            {
                "@id",
                "@jPatID",
                "@tPatID",
                "@sPatID",
                "@jCol",
                "@tCol",
                "@sCol",
                "@jPatCol",
                "@tPatCol",
                "@sPatCol",
            };
            // ClubID, the conflict key, is at index 0 and is left out of the update part; every
            // pattern and color column is overwritten on a repeat save.
            DBBase.dbcmd.CommandText =
                "INSERT INTO jerseysHome(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ClubID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            // Clears reusable parameters left by an earlier writer, creates one parameter per name
            // in parameters and attaches them to the command; each Save then only sets values and
            // executes.
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // A null jersey dictionary writes no rows but still leaves the table and command set
            // up and cleaned.
            if (DataToImport.Jerseys != null)
            {
                foreach (KeyValuePair<int, Jersey[]> jersey in DataToImport.Jerseys)
                {
                    // A club whose array is empty or whose Save throws is logged and skipped, and
                    // the loop moves on to the next club; the exception itself is not logged.
                    try
                    {
                        jersey.Value[0].Save(DBBase.dbcmd, parameters);
                    }
                    catch
                    {
                        Debug.LogError("TODO Sam : check for error");
                    }
                }
            }
            // Runs after the loop so the next writer starts with no parameters from this one.
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert JerseyHome");
    }

    /// <summary>
    /// Same as the home writer but reads slot 1 of each club's array and writes jerseysAway; a club
    /// with a one-element array is logged and skipped here.
    /// </summary>
    private void UpsertJerseysAway()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ClubID",
                "jPatternID",
                "tPatternID",
                "sPatternID",
                "jColor",
                "tColor",
                "sColor",
                "jPatternColor",
                "tPatternColor",
                "sPatternColor",
            };

            parameters = new List<string>
            {
                "@id",
                "@jPatID",
                "@tPatID",
                "@sPatID",
                "@jCol",
                "@tCol",
                "@sCol",
                "@jPatCol",
                "@tPatCol",
                "@sPatCol",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO jerseysAway(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ClubID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            if (DataToImport.Jerseys != null)
            {
                foreach (KeyValuePair<int, Jersey[]> jersey in DataToImport.Jerseys)
                {
                    try
                    {
                        // Slot 1 is the second jersey of the club; an array shorter than two
                        // throws into the catch below.
                        jersey.Value[1].Save(DBBase.dbcmd, parameters);
                    }
                    catch
                    {
                        Debug.LogError("TODO Sam : check for error");
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert JerseyAway");
    }

    /// <summary>
    /// Writes every jersey of each user as a separate row with a plain INSERT, so rows are only
    /// added, never updated; no timer is used here.
    /// </summary>
    private void UpsertUserJerseys()
    {
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;

            columns = new List<string>
            {
                "UserID",
                "HomeJersey",
                "jPatternID",
                "tPatternID",
                "sPatternID",
                "jColor",
                "tColor",
                "sColor",
                "jPatternColor",
                "tPatternColor",
                "sPatternColor",
            };

            parameters = new List<string>
            {
                "@id",
                "@homejersey",
                "@jPatID",
                "@tPatID",
                "@sPatID",
                "@jCol",
                "@tCol",
                "@sCol",
                "@jPatCol",
                "@tPatCol",
                "@sPatCol",
            };
            // No ON CONFLICT clause: a row that breaks a unique constraint makes ExecuteNonQuery
            // throw rather than update.
            DBBase.dbcmd.CommandText =
                "INSERT INTO userjerseys(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ")";
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            if (DataToImport.UserJerseys != null)
            {
                // The dictionary is keyed by User object; the stored ID comes from that key, not
                // from the jersey objects.
                foreach (KeyValuePair<User, JerseyUser[]> userJersey in DataToImport.UserJerseys)
                {
                    // A user mapped to a null array is skipped without a row.
                    if (userJersey.Value != null)
                    {
                        // The user ID is set once per user, outside the inner loop, and stays in
                        // place for every ExecuteNonQuery of that user's jerseys.
                        DBBase.SetParameterValue(parameters[0], userJersey.Key.userID);
                        for (int index = 0; index < userJersey.Value.Length; ++index)
                        {
                            // HomeJersey receives the position of the jersey in the user's array:
                            // a user with two jerseys gets rows with 0 and 1.
                            DBBase.SetParameterValue(parameters[1], index);
                            DBBase.SetParameterValue(parameters[2], userJersey.Value[index].JerseyPattern);
                            DBBase.SetParameterValue(parameters[3], userJersey.Value[index].ShortsPattern);
                            DBBase.SetParameterValue(parameters[4], userJersey.Value[index].SocksPattern);
                            DBBase.SetParameterValue(parameters[5], userJersey.Value[index].JerseyColorID);
                            DBBase.SetParameterValue(parameters[6], userJersey.Value[index].ShortsColorID);
                            DBBase.SetParameterValue(parameters[7], userJersey.Value[index].SocksColorID);
                            DBBase.SetParameterValue(parameters[8], userJersey.Value[index].BaseColorID);
                            DBBase.SetParameterValue(parameters[9], userJersey.Value[index].BaseColorID);
                            DBBase.SetParameterValue(parameters[10], userJersey.Value[index].BaseColorID);
                            // Executes once per jersey; a user with three jerseys adds three rows.
                            DBBase.dbcmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        Debug.Log("USER JERSEYS INSERTED TO DB");
    }

    /// <summary>
    /// Upserts every user from DataToImport.Users, keyed on UserID, through each User's Save, then
    /// logs the count and elapsed time.
    /// </summary>
    private void UpsertUsers()
    {
        // A local stopwatch instead of sWatch; its elapsed time is printed as minutes, seconds and
        // milliseconds, e.g. 1.234 seconds as 00:01:234.
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "UserID",
                "ClubID",
                "DifficultyID",
                "GameSavedCount",
                "GameModeID",
                "StrengthSystem",
                "WeeklySalary",
                "LastSalaryType",
                "LastCurrency",
                "CoachID",
                "ModeIsFavouriteClub",
            };

            parameters = new List<string>
            {
                "@userID",
                "@clubID",
                "@diffID",
                "@gsCount",
                "@gmodeID",
                "@StrengthSystem",
                "@WeeklySalary",
                "@LastSalaryType",
                "@LastCurrency",
                "@CoachID",
                "@ModeIsFavouriteClub",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO users(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(UserID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // With no users dictionary no rows are written.
            if (DataToImport.Users != null)
            {
                foreach (KeyValuePair<int, User> user in DataToImport.Users)
                    user.Value.Save(DBBase.dbcmd, parameters);
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        // The logged type is the second generic argument of the dictionary, the value type, so the
        // line reads e.g. "Stored '3' objects of type 'User'".
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.Users.Keys.Count, DataToImport.Users.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Writes one settings row per user, keyed on UserID, turning booleans into 1/0, enums into
    /// integers and two collections into SaveStringWriter strings.
    /// </summary>
    private void UpsertUserSettings()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "UserID",
                "WeekroutineSpeed",
                "CoTrainerKeepFormation",
                "SquadWinPremiumIndex",
                "PaySquadWinPremium",
                "AutomaticCommitmentReduction",
                "SelectedPlayStyle",
                "SelectedCommitment",
                "SelectedPlayingTechnique",
                "SelectedRoughness",
                "SelectedHoldingPosition",
                "SelectedFormationYouth",
                "SelectedYouthTrainingFocus",
                "YouthCampDate",
                "YouthDayDate",
                "SelectedPlayStyleU23",
                "IsU23PlaystyleDifferent",
                "U23LineUpPresets",
                "MailDeletionType",
                "DisplayDaily",
                "DisplayClubOfferings",
                "InteractiveMatchday",
                "ShowReplayChances",
                "ShowReplayGoals",
                "MatchAnnouncement",
                "MatchReport",
                "MatchEvaluation",
                "Training",
                "ShowPallinosHints",
                "ShowMoodAndPatience",
                "StartWeekInManagerOffice",
                "MyPageData",
                "InboxCategoryFilters",
            };
            parameters = new List<string>
            {
                "@userID",
                "@weekroutineSpeed",
                "@coTrainerKeepFormation",
                "@squadWinPremiumIndex",
                "@paySquadWinPremium",
                "@automaticCommitmentReduction",
                "@selectedPlayStyle",
                "@selectedCommitment",
                "@selectedPlayingTechnique",
                "@selectedRoughness",
                "@selectedHoldingPosition",
                "@selectedFormationYouth",
                "@selectedYouthTrainingFocus",
                "@youthCampDate",
                "@youthDayDate",
                "@selectedPlayStyleU23",
                "@isU23PlaystyleDifferent",
                "@u23LineUpPresets",
                "@mailDeletionType",
                "@displayDaily",
                "@displayClubOfferings",
                "@interactiveMatchday",
                "@showReplayChances",
                "@showReplayGoals",
                "@matchAnnouncement",
                "@matchReport",
                "@matchEvaluation",
                "@training",
                "@showPallinosHints",
                "@showMoodAndPatience",
                "@startWeekInManagerOffice",
                "@myPageData",
                "@inboxCategoryFilters",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO usersettings(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(UserID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Each user's userSettings is dereferenced without a check, so every user in the
            // dictionary needs settings.
            if (DataToImport.Users != null)
            {
                foreach (KeyValuePair<int, User> user in DataToImport.Users)
                {
                    UserSettings userSettings = user.Value.userSettings;
                    // Values are set by index into parameters, so index n here must match column n
                    // in the list above.
                    DBBase.SetParameterValue(parameters[0], user.Value.userID);
                    DBBase.SetParameterValue(parameters[1], userSettings.WeekroutineSpeed);
                    // Booleans are stored as 1 or 0, e.g. a true keep-formation flag becomes 1.
                    DBBase.SetParameterValue(parameters[2],
                        userSettings.LineUpCoTrainerShouldKeepFormation ? 1 : 0);
                    DBBase.SetParameterValue(parameters[3], userSettings.SquadWinPremiumIndex);
                    DBBase.SetParameterValue(parameters[4],
                        userSettings.PaySquadWinPremium ? 1 : 0);
                    DBBase.SetParameterValue(parameters[5],
                        userSettings.AutomaticCommitmentReduction ? 1 : 0);
                    // Enum settings are stored by integer value, so the enum numbering is part of
                    // the saved format.
                    DBBase.SetParameterValue(parameters[6], (int) userSettings.SelectedPlayStyle);
                    DBBase.SetParameterValue(parameters[7], (int) userSettings.SelectedCommitment);
                    DBBase.SetParameterValue(parameters[8], (int) userSettings.SelectedPlayingTechnique);
                    DBBase.SetParameterValue(parameters[9], (int) userSettings.SelectedRoughness);
                    DBBase.SetParameterValue(parameters[10], (int) userSettings.SelectedHoldingPosition);
                    // The youth formation is stored by its ID, not as an object.
                    DBBase.SetParameterValue(parameters[11], userSettings.selectedFormationYouth.ID);
                    DBBase.SetParameterValue(parameters[12], (int) userSettings.SelectedYouthTrainingFocus);
                    DBBase.SetParameterValue(parameters[13], userSettings.youthCampDate);
                    DBBase.SetParameterValue(parameters[14], userSettings.youthDayDate);
                    DBBase.SetParameterValue(parameters[15], (int) userSettings.SelectedPlayStyleU23);
                    DBBase.SetParameterValue(parameters[16], userSettings.isU23PlaystyleDifferent);
                    DBBase.SetParameterValue(parameters[17], userSettings.U23LineUpPresets);
                    DBBase.SetParameterValue(parameters[18], (int) userSettings.mailDeletionType);
                    // Transfer display flags are read per key and stored as separate 1/0 columns,
                    // one per flag.
                    DBBase.SetParameterValue(parameters[19],
                        userSettings.TransferDisplayOptions[TransferDisplaySettings.DisplayDaily]
                            ? 1
                            : 0);
                    DBBase.SetParameterValue(parameters[20],
                        userSettings.TransferDisplayOptions[TransferDisplaySettings.DisplayClubOfferings]
                            ? 1
                            : 0);
                    // Match-day window flags are split into several columns: InteractiveMatchday
                    // reads the Match key, the others read the key with their own name.
                    DBBase.SetParameterValue(parameters[21],
                        userSettings.MatchDayWindowOptions[MatchDayWindows.Match] ? 1 : 0);
                    DBBase.SetParameterValue(parameters[22],
                        userSettings.ShowReplayChances ? 1 : 0);
                    DBBase.SetParameterValue(parameters[23],
                        userSettings.ShowReplayGoals ? 1 : 0);
                    DBBase.SetParameterValue(parameters[24],
                        userSettings.MatchDayWindowOptions[MatchDayWindows.MatchAnnouncement]
                            ? 1
                            : 0);
                    DBBase.SetParameterValue(parameters[25],
                        userSettings.MatchDayWindowOptions[MatchDayWindows.MatchReport] ? 1 : 0);
                    DBBase.SetParameterValue(parameters[26],
                        userSettings.MatchDayWindowOptions[MatchDayWindows.MatchEvaluation]
                            ? 1
                            : 0);
                    DBBase.SetParameterValue(parameters[27],
                        userSettings.MatchDayWindowOptions[MatchDayWindows.Training] ? 1 : 0);
                    DBBase.SetParameterValue(parameters[28],
                        userSettings.ShowPallinosHints ? 1 : 0);
                    DBBase.SetParameterValue(parameters[29],
                        userSettings.ShowMoodAndPatienceDuringNegotiation ? 1 : 0);
                    // Only the StartWeekInManagerOffice entry of the week-routine options is
                    // saved.
                    DBBase.SetParameterValue(parameters[30],
                        userSettings.WeekRoutineOptions[WeekRoutine.StartWeekInManagerOffice]
                            ? 1
                            : 0);
                    // Each custom window is written as an int in the order MyPageSettings
                    // enumerates, so reading back restores that same order.
                    using (SaveStringWriter saveStringWriter = new SaveStringWriter())
                    {
                        foreach (MyPageView.CustomWindows myPageSetting in userSettings.MyPageSettings)
                            saveStringWriter.WriteInt((int) myPageSetting);
                        DBBase.SetParameterValue(parameters[31], saveStringWriter.GetString());
                    }
                    // Only the boolean values are stored, in the dictionary's enumeration order;
                    // the category keys are dropped, so reading back maps values to categories by
                    // position.
                    using (SaveStringWriter saveStringWriter = new SaveStringWriter())
                    {
                        List<bool> Data = new List<bool>();
                        foreach (KeyValuePair<InboxCategory, bool> inboxCategoryFilter in userSettings
                                     .InboxCategoryFilters)
                            Data.Add(inboxCategoryFilter.Value);
                        saveStringWriter.WriteBoolList(Data);
                        DBBase.SetParameterValue(parameters[32], saveStringWriter.GetString());
                    }
                    // One execution per user after all 33 parameters are set; any value not set in
                    // this pass would keep the previous user's value.
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert UserSettings");
    }

    /// <summary>
    /// Upserts every available coach through each Coach's Save, keyed on ID, then logs the count of
    /// available coaches.
    /// </summary>
    private void UpsertCoaches()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "ClubID",
                "IsPlayer",
                "UserID",
                "PlayStyle",
                "FirstName",
                "LastName",
                "BirthDay",
                "CountryID",
                "IconID",
                "Level",
                "FavouriteCountryID",
                "FavouriteClubID",
                "AccountBalance",
                "FormerClubID",
            };

            parameters = new List<string>
            {
                "@mainid",
                "@clid",
                "@isplayer",
                "@userid",
                "@playstyle",
                "@firstname",
                "@lastname",
                "@birthday",
                "@countryId",
                "@iconid",
                "@level",
                "@favouriteCountryId",
                "@favouriteClubId",
                "@accountBalance",
                "@formerClubId",
            };
            // ID is the conflict key and index 0, so it is left out of the update part; all other
            // coach columns are overwritten.
            DBBase.dbcmd.CommandText =
                "INSERT INTO coaches(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // A null dictionary writes nothing and skips the clear call inside this block.
            if (DataToImport.AvailableCoaches != null)
            {
                foreach (KeyValuePair<int, Coach> availableCoach in DataToImport.AvailableCoaches)
                    availableCoach.Value.Save(DBBase.dbcmd, parameters);
                DBBase.ClearReusableParameters();
            }
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.AvailableCoaches.Keys.Count, DataToImport.AvailableCoaches.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts the single contract of the user's coach, keyed on ID; the stopwatch is stopped but
    /// its time is not logged here.
    /// </summary>
    private void UpsertUserCoachContract()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();

        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "Salary",
                "PointBonus",
                "CupRoundBonus",
                "TitlePromotionBonus",
                "QuestID",
                "SeasonGoalBonus",
                "Duration",
                "OptionForClub",
                "StartDate",
                "ClubID",
                "ContractExtensionFailedDuration",
                "LastRenegotiationAttempt",
                "LastCancellationAttempt",
            };

            // Parameter names are matched to columns by position, not by spelling, so the nth name
            // fills the nth column.
            parameters = new List<string>
            {
                "@id",
                "@salary",
                "@pointbonus",
                "@cuproundbonus",
                "@titlepromotionbonus",
                "@seasongoal",
                "@seasongoalbonus",
                "@duration",
                "@optionforclub",
                "@startdate",
                "@contractclub",
                "@contractdxtensionfailedduration",
                "@lastrenegotiationattempt",
                "@lastcancellationattempt",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO coachContracts(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Only one row is written: the contract object's Save receives the command and the
            // parameter list.
            DataToImport.UserCoachContract.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
    }

    /// <summary>
    /// Writes the user's own coach into coachUser with the same columns as coaches, keyed on ID.
    /// </summary>
    private void UpsertUserCoach()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();

        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "ClubID",
                "IsPlayer",
                "UserID",
                "PlayStyle",
                "FirstName",
                "LastName",
                "BirthDay",
                "CountryID",
                "IconID",
                "Level",
                "FavouriteCountryID",
                "FavouriteClubID",
                "AccountBalance",
                "FormerClubID",
            };

            parameters = new List<string>
            {
                "@mainid",
                "@clid",
                "@isplayer",
                "@userid",
                "@playstyle",
                "@firstname",
                "@lastname",
                "@birthday",
                "@countryId",
                "@iconid",
                "@level",
                "@favouriteCountryId",
                "@favouriteClubId",
                "@accountBalance",
                "@formerClubId",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO coachUser(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Exactly one row, from DataToImport.UserCoach.
            DataToImport.UserCoach.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.AvailableCoaches.Keys.Count, DataToImport.AvailableCoaches.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts one stadium row per club that has a stadium, keyed on ClubID.
    /// </summary>
    private void UpsertStadium()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ClubID",
                "Name",
                "Size",
                "IsUserStadium",
            };

            parameters = new List<string>
            {
                "@clid",
                "@stname",
                "@stsize",
                "@isUserStadium",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO stadiums(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ClubID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Club> club in DataToImport.Clubs)
            {
                // Clubs without a stadium are skipped and add no row.
                if (club.Value.Stadium != null)
                {
                    club.Value.Stadium.Save(DBBase.dbcmd, parameters);
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.Kickers.Keys.Count, typeof(Club),
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every chairman through each ClubChairmen's Save, keyed on ID.
    /// </summary>
    private void UpsertChairmen()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "ClubID",
                "type",
                "trust",
                "trustHistory",
            };

            parameters = new List<string>
            {
                "@id",
                "@clubid",
                "@type",
                "@trust",
                "@trustHistory",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO chairmen(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, ClubChairmen> chairman in DataToImport.Chairmen)
                chairman.Value.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.Chairmen.Keys.Count, DataToImport.Chairmen.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every club through each Club's Save, keyed on ID; this writer covers the clubs table
    /// only, while stadium, finance and training progress rows are written by their own writers.
    /// </summary>
    private void UpsertClubs()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "Name",
                "NationIDFMZocker",
                "KickerCount",
                "Balance",
                "CurrentLeagueID",
                "Placement",
                "Region",
                "DarkColor",
                "LightColor",
                "YouthBudget",
            };

            parameters = new List<string>
            {
                "@id",
                "@name",
                "@nationid",
                "@kickercount",
                "@balance",
                "@curLid",
                "@curPla",
                "@region",
                "@darkcolor",
                "@lightcolor",
                "@YouthBudget",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO clubs(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Club> club in DataToImport.Clubs)
                club.Value.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.Clubs.Keys.Count, DataToImport.Clubs.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every squad through each Squad's Save, keyed on ID, with its club and squad type.
    /// </summary>
    private void UpsertSquads()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "ClubID",
                "SquadType",
            };

            parameters = new List<string>
            {
                "@id",
                "@clubID",
                "@squadType",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO squads(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Squad> squad in DataToImport.Squads)
                squad.Value.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.Squads.Keys.Count, DataToImport.Squads.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Replaces the whole inbox table with the current user's messages: all rows are deleted first,
    /// then each message is upserted.
    /// </summary>
    private void UpsertInboxData()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            // No WHERE clause, so every user's stored messages are removed, not only the current
            // user's.
            DBBase.dbcmd.CommandText = "DELETE FROM inboxDataContainers";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "UserID",
                "DayID",
                "OrderID",
                "InboxType",
                "InboxCategory",
                "DisplayLocaKey",
                "DynamicTitle",
                "WasOpened",
                "ExtraData",
                "SerializedMessage",
            };

            parameters = new List<string>
            {
                "@iD",
                "@userID",
                "@dayID",
                "@orderID",
                "@inboxType",
                "@inboxCategory",
                "@displayLocaKey",
                "@dynamicTitle",
                "@wasOpened",
                "@extraData",
                "@serializedMessage",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO inboxDataContainers(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Messages come from the current user in GameManager, grouped under long keys; every
            // list is flattened and each message saved through its own Save.
            foreach (KeyValuePair<long, List<InboxDataContainer>> inboxItem in GameManager.Instance.GetCurrentUser()
                         .InboxItems)
            {
                foreach (InboxDataContainer inboxDataContainer in inboxItem.Value)
                    inboxDataContainer.Save(DBBase.dbcmd, parameters);
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
    }

    /// <summary>
    /// Upserts the single ticket pricing row held by the ticket manager, keyed on UserID.
    /// </summary>
    private void UpsertTicketDataHolder()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "UserID",
                "StandPrice",
                "StandRoofedPrice",
                "SeatPrice",
                "SeatRoofedPrice",
                "VIPPrice",
                "Discountstep",
                "CalculatedSeasonTicketSaleValue",
                "MaxSalesValue",
                "LeaguePriceChangeForNextMatch",
                "NationalCupPriceChangeForNextMatch",
                "InternationCupPriceChangeForNextMatch",
                "IncomeData",
            };

            parameters = new List<string>
            {
                "@userID",
                "@standPrice",
                "@standRoofedPrice",
                "@seatPrice",
                "@seatRoofedPrice",
                "@vIPPrice",
                "@discountstep",
                "@calculatedSeasonTicketSaleValue",
                "@maxSalesValue",
                "@leaguePriceChangeForNextMatch",
                "@nationalCupPriceChangeForNextMatch",
                "@internationCupPriceChangeForNextMatch",
                "@incomeData",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO ticketDataHolder(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(UserID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // One row only; the value for UserID is supplied by the holder's Save.
            GameManager.Instance.TicketMgr.TicketDataHolder.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
    }

    /// <summary>
    /// Upserts the merchandise settings row of the merchandise manager, keyed on UserID.
    /// </summary>
    private void UpsertMerchandiseUserSettings()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "UserID",
                "SmallAmountDiscount",
                "MediumAmountDiscount",
                "LargeAmountDiscount",
                "VeryLargeAmountDiscount",
                "FanDiscount",
                "IsAutomationEnabled",
                "AutomatedBatchOrder",
                "SeasonalPurchaseExpenses",
                "SeasonalIncome",
                "WeeklyIncomeHistory",
            };

            parameters = new List<string>
            {
                "@userID",
                "@smallAmountDiscount",
                "@mediumAmountDiscount",
                "@largeAmountDiscount",
                "@veryLargeAmountDiscount",
                "@fanDiscount",
                "@isAutomationEnabled",
                "@automatedBatchOrder",
                "@seasonalPurchaseExpenses",
                "@seasonalIncome",
                "@weeklyIncomeHistory",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO merchandiseUserSettings(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(UserID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            GameManager.Instance.MerchandiseMgr.MerchUserSettings.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
    }

    /// <summary>
    /// Upserts each product in the merchandise manager's ProductList, keyed on UserID and
    /// ProductID.
    /// </summary>
    private void UpsertMerchandiseProducts()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "UserID",
                "ProductID",
                "NameLocaKey",
                "PurchaseValue",
                "SaleValue",
                "SellFactor",
                "StorageCount",
                "ResidualDiscount",
                "WeeklySales",
                "WeeklyIncome",
                "PurchasePriceHistory",
            };

            parameters = new List<string>
            {
                "@userID",
                "@productID",
                "@nameLocaKey",
                "@purchaseValue",
                "@saleValue",
                "@sellFactor",
                "@storageCount",
                "@residualDiscount",
                "@weeklySales",
                "@weeklyIncome",
                "@purchasePriceHistory",
            };
            // Only UserID, index 0, is left out of the update part; ProductID stays in it and
            // receives the value the row was matched on.
            DBBase.dbcmd.CommandText =
                "INSERT INTO merchandiseProducts(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(UserID, ProductID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (MerchandiseProduct product in GameManager.Instance.MerchandiseMgr.ProductList)
                product.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
    }

    /// <summary>
    /// Replaces all scheduled stadium upgrades: the table is emptied, then every scheduled upgrade
    /// for buildings, interiors and sector components is written with an UpgradeID that encodes its
    /// group.
    /// </summary>
    private void UpsertStadiumUpgrades()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            // Emptying first means upgrades no longer scheduled disappear; upgrades still
            // scheduled are written again below.
            DBBase.dbcmd.CommandText = "DELETE FROM stadiumUpgrades";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "UpgradeStage",
                "UpgradeDuration",
                "UpgradeID",
                "SectorComponent",
                "ExtraData",
            };

            parameters = new List<string>
            {
                "@iD",
                "@upgradeStage",
                "@upgradeDuration",
                "@upgradeID",
                "@sectorComponent",
                "@extraData",
            };

            DBBase.dbcmd.CommandText =
                "INSERT INTO stadiumUpgrades(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Walks building IDs from the enum's value count down to 1, casting each number to the
            // enum, so value 0 is never queried; an enum with values 1..N is covered exactly.
            for (int length = Enum.GetValues(typeof(Stadium.BuildingID)).Length; length > 0; --length)
            {
                if (GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(
                        (Stadium.BuildingID) length) != null)
                {
                    foreach (StadiumUpgrade upgrade in GameManager.Instance.StadiumMgr.stadiumUpgrader
                                 .GetScheduledUpgradeList((Stadium.BuildingID) length))
                    {
                        // Buildings keep their enum number as UpgradeID, e.g. building 4 gives 4;
                        // the value is set on the in-memory upgrade before Save.
                        upgrade.UpgradeID = length;
                        upgrade.Save(DBBase.dbcmd, parameters);
                    }
                }
            }

            for (int length = Enum.GetValues(typeof(Stadium.InteriorID)).Length; length > 0; --length)
            {
                if (GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList(
                        (Stadium.InteriorID) length) != null)
                {
                    foreach (StadiumUpgrade upgrade in GameManager.Instance.StadiumMgr.stadiumUpgrader
                                 .GetScheduledUpgradeList((Stadium.InteriorID) length))
                    {
                        // Interiors are shifted by 100 so they cannot collide with building
                        // numbers: interior 3 becomes UpgradeID 103.
                        upgrade.UpgradeID = length + 100;
                        upgrade.Save(DBBase.dbcmd, parameters);
                    }
                }
            }

            for (int length = Enum.GetValues(typeof(Stadium.SectorID)).Length; length > 0; --length)
            {
                // Every pair of sector and sector component is queried, counting both down from
                // their value counts to 1.
                for (int index = Enum.GetValues(typeof(Stadium.SectorComponentID)).Length; index > 0; --index)
                {
                    if (GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList((Stadium.SectorID)length, (Stadium.SectorComponentID) index) != null)
                    {
                        foreach (StadiumUpgrade upgrade in GameManager.Instance.StadiumMgr.stadiumUpgrader.GetScheduledUpgradeList((Stadium.SectorID)length,
                                     (Stadium.SectorComponentID) index))
                        {
                            // Sectors are shifted by 200, e.g. sector 2 becomes 202, and the
                            // component number goes into SectorComponent, so the pair (UpgradeID,
                            // SectorComponent) identifies the slot.
                            upgrade.UpgradeID = length + 200;
                            upgrade.SectorComponent = index;
                            // The cast makes the call resolve against the SeatUpgrade type, so a
                            // Save declared on SeatUpgrade itself is used for seat upgrades.
                            if (upgrade is SeatUpgrade)
                                (upgrade as SeatUpgrade).Save(DBBase.dbcmd, parameters);
                            else
                                upgrade.Save(DBBase.dbcmd, parameters);
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
    }

    /// <summary>
    /// Rebuilds the upgradables table for the user's stadium: all rows are deleted, then buildings,
    /// interiors, roofs, security, seats and sectors are inserted with plain INSERTs.
    /// </summary>
    private void UpsertUpgradables()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM upgradables";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "UpgradeID",
                "CurrentStage",
                "MaxStage",
                "IsUpgrading",
                "Decay",
                "ExtraData",
            };

            parameters = new List<string>
            {
                "@upgradeID",
                "@currentStage",
                "@maxStage",
                "@isUpgrading",
                "@decay",
                "@extraData",
            };
            // No conflict clause, which works because the table was emptied just before.
            DBBase.dbcmd.CommandText =
                "INSERT INTO upgradables(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ")";
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<Stadium.BuildingID, Building> building in GameManager.Instance.StadiumMgr
                         .UserStadium.Buildings)
                building.Value.Save(DBBase.dbcmd, parameters);
            foreach (KeyValuePair<Stadium.InteriorID, Interior> interior in GameManager.Instance.StadiumMgr.UserStadium
                         .Interior)
                interior.Value.Save(DBBase.dbcmd, parameters);
            foreach (KeyValuePair<Stadium.SectorID, Roofs> roof in GameManager.Instance.StadiumMgr.UserStadium.Roofs)
                roof.Value.Save(DBBase.dbcmd, parameters);
            // Runs before the Security loop below, so that loop enumerates the Security dictionary
            // as it stands after this call.
            GameManager.Instance.StadiumMgr.UserStadium.SaveSecurity();
            foreach (KeyValuePair<Stadium.SectorID, Security> sector in GameManager.Instance.StadiumMgr.UserStadium
                         .Security)
                sector.Value.Save(DBBase.dbcmd, parameters);
            // Seats are grouped per sector and then per int key; every seat object becomes one
            // row.
            foreach (KeyValuePair<Stadium.SectorID, Dictionary<int, Seats>> sector in GameManager.Instance.StadiumMgr
                         .UserStadium.Seats)
            {
                foreach (KeyValuePair<int, Seats> seat in sector.Value)
                    seat.Value.Save(DBBase.dbcmd, parameters);
            }
            foreach (KeyValuePair<Stadium.SectorID, Sector> sector in GameManager.Instance.StadiumMgr.UserStadium
                         .Sectors)
                sector.Value.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
    }

    /// <summary>
    /// Upserts every kicker in DataToImport.Kickers through each Kicker's Save, keyed on ID, then
    /// logs count and elapsed time.
    /// </summary>
    private void UpsertKickers()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "Forename",
                "Lastname",
                "FaceID",
                "Birthdate",
                "Age",
                "Position",
                "Strength",
                "Talent",
                "CurrentClubID",
                "NativeCountryIDFMZocker",
                "Transfer",
                "Training",
                "Morale",
                "Stamina",
                "Freshness",
                "SquadNumber",
                "Ethnos",
                "CurrentSquadID",
                "HasAcademySeat",
                "HasMentoringSeat",
                "NegotiationWaitingDays",
                "Favorited",
                "MarketWorth",
                "TrainingPosition",
                "SelectedMentorID",
                "SpecialTraining",
                "Traits",
                "FootPreference",
            };

            parameters = new List<string>
            {
                "@id",
                "@fname",
                "@lname",
                "@faceid",
                "@bdate",
                "@age",
                "@pos",
                "@str",
                "@tal",
                "@curClubID",
                "@natCountryID",
                "@tfs",
                "@tra",
                "@mor",
                "@sta",
                "@fre",
                "@squadnum",
                "@ethnos",
                "@currentSquadID",
                "@hasAcademySeat",
                "@hasMentoringSeat",
                "@negotiationWaitingDays",
                "@favorited",
                "@marketWorth",
                "@trainingPosition",
                "@selectedMentorID",
                "@specialTraining",
                "@traits",
                "@footPreference",
            };
            // ID, index 0, is left out of the update part; all 28 other columns are overwritten on
            // a repeat save.
            DBBase.dbcmd.CommandText =
                "INSERT INTO kickers(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Kicker> kicker in DataToImport.Kickers)
                kicker.Value.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.Kickers.Keys.Count, DataToImport.Kickers.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts current and past injuries for each kicker, keyed on (KickerID, Type,
    /// StartDateTimestamp). storedCount counts injury rows, not kickers.
    /// </summary>
    private void SaveKickerInjuries()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();

        int storedCount = 0;
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "KickerID",
                "Type",
                "Cause",
                "Severity",
                "MinDuration",
                "MaxDuration",
                "ChanceOfInvalidity",
                "DurationType",
                "RemainingDurationInDays",
                "RemainingDurationInDaysIncludingBuildUp",
                "StartDateTimestamp",
                "EndDateTimestamp",
                "IsArchived",
            };

            parameters = new List<string>
            {
                "@KickerID",
                "@Type",
                "@Cause",
                "@Severity",
                "@MinDuration",
                "@MaxDuration",
                "@ChanceOfInvalidity",
                "@DurationType",
                "@RemainingDurationInDays",
                "@RemainingDurationInDaysIncludingBuildUp",
                "@StartDateTimestamp",
                "@EndDateTimestamp",
                "@IsArchived",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO kickerInjuries(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(KickerID,Type,StartDateTimestamp) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            
            // Kickers are taken from GameManager.Instance.Data, not from DataToImport.
            foreach (KeyValuePair<int, Kicker> kicker in GameManager.Instance.Data.Kickers)
            {
                // InjuryHistory is read here for any kicker without a current injury and in the
                // loop below for every kicker that passes, so it must never be null.
                if (kicker.Value.Injury != null || kicker.Value.InjuryHistory.Count > 0)
                {
                    // KickerID is set once per kicker; each injury's Save fills the remaining
                    // columns and runs the command.
                    DBBase.SetParameterValue(parameters[0], kicker.Key);
                    if (kicker.Value.Injury != null)
                    {
                        kicker.Value.Injury.Save(DBBase.dbcmd, parameters);
                        ++storedCount;
                    }
                    foreach (Injury injuryHist in kicker.Value.InjuryHistory)
                    {
                        // Skips the history entry that is the current injury (compared with !=),
                        // so it is neither written twice in one pass nor counted twice.
                        if (injuryHist != kicker.Value.Injury)
                        {
                            injuryHist.Save(DBBase.dbcmd, parameters);
                            ++storedCount;
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(Injury), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every contract of every kicker, current and future, keyed on ID; contracts without a
    /// club are left out.
    /// </summary>
    private void SaveKickerContracts()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        int storedCount = 0;
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "KickerID",
                "ClubID",
                "Duration",
                "Salary",
                "MasteryBonus",
                "ParticipationBonus",
                "GoalBonus",
                "InternationalBonus",
                "NonRelegationBonus",
                "PointBonus",
                "StartDate",
                "Option",
                "IsExpired",
                "ExpiringType",
                "IsFutureContract",
                "BuyOptionPrice",
                "SigningBonus",
                "ExitClause",
                "ReleaseOnRelegationActive",
                "ReleaseOnRelegation",
                "SalaryReductionNonRelegation",
                "ClubOptionOneYear",
                "PlayerOptionOneYear",
                "AutomaticRenewalOnNonRelegation",
                "AutomaticRenewalAfterGames",
                "CurrentMarketWorth",
                "TransferSum",
                "LeaseSum",
                "IsAmateur",
                "ID",
            };

            parameters = new List<string>
            {
                "@KickerID",
                "@ClubID",
                "@Duration",
                "@Salary",
                "@MasteryBonus",
                "@ParticipationBonus",
                "@GoalBonus",
                "@InternationalBonus",
                "@NonRelegationBonus",
                "@PointBonus",
                "@StartDate",
                "@Option",
                "@IsExpired",
                "@ExpiringType",
                "@IsFutureContract",
                "@BuyOptionPrice",
                "@SigningBonus",
                "@ExitClause",
                "@ReleaseOnRelegationActive",
                "@ReleaseOnRelegation",
                "@SalaryReductionNonRelegation",
                "@ClubOptionOneYear",
                "@PlayerOptionOneYear",
                "@AutomaticRenewalOnNonRelegation",
                "@AutomaticRenewalAfterGames",
                "@CurrentMarketWorth",
                "@TransferSum",
                "@LeaseSum",
                "@isAmateur",
                "@ID",
            };
            // Index 0 here is KickerID, not the ID conflict key, so the update part leaves
            // KickerID as stored and rewrites ID with the value the row was matched on.
            DBBase.dbcmd.CommandText =
                "INSERT INTO kickerContracts(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (Kicker kicker in GameManager.Instance.Data.Kickers.Values)
            {
                // The kicker ID is set once and reused for all of that kicker's contracts.
                DBBase.SetParameterValue(parameters[0], kicker.ID);

                foreach (KickerContract dicContract in kicker.GetAllContracts())
                {
                    // Contracts with no CurrentClub are neither saved nor counted in storedCount.
                    if (dicContract.CurrentClub != null)
                    {
                        dicContract.Save(DBBase.dbcmd, parameters);
                        ++storedCount;
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(KickerContract), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every medical notification held by the injury manager, keyed on KickerID, Date and
    /// InjuryType.
    /// </summary>
    private void SaveInjuriesNotifications()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();

        int storedCount = 0;
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "KickerID",
                "Date",
                "InjuryType",
                "InjuryCause",
                "NotificationType",
            };

            parameters = new List<string>
            {
                "@KickerID",
                "@Date",
                "@InjuryType",
                "@InjuryCause",
                "@NotificationType",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO injuriesNotifications(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(KickerID,Date,InjuryType) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (MedicalNotification notification in GameManager.Instance.InjuryMgr.NotificationList)
            {
                // Each notification's Save sets all five values; the count equals the list length.
                notification.Save(DBBase.dbcmd, parameters);
                ++storedCount;
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(MedicalNotification), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every league of every country, keyed on ID. storedCount adds up each country's league array
    /// length.
    /// </summary>
    private void UpsertLeagues()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        int storedCount = 0;
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "countryIDFMZocker",
                "Name",
                "Type",
                "Matchday",
                "ScheduleLimit",
                "Seed",
            };

            parameters = new List<string>
            {
                "@id",
                "@countryidfmzocker",
                "@name",
                "@type",
                "@Matchday",
                "@ScheduleLimit",
                "@Seed",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO leagues(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Country> country in DataToImport.Countries)
            {
                // Each league goes through ILeague.Save; the country loop only supplies the
                // leagues array.
                foreach (ILeague league in country.Value.leagues)
                    league.Save(DBBase.dbcmd, parameters);

                storedCount += country.Value.leagues.Length;
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(League), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts one row per ContestStatistics of every league, keyed on CompetitionID and Season.
    /// </summary>
    private void SaveContestStats()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        int storedCount = 0;
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "CompetitionID",
                "Season",
                "Participants",
            };

            parameters = new List<string>
            {
                "@CompetitionID",
                "@Season",
                "@Participants",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO contestStatistics(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(CompetitionID, Season) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Country> country in DataToImport.Countries)
            {
                foreach (ILeague league in country.Value.leagues)
                {
                    // Each season's statistics object is one row; a league with three seasons of
                    // statistics adds three rows.
                    foreach (ContestStatistics statistic in league.Statistics)
                    {
                        statistic.Save(DBBase.dbcmd, parameters);
                        ++storedCount;
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(ContestStatistics), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts one row per club standing within each league's seasonal statistics, keyed on
    /// CompetitionID, Season, ClubID and Rank.
    /// </summary>
    private void SaveContenderStats()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        int storedCount = 0;

        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "CompetitionID",
                "Season",
                "ClubID",
                "Rank",
                "Played",
                "GoalsFor",
                "GoalsAgainst",
                "Wins",
                "Draws",
                "Losses",
                "GoalsForAway",
                "GoalsAgainstAway",
                "WinsAway",
                "DrawsAway",
                "LossesAway",
                "GoalsForHome",
                "GoalsAgainstHome",
                "WinsHome",
                "DrawsHome",
                "LossesHome",
            };
            parameters = new List<string>
            {
                "@CompetitionID",
                "@Season",
                "@ClubID",
                "@Rank",
                "@Played",
                "@GoalsFor",
                "@GoalsAgainst",
                "@Wins",
                "@Draws",
                "@Losses",
                "@GoalsForAway",
                "@GoalsAgainstAway",
                "@WinsAway",
                "@DrawsAway",
                "@LossesAway",
                "@GoalsForHome",
                "@GoalsAgainstHome",
                "@WinsHome",
                "@DrawsHome",
                "@LossesHome",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO contenderStatistics (" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(CompetitionID, Season, ClubID, Rank) DO UPDATE SET " +
                ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Country> country in DataToImport.Countries)
            {
                foreach (ILeague league in country.Value.leagues)
                {
                    foreach (ContestStatistics statistic in league.Statistics)
                    {
                        // Standings are walked per statistics object; storedCount counts
                        // standings, not leagues or seasons.
                        foreach (KeyValuePair<int, ContenderStats> standing in statistic.Standings)
                        {
                            standing.Value.Save(DBBase.dbcmd, parameters);
                            ++storedCount;
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(ContenderStats), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts one row per match of every match day of every league season, keyed on CompetitionID,
    /// Season, Day, ClubHome and ClubAway.
    /// </summary>
    private void SaveMatchDayStatistics()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        int storedCount = 0;

        MainLines();
        using (IDbCommand dbconnCreateCommand = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = dbconnCreateCommand;
            columns = new List<string>
            {
                "CompetitionID",
                "Season",
                "Day",
                "ClubHome",
                "ClubAway",
                "LeagueTypeID",
                "IsDrawAllowed",
                "GoalsHome",
                "GoalsAway",
                "KeptsHome",
                "KeptsAway",
                "SubstitutionHome",
                "SubstitutionAway",
                "MatchDayIndex",
                "MatchType",
            };
            this.parameters = new List<string>
            {
                "@CompetitionID",
                "@Season",
                "@Day",
                "@ClubHome",
                "@ClubAway",
                "@LeagueTypeID",
                "@IsDrawAllowed",
                "@GoalsHome",
                "@GoalsAway",
                "@KeptsHome",
                "@KeptsAway",
                "@SubstitutionHome",
                "@SubstitutionAway",
                "@MatchDayIndex",
                "@MatchType",
            };
            DBBase.dbcmd.CommandText = "INSERT INTO statistics_matchdays(" +
                                       string.Join<string>(',',
                                           columns) + ") VALUES(" +
                                       string.Join<string>(',',
                                           parameters) +
                                       ") ON CONFLICT(CompetitionID, Season, Day, ClubHome, ClubAway) DO UPDATE SET " +
                                       ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Country> country in DataToImport.Countries)
            {
                foreach (ILeague leagues in country.Value.leagues)
                {
                    // The league ID is set once per league and stays in place for every match
                    // below it.
                    DBBase.SetParameterValue(parameters[0], leagues.ID);
                    foreach (ContestStatistics statistic in leagues.Statistics)
                    {
                        // The season number is set once per statistics object, before its match
                        // days.
                        DBBase.SetParameterValue(parameters[1], statistic.SeasonNum);
                        foreach (KeyValuePair<int, Dictionary<KeyValuePair<int, int>, MatchData>> matchDay in statistic
                                     .MatchDays)
                        {
                            // The match-day key becomes Day; MatchData.Save then fills the
                            // remaining columns for each pairing.
                            DBBase.SetParameterValue(parameters[2], matchDay.Key);
                            foreach (KeyValuePair<KeyValuePair<int, int>, MatchData> pairingMatch in matchDay.Value)
                            {
                                // The pairing key holds two ints; it only groups matches here and
                                // is not written by this method.
                                pairingMatch.Value.Save(DBBase.dbcmd, parameters);
                                ++storedCount;
                            }
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(MatchDay), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every sponsor template in GameManager.Instance.Data, keyed on TemplateID.
    /// </summary>
    private void SaveSponsorTemplates()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        int storedCount = 0;
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "TemplateID",
                "Name",
                "Description",
                "Logo",
                "Types",
            };

            parameters = new List<string>
            {
                "@TemplateID",
                "@Name",
                "@Description",
                "@Logo",
                "@Types",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO sponsorTemplates(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(TemplateID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, SponsorTemplate> sponsorTemplate in GameManager.Instance.Data.SponsorTemplates)
            {
                sponsorTemplate.Value.Save(DBBase.dbcmd, parameters);
                ++storedCount;
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        UnityEngine.Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount, typeof(SponsorTemplate), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts each user sponsor's contract, keyed on ContractID. A sponsor with no contract writes
    /// nothing but is still counted in storedCount.
    /// </summary>
    private void SaveSponsorContracts()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        int storedCount = 0;
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ContractID",
                "TypeName",
                "SlotID",
                "Accepted",
                "Cancelled",
                "isExpired",
                "BasePay",
                "Duration",
                "StartDate",
                "ExtensionData",
            };

            parameters = new List<string>
            {
                "@ContractID",
                "@TypeName",
                "@SlotID",
                "@Accepted",
                "@Cancelled",
                "@isExpired",
                "@BasePay",
                "@Duration",
                "@StartDate",
                "@ExtensionData",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO sponsorContracts(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ContractID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Contracts come from the user's sponsors in the sponsor manager, grouped by sponsor
            // type.
            foreach (KeyValuePair<Sponsor.SponsorType, List<Sponsor>> allUserSponsor in GameManager.Instance
                         .SponsorMgr.AllUserSponsors)
            {
                foreach (Sponsor sponsor in allUserSponsor.Value)
                {
                    // The null-conditional call skips Save for a sponsor without a contract.
                    sponsor.Contract?.Save(DBBase.dbcmd, parameters);
                    ++storedCount;
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        UnityEngine.Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount, typeof(SponsorContract), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts each user sponsor as an offering row keyed on ClubID, SponsorID and ContractID, with
    /// ClubID set to the current user's club.
    /// </summary>
    private void SaveSponsorOfferings()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        int storedCount = 0;
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ClubID",
                "SponsorID",
                "TypeName",
                "SponsorType",
                "SponsorTemplateID",
                "ContractID",
                "Idx",
                "ExtensionData",
            };

            parameters = new List<string>
            {
                "@ClubID",
                "@SponsorID",
                "@TypeName",
                "@SponsorType",
                "@SponsorTemplateID",
                "@ContractID",
                "@Idx",
                "@ExtensionData",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO sponsorOfferings(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ClubID, SponsorID, ContractID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<Sponsor.SponsorType, List<Sponsor>> allUserSponsor in GameManager.Instance
                         .SponsorMgr.AllUserSponsors)
            {
                foreach (Sponsor offeredSponsor in allUserSponsor.Value)
                {
                    // The current user's club is looked up for every sponsor, so all offering rows
                    // carry that one club ID.
                    DBBase.SetParameterValue(parameters[0], GameManager.Instance.GetClubOfCurrentUser().ID);
                    // The sponsor's Save fills the other columns after ClubID is set.
                    offeredSponsor.Save(DBBase.dbcmd, parameters);
                    ++storedCount;
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(Sponsor), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every private asset in GameManager.Instance.Data into PrivateAssetBlueprint, keyed
    /// on ID.
    /// </summary>
    private void UpsertPrivateLifeAssets()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "Name",
                "Description",
                "Image",
                "Cost",
                "SellValue",
                "MaintenanceCostPerMonth",
                "DaysToExpireOnInit",
                "DaysToExpireLeft",
                "PlayerOwned",
                "Category",
            };

            parameters = new List<string>
            {
                "@ID",
                "@Name",
                "@Description",
                "@Image",
                "@Cost",
                "@SellValue",
                "@MaintenanceCostPerMonth",
                "@DaysToExpireOnInit",
                "@DaysToExpireLeft",
                "@PlayerOwned",
                "@Category",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO PrivateAssetBlueprint(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, PrivateAsset> privateLifeAsset in GameManager.Instance.Data.PrivateLifeAssets)
                privateLifeAsset.Value.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
    }

    /// <summary>
    /// Upserts every country, keyed on FMZockerID, through each Country's Save.
    /// </summary>
    private void UpsertCountries()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "FMZockerID",
                "FMZockerContinentID",
                "Name",
                "LeagueCount",
                "minPlayerStrength",
                "maxPlayerStrength",
                "isPlayable",
                "ScoutAreaID",
                "TVMoney",
                "CountryFlag",
            };

            parameters = new List<string>
            {
                "@id",
                "@continentid",
                "@name",
                "@leagueCount",
                "@minPstr",
                "@maxPstr",
                "@isPlay",
                "@scoutAreaID",
                "@tvMoney",
                "@countryFlag",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO countries(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(FMZockerID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Country> country in DataToImport.Countries)
                country.Value.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.Countries.Keys.Count, DataToImport.Countries.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts every country region, keyed on ID, with its name and scouting cost.
    /// </summary>
    private void UpsertCountryRegions()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "Name",
                "ScoutingCost",
            };

            parameters = new List<string>
            {
                "@id",
                "@name",
                "@scoutingCost",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO countryRegions(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, CountryRegion> countryRegion in DataToImport.CountryRegions)
                countryRegion.Value.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.Countries.Keys.Count, DataToImport.Countries.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Inserts one row of global counters from DataToImport.Counts with a plain INSERT, so each run
    /// adds a row rather than replacing one.
    /// </summary>
    private void UpsertCounts()
    {
        sWatch.StartStopwatch();
        MainLines();

        Counts counts = DataToImport.Counts;
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;

            columns = new List<string>
            {
                "Seasons",
                "Turns",
                "SeasonalTurns",
                "BankStatementCounter",
                "ActivePlayerID",
            };

            parameters = new List<string>
            {
                "@seasons",
                "@turns",
                "@seasonalTurns",
                "@bankStatementCounter",
                "@activePlayerID",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO counts(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) + ")";
            // Uses the one-row parameter path: values are prepared by name and attached together
            // afterwards.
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

    /// <summary>
    /// Upserts one row per season history entry, keyed on SeasonID; the statement is rebuilt and
    /// prepared again for every entry.
    /// </summary>
    private void UpsertSeasonHistory()
    {
        sWatch.StartStopwatch();
        MainLines();
        Dictionary<int, SeasonHistoryEntry> seasonHistoryData = DataToImport.SeasonHistory.SeasonHistoryData;

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            foreach (KeyValuePair<int, SeasonHistoryEntry> seasonEntry in seasonHistoryData)
            {
                // The lists are rebuilt inside the loop because ListToSETExcludeString strips
                // SeasonID from columns; joining the stripped list on a later pass would leave
                // SeasonID out of the INSERT.
                columns = new List<string>
                {
                    "SeasonID",
                    "Startyear",
                    "SeasonName",
                };

                this.parameters = new List<string>
                {
                    "@SeasonID",
                    "@Startyear",
                    "@SeasonName",
                };
                DBBase.dbcmd.CommandText =
                    "INSERT INTO seasons(" + string.Join<string>(',', columns) +
                    ") VALUES(" + string.Join<string>(',', parameters) +
                    ")ON CONFLICT(SeasonID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
                // Prepared once per entry, followed by the one-row parameter path for that entry's
                // three values.
                DBBase.dbcmd.Prepare();
                DBBase.PrepareParameter("@SeasonID", seasonEntry.Value.SeasonID);
                DBBase.PrepareParameter("@Startyear", seasonEntry.Value.StartYear);
                DBBase.PrepareParameter("@SeasonName", seasonEntry.Value.SeasonName);
                DBBase.AddPreparedParametersToDbcmd();
                DBBase.dbcmd.ExecuteNonQuery();
            }
        }

        sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");
    }

    /// <summary>
    /// Inserts every standing order with a plain INSERT; the logged count is the number of booking
    /// types, not of orders.
    /// </summary>
    private void UpsertStandingOrders()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "StandingOrderID",
                "ClubID",
                "StartDateTimeStamp",
                "EndDateTimeStamp",
                "Title_BaseLocaKey",
                "Title_Parameter",
                "Title_ParameterInterpretation",
                "Title_ParameterLocation",
                "Value",
                "Type",
                "Manner",
            };

            parameters = new List<string>
            {
                "@standingOrderID",
                "@clubID",
                "@startDateTimeStamp",
                "@endDateTimeStamp",
                "@titleBaseLocaKey",
                "@titleParameter",
                "@titleParameterInterpretation",
                "@titleParameterLocation",
                "@value",
                "@type",
                "@manner",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO standingorder(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) + ")";
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Orders are grouped by booking type and then by int key; each order's Save sets all
            // eleven values.
            foreach (KeyValuePair<FinanceManager.BookingType, Dictionary<int, StandingOrder>> standingOrder in
                     DataToImport.StandingOrders)
            {
                foreach (KeyValuePair<int, StandingOrder> standingOrderEntry in standingOrder.Value)
                    standingOrderEntry.Value.Save(DBBase.dbcmd, parameters);
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            DataToImport.StandingOrders.Keys.Count, DataToImport.StandingOrders.GetType().GetGenericArguments()[1],
            stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Upserts one finance row per club and season, keyed on (ClubID, Season). storedCount counts clubs
    /// that have data, not rows.
    /// </summary>
    private void SaveFinanceData()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        int storedCount = 0;

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            this.columns = new List<string>
            {
                "ClubID",
                "Season",
                "InitialBalance",
                "Balance",
                "SummedOverDraftInterest",
                "SummedCreditInterest",
                "ProfitableYear",
                "CreditAmount",
                "CreditLimit",
                "CreditPossible",
                "DispoAllowed",
                "DispoCurrent",
                "DaysUntilBankruptcy",
                "BankruptcyImminent",
            };

            this.parameters = new List<string>
            {
                "@ClubID",
                "@Season",
                "@InitialBalance",
                "@Balance",
                "@SummedOverDraftInterest",
                "@SummedCreditInterest",
                "@ProfitableYear",
                "@CreditAmount",
                "@CreditLimit",
                "@CreditPossible",
                "@DispoAllowed",
                "@DispoCurrent",
                "@DaysUntilBankruptcy",
                "@BankruptcyImminent",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO financeData (" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ClubID, Season) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Club> club in DataToImport.Clubs)
            {
                // Clubs without finance data add no rows and are not counted.
                if (club.Value.FinanceData != null)
                {
                    // Each season entry of the club becomes one row; the conflict key is ClubID
                    // and Season.
                    foreach (KeyValuePair<int, FinancesData> financeData in club.Value.FinanceData)
                        financeData.Value.Save(DBBase.dbcmd, parameters);
                    ++storedCount;
                }
            }
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.", storedCount,
            typeof(FinancesData), stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Syncs the staff table with the staff manager: stored IDs no longer present are deleted, then
    /// every current member with a non-zero ID is written with INSERT OR REPLACE.
    /// </summary>
    private void UpdateInsertDeleteStaff()
    {
        MainLines();
        int storedStaffID = 0;
        List<Staff> staffMembers = GameManager.Instance.StaffMgr.GetAllStaffMembers();
        List<int> currentStaffIDs = new List<int>();
        List<int> storedStaffIDs = new List<int>();
        List<int> staffToDeleteIDs = new List<int>();
        IDictionary<int, Staff> staffToSave = new Dictionary<int, Staff>();

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            // Only the ID column is used from this query; the other columns are read but ignored.
            DBBase.dbcmd.CommandText = "SELECT * FROM staff";
            using (IDataReader dataReader = DBBase.dbcmd.ExecuteReader())
            {
                DBBase.reader = dataReader;
                // The ID column position is looked up once and reused for every row.
                int ordinal = DBBase.reader.GetOrdinal("ID");
                while (DBBase.reader.Read())
                {
                    storedStaffID = DBBase.reader.GetInt32(ordinal);
                    storedStaffIDs.Add(storedStaffID);
                    // Every stored ID starts as a deletion candidate; IDs still in use are removed
                    // from this list below.
                    staffToDeleteIDs.Add(storedStaffID);
                }
            }
        }
        for (int index = 0; index < staffMembers.Count; ++index)
        {
            // IDs are collected before the zero check, so a stored row with ID 0 still counts as
            // current and is not deleted.
            currentStaffIDs.Add(staffMembers[index].ID);
            if (staffMembers[index].ID != 0)
            {
                LOG.PrintSingle(
                    string.Format("Staff currentStaffList[index] {0}, ID {1} ", staffMembers[index],
                        staffMembers[index].ID), LOG.COLOR.white, "#SQL");
                // Dictionary.Add throws if two current staff members share an ID, which stops this
                // writer before anything is deleted or written.
                staffToSave.Add(staffMembers[index].ID, staffMembers[index]);
            }
            else
                LOG.PrintSingle(
                    string.Format("Staff has no ID (?) currentStaffList[index] {0}, ID {1} ", staffMembers[index],
                        staffMembers[index].ID), LOG.COLOR.white, "#SQL");
        }
        // Example: stored [3, 5, 8] and current [3, 8, 0] leave [5] to delete.
        for (int index = 0; index < storedStaffIDs.Count; ++index)
        {
            if (currentStaffIDs.Contains(storedStaffIDs[index]))
                staffToDeleteIDs.Remove(storedStaffIDs[index]);
        }
        LOG.PrintSingle("deleteList.Count = " + staffToDeleteIDs.Count.ToString(), LOG.COLOR.white, "#SQL");
        if (staffToDeleteIDs.Count > 0)
        {
            using (IDbCommand c = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = c;
                sWatch.StartStopwatch();
                // IDs are written into the statement as quoted literals, not as parameters, one
                // per entry followed by a comma.
                string deleteQuery = " DELETE FROM staff WHERE ID IN (";
                for (int index = 0; index < staffToDeleteIDs.Count; ++index)
                    deleteQuery += string.Format("\"{0}\",", staffToDeleteIDs[index]);
                // Drops the trailing comma and closes the list: [5, 9] gives " DELETE FROM staff
                // WHERE ID IN ("5","9")".
                string s = deleteQuery.Remove(deleteQuery.Length - 1) + ")";
                DBBase.dbcmd.CommandText = s;
                LOG.PrintSingle("DeleteQuery = " + s, LOG.COLOR.white, "#SQL");
                DBBase.dbcmd.Prepare();
                DBBase.dbcmd.ExecuteNonQuery();
                sWatch.EndStopwatchDebugLog("RemoveDeprecatedEntriesFromStaff");
            }
        }
        if (staffToSave.Count > 0)
        {
            using (IDbCommand c = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = c;
                this.sWatch.StartStopwatch();
                List<string> insertParameters = new List<string>
                {
                    "@firstName",
                    "@lastName",
                    "@face",
                    "@occupation",
                    "@countryId",
                    "@age",
                    "@talent",
                    "@salary",
                    "@bonus",
                    "@contractStart",
                    "@contractEnd",
                    "@skills",
                    "@id",
                };
                // INSERT OR REPLACE deletes a conflicting row and inserts the new one, so an
                // existing ID is overwritten in full.
                string commandText = " INSERT OR REPLACE INTO staff (FirstName, LastName, Face, Occupation, CountryID, Age, Talent, Salary, Bonus, ContractStart, ContractEnd, Skills, ID) VALUES (" + string.Join<string>(',', insertParameters) + ")";
                DBBase.dbcmd.CommandText = commandText;
                DBBase.dbcmd.Prepare();
                DBBase.ClearReusableParameters();
                DBBase.PrepareReusableParameters(insertParameters);
                DBBase.AddReuseParametersToDbcmd();
                foreach (KeyValuePair<int, Staff> staffEntry in staffToSave)
                {
                    Staff staff = staffEntry.Value;
                    DBBase.SetParameterValue(insertParameters[0], staff.FirstName);
                    DBBase.SetParameterValue(insertParameters[1], staff.LastName);
                    DBBase.SetParameterValue(insertParameters[2], staff.FaceID);
                    DBBase.SetParameterValue(insertParameters[3], (int) staff.Occupation);
                    // NativeCountry and Contract are dereferenced without checks, so every saved
                    // staff member needs both.
                    DBBase.SetParameterValue(insertParameters[4], staff.NativeCountry.ID);
                    DBBase.SetParameterValue(insertParameters[5], staff.Age);
                    DBBase.SetParameterValue(insertParameters[6], staff.Talent);
                    DBBase.SetParameterValue(insertParameters[7], staff.Contract.YearlySalary);
                    DBBase.SetParameterValue(insertParameters[8], staff.Bonus);
                    // Contract start and end are stored as timestamps from GetTimeStamp.
                    DBBase.SetParameterValue(insertParameters[9], staff.Contract.ContractStart.GetTimeStamp());
                    DBBase.SetParameterValue(insertParameters[10], staff.Contract.ContractEnd.GetTimeStamp());
                    DBBase.SetParameterValue(insertParameters[11], staff.Skills);
                    DBBase.SetParameterValue(insertParameters[12], staff.ID);
                    // One execution per staff member after all thirteen values are set.
                    DBBase.dbcmd.ExecuteNonQuery();
                }
                DBBase.ClearReusableParameters();
                this.sWatch.EndStopwatchDebugLog("RunTime DB Insert Staff");
            }
        }
    }

    /// <summary>
    /// Inserts staff grouped by staff type into staffCandidates when candidates is true, otherwise
    /// into staff, with a plain INSERT.
    /// </summary>
    private void UpsertStaff(bool candidates)
    {
        // FillQuery only calls this with true; the staff table is normally written by
        // UpdateInsertDeleteStaff.
        string tableName = candidates ? "staffCandidates" : "staff";
        sWatch.StartStopwatch();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "FirstName",
                "LastName",
                "Face",
                "Occupation",
                "CountryID",
                "Age",
                "Talent",
                "Salary",
                "Bonus",
                "ContractStart",
                "ContractEnd",
                "Skills",
                "ID",
            };

            parameters = new List<string>
            {
                "@firstName",
                "@lastName",
                "@face",
                "@occupation",
                "@countryId",
                "@age",
                "@talent",
                "@salary",
                "@bonus",
                "@contractStart",
                "@contractEnd",
                "@skills",
                "@id",
            };
            // No conflict clause, so an ID already in the table makes ExecuteNonQuery throw if the
            // table enforces a unique ID.
            DBBase.dbcmd.CommandText =
                " INSERT INTO " + tableName + "(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) + ")";
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Chooses the candidate or hired dictionary from CoreData to match the target table.
            Dictionary<StaffConfigs.StaffType, List<Staff>> staffByType = candidates
                ? DataToImport.StaffCandidates
                : DataToImport.Staffs;
            // A null or empty staffByType, or an empty list in it, writes nothing without raising
            // an error.
            if (staffByType != null && staffByType.Count > 0)
            {
                foreach (KeyValuePair<StaffConfigs.StaffType, List<Staff>> staffOfType in staffByType)
                {
                    if (staffOfType.Value != null && staffOfType.Value.Count > 0)
                    {
                        foreach (Staff staff in staffOfType.Value)
                        {
                            DBBase.SetParameterValue(parameters[0], staff.FirstName);
                            DBBase.SetParameterValue(parameters[1], staff.LastName);
                            DBBase.SetParameterValue(parameters[2], staff.FaceID);

                            DBBase.SetParameterValue(parameters[3], staff.Occupation);
                            DBBase.SetParameterValue(parameters[4], staff.NativeCountry.ID);
                            DBBase.SetParameterValue(parameters[5], staff.Age);
                            DBBase.SetParameterValue(parameters[6], staff.Talent);
                            DBBase.SetParameterValue(parameters[7], staff.Contract.YearlySalary);
                            DBBase.SetParameterValue(parameters[8], staff.Bonus);
                            DBBase.SetParameterValue(parameters[9], staff.Contract.ContractStart.GetTimeStamp());
                            DBBase.SetParameterValue(parameters[10], staff.Contract.ContractEnd.GetTimeStamp());
                            DBBase.SetParameterValue(parameters[11], staff.Skills);
                            DBBase.SetParameterValue(parameters[12], staff.ID);
                            // One row per staff member; storing order follows the dictionary's
                            // type order and then list order.
                            DBBase.dbcmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert " + tableName);
    }

    /// <summary>
    /// Replaces all scout missions: the table is emptied, then active missions and finished
    /// missions are upserted by MissionID.
    /// </summary>
    private void UpsertScoutMissions()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM scoutMissions";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "MissionID",
                "ScoutID",
                "ScoutingArea",
                "StartDate",
                "Duration",
                "Cost",
                "MissionType",
                "SearchedCluster",
                "SearchedPosition",
                "ResultList",
                "ScoutedKickerDisplayStatus",
                "TargetcountryID",
                "TargetLeagueID",
                "TargetClubID",
                "TargetKickerPositions",
                "TargetSkillMerits",
                "TargetTraitsGood",
                "MinTargetAge",
                "MaxTargetAge",
                "MinTargetStrength",
                "MaxTargetStrength",
                "TargetMaxContractEndYear",
                "TargetMaxMarketWorth",
                "TargetMinimumTalent",
                "PassedDays",
                "IsFinished",
            };
            this.parameters = new List<string>
            {
                "@missionID",
                "@scoutID",
                "@scoutingArea",
                "@startDate",
                "@duration",
                "@cost",
                "@missionType",
                "@searchedCluster",
                "@searchedPosition",
                "@resultList",
                "@scoutedKickerDisplayStatus",
                "@targetcountryID",
                "@targetLeagueID",
                "@targetClubID",
                "@targetKickerPositions",
                "@targetSkillMerits",
                "@targetTraitsGood",
                "@minTargetAge",
                "@maxTargetAge",
                "@minTargetStrength",
                "@maxTargetStrength",
                "@targetMaxContractEndYear",
                "@targetMaxMarketWorth",
                "@targetMinimumTalent",
                "@passedDays",
                "@isFinished",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO scoutMissions(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ")ON CONFLICT(MissionID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Active missions are written first, each as it stands in the mission handler.
            foreach (KeyValuePair<int, ScoutMission> mission in GameManager.Instance.ScoutingMgr.MissionHandler
                         .Missions)
            {
                LOG.PrintSingle("mission.Value.missionID " + mission.Value.MissionID.ToString(), LOG.COLOR.white,
                    "#Scout");
                mission.Value.Save(DBBase.dbcmd, parameters);
            }
            foreach (KeyValuePair<int, List<ScoutMission>> finishedMission in GameManager.Instance.ScoutingMgr
                         .MissionHandler.FinishedMissions)
            {
                foreach (ScoutMission scoutMission in finishedMission.Value)
                {
                    LOG.PrintSingle("mission.missionID " + scoutMission.MissionID.ToString(), LOG.COLOR.white, "#Scout");
                    // The finished flag is set on the in-memory mission before saving, so these
                    // rows are stored as finished; a MissionID present in both collections ends up
                    // with the finished version, written last.
                    scoutMission.IsFinished = true;
                    scoutMission.Save(DBBase.dbcmd, parameters);
                }
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("Runtime DB Insert scout mission data");
    }

    /// <summary>
    /// Inserts one row per play style of every user with a plain INSERT, so rows are only added.
    /// </summary>
    private void UpsertPlayStyles()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "UserID",
                "PlayStyleType",
                "OffensiveTurnUpTactic",
                "OffensiveOpponentHalfTactic",
                "OffensiveOwnHalfTactic",
                "DefensiveTurnUpTactic",
                "DefensivePressingTactic",
                "Formation",
                "AttackSideLeft",
                "AttackSideRight",
                "AttackSideMiddle",
            };

            parameters = new List<string>
            {
                "@userID",
                "@playStyleType",
                "@offensiveTurnUpTactic",
                "@offensiveOpponentHalfTactic",
                "@offensiveOwnHalfTactic",
                "@defensiveTurnUpTactic",
                "@defensivePressingTactic",
                "@formation",
                "@attackSideLeft",
                "@attackSideRight",
                "@attackSideMiddle",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO playstyles(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) + ")";
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            if (DataToImport.Users != null)
            {
                foreach (KeyValuePair<int, User> user in DataToImport.Users)
                {
                    // Each user's PlayStyles dictionary gives one row per play style ID.
                    foreach (KeyValuePair<Enums.Tactics.PlayStyle.ID, PlayStyle> playStyle in user.Value.userSettings
                                 .PlayStyles)
                    {
                        DBBase.SetParameterValue(this.parameters[0], user.Value.userID);
                        DBBase.SetParameterValue(this.parameters[1], (int) playStyle.Value.PlayStyleType);
                        DBBase.SetParameterValue(this.parameters[2],
                            (int) playStyle.Value.SelectedOffensiveTurnUpTactic);
                        DBBase.SetParameterValue(this.parameters[3],
                            (int) playStyle.Value.SelectedOffensiveOpponentHalfTactic);
                        DBBase.SetParameterValue(this.parameters[4],
                            (int) playStyle.Value.SelectedOffensiveOwnHalfTactic);
                        DBBase.SetParameterValue(this.parameters[5],
                            (int) playStyle.Value.SelectedDefensiveTurnUpTactic);
                        DBBase.SetParameterValue(this.parameters[6],
                            (int) playStyle.Value.SelectedDefensivePressingTactic);
                        // The formation value is passed as it is, while the tactics are cast to
                        // int.
                        DBBase.SetParameterValue(this.parameters[7], playStyle.Value.SelectedFormation);
                        // AttackSide slots 0, 1 and 2 go to the left, right and middle columns in
                        // that order.
                        DBBase.SetParameterValue(this.parameters[8], playStyle.Value.AttackSide[0]);
                        DBBase.SetParameterValue(this.parameters[9], playStyle.Value.AttackSide[1]);
                        DBBase.SetParameterValue(this.parameters[10], playStyle.Value.AttackSide[2]);
                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        sWatch.EndStopwatchDebugLog("RunTime DB Insert UserSettings");
    }

    /// <summary>
    /// Replaces all negotiations: the table is emptied, then every scheduled negotiation is
    /// inserted.
    /// </summary>
    private void UpsertNegotiations()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM negotiations";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ScheduledDate",
                "InitiatorID",
                "ContractorID",
                "IsInitiatorUser",
                "IsContractorUser",
                "NegotiationType",
                "ExtraData",
            };
            this.parameters = new List<string>
            {
                "@scheduledDate",
                "@initiatorID",
                "@contractorID",
                "@isInitiatorUser",
                "@isContractorUser",
                "@negotiationType",
                "@extraData",
            };
            string s = "INSERT INTO negotiations(" + string.Join<string>(',', columns) +
                       ") VALUES(" + string.Join<string>(',', parameters) + ")";
            DBBase.dbcmd.CommandText = s;
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Negotiations are grouped under a long key per scheduled date.
            foreach (KeyValuePair<long, List<Negotiation>> scheduledNegotiations in GameManager.Instance.NegotiationMgr
                         .Negotiations)
            {
                foreach (Negotiation negotiation in scheduledNegotiations.Value)
                {
                    // The group key overwrites each negotiation's ScheduledDate before saving, so
                    // the stored date always matches the group it was in.
                    negotiation.ScheduledDate = scheduledNegotiations.Key;
                    negotiation.Save(DBBase.dbcmd, parameters);
                }
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("Runtime DB Insert scout mission data");
    }

    /// <summary>
    /// Replaces the manager talent table: all rows are deleted, then one row is inserted for every
    /// tree, tier and talent index.
    /// </summary>
    private void UpsertTalents()
    {
        sWatch.StartStopwatch();
        MainLines();

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM talents";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "Tree",
                "Tier",
                "TalentIndex",
                "CurrentLevel",
                "Unlocked",
            };
            this.parameters = new List<string>
            {
                "@tree",
                "@tier",
                "@talentIndex",
                "@currentLevel",
                "@unlocked",
            };
            string s = "INSERT INTO talents(" + string.Join<string>(',', columns) +
                       ") VALUES(" + string.Join<string>(',', parameters) + ")";
            DBBase.dbcmd.CommandText = s;
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Enum.GetValues returns values in ascending numeric order, so rows are written tree
            // by tree and tier by tier.
            foreach (Tree tree in Enum.GetValues(typeof(Tree)))
            {
                foreach (Tier tier in Enum.GetValues(typeof(Tier)))
                {
                    // Tiers other than Five have two talents (indices 0 and 1), tier Five only
                    // index 0; with five tiers that is 4 × 2 + 1 = 9 rows per tree.
                    for (int index = 0; index < ((tier != Tier.Five) ? 2 : 1); ++index)
                    {
                        // The talent gets its tree, tier and index as extra arguments, so its Save
                        // can write those columns itself.
                        GameManager.Instance.ManagerTalentMgr.GetManagerTalent(tree, tier, index)
                            .Save(DBBase.dbcmd, this.parameters, (int) tree, (int) tier, index);
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }

        sWatch.EndStopwatchDebugLog("Runtime DB Insert talents data");
    }

    /// <summary>
    /// Inserts one row per kicker with fixed training columns plus one progress column per kicker
    /// skill, named after the skills read in the constructor.
    /// </summary>
    private void UpsertKickerTrainingProgress()
    {
        sWatch.StartStopwatch();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            List<string> parameterNames =
                new List<string>()
                {
                    "@kickerID",
                    "@positionType",
                    "@skillToTrainID",
                    "@trainingIntensity",
                    "@kickerStatus"
                };
            // Skill parameters follow the five fixed ones in skill order, so parameter 5 holds
            // skill 0.
            for (int index = 0; index < _kickerSkillNames.Count; ++index)
                parameterNames.Add("@" + _kickerSkillNames[index]);
            string commandText = "INSERT INTO kickertrainingprogress(KickerID, PositionType, SkillToTrainID, TrainingIntensity, KickerStatus";
            for (int index = 0; index < _kickerSkillNames.Count; ++index)
                commandText = commandText + ", " + _kickerSkillNames[index];
            // With three skills the statement has 5 + 3 = 8 columns and 8 parameters, in matching
            // order.
            DBBase.dbcmd.CommandText = commandText + ") VALUES(" + string.Join<string>(',', parameterNames) + ")";
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameterNames);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Kicker> kickerEntry in this.DataToImport.Kickers)
            {
                Kicker kicker = kickerEntry.Value;
                KickerSkills.SkillType skillType = KickerSkills.SkillType.Field;
                // Goalkeepers get the goalkeeper skill type; every other position counts as field.
                if (kicker.Position == Kicker.Positions.Goalkeeper)
                    skillType = KickerSkills.SkillType.Goalkeeper;
                DBBase.SetParameterValue(parameterNames[0], kicker.ID);
                DBBase.SetParameterValue(parameterNames[1], skillType);
                DBBase.SetParameterValue(parameterNames[2], kicker.Skills.GetSkillToTrainID());
                // A kicker with no entry in TrainingIntensityPerKicker is stored with intensity 1.
                DBBase.SetParameterValue(parameterNames[3], this.DataToImport.TrainingIntensityPerKicker.ContainsKey(kicker.ID) ? (int)this.DataToImport.TrainingIntensityPerKicker[kicker.ID] : 1);
                DBBase.SetParameterValue(parameterNames[4], (int)kicker.KickerStatus);
                // Walks the skill parameters from index 5 while a second counter starts at 0: with
                // three skills, parameters 5, 6, 7 receive progress 0, 1, 2.
                int index = 0;
                for (int i = 5; i < parameterNames.Count; ++i)
                {
                    DBBase.SetParameterValue(parameterNames[i], kicker.Skills.GetSkillTrainingProgress(index));
                    ++index;
                }
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }
        this.sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");
    }

    /// <summary>
    /// Inserts one row per club with its ID and one column per club skill holding that skill's
    /// progress times ten, rounded.
    /// </summary>
    private void UpsertClubTrainingProgress()
    {
        this.sWatch.StartStopwatch();
        this.MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            this.columns = new List<string>() { "ClubID" };
            this.parameters = new List<string>() { "@clubID" };
            // Column names are built from each ID's ToString, so an ID name change renames the
            // column the statement expects.
            string insertHead = "INSERT INTO clubtrainingprogress(" + string.Join<string>(',', this.columns);
            for (int index = 0; index < this._clubSkillIDs.Count; ++index)
                insertHead = insertHead + ", " + this._clubSkillIDs[index].ToString();
            string commandText = insertHead + ") VALUES(" + string.Join<string>(',', this.parameters);
            for (int index = 0; index < this._clubSkillIDs.Count; ++index)
            {
                commandText = commandText + ",@" + this._clubSkillIDs[index].ToString();
                // Parameter names are added to the parameters field while the VALUES text is
                // built, so both stay in the same order.
                this.parameters.Add("@" + this._clubSkillIDs[index].ToString());
            }
            DBBase.dbcmd.CommandText = commandText + ")";
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(this.parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, Club> clubEntry in this.DataToImport.Clubs)
            {
                Club club = clubEntry.Value;
                DBBase.SetParameterValue(this.parameters[0], club.ID);
                for (int index = 1; index < this.parameters.Count; ++index)
                    DBBase.SetParameterValue(this.parameters[index], (int)Math.Round(club.ClubSkills[(ID)(index - 1)].Progress * 10f));
                DBBase.dbcmd.ExecuteNonQuery();
            }
            DBBase.ClearReusableParameters();
        }
        this.sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");
    }

    /// <summary>
    /// Inserts one row per kicker with two learned side positions, a played count per side position
    /// and a reset count per side position.
    /// </summary>
    private void UpsertSidePositionTracking()
    {
        this.sWatch.StartStopwatch();
        this.MainLines();
        List<Kicker.NewPositions> newPositionsList = new List<Kicker.NewPositions>();
        // Defense, Forward and Midfield positions are appended in this order, which fixes both
        // column order and parameter order.
        newPositionsList.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Defense));
        newPositionsList.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Forward));
        newPositionsList.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Midfield));
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            List<string> playedAtParameters = new List<string>()
            {
                "@kickerID",
                "@learnedsideposition1",
                "@learnedsideposition2"
            };
            List<string> resetAtParameters = new List<string>();
            foreach (Kicker.NewPositions newPositions in newPositionsList)
                playedAtParameters.Add("@playedatcount_" + newPositions.ToString());
            foreach (Kicker.NewPositions newPositions in newPositionsList)
                resetAtParameters.Add("@resetatcount_" + newPositions.ToString());
            // This local list shadows the parameters field: three fixed names, then all
            // played-count names, then all reset-count names.
            List<string> parameters = new List<string>();
            parameters.AddRange(playedAtParameters);
            parameters.AddRange(resetAtParameters);
            string insertHead = "INSERT INTO sidepositiontracking(KickerID, LearnedSidePosition1, LearnedSidePosition2";
            foreach (Kicker.NewPositions newPositions in newPositionsList)
                insertHead = insertHead + ", PlayedAtCount_" + newPositions.ToString();
            foreach (Kicker.NewPositions newPositions in newPositionsList)
                insertHead = insertHead + ", ResetAtCount_" + newPositions.ToString();
            // With N side positions the statement has 3 + 2N columns and parameters, e.g. 11 for N
            // = 4.
            DBBase.dbcmd.CommandText = insertHead + ") VALUES(" + string.Join<string>(',', parameters) + ")";
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            if (this.DataToImport.Kickers != null)
            {
                foreach (KeyValuePair<int, Kicker> kickerEntry in this.DataToImport.Kickers)
                {
                    Kicker kicker = kickerEntry.Value;
                    DBBase.SetParameterValue(parameters[0], kicker.ID);
                    // GetSidePositions supplies a pair; both items are stored as ints.
                    DBBase.SetParameterValue(parameters[1], (int)kicker.GetSidePositions().Item1);
                    DBBase.SetParameterValue(parameters[2], (int)kicker.GetSidePositions().Item2);
                    // Indices below playedAtParameters.Count take played counts, the rest reset
                    // counts. With N = 4 indices 3–6 read positions 0–3 of the played dictionary,
                    // and 7–10 read positions 0–3 of the reset dictionary.
                    for (int index = 3; index < parameters.Count; ++index)
                    {
                        if (index < playedAtParameters.Count)
                            DBBase.SetParameterValue(parameters[index], kicker.DaysPlayedPerSidePosition[newPositionsList[index - 3]]);
                        else
                            DBBase.SetParameterValue(parameters[index], kicker.ResetCountPerSidePosition[newPositionsList[index - playedAtParameters.Count]]);
                    }
                    DBBase.dbcmd.ExecuteNonQuery();
                }
            }
            DBBase.ClearReusableParameters();
        }
        this.sWatch.EndStopwatchDebugLog("RunTime DB Insert Counts");
    }

    /// <summary>
    /// Inserts the senior training automation settings of every user with a plain INSERT, then
    /// calls the U23 writer, which upserts.
    /// </summary>
    private void UpsertTrainingSettings()
    {
        this.MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            List<string> parameterNames = new List<string>() { "@userid", "@weektrainingdays", "@weektrainingunits", "@weekconditionunits", "@weektechniqueunits", "@weekgameformunits", "@weekplaystyleunits", "@weekregenerationunits", "@weekselectedpersonaltrainingrule", "@weekautocreationenabled", "@intensitybuttonstate_overseventy", "@intensitybuttonstate_thirtytoseventy", "@intensitybuttonstate_underthirty", "@intensitybuttonstate_noplaytime", "@lastusedtrainingplanname", "@lastusedweeksetname" };
            string commandText = "INSERT INTO trainingsettings(UserID, WeekTrainingDays, WeekTrainingUnits, WeekConditionUnits, WeekTechniqueUnits, WeekGameFormUnits, WeekPlayStyleUnits, WeekRegenerationUnits, WeekSelectedPersonalTrainingRule, WeekAutoCreationEnabled, IntensityButtonState_OverSeventy, IntensityButtonState_ThirtyToSeventy, IntensityButtonState_UnderThirty, IntensityButtonState_NoPlaytime, LastUsedTrainingPlanName, LastUsedWeekSetName) VALUES(" + string.Join<string>(',', parameterNames) + ")";

            DBBase.dbcmd.CommandText = commandText;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameterNames);
            DBBase.AddReuseParametersToDbcmd();
            if (DataToImport.Users != null)
            {
                foreach (User user in DataToImport.Users.Values)
                {
                    // Null users in the dictionary are skipped.
                    if (user != null)
                    {
                        UserSettings userSettings = user.userSettings;
                        TrainingAutomationSettings trainingAutoSet = userSettings.TrainingAutomationSettings;
                        DBBase.SetParameterValue(parameterNames[0], user.userID);
                        DBBase.SetParameterValue(parameterNames[1], trainingAutoSet.DayValue);
                        DBBase.SetParameterValue(parameterNames[2], trainingAutoSet.UnitValue);
                        DBBase.SetParameterValue(parameterNames[3], trainingAutoSet.ConditionValue);
                        DBBase.SetParameterValue(parameterNames[4], trainingAutoSet.TechniqueValue);
                        DBBase.SetParameterValue(parameterNames[5], trainingAutoSet.PlayformValue);
                        DBBase.SetParameterValue(parameterNames[6], trainingAutoSet.PlaystyleValue);
                        DBBase.SetParameterValue(parameterNames[7], trainingAutoSet.RegenerationValue);
                        DBBase.SetParameterValue(parameterNames[8], trainingAutoSet.PersonalTrainingOption);
                        DBBase.SetParameterValue(parameterNames[9], trainingAutoSet.AutomationEnabled ? 1 : 0);
                        // The four intensity button states go to the columns OverSeventy,
                        // ThirtyToSeventy, UnderThirty and NoPlaytime, in slots 0 to 3.
                        DBBase.SetParameterValue(parameterNames[10], userSettings.IntensityButtonSettings[0]);
                        DBBase.SetParameterValue(parameterNames[11], userSettings.IntensityButtonSettings[1]);
                        DBBase.SetParameterValue(parameterNames[12], userSettings.IntensityButtonSettings[2]);
                        DBBase.SetParameterValue(parameterNames[13], userSettings.IntensityButtonSettings[3]);
                        DBBase.SetParameterValue(parameterNames[14], userSettings.LastUsedPlanName);
                        DBBase.SetParameterValue(parameterNames[15], userSettings.LastUsedWeekSetName);

                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
        // The U23 writer has no Option of its own; it runs only from here, after the senior rows.
        UpsertTrainingSettingsU23();
        Debug.Log("TRAINING SETTINGS INSERTED TO DB");

    }

    /// <summary>
    /// Same values as the senior writer but from U23TrainingAutomationSettings, keyed on UserID
    /// with an upsert.
    /// </summary>
    private void UpsertTrainingSettingsU23()
    {
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            List<string> parameterNames = new List<string> { "@userid", "@weektrainingdays", "@weektrainingunits", "@weekconditionunits", "@weektechniqueunits", "@weekgameformunits", "@weekplaystyleunits", "@weekregenerationunits", "@weekselectedpersonaltrainingrule", "@weekautocreationenabled", "@intensitybuttonstate_overseventy", "@intensitybuttonstate_thirtytoseventy", "@intensitybuttonstate_underthirty", "@intensitybuttonstate_noplaytime", "@lastusedtrainingplanname", "@lastusedweeksetname" };
            List<string> columnNames = new List<string> { "UserID", "WeekTrainingDays", "WeekTrainingUnits", "WeekConditionUnits", "WeekTechniqueUnits", "WeekGameFormUnits", "WeekPlayStyleUnits", "WeekRegenerationUnits", "WeekSelectedPersonalTrainingRule", "WeekAutoCreationEnabled", "IntensityButtonState_OverSeventy", "IntensityButtonState_ThirtyToSeventy", "IntensityButtonState_UnderThirty", "IntensityButtonState_NoPlaytime", "LastUsedTrainingPlanName", "LastUsedWeekSetName" };

            // columnNames is joined into the INSERT before ListToSETExcludeString strips UserID
            // from it, so the INSERT keeps all sixteen columns.
            DBBase.dbcmd.CommandText = "INSERT INTO trainingsettingsU23(" + string.Join<string>(',', columnNames) + ") VALUES(" + string.Join<string>(',', parameterNames) + ") ON CONFLICT(UserID) DO UPDATE SET " + ListToSETExcludeString(columnNames, 0);
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameterNames);
            DBBase.AddReuseParametersToDbcmd();
            if (DataToImport.Users != null)
            {
                foreach (User user in DataToImport.Users.Values)
                {
                    if (user != null)
                    {
                        UserSettings userSettings = user.userSettings;
                        // Only the automation values come from the U23 settings; intensity buttons
                        // and last-used names are shared with the senior row.
                        TrainingAutomationSettings u23TrainingAutomationSettings = userSettings.U23TrainingAutomationSettings;
                        DBBase.SetParameterValue(parameterNames[0], user.userID);
                        DBBase.SetParameterValue(parameterNames[1], u23TrainingAutomationSettings.DayValue);
                        DBBase.SetParameterValue(parameterNames[2], u23TrainingAutomationSettings.UnitValue);
                        DBBase.SetParameterValue(parameterNames[3], u23TrainingAutomationSettings.ConditionValue);
                        DBBase.SetParameterValue(parameterNames[4], u23TrainingAutomationSettings.TechniqueValue);
                        DBBase.SetParameterValue(parameterNames[5], u23TrainingAutomationSettings.PlayformValue);
                        DBBase.SetParameterValue(parameterNames[6], u23TrainingAutomationSettings.PlaystyleValue);
                        DBBase.SetParameterValue(parameterNames[7], u23TrainingAutomationSettings.RegenerationValue);
                        DBBase.SetParameterValue(parameterNames[8], u23TrainingAutomationSettings.PersonalTrainingOption);
                        DBBase.SetParameterValue(parameterNames[9], u23TrainingAutomationSettings.AutomationEnabled ? 1 : 0);
                        DBBase.SetParameterValue(parameterNames[10], userSettings.IntensityButtonSettings[0]);
                        DBBase.SetParameterValue(parameterNames[11], userSettings.IntensityButtonSettings[1]);
                        DBBase.SetParameterValue(parameterNames[12], userSettings.IntensityButtonSettings[2]);
                        DBBase.SetParameterValue(parameterNames[13], userSettings.IntensityButtonSettings[3]);
                        DBBase.SetParameterValue(parameterNames[14], userSettings.LastUsedPlanName);
                        DBBase.SetParameterValue(parameterNames[15], userSettings.LastUsedWeekSetName);
                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }
    }

    /// <summary>
    /// Replaces the training statistics table: it is emptied, then one record is inserted from
    /// DataToImport.TrainingStatisticData.
    /// </summary>
    private void InsertTrainingStatistics()
    {
        this.sWatch.StartStopwatch();
        this.MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM trainingstatistics";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "InjuryAverage",
                "FreshnessAverage",
                "StaminaAverage",
                "FormAverage",
                "MotivationAverage",
                "TrainingInfluenceWeek",
                "TrainingUnitsSeason",
                "LastWeekKickerValues",
            };
            this.parameters = new List<string>
            {
                "@injuryAverage",
                "@freshnessAverage",
                "@staminaAverage",
                "@formAverage",
                "@motivationAverage",
                "@trainingInfluenceWeek",
                "@trainingUnitsSeason",
                "@lastWeekKickerValues",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO trainingstatistics (" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) + ")";
            // Logs the full statement text on every save.
            Debug.Log(string.Format("dbcommandtext: {0}", DBBase.dbcmd.CommandText));
            DBBase.dbcmd.Prepare();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // One Save call fills the eight values; the statement has no conflict clause, which
            // works because the table was emptied.
            this.DataToImport.TrainingStatisticData.Save(DBBase.dbcmd, this.parameters);
            DBBase.ClearReusableParameters();
        }

        this.sWatch.EndStopwatchDebugLog("RunTime DB Insert Training Statistics");
    }

    /// <summary>
    /// Replaces all quests: the table is emptied, then each quest of every user is inserted.
    /// </summary>
    private void SaveQuests()
    {
        this.sWatch.StartStopwatch();
        this.MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM questData";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            this.columns = new List<string>()
            {
                "UserID",
                "DataType",
                "ContentType",
                "Type",
                "Target",
                "Counter",
                "Completed",
                "EndDate",
                "ExtraData"
            };
            this.parameters = new List<string>()
            {
                "@userID",
                "@dataType",
                "@contentType",
                "@type",
                "@target",
                "@counter",
                "@completed",
                "@endDate",
                "@extraData"
            };
            string commandText = "INSERT INTO questData(" + string.Join<string>(',', this.columns) + ") VALUES(" + string.Join<string>(',', this.parameters) + ") ";
            DBBase.dbcmd.CommandText = commandText;
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(this.parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Quests are grouped by user ID and then by content type.
            foreach (KeyValuePair<int, Dictionary<Career.Quest.QuestContentTypes, List<Quest>>> questsPerUser in this.DataToImport.Quests)
            {
                foreach (List<Quest> questList in questsPerUser.Value.Values)
                {
                    foreach (Quest quest in questList)
                    {
                        // The user ID comes from the outer key and is set before each quest's Save
                        // fills the remaining values.
                        DBBase.SetParameterValue(this.parameters[0], questsPerUser.Key);
                        quest.Save(DBBase.dbcmd, this.parameters);
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }

        this.sWatch.EndStopwatchDebugLog("Runtime DB Insert quest data");
    }

    /// <summary>
    /// Upserts the current user's individual line-ups and the selected line-up, renumbering them 1
    /// to n + 1 first.
    /// </summary>
    private void UpsertLineUps()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "ID",
                "UserID",
                "Bench",
                "CenterForward",
                "LeftForward",
                "LeftWing",
                "RightWing",
                "AttackingMid",
                "CenterMid",
                "DefenseMid",
                "RightMid",
                "LeftMid",
                "CenterBack",
                "RightForward",
                "LeftWingBack",
                "RightWingBack",
                "RightBack",
                "LeftBack",
                "Goalkeeper",
                "FormationType",
                "Favorite",
                "Name",
            };

            // Each parameter name is "@" plus its column name, so the two lists stay aligned by
            // construction.
            parameters = new List<string>();
            foreach (string column in columns)
                parameters.Add("@" + column);
            DBBase.dbcmd.CommandText =
                "INSERT INTO lineups(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            // Example: three individual line-ups get IDs 1, 2, 3 and names "IndividualLineup 1" to
            // "IndividualLineup 3"; the selected line-up gets 4. These values are written onto the
            // in-memory objects too.
            int lineUpID = 1;
            foreach (KeyValuePair<int, LineUp> individualLineUp in GameManager.Instance.GetCurrentUser().userSettings
                         .IndividualLineUps)
            {
                individualLineUp.Value.ID = lineUpID;
                individualLineUp.Value.Name = "IndividualLineup " + individualLineUp.Value.ID.ToString();
                individualLineUp.Value.Save(DBBase.dbcmd, parameters);
                ++lineUpID;
            }
            // The selected line-up takes the next free ID after the individual ones and the fixed
            // name "SelectedLineup".
            GameManager.Instance.GetCurrentUser().UserCoach.PlayStyle.SelectedLineUp.ID = lineUpID;
            GameManager.Instance.GetCurrentUser().UserCoach.PlayStyle.SelectedLineUp.Name = "SelectedLineup";
            GameManager.Instance.GetCurrentUser().UserCoach.PlayStyle.SelectedLineUp.Save(DBBase.dbcmd, parameters);
            DBBase.ClearReusableParameters();
        }
        stopwatch.Stop();
        // The count logged covers individual line-ups only; the selected line-up is not included.
        Debug.Log(string.Format("Stored '{0}' objects of type '{1}'. Took '{2}'.",
            GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps.Count,
            GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps.GetType()
                .GetGenericArguments()[1], stopwatch.Elapsed.ToString("mm\\:ss\\:fff")));
    }

    /// <summary>
    /// Empties all national cup tables, then writes the cups, their reached rounds and temporary
    /// winners; contenders, statistics and pairings are written by the separate cup writers.
    /// </summary>
    private void SaveCups()
    {
        this.sWatch.StartStopwatch();
        this.MainLines();
        int storedCount = 0;

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            // Child tables are cleared before natCups, the order that keeps foreign key checks
            // from rejecting the last delete when their rows refer to cups.
            DBBase.dbcmd.CommandText = "DELETE FROM natCupPairings";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM natCupTemporaryWinners";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            // Statistics, contenders and pairings are also cleared here, so their writers have to
            // run after this one or their rows are removed.
            DBBase.dbcmd.CommandText = "DELETE FROM natCupStatistics";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM natCupContenders";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM natCupReachedRounds";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM natCups";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }

        // With no cups the tables stay empty and nothing is inserted.
        if (this.DataToImport.NatCups.Count > 0)
        {
            using (IDbCommand c = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = c;
                this.columns = new List<string>()
                {
                    "ID",
                    "CountryID",
                    "Name",
                    "Type",
                    "UserMatchIndex",
                    "CurrentMatchIndex",
                    "CurrentMatchDayCount"
                };
                this.parameters = new List<string>()
                {
                    "@id",
                    "@countryidfmzocker",
                    "@name",
                    "@type",
                    "@userMatchIndex",
                    "@currentMatchIndex",
                    "@currentMatchDayCount"
                };
                string commandText = "INSERT INTO natCups(" + string.Join<string>(',', this.columns) + ") VALUES(" + string.Join<string>(',', this.parameters) + ") ON CONFLICT(ID) DO UPDATE SET " + ListToSETExcludeString(this.columns, 0);
                DBBase.dbcmd.CommandText = commandText;
                DBBase.dbcmd.Prepare();
                DBBase.ClearReusableParameters();
                DBBase.PrepareReusableParameters(this.parameters);
                DBBase.AddReuseParametersToDbcmd();
                foreach (KeyValuePair<int, NatCup> natCup in this.DataToImport.NatCups)
                {
                    // Each cup's Save sets its seven values; storedCount counts cups only.
                    natCup.Value.Save(DBBase.dbcmd, this.parameters);
                    ++storedCount;
                }
                DBBase.ClearReusableParameters();
            }
            using (IDbCommand c = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = c;
                this.columns = new List<string>()
                {
                    "CupID",
                    "ClubID",
                    "Value"
                };
                this.parameters = new List<string>()
                {
                    "@cupID",
                    "@clubID",
                    "@value"
                };
                string commandText = "INSERT INTO natCupReachedRounds(" + string.Join<string>(',', this.columns) + ") VALUES(" + string.Join<string>(',', this.parameters) + ") ON CONFLICT(CupID, ClubID) DO UPDATE SET " + ListToSETExcludeString(this.columns, 0);
                DBBase.dbcmd.CommandText = commandText;
                DBBase.dbcmd.Prepare();
                DBBase.ClearReusableParameters();
                DBBase.PrepareReusableParameters(this.parameters);
                DBBase.AddReuseParametersToDbcmd();
                foreach (KeyValuePair<int, NatCup> natCup in this.DataToImport.NatCups)
                {
                    int cupID = natCup.Value.ID;
                    // One row per club that reached a round in this cup, storing the round value
                    // under the key (CupID, ClubID).
                    foreach (KeyValuePair<Club, int> reachedRound in natCup.Value.ClubReachedRound)
                    {
                        int clubID = reachedRound.Key.ID;
                        DBBase.SetParameterValue(this.parameters[0], cupID);
                        DBBase.SetParameterValue(this.parameters[1], clubID);
                        DBBase.SetParameterValue(this.parameters[2], reachedRound.Value);
                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
                DBBase.ClearReusableParameters();
            }
            using (IDbCommand c = DBBase.dbconn.CreateCommand())
            {
                DBBase.dbcmd = c;
                this.columns = new List<string>()
                {
                    "CupID",
                    "MatchIndex",
                    "ClubID"
                };
                this.parameters = new List<string>()
                {
                    "@cupID",
                    "@matchIndex",
                    "@clubID"
                };
                string commandText = "INSERT INTO natCupTemporaryWinners(" + string.Join<string>(',', this.columns) + ") VALUES(" + string.Join<string>(',', this.parameters) + ") ON CONFLICT(CupID, MatchIndex) DO UPDATE SET " + ListToSETExcludeString(this.columns, 0);
                DBBase.dbcmd.CommandText = commandText;
                DBBase.dbcmd.Prepare();
                DBBase.ClearReusableParameters();
                DBBase.PrepareReusableParameters(this.parameters);
                DBBase.AddReuseParametersToDbcmd();
                foreach (KeyValuePair<int, NatCup> natCup in this.DataToImport.NatCups)
                {
                    int natCupID = natCup.Value.ID;
                    // One row per match index that has a temporary winner, storing that club's ID
                    // under the key (CupID, MatchIndex).
                    foreach (KeyValuePair<int, Club> temporaryWinner in natCup.Value.TemporaryWinnersPerMatch)
                    {
                        int key = temporaryWinner.Key;
                        Club club = temporaryWinner.Value;
                        DBBase.SetParameterValue(this.parameters[0], natCupID);
                        DBBase.SetParameterValue(this.parameters[1], key);
                        DBBase.SetParameterValue(this.parameters[2], club.ID);
                        DBBase.dbcmd.ExecuteNonQuery();
                    }
                }
                DBBase.ClearReusableParameters();
            }
        }
        this.sWatch.EndStopwatchDebugLog(string.Format("Runtime DB Insert {0} NatCups", storedCount));
    }

    /// <summary>
    /// Writes one contender row per club in each cup's seasonal contender list, keyed on CupID and
    /// ClubID.
    /// </summary>
    private void SaveCupContenders()
    {
        this.sWatch.StartStopwatch();
        this.MainLines();
        int storedCount = 0;

        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            this.columns = new List<string>()
            {
                "CupID",
                "ClubID"
            };
            this.parameters = new List<string>()
            {
                "@cupId",
                "@clubId"
            };
            string commandText = "INSERT INTO natCupContenders(" + string.Join<string>(',', this.columns) + ") VALUES(" + string.Join<string>(',', this.parameters) + ") ON CONFLICT(CupID, ClubID) DO UPDATE SET " + ListToSETExcludeString(this.columns, 0);
            DBBase.dbcmd.CommandText = commandText;
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(this.parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (KeyValuePair<int, NatCup> nationalCup in this.DataToImport.NatCups)
            {
                // The cup's dictionary key is used both as the lookup into SeasonalContenders[0]
                // and as the stored CupID.
                int key = nationalCup.Key;
                foreach (Club seasonalContender in this.DataToImport.CompData.SeasonalContenders[0][key])
                {
                    DBBase.SetParameterValue(this.parameters[0], key);
                    DBBase.SetParameterValue(this.parameters[1], seasonalContender.ID);
                    DBBase.dbcmd.ExecuteNonQuery();
                    ++storedCount;
                }
            }
            DBBase.ClearReusableParameters();
        }

        this.sWatch.EndStopwatchDebugLog(string.Format("Runtime DB Insert {0} NatCupContenders", storedCount));
    }

    /// <summary>
    /// Upserts every played match of every cup season, with round, teams, goals and match-day
    /// index.
    /// </summary>
    private void SaveCupStatistics()
    {
        this.sWatch.StartStopwatch();
        this.MainLines();
        int storedCount = 0;
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            this.columns = new List<string>()
            {
                "CupID",
                "Season",
                "Round",
                "HomeTeamID",
                "AwayTeamID",
                "HomeTeamGoals",
                "AwayTeamGoals",
                "MatchDayIndex"
            };
            this.parameters = new List<string>()
            {
                "@cupID",
                "@season",
                "@round",
                "@homeTeamID",
                "@awayTeamID",
                "@homeTeamGoals",
                "@awayTeamGoals",
                "@matchDayIndex"
            };
            string commandText = "INSERT INTO natCupStatistics(" + string.Join<string>(',', this.columns) + ") VALUES(" + string.Join<string>(',', this.parameters) + ") ON CONFLICT(CupID, Season, Round, HomeTeamID, AwayTeamID) DO UPDATE SET " + ListToSETExcludeString(this.columns, 0);
            DBBase.dbcmd.CommandText = commandText;
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(this.parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (NatCup natCup in this.DataToImport.NatCups.Values)
            {
                int id = natCup.ID;
                foreach (ContestStatistics statistic in natCup.Statistics)
                {
                    int seasonNum = statistic.SeasonNum;
                    foreach (KeyValuePair<int, Dictionary<KeyValuePair<int, int>, MatchData>> matchDay in statistic.MatchDays)
                    {
                        // The match-day key is stored as Round.
                        int round = matchDay.Key;
                        foreach (KeyValuePair<KeyValuePair<int, int>, MatchData> pairingMatch in matchDay.Value)
                        {
                            // The pairing key holds the home team ID as Key and the away team ID
                            // as Value; Goals[0] and Goals[1] are home and away goals.
                            int homeTeamID = pairingMatch.Key.Key;
                            int awayTeamID = pairingMatch.Key.Value;
                            int homeGoals = pairingMatch.Value.Goals[0];
                            int awayGoals = pairingMatch.Value.Goals[1];
                            int matchDayIndex = pairingMatch.Value.MatchDayIndex;
                            DBBase.SetParameterValue(this.parameters[0], id);
                            DBBase.SetParameterValue(this.parameters[1], seasonNum);
                            DBBase.SetParameterValue(this.parameters[2], round);
                            DBBase.SetParameterValue(this.parameters[3], homeTeamID);
                            DBBase.SetParameterValue(this.parameters[4], awayTeamID);
                            DBBase.SetParameterValue(this.parameters[5], homeGoals);
                            DBBase.SetParameterValue(this.parameters[6], awayGoals);
                            DBBase.SetParameterValue(this.parameters[7], matchDayIndex);
                            DBBase.dbcmd.ExecuteNonQuery();
                            ++storedCount;
                        }
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }

        this.sWatch.EndStopwatchDebugLog(string.Format("Runtime DB Insert {0} NatCupStatistics", storedCount));
    }

    /// <summary>
    /// Writes every scheduled cup match per day with its position in that day's list, adding goals
    /// only for matches already played.
    /// </summary>
    private void SaveCupPairings()
    {
        this.sWatch.StartStopwatch();
        this.MainLines();
        int storedCount = 0;
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            this.columns = new List<string>()
            {
                "CupID",
                "Day",
                "MatchIndex",
                "HomeTeamID",
                "AwayTeamID",
                "HomeTeamGoals",
                "AwayTeamGoals"
            };
            this.parameters = new List<string>()
            {
                "@cupID",
                "@day",
                "@matchIndex",
                "@homeTeamID",
                "@awayTeamID",
                "@homeTeamGoals",
                "@awayTeamGoals"
            };
            string commandText = "INSERT INTO natCupPairings(" + string.Join<string>(',', this.columns) + ") VALUES(" + string.Join<string>(',', this.parameters) + ") ON CONFLICT(CupID, Day, MatchIndex) DO UPDATE SET " + ListToSETExcludeString(this.columns, 0);
            DBBase.dbcmd.CommandText = commandText;
            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(this.parameters);
            DBBase.AddReuseParametersToDbcmd();
            foreach (NatCup natCup in this.DataToImport.NatCups.Values)
            {
                int id = natCup.ID;
                foreach (KeyValuePair<int, List<LeaguesV2.IMatch>> pairingsOfDay in natCup.Schedule.PairingsPerDay)
                {
                    int day = pairingsOfDay.Key;
                    int matchCounter = 0;
                    foreach (LeaguesV2.IMatch match in pairingsOfDay.Value)
                    {
                        // A missing club gives a null ID, stored as a null value rather than a
                        // number.
                        int? homeClubID = match.HomeClub?.ID;
                        int? awayClubID = match.AwayClub?.ID;
                        // The index counts from 0 within each day: a day with three matches stores
                        // 0, 1, 2.
                        int matchIndex = matchCounter++;
                        int? homeGoals = null;
                        int? awayGoals = null;
                        // Goals are read only when the match's MatchDayIndex is before this day;
                        // e.g. day 5 with MatchDayIndex 3 stores the result, MatchDayIndex 5
                        // stores nulls.
                        if (match.MatchDayIndex < day)
                        {
                            homeGoals = match.GetResultData().Goals[0];
                            awayGoals = match.GetResultData().Goals[1];
                        }
                        // If both clubs are missing the goals are cleared again, so such a row
                        // never carries a score.
                        if (!homeClubID.HasValue && !awayClubID.HasValue)
                        {
                            homeGoals = null;
                            awayGoals = null;
                        }
                        DBBase.SetParameterValue(this.parameters[0], id);
                        DBBase.SetParameterValue(this.parameters[1], day);
                        DBBase.SetParameterValue(this.parameters[2], matchIndex);
                        DBBase.SetParameterValue(this.parameters[3], homeClubID);
                        DBBase.SetParameterValue(this.parameters[4], awayClubID);
                        DBBase.SetParameterValue(this.parameters[5], homeGoals);
                        DBBase.SetParameterValue(this.parameters[6], awayGoals);
                        DBBase.dbcmd.ExecuteNonQuery();
                        ++storedCount;
                    }
                }
            }
            DBBase.ClearReusableParameters();
        }

        this.sWatch.EndStopwatchDebugLog(string.Format("Runtime DB Insert {0} NatCupPairings", storedCount));
    }

    /// <summary>
    /// Replaces the youth mentoring table with the current user's youth-to-mentor pairs, keyed on
    /// YouthKickerID.
    /// </summary>
    private void SaveYouthMentoring()
    {
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        MainLines();
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            DBBase.dbcmd.CommandText = "DELETE FROM youthMentoring";
            DBBase.dbcmd.Prepare();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        using (IDbCommand c = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = c;
            columns = new List<string>
            {
                "YouthKickerID",
                "MentorKickerID",
            };

            parameters = new List<string>
            {
                "@youthKickerID",
                "@mentorKickerID",
            };
            DBBase.dbcmd.CommandText =
                "INSERT INTO youthMentoring(" + string.Join<string>(',', columns) +
                ") VALUES(" + string.Join<string>(',', parameters) +
                ") ON CONFLICT(YouthKickerID) DO UPDATE SET " + ListToSETExcludeString(columns, 0);

            DBBase.dbcmd.Prepare();
            DBBase.ClearReusableParameters();
            DBBase.PrepareReusableParameters(parameters);
            DBBase.AddReuseParametersToDbcmd();
            YouthKickerManager youthKickerManager = GameManager.Instance.GetClubOfCurrentUser().GetYouthKickerManager();
            // Without a youth manager nothing is inserted and the table stays empty after the
            // delete.
            if (youthKickerManager != null)
            {
                foreach (KeyValuePair<Kicker, Kicker> youthToMentorDict in youthKickerManager.GetYouthToMentorDict())
                {
                    DBBase.SetParameterValue(parameters[0], youthToMentorDict.Key.ID);
                    if(youthToMentorDict.Value == null)
                    {
                        // A youth kicker without a mentor is stored with mentor ID -1.
                        DBBase.SetParameterValue(parameters[1], -1);
                    } else
                    {
                        DBBase.SetParameterValue(parameters[1], youthToMentorDict.Value.ID);
                    }
                    DBBase.dbcmd.ExecuteNonQuery();
                }
                DBBase.ClearReusableParameters();
            }
        }
        stopwatch.Stop();
    }

}
