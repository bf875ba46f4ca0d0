/*
 * Builds and runs the SQLite schema scripts for the game databases. Callers queue work with
 * FillQuery, which appends one deferred Action per requested option to the public Queries list,
 * and then drive ExecuteQuery, which passes that whole list and a DBType to DBBase.ExecuteQuery.
 * Each queued action, except an Alter given an empty query, first enables foreign-key enforcement
 * through MainLines and then sends statements through Command, which uses the dbconn and dbcmd
 * members imported from DBBase. There are two table sets: a full schema handled by CreateTables
 * and DeleteTables, and a narrower per-save set handled by CreateTablesSaveGame and
 * DeleteTablesSaveGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using static DBBase;

#region Enums

#endregion

/// <summary>
/// Holds no connection of its own. Every queued action calls dbconn.CreateCommand, so the DBBase
/// connection must exist and be open at the moment DBBase.ExecuteQuery invokes the action.
/// </summary>
public class DBQueriesSetupTables
{
    /// <summary>
    /// Kicker skill names copied from the design config, in the same order as the config's skill
    /// list, and filled once by the constructor.
    /// </summary>
    List<string> _kickerSkillNames;
    /// <summary>
    /// Club skill IDs from the training config, turned into strings and kept in config order.
    /// </summary>
    List<string> _clubSkillIDs;
    /// <summary>
    /// Deferred schema actions, held in the order FillQuery appended them. Nothing in this class
    /// removes entries, so a later ExecuteQuery also sends every earlier action unless the caller
    /// clears the list.
    /// </summary>
    public List<Action> Queries = new List<Action>();

    /// <summary>
    /// Reads GameDesignData at construction and calls Count on both config lists, so those lists
    /// must be non-null when an instance is created or the constructor throws before any query is
    /// queued.
    /// </summary>
    public DBQueriesSetupTables()
    {
        // setup config vars that are used in setup table
        _kickerSkillNames = new List<string>();
        // Config order is kept, so index i of _kickerSkillNames corresponds to SkillList[i].
        var kicker = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
        for (var i = 0; i < kicker.Count; i++)
        {
            _kickerSkillNames.Add(kicker[i].name);
        }

        _clubSkillIDs = new List<string>();
        var club = GameDesignData.Training.ClubSkills.ClubSkills;
        for (var i = 0; i < club.Count; i++)
        {
            // Concatenating with a string calls ToString on the ID, so an ID of 7 is stored as
            // "7".
            _clubSkillIDs.Add(club[i].ID + "");
        }
    }

    #region Setup query string and execution

    /// <summary>
    /// Runs at the start of the schema actions because SQLite leaves foreign-key enforcement off by
    /// default and the setting applies per connection. Without it, none of the REFERENCES clauses
    /// below would be checked on insert, update, delete or drop.
    /// </summary>
    private void MainLines()
    {
        Command(@"PRAGMA foreign_keys = ON");
    }

    /// <summary>
    /// Selects the schema action that FillQuery queues. The two SaveOnly values touch only the
    /// per-save table set and leave the permanent tables alone.
    /// </summary>
    public enum Option
    {
        Delete,
        Create,
        Alter,
        DeleteForSaveOnly,
        CreateForSaveOnly
    }

    /// <summary>
    /// Only records work: the chosen method is wrapped as an Action and appended, and no SQL runs
    /// until ExecuteQuery. Calling it twice with the same option queues that action twice.
    /// </summary>
    public void FillQuery(Option option, string alterTableQuery = "")
    {
        switch (option)
        {
            case Option.Delete:
                Queries.Add(DeleteTables);
                break;
            case Option.Create:
                Queries.Add(CreateTables);
                break;
            case Option.Alter:
                // A lambda is needed because AlterTable takes an argument and Action takes none.
                // It captures alterTableQuery, so the text passed to this call is the text that
                // runs later, and the parameter is ignored for every other option.
                Queries.Add(() =>
                {
                    AlterTable(alterTableQuery);
                });
                break;
            case Option.DeleteForSaveOnly:
                Queries.Add(DeleteTablesSaveGame);
                break;
            case Option.CreateForSaveOnly:
                Queries.Add(CreateTablesSaveGame);
                break;
            // Reached only for a value outside the declared members, such as an integer cast to
            // Option. The exception is thrown at queue time, before anything reaches the database.
            default:
                throw new Exception($"DB Option not found {option.ToString()}");
        }
    }

    /// <summary>
    /// This is an iterator, so its body, and with it all queued SQL, runs only when the enumerator
    /// is driven, normally by starting it as a Unity coroutine. The dbselector value is passed
    /// through unchanged, together with the full Queries list.
    /// </summary>
    public IEnumerator ExecuteQuery(DBType dbselector)
    {
        yield return DBBase.ExecuteQuery(Queries, dbselector);
    }

    #endregion

    #region Queries

    /// <summary>
    /// Assigns the shared dbcmd member, runs the statement without reading any result, and disposes
    /// the command when the using block ends. An SQL error, such as creating a table that already
    /// exists without IF NOT EXISTS, throws out of Command and skips the rest of the current
    /// action's statements.
    /// </summary>
    private void Command(string query)
    {
        using (dbcmd = dbconn.CreateCommand())
        {
            dbcmd.CommandText = query;
            dbcmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// A query equal to the empty string is logged and skipped before enforcement is switched on.
    /// Any other text, including whitespace only, goes to Command unchanged, and the caller is
    /// responsible for making it valid SQL.
    /// </summary>
    private void AlterTable(string query)
    {
        if (query == "")
        {
            UnityEngine.Debug.LogWarning("DBQueriesSetupTables: AlterTable triggered without a Query string.");
            return;
        }

        MainLines();
        Command(query);
    }

    /// <summary>
    /// Creates the full schema. Referenced tables come first, although SQLite also accepts a
    /// REFERENCES clause that names a table not yet created, because the check happens on writes
    /// and not at creation.
    /// </summary>
    private void CreateTables()
    {
        MainLines();

        #region permanent

        //fixed -> Change requires update of save game values (foreing key restrictions)
        Command(@"CREATE TABLE IF NOT EXISTS countries(
          ID INTEGER UNIQUE,
            ContinentID INTEGER,
            Name TEXT UNIQUE,
            LeagueCount INTEGER,
            minPlayerStrength INTEGER,
            maxPlayerStrength INTEGER,
            isPlayable INTEGER,
            ScoutAreaID INTEGER,
            PRIMARY KEY(ID) 
            )");

        // Lguid is a BLOB primary key, and clubs.CurrentLeagueID refers to it, so a club can point
        // only at a league row that already exists.
        Command(@"CREATE TABLE IF NOT EXISTS leagues(
            Lguid BLOB UNIQUE, 
            countryID INTEGER, 
            Name TEXT, 
            Type INTEGER, 
            Matchday INTEGER, 
            ScheduleLimit INTEGER,
            PRIMARY KEY(Lguid),
         FOREIGN KEY(countryID)
           REFERENCES countries(ID)
            )");

        // With enforcement on, a club's NationID must match a countries.ID and its CurrentLeagueID
        // a leagues.Lguid. A NULL in either column passes, because SQLite skips the foreign-key
        // check for NULL child values.
        Command(@"CREATE TABLE IF NOT EXISTS clubs(
            ID INTEGER UNIQUE, 
            Name TEXT, 
            NationID INTEGER, 
            KickerCount INTEGER, 
            Balance NUMERIC, 
            CurrentLeagueID BLOB, 
            Placement INTEGER, 
            Region TEXT,
            PRIMARY KEY(ID),
       FOREIGN KEY(NationID)
           REFERENCES countries(ID),
       FOREIGN KEY(CurrentLeagueID)
           REFERENCES leagues(Lguid)
            )");

        //fixed -> Change requires update of save game values (foreing key restrictions)
        Command(@"CREATE TABLE IF NOT EXISTS users(
            UserID BLOB UNIQUE, 
            ClubID INTEGER, 
            DifficultyID INTEGER, 
            GameSavedCount INTEGER, 
            GameModeID INTEGER, 
            StrengthSystem STRING,
            PRIMARY KEY(UserID),
        FOREIGN KEY(ClubID)
            REFERENCES clubs(ID)
            )");

        // Keyed by UserID but with no REFERENCES clause, so the database does not tie these rows
        // to users, and deleting a user leaves its settings row in place.
        Command(@"CREATE TABLE IF NOT EXISTS usersettings(
            UserID BLOB UNIQUE,
            WeekroutineSpeed INTEGER,
            CoTrainerKeepFormation INTEGER,
            SquadWinPremiumIndex INTEGER,
            PaySquadWinPremium INTEGER,
            AutomaticCommitmentReduction INTEGER,
            SelectedPlayStyle INTEGER,
            SelectedCommitment INTEGER,
            SelectedPlayingTechnique INTEGER,
            SelectedRoughness INTEGER,
            SelectedHoldingPosition INTEGER,
            SelectedFormationYouth INTEGER,
            SelectedYouthTrainingFocus INTEGER,
            PRIMARY KEY(UserID)
           )");


        // ClubID is both the primary key and the foreign key, so a club has at most one stadium
        // and that club must exist.
        Command(@"CREATE TABLE IF NOT EXISTS stadiums(
            ClubID INTEGER UNIQUE, 
            Name Text, 
            Size INTEGER,
            PRIMARY KEY(ClubID),
        FOREIGN KEY(ClubID) 
            REFERENCES clubs(ID))");

        // SQLite column names are case-insensitive, so FOREIGN KEY(countryID) binds to the
        // CountryID column declared above.
        Command(@"CREATE TABLE IF NOT EXISTS coaches(
           ID BLOB UNIQUE,
           ClubID INTEGER,
           IsPlayer INTEGER,
           UserID INTEGER,
           PlayStyle INTEGER,
           FirstName TEXT,
           LastName TEXT,
           BirthDay NUMERIC,
           CountryID INTEGER,
           IconID INTEGER,
           Level INTEGER,
         PRIMARY KEY(ID),
         FOREIGN KEY(countryID)
          REFERENCES countries(ID),
         FOREIGN KEY(ClubID)
            REFERENCES clubs(ID)
         )");

        // This statement has no IF NOT EXISTS, so it throws when kickers already exists, and that
        // exception ends CreateTables before any of the tables below are created. FOREIGN
        // KEY(currentClubID) matches CurrentClubID because column names are case-insensitive.
        Command(@"CREATE TABLE kickers (
            ID INTEGER UNIQUE, 
            Forename TEXT, 
            Lastname TEXT, 
            Pseudonym TEXT, 
            FaceID INTEGER, 
            Birthdate INTEGER,
            Age INTEGER, 
            Position INTEGER, 
            Strength INTEGER,
            Talent INTEGER, 
            CurrentClubID INTEGER,
            NativeCountryIDQuasaLia INTEGER, 
            Transfer INTEGER, 
            Training INTEGER, 
            Morale INTEGER, 
            Stamina INTEGER,
            Freshness INTEGER, 
            SquadNumber INTEGER,
            PRIMARY KEY (ID), 
            FOREIGN KEY (currentClubID) REFERENCES clubs (ID), 
            FOREIGN KEY (NativeCountryIDQuasaLia) REFERENCES countries (ID)
            )");

        // The key is the pair (HomeJersey, UserID), so a user can hold one row for each HomeJersey
        // value, for example one with 1 and one with 0. A second row with the same pair is
        // rejected.
        Command(@"CREATE TABLE IF NOT EXISTS userjerseys(
             UserID BLOB,
             HomeJersey INTEGER,
             jPatternID INTEGER,
             tPatternID INTEGER,
             sPatternID INTEGER,
             jColor INTEGER,
             tColor INTEGER, 
             sColor INTEGER, 
             jPatternColor INTEGER, 
             tPatternColor INTEGER, 
             sPatternColor INTEGER,
          FOREIGN KEY(UserID) 
            REFERENCES users(UserID),
         PRIMARY KEY(HomeJersey, UserID) 
            )");

        // One away kit per club, keyed by ClubID. It uses the same column layout as jerseysHome,
        // which stores the home kits separately.
        Command(@"CREATE TABLE IF NOT EXISTS jerseysAway(
             ClubID INTEGER UNIQUE, 
             jPatternID INTEGER,
             tPatternID INTEGER, 
             sPatternID INTEGER,
             jColor INTEGER, 
             tColor INTEGER, 
             sColor INTEGER, 
             jPatternColor INTEGER, 
             tPatternColor INTEGER, 
             sPatternColor INTEGER,
           FOREIGN KEY(ClubID) 
             REFERENCES clubs(ID),
         PRIMARY KEY(ClubID) 
           )");

        // ClubID as primary key allows only one home-kit row per club, and the club must exist
        // when enforcement is on.
        Command(@"CREATE TABLE IF NOT EXISTS jerseysHome(
             ClubID INTEGER UNIQUE, 
             jPatternID INTEGER, 
             tPatternID INTEGER, 
             sPatternID INTEGER,
             jColor INTEGER, 
             tColor INTEGER, 
             sColor INTEGER, 
             jPatternColor INTEGER, 
             tPatternColor INTEGER, 
             sPatternColor INTEGER,
           FOREIGN KEY(ClubID) 
             REFERENCES clubs(ID),
         PRIMARY KEY(ClubID)
           )");

        // SavedSlotID is the key, and UserID is also UNIQUE, so one UserID cannot fill two slots.
        // The coach, club and league fields are plain columns without REFERENCES clauses.
        Command(@"CREATE TABLE IF NOT EXISTS savegamesnippet(
             SavedSlotID INTEGER UNIQUE, 
             UserID INTEGER UNIQUE, 
             PlayDurationSeconds NUMERIC, 
             CurrentDateInGame NUMERIC, 
             SaveGameDateRL NUMERIC, 
             NationID INTEGER, 
             CoachFirstName TEXT, 
             CoachLastName TEXT, 
             CoachIconID INTEGER, 
             CoachLevel INTEGER,
             ClubID INTEGER, 
             ClubName TEXT, 
             CurrentLeagueName TEXT, 
             LeaguePosition INTEGER,
             DifficultyID INTEGER, 
             GameModeID INTEGER, 
             GameSavedCount INTEGER,
             GameVersion TEXT, 
             PathToSaveGame TEXT,
             Description STRING,
         PRIMARY KEY(SavedSlotID)
             )");


        // No key or constraint is declared, so the table accepts any number of rows and nothing in
        // the schema limits it to one.
        Command(@"CREATE TABLE IF NOT EXISTS counts(
             Seasons INTEGER, 
             Turns INTEGER, 
             SeasonalTurns INTEGER, 
             BankStatementCounter INTEGER, 
             activePlayerID INTEGER
            )");


        // AUTOINCREMENT gives IDs that only grow and are never reused after a deletion, and SQLite
        // keeps the counter in its sqlite_sequence table. SeasonID is separately UNIQUE. Like
        // kickers, this statement has no IF NOT EXISTS and throws if the table is present.
        Command(@"CREATE TABLE seasons (
             ID INTEGER, 
             SeasonID INTEGER UNIQUE, 
             Startyear INTEGER, 
             SeasonName TEXT, 
             PRIMARY KEY(ID AUTOINCREMENT))");

        // No key or UNIQUE constraint, so the same ID can appear in several rows.
        Command(@"CREATE TABLE IF NOT EXISTS staff
             (FirstName       TEXT,
             LastName        TEXT,
             Face            INTEGER,
             Occupation      INTEGER,
             CountryID INTEGER,
             Age             INTEGER,
             Talent          INTEGER,
             Salary          INTEGER,
             Bonus           INTEGER,
             ContractStart   INTEGER,
             ContractEnd     INTEGER,
             Skills          INTEGER,
          ID              INTEGER)");

        // Same columns as staff, held as a separate table with no link between the two.
        Command(@"CREATE TABLE IF NOT EXISTS staffCandidates
             (FirstName       TEXT,
             LastName        TEXT,
             Face            INTEGER,
             Occupation      INTEGER,
             CountryID       INTEGER,
             Age             INTEGER,
             Talent          INTEGER,
             Salary          INTEGER,
             Bonus           INTEGER,
             ContractStart   INTEGER,
             ContractEnd     INTEGER,
             Skills          INTEGER,
             ID              INTEGER)");


        // The statement is built in two pieces. This first piece ends with the last skill column
        // followed by a comma, so appending the key clause yields a valid list, for example
        // "KickerSkill024_Field_TurnUp REAL, PRIMARY KEY(KickerID)". It has 25 skill columns,
        // numbered 000 to 024, all stored as REAL.
        var SqlString = @"CREATE TABLE IF NOT EXISTS kickertrainingprogress(KickerID INTEGER, 
                PositionType INTEGER, 
                SkillToTrainID INTEGER, 
                TrainingIntensity INTEGER, 
                KickerStatus INTEGER,KickerSkill000_Goalkeeper_GoodReflexes REAL, 
                KickerSkill001_Goalkeeper_PenaltyBoxDomination REAL, 
                KickerSkill002_Goalkeeper_RunOut  REAL, 
                KickerSkill003_Goalkeeper_BallControl REAL, 
                KickerSkill004_Goalkeeper_PenaltyKiller REAL, 
                KickerSkill005_Goalkeeper_FlyingBalls REAL, 
                KickerSkill006_Goalkeeper_Swiftness REAL, 
                KickerSkill007_Goalkeeper_Dribbling REAL, 
                KickerSkill008_Goalkeeper_QuickPass REAL, 
                KickerSkill009_Field_RunEndurance REAL, 
                KickerSkill010_Field_Trickster REAL, 
                KickerSkill011_Field_StrongShot REAL, 
                KickerSkill012_Field_GoalSense REAL, 
                KickerSkill013_Field_Header REAL, 
                KickerSkill014_Field_Swiftness REAL, 
                KickerSkill015_Field_Pressing REAL, 
                KickerSkill016_Field_Duel REAL, 
                KickerSkill017_Field_Dribbling REAL, 
                KickerSkill018_Field_Overseer REAL, 
                KickerSkill019_Field_Flank REAL, 
                KickerSkill020_Field_DistanceShots REAL, 
                KickerSkill021_Field_PenaltyTaker REAL, 
                KickerSkill022_Field_BallDefender REAL, 
                KickerSkill023_Field_CounterPressing REAL, 
                KickerSkill024_Field_TurnUp REAL, ";

        // One progress row per kicker, and its KickerID must exist in kickers once enforcement is
        // on.
        SqlString += @"PRIMARY KEY(KickerID),
                FOREIGN KEY(KickerID)
                REFERENCES kickers(ID))";

        Command(SqlString);


        // Uses the same two-piece build as the kicker table. The trailing comma after
        // IndividualStyle is what lets the appended key clause attach.
        SqlString = @"CREATE TABLE IF NOT EXISTS clubtrainingprogress(
                ClubID INTEGER,
                InjuryProneness REAL,
                Shots REAL,
                Running REAL,
                Header REAL,
                Pass REAL,
                Flanking REAL,
                BallTechnique REAL,
                ChanceCreation REAL,
                ConversionRatio REAL,
                Dribbling REAL,
                Pressing REAL,
                PressingAgainst REAL,
                FallBack REAL,
                DefensiveFormation REAL,
                DefenseOfOffense REAL,
                SavePlaymakingInDefense REAL,
                WingPlay REAL,
                DirectAttacks REAL,
                Standards REAL,
                IndividualPlays REAL,
                LongBallsStyle REAL,
                CounterPressingStyle REAL,
                TikiTakaStyle REAL,
                CounterStyle REAL,
                WingPlayStyle REAL,
                BallPossessionStyle REAL,
                BlockStyle REAL,
                IndividualStyle REAL,";

        SqlString += @"PRIMARY KEY(ClubID),
                FOREIGN KEY(ClubID)
                REFERENCES clubs(ID))";

        Command(SqlString);


        // One row per kicker, with a PlayedAtCount column and a ResetAtCount column for each of
        // the 13 position codes from LB to RW.
        Command(@"CREATE TABLE IF NOT EXISTS sidepositiontracking(
                KickerID INTEGER, 
                LearnedSidePosition1 INTEGER, 
                LearnedSidePosition2 INTEGER, 
                PlayedAtCount_LB INTEGER, 
                PlayedAtCount_CB INTEGER, 
                PlayedAtCount_RB INTEGER, 
                PlayedAtCount_CDM INTEGER, 
                PlayedAtCount_LM INTEGER, 
                PlayedAtCount_CM INTEGER, 
                PlayedAtCount_RM INTEGER, 
                PlayedAtCount_LAM INTEGER, 
                PlayedAtCount_CAM INTEGER, 
                PlayedAtCount_RAM INTEGER, 
                PlayedAtCount_LW INTEGER, 
                PlayedAtCount_CF INTEGER, 
                PlayedAtCount_RW INTEGER, 
                ResetAtCount_LB INTEGER, 
                ResetAtCount_CB INTEGER, 
                ResetAtCount_RB INTEGER, 
                ResetAtCount_CDM INTEGER, 
                ResetAtCount_LM INTEGER, 
                ResetAtCount_CM INTEGER, 
                ResetAtCount_RM INTEGER, 
                ResetAtCount_LAM INTEGER, 
                ResetAtCount_CAM INTEGER, 
                ResetAtCount_RAM INTEGER, 
                ResetAtCount_LW INTEGER, 
                ResetAtCount_CF INTEGER, 
                ResetAtCount_RW INTEGER,
          PRIMARY KEY(KickerID),
          FOREIGN KEY(KickerID)
             REFERENCES kickers(ID))");

        // UserID is both the key and a reference, so each user has at most one training-settings
        // row, and with enforcement on it must name an existing users row.
        Command(@"CREATE TABLE IF NOT EXISTS trainingsettings(
                UserID BLOB,
                WeekTrainingDays INTEGER,
                WeekTrainingUnits INTEGER,
                WeekConditionUnits INTEGER,
                WeekTechniqueUnits INTEGER,
                WeekGameFormUnits INTEGER,
                WeekPlayStyleUnits INTEGER,
                WeekRegenerationUnits INTEGER,
                WeekSelectedPersonalTrainingRule INTEGER,
                WeekAutoCreationEnabled INTEGER,
                IntensityButtonState_OverSeventy INTEGER,
                IntensityButtonState_ThirtyToSeventy INTEGER,
                IntensityButtonState_UnderThirty INTEGER,
                IntensityButtonState_NoPlaytime INTEGER,
                LastUsedTrainingPlanName TEXT,
                LastUsedWeekSetName TEXT,
                FOREIGN KEY(UserID) REFERENCES users(UserID),
                PRIMARY KEY(UserID))");

        // No key is declared, so several rows can share a UserID and the schema does not reject
        // exact duplicates.
        Command(@"CREATE TABLE IF NOT EXISTS playstyles(
                UserID BLOB,
                PlayStyleType INTEGER,
                OffensiveTurnUpTactic INTEGER,
                OffensiveOpponentHalfTactic INTEGER,
                OffensiveOwnHalfTactic INTEGER,
                DefensiveTurnUpTactic INTEGER,
                DefensivePressingTactic INTEGER,
                Formation INTEGER,
                AttackSideLeft INTEGER,
                AttackSideRight INTEGER,
                AttackSideMiddle INTEGER
            )");

        // Omitted columns take their defaults: an insert that leaves out MinDuration, MaxDuration,
        // ChanceOfInvalidity, DurationType and IsArchived stores 2, 3, 0.0, 0 and 0. The UNIQUE
        // triple rejects a second injury of the same Type for the same kicker at the same start
        // timestamp, but accepts a different start time.
        Command(@"CREATE TABLE kickerInjuries(
            ID INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,
            KickerID INTEGER NOT NULL,
            Type INTEGER NOT NULL,
            Cause INTEGER NOT NULL,
            Severity INTEGER NOT NULL,
            MinDuration INTEGER NOT NULL DEFAULT(2),
            MaxDuration INTEGER NOT NULL DEFAULT(3),
            ChanceOfInvalidity DECIMAL NOT NULL DEFAULT (0.0),
            DurationType INTEGER NOT NULL DEFAULT (0),
            RemainingDurationInDays INTEGER NOT NULL,
            RemainingDurationInDaysIncludingBuildUp INTEGER NOT NULL,
            StartDateTimestamp INTEGER NOT NULL,
            EndDateTimestamp INTEGER NOT NULL,
            IsArchived BOOLEAN NOT NULL DEFAULT(0),
            UNIQUE (
                KickerID,
                Type,
                StartDateTimestamp
                ));");

        // SQLite treats NULLs as distinct in a UNIQUE constraint, so two notifications with the
        // same KickerID and Date and a NULL InjuryType do not conflict.
        Command(@"CREATE TABLE injuriesNotifications(ID INTEGER PRIMARY KEY AUTOINCREMENT, KickerID INTEGER NOT NULL, Date INTEGER NOT NULL, InjuryType INTEGER, InjuryCause INTEGER, UNIQUE ( KickerID, Date, InjuryType));");

        Command(@"CREATE TABLE kickerContracts (
                    ID                              INTEGER PRIMARY KEY AUTOINCREMENT
                                                            UNIQUE
                                                            NOT NULL,
                    KickerID                        INTEGER NOT NULL,
                    ClubID                          INTEGER NOT NULL,
                    Duration                        INTEGER NOT NULL,
                    Salary                          NUMERIC NOT NULL,
                    MasteryBonus                    NUMERIC NOT NULL,
                    ParticipationBonus              NUMERIC NOT NULL,
                    GoalBonus                       NUMERIC NOT NULL,
                    InternationalBonus              NUMERIC NOT NULL,
                    NonRelegationBonus              NUMERIC NOT NULL,
                    PointBonus                      NUMERIC NOT NULL,
                    StartDate                       INTEGER NOT NULL,
                    Option                          INTEGER NOT NULL,
                    IsExpired                       BOOLEAN NOT NULL,
                    IsFutureContract                BOOLEAN NOT NULL,
                    BuyOptionPrice                  NUMERIC NOT NULL,
                    SigningBonus                    NUMERIC NOT NULL,
                    ExitClause                      NUMERIC NOT NULL,
                    ReleaseOnRelegationActive       NUMERIC NOT NULL,
                    ReleaseOnRelegation             NUMERIC NOT NULL,
                    SalaryReductionNonRelegation    INTEGER NOT NULL,
                    ClubOptionOneYear               BOOLEAN NOT NULL,
                    PlayerOptionOneYear             BOOLEAN NOT NULL,
                    AutomaticRenewalOnNonRelegation BOOLEAN NOT NULL,
                    AutomaticRenewalAfterGames      INTEGER NOT NULL,
                    CurrentMarketWorth              NUMERIC NOT NULL,
                    TransferSum                     NUMERIC NOT NULL,
                    LeaseSum                        NUMERIC NOT NULL
                );
                ");


        #endregion
    }

    /*Trainings Group each 7 days or daily fixed*/
    private void DeleteTables()
    {
        // With enforcement on, SQLite runs an implicit delete before dropping a table and fails if
        // rows elsewhere still reference it. The drops are therefore ordered children first:
        // kickertrainingprogress before kickers, kickers before clubs, and leagues before
        // countries.
        MainLines();
        Command(@"DROP Table IF EXISTS kickertrainingprogress");
        Command(@"DROP Table IF EXISTS clubtrainingprogress");
        Command(@"DROP Table IF EXISTS sidepositiontracking");
        Command(@"DROP TABLE IF EXISTS trainingsettings");


        #region Permanent

        // stadiums and kickers reference clubs, so they are dropped here, well before clubs.
        Command(@"DROP Table IF EXISTS stadiums");
        // Some drops name tables that this class never creates, such as continent and the
        // challenge tables. IF EXISTS turns each of these into a no-op when the table is absent,
        // so the method also runs on an empty database.
        Command(@"DROP Table IF EXISTS continent");
        Command(@"DROP Table IF EXISTS kickers");
        Command(@"DROP Table IF EXISTS coaches");

        //Second Challenge Mode
        Command(@"DROP Table IF EXISTS currentchallenge");
        Command(@"DROP Table IF EXISTS globalstatisticschallenge");
        Command(@"DROP Table IF EXISTS globalstatschallenge");


        // The jersey tables reference users and clubs, so they are dropped before either of those.
        Command(@"DROP Table IF EXISTS userjerseys");
        Command(@"DROP Table IF EXISTS jerseysAway");
        Command(@"DROP Table IF EXISTS jerseysHome");

        // users has to go before clubs because users.ClubID references clubs, and clubs has to go
        // before leagues and countries for the same reason.
        Command(@"DROP Table IF EXISTS savegamesnippet");
        Command(@"DROP Table IF EXISTS users");
        Command(@"DROP Table IF EXISTS usersettings");
        Command(@"DROP Table IF EXISTS clubs");
        Command(@"DROP Table IF EXISTS leagues");
        Command(@"DROP Table IF EXISTS countries");

        // None of the tables from here to the end declares a reference, so their place in the
        // sequence does not matter.
        Command(@"DROP Table IF EXISTS counts");
        Command(@"DROP Table IF EXISTS staff");
        Command(@"DROP Table IF EXISTS staffCandidates");
        Command(@"DROP Table IF EXISTS playstyles");
        Command(@"DROP Table IF EXISTS kickerInjuries;");
        Command(@"DROP Table IF EXISTS injuriesNotifications;");
        Command(@"DROP TABLE IF EXISTS kickerContracts;");

        #endregion
    }

    /*Save Game Only*/
    private void CreateTablesSaveGame()
    {
        // Creates only the per-save tables. Several definitions repeat those in CreateTables, and
        // since each uses IF NOT EXISTS, whichever method runs first on a database fixes that
        // table's columns, so an edit to one copy has no effect on a database where the other has
        // already run. The references to kickers, clubs and users name tables this method does not
        // create, so with enforcement on, writes to these child tables need those parent tables in
        // the same database.
        MainLines();

        Command(@"CREATE TABLE IF NOT EXISTS userjerseys(
             UserID BLOB,
             HomeJersey INTEGER,
             jPatternID INTEGER,
             tPatternID INTEGER,
             sPatternID INTEGER,
             jColor INTEGER,
             tColor INTEGER, 
             sColor INTEGER, 
             jPatternColor INTEGER, 
             tPatternColor INTEGER, 
             sPatternColor INTEGER,
          FOREIGN KEY(UserID) 
            REFERENCES users(UserID),
         PRIMARY KEY(HomeJersey, UserID) 
            )");

        Command(@"CREATE TABLE IF NOT EXISTS counts(
             Seasons INTEGER, 
             Turns INTEGER, 
             SeasonalTurns INTEGER, 
             BankStatementCounter INTEGER, 
             activePlayerID INTEGER
            )");

        Command(@"CREATE TABLE IF NOT EXISTS staff
             (FirstName       TEXT,
             LastName        TEXT,
             Face            INTEGER,
             Occupation      INTEGER,
             CountryID INTEGER,
             Age             INTEGER,
             Talent          INTEGER,
             Salary          INTEGER,
             Bonus           INTEGER,
             ContractStart   INTEGER,
             ContractEnd     INTEGER,
             Skills          INTEGER,
          ID              INTEGER)");

        Command(@"CREATE TABLE IF NOT EXISTS staffCandidates
             (FirstName       TEXT,
             LastName        TEXT,
             Face            INTEGER,
             Occupation      INTEGER,
             CountryID       INTEGER,
             Age             INTEGER,
             Talent          INTEGER,
             Salary          INTEGER,
             Bonus           INTEGER,
             ContractStart   INTEGER,
             ContractEnd     INTEGER,
             Skills          INTEGER,
             ID              INTEGER)");

        // Built in two pieces as in CreateTables. The trailing comma on the last skill column is
        // required for the appended key clause to form valid SQL.
        var SqlString = @"CREATE TABLE IF NOT EXISTS kickertrainingprogress(KickerID INTEGER, 
                PositionType INTEGER, 
                SkillToTrainID INTEGER, 
                TrainingIntensity INTEGER, 
                KickerStatus INTEGER,KickerSkill000_Goalkeeper_GoodReflexes REAL, 
                KickerSkill001_Goalkeeper_PenaltyBoxDomination REAL, 
                KickerSkill002_Goalkeeper_RunOut  REAL, 
                KickerSkill003_Goalkeeper_BallControl REAL, 
                KickerSkill004_Goalkeeper_PenaltyKiller REAL, 
                KickerSkill005_Goalkeeper_FlyingBalls REAL, 
                KickerSkill006_Goalkeeper_Swiftness REAL, 
                KickerSkill007_Goalkeeper_Dribbling REAL, 
                KickerSkill008_Goalkeeper_QuickPass REAL, 
                KickerSkill009_Field_RunEndurance REAL, 
                KickerSkill010_Field_Trickster REAL, 
                KickerSkill011_Field_StrongShot REAL, 
                KickerSkill012_Field_GoalSense REAL, 
                KickerSkill013_Field_Header REAL, 
                KickerSkill014_Field_Swiftness REAL, 
                KickerSkill015_Field_Pressing REAL, 
                KickerSkill016_Field_Duel REAL, 
                KickerSkill017_Field_Dribbling REAL, 
                KickerSkill018_Field_Overseer REAL, 
                KickerSkill019_Field_Flank REAL, 
                KickerSkill020_Field_DistanceShots REAL, 
                KickerSkill021_Field_PenaltyTaker REAL, 
                KickerSkill022_Field_BallDefender REAL, 
                KickerSkill023_Field_CounterPressing REAL, 
                KickerSkill024_Field_TurnUp REAL, ";

        SqlString += @"PRIMARY KEY(KickerID),
                FOREIGN KEY(KickerID)
                REFERENCES kickers(ID))";

        Command(SqlString);

        SqlString = @"CREATE TABLE IF NOT EXISTS clubtrainingprogress(
                ClubID INTEGER,
                InjuryProneness REAL,
                Shots REAL,
                Running REAL,
                Header REAL,
                Pass REAL,
                Flanking REAL,
                BallTechnique REAL,
                ChanceCreation REAL,
                ConversionRatio REAL,
                Dribbling REAL,
                Pressing REAL,
                PressingAgainst REAL,
                FallBack REAL,
                DefensiveFormation REAL,
                DefenseOfOffense REAL,
                SavePlaymakingInDefense REAL,
                WingPlay REAL,
                DirectAttacks REAL,
                Standards REAL,
                IndividualPlays REAL,
                LongBallsStyle REAL,
                CounterPressingStyle REAL,
                TikiTakaStyle REAL,
                CounterStyle REAL,
                WingPlayStyle REAL,
                BallPossessionStyle REAL,
                BlockStyle REAL,
                IndividualStyle REAL,";

        SqlString += @"PRIMARY KEY(ClubID),
                FOREIGN KEY(ClubID)
                REFERENCES clubs(ID))";

        Command(SqlString);

        // Uses the same 13 position pairs, and the same one-row-per-kicker key, as the table in
        // CreateTables.
        Command(@"CREATE TABLE IF NOT EXISTS sidepositiontracking(
                KickerID INTEGER, 
                LearnedSidePosition1 INTEGER, 
                LearnedSidePosition2 INTEGER, 
                PlayedAtCount_LB INTEGER, 
                PlayedAtCount_CB INTEGER, 
                PlayedAtCount_RB INTEGER, 
                PlayedAtCount_CDM INTEGER, 
                PlayedAtCount_LM INTEGER, 
                PlayedAtCount_CM INTEGER, 
                PlayedAtCount_RM INTEGER, 
                PlayedAtCount_LAM INTEGER, 
                PlayedAtCount_CAM INTEGER, 
                PlayedAtCount_RAM INTEGER, 
                PlayedAtCount_LW INTEGER, 
                PlayedAtCount_CF INTEGER, 
                PlayedAtCount_RW INTEGER, 
                ResetAtCount_LB INTEGER, 
                ResetAtCount_CB INTEGER, 
                ResetAtCount_RB INTEGER, 
                ResetAtCount_CDM INTEGER, 
                ResetAtCount_LM INTEGER, 
                ResetAtCount_CM INTEGER, 
                ResetAtCount_RM INTEGER, 
                ResetAtCount_LAM INTEGER, 
                ResetAtCount_CAM INTEGER, 
                ResetAtCount_RAM INTEGER, 
                ResetAtCount_LW INTEGER, 
                ResetAtCount_CF INTEGER, 
                ResetAtCount_RW INTEGER,
          PRIMARY KEY(KickerID),
          FOREIGN KEY(KickerID)
             REFERENCES kickers(ID))");

        Command(@"CREATE TABLE IF NOT EXISTS trainingsettings(
                UserID BLOB,
                WeekTrainingDays INTEGER,
                WeekTrainingUnits INTEGER,
                WeekConditionUnits INTEGER,
                WeekTechniqueUnits INTEGER,
                WeekGameFormUnits INTEGER,
                WeekPlayStyleUnits INTEGER,
                WeekRegenerationUnits INTEGER,
                WeekSelectedPersonalTrainingRule INTEGER,
                WeekAutoCreationEnabled INTEGER,
                IntensityButtonState_OverSeventy INTEGER,
                IntensityButtonState_ThirtyToSeventy INTEGER,
                IntensityButtonState_UnderThirty INTEGER,
                IntensityButtonState_NoPlaytime,
                LastUsedTrainingPlanName TEXT,
                LastUsedWeekSetName TEXT,
                FOREIGN KEY(UserID) REFERENCES users(UserID),
                PRIMARY KEY(UserID))");


        Command(@"CREATE TABLE IF NOT EXISTS playstyles(
                UserID BLOB,
                PlayStyleType INTEGER,
                OffensiveTurnUpTactic INTEGER,
                OffensiveOpponentHalfTactic INTEGER,
                OffensiveOwnHalfTactic INTEGER,
                DefensiveTurnUpTactic INTEGER,
                DefensivePressingTactic INTEGER,
                Formation INTEGER,
                AttackSideLeft INTEGER,
                AttackSideRight INTEGER,
                AttackSideMiddle INTEGER)");

        // StandingOrderID is UNIQUE and NOT NULL, but no primary key is declared, so SQLite
        // addresses the rows by its implicit rowid.
        Command(@"CREATE TABLE IF NOT EXISTS standingorder(
                StandingOrderID INTEGER UNIQUE NOT NULL, 
                ClubID INTEGER, 
                StartDateTimeStamp INTEGER, 
                EndDateTimeStamp INTEGER,
                Title_BaseLocaKey TEXT,
                Title_Parameter INTEGER,
                Title_ParameterInterpretation INTEGER,
                Title_ParameterLocation INTEGER,
                Value NUMERIC,
                Type INTEGER,
                Manner INTEGER)");

        // The composite key allows one row per club per season: ClubID 5 can hold rows for seasons
        // 1 and 2, but not two rows for season 1.
        Command(@"CREATE TABLE IF NOT EXISTS financeData(
                ClubID INTEGER NOT NULL, 
                Season INTEGER NOT NULL, 
                InitialBalance NUMERIC, 
                Balance NUMERIC, 
                SummedOverDraftInterest NUMERIC, 
                SummedCreditInterest NUMERIC, 
                ProfitableYear INTEGER, 
                CreditAmount NUMERIC, 
                CreditLimit NUMERIC, 
                CreditPossible NUMERIC, 
                DispoAllowed NUMERIC, 
                DispoCurrent NUMERIC, 
                DaysUntilBankruptcy INTEGER, 
                BankruptcyImminent INTEGER, 
                PRIMARY KEY(ClubID, Season))");

        /**Statistics Save*/
        Command(@"CREATE TABLE IF NOT EXISTS contenderStatistics (
                CompetitionID STRING NOT NULL, 
                Season INT NOT NULL, 
                ClubID INTEGER NOT NULL, 
                Rank INTEGER, 
                Played INTEGER, 
                GoalsFor INTEGER, 
                GoalsAgainst INTEGER, 
                Wins INTEGER, 
                Draws INTEGER, 
                Losses INTEGER, 
                GoalsForAway INTEGER, 
                GoalsAgainstAway INTEGER, 
                WinsAway INTEGER, 
                DrawsAway INTEGER, 
                LossesAway INTEGER, 
                GoalsForHome INTEGER, 
                GoalsAgainstHome INTEGER, 
                WinsHome INTEGER, 
                DrawsHome INTEGER, 
                LossesHome INTEGER,
             PRIMARY KEY(CompetitionID, Season, ClubID, Rank))");

        // STRING is not a SQLite type name, so under SQLite's affinity rules CompetitionID gets
        // NUMERIC affinity and a numeric-looking value is stored as a number. This statement has
        // no IF NOT EXISTS and throws if the table already exists.
        Command(@"CREATE TABLE contestStatistics (
                CompetitionID STRING NOT NULL, 
                Season INTEGER NOT NULL, 
                Participants TEXT, 
                PRIMARY KEY(CompetitionID, Season));");

        // The key covers competition, season, day and both clubs, so a pairing is stored once per
        // day, and the reversed pairing on that same day counts as a different key.
        Command(@"CREATE TABLE IF NOT EXISTS statistics_matchdays(
                CompetitionID STRING NOT NULL, 
                Season INTEGER NOT NULL, 
                Day INTEGER NOT NULL, 
                ClubHome INTEGER NOT NULL, 
                ClubAway INTEGER NOT NULL,
                LeagueTypeID INTEGER NOT NULL, 
                IsDrawAllowed INTEGER NOT NULL, 
                GoalsHome INTEGER NOT NULL, 
                GoalsAway INTEGER NOT NULL,
                KeptsHome INTEGER NOT NULL, 
                KeptsAway INTEGER NOT NULL, 
                SubstitutionHome INTEGER NOT NULL, 
                SubstitutionAway INTEGER NOT NULL, 
                MatchDayIndex INTEGER NOT NULL,
                MatchType INTEGER NOT NULL, 
                PRIMARY KEY(CompetitionID, Season, Day, ClubHome, ClubAway));");

        /**Sponsor Tables*/
        Command(@"CREATE TABLE sponsorTemplates(
                TemplateID INTEGER UNIQUE NOT NULL,
                Name TEXT NOT NULL,
                Description TEXT NOT NULL,
                Logo TEXT NOT NULL,
                Types TEXT NOT NULL,
                PRIMARY KEY(TemplateID));");

        // StartDate and ExtensionData are the only nullable columns, so every other field must be
        // supplied when a contract is inserted.
        Command(@"CREATE TABLE IF NOT EXISTS sponsorContracts (
                ContractID INTEGER UNIQUE NOT NULL, 
                TypeName STRING NOT NULL, 
                SlotID INTEGER NOT NULL, 
                Accepted BOOLEAN NOT NULL, 
                Cancelled BOOLEAN NOT NULL,
                isExpired BOOLEAN NOT NULL, 
                BasePay NUMERIC NOT NULL, 
                Duration INTEGER NOT NULL, 
                StartDate NUMERIC, 
                ExtensionData STRING,
             PRIMARY KEY(ContractID));");

        Command(@"CREATE TABLE IF NOT EXISTS sponsorOfferings (
                ClubID INTEGER NOT NULL, 
                SponsorID INTEGER NOT NULL, 
                TypeName STRING NOT NULL, 
                SponsorType INTEGER NOT NULL, 
                SponsorTemplateID INTEGER NOT NULL,
                ContractID INTEGER NOT NULL, 
                Idx INTEGER NOT NULL, 
                ExtensionData STRING,
            PRIMARY KEY(ClubID, SponsorID, ContractID));");
    }

    /// <summary>
    /// Drops each table that CreateTablesSaveGame creates and leaves the permanent tables in place.
    /// No table in this class references any of these, so their order is free, and IF EXISTS lets
    /// the method run on a database where they were never created.
    /// </summary>
    private void DeleteTablesSaveGame()
    {
        MainLines();
        Command(@"DROP Table IF EXISTS kickertrainingprogress");
        Command(@"DROP Table IF EXISTS clubtrainingprogress");
        Command(@"DROP Table IF EXISTS sidepositiontracking");
        Command(@"DROP TABLE IF EXISTS trainingsettings");
        Command(@"DROP Table IF EXISTS userjerseys");
        Command(@"DROP Table IF EXISTS counts");
        Command(@"DROP Table IF EXISTS staff");
        Command(@"DROP Table IF EXISTS staffCandidates");
        Command(@"DROP Table IF EXISTS playstyles");
        Command(@"DROP Table IF EXISTS standingorder");

        //Save Game Snippets but Game Version dependant
        Command(@"DROP Table IF EXISTS financeData;");
        Command(@"DROP Table IF EXISTS contenderStatistics;");
        Command(@"DROP Table IF EXISTS contestStatistics;");
        Command(@"DROP TABLE IF EXISTS statistics_matchdays;");

        //Save Game Snippets but Game Version dependant
        Command(@"DROP TABLE IF EXISTS sponsorTemplates;");
        Command(@"DROP TABLE IF EXISTS sponsorContracts;");
        Command(@"DROP TABLE IF EXISTS sponsorOfferings;");
    }

    #endregion
}
