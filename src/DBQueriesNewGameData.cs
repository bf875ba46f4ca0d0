/*
 * Loads the start-menu data for a new game from the game's SQLite database and writes the chosen
 * user, coach, contract and jerseys back when the game starts. GetPlayableData first runs
 * UpdateBasicDB, which reads the build stored in the base database, tries to patch it and records
 * the outcome in dbUpdateErrorCode. On success it copies the base database to the persistent path
 * and queues the query methods as actions for DBBase.ExecuteQuery; on failure it shows an error
 * screen and quits. The queries share state: CountryQuery fills CountryIds and the league arrays,
 * LeagueQuery and ClubQuery use them, ClubQuery fills Clubs for KickerQuery, and
 * InitialSeasonDataQuery sets the start date KickerQuery needs. Every method runs its SQL through
 * the static DBBase.dbcmd and DBBase.reader, so each one first replaces them with its own command.
 */
using Database.Updater;
using LeaguesV2;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DBQueriesNewGameData
{
    /// <summary>
    /// Outcome of the base-database check, written by UpdateBasicDB or by the forced settings value
    /// and read once in GetPlayableData. When the update step is skipped in the editor and no
    /// result is forced, it keeps its default enum value, so which branch runs then depends on the
    /// first member of UpdaterPatchResult.
    /// </summary>
    private DBUpdater.UpdaterPatchResult dbUpdateErrorCode;

    /// <summary>
    /// FMZocker IDs of the countries matched by CountryQuery, in the enumeration order of its
    /// target dictionary. LeagueQuery and ClubQuery read indexes 0 to 4, so fewer than five matched
    /// countries makes them throw ArgumentOutOfRangeException.
    /// </summary>
    private List<int> CountryIds = new List<int>();
    /// <summary>
    /// Playable clubs keyed by club ID, copied here by ClubQuery. KickerQuery builds its SQL filter
    /// from these clubs and passes each one to the contract generator.
    /// </summary>
    private Dictionary<int, Club> Clubs = new Dictionary<int, Club>();
    /// <summary>
    /// Every club with a non-negative ID, keyed by club ID, copied here by AllClubsQuery from the
    /// caller's dictionary.
    /// </summary>
    private Dictionary<int, Club> AllClubs = new Dictionary<int, Club>();
    private Dictionary<int, Coach> Coaches = new Dictionary<int, Coach>();

    /// <summary>
    /// Coroutine that fills the caller's dictionaries and competition data. The caller must keep
    /// iterating it until it ends: the update check, the queued queries and the error screen all
    /// yield.
    /// </summary>
    public IEnumerator GetPlayableData(Dictionary<int, Country> playableCountries, Dictionary<int, Club> allClubs, Dictionary<int, Club> playableClubs,
        CompetitionData competitionData, Dictionary<int, Country> CountriesForNationality, Dictionary<int, Kicker> kickerData, Dictionary<int, Coach> coachesData, Coach userCoach)
    {
        // Paths must be set before the update check and the copy below read or write any database
        // file.
        DBBase.SetDBPaths();

        // Player builds always check the base database. In the editor the check runs only when the
        // setting allows it.
        if (!Application.isEditor || SettingsService.Instance.AllowBaseDBUpdateInEditor)
        {
            yield return UpdateBasicDB();
        }

        // A forced result replaces whatever UpdateBasicDB stored, so either branch below can be
        // reached whatever the real database state is.
        if (SettingsService.Instance.ForceMainDBPatchResult)
        {
            dbUpdateErrorCode = SettingsService.Instance.MainDBPatchResult;
        }

        if (dbUpdateErrorCode == DBUpdater.UpdaterPatchResult.Success)
        {
			// Queries only run after this copy, and only when the patch result is Success.
			DBBase.CopyBasicDBAsUseDBToPersistentPath (SettingsService.Instance.IsSwitchingSceneByStartMenu);
            // The order of this list matters. InitialSeasonDataQuery must come before KickerQuery
            // (start date). CountryQuery must come before LeagueQuery and ClubQuery (CountryIds
            // and the sized league arrays). LeagueQuery must come before ClubQuery, which matches
            // clubs to League objects. ClubQuery must come before KickerQuery, which reads Clubs.
            List<Action> actions = new List<Action>();
            actions.Add(() => { InitialSeasonDataQuery(); });
            actions.Add(() => { CountryQuery(playableCountries); });
            actions.Add(() => { LeagueQuery(playableCountries); });
            actions.Add(() => { ClubQuery(playableClubs, playableCountries, competitionData); });
            actions.Add(() => { AllClubsQuery(allClubs, playableCountries, competitionData); });
            actions.Add(() => { NationalityQuery(CountriesForNationality); });
            actions.Add(() => { KickerQuery(kickerData); });
            actions.Add(() => { CurrencyQuery(); });
            actions.Add(() => { CoachesQuery(coachesData); });
            actions.Add(() => { GetKickerAttributes(); });
            // The actions are handed over as one batch, and this coroutine waits on
            // DBBase.ExecuteQuery until it finishes.
            yield return DBBase.ExecuteQuery(actions);
        }
        else
        {
            // The includeInactive flag lets the search find the error message object while it is
            // still hidden. If none exists in the scene, the call below throws
            // NullReferenceException.
            StartMenuErrorMessage startMenuErrorMessage = GameObject.FindObjectOfType<StartMenuErrorMessage>(true);
            yield return startMenuErrorMessage.Show(dbUpdateErrorCode);
            // Runs only after the error screen coroutine has finished. Unity ignores
            // Application.Quit inside the editor, so there the method simply ends.
            Application.Quit();
        }
    }
    /// <summary>
    /// Reads the build number stored in the base database and asks DBUpdater whether it can be
    /// patched to the build recorded as the last database update. It then maps the create and patch
    /// outcomes onto dbUpdateErrorCode, the single value GetPlayableData branches on.
    /// </summary>
    private IEnumerator UpdateBasicDB()
    {
        // Target build for the patch. Also shown in the log messages below as the upper bound the
        // game accepts.
        var lastDBUpdateBuildNumber = VersionDisplayer.Instance.LastDBUpdateBuildNumber;

        // We need to check which build the current basic.db is at
        var buildNumberInBasicDB = 0;
        // The lambda writes the captured local, so the value read inside the action is visible
        // after the yield below. An empty savegamesnippet table makes Rows[0] throw
        // IndexOutOfRangeException.
        var actions = new List<Action>
        {
            () =>
            {
                using (var dt = DBBase.Fill(DBBase.dbconn as DbConnection, "SELECT BuildNumber FROM savegamesnippet;", null))
                    buildNumberInBasicDB = Convert.ToInt32(dt.Rows[0][0]);
            },
        };

        // Runs against the base database rather than the default connection target, and waits for
        // it before the build number is used.
        yield return DBBase.ExecuteQuery(actions, DBType.dbBase);

        DBUpdater updater;
        // The switch covers the three known create results. Any other value falls to the default
        // case.
        switch (DBUpdater.TryMakeBaseDBUpdater(buildNumberInBasicDB, lastDBUpdateBuildNumber,
                                               lastDBUpdateBuildNumber, out updater))
        {
            case DBUpdater.UpdaterCreateResult.Success:
            {
                Debug.Log($"DB Update: basic.db can be updated");
                var success = false;
                // The updater reports through a callback, so success keeps its false default
                // unless the callback sets it to true.
                yield return updater.PerformUpdate(s => success = s);
                if (success)
                {
                    Debug.Log($"Successfully updated basic.db from {buildNumberInBasicDB} to {lastDBUpdateBuildNumber}");
                    dbUpdateErrorCode = DBUpdater.UpdaterPatchResult.Success;
                }
                else
                {
                    Debug.LogError($"DB Update: Failed to update basic.db from {buildNumberInBasicDB} to {lastDBUpdateBuildNumber}");
                    dbUpdateErrorCode = DBUpdater.UpdaterPatchResult.AttemptedUpdateFailed;
                }

                // Both patch outcomes end here. Only a true callback value leads GetPlayableData
                // into the query branch.
                break;
            }
            // No patch is needed, which counts as Success for GetPlayableData.
            case DBUpdater.UpdaterCreateResult.NotNeeded:
                Debug.Log($"DB Update: basic.db already up to date");
                dbUpdateErrorCode = DBUpdater.UpdaterPatchResult.Success;
                break;
            // The base database cannot be brought to the game's build. IncompatibleDB leads
            // GetPlayableData to the error screen and quit.
            case DBUpdater.UpdaterCreateResult.CannotUpdate:
                Debug.LogError(
                    $"DB Update: basic.db is incompatible with game (basic.db: {buildNumberInBasicDB} game: <={lastDBUpdateBuildNumber})");
                dbUpdateErrorCode = DBUpdater.UpdaterPatchResult.IncompatibleDB;
                break;
            // The error code is stored before throwing, so the field is set even though the
            // exception ends this coroutine.
            default:
                dbUpdateErrorCode = DBUpdater.UpdaterPatchResult.UnknownError;
                throw new Exception("DB Update: This should never happen");
        }
    }

    /// <summary>
    /// Fills GameDesignData.KickerAttributes.Config from four tables: one settings row, min/max
    /// pairs per attribute type, merit loss levels, and market worth boundaries. Runs as the last
    /// queued action.
    /// </summary>
    private void GetKickerAttributes()
    {
        using (var dt = DBBase.Fill(DBBase.dbconn as DbConnection, "SELECT * FROM kickerAttributesConfig LIMIT 1;", null))
        {
            GameDesignData.KickerAttributes.Config.MarketworthBoundaries = new int[dt.Rows.Count];
            // Only the first row is used, and the query limits itself to one. An empty table makes
            // Rows[0] throw IndexOutOfRangeException.
            DataRow row = dt.Rows[0];

            GameDesignData.KickerAttributes.Config.EffectiveMotivationLimit = Convert.ToInt32(row["EffectiveMotivationLimit"]);
            GameDesignData.KickerAttributes.Config.FootCategoryCount = Convert.ToInt32(row["FootCategoryCount"]);
            // Going through Convert.ToDecimal accepts any numeric storage type the column holds,
            // then narrows to float.
            GameDesignData.KickerAttributes.Config.LevelUpLikelihood = (float)Convert.ToDecimal(row["LevelUpLikelihood"]);
            GameDesignData.KickerAttributes.Config.LevelDownUpperLimit = Convert.ToInt32(row["LevelDownUpperLimit"]);
            GameDesignData.KickerAttributes.Config.MeritLossTrainingProgressReduction = (float)Convert.ToDecimal(row["MeritLossTrainingProgressReduction"]);
            GameDesignData.KickerAttributes.Config.SkillTrainFlawReductionModifier = (float)Convert.ToDecimal(row["SkillTrainFlawReductionModifier"]);
        }

        // Each row's Type string picks which two-element [min, max] array it replaces. Unknown
        // types are ignored. A repeated type overwrites the earlier row. A type with no row leaves
        // its field at whatever value it already held.
        using (var dt = DBBase.Fill(DBBase.dbconn as DbConnection, "SELECT * FROM kickerAttributeBoundaries;", null))
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                switch (Convert.ToString(row["Type"]))
                {
                    // Strength becomes [minValue, MaxValue]. For example, a row with 10 and 90
                    // gives StrengthBoundaries = {10, 90}.
                    case "Strength":
                        GameDesignData.KickerAttributes.Config.StrengthBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.StrengthBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.StrengthBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    case "ActualStrength":
                        GameDesignData.KickerAttributes.Config.ActualStrengthBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.ActualStrengthBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.ActualStrengthBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    case "Training":
                        GameDesignData.KickerAttributes.Config.TrainingBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.TrainingBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.TrainingBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    case "Stamina":
                        GameDesignData.KickerAttributes.Config.StaminaBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.StaminaBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.StaminaBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    case "Freshness":
                        GameDesignData.KickerAttributes.Config.FreshnessBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.FreshnessBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.FreshnessBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    case "Motivation":
                        GameDesignData.KickerAttributes.Config.MotivationBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.MotivationBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.MotivationBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    case "Form":
                        GameDesignData.KickerAttributes.Config.FormBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.FormBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.FormBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    case "Talent":
                        GameDesignData.KickerAttributes.Config.TalentBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.TalentBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.TalentBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    case "Age":
                        GameDesignData.KickerAttributes.Config.AgeBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.AgeBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.AgeBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    // This Type string matches the field name exactly.
                    case "MeritMaxCountBoundaries":
                        GameDesignData.KickerAttributes.Config.MeritMaxCountBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.MeritMaxCountBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.MeritMaxCountBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    // The Type string stored in the table is FlawMaxBoundaries, while the field it
                    // fills is FlawMaxCountBoundaries.
                    case "FlawMaxBoundaries":
                        GameDesignData.KickerAttributes.Config.FlawMaxCountBoundaries = new int[2];
                        GameDesignData.KickerAttributes.Config.FlawMaxCountBoundaries[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.FlawMaxCountBoundaries[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                    // Same min/max pair shape as the boundaries above, but under its own field
                    // name.
                    case "TrainingRandomAdditionalAmount":
                        GameDesignData.KickerAttributes.Config.TrainingRandomAdditionalAmount = new int[2];
                        GameDesignData.KickerAttributes.Config.TrainingRandomAdditionalAmount[0] = Convert.ToInt32(row["minValue"]);
                        GameDesignData.KickerAttributes.Config.TrainingRandomAdditionalAmount[1] = Convert.ToInt32(row["MaxValue"]);
                        break;

                }
            }
        }

        // One MeritLoss per row, kept in the order the database returns them, since the query has
        // no ORDER BY.
        using (var dt = DBBase.Fill(DBBase.dbconn as DbConnection, "SELECT * FROM kickerMeritLossLevels;", null))
        {
            // The array is sized to the row count, so the counter i below can never run past its
            // end.
            GameDesignData.KickerAttributes.Config.MeritLossLevels = new KickerAttributesConfig.MeritLoss[dt.Rows.Count];
            int i = 0;

            foreach (DataRow row in dt.Rows)
            {
                KickerAttributesConfig.MeritLoss meritLoss = new KickerAttributesConfig.MeritLoss();
                meritLoss.MeritCount = Convert.ToInt32(row["meritCount"]);
                meritLoss.MeritLossLiklihood = (float)Convert.ToDecimal(row["meritLossLikelihood"]);

                GameDesignData.KickerAttributes.Config.MeritLossLevels[i] = meritLoss;
                i++;
            }
        }

        // Replaces the MarketworthBoundaries array sized earlier from the settings row with one
        // entry per boundary row, in returned order.
        using (var dt = DBBase.Fill(DBBase.dbconn as DbConnection, "SELECT * FROM kickerMarktetWorthBoundaries;", null))
        {
            GameDesignData.KickerAttributes.Config.MarketworthBoundaries = new int[dt.Rows.Count];
            int i = 0;

            foreach (DataRow row in dt.Rows)
            {
                GameDesignData.KickerAttributes.Config.MarketworthBoundaries[i] = Convert.ToInt32(row["boundaryValue"]);
                i++;
            }
        }
    }
    /// <summary>
    /// Loads the leagues of the five countries in CountryIds. Each league is stored in its
    /// country's leagues array, which CountryQuery sized from LeagueCount.
    /// </summary>
    private void LeagueQuery(Dictionary<int, Country> countries)
    {
        IDbCommand dbcmdRead = DBBase.dbconn.CreateCommand();
        // The DBBase helpers below operate on DBBase.dbcmd, so the new command must be stored
        // there before parameters are added or the text is set.
        DBBase.dbcmd = dbcmdRead;
        using (dbcmdRead)
        {
            // CountryIds must already hold at least five entries, which CountryQuery provides when
            // all five names match.
            DBBase.PrepareParameter("@cid1", CountryIds[0]);
            DBBase.PrepareParameter("@cid2", CountryIds[1]);
            DBBase.PrepareParameter("@cid3", CountryIds[2]);
            DBBase.PrepareParameter("@cid4", CountryIds[3]);
            DBBase.PrepareParameter("@cid5", CountryIds[4]);

            // Reading DB Entries
            string query = "SELECT * FROM leagues WHERE countryIDFMZocker = @cid1 OR countryIDFMZocker = @cid2 OR countryIDFMZocker = @cid3 OR countryIDFMZocker = @cid4 OR countryIDFMZocker = @cid5 ";

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();
            using (DBBase.reader)
            {
                while (DBBase.reader.Read())
                {
                    int leagueID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ID"));
                    int countryID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("countryIDFMZocker"));
                    // A NULL league name becomes an empty string instead of throwing in GetString.
                    string name = DBBase.reader.IsDBNull(DBBase.reader.GetOrdinal("Name")) ? "" : DBBase.reader.GetString(DBBase.reader.GetOrdinal("Name"));
                    int leagueType = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Type"));
                    // League types count from 1, while array slots count from 0. Type 3 goes to
                    // index 2, type 1 to index 0, and type 0 also to index 0. A type greater than
                    // the country's LeagueCount throws IndexOutOfRangeException.
                    int leagueIndex = leagueType >= 1 ? leagueType - 1 : leagueType;
                    // Only IDs in CountryIds were queried, so countries[countryID] exists for
                    // every row.
                    countries[countryID].leagues[leagueIndex] = new League(leagueID, (RulesStore.LeagueID)leagueType, countryID, name);
                }
            }
        }

    }
    /// <summary>
    /// Builds the playable clubs of the five countries in placement order. It assigns each club to
    /// its current league and adds it to that league's first-season contender list, so every list
    /// keeps placement order. Needs CountryQuery and LeagueQuery to have run.
    /// </summary>
    private void ClubQuery(Dictionary<int, Club> clubs, Dictionary<int, Country> countries, CompetitionData compData)
    {
        IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd_read;
        using (dbcmd_read)
        {
            DBBase.PrepareParameter("@cid1", CountryIds[0]);
            DBBase.PrepareParameter("@cid2", CountryIds[1]);
            DBBase.PrepareParameter("@cid3", CountryIds[2]);
            DBBase.PrepareParameter("@cid4", CountryIds[3]);
            DBBase.PrepareParameter("@cid5", CountryIds[4]);
            // Reading DB Entries
            string query = "SELECT * FROM clubs WHERE NationIDFMZocker = @cid1 OR NationIDFMZocker = @cid2 OR NationIDFMZocker = @cid3 OR NationIDFMZocker = @cid4 OR NationIDFMZocker = @cid5 ORDER BY Placement;";
            // ORDER BY Placement decides the order in which clubs enter each contender list.
            DBBase.dbcmd.CommandText = query;

            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();

            using (DBBase.reader)
            {
                while (DBBase.reader.Read())
                {
                    int ClubID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ID"));
                    string ClubName = DBBase.reader.GetString(DBBase.reader.GetOrdinal("Name"));
                    int NationID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("NationIDFMZocker"));
                    // Balance is read as a 32-bit integer and cast back to int for the club, so
                    // stored values must fit in Int32.
                    decimal Balance = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Balance"));
                    int currentLeague = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("currentLeagueID"));
                    int Placement = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Placement"));
                    string Region = DBBase.reader.GetString(DBBase.reader.GetOrdinal("Region"));
                    string DarkColor = DBBase.reader.GetString(DBBase.reader.GetOrdinal("DarkColor"));
                    string LightColor = DBBase.reader.GetString(DBBase.reader.GetOrdinal("LightColor"));
                    int PrestigeNational = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("PrestigeNational"));
                    int PrestigeInternational = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("PrestigeInternational"));

                    Club club = new Club(ClubID)
                    {
                        Balance = (int)Balance,
                        Name = ClubName,
                        NationID = NationID,
                        Region = Region,
                        DarkColorString = DarkColor,
                        LightColorString = LightColor,
                        PrestigeNational = PrestigeNational,
                        PrestigeInternational = PrestigeInternational
                    };

                    // Dictionary.Add throws ArgumentException if the caller's dictionary already
                    // holds this club ID.
                    clubs.Add(ClubID, club);
                    // Every slot of the nation's leagues array is dereferenced here. A slot that
                    // LeagueQuery left null throws NullReferenceException. A club whose
                    // currentLeagueID matches none of them stays in clubs without a league or
                    // contender entry.
                    foreach (League league in countries[NationID].leagues)
                    {
                        if (league.ID == currentLeague)
                        {
                            // SeasonalContenders[0] is the first-season bucket. The list for a
                            // league is created the first time a club of that league appears.
                            if (!compData.SeasonalContenders[0].ContainsKey(league.ID))
                            {
                                compData.SeasonalContenders[0].Add(league.ID, new List<Club>());
                            }
                            clubs[ClubID].CurrentLeague = league;
                            compData.SeasonalContenders[0][league.ID].Add(clubs[ClubID]);
                        }
                    }
                }
            }
        }

        // Adding to Clubs

        foreach (KeyValuePair<int, Club> club in clubs)
        {
            // Copies the whole caller dictionary into Clubs, including any entries it held before
            // this call. A duplicate ID throws.
            Clubs.Add(club.Value.ID, club.Value);
        }

    }

    /// <summary>
    /// Loads every club with ID &gt; -1, regardless of country, into allClubs without touching
    /// leagues or contenders. Only the basic club fields are read.
    /// </summary>
    private void AllClubsQuery(Dictionary<int, Club> allClubs, Dictionary<int, Country> countries, CompetitionData compData)
    {
        IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd_read;
        using (dbcmd_read)
        {
            // Reading DB Entries
            DBBase.dbcmd.CommandText = "SELECT * FROM clubs WHERE ID > -1";

            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();

            using (DBBase.reader)
            {
                while (DBBase.reader.Read())
                {

                    int ClubID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ID"));
                    string ClubName = DBBase.reader.GetString(DBBase.reader.GetOrdinal("Name"));
                    int NationID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("NationIDFMZocker"));
                    decimal Balance = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Balance"));
                    int currentLeague = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("currentLeagueID"));
                    int Placement = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Placement"));
                    string Region = DBBase.reader.GetString(DBBase.reader.GetOrdinal("Region"));
                    string DarkColor = DBBase.reader.GetString(DBBase.reader.GetOrdinal("DarkColor"));
                    string LightColor = DBBase.reader.GetString(DBBase.reader.GetOrdinal("LightColor"));
                    int PrestigeNational = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("PrestigeNational"));
                    int PrestigeInternational = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("PrestigeInternational"));

                    Club club = new Club(ClubID)
                    {
                        Balance = (int)Balance,
                        Name = ClubName,
                        NationID = NationID,
                        Region = Region,
                        DarkColorString = DarkColor,
                        LightColorString = LightColor,
                        PrestigeNational = PrestigeNational,
                        PrestigeInternational = PrestigeInternational
                    };

                    // Throws ArgumentException on a club ID already present in allClubs.
                    allClubs.Add(ClubID, club);
                }
            }
        }


        // Adding to AllClubs
        foreach (KeyValuePair<int, Club> allClub in allClubs)
        {
            // Mirrors allClubs into the AllClubs field, including entries the caller added before.
            AllClubs.Add(allClub.Value.ID, allClub.Value);
        }

    }

    /// <summary>
    /// Loads the five playable countries by their stored names, keyed by FMZocker ID. It sizes each
    /// country's leagues array for LeagueQuery and records the keys in CountryIds for the later
    /// queries.
    /// </summary>
    private void CountryQuery(Dictionary<int, Country> target)
    {
        IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd_read;
        using (dbcmd_read)
        {
            // These names must match the Name column exactly. Any that matches no row leaves
            // CountryIds shorter than five.
            DBBase.PrepareParameter("@Country1", "Deutschland");
            DBBase.PrepareParameter("@Country2", "England");
            DBBase.PrepareParameter("@Country3", "Frankreich");
            DBBase.PrepareParameter("@Country4", "Spanien");
            DBBase.PrepareParameter("@Country5", "Italien");


            // Reading DB Entries
            string query = "SELECT * FROM countries WHERE Name = @Country1 OR Name = @Country2 OR Name = @Country3 OR Name = @Country4 OR Name = @Country5";
            DBBase.dbcmd.CommandText = query;

            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();

            using (DBBase.reader)
            {
                while (DBBase.reader.Read())
                {
                    // get current Columns based on Name
                    int fmzID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("FMZockerID"));
                    int fmzContID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("FMZockerContinentID"));
                    string name = DBBase.reader.GetString(DBBase.reader.GetOrdinal("Name"));
                    string iso2 = DBBase.reader.GetString(DBBase.reader.GetOrdinal("iso_2"));
                    string iso3 = DBBase.reader.GetString(DBBase.reader.GetOrdinal("iso_3"));
                    int leagueCount = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("LeagueCount"));
                    int minPlayerStrength = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("minPlayerStrength"));
                    int maxPlayerStrength = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("maxPlayerStrength"));
                    // Any nonzero integer counts as playable.
                    bool isPlayable = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("isPlayable")) != 0;
                    int ScoutAreaID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ScoutAreaID"));
                    int tvMoney = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("TVMoney"));
                    // The flag is kept as raw bytes. A NULL column would fail this cast with
                    // InvalidCastException.
                    byte[] flag = (byte[])DBBase.reader.GetValue(DBBase.reader.GetOrdinal("CountryFlag"));

                    // we store current countryData first ( names, id, count of leagues) 
                    target.Add(fmzID, new Country(name, iso2, iso3, fmzContID, fmzID, minPlayerStrength, maxPlayerStrength, isPlayable, (ScoutingArea.Area)ScoutAreaID, tvMoney, flag));
                    // Empty slots sized by LeagueCount, filled later by LeagueQuery at index Type
                    // - 1.
                    target[fmzID].leagues = new League[leagueCount];
                }
            }

            // Runs after the reader is disposed. Takes every key of target, including any it held
            // before this call.
            foreach (KeyValuePair<int, Country> country in target)
            {
                CountryIds.Add(country.Key);
            }
        }

    }
    /// <summary>
    /// Reads the single initialSeasonData row into GameDesignData.SeasonData, which KickerQuery
    /// reads as the contract start date. An empty table leaves SeasonData as it was.
    /// </summary>
    private void InitialSeasonDataQuery()
    {
        IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd_read;
        using (dbcmd_read)
        {
            string query = "SELECT * FROM initialSeasonData LIMIT 1;";
            DBBase.dbcmd.CommandText = query;

            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();

            using (DBBase.reader)
            {
                while (DBBase.reader.Read())
                {
                    int startYear = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("startYear"));
                    int startMonth = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("startMonth"));
                    int startDay = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("startDay"));

                    int expDays = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("scoutingReportExpirationDays"));
                    int expMul = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("scoutingReportExpirationMultiplier"));

                    // Runs at most once because of LIMIT 1.
                    GameDesignData.SeasonData = new SeasonData(startYear, startMonth, startDay, expDays, expMul);
                }
            }
        }

    }

    /// <summary>
    /// Loads every country into a separate dictionary used for nationalities. Unlike CountryQuery,
    /// it neither sizes league arrays nor touches CountryIds, so the five playable countries also
    /// appear here as separate Country objects.
    /// </summary>
    private void NationalityQuery(Dictionary<int, Country> target)
    {
        IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd_read;
        using (dbcmd_read)
        {
            // Reading DB Entries
            string query = "SELECT * FROM countries";
            DBBase.dbcmd.CommandText = query;

            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();

            using (DBBase.reader)
            {
                while (DBBase.reader.Read())
                {
                    // get current Columns based on Name
                    int fmzID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("FMZockerID"));
                    int fmzContID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("FMZockerContinentID"));
                    string name = DBBase.reader.GetString(DBBase.reader.GetOrdinal("Name"));
                    string iso2 = DBBase.reader.GetString(DBBase.reader.GetOrdinal("iso_2"));
                    string iso3 = DBBase.reader.GetString(DBBase.reader.GetOrdinal("iso_3"));
                    int leagueCount = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("LeagueCount"));
                    int minPlayerStrength = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("minPlayerStrength"));
                    int maxPlayerStrength = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("maxPlayerStrength"));
                    bool isPlayable = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("isPlayable")) != 0;
                    int ScoutAreaID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ScoutAreaID"));
                    int tvMoney = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("TVMoney"));
                    byte[] flag = (byte[])DBBase.reader.GetValue(DBBase.reader.GetOrdinal("CountryFlag"));

                    // we store current countryData first ( names, id, count of leagues) 
                    target.Add(fmzID, new Country(name, iso2, iso3, fmzContID,fmzID,minPlayerStrength,maxPlayerStrength, isPlayable, (ScoutingArea.Area)ScoutAreaID, tvMoney, flag));

                }
            }
        }
    }
    
    /// <summary>
    /// Reads every currency row, appends it to the start menu's currency list, and passes each one
    /// to a new Currency through Load. The query has no parameters, so the prepare steps used
    /// elsewhere are skipped.
    /// </summary>
    private void CurrencyQuery()
    {
        IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd_read;
        using (dbcmd_read)
        {
            // Reading DB Entries
            string query = "SELECT * FROM currencies";
            DBBase.dbcmd.CommandText = query;

            DBBase.reader = DBBase.dbcmd.ExecuteReader();

            using (DBBase.reader)
            {
                while (DBBase.reader.Read())
                {
                    string name = DBBase.reader.GetString(DBBase.reader.GetOrdinal("Name"));
                    int ID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ID"));
                    string isocode = DBBase.reader.GetString(DBBase.reader.GetOrdinal("Isocode"));
                    // Factor is read as a decimal, so the stored value must be convertible to
                    // decimal.
                    decimal factor = DBBase.reader.GetDecimal(DBBase.reader.GetOrdinal("Factor"));

                    CurrencyValues currency = new CurrencyValues(name, ID, isocode, factor);
                    // Appends without a duplicate check, so running this query twice lists every
                    // currency twice.
                    StartMenuControl.Instance.Data.currencies.Add(currency);
                    Currency currencyNew = new Currency();
                    currencyNew.Load(currency);
                }
            }
        }
    }

    /// <summary>
    /// Loads every coach row into target, keyed by coach ID. Dictionary.Add throws on an ID already
    /// present.
    /// </summary>
    private void CoachesQuery(Dictionary<int, Coach> target)
    {
        IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd_read;
        using (dbcmd_read)
        {
            // Reading DB Entries
            string query = "SELECT * FROM coaches";
            DBBase.dbcmd.CommandText = query;

            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();

            using (DBBase.reader)
            {
                while (DBBase.reader.Read())
                {
                    int id = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ID"));
                    // clID holds the ClubID column.
                    int clID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ClubID"));
                    int isPlayer = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("IsPlayer"));
                    int userID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("UserID"));
                    int playStyle = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("PlayStyle"));
                    string firstName = DBBase.reader.GetString(DBBase.reader.GetOrdinal("FirstName"));
                    string lastName = DBBase.reader.GetString(DBBase.reader.GetOrdinal("LastName"));
                    int bDay = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("BirthDay"));
                    int countryID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("CountryID"));
                    int iconID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("IconID"));
                    int level = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Level"));
                    int balance = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("AccountBalance"));
                    // Despite its name, clubID holds FormerClubID. It is the last constructor
                    // argument, while clID above is the current club.
                    int clubID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("FormerClubID"));

                    target.Add(id, new Coach(id, clID, isPlayer, firstName, lastName, userID, playStyle, bDay, countryID, iconID, level, balance, clubID));

                }
            }
        }

    }

    /// <summary>
    /// Loads the kickers of all clubs in Clubs, gives each a contract starting at the season start
    /// date, and adds it to the professional squad of the matching selectable club. Needs
    /// InitialSeasonDataQuery and ClubQuery to have run.
    /// </summary>
    private void KickerQuery(Dictionary<int, Kicker> target)
    {
        // SeasonData must already be set, or this throws NullReferenceException.
        var startDate = GameDesignData.SeasonData.StartDate;
        IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd_read;
        using (dbcmd_read)
        {
            // One numbered parameter per club. For clubs with IDs 7, 9 and 12, @ClubID0 = 7,
            // @ClubID1 = 9 and @ClubID2 = 12.
            int offset = 0;
            foreach (Club club in this.Clubs.Values) 
            {
                DBBase.PrepareParameter("@ClubID"+offset.ToString(), club.ID);
                offset++;
            }

            string query = "SELECT * FROM kickers WHERE CurrentClubID IN (";
            // Uses the same count and numbering as the loop above. Three clubs give "IN (@ClubID0
            // , @ClubID1 , @ClubID2 )", with the separator left off after the last.
            for (int i = 0; i < this.Clubs.Count; i += 1)
            {
                query += "@ClubID" + i.ToString() + (i < this.Clubs.Count - 1 ? " , " : "");
            }
            query += " )";

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();


            // dataReader and DBBase.reader are the same object, so disposing it here also ends
            // DBBase.reader's use.
            using (IDataReader dataReader = DBBase.reader)
            {
                while (DBBase.reader.Read())
                {
                    // get next Kicker and assign them in Clubs regarding their ClubID
                    int id = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ID"));
                    int age = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Age"));
                    int strength = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Strength"));
                    int talent = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Talent"));
                    int currentClubID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("CurrentClubID"));
                    int position = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("Position"));

                    Kicker current_kicker = new Kicker()
                    {
                        ID = id,
                        Age = age,
                        Strength = strength,
                        Talent = talent,
                        newPosition = (Kicker.NewPositions)position,
                    };

                    // The filter guarantees that currentClubID is a key of Clubs.
                    KickerGeneratorHelper.GenerateKickerContract(startDate, current_kicker, this.Clubs[currentClubID]);
                    // The selectable-clubs dictionary is a different collection from Clubs, and it
                    // must also contain this club ID, or the lookup throws KeyNotFoundException.
                    StartMenuControl.Instance.Data.selectableClubs[currentClubID].AddKicker(current_kicker, null, Club.SquadType.Professional);
                    // The indexer overwrites an existing entry instead of throwing, so a repeated
                    // kicker ID keeps the last row.
                    target[id] = current_kicker;
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that copies the base database to the persistent path again and then inserts the
    /// user, the user coach, the contract, the coach, and the home and away jerseys, in that order,
    /// as one batch for DBBase.ExecuteQuery.
    /// </summary>
    public IEnumerator SaveToDB(User u, Coach coach, JerseyUser home, JerseyUser away)
    {
        DBBase.SetDBPaths();
        DBBase.CopyBasicDBAsUseDBToPersistentPath(SettingsService.Instance.IsSwitchingSceneByStartMenu);
        List<Action> actions = new List<Action>();
        actions.Add(() => { InsertUser(u); });
        actions.Add(() => { InsertUserCoach(coach); });
        // When a save game is loading, the coach's current contract is written. Otherwise a new
        // CoachContract(true) is written.
        actions.Add(() => { InsertUserCoachContract(SettingsService.Instance.IsSaveGameLoading ? coach.CurrentContract : new CoachContract(true)); });
        // InsertCoach runs after InsertUserCoach, so the coachUser row keeps the coach's ID from
        // before InsertCoach replaces c.ID.
        actions.Add(() => { InsertCoach(coach); });
        actions.Add(() => { InsertJersey(u, home, true); });
        actions.Add(() => { InsertJersey(u, away, false); });
        yield return DBBase.ExecuteQuery(actions);
    }
    /// <summary>
    /// sets foreign key constraints on
    /// </summary>
    private void MainLines()
    {
        DBBase.Command("PRAGMA foreign_keys = ON");

    }

    /// <summary>
    /// Runs the given SQL as a non-query on whatever command DBBase.dbcmd currently holds, so a
    /// command must have been assigned there first.
    /// </summary>
    private void CreateTable(string query)
    {
        DBBase.dbcmd.CommandText = query;
        DBBase.dbcmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Inserts one users row built from the User object. Enum and salary fields are stored as their
    /// ToString text, and ModeIsFavouriteClub is stored as given.
    /// </summary>
    private void InsertUser(User u)
    {
        MainLines();

        IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd;
        using (dbcmd)
        {
            DBBase.dbcmd.CommandText = "INSERT INTO users(ClubID, DifficultyID, GameSavedCount, GameModeID, StrengthSystem, " +
                                       "WeeklySalary, LastSalaryType, LastCurrency, CoachID, ModeIsFavouriteClub) VALUES " +
                                       "(@clubID, @difficultyID, @gameSavedCount, @gameModeID, @StrengthSystem, @WeeklySalary, " +
                                       "@LastSalaryType, @LastCurrency, @CoachID, @ModeIsFavouriteClub);";
            DBBase.dbcmd.Prepare();
            // In a real-manager career that is not the favourite-club mode, the club is stored as
            // -1 instead of reading u.currentClub. Every other case reads u.currentClub.ID, which
            // must be non-null.
            if (u.CurrentGameMode == User.GameMode.RealManagerCareer &&
                !u.ModeIsFavouriteClub)
            {

                DBBase.PrepareParameter("@clubID", -1);
                Debug.Log("Lorin Debug Current Club : " + -1);
            }
            else
            {
                DBBase.PrepareParameter("@clubID", u.currentClub.ID);
                Debug.Log("Lorin Debug Current Club : " + u.currentClub.ID);

            }
            DBBase.PrepareParameter("@difficultyID", u.difficultyID);
            DBBase.PrepareParameter("@gameSavedCount", u.GameSavedCount);
            DBBase.PrepareParameter("@gameModeID", (int)u.CurrentGameMode);
            DBBase.PrepareParameter("@StrengthSystem", u.StrengthSystem.ToString());
            DBBase.PrepareParameter("@WeeklySalary", u.weeklySalary.ToString());
            DBBase.PrepareParameter("@LastSalaryType", u.lastSalaryType.ToString());
            DBBase.PrepareParameter("@LastCurrency", u.lastCurrency.ToString());
            DBBase.PrepareParameter("@CoachID", u.CoachID);
            DBBase.PrepareParameter("@ModeIsFavouriteClub", u.ModeIsFavouriteClub);
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        Debug.Log("USER INSERTED TO DB with DifficultyID: " + u.difficultyID + " and Game Saved Count: " + u.GameSavedCount + " and gameModeID " + u.CurrentGameMode);
    }

    /// <summary>
    /// Inserts a selected jersey pattern as the used jersey of the user when a new game is started.
    /// </summary>
    /// <param name="u"></param>
    private void InsertJersey(User u, JerseyUser jersey, bool homeJersey)
    {
        // Inserts one userjerseys row. HomeJersey is stored as 1 for the home kit and 0 for the
        // away kit.
        MainLines();
        IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd;
        using (dbcmd)
        {
            string query = "INSERT INTO userjerseys(UserID, HomeJersey, jPatternID, tPatternID, " +
                            "sPatternID, jColor, tColor, sColor, jPatternColor, tPatternColor, sPatternColor) " +
                            "VALUES(@id,@homejersey,@jPatID,@tPatID,@sPatID,@jCol,@tCol,@sCol,@jPatCol,@tPatCol,@sPatCol)";
            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareParameter("@id", u.userID);
            DBBase.PrepareParameter("@homejersey", Convert.ToInt32(homeJersey));
            DBBase.PrepareParameter("@jPatID", jersey.JerseyPattern);
            DBBase.PrepareParameter("@tPatID", jersey.ShortsPattern);
            DBBase.PrepareParameter("@sPatID", jersey.SocksPattern);
            DBBase.PrepareParameter("@jCol", jersey.JerseyColorID);
            DBBase.PrepareParameter("@tCol", jersey.ShortsColorID);
            DBBase.PrepareParameter("@sCol", jersey.SocksColorID);
            // All three pattern-colour columns receive the same BaseColorID.
            DBBase.PrepareParameter("@jPatCol", jersey.BaseColorID);
            DBBase.PrepareParameter("@tPatCol", jersey.BaseColorID);
            DBBase.PrepareParameter("@sPatCol", jersey.BaseColorID);
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        Debug.Log("JERSEY INSERTED TO DB");

    }

    /// <summary>
    /// Deletes the current Coach first
    /// then insert it new due to new gerenated
    /// id has to be step by step increased
    /// </summary>
    /// <param name="c"></param>
    private void InsertCoach(Coach c)
    {
        // DeleteCoach removes every coaches row for this club and returns the last ID it read, or
        // -10 when none existed. For example, club 12 with coach 57 is deleted, and the insert
        // below reuses 57.
        int coachID = this.DeleteCoach(c.ClubID);
        // Overwrites the ID on the caller's Coach object, so later code sees the reused ID.
        c.ID = coachID;
        MainLines();
        IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd;
        using (dbcmd)
        {
            string query = "INSERT INTO coaches(ID, ClubID, IsPlayer,UserID, PlayStyle, FirstName, LastName, BirthDay, CountryID, IconID, FavouriteCountryID, FavouriteClubID, AccountBalance) " +
                           "VALUES(@id,@clid,@isplayer,@userid,@playstyle,@firstname,@lastname,@birthday,@countryid,@iconid,@favouriteCountryId,@favouriteClubId,@accountBalance)";

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            Debug.Log("Lorin Debug Coach  " + c.ID);
            DBBase.PrepareParameter("@id", c.ID);
            DBBase.PrepareParameter("@clid", c.ClubID);
            DBBase.PrepareParameter("@isplayer", Convert.ToInt32(c.IsPlayer));
            DBBase.PrepareParameter("@userid", c.UserID);
            DBBase.PrepareParameter("@playstyle", (int)c.PlayingTechnique);
            DBBase.PrepareParameter("@firstname", (c.FirstName == null ? "" : c.FirstName));
            DBBase.PrepareParameter("@lastname", (c.LastName == null ? "" : c.LastName));
            // A missing birth date is stored as 0. Otherwise the timestamp from GetTimeStamp is
            // stored.
            DBBase.PrepareParameter("@birthday", (c.BirthDate == null ? 0 : c.BirthDate.GetTimeStamp()));
            DBBase.PrepareParameter("@countryid", c.NativeCountry);
            DBBase.PrepareParameter("@iconid", c.iconID);
            DBBase.PrepareParameter("@favouriteCountryId", c.favouriteCountryID);
            DBBase.PrepareParameter("@favouriteClubId", c.favouriteClubID);
            DBBase.PrepareParameter("@accountBalance", c.AccountBalance);
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.dbcmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Inserts the same columns and values as InsertCoach, but into coachUser and with the coach's
    /// ID unchanged. It deletes nothing first.
    /// </summary>
    private void InsertUserCoach(Coach c)
    {
        MainLines();
        IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd;
        using (dbcmd)
        {
            string query = "INSERT INTO coachUser(ID, ClubID, IsPlayer,UserID, PlayStyle, FirstName, LastName, BirthDay, CountryID, IconID, FavouriteCountryID, FavouriteClubID, AccountBalance) " +
                            "VALUES(@id,@clid,@isplayer,@userid,@playstyle,@firstname,@lastname,@birthday,@countryid,@iconid, @favouriteCountryId, @favouriteClubId, @accountBalance)";

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareParameter("@id", c.ID);
            DBBase.PrepareParameter("@clid", c.ClubID);
            DBBase.PrepareParameter("@isplayer", Convert.ToInt32(c.IsPlayer));
            DBBase.PrepareParameter("@userid", c.UserID);
            DBBase.PrepareParameter("@playstyle", (int)c.PlayingTechnique);
            DBBase.PrepareParameter("@firstname", (c.FirstName == null ? "" : c.FirstName));
            DBBase.PrepareParameter("@lastname", (c.LastName == null ? "" : c.LastName));
            DBBase.PrepareParameter("@birthday", (c.BirthDate == null ? 0 : c.BirthDate.GetTimeStamp()));
            DBBase.PrepareParameter("@countryid", c.NativeCountry);
            DBBase.PrepareParameter("@iconid", c.iconID);
            DBBase.PrepareParameter("@favouriteCountryId", c.favouriteCountryID);
            DBBase.PrepareParameter("@favouriteClubId", c.favouriteClubID);
            DBBase.PrepareParameter("@accountBalance", c.AccountBalance);
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.dbcmd.ExecuteNonQuery();
        }

    }

    /// <summary>
    /// Inserts one coachContracts row. QuestID, StartDate and ClubID are always written as 0 here,
    /// and the other columns come from the contract.
    /// </summary>
    private void InsertUserCoachContract(CoachContract c)
    {
        MainLines();
        IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd;
        using (dbcmd)
        {
            string query = "INSERT INTO coachContracts(ID, Salary, PointBonus, CupRoundBonus, TitlePromotionBonus, QuestID, SeasonGoalBonus, Duration, OptionForClub, StartDate, ClubID, ContractExtensionFailedDuration) " +
                            "VALUES(@id, @salary, @pointbonus, @cuproundbonus, @titlepromotionbonus, @seasongoal, @seasongoalbonus, @duration, @optionforclub, @startdate, @contractclub, @contractdxtensionfailedduration)";

            DBBase.dbcmd.CommandText = query;
            DBBase.dbcmd.Prepare();
            DBBase.PrepareParameter("@id", c.ID);
            DBBase.PrepareParameter("@salary", c.Salary);
            DBBase.PrepareParameter("@pointbonus", c.PointBonus);
            DBBase.PrepareParameter("@cuproundbonus", c.CupRoundBonus);
            DBBase.PrepareParameter("@titlepromotionbonus", c.TitlePromotionBonus);
            // The @seasongoal parameter feeds the QuestID column.
            DBBase.PrepareParameter("@seasongoal", 0);
            DBBase.PrepareParameter("@seasongoalbonus", c.SeasonGoalBonus);
            DBBase.PrepareParameter("@duration", c.Duration);
            DBBase.PrepareParameter("@optionforclub", c.OptionForClub);
            DBBase.PrepareParameter("@startdate", 0);
            DBBase.PrepareParameter("@contractclub", 0);
            DBBase.PrepareParameter("@contractdxtensionfailedduration", c.ContractExtensionFailedDuration);
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.dbcmd.ExecuteNonQuery();
        }

    }

    /// <summary>
    /// return the out dated/ used ID
    /// </summary>
    /// <param name="clubID"></param>
    private int DeleteCoach(int clubID)
    {
        int coachID = -10;
        IDbCommand cmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = cmd;
        using (cmd)
        {
            string query = "SELECT * FROM coaches WHERE ClubID=@ClubID;";
            // The parameter is queued before the command text is set, while the delete below
            // queues it after Prepare.
            DBBase.PrepareParameter("@ClubID", clubID);
            DBBase.dbcmd.CommandText = query;

            DBBase.dbcmd.Prepare();
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.reader = DBBase.dbcmd.ExecuteReader();

            using (DBBase.reader)
            {
                // If several rows match, each overwrites coachID, so the last one returned wins.
                while (DBBase.reader.Read())
                {
                    coachID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("ID"));
                }
            }
        }
        IDbCommand cmd2 = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = cmd2;
        using (cmd2)
        {
            string query = "DELETE FROM coaches WHERE ClubID=@ClubID;";
            DBBase.dbcmd.CommandText = query;

            DBBase.dbcmd.Prepare();
            DBBase.PrepareParameter("@ClubID", clubID);
            DBBase.AddPreparedParametersToDbcmd();
            DBBase.dbcmd.ExecuteNonQuery();
        }
        return coachID;
    }

    /// <summary>
    /// Reads every savegamesnippet row into a SaveGameSnippet and appends it to the caller's holder
    /// unless the list already contains an equal one. Whether that counts as equal depends on how
    /// SaveGameSnippet defines equality.
    /// </summary>
    public void GetSaveGameSnippetData(NewGameData internalData)
    {
        SaveGameSnippet gameSnippet = new SaveGameSnippet();
        using (IDbCommand dbcmd_read = DBBase.dbconn.CreateCommand())
        {
            DBBase.dbcmd = dbcmd_read;
            string query = "SELECT * FROM savegamesnippet";
            DBBase.dbcmd.CommandText = query;
            using (DBBase.reader = DBBase.dbcmd.ExecuteReader())
            {
                // Ordinals are looked up once, before any row is read, so every listed column must
                // exist even when the table is empty.
                var ord_SavedSlotID = DBBase.reader.GetOrdinal("SavedSlotID");
                var ord_UserID = DBBase.reader.GetOrdinal("UserID");
                var ord_PlayDurationSeconds = DBBase.reader.GetOrdinal("PlayDurationSeconds");
                var ord_CurrentDateInGame = DBBase.reader.GetOrdinal("CurrentDateInGame");
                var ord_SaveGameDateRL = DBBase.reader.GetOrdinal("SaveGameDateRL");
                var ord_NationID = DBBase.reader.GetOrdinal("NationID");
                var ord_CoachFirstName = DBBase.reader.GetOrdinal("CoachFirstName");
                var ord_CoachLastName = DBBase.reader.GetOrdinal("CoachLastName");
                var ord_CoachIconID = DBBase.reader.GetOrdinal("CoachIconID");
                var ord_CoachLevel = DBBase.reader.GetOrdinal("CoachLevel");
                var ord_ClubID = DBBase.reader.GetOrdinal("ClubID");
                var ord_ClubName = DBBase.reader.GetOrdinal("ClubName");
                var ord_CurrentLeagueName = DBBase.reader.GetOrdinal("CurrentLeagueName");
                var ord_LeaguePosition = DBBase.reader.GetOrdinal("LeaguePosition");
                var ord_DifficultyID = DBBase.reader.GetOrdinal("DifficultyID");
                var ord_GameModeID = DBBase.reader.GetOrdinal("GameModeID");
                var ord_GameSavedCount = DBBase.reader.GetOrdinal("GameSavedCount");
                var ord_MajorVersion = DBBase.reader.GetOrdinal("MajorVersion");
                var ord_MinorVersion = DBBase.reader.GetOrdinal("MinorVersion");
                var ord_RevisionNumber = DBBase.reader.GetOrdinal("RevisionNumber");
                var ord_BuildNumber = DBBase.reader.GetOrdinal("BuildNumber");
                var ord_PathToSaveGame = DBBase.reader.GetOrdinal("PathToSaveGame");
                var ord_Description = DBBase.reader.GetOrdinal("Description");
            
                while (DBBase.reader.Read())
                {
                    gameSnippet = new SaveGameSnippet();
                    int SavedSlotID = DBBase.reader.GetInt32(ord_SavedSlotID);
                    // NULL in a nullable column becomes 0 or an empty string. The columns read
                    // without an IsDBNull check throw on NULL.
                    int UserID = DBBase.reader.IsDBNull(ord_UserID) ? 0 : DBBase.reader.GetInt32(ord_UserID);
                    float PlayDurationSeconds = DBBase.reader.GetFloat(ord_PlayDurationSeconds);
                    long CurrentDateInGameTimestamp = DBBase.reader.GetInt64(ord_CurrentDateInGame); // InGame
                    long SaveGameDateRLTimestamp = DBBase.reader.GetInt64(ord_SaveGameDateRL);
                    int NationID = DBBase.reader.GetInt32(ord_NationID);
                    string CoachFirstName = DBBase.reader.IsDBNull(ord_CoachFirstName) ? "" : DBBase.reader.GetString(ord_CoachFirstName);
                    string CoachLastName = DBBase.reader.IsDBNull(ord_CoachLastName) ? "" : DBBase.reader.GetString(ord_CoachLastName);
                    int CoachIconID = DBBase.reader.GetInt32(ord_CoachIconID);
                    int CoachLevel = DBBase.reader.GetInt32(ord_CoachLevel);
                    int ClubID = DBBase.reader.GetInt32(ord_ClubID);
                    string ClubName = DBBase.reader.IsDBNull(ord_ClubName) ? "" : DBBase.reader.GetString(ord_ClubName);
                    string CurrentLeagueName = DBBase.reader.IsDBNull(ord_CurrentLeagueName) ? "" : DBBase.reader.GetString(ord_CurrentLeagueName);
                    int LeaguePosition = DBBase.reader.GetInt32(ord_LeaguePosition);
                    int DifficultyID = DBBase.reader.GetInt32(ord_DifficultyID);
                    int GameMode = DBBase.reader.IsDBNull(ord_GameModeID) ? 0 : DBBase.reader.GetInt32(ord_GameModeID);
                    int GameSavedCount = DBBase.reader.IsDBNull(ord_GameSavedCount) ? 0 : DBBase.reader.GetInt32(ord_GameSavedCount);
                    int MajorVersion = DBBase.reader.IsDBNull(ord_MajorVersion) ? 0 : DBBase.reader.GetInt32(ord_MajorVersion);
                    int MinorVersion = DBBase.reader.IsDBNull(ord_MinorVersion) ? 0 : DBBase.reader.GetInt32(ord_MinorVersion);
                    int RevisionNumber = DBBase.reader.IsDBNull(ord_RevisionNumber) ? 0 : DBBase.reader.GetInt32(ord_RevisionNumber);
                    int BuildNumber = DBBase.reader.IsDBNull(ord_BuildNumber) ? 0 : DBBase.reader.GetInt32(ord_BuildNumber);
                    string PathToSaveGame = DBBase.reader.IsDBNull(ord_PathToSaveGame) ? "" : DBBase.reader.GetString(ord_PathToSaveGame);
                    string Description = DBBase.reader.IsDBNull(ord_Description) ? "" : DBBase.reader.GetString(ord_Description);

                    gameSnippet.SavedSlotID = SavedSlotID;
                    gameSnippet.UserID = UserID;
                    gameSnippet.PlayDurationSeconds = PlayDurationSeconds;
                    // The stored integer is used directly as DateTime ticks.
                    gameSnippet.CurrentDateInGame = new DateTime(CurrentDateInGameTimestamp);
                    gameSnippet.SaveGameDateRealLife = new DateData(SaveGameDateRLTimestamp);
                    gameSnippet.NationID = NationID;
                    gameSnippet.CoachFirstName = CoachFirstName;
                    gameSnippet.CoachLastName = CoachLastName;
                    gameSnippet.CoachIconID = CoachIconID;
                    gameSnippet.CoachLevel = CoachLevel;
                    gameSnippet.ClubID = ClubID;
                    gameSnippet.ClubName = ClubName;
                    gameSnippet.CurrentLeagueName = CurrentLeagueName;
                    gameSnippet.LeaguePosition = LeaguePosition;
                    gameSnippet.DifficultyID = DifficultyID;
                    gameSnippet.GameMode = (User.GameMode)GameMode;
                    gameSnippet.GameSavedCount = GameSavedCount;
                    gameSnippet.MajorVersion = MajorVersion;
                    gameSnippet.MinorVersion = MinorVersion;
                    gameSnippet.RevisionNumber = RevisionNumber;
                    gameSnippet.BuildNumber = BuildNumber;
                    gameSnippet.PathToSaveGame = PathToSaveGame;
                    gameSnippet.Description = Description;

                    // Contains uses SaveGameSnippet's equality. Reference equality never matches
                    // these new objects, so every row would be added again on a repeated call.
                    if (!internalData.SaveGameSnippetHolder.SaveGameSnippets.Contains(gameSnippet))
                    {
                        internalData.SaveGameSnippetHolder.SaveGameSnippets.Add(gameSnippet);
                    }

                }
            }
        }
    }

}
