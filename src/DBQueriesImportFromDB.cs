/*
 * Loads a saved game and its reference data from a SQL database into one CoreData object, some
 * static design settings and a few GameManager managers. FillQuery turns each requested Option
 * into one or more loader delegates in Queries, and ExecuteQuery hands that list to DBBase to run.
 * Each loader reads one table, either into a DataTable through DBBase.Fill or row by row through a
 * command and reader kept in DBBase's static fields, and lets each object parse its row through
 * its Load method. Several loaders look up collections that earlier loaders filled, so the options
 * must be requested in dependency order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Career;
using Clubs;
using Clubs.Skills;
using Competitions;
using LeaguesV2;
using Enums.Training;
using Enums.Users.Settings;
using StadiumSpace;
using UnityEngine;
using Random = System.Random;
using Stopwatch = System.Diagnostics.Stopwatch;
using static PlayStyle;

public class DBQueriesImportFromDB
{
	/// <summary>
	/// Collects the timing text that EndStopwatch returns for the loaders timed with sWatch. Text
	/// is only ever appended here, so it holds one entry for each of those loaders that has run on
	/// this instance.
	/// </summary>
	public string Debugstring = "";

	/// <summary>
	/// Shared timer for the reader-based loaders and a few table-based ones. Each of those loaders
	/// starts it at its beginning, reads the total for QueryRuntimes, and then ends it. Two of
	/// those loaders overlapping would mix their timings.
	/// </summary>
	private readonly StopWatchHelper sWatch = new StopWatchHelper();

	/// <summary>
	/// Target of every loader. Later loaders also read from it, for example the clubs, users and
	/// kickers that earlier loaders added, so its contents depend on which loaders have already
	/// run.
	/// </summary>
	private CoreData internalData;

	/// <summary>
	/// Skill column names, in the order of the configured skill list. Position i in this list
	/// becomes key i in the progress dictionary that GetKickerTrainingProgress builds, and it also
	/// selects the column of that name in kickertrainingprogress.
	/// </summary>
	private List<string> _kickerSkillNames;

	/// <summary>
	/// Written only inside LoadKickerContracts, where it holds the kicker that owns the contract
	/// row being processed.
	/// </summary>
	private Kicker loadedContractKicker;

	/// <summary>
	/// Elapsed milliseconds for each loader, keyed by a label. Entries are added with
	/// Dictionary.Add, so running the same loader twice on one instance throws ArgumentException on
	/// the repeated label. Some loaders, such as the ticket and merchandise ones, record nothing
	/// here.
	/// </summary>
	public Dictionary<String, double> QueryRuntimes = new Dictionary<String, double>();

	/// <summary>
	/// Loaders to run, in the order that FillQuery appended them.
	/// </summary>
	public List<Action> Queries = new List<Action>();
    
	public DBQueriesImportFromDB( CoreData targetData )
	{
		// Keeps the target and prepares the skill-name list once, so that every kicker-progress
		// row can map skill columns to list positions without reading the config again.
		internalData = targetData;
		_kickerSkillNames = new List<string>();
		// Default play styles are set up before any table is read. GetPlayStyles later replaces or
		// adds per-user styles on top of them.
		GameDesignData.PlayStyleSettings.InitDefaultPlayStyles();
		List<KickerSkillObject> skillList = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
		// Copies the names in list order. That order defines the integer keys in the
		// skill-progress dictionaries, so reordering the config skill list changes which value
		// lands under which key.
		for ( int i = 0; i < skillList.Count; i++ )
		{
			_kickerSkillNames.Add( skillList[i].name );
		}
	}

    public CoreData GetData() => internalData;

	public void FillQuery( Option option )
	{
		// Maps one option to the loader or loaders that read its tables. Each call appends to
		// Queries and runs nothing. Calling it twice with the same option adds the loader twice,
		// and the second run would then fail on its repeated QueryRuntimes label.
		switch ( option )
		{
			case Option.EternalTableData:
				Queries.Add( GetEternalTableData );
				return;
			case Option.CreditLimitRules:
				Queries.Add( GetCreditLimitRules );
				return;
			case Option.PrivateLifeAssets:
				Queries.Add( GetPrivateLifeAssets );
				return;
			case Option.KickerAttributes:
				Queries.Add( GetKickerAttributes );
				return;
			case Option.SeasonData:
				Queries.Add(GetSeasonData);
				return;
			case Option.Country:
				Queries.Add( GetCountries );
				return;
			case Option.CountryRegions:
				Queries.Add( GetCountryRegions );
				return;
			case Option.Leagues:
				Queries.Add( GetLeagues );
				return;
			case Option.Chairmen:
				Queries.Add( GetChairmen );
				return;
			case Option.Clubs:
				Queries.Add( GetClubs );
				return;
			case Option.Stadiums:
				Queries.Add( GetStadium );
				return;
			case Option.StadiumUpgrades:
				Queries.Add( GetStadiumUpgrades );
				return;
			case Option.Upgradables:
				Queries.Add( GetUpgradables );
				return;
			case Option.Kickers:
				Queries.Add( GetKickers );
				return;
			case Option.Squads:
				Queries.Add( GetSquads );
				return;
			case Option.InboxData:
				Queries.Add( GetInboxData );
				return;
			case Option.TicketDataHolder:
				Queries.Add( GetTicketDataHolderData );
				return;
			case Option.MerchandiseUserSettings:
				Queries.Add( GetMerchandiseUserSettings );
				return;
			case Option.MerchandiseProducts:
				Queries.Add( GetMerchandiseProducts );
				return;
			case Option.KickerInjuries:
				Queries.Add(LoadKickerInjuries);
				return;
			case Option.KickerContracts:
				Queries.Add(LoadKickerContracts);
				return;
			case Option.InjuriesNotifications:
				Queries.Add(LoadInjuriesNotification);
				return;
			case Option.Jerseys:
				// Home must come before away. GetJerseysHome creates the two-slot array for each
				// jersey ID, and GetJerseysAway only fills slot 1 of an array that already exists.
				Queries.Add( GetJerseysHome );
				Queries.Add( GetJerseysAway );
				return;
			case Option.UserJerseys:
				Queries.Add( GetUserJerseys );
				return;
			case Option.Users:
				Queries.Add( GetUser );
				return;
			case Option.Currencies:
				Queries.Add( GetCurrency );
				return;
			case Option.UserSettings:
				Queries.Add( GetUserSettings );
				return;
			case Option.Coach:
				Queries.Add( GetCoaches );
				return;
			case Option.UserCoach:
				Queries.Add( GetUserCoach );
				return;
			case Option.UserCoachContract:
				Queries.Add( GetUserCoachContract );
				return;
			case Option.SaveGameSnippet:
				Queries.Add( GetSaveGameSnippetData );
				return;
			case Option.Counts:
				Queries.Add( GetCountsData );
				return;
			case Option.Seasons:
				Queries.Add( LoadSeasonHistory );
				return;
			case Option.StandingOrder:
				Queries.Add( GetStandingOrders );
				return;
			case Option.Staff:
				// Both staff options share GetStaff. The flag picks the table and the target
				// collection, and it also sets the timing label, so the two entries do not collide
				// in QueryRuntimes.
				Queries.Add( () => GetStaff( false ) );
				return;
			case Option.StaffCandidates:
				Queries.Add( () => GetStaff( true ) );
				return;
			case Option.ScoutMissions:
				Queries.Add(GetScoutMissions);
				return;
			case Option.KickerTrainingProgress:
				Queries.Add(() => { GetKickerTrainingProgress(); });
				return;
			case Option.PlayStyles:
				Queries.Add( GetPlayStyles );
				return;
			case Option.Quests:
				Queries.Add(GetQuests);
				return;
			case Option.ClubTrainingProgress:
				Queries.Add(GetClubTrainingProgress);
				return;
			case Option.SidePositionTracking:
				Queries.Add(GetSidePositionTrackingData);
				return;
			case Option.TrainingSettings:
				Queries.Add(GetTrainingSettings);
				return;
			case Option.TrainingStatistics:
				Queries.Add(GetTrainingStatistics);
				return;
			case Option.FinanceData:
				Queries.Add(LoadFinanceData);
				return;
			case Option.ContestStatistics:
				Queries.Add(LoadContestStats);
				return;
			case Option.ContenderStatistics:
				Queries.Add(LoadContenderStats);
				return;
			case Option.MatchDayStatistics:
				Queries.Add(LoadMatchDayStatistics);
				return;
			case Option.SponsorTemplates:
				Queries.Add(LoadSponsorTemplates);
				return;
			case Option.SponsorContracts:
				Queries.Add(LoadSponsorContracts);
				return;
			case Option.SponsorsOfferings:
				Queries.Add(LoadSponsorOfferings);
				break;
			case Option.Negotiations:
				Queries.Add(GetNegotiations);
				break;
			case Option.Talents:
				Queries.Add(GetTalents);
				break;
			case Option.LineUps:
				Queries.Add(GetLineUps);
				break;
			case Option.NatCups:
				Queries.Add(GetNatCups);
				break;
			case Option.NatCupCondenders:
				Queries.Add(GetNatCupContenders);
				break;
			case Option.NatCupStatistics:
				Queries.Add(GetCupStatistics);
				break;
			case Option.NatCupPairings:
				Queries.Add(GetCupPairings);
				break;
			case Option.YouthMentoring:
				Queries.Add(GetYouthMentoring);
				break;
			default:
				// An option without a case throws here before anything is appended, so the list
				// never holds a partial entry for it.
				throw new Exception( $"DB Option not found {option.ToString()}" );
		}
	}

	/// <summary>
	/// Runs all queries collected by FillQuery
	/// </summary>
	public System.Collections.IEnumerator ExecuteQuery(DBType dbselector)
	{
		// Runs whatever FillQuery collected. Yielding DBBase's enumerator lets a coroutine caller
		// wait until DBBase has finished with the list.
		yield return DBBase.ExecuteQuery(Queries, dbselector);
	}

	/// <summary>
	/// Reads every save-slot summary row into SaveGameSnippetHolder. The column positions are
	/// looked up once, then each row becomes one SaveGameSnippet. NULL text columns become "" and
	/// several NULL integer columns become 0.
	/// </summary>
	private void GetSaveGameSnippetData()
	{
		sWatch.StartStopwatch();

		var savedSlotId = 0;
		// The command and reader are also stored in DBBase's static fields, and every read below
		// goes through those fields. The using blocks dispose both objects when reading ends.
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			var sql = "SELECT * FROM savegamesnippet";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				// Ordinals are resolved once before the loop. A column missing from the table
				// makes GetOrdinal fail before any row is read, so the table must have all of
				// these columns.
				var nSavedSlotIDIndex = DBBase.reader.GetOrdinal( "SavedSlotID" );
				var nUserIDIndex = DBBase.reader.GetOrdinal( "UserID" );
				var nPlayDurationSecondsIndex = DBBase.reader.GetOrdinal( "PlayDurationSeconds" );
				var nCurrentDateInGameIndex = DBBase.reader.GetOrdinal( "CurrentDateInGame" );
				var nSaveGameDateRlIndex = DBBase.reader.GetOrdinal( "SaveGameDateRL" );
				var nNationIDIndex = DBBase.reader.GetOrdinal( "NationID" );
				var nCoachFirstNameIndex = DBBase.reader.GetOrdinal( "CoachFirstName" );
				var nCoachLastNameIndex = DBBase.reader.GetOrdinal( "CoachLastName" );
				var nCoachIconIDIndex = DBBase.reader.GetOrdinal( "CoachIconID" );
				var nCoachLevelIndex = DBBase.reader.GetOrdinal( "CoachLevel" );
				var nClubIDIndex = DBBase.reader.GetOrdinal( "ClubID" );
				var nClubNameIndex = DBBase.reader.GetOrdinal( "ClubName" );
				var nCurrentLeagueNameIndex = DBBase.reader.GetOrdinal( "CurrentLeagueName" );
				var nLeaguePositionIndex = DBBase.reader.GetOrdinal( "LeaguePosition" );
				var nDifficultyIDIndex = DBBase.reader.GetOrdinal( "DifficultyID" );
				var nGameModeIDIndex = DBBase.reader.GetOrdinal( "GameModeID" );
				var nGameSavedCountIndex = DBBase.reader.GetOrdinal( "GameSavedCount" );
				var nMajorVersionIndex = DBBase.reader.GetOrdinal( "MajorVersion" );
				var nMinorVersionIndex = DBBase.reader.GetOrdinal( "MinorVersion" );
				var nRevisionNumberIndex = DBBase.reader.GetOrdinal( "RevisionNumber" );
				var nBuildNumberIndex = DBBase.reader.GetOrdinal( "BuildNumber" );
				var nPathToSaveGameIndex = DBBase.reader.GetOrdinal( "PathToSaveGame" );
				var nDescriptionIndex = DBBase.reader.GetOrdinal( "Description" );

				while ( DBBase.reader.Read() )
				{
					// Only some columns are guarded with IsDBNull. A NULL in an unguarded column
					// such as NationID or CoachLevel makes the typed getter throw and stops the
					// loader.
					savedSlotId = DBBase.reader.GetInt32( nSavedSlotIDIndex );
					var userID = DBBase.reader.IsDBNull( nUserIDIndex ) ? 0 : DBBase.reader.GetInt32( nUserIDIndex );
					var playDurationSeconds = DBBase.reader.GetFloat( nPlayDurationSecondsIndex );
					var currentDateInGame = DBBase.reader.GetInt64( nCurrentDateInGameIndex );
					var saveGameDateRl = DBBase.reader.GetInt64( nSaveGameDateRlIndex );
					var nationID = DBBase.reader.GetInt32( nNationIDIndex );
					var coachFirstName = DBBase.reader.IsDBNull( nCoachFirstNameIndex ) ? "" : DBBase.reader.GetString( nCoachFirstNameIndex );
					var coachLastName = DBBase.reader.IsDBNull( nCoachLastNameIndex ) ? "" : DBBase.reader.GetString( nCoachLastNameIndex );
					var coachIconID = DBBase.reader.GetInt32( nCoachIconIDIndex );
					var coachLevel = DBBase.reader.GetInt32( nCoachLevelIndex );
					var clubId = DBBase.reader.GetInt32( nClubIDIndex );
					var clubName = DBBase.reader.IsDBNull( nClubNameIndex ) ? "" : DBBase.reader.GetString( nClubNameIndex );
					var currentLeagueName = DBBase.reader.IsDBNull( nCurrentLeagueNameIndex ) ? "" : DBBase.reader.GetString( nCurrentLeagueNameIndex );
					var leaguePosition = DBBase.reader.GetInt32( nLeaguePositionIndex );
					var difficultyId = DBBase.reader.GetInt32( nDifficultyIDIndex );
					var gameModeId = DBBase.reader.IsDBNull( nGameModeIDIndex ) ? 0 : DBBase.reader.GetInt32( nGameModeIDIndex );
					var gameSavedCountId = DBBase.reader.IsDBNull( nGameSavedCountIndex ) ? 0 : DBBase.reader.GetInt32( nGameSavedCountIndex );
					var majorVersion = DBBase.reader.IsDBNull( nMajorVersionIndex ) ? 0 : DBBase.reader.GetInt32( nMajorVersionIndex );
					var minorVersion = DBBase.reader.IsDBNull( nMinorVersionIndex ) ? 0 : DBBase.reader.GetInt32( nMinorVersionIndex );
					var revisionNumber = DBBase.reader.IsDBNull( nRevisionNumberIndex ) ? 0 : DBBase.reader.GetInt32( nRevisionNumberIndex );
					var buildNumber = DBBase.reader.IsDBNull( nBuildNumberIndex ) ? 0 : DBBase.reader.GetInt32( nBuildNumberIndex );
					var savedGamePath = DBBase.reader.IsDBNull( nPathToSaveGameIndex ) ? "" : DBBase.reader.GetString( nPathToSaveGameIndex );
					var description = DBBase.reader.IsDBNull( nDescriptionIndex ) ? "" : DBBase.reader.GetString( nDescriptionIndex );

					var loadHelper = new SaveGameSnippet();
					loadHelper.SavedSlotID = savedSlotId;
					loadHelper.UserID = userID;
					loadHelper.PlayDurationSeconds = playDurationSeconds;
					// The in-game date is stored as ticks. For example, 0 gives DateTime.MinValue,
					// and each tick is 100 nanoseconds after it.
					loadHelper.CurrentDateInGame = new DateTime( currentDateInGame );
					loadHelper.SaveGameDateRealLife = new DateData( saveGameDateRl );
					loadHelper.NationID = nationID;
					loadHelper.CoachFirstName = coachFirstName;
					loadHelper.CoachLastName = coachLastName;
					loadHelper.CoachIconID = coachIconID;
					loadHelper.CoachLevel = coachLevel;
					loadHelper.ClubID = clubId;
					loadHelper.ClubName = clubName;
					loadHelper.CurrentLeagueName = currentLeagueName;
					loadHelper.LeaguePosition = leaguePosition;
					loadHelper.DifficultyID = difficultyId;
					// The integer is cast straight to the enum. A NULL GameModeID has already
					// become 0, so it yields the mode with value 0.
					loadHelper.GameMode = (User.GameMode)gameModeId;
					loadHelper.GameSavedCount = gameSavedCountId;
					loadHelper.MajorVersion = majorVersion;
					loadHelper.MinorVersion = minorVersion;
					loadHelper.RevisionNumber = revisionNumber;
					loadHelper.BuildNumber = buildNumber;
					loadHelper.PathToSaveGame = savedGamePath;
					loadHelper.Description = description;

					// make sure that the save game snippets hold no duplicates
					if ( !internalData.SaveGameSnippetHolder.SaveGameSnippets.Contains( loadHelper ) )
					{
						// Contains uses whatever equality SaveGameSnippet defines. With that
						// equality, rows that compare equal to an entry already held, including
						// entries from an earlier run, are dropped.
						internalData.SaveGameSnippetHolder.SaveGameSnippets.Add( loadHelper );
					}
				}
			}
		}

		QueryRuntimes.Add("SaveGameSnippet", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read SaveGameSnippet" );
	}

    /// <summary>
    /// Feeds the all-time table into the static EternalData, one row per club. Rows with clubID -1
    /// or lower are excluded, and rows arrive in ascending rank order. No timing is recorded for
    /// this loader.
    /// </summary>
    private void GetEternalTableData()
    {
        using (System.Data.DataTable root = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM eternalTable WHERE clubID > -1 ORDER BY rank ASC;"))
        {
            foreach (DataRow row in root.Rows)
            {
                // parse ET
                int clubID = Convert.ToInt32(row["clubID"]);
                EternalValues tableRow = new EternalValues();
                tableRow.rank = Convert.ToInt32(row["rank"]);
                tableRow.matches = Convert.ToInt32(row["matches"]);
                tableRow.wins = Convert.ToInt32(row["wins"]);
                tableRow.losses = Convert.ToInt32(row["losses"]);
                tableRow.draws = Convert.ToInt32(row["draws"]);
                tableRow.goalsScored = Convert.ToInt32(row["goalsScored"]);
                tableRow.goalsShipped = Convert.ToInt32(row["goalsShipped"]);
                tableRow.goalDifference = Convert.ToInt32(row["goalDifference"]);
                tableRow.points = Convert.ToInt32(row["points"]);
                EternalData.Load(clubID, tableRow);
            }
        }
    }

    private void GetCreditLimitRules()
    {
        using (System.Data.DataTable root = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM creditLimitRules LIMIT 1;"))
        {
            // The rules table is expected to have at least one row. Rows[0] on an empty DataTable
            // throws IndexOutOfRangeException.
            CreditLimitSettings loadHelper = new CreditLimitSettings();

            // League restrictions are read only when the main row loads. The same settings object
            // is then stored both in internalData and in GameDesignData, so both refer to one
            // instance.
            if (loadHelper.Load(root.Rows[0], internalData))
            {
                using (System.Data.DataTable leagueRestrictions = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM creditLimitRulesLeagueRestrictions;"))
                {
                    loadHelper.Load(leagueRestrictions, internalData);
                    internalData.CreditLimitSettings = loadHelper;
                    GameDesignData.CreditLimitSettings = loadHelper;
                }
            }
        }
    }

    /// <summary>
    /// Loads each private asset blueprint and keys it by its assetID.
    /// </summary>
    private void GetPrivateLifeAssets()
    {
        using (System.Data.DataTable myTable = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM PrivateAssetBlueprint;"))
        {
            foreach (DataRow row in myTable.Rows)
            {
                PrivateAsset loadHelper = new PrivateAsset();

                loadHelper.Load(row, internalData);
                internalData.PrivateLifeAssets.Add(loadHelper.assetID, loadHelper);
            }
        }
    }

    /// <summary>
    /// Fills the static kicker attribute config from four tables: one settings row, the named
    /// min/max pairs, the merit-loss levels and the market-worth boundaries. The config lives in
    /// GameDesignData, so these values are global, not stored in internalData.
    /// </summary>
    private void GetKickerAttributes()
    {
        using (System.Data.DataTable config = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM kickerAttributesConfig LIMIT 1;"))
        {
			GameDesignData.KickerAttributes.Config.MarketworthBoundaries = new int[config.Rows.Count];
			// Needs at least one config row, otherwise indexing Rows[0] throws.
			DataRow configRow = config.Rows[0];
			GameDesignData.KickerAttributes.Config.EffectiveMotivationLimit = Convert.ToInt32(configRow["EffectiveMotivationLimit"]);
			GameDesignData.KickerAttributes.Config.FootCategoryCount = Convert.ToInt32(configRow["FootCategoryCount"]);
			// The column is read as decimal first and then narrowed to float, so the stored value
			// must be convertible to decimal.
			GameDesignData.KickerAttributes.Config.LevelUpLikelihood = Convert.ToSingle(Convert.ToDecimal(configRow["LevelUpLikelihood"]));
			GameDesignData.KickerAttributes.Config.LevelDownUpperLimit = Convert.ToInt32(configRow["LevelDownUpperLimit"]);
			GameDesignData.KickerAttributes.Config.MeritLossTrainingProgressReduction = (float) Convert.ToDecimal(configRow["MeritLossTrainingProgressReduction"]);
			GameDesignData.KickerAttributes.Config.SkillTrainFlawReductionModifier = (float)Convert.ToDecimal(configRow["SkillTrainFlawReductionModifier"]);
		}

		using (System.Data.DataTable boundaryValues = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM kickerAttributeBoundaries;"))
        {
			// Each boundary row carries a Type name that picks which config field receives a
			// two-element array. Example: Type "Stamina" with minValue 10 and MaxValue 90 sets
			// StaminaBoundaries to {10, 90}. Names that match no case are ignored, and when a name
			// repeats, the later row wins.
			foreach (DataRow boundaryRow in boundaryValues.Rows)
			{
				int[] boundaryValue;
				switch (Convert.ToString(boundaryRow["Type"]))
				{
					case "Strength":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.StrengthBoundaries = boundaryValue;
						break;
					case "ActualStrength":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.ActualStrengthBoundaries = boundaryValue;
						break;
					case "Training":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.TrainingBoundaries = boundaryValue;
						break;
					case "Stamina":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.StaminaBoundaries = boundaryValue;
						break;
					case "Freshness":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.FreshnessBoundaries = boundaryValue;
						break;
					case "Motivation":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.MotivationBoundaries = boundaryValue;
						break;
					case "Form":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.FormBoundaries = boundaryValue;
						break;
					case "Talent":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.TalentBoundaries = boundaryValue;
						break;
					case "Age":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.AgeBoundaries = boundaryValue;
						break;
					case "MeritMaxCountBoundaries":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.MeritMaxCountBoundaries = boundaryValue;
						break;
					case "FlawMaxBoundaries":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.FlawMaxCountBoundaries = boundaryValue;
						break;
					case "TrainingRandomAdditionalAmount":
						boundaryValue = new int[] { Convert.ToInt32(boundaryRow["minValue"]), Convert.ToInt32(boundaryRow["MaxValue"]) };
						GameDesignData.KickerAttributes.Config.TrainingRandomAdditionalAmount = boundaryValue;
						break;
				}
			}
		}

        using (System.Data.DataTable MeritLossLevels = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM kickerMeritLossLevels;"))
        {
			// The array length equals the row count. Levels keep the table's row order, because
			// the query has no ORDER BY.
			GameDesignData.KickerAttributes.Config.MeritLossLevels = new KickerAttributesConfig.MeritLoss[MeritLossLevels.Rows.Count];
			int index = 0;
			foreach (DataRow MeritLossLevelRow in MeritLossLevels.Rows)
			{
				KickerAttributesConfig.MeritLoss meritLossLevel = new KickerAttributesConfig.MeritLoss();
				meritLossLevel.MeritCount = Convert.ToInt32(MeritLossLevelRow["meritCount"]);
				meritLossLevel.MeritLossLiklihood = (float)Convert.ToDecimal(MeritLossLevelRow["meritLossLikelihood"]);
				GameDesignData.KickerAttributes.Config.MeritLossLevels[index] = meritLossLevel;
				index++;
			}
		}
        using (System.Data.DataTable MarketWorthTable = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM kickerMarktetWorthBoundaries;"))
        {
            // Sized to the row count and filled in row order, so boundary i is the i-th row the
            // database returns.
            GameDesignData.KickerAttributes.Config.MarketworthBoundaries = new int[MarketWorthTable.Rows.Count];
            int index = 0;
            foreach (DataRow MarketWorthRow in MarketWorthTable.Rows)
            {
                GameDesignData.KickerAttributes.Config.MarketworthBoundaries[index] = Convert.ToInt32(MarketWorthRow["boundaryValue"]);
                index++;
            }
        }
    }

	/// <summary>
	/// Loads the pool of coaches into AvailableCoaches, keyed by ID, and logs how many entries it
	/// holds and how long the load took.
	/// </summary>
	private void GetCoaches()
	{
		Stopwatch stopWatchCoach = new Stopwatch();
		stopWatchCoach.Start();

		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM coaches;" ))
		{
			foreach ( DataRow row in modelData.Rows )
			{
				var loadHelper = new Coach();
				// A row whose Load returns false is left out.
				if ( loadHelper.Load( row, internalData ))
				{
					internalData.AvailableCoaches.Add( loadHelper.ID, loadHelper );
				}
			}
		}
		
		stopWatchCoach.Stop();
		QueryRuntimes.Add("Coaches", stopWatchCoach.ElapsedMilliseconds);
		Debug.Log($"Restored '{internalData.AvailableCoaches.Keys.Count}' objects of type '{internalData.AvailableCoaches.GetType().GetGenericArguments()[1]}'. Took '{stopWatchCoach.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Reads the user's single coach contract. The table must have at least one row, because
	/// Rows[0] is indexed without a check. This loader records no timing.
	/// </summary>
	private void GetUserCoachContract()
	{
		Stopwatch stopWatchCoach = new Stopwatch();
		stopWatchCoach.Start();

		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM coachContracts LIMIT 1;" ))
		{
			var loadHelper = new CoachContract();
			if ( loadHelper.Load( modelData.Rows[0], internalData ))
			{
				internalData.UserCoachContract = loadHelper;
			}
		}

		stopWatchCoach.Stop();
	}

	/// <summary>
	/// Reads the user's own coach from the first row of coachUser. An empty table makes Rows[0]
	/// throw.
	/// </summary>
	private void GetUserCoach()
	{
		Stopwatch stopWatchUserCoach = new Stopwatch();
		stopWatchUserCoach.Start();

		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM coachUser LIMIT 1;" ))
		{
			var loadHelper = new Coach();
			if ( loadHelper.Load( modelData.Rows[0], internalData ))
			{
				internalData.UserCoach = loadHelper;
			}
		}

		stopWatchUserCoach.Stop();
		QueryRuntimes.Add("Usercoach", stopWatchUserCoach.ElapsedMilliseconds);
		Debug.Log($"Restored '{internalData.AvailableCoaches.Keys.Count}' objects of type '{internalData.AvailableCoaches.GetType().GetGenericArguments()[1]}'. Took '{stopWatchUserCoach.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Loads every user and keys them by userID. The settings, jersey, ticket, merchandise,
	/// training and play-style loaders all look users up by this key, so this loader has to run
	/// before them.
	/// </summary>
	private void GetUser()
	{
		Stopwatch stopWatchUser = new Stopwatch();
		stopWatchUser.Start();

		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM users;" ) )
		{
			foreach ( DataRow row in modelData.Rows )
			{
				var loadHelper = new User();
				if ( loadHelper.Load(row, internalData ))
				{
					internalData.Users.Add(loadHelper.userID, loadHelper);
				}
			}
		}
		
		stopWatchUser.Stop();
		QueryRuntimes.Add("Users", stopWatchUser.ElapsedMilliseconds);
		Debug.Log($"Restored '{internalData.Users.Keys.Count}' objects of type '{internalData.Users.GetType().GetGenericArguments()[1]}'. Took '{stopWatchUser.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Reads each currency row through a reader and builds a Currency from its name, ID, ISO code
	/// and decimal factor. The result is keyed by the ID that Load keeps in values.
	/// </summary>
	private void GetCurrency()
	{
		GUIUtilities.ClearCultureInfo();
        
		sWatch.StartStopwatch();
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			var sql = "SELECT * FROM currencies";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nNameIndex = DBBase.reader.GetOrdinal( "Name" );
				string name;
				var nIDIndex = DBBase.reader.GetOrdinal( "ID" );
				int id;
				var nIsocodeIndex = DBBase.reader.GetOrdinal( "Isocode" );
				string isocode;
				var nFactorIndex = DBBase.reader.GetOrdinal( "Factor" );

				while ( DBBase.reader.Read() )
				{
					name = DBBase.reader.GetString( nNameIndex );
					id = DBBase.reader.GetInt32( nIDIndex );
					isocode = DBBase.reader.GetString( nIsocodeIndex );
					var factor = DBBase.reader.GetDecimal( nFactorIndex );

					var loadHelper = new Currency();
					if ( loadHelper.Load(new CurrencyValues(name, id, isocode, factor)))
					{
						internalData.Currencies.Add(loadHelper.values.id, loadHelper);
					}
				}
			}
		}

        QueryRuntimes.Add("Currencies", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read Currency" );
	}

	/// <summary>
	/// Applies the per-user settings row onto User objects that GetUser already created. A row for
	/// an unknown user is only logged. Most flags are stored as integers, where exactly 1 means
	/// true and any other value means false.
	/// </summary>
	private void GetUserSettings()
	{
		sWatch.StartStopwatch();
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			var sql = "SELECT * FROM usersettings";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nUserIDIndex = DBBase.reader.GetOrdinal( "UserID" );
				var nWeekroutineSpeedIndex = DBBase.reader.GetOrdinal( "WeekroutineSpeed" );
				var nCoTrainerKeepFormationIndex = DBBase.reader.GetOrdinal( "CoTrainerKeepFormation" );
				// This column holds an index into TacticsSettings.SquadWinPremium, not an amount.
				// The amount itself is looked up below.
				var nSquadWinPremiumIndex = DBBase.reader.GetOrdinal( "SquadWinPremiumIndex" );
				var nPaySquadWinPremiumIndex = DBBase.reader.GetOrdinal( "PaySquadWinPremium" );
				var nAutomaticCommitmentReductionIndex = DBBase.reader.GetOrdinal( "AutomaticCommitmentReduction" );
				var nSelectedPlayStyleIndex = DBBase.reader.GetOrdinal( "SelectedPlayStyle" );
				var nSelectedCommitmentIndex = DBBase.reader.GetOrdinal( "SelectedCommitment" );
				var nSelectedPlayingTechniqueIndex = DBBase.reader.GetOrdinal( "SelectedPlayingTechnique" );
				var nSelectedRoughnessIndex = DBBase.reader.GetOrdinal( "SelectedRoughness" );
				var nSelectedHoldingPositionIndex = DBBase.reader.GetOrdinal( "SelectedHoldingPosition" );
				var nSelectedFormationYouthIndex = DBBase.reader.GetOrdinal( "SelectedFormationYouth" );
				var nSelectedYouthTrainingFocusIndex = DBBase.reader.GetOrdinal( "SelectedYouthTrainingFocus" );
				var nYouthCampDateIndex = DBBase.reader.GetOrdinal( "YouthCampDate" );
				var nYouthDayDateIndex = DBBase.reader.GetOrdinal( "YouthDayDate" );
				var nSelectedPlayStyleU23Index = DBBase.reader.GetOrdinal( "SelectedPlayStyleU23" );
				var nIsU23PlaystyleDifferentIndex = DBBase.reader.GetOrdinal( "IsU23PlaystyleDifferent" );
				var nU23LineUpPresetsIndex = DBBase.reader.GetOrdinal( "U23LineUpPresets" );
				var nMailDeletionTypeIndex = DBBase.reader.GetOrdinal( "MailDeletionType" );
				var nDisplayDailyIndex = DBBase.reader.GetOrdinal( "DisplayDaily" );
				var nDisplayClubOfferingsIndex = DBBase.reader.GetOrdinal( "DisplayClubOfferings" );
				var nInteractiveMatchdayIndex = DBBase.reader.GetOrdinal( "InteractiveMatchday" );
				var nShowReplayChancesIndex = DBBase.reader.GetOrdinal( "ShowReplayChances" );
				var nShowReplayGoalsIndex = DBBase.reader.GetOrdinal( "ShowReplayGoals" );
				var nMatchAnnouncementIndex = DBBase.reader.GetOrdinal( "MatchAnnouncement" );
				var nMatchReportIndex = DBBase.reader.GetOrdinal( "MatchReport" );
				var nMatchEvaluationIndex = DBBase.reader.GetOrdinal( "MatchEvaluation" );
				var nTrainingIndex = DBBase.reader.GetOrdinal( "Training" );
				var nShowPallinosHintsIndex = DBBase.reader.GetOrdinal( "ShowPallinosHints" );
				var nShowMoodAndPatienceIndex = DBBase.reader.GetOrdinal( "ShowMoodAndPatience" );
				var nStartWeekInManagerOfficeIndex = DBBase.reader.GetOrdinal( "StartWeekInManagerOffice" );
				var nMyPageDataIndex = DBBase.reader.GetOrdinal( "MyPageData" );
				var nInboxCategoryFiltersIndex = DBBase.reader.GetOrdinal( "InboxCategoryFilters" );

				while ( DBBase.reader.Read() )
				{
					var userID = DBBase.reader.GetInt32( nUserIDIndex );
					var weekroutineSpeedIndex = DBBase.reader.GetInt32( nWeekroutineSpeedIndex );
					var coTrainerKeepFormationIndex = DBBase.reader.GetInt32( nCoTrainerKeepFormationIndex );
					var squadWinPremiumIndex = DBBase.reader.GetInt32( nSquadWinPremiumIndex );
					var paySquadWinPremiumIndex = DBBase.reader.GetInt32( nPaySquadWinPremiumIndex );
					var automaticCommitmentReductionIndex = DBBase.reader.GetInt32( nAutomaticCommitmentReductionIndex );
					var selectedPlayStyleIndex = DBBase.reader.GetInt32( nSelectedPlayStyleIndex );
					var selectedCommitmentIndex = DBBase.reader.GetInt32( nSelectedCommitmentIndex );
					var selectedPlayingTechniqueIndex = DBBase.reader.GetInt32( nSelectedPlayingTechniqueIndex );
					var selectedRoughnessIndex = DBBase.reader.GetInt32( nSelectedRoughnessIndex );
					var selectedHoldingPositionIndex = DBBase.reader.GetInt32( nSelectedHoldingPositionIndex );
					var selectedFormationYouthIndex = DBBase.reader.GetInt32( nSelectedFormationYouthIndex );
					var selectedYouthTrainingFocusIndex = DBBase.reader.GetInt32( nSelectedYouthTrainingFocusIndex );
					var youthCampDate = DBBase.reader.GetDateTime( nYouthCampDateIndex );
					var youthDayDate = DBBase.reader.GetDateTime( nYouthDayDateIndex );
					var selectedPlayStyleU23IndexId = DBBase.reader.GetInt32( nSelectedPlayStyleU23Index );
					var isU23PlaystyleDifferentId = DBBase.reader.GetBoolean( nIsU23PlaystyleDifferentIndex );
					var u23LineUpPresetsId = DBBase.reader.GetInt32( nU23LineUpPresetsIndex );
					var mailDeletionType = DBBase.reader.GetInt32( nMailDeletionTypeIndex );
					var displayDaily = DBBase.reader.GetInt32( nDisplayDailyIndex );
					var displayClubOfferings = DBBase.reader.GetInt32( nDisplayClubOfferingsIndex );
					var interactiveMatchday = DBBase.reader.GetInt32( nInteractiveMatchdayIndex );
					var showReplayChances = DBBase.reader.GetInt32( nShowReplayChancesIndex );
					var showReplayGoals = DBBase.reader.GetInt32( nShowReplayGoalsIndex );
					var matchAnnouncement = DBBase.reader.GetInt32( nMatchAnnouncementIndex );
					var matchReport = DBBase.reader.GetInt32( nMatchReportIndex );
					var matchEvaluation = DBBase.reader.GetInt32( nMatchEvaluationIndex );
					var training = DBBase.reader.GetInt32( nTrainingIndex );
					var showPallinosHints = DBBase.reader.GetInt32( nShowPallinosHintsIndex );
					var showMoodAndPatience = DBBase.reader.GetInt32( nShowMoodAndPatienceIndex );
					var startWeekInManagerOffice = DBBase.reader.GetInt32( nStartWeekInManagerOfficeIndex );
					var myPageData = DBBase.reader.GetString( nMyPageDataIndex );
					var inboxCategoryFilters = DBBase.reader.GetString( nInboxCategoryFiltersIndex );

					if ( internalData.Users != null && internalData.Users.ContainsKey( userID ))
					{
						User loadedUser = internalData.Users[userID];
						loadedUser.userSettings.WeekroutineSpeed = weekroutineSpeedIndex;
						loadedUser.userSettings.SetCoTrainerShouldKeepFormationInLineUp( coTrainerKeepFormationIndex == 1 );
						// The index picks the premium amount, and the index is also kept. Example:
						// index 2 passes SquadWinPremium[2] converted to decimal, 2, and whether
						// PaySquadWinPremium was 1. An index outside the array throws.
						loadedUser.userSettings.SetPremiere( Convert.ToDecimal( GameDesignData.TacticsSettings.SquadWinPremium[squadWinPremiumIndex] ), squadWinPremiumIndex, paySquadWinPremiumIndex == 1 );
						loadedUser.userSettings.SetAutomaticCommitmentReduction( automaticCommitmentReductionIndex == 1 );
						loadedUser.userSettings.SelectedPlayStyle = ( Enums.Tactics.PlayStyle.ID )selectedPlayStyleIndex;
						loadedUser.userSettings.SelectedCommitment = ( Enums.Tactics.Commitments )selectedCommitmentIndex;
						loadedUser.userSettings.SelectedPlayingTechnique = ( Enums.Tactics.PlayingTechniques )selectedPlayingTechniqueIndex;
						loadedUser.userSettings.SelectedRoughness = ( Enums.Tactics.RoughnessLevels )selectedRoughnessIndex;
						loadedUser.userSettings.SelectedHoldingPosition = ( Enums.Tactics.HoldingPositions )selectedHoldingPositionIndex;
						// The stored integer is wrapped as a FormationID, not cast to an enum like
						// the tactic fields above.
						loadedUser.userSettings.selectedFormationYouth = new FormationID( selectedFormationYouthIndex );
						loadedUser.userSettings.SelectedYouthTrainingFocus = ( Enums.Tactics.YouthTrainingFocus )selectedYouthTrainingFocusIndex;
						loadedUser.userSettings.youthCampDate = youthCampDate;
						loadedUser.userSettings.youthDayDate = youthDayDate;
						loadedUser.userSettings.SelectedPlayStyleU23 = ( Enums.Tactics.PlayStyle.ID )selectedPlayStyleU23IndexId;
						loadedUser.userSettings.isU23PlaystyleDifferent = isU23PlaystyleDifferentId;
						loadedUser.userSettings.U23LineUpPresets = u23LineUpPresetsId;
						loadedUser.userSettings.mailDeletionType = ( CoreSystem.DeleteMailAutomatically )mailDeletionType;
						// Transfer and match-day window options are dictionary entries keyed by
						// enum. Each one is set from its own column, using the same rule that 1
						// means true.
						loadedUser.userSettings.TransferDisplayOptions[TransferDisplaySettings.DisplayDaily] = displayDaily == 1;
						loadedUser.userSettings.TransferDisplayOptions[TransferDisplaySettings.DisplayClubOfferings] = displayClubOfferings == 1;
						loadedUser.userSettings.MatchDayWindowOptions[MatchDayWindows.Match] = interactiveMatchday == 1;
						loadedUser.userSettings.ShowReplayChances = showReplayChances == 1;
						loadedUser.userSettings.ShowReplayGoals = showReplayGoals == 1;
						loadedUser.userSettings.MatchDayWindowOptions[MatchDayWindows.MatchAnnouncement] = matchAnnouncement == 1;
						loadedUser.userSettings.MatchDayWindowOptions[MatchDayWindows.MatchReport] = matchReport == 1;
						loadedUser.userSettings.MatchDayWindowOptions[MatchDayWindows.MatchEvaluation] = matchEvaluation == 1;
						loadedUser.userSettings.MatchDayWindowOptions[MatchDayWindows.Training] = training == 1;
						loadedUser.userSettings.ShowPallinosHints = showPallinosHints == 1;
						loadedUser.userSettings.ShowMoodAndPatienceDuringNegotiation = showMoodAndPatience == 1;
						loadedUser.userSettings.WeekRoutineOptions[WeekRoutine.StartWeekInManagerOffice] = startWeekInManagerOffice == 1;

						//Create my page data from saved string of form "data1_data2_data3_data4"
						int windowID = -1;
						// An empty string means no saved windows, and the reader is skipped.
						if (myPageData != string.Empty)
						{
							using (SaveStringReader reader1 = new SaveStringReader(myPageData))
							{
								// Reads window IDs one by one until ReadInt throws. The catch
								// turns that exception into -1, which ends the loop. Every ID read
								// before that point is cast to a window and added.
								do
								{
									try
									{
										windowID = reader1.ReadInt();
										loadedUser.userSettings.MyPageSettings.Add((MyPageView.CustomWindows)windowID);    
									}
									catch (Exception e)
									{
										windowID = -1;
									}

								} while (windowID != -1);
							}
						}
						//create inbox category filters from saved string or form "data1_data2_data3_..."
						
						if (inboxCategoryFilters != string.Empty)
						{
							// The saved list must have at least as many entries as there are
							// filter categories, because filter i is set from filters[i]. Example:
							// with 5 categories and 6 saved values, the sixth is ignored. With
							// only 4 saved values, indexing the fifth throws.
							using (SaveStringReader reader1 = new SaveStringReader(inboxCategoryFilters))
							{
								List<bool> filters = reader1.ReadBoolList();

								for (int i = 0; i < loadedUser.userSettings.InboxCategoryFilters.Count; i++)
								{
									loadedUser.userSettings.InboxCategoryFilters[(CoreSystem.InboxCategory)i] = filters[i];		
								}
							}	
						}
					}
					else
					{
						// A settings row without a matching user is skipped after this log entry.
						Debug.LogError("Error: Loaded user settings from database for user id: " + userID + " but this user does not exists or is not loaded properly(yet)!");
					}
				}
			}
		}

		QueryRuntimes.Add("UserSettings", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read User Settings" );
	}

    /// <summary>
    /// Creates a two-slot jersey array for each home jersey ID and puts the home jersey in slot 0.
    /// GetJerseysAway fills slot 1 afterwards.
    /// </summary>
    private void GetJerseysHome()
    {
        sWatch.StartStopwatch();
        IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd;
        using (dbcmd)
        {
            string sql = "SELECT * FROM jerseysHome";
            DBBase.dbcmd.CommandText = sql;
            IDataReader reader = DBBase.dbcmd.ExecuteReader();
            DBBase.reader = reader;
            using (reader)
            {
                while (DBBase.reader.Read())
                {
                    var loadHelper = new Jersey();

                    // Load reads the current row straight from the shared reader, not from a
                    // DataRow.
                    if (loadHelper.Load(DBBase.reader, internalData))
                    {
                        internalData.Jerseys.Add(loadHelper.ID, new Jersey[2]);
                        internalData.Jerseys[loadHelper.ID][0] = loadHelper;
                    }
                }
            }
        }

        QueryRuntimes.Add("Home Jerseys", sWatch.GetTotalMiliSeconds());
        Debugstring += sWatch.EndStopwatch("RunTime DB Read Home Jerseys ");
    }

    /// <summary>
    /// Fills slot 1 of the arrays that the home loader created. An away jersey whose ID had no home
    /// row has no array to go into, so the indexer fails.
    /// </summary>
    private void GetJerseysAway()
    {
        sWatch.StartStopwatch();
        IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd;
        using (dbcmd)
        {
            string sql = "SELECT * FROM jerseysAway";
            DBBase.dbcmd.CommandText = sql;
            IDataReader reader = DBBase.dbcmd.ExecuteReader();
            DBBase.reader = reader;
            using (reader)
            {
                while (DBBase.reader.Read())
                {
                    var loadHelper = new Jersey();

                    if (loadHelper.Load(DBBase.reader, internalData))
                    {
                        internalData.Jerseys[loadHelper.ID][1] = loadHelper;
                    }
                }
            }
        }

        QueryRuntimes.Add("Away Jerseys", sWatch.GetTotalMiliSeconds());
        Debugstring += sWatch.EndStopwatch("RunTime DB Read Away Jerseys ");
    }

    /// <summary>
    /// Builds each user's custom home or away jersey from pattern and color IDs, and keys the pair
    /// by the User object. Each userID must already be in Users, because it is looked up through
    /// the indexer.
    /// </summary>
    private void GetUserJerseys()
    {
        sWatch.StartStopwatch();
        IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
        DBBase.dbcmd = dbcmd;
        using (dbcmd)
        {
            var sql = "SELECT * FROM userjerseys";
            DBBase.dbcmd.CommandText = sql;
            IDataReader reader = DBBase.dbcmd.ExecuteReader();
            DBBase.reader = reader;
            using (reader)
            {
                var nUserHomeIDIndex = DBBase.reader.GetOrdinal("UserID");
                var nHomeJerseyIndex = DBBase.reader.GetOrdinal("HomeJersey");
                var nJPatternIDIndex = DBBase.reader.GetOrdinal("jPatternID");
                var nTPatternIDIndex = DBBase.reader.GetOrdinal("tPatternID");
                var nSPatternIDIndex = DBBase.reader.GetOrdinal("sPatternID");
                var nJColorIndex = DBBase.reader.GetOrdinal("jColor");
                var nTColorIndex = DBBase.reader.GetOrdinal("tColor");
                var nSColorIndex = DBBase.reader.GetOrdinal("sColor");
                var nJPatternColorIndex = DBBase.reader.GetOrdinal("jPatternColor");
                var nTPatternColorIndex = DBBase.reader.GetOrdinal("tPatternColor");
                var nSPatternColorIndex = DBBase.reader.GetOrdinal("sPatternColor");

                while (DBBase.reader.Read())
                {
                    var userID = DBBase.reader.GetInt32(nUserHomeIDIndex);
                    var homeJersey = DBBase.reader.GetInt32(nHomeJerseyIndex);
                    var jPattern = DBBase.reader.GetInt32(nJPatternIDIndex);
                    var tPattern = DBBase.reader.GetInt32(nTPatternIDIndex);
                    var sPattern = DBBase.reader.GetInt32(nSPatternIDIndex);
                    var jColor = DBBase.reader.GetInt32(nJColorIndex);
                    var tColor = DBBase.reader.GetInt32(nTColorIndex);
                    var sColor = DBBase.reader.GetInt32(nSColorIndex);
                    var jpColor = DBBase.reader.GetInt32(nJPatternColorIndex);
                    var tpColor = DBBase.reader.GetInt32(nTPatternColorIndex);
                    var spColor = DBBase.reader.GetInt32(nSPatternColorIndex);

                    JerseyUser userJersey = new JerseyUser();
                    userJersey.JerseyColorID = jColor;
                    userJersey.ShortsColorID = tColor;
                    userJersey.SocksColorID = sColor;
                    userJersey.BaseColorID = jpColor;
                    userJersey.BaseColorID = tpColor;
                    userJersey.BaseColorID = spColor;
                    userJersey.JerseyPattern = jPattern;
                    userJersey.ShortsPattern = tPattern;
                    userJersey.SocksPattern = sPattern;

                    // The first row for a user creates that user's two-slot array. Later rows
                    // reuse it.
                    if (internalData.UserJerseys.ContainsKey(internalData.Users[userID]) == false)
                    {
                        internalData.UserJerseys.Add(internalData.Users[userID], new JerseyUser[2]);
                    }

                    // HomeJersey is used directly as the array index, so it must be 0 or 1. Any
                    // other value is outside the two-element array.
                    internalData.UserJerseys[internalData.Users[userID]][homeJersey] = userJersey;
                }
            }
        }

        QueryRuntimes.Add("User Jerseys", sWatch.GetTotalMiliSeconds());
        Debugstring += sWatch.EndStopwatch("RunTime DB Read User Jerseys ");
    }

    /// <summary>
    /// Loads the stadiums and attaches each one to its club. The count includes stadiums that
    /// loaded but whose club was not found, so it can be larger than the number actually attached.
    /// </summary>
    private void GetStadium()
    {
        Stopwatch stopWatchStadium = new Stopwatch();
        stopWatchStadium.Start();
        var count = 0;
        using ( System.Data.DataTable stadiumData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM stadiums;"))
        {
            foreach (DataRow stadiumRow in stadiumData.Rows)
            {
                var loadHelper = new Stadium();
                if (loadHelper.Load(stadiumRow, internalData))
                {
                    // A stadium is attached only if its club is already loaded, so GetClubs has to
                    // run first for the stadiums to be reachable.
                    if( internalData.Clubs.ContainsKey(loadHelper.ClubID))
                    {
                        internalData.Clubs[loadHelper.ClubID].Stadium = loadHelper;
                    }
                    count++;
                }
            }
        }

        stopWatchStadium.Stop();
        QueryRuntimes.Add("Stadium", stopWatchStadium.ElapsedMilliseconds);
        Debug.Log($"Restored '{count}' objects of type '{typeof(Stadium)}'. Took '{stopWatchStadium.Elapsed.ToString("mm\\:ss\\:fff")}'.");
    }

    /// <summary>
    /// Sorts upgrade rows into three queue maps by UpgradeID range: buildings, interiors and sector
    /// components. Within one key the queue keeps table row order.
    /// </summary>
    private void GetStadiumUpgrades()
    {
        Stopwatch stopWatchStadiumUpgrades = new Stopwatch();
        stopWatchStadiumUpgrades.Start();
        using (System.Data.DataTable stadiumUpgradeTable = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM stadiumUpgrades;"))
        {
            foreach (DataRow stadiumUpgradeRow in stadiumUpgradeTable.Rows)
            {
                StadiumUpgrade stadiumUpgradeData = new StadiumUpgrade();
                if (stadiumUpgradeData.Load(stadiumUpgradeRow, internalData))
                {
                    // IDs below 100 map straight to a building ID. Example: UpgradeID 7 is queued
                    // under BuildingID 7.
                    if (stadiumUpgradeData.UpgradeID < 100)
                    {
						if (internalData.BuildingsUpgrades.ContainsKey( (Stadium.BuildingID)stadiumUpgradeData.UpgradeID ))
						{
							internalData.BuildingsUpgrades[(Stadium.BuildingID)stadiumUpgradeData.UpgradeID].Enqueue(stadiumUpgradeData);
						}
						else
						{
							Queue<StadiumUpgrade> upgrade = new Queue<StadiumUpgrade>();
							upgrade.Enqueue(stadiumUpgradeData);
							internalData.BuildingsUpgrades.Add((Stadium.BuildingID)stadiumUpgradeData.UpgradeID, upgrade);
						}
                    }
                    else if (stadiumUpgradeData.UpgradeID >= 100 && stadiumUpgradeData.UpgradeID < 200)
                    {
						// Example: UpgradeID 104 becomes 4 and is queued under InteriorID 4.
						stadiumUpgradeData.UpgradeID -= 100;// stored with an offset of 100
						if (internalData.InteriorUpgrades.ContainsKey((Stadium.InteriorID)stadiumUpgradeData.UpgradeID))
						{
							internalData.InteriorUpgrades[(Stadium.InteriorID)stadiumUpgradeData.UpgradeID].Enqueue(stadiumUpgradeData);
						}
						else
						{
							Queue<StadiumUpgrade> upgrade = new Queue<StadiumUpgrade>();
							upgrade.Enqueue(stadiumUpgradeData);
							internalData.InteriorUpgrades.Add((Stadium.InteriorID)stadiumUpgradeData.UpgradeID, upgrade);
						}
                    }
                    else if (stadiumUpgradeData.UpgradeID >= 200)
                    {
						// Rows with SectorComponent 2 are loaded a second time as SeatUpgrade, so
						// that queue holds the more specific type.
						if(stadiumUpgradeData.SectorComponent == 2)
						{
							SeatUpgrade loadHelper = new SeatUpgrade();
							loadHelper.Load(stadiumUpgradeRow, internalData);
							stadiumUpgradeData = loadHelper;
						}
						stadiumUpgradeData.UpgradeID -= 200;// stored with an offset of 200
						// The key pairs the sector with the component. Example: UpgradeID 203 with
						// SectorComponent 1 becomes 3, keyed as (SectorID 3, SectorComponentID 1).
						// Tuple keys compare by value, so later rows with the same pair join the
						// same queue.
						var sectorUpgradeID = new Tuple<Stadium.SectorID, Stadium.SectorComponentID>((Stadium.SectorID)stadiumUpgradeData.UpgradeID, (Stadium.SectorComponentID)stadiumUpgradeData.SectorComponent);
						if (internalData.SectorUpgrades.ContainsKey(sectorUpgradeID))
                        {
                            internalData.SectorUpgrades[sectorUpgradeID].Enqueue(stadiumUpgradeData);
                        }
                        else
                        {
                            Queue<StadiumUpgrade> upgrade = new Queue<StadiumUpgrade>();
                            upgrade.Enqueue(stadiumUpgradeData);
                            internalData.SectorUpgrades.Add(sectorUpgradeID, upgrade);
                        }
                    }
                }
            }
        }

        stopWatchStadiumUpgrades.Stop();
        QueryRuntimes.Add("StadiumUpgrades", stopWatchStadiumUpgrades.ElapsedMilliseconds);
    }

    /// <summary>
    /// Turns each upgradable row into the type that its UpgradeID range selects, in blocks of 100:
    /// building, interior, sector, roof, security, and seats at 500 and above. Each type has its
    /// own collection, and the raw ID is not reduced here.
    /// </summary>
    private void GetUpgradables()
    {
        Stopwatch stopWatchUpgradable = new Stopwatch();
        stopWatchUpgradable.Start();
        using (System.Data.DataTable upgradableData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM upgradables;"))
        {
            foreach (DataRow upgradableRow in upgradableData.Rows)
            {
                int upgradeId = Convert.ToInt32(upgradableRow["UpgradeID"]);

                if (upgradeId < 100)
                {
                    var loadHelper = new Building();
                    if (loadHelper.Load(upgradableRow, internalData))
                    {
                        internalData.Buildings.Add(loadHelper.BuildingID, loadHelper);
                    }
                }
                else if (upgradeId >= 100 && upgradeId < 200)
                {
                    var loadHelper = new Interior();
                    if (loadHelper.Load(upgradableRow, internalData))
                    {
                        internalData.Interior.Add(loadHelper.InteriorID, loadHelper);
                    }
                }
                else if (upgradeId >= 200 && upgradeId < 300)
                {
                    var loadHelper = new Sector();
                    if (loadHelper.Load(upgradableRow, internalData))
                    {
                        internalData.Sectors.Add(loadHelper.SectorID, loadHelper);
                    }
                }
                else if (upgradeId >= 300 && upgradeId < 400)
                {
                    var loadHelper = new Roofs();
                    if (loadHelper.Load(upgradableRow, internalData))
                    {
                        internalData.Roofs.Add(loadHelper.sector, loadHelper);
                    }
                }
                else if (upgradeId >= 400 && upgradeId < 500)
                {
                    var loadHelper = new Security();
                    if (loadHelper.Load(upgradableRow, internalData))
                    {
                        internalData.Security.Add(loadHelper.sector, loadHelper);
                    }
                }
                else if (upgradeId >= 500)
                {
                    var loadHelper = new Seats();
                    if (loadHelper.Load(upgradableRow, internalData))
                    {
                        // Several seat rows may share a sector, so seats are kept per sector under
                        // a running index. Example: three seat rows for one sector get keys 0, 1
                        // and 2, in row order.
                        if (internalData.Seats.ContainsKey(loadHelper.sector))
                        {
                            internalData.Seats[loadHelper.sector].Add(internalData.Seats[loadHelper.sector].Count, loadHelper);
                        }
                        else
                        {
                            Dictionary<int, Seats> newDictionary = new Dictionary<int, Seats>();
                            newDictionary.Add(0, loadHelper);
                            internalData.Seats.Add(loadHelper.sector, newDictionary);
                        }
                    }
                }
            }
        }

        stopWatchUpgradable.Stop();
        QueryRuntimes.Add("Upgradables", stopWatchUpgradable.ElapsedMilliseconds);
    }
    
    /// <summary>
    /// Reads the first row of initialSeasonData into the static GameDesignData.SeasonData.
    /// LoadKickerContracts later reads StartDate from it, so this has to run before that loader.
    /// </summary>
    private void GetSeasonData()
    {
        Stopwatch stopWatchUpgradable = new Stopwatch();
        stopWatchUpgradable.Start();
        using (System.Data.DataTable modelData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM initialSeasonData LIMIT 1"))
        {
            var loadHelper = new SeasonData();
            // An empty table makes Rows[0] throw. If Load returns false, the previous SeasonData
            // stays in place.
            if (loadHelper.Load(modelData.Rows[0], internalData))
            {
                GameDesignData.SeasonData = loadHelper;
            }
        }

        stopWatchUpgradable.Stop();
        QueryRuntimes.Add("SeasonData", stopWatchUpgradable.ElapsedMilliseconds);
        Debug.Log($"Restored '{1}' objects of type '{GameDesignData.SeasonData.GetType()}'. Took '{stopWatchUpgradable.Elapsed.ToString("mm\\:ss\\:fff")}'.");
    }
    
    /// <summary>
    /// Loads only countries whose FMZockerID is set, keyed by country ID. GetLeagues, GetClubs and
    /// GetStaff look countries up by this key.
    /// </summary>
    private void GetCountries()
    {
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();
        using (System.Data.DataTable modelData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM countries WHERE FMZockerID IS NOT NULL"))
        {
            foreach (DataRow row in modelData.Rows)
            {
                var loadHelper = new Country();
                if (loadHelper.Load(row, internalData))
                {
                    internalData.Countries.Add(loadHelper.ID, loadHelper);
                }
            }
        }

        stopWatch.Stop();
        QueryRuntimes.Add("Countries", stopWatch.ElapsedMilliseconds);
        Debug.Log($"Restored '{internalData.Countries.Keys.Count}' objects of type '{internalData.Countries.GetType().GetGenericArguments()[1]}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
    }

    /// <summary>
    /// Loads the country regions keyed by their Area value cast to int.
    /// </summary>
    private void GetCountryRegions()
    {
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();
        using (System.Data.DataTable modelData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM countryRegions;"))
        {
            foreach (DataRow row in modelData.Rows)
            {
                var loadHelper = new CountryRegion();
                if (loadHelper.Load(row, internalData))
                {
                    internalData.CountryRegions.Add((int) loadHelper.Area, loadHelper);
                }
            }
        }

        stopWatch.Stop();
        QueryRuntimes.Add("countryRegions", stopWatch.ElapsedMilliseconds);
        Debug.Log($"Restored '{internalData.Countries.Keys.Count}' objects of type '{internalData.Countries.GetType().GetGenericArguments()[1]}'. Took '{stopWatch.Elapsed.ToString("mm\\:ss\\:fff")}'.");
    }

	/// <summary>
	/// Loads club chairmen keyed by club ID. GetClubs looks each club's chairman up by that ID, so
	/// this loader must run first.
	/// </summary>
	private void GetChairmen()
	{
		Stopwatch stopWatchChairmen = new Stopwatch();
		stopWatchChairmen.Start();

		using ( System.Data.DataTable chairmenData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM chairmen;" ) )
		{
			foreach ( DataRow chairRow in chairmenData.Rows )
			{
				var loadHelper = new ClubChairmen();
				if (loadHelper.Load(chairRow, internalData ))
				{
					internalData.Chairmen.Add(loadHelper.ClubID, loadHelper);
				}
				else
				{
                    Debug.Log("Olli Debug chairmen : not loaded");
                }
			}
		}
		
		stopWatchChairmen.Stop();
		QueryRuntimes.Add("Chairmen", stopWatchChairmen.ElapsedMilliseconds);
		Debug.Log($"Restored '{internalData.Chairmen.Keys.Count}' objects of type '{internalData.Chairmen.GetType().GetGenericArguments()[1]}'. Took '{stopWatchChairmen.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

    /// <summary>
    /// Loads the clubs, gives each its chairman, and places each club in its current league and in
    /// that league's contender list for slot 0. This reads Chairmen, Countries and each country's
    /// leagues, so GetChairmen, GetCountries and GetLeagues must run before it.
    /// </summary>
    private void GetClubs()
	{
		Stopwatch stopWatchClubs = new Stopwatch();
		stopWatchClubs.Start();

		using ( System.Data.DataTable clubsData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM clubs;" ))
		{
			foreach ( DataRow clubRow in clubsData.Rows )
			{
				Club loadHelper = new Club();
				if ( loadHelper.Load( clubRow, internalData ) )
				{
					// The chairman is looked up through the indexer, so every club that loads
					// needs a chairman row with the same ID.
					loadHelper.Chairmen = internalData.Chairmen[loadHelper.ID]; 
					internalData.Clubs.Add(loadHelper.ID, loadHelper);
					// A club whose nation was not loaded is still added, but it gets no league and
					// no contender entry.
					if (internalData.Countries.ContainsKey(loadHelper.NationID))
					{
						foreach ( var clubleague in internalData.Countries[loadHelper.NationID].leagues )
						{
                            // Only the professional squad's league counts. Its ID is compared
                            // against each league of the club's country.
                            if ( clubleague.ID == loadHelper.Squads[Club.SquadType.Professional].CurrentLeagueID )
							{
								// The first club found for a league creates that league's
								// contender list in slot 0. Later clubs are appended to it.
								if (! internalData.CompData.SeasonalContenders[0].ContainsKey(clubleague.ID))
								{
									internalData.CompData.SeasonalContenders[0].Add( clubleague.ID, new List<Club>() );
								}
                                internalData.Clubs[loadHelper.ID].CurrentLeague = clubleague;
                                internalData.CompData.SeasonalContenders[0][clubleague.ID].Add(internalData.Clubs[loadHelper.ID]);
							}
						}
					}
				}
			}
		}
		
		stopWatchClubs.Stop();
		QueryRuntimes.Add("Clubs", stopWatchClubs.ElapsedMilliseconds);
		Debug.Log($"Restored '{internalData.Clubs.Keys.Count}' objects of type '{internalData.Clubs.GetType().GetGenericArguments()[1]}'. Took '{stopWatchClubs.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
    }
    

    /// <summary>
    /// Loads each squad, attaches it to its club, and keeps the first squad seen for each squad ID.
    /// </summary>
    private void GetSquads()
    {
        Stopwatch stopWatchSquads = new Stopwatch();
        stopWatchSquads.Start();

        using (System.Data.DataTable squadsData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM squads;"))
        {
            foreach (DataRow squadRow in squadsData.Rows)
            {
                int clubID = Convert.ToInt32(squadRow["ClubID"]);
                // The club must already be loaded, or the indexer fails. The squad starts as
                // Professional before Load reads the row.
                Squad loadHelper = new Squad(internalData.Clubs[clubID], Club.SquadType.Professional);

                if (loadHelper.Load(squadRow, internalData))
                {
                    // A repeated squad ID keeps the first squad, and the later one is dropped.
                    if (internalData.Squads.ContainsKey(loadHelper.ID) == false)
                    {
                        internalData.Squads.Add(loadHelper.ID, loadHelper);
                    }
                }
            }
        }

        stopWatchSquads.Stop();
        QueryRuntimes.Add("Squads", stopWatchSquads.ElapsedMilliseconds);
        Debug.Log($"Restored '{internalData.Squads.Keys.Count}' objects of type '{internalData.Squads.GetType().GetGenericArguments()[1]}'. Took '{stopWatchSquads.Elapsed.ToString("mm\\:ss\\:fff")}'.");
    }
    
	/// <summary>
	/// Loads inbox entries and files each one under its user and day. Entries of users who are not
	/// loaded are dropped.
	/// </summary>
	private void GetInboxData()
	{
		Stopwatch stopWatchInboxData = new Stopwatch();
		stopWatchInboxData.Start();

		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM inboxDataContainers;" ) )
		{
			foreach ( DataRow row in modelData.Rows )
			{
				Inbox.InboxDataContainer loadHelper = new Inbox.InboxDataContainer();
				if ( loadHelper.Load( row, internalData ) )
				{
					// The base container reads the row, and RealContainer is the concrete subtype
					// built from it. From here on, that subtype is what gets stored.
					loadHelper = loadHelper.RealContainer; // Polymorphic switch!!
					if ( internalData.Users.Keys.Contains( loadHelper.UserID ) )
					{
						// The first entry for a day creates that day's list. Later entries for the
						// same day are appended in row order.
						if ( internalData.Users[loadHelper.UserID].InboxItems.Keys.Contains( loadHelper.DayID ) )
						{
							internalData.Users[loadHelper.UserID].InboxItems[loadHelper.DayID].Add( loadHelper );
						}
						else
						{
							internalData.Users[loadHelper.UserID].InboxItems.Add( loadHelper.DayID, new List<Inbox.InboxDataContainer>() { loadHelper } );
						}
					}
				}
			}
		}
		
		stopWatchInboxData.Stop();
		QueryRuntimes.Add("InboxDataContainers", stopWatchInboxData.ElapsedMilliseconds);
	}

	/// <summary>
	/// Gives each loaded user a fresh ticket data holder built from their row. With several rows
	/// for one user, the last one wins. No timing is recorded.
	/// </summary>
	private void GetTicketDataHolderData()
	{
		Stopwatch stopWatchTicketDataHolder = new Stopwatch();
		stopWatchTicketDataHolder.Start();
		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM ticketDataHolder;" ) )
		{
			foreach ( DataRow row in modelData.Rows )
			{
				var userID = Convert.ToInt32( row["UserID"] );

				if ( internalData.Users != null && internalData.Users.ContainsKey( userID ) )
				{
					internalData.Users[userID].ticketDataHolder = new TicketDataHolder();
					internalData.Users[userID].ticketDataHolder.Load(row, internalData);
				}
			}
		}
	}

	/// <summary>
	/// Same pattern as the ticket loader, for merchandise user settings. A fresh object is created
	/// for each row, so the last row for a user wins.
	/// </summary>
	private void GetMerchandiseUserSettings()
	{
		Stopwatch stopWatchTicketDataHolder = new Stopwatch();
		stopWatchTicketDataHolder.Start();
		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM merchandiseUserSettings;" ) )
		{
			foreach ( DataRow row in modelData.Rows )
			{
				var userID = Convert.ToInt32( row["UserID"] );

				if ( internalData.Users != null && internalData.Users.ContainsKey( userID ) )
				{
					internalData.Users[userID].merchUserSettings = new MerchandiseUserSettings();
					internalData.Users[userID].merchUserSettings.Load(row, internalData);
				}
			}
		}
	}

    /// <summary>
    /// Appends each loaded merchandise product to its user's ProductListHolder. Rows of users who
    /// are not loaded are skipped before Load is called.
    /// </summary>
    private void GetMerchandiseProducts()
    {
        Stopwatch stopWatchTicketDataHolder = new Stopwatch();
        stopWatchTicketDataHolder.Start();
        using (System.Data.DataTable modelData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM merchandiseProducts;"))
        {
            foreach (DataRow row in modelData.Rows)
            {
                var userID = Convert.ToInt32(row["UserID"]);

                if (internalData.Users != null && internalData.Users.ContainsKey(userID))
                {
                    MerchandiseProduct loadHelper = new MerchandiseProduct();
					if ( loadHelper.Load( row, internalData ) )
					{
						internalData.Users[userID].ProductListHolder.Add( loadHelper );
					}
                }
            }
        }
    }

    /// <summary>
    /// Loads kickers whose native country ID is 1 or higher, keyed by ID. The query names its
    /// columns explicitly, so Kicker.Load sees only those columns. Contracts, injuries, training
    /// progress, side positions and mentoring all look kickers up by this key.
    /// </summary>
    private void GetKickers()
    {
        Stopwatch stopWatchKickers = new Stopwatch();
        stopWatchKickers.Start();

        using (System.Data.DataTable kickerData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT ID,Forename,Lastname,FaceID,Birthdate,Age,Position,Strength," +
                                                                                "Talent,CurrentClubID,NativeCountryIDFMZocker,Transfer,Training,Morale,Stamina," +
                                                                                "Freshness,SquadNumber, Ethnos, CurrentSquadID, HasAcademySeat, HasMentoringSeat, NegotiationWaitingDays, Favorited, MarketWorth, TrainingPosition, SelectedMentorID," +
                                                                                " SpecialTraining, Traits, FootPreference FROM kickers WHERE NativeCountryIDFMZocker >= 1;"))
        {
            foreach (DataRow kickerRow in kickerData.Rows)
            {
                Kicker loadHelper = new Kicker();
                if (loadHelper.Load(kickerRow, internalData))
                {
                    internalData.Kickers.Add(loadHelper.ID, loadHelper);
                }
            }
        }

        stopWatchKickers.Stop();
        QueryRuntimes.Add("Kickers", stopWatchKickers.ElapsedMilliseconds);
        Debug.Log($"Restored '{internalData.Kickers.Keys.Count}' objects of type '{internalData.Kickers.GetType().GetGenericArguments()[1]}'. Took '{stopWatchKickers.Elapsed.ToString("mm\\:ss\\:fff")}'.");
    }
    
	/// <summary>
	/// Re-attaches stored injuries to their kickers through the injury manager. The manager is
	/// created first if GameManager has none yet.
	/// </summary>
	private void LoadKickerInjuries()
	{
		if (GameManager.Instance.InjuryMgr == null)
		{
			GameManager.Instance.InjuryMgr = InjuryManager.Instantiate();
		}
		
		Stopwatch stopWatchInjury = new Stopwatch();
		stopWatchInjury.Start();

		var count = 0;
		using ( System.Data.DataTable injuryData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM kickerInjuries;" ) )
		{
			foreach ( DataRow injuryRow in injuryData.Rows )
			{
				var loadHelper = new Injury();
				if ( loadHelper.Load( injuryRow, internalData ) )
				{			
					var kickerID = Convert.ToInt32( injuryRow["KickerID"]);
					GameManager.Instance.InjuryMgr.AddDeserializedInjuryToKicker(kickerID, loadHelper);
					count++;
				}
			}
		}

		stopWatchInjury.Stop();
		// The label is the full type name of Injury, so it cannot collide with the fixed text
		// labels used by other loaders.
		QueryRuntimes.Add(typeof( Injury ).ToString(), stopWatchInjury.ElapsedMilliseconds);
		Debug.Log($"Restored '{count}' objects of type '{typeof( Injury )}'. Took '{stopWatchInjury.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Restores every stored contract onto its kicker, registers loaned kickers with the club they
	/// are lent to, and records the highest contract ID. It then generates a contract for each club
	/// kicker that still has none. It needs Kickers, Clubs, each club's kicker list and
	/// GameDesignData.SeasonData.
	/// </summary>
	private void LoadKickerContracts()
	{
		Stopwatch stopWatchContract = new Stopwatch();
		stopWatchContract.Start();

		var count = 0;
		// Sorting by kicker and start date means each kicker receives contracts oldest first, and
		// AddNewContract sees them in time order.
		using ( System.Data.DataTable contractData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM kickerContracts ORDER BY KickerID, StartDate;" ))
		{
			foreach ( DataRow contractRow in contractData.Rows )
			{
				var loadHelper = KickerContract.MakeEmpty();
				if ( loadHelper.Load( contractRow, internalData ) )
				{
					var kickerID = Convert.ToInt32( contractRow["KickerID"] );
					// The kicker must be loaded, because it is looked up through the indexer.
					loadedContractKicker = internalData.Kickers[kickerID];
					loadedContractKicker.AddNewContract( loadHelper );

					// A kicker whose contracts show a current loan is added once to the borrowing
					// club's LentKicker list. The Contains check prevents repeats when several
					// rows lead to the same loan.
					if ( loadedContractKicker.IsCurrentlyLent( out Club lentTo ) && !lentTo.LentKicker.Contains(loadedContractKicker) )
					{
						lentTo.LentKicker.Add( loadedContractKicker );
					}

					count++;
				}
			}
		}

		using ( System.Data.DataTable highestIDdata = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT MAX(ID) AS highestID FROM kickerContracts;" ) )
		{
			// MAX over an empty table returns NULL, which arrives as DBNull. In that case the
			// counter starts at 0.
			if ( highestIDdata.Rows[0]["highestID"] != DBNull.Value )
			{
				internalData.CurrentHighestKickerContractID = Convert.ToInt32( highestIDdata.Rows[0]["highestID"] );
			}
			else
			{
				internalData.CurrentHighestKickerContractID = 0;
			}
		}

		foreach ( Club club in internalData.Clubs.Values )
		{
			//Generate a contract for kickers which have none
			foreach ( Kicker kicker in club.Kickers )
			{
				// Runs after all stored contracts are in place. Only kickers that still have no
				// current contract get a generated one, dated from the season start.
				if ( kicker.GetCurrentContract() == null )
				{
					KickerGeneratorHelper.GenerateKickerContract( GameDesignData.SeasonData.StartDate, kicker, club);
				}
			}
		}
		stopWatchContract.Stop();
		QueryRuntimes.Add(typeof( KickerContract ).ToString(), stopWatchContract.ElapsedMilliseconds);
		Debug.Log($"Restored '{count}' objects of type '{typeof( KickerContract )}'. Took '{stopWatchContract.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Restores medical notifications into the injury manager's list, creating the manager first if
	/// none exists.
	/// </summary>
	private void LoadInjuriesNotification()
	{
		if (GameManager.Instance.InjuryMgr == null)
		{
			GameManager.Instance.InjuryMgr = InjuryManager.Instantiate();
		}
		
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		var count = 0;
		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM injuriesNotifications;" ) )
		{
			foreach ( DataRow row in modelData.Rows )
			{
				var loadHelper = new MedicalNotification();
				if ( loadHelper.Load( row, internalData ))
				{
					GameManager.Instance.InjuryMgr.NotificationList.Add(loadHelper);
					count++;
				}
			}
		}

		stopWatch.Stop();
		QueryRuntimes.Add(typeof( MedicalNotification ).ToString(), stopWatch.ElapsedMilliseconds);
		Debug.Log($"Restored '{count}' objects of type '{typeof( MedicalNotification )}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Builds all leagues, stores each one in its country's league array, and then links parent
	/// leagues to their child leagues. The links are made only after every league exists, so a
	/// parent can name a child that appears later in the leagues table.
	/// </summary>
	private void GetLeagues()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		var count = 0;

		// Maps a parent league ID to its child IDs. A null list marks a league that has hierarchy
		// rows but no children.
		var hierarchy = new Dictionary<int, List<int>>();

		// build hierarchy structure lazily to prevent definition ordering issues
		using ( System.Data.DataTable data = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM leagueHierarchy;" ) )
		{
			foreach ( DataRow dataRow in data.Rows )
			{
				var parentLeagueId = Convert.ToInt32(dataRow["leagueID"]);
				// The as-cast yields null for a DBNull child. Such a row only registers the
				// parent, with a null child list.
				var childLeagueId = dataRow["childLeagueID"] as int?;

				if (!hierarchy.ContainsKey(parentLeagueId))
                    hierarchy[parentLeagueId] = null;
                // insert into child array or initialize a new
                if (childLeagueId != null)
                {
	                if (!hierarchy.TryGetValue(parentLeagueId, out var children) || children == null)
		                children = hierarchy[parentLeagueId] = new List<int>();
	                var childLeague = (int) childLeagueId;
	                children.Add(childLeague);
                }
			}
		}
		
		var queriedLeagues = new Dictionary<int, ILeague>();
        using (System.Data.DataTable data = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM leagues;"))
        {
            foreach (DataRow dataRow in data.Rows)
            {
                // LeagueLoader chooses and builds the league from the row, and the result is used
                // through ILeague.
                var league = LeagueLoader.LoadLeague(dataRow, internalData);
                
                var type = (int) league.Type;
                // League types of 1 and above go to the slot one lower, and type 0 stays at slot
                // 0. Example: type 3 goes to slot 2. Types 0 and 1 both go to slot 0, where a
                // later row replaces an earlier one.
                var adjustedPosition = type >= 1 ? type - 1 : type;
                internalData.Countries[league.CountryID].leagues.SetValue(league, adjustedPosition);
                
                queriedLeagues[league.ID] = league;
                
                count++;
            }
        }

        foreach (var league in queriedLeagues.Values)
        {
	        // Every loaded league must appear in leagueHierarchy, at least as a parent. A league
	        // that is missing there makes this indexer throw.
	        var children = hierarchy[league.ID];
	        if (children != null)
	        {
		        var childCompetitions = new List<ICompetitionBase>(children.Count);
		        foreach (var childLeagueId in children)
		        {
			        childCompetitions.Add(queriedLeagues[childLeagueId]);
		        }
		        // Children are passed in the order of their hierarchy rows. The parent's
		        // root-league data is then refreshed, now that its children are known.
		        league.SetChildLeagues(childCompetitions, true);
		        league.Ruleset.Finalizer.UpdateRootLeague();
	        }
        }

		stopWatch.Stop();
		QueryRuntimes.Add("Leagues", stopWatch.ElapsedMilliseconds);
		Debug.Log($"Restored '{count}' objects of type '{typeof(League)}'. Took '{stopWatch.Elapsed.ToString("mm\\:ss\\:fff")}'.");
	}

	/// <summary>
	/// Rebuilds each league's per-season statistics list from contestStatistics. Season n lives at
	/// index n - 1. The ordering by competition and season lets the list grow one season at a time.
	/// </summary>
	private void LoadContestStats()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		var count = 0;
		using ( System.Data.DataTable data = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM contestStatistics ORDER BY CompetitionID, Season;" ) )
		{
			foreach ( DataRow dataRow in data.Rows )
			{
				var competitionID = Convert.ToInt32(dataRow["CompetitionID"]);
				var season = Convert.ToInt32(dataRow["Season"]);

				// Every country's leagues are searched for the competition ID. A row whose ID
				// matches no league is skipped without notice.
				foreach (Country country in internalData.Countries.Values)
				{
					var competition = country.leagues.Where(x => x.ID.Equals(competitionID)).FirstOrDefault();
					if (competition != null)
					{
						// A new entry is appended only when the row is for the next season.
						// Example: an empty list and rows for seasons 1 and 2 give one entry each.
						// A season 4 row after season 2 matches neither check and is dropped.
						if (competition.Statistics.Count == season - 1)
						{
							competition.Statistics.Add(new ContestStatistics());
						}

						// When the entry for this season exists, the row is loaded into it and
						// counted. A second row for the same season loads into the same entry
						// again.
						if (competition.Statistics.Count == season)
						{
							competition.Statistics[season - 1].Load(dataRow, internalData);
							count++;
						}
					}
				}
			}
		}

		stopWatch.Stop();
		QueryRuntimes.Add(typeof( ContestStatistics ).ToString(), stopWatch.ElapsedMilliseconds);
		Debug.Log($"Restored '{count}' objects of type '{typeof( ContenderStats )}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'.");
	}

	/// <summary>
	/// Places each club's per-season standing into the matching season of the league's statistics.
	/// LoadContestStats must run first, because it creates the season entries that this loader
	/// indexes.
	/// </summary>
	private void LoadContenderStats()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();


		var count = 0;
		using ( System.Data.DataTable data = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM contenderStatistics ORDER BY CompetitionID, Season;" ) )
		{
			foreach ( DataRow dataRow in data.Rows )
			{
				var competitionID = Convert.ToInt32(dataRow["CompetitionID"]);

				foreach ( Country country in internalData.Countries.Values )
				{
					var competition = country.leagues.Where( x => x.ID.Equals( competitionID ) ).FirstOrDefault();
					if( competition != null )
					{
						var clubID = Convert.ToInt32( dataRow["ClubID"] );
						var season = Convert.ToInt32( dataRow["Season"] );
						var stats = new ContenderStats(competitionID ,season);
						// Rows for seasons that have no entry yet are dropped. Example: with two
						// entries, a season 3 row is skipped, and a season 2 row writes to index
						// 1.
						if (stats.Load( dataRow, internalData ) && competition.Statistics.Count >= season)
						{
							// Assigning through the indexer means a later row for the same club
							// and season replaces the earlier one.
							competition.Statistics[season-1].Standings[clubID] = stats;
							count++;
						}
					}
				}
			}
		}

		stopWatch.Stop();
		QueryRuntimes.Add(typeof( ContenderStats ).ToString(), stopWatch.ElapsedMilliseconds);
		Debug.Log($"Restored '{count}' objects of type '{typeof( ContenderStats )}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'.");
	}

    /// <summary>
    /// Reads the season list ordered by ID into a new dictionary and hands it to SeasonHistory in
    /// one Init call.
    /// </summary>
    private void LoadSeasonHistory()
    {
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();

        var count = 0;
        using (System.Data.DataTable data = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM seasons ORDER BY SeasonID;"))
        {
            Dictionary<int, SeasonHistoryEntry> seasonDictionary = new Dictionary<int, SeasonHistoryEntry>();
            foreach (DataRow dataRow in data.Rows)
            {
                // Dictionary.Add throws ArgumentException if a SeasonID appears twice.
                seasonDictionary.Add(Convert.ToInt32(dataRow["SeasonID"]), new SeasonHistoryEntry(Convert.ToInt32(dataRow["SeasonID"]), Convert.ToInt32(dataRow["Startyear"]), Convert.ToString(dataRow["SeasonName"])));
            }
            internalData.SeasonHistory.Init(seasonDictionary);
        }

        stopWatch.Stop();
        QueryRuntimes.Add(typeof(SeasonHistory).ToString(), stopWatch.ElapsedMilliseconds);
        Debug.Log($"Restored '{count}' objects of type '{typeof(MatchData)}'. Took '{stopWatch.Elapsed.ToString("mm\\:ss\\:fff")}'.");
    }

    /// <summary>
    /// Create new classes for the data of each round.
    /// </summary>
    private void LoadMatchDayStatistics()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		var count = 0;
		// Gathers all non-null leagues of all countries into one lookup by ID, so each row needs
		// only one lookup instead of a country scan. ToDictionary throws if two leagues share an
		// ID.
		Dictionary<int, ICompetitionBase> competitions = internalData.Countries.Values.SelectMany( country => country.leagues.Cast<ICompetitionBase>(), ( country, comp ) => new { country, comp} ).Where( a => a.comp != null ).Select( a => new { a, id = a.comp.ID } ).Select( a => ( a.id, a.a.comp ) ).ToDictionary( t => t.Item1, t => t.Item2 );

		using ( System.Data.DataTable data = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM statistics_matchdays ORDER BY CompetitionID, Season;" ) )
		{
			foreach ( DataRow dataRow in data.Rows )
			{
				var compID = Convert.ToInt32( dataRow["CompetitionID"]);
				bool success = competitions.TryGetValue( compID, out var competition );
                
				if ( success )
				{
					var day = Convert.ToInt32( dataRow["Day"] );
					var season = Convert.ToInt32( dataRow["Season"] );
					// Season n uses index n - 1, so the row is read only when that entry exists.
					if ( competition.Statistics.Count >= season )
					{
						// The first match of a day creates that day's dictionary.
						if ( !competition.Statistics[season - 1].MatchDays.ContainsKey( day ) )
						{
							competition.Statistics[season - 1].MatchDays[day] = new Dictionary<KeyValuePair<int, int>, MatchData>();
						}
						var match = new MatchData();
						if ( match.Load( dataRow, internalData ) )
						{
							// The key is the pair of host and away club IDs from the loaded match.
							// Dictionary.Add throws if the same pairing appears twice on one day.
							competition.Statistics[season - 1].MatchDays[day].Add( new KeyValuePair<int, int>( match.Clubs[0].ID, match.Clubs[1].ID ), match );
							match.Competition = competitions[compID];
							count++;
						}
					}
				}
			}
		}

		stopWatch.Stop();
		QueryRuntimes.Add(typeof( MatchData ).ToString(), stopWatch.ElapsedMilliseconds);
		Debug.Log($"Restored '{count}' objects of type '{typeof( MatchData )}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'.");
	}

	/// <summary>
	/// Loads sponsor templates keyed by their internal ID. Assignment through the indexer lets a
	/// later row replace an earlier one with the same ID.
	/// </summary>
	private void LoadSponsorTemplates()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		var count = 0;
		using (System.Data.DataTable data = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM sponsorTemplates;"))
		{
			foreach (DataRow dataRow in data.Rows)
			{
				var loadHelper = new SponsorTemplate();
				if (loadHelper.Load(dataRow, internalData))
				{
					internalData.SponsorTemplates[loadHelper.internalID] = loadHelper;
					count++;
				}
			}
		}

		stopWatch.Stop();
		QueryRuntimes.Add( typeof( SponsorTemplate ).ToString(), stopWatch.ElapsedMilliseconds );
		Debug.Log( $"Restored '{count}' objects of type '{typeof( SponsorTemplate )}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'.");
	}

	/// <summary>
	/// Creates each sponsor contract as the concrete type named in the row and keys it by contract
	/// ID. Rows are sorted by Accepted in descending order, so they are added in that order.
	/// </summary>
	private void LoadSponsorContracts()
	{
		var stopWatch = new Stopwatch();
		stopWatch.Start();

		var count = 0;

		using (System.Data.DataTable data = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM sponsorContracts ORDER BY Accepted DESC;"))
		{
			foreach (DataRow dataRow in data.Rows)
			{
				try
				{
					// Type.GetType resolves the stored name. A name it cannot resolve returns
					// null, and the row is skipped.
					Type sponsorType = Type.GetType( dataRow[ "TypeName" ].ToString() );
					if ( null != sponsorType )
					{
						// The type must have a public parameterless constructor for Activator to
						// create it.
						var loadHelper = Activator.CreateInstance( sponsorType ) as SponsorContract;
						if ( loadHelper.Load( dataRow, internalData ) )
						{
							internalData.SponsorContracts.Add( loadHelper.ContractID, loadHelper );
							count++;
						}
					}
				}
				catch ( Exception e )
				{
					// Any exception in one row is logged, and the remaining rows still load.
					Debug.Log("BUGTEST " + e);
				}
					 
			}
		}

		stopWatch.Stop();
		QueryRuntimes.Add( typeof( SponsorContract ).ToString(), stopWatch.ElapsedMilliseconds );
		Debug.Log( $"Restored '{count}' objects of type '{typeof( SponsorContract )}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Same type-by-name creation as the contract loader, for sponsor offerings, keyed by the
	/// ContractID of each offering's contract. There is no try block here, so an exception stops
	/// the loader.
	/// </summary>
	private void LoadSponsorOfferings()
	{
		var stopWatch = new Stopwatch();
		stopWatch.Start();

		var count = 0;
		using ( System.Data.DataTable data = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM sponsorOfferings;" ) )
		{
			foreach ( DataRow dataRow in data.Rows )
			{
				Type sponsorType = Type.GetType(dataRow["TypeName"].ToString());
				if (null != sponsorType)
				{
					var loadHelper = Activator.CreateInstance(sponsorType) as Sponsor;
					if( loadHelper.Load(dataRow, internalData))
					{
						internalData.SponsorOfferings.Add(loadHelper.Contract.ContractID, loadHelper);
						count++;
					}
				}
			}
		}
		
		stopWatch.Stop();
		QueryRuntimes.Add( typeof( Sponsor ).ToString(), stopWatch.ElapsedMilliseconds );
		Debug.Log( $"Restored '{count}' objects of type '{typeof( Sponsor )}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}
	
	/// <summary>
	/// Reads the game's global counters through a reader and passes them to Counts.Init.
	/// </summary>
	private void GetCountsData()
	{
		sWatch.StartStopwatch();
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			var sql = "SELECT * FROM counts";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nSeasonsIndex = DBBase.reader.GetOrdinal("Seasons");
				int seasons;
				var nTurnsIndex = DBBase.reader.GetOrdinal("Turns");
				int turns;
				var nSeasonalTurnsIndex = DBBase.reader.GetOrdinal("SeasonalTurns");
				int seasonalTurns;
				var nBankStatementCounterIndex = DBBase.reader.GetOrdinal("BankStatementCounter");
				int bankStatementCounter;
				var nActivePlayerIDIndex = DBBase.reader.GetOrdinal("ActivePlayerID");
				int activePlayerID;

				while ( DBBase.reader.Read() )
				{
					seasons = DBBase.reader.GetInt32(nSeasonsIndex);
					turns = DBBase.reader.GetInt32(nTurnsIndex);
					seasonalTurns = DBBase.reader.GetInt32(nSeasonalTurnsIndex);
					bankStatementCounter = DBBase.reader.GetInt32(nBankStatementCounterIndex);
					activePlayerID = DBBase.reader.GetInt32(nActivePlayerIDIndex);
                    // Init is called once for each row, so with several rows the last row's values
                    // win.
                    internalData.Counts.Init( seasons, turns, seasonalTurns, bankStatementCounter, activePlayerID );
				}
			}
		}
		QueryRuntimes.Add("Counts", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read Counts" );
	}

	/// <summary>
	/// Loads standing orders into a separate collection for each order type, keyed by order ID. A
	/// repeated ID within one type is logged and the duplicate is dropped.
	/// </summary>
	private void GetStandingOrders()
	{
		Stopwatch stopWatchUpgradable = new Stopwatch();
		stopWatchUpgradable.Start();
		using ( System.Data.DataTable standingOrderData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM standingorder;" ) )
		{
			foreach ( DataRow standingOrderRow in standingOrderData.Rows )
			{
				StandingOrder loadHelper = new StandingOrder();
				if ( loadHelper.Load( standingOrderRow, internalData ) )
				{
					// The collection for the order's type is looked up through the indexer, so it
					// must already exist in StandingOrders.
					if ( ! internalData.StandingOrders[loadHelper.Type].ContainsKey( loadHelper.StandingOrderID ) )
					{
						internalData.StandingOrders[loadHelper.Type].Add( loadHelper.StandingOrderID, loadHelper );
					}
					else
					{
						Debug.LogError( "Error: Trying to add StandingOrder object with id: " + loadHelper.StandingOrderID + " of type: " + loadHelper.Type + " to finances data, but an entry with this ID already exists!" );
					}
				}
			}
		}
		
		stopWatchUpgradable.Stop();
		QueryRuntimes.Add("Standing Orders", stopWatchUpgradable.ElapsedMilliseconds);
		Debug.Log($"Restored '{internalData.StandingOrders.Keys.Count}' objects of type '{internalData.StandingOrders.GetType().GetGenericArguments()[1]}'. Took '{stopWatchUpgradable.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Attaches each club's finance data for one season to that club, keyed by season number.
	/// </summary>
	private void LoadFinanceData()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		var count = 0;
		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM financeData;" ) )
		{
			foreach ( DataRow row in modelData.Rows )
			{
				var clubID = Convert.ToInt32( row["ClubID"] );
				var seasonAsInt = Convert.ToInt32( row["Season"] );
				var loadHelper = new FinancesData(clubID, seasonAsInt );
				if ( loadHelper.Load( row, internalData ) )
				{
					// The club must already be loaded. Entries are added with Add, keyed by
					// season.
					internalData.Clubs[clubID].FinanceData.Add( seasonAsInt, loadHelper );
					count++;
				}
			}
		}
		
		stopWatch.Stop();
		QueryRuntimes.Add(typeof( FinancesData ).ToString(), stopWatch.ElapsedMilliseconds);
		Debug.Log($"Restored '{count}' objects of type '{typeof( FinancesData )}'. Took '{stopWatch.Elapsed.ToString( "mm\\:ss\\:fff" )}'." );
	}

	/// <summary>
	/// Rebuilds hired staff or staff candidates, grouped by staff type, as the concrete staff
	/// subclass that the Occupation column selects. It also moves the static staff ID counter past
	/// the largest ID it read, so staff created later do not reuse an ID.
	/// </summary>
	private void GetStaff( bool candidates )
	{
		var largestID = 0;
		sWatch.StartStopwatch();
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			// The table name comes only from the boolean flag, never from outside input.
			var sql = "SELECT * FROM ";
			if ( candidates )
			{
				sql += "staffCandidates";
			}
			else
			{
				sql += "staff";
			}

			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nForenameIndex = DBBase.reader.GetOrdinal( "FirstName" );
				var nLastnameIndex = DBBase.reader.GetOrdinal( "LastName" );
				var nFaceIDIndex = DBBase.reader.GetOrdinal( "Face" );
				var nOccupationIndex = DBBase.reader.GetOrdinal( "Occupation" );
				var nNativeIndex = DBBase.reader.GetOrdinal( "CountryID" );
				var nAgeIndex = DBBase.reader.GetOrdinal( "Age" );
				var nTalentIndex = DBBase.reader.GetOrdinal( "Talent" );
				var nSalaryIndex = DBBase.reader.GetOrdinal( "Salary" );
				var nBonusIndex = DBBase.reader.GetOrdinal( "Bonus" );
				var nStartIndex = DBBase.reader.GetOrdinal( "ContractStart" );
				var nEndIndex = DBBase.reader.GetOrdinal( "ContractEnd" );
				var nSkillsIndex = DBBase.reader.GetOrdinal( "Skills" );
				var nIDIndex = DBBase.reader.GetOrdinal( "ID" );

				while ( DBBase.reader.Read() )
				{
					var firstname = DBBase.reader.GetString( nForenameIndex );
					var lastname = DBBase.reader.GetString( nLastnameIndex );
					var faceID = DBBase.reader.GetInt32( nFaceIDIndex );
					var staffType = ( StaffConfigs.StaffType ) DBBase.reader.GetInt32( nOccupationIndex );
					var age = DBBase.reader.GetInt32( nAgeIndex );
					var nationalityID = DBBase.reader.GetInt32( nNativeIndex );
					var talent = DBBase.reader.GetInt32( nTalentIndex );
					var salary = DBBase.reader.GetInt32( nSalaryIndex );
					var bonus = DBBase.reader.GetInt32( nBonusIndex );
					var start = DBBase.reader.GetInt64( nStartIndex );
					var end = DBBase.reader.GetInt64( nEndIndex );
					var skills = DBBase.reader.GetInt32( nSkillsIndex );
					var id = DBBase.reader.GetInt32( nIDIndex );

					// Tracks the highest ID seen in this table so that the counter can be set
					// after the loop.
					if (id > largestID)
					{
						largestID = id;
					}

					// The nationality must be a loaded country, because it is looked up through
					// the indexer.
					Country native = internalData.Countries[nationalityID];
					Staff loadHelper = null;
					// Each staff type maps to its own subclass. The contract end becomes a CalDate
					// with no season. Only CoTrainer takes two extra arguments, passed here as 0
					// and 0.
					switch ( staffType )
					{
						case StaffConfigs.StaffType.CoTrainer:
							loadHelper = new CoTrainer( firstname, lastname, faceID, native, age, talent, salary, new CalDate( end, EventDefinitions.Season.None ), 0, 0, bonus, id );
							break;
						case StaffConfigs.StaffType.StaminaTrainer:
							loadHelper = new StaminaTrainer( firstname, lastname, faceID, native, age, talent, salary, new CalDate( end, EventDefinitions.Season.None ), bonus, id );
							break;
						case StaffConfigs.StaffType.GoalkeeperTrainer:
							loadHelper = new GoalkeeperTrainer( firstname, lastname, faceID, native, age, talent, salary, new CalDate( end, EventDefinitions.Season.None ), bonus, id );
							break;
						case StaffConfigs.StaffType.YouthTrainer:
							loadHelper = new YouthTrainer( firstname, lastname, faceID, native, age, talent, salary, new CalDate( end, EventDefinitions.Season.None ), bonus, id );
							break;
						case StaffConfigs.StaffType.Doctor:
							loadHelper = new Doctor( firstname, lastname, faceID, native, age, talent, salary, new CalDate( end, EventDefinitions.Season.None ), bonus, id );
							break;
						case StaffConfigs.StaffType.PhysioTherapist:
							loadHelper = new PhysioTherapist( firstname, lastname, faceID, native, age, talent, salary, new CalDate( end, EventDefinitions.Season.None), bonus, id );
							break;
						case StaffConfigs.StaffType.Psychologist:
							loadHelper = new Psychologist( firstname, lastname, faceID, native, age, talent, salary, new CalDate( end, EventDefinitions.Season.None ), bonus, id );
							break;
						case StaffConfigs.StaffType.Chefscout:
							loadHelper = new ChefScout( firstname, lastname, faceID, native, age, talent, salary, new CalDate(end, EventDefinitions.Season.None), bonus, id );
							break;
						case StaffConfigs.StaffType.Scout:
							loadHelper = new SecondScout( firstname, lastname, faceID, native, age, talent, salary, new CalDate(end, EventDefinitions.Season.None), bonus, id );
							break;
                        case StaffConfigs.StaffType.SalesManager:
                            loadHelper = new SalesManager(firstname, lastname, faceID, native, age, talent, salary, new CalDate(end, EventDefinitions.Season.None), bonus, id);
                            break;
                        case StaffConfigs.StaffType.SalesTeam:
                            loadHelper = new SalesTeam(firstname, lastname, faceID, native, age, talent, salary, new CalDate(end, EventDefinitions.Season.None), bonus, id);
                            break;
                        default:
							Debug.LogError( "Error: Loaded unknown type from database: " + staffType );
							break;
					}

					// The skills value is set after construction, on whichever subclass the switch
					// created.
					loadHelper.Skills = skills;
					// The flag decides whether the entry counts as hired staff or as a candidate.
					// The first entry of a type creates that type's list.
					if ( ! candidates )
					{
						if ( ! internalData.Staffs.ContainsKey( staffType ) )
						{
							internalData.Staffs.Add( staffType, new List<Staff>() );
						}

						internalData.Staffs[staffType].Add( loadHelper );
					}
					else
					{
						if ( ! internalData.StaffCandidates.ContainsKey( staffType ) )
						{
							internalData.StaffCandidates.Add( staffType, new List<Staff>() );
						}

						internalData.StaffCandidates[staffType].Add( loadHelper );
					}
				}
			}
		}

		// Example: IDs 3, 9 and 5 give a next ID of 10. If the table is empty, or every ID is 0 or
		// below, the counter is left as it was.
		if (largestID != 0)
		{
			Staff.staffUniqueID = largestID + 1;
		}
		
		string debug = candidates ? "Staff Candidates" : "Staff";
		QueryRuntimes.Add(debug, sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read " + debug );
	}

	/// <summary>
	/// Loads scout missions, puts finished ones into per-scout lists and running ones under their
	/// scout, and sets the next mission ID.
	/// </summary>
	private void GetScoutMissions()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM scoutMissions;" ) )
		{
			int largestID = 0;
			foreach ( DataRow row in modelData.Rows )
			{
				var loadHelper = new ScoutMission();
				if ( loadHelper.Load( row, internalData ) )
				{
					if ( loadHelper.MissionID > largestID)
					{
						largestID = loadHelper.MissionID;
					}

					// Finished missions can pile up for one scout, so they are kept in a list for
					// each scout.
					if ( loadHelper.IsFinished == true )
					{
						if ( !internalData.ScoutData.FinishedMissions.ContainsKey( loadHelper.GetScoutID() ) )
						{
							internalData.ScoutData.FinishedMissions.Add(loadHelper.GetScoutID(), new List<ScoutMission>());
						}
						internalData.ScoutData.FinishedMissions[loadHelper.GetScoutID()].Add(loadHelper);
					}
					else
					{
						// Running missions are keyed by ScoutID, one mission per scout.
						internalData.ScoutData.RunningMissions.Add(loadHelper.ScoutID, loadHelper);
					}
				}
			}

			// Set even when no rows load. In that case largestID stays 0 and the next mission ID
			// becomes 1.
			ScoutMission.uniqueMissionID = largestID + 1;
		}



		stopWatch.Stop();
		QueryRuntimes.Add("ScoutMissions", stopWatch.ElapsedMilliseconds);
	}


	/// <summary>
	/// Restores pending negotiations grouped by scheduled date. It also records the kickers who
	/// have an open negotiation.
	/// </summary>
	private void GetNegotiations()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
        using (System.Data.DataTable modelData = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM negotiations;"))
        {
            foreach (DataRow row in modelData.Rows)
            {
                var loadHelper = new MELVIREN.Negotiations.Negotiation();
                if (loadHelper.Load(row, internalData))
                {
	                // Load builds the concrete negotiation, and from here on that instance is what
	                // gets stored and checked.
	                var realNegotiation = loadHelper.realNegotiation;
	                // The first negotiation on a date creates that date's list.
	                if (!internalData.Negotiations.ContainsKey(realNegotiation.ScheduledDate))
	                {
		                internalData.Negotiations.Add(realNegotiation.ScheduledDate, new List<MELVIREN.Negotiations.Negotiation>());
	                }
	                internalData.Negotiations[realNegotiation.ScheduledDate].Add(realNegotiation);
	                
	                //add kickers where negotiations started which are not finished yet; UpdateKickerCanNegotiate checks these for negotiation ending
	                if (realNegotiation.GetType() != typeof(MELVIREN.Negotiations.StaffNegotiation.ClubStaffNegotiation)
		                && realNegotiation.GetType() != typeof(MELVIREN.Negotiations.ClubSmallSponsorNegotiation)
		                && realNegotiation.GetType() != typeof(MELVIREN.Negotiations.BigSponsor.ClubBigSponsorNegotiation))
	                {
		                // Any negotiation that is not one of the three staff or sponsor types is
		                // treated as a kicker negotiation. Its negotiation object is cast to
		                // Kicker.
		                internalData.KickerIDWithScheduledNegotiations.Add(((Kicker)realNegotiation.GetNegotiationObject()).ID);
	                }
                }
            }
        }

		stopWatch.Stop();
		QueryRuntimes.Add("Negotiations", stopWatch.ElapsedMilliseconds);
	}

	/// <summary>
	/// Appends each loaded talent to internalData.talents in row order.
	/// </summary>
	private void GetTalents()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM talents;" ) )
		{
			foreach ( DataRow row in modelData.Rows )
			{
				var loadHelper = new Career.Talent();
				if ( loadHelper.Load( row, internalData ) )
				{
					internalData.talents.Add( loadHelper );
				}
			}
		}
		
		stopWatch.Stop();
		QueryRuntimes.Add("Talents", stopWatch.ElapsedMilliseconds);
	}

	/// <summary>
	/// Restores saved line-ups for the current user. The row named "SelectedLineup" becomes the
	/// active line-up of the coach's play style, and every other row goes into the individual
	/// line-up presets.
	/// </summary>
	private void GetLineUps()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		// A current user is set up first, because every row below is written through
		// GetCurrentUser.
		if ( GameManager.Instance.GetCurrentUser() == null )
		{
			GameManager.Instance.InitializeUser();
		}

		using ( System.Data.DataTable modelData = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM lineups;" ) )
		{
			foreach ( DataRow row in modelData.Rows )
			{
				var loadHelper = new LineUp();
				if ( loadHelper.Load( row, internalData ) )
				{
					if( loadHelper.Name == "SelectedLineup")
					{
						PlayStyle selectedPlayStyle = GameManager.Instance.GetCurrentUser().UserCoach.PlayStyle;
						GameManager.Instance.GetCurrentUser().UserCoach.PlayStyle.SetSelectedLineUp( loadHelper );
					}
					else
					{
						// Preset keys start at 0, so a stored ID of 1 goes to key 0 and an ID of 4
						// goes to key 3.
						GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps.Add( loadHelper.ID-1, loadHelper );
					}
				}
			}
		}

		stopWatch.Stop();
		QueryRuntimes.Add("Lineups", stopWatch.ElapsedMilliseconds);
	}

	/// <summary>
	/// Restores each kicker's skill progress, skill to train, status and training intensity from
	/// kickertrainingprogress. Rows for kickers that are not loaded are skipped, so GetKickers must
	/// run first.
	/// </summary>
	private void GetKickerTrainingProgress(  )
	{
		sWatch.StartStopwatch();
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			var sql = "SELECT * FROM kickertrainingprogress";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nKickerIDIndex = DBBase.reader.GetOrdinal( "KickerID" );
				int kickerID;
				var nPosTypeIndex = DBBase.reader.GetOrdinal( "PositionType" );
				KickerSkills.SkillType posType;
				var nSkillToTrainIndex = DBBase.reader.GetOrdinal( "SkillToTrainID" );
				int skillToTrain;
				var nTrainingIntensityIndex = DBBase.reader.GetOrdinal("TrainingIntensity");
				TrainingEnums.TrainingIntensities trainingIntensity;
				var nKickerStatusIndex = DBBase.reader.GetOrdinal("KickerStatus");
				TrainingInfluences.Type kickerStatus;


				// Holds the column ordinal for each skill name, indexed like _kickerSkillNames.
				// Every name in the list must exist as a column, or GetOrdinal fails.
				var skillNameIndexDic = new int[_kickerSkillNames.Count];
				Dictionary<int, float> skillProgressDic = new Dictionary<int, float>();

				for ( var i1 = 0; i1 < _kickerSkillNames.Count; i1++ )
				{
					var vName = _kickerSkillNames[i1];
					var nSkillIndex = DBBase.reader.GetOrdinal( vName );
					skillNameIndexDic[i1] = nSkillIndex;
				}

				while ( DBBase.reader.Read() )
				{
					kickerID = DBBase.reader.GetInt32( nKickerIDIndex );
					if ( internalData.Kickers.ContainsKey(kickerID) == false )
						continue;

					posType = ( KickerSkills.SkillType )DBBase.reader.GetInt32( nPosTypeIndex );
					skillToTrain = DBBase.reader.GetInt32( nSkillToTrainIndex );
					// A NULL intensity falls back to Normal, and a NULL status falls back to NoInfluence.
					trainingIntensity = DBBase.reader.IsDBNull(nTrainingIntensityIndex) ? TrainingEnums.TrainingIntensities.Normal : ( TrainingEnums.TrainingIntensities ) DBBase.reader.GetInt32(nTrainingIntensityIndex);
					kickerStatus = DBBase.reader.IsDBNull(nKickerStatusIndex) ? TrainingInfluences.Type.NoInfluence : ( TrainingInfluences.Type ) DBBase.reader.GetInt32(nKickerStatusIndex);
                    

					// The same dictionary object is cleared and refilled for each row. Key i holds
					// the progress of the i-th skill name.
					skillProgressDic.Clear();
					for ( var i1 = 0; i1 < _kickerSkillNames.Count; i1++ )
					{
						var skillProgress = DBBase.reader.GetFloat( skillNameIndexDic[i1] );
						skillProgressDic.Add( i1, skillProgress );
					}

					// The position type decides which skills class is built from the progress
					// values.
					if ( posType == KickerSkills.SkillType.Field )
					{
						internalData.Kickers[kickerID].Skills = new FieldKickerSkills( kickerID, skillProgressDic );
					}
					else if ( posType == KickerSkills.SkillType.Goalkeeper )
					{
						internalData.Kickers[kickerID].Skills = new GoalKeeperKickerSkills( kickerID, skillProgressDic );
					}
					else
					{
						// An unknown position type is logged, and the return ends the whole
						// loader, so later rows are not read and no timing is recorded.
						Debug.LogError( "Error: Can't load kicker skills for position type: " + posType + "!" );
						return;
					}

					// A negative value means no skill to train is set, and the existing choice is
					// left untouched.
					if ( skillToTrain >= 0 )
					{
						internalData.Kickers[kickerID].Skills.SetSkillToTrain( skillToTrain );
					}

					internalData.Kickers[kickerID].KickerStatus = kickerStatus;
					// Written through the indexer, so a kicker's intensity entry is created or
					// replaced.
					internalData.TrainingIntensityPerKicker[kickerID] = trainingIntensity;
				}
			}
		}
        
		QueryRuntimes.Add("Kicker Training Progress", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read Kicker Training Progress" );
	}

	/// <summary>
	/// Restores club skill progress from clubtrainingprogress. The table has one column for each
	/// club skill, named after the enum value.
	/// </summary>
	private void GetClubTrainingProgress(  )
	{
		sWatch.StartStopwatch();

		int clubID;
		float skillProgress;

		// The number of club skill IDs sets how many columns are read, and IDs 0 up to that count
		// minus 1 are used in order.
		var skillIDCount = Utils.ClubHelper.GetClubSkillEnumIDCount();
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			var sql = "SELECT * FROM clubtrainingprogress";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nClubIDIndex = DBBase.reader.GetOrdinal( "ClubID" );
				var skillIndexArray = new int[skillIDCount];

				for ( var i = 0; i < skillIDCount; i++ )
				{
					var vName = (Clubs.Skills.ID)i;
					// Column names come from the enum names. Renaming an enum value therefore
					// requires renaming the matching column.
					var nSkillIndex = DBBase.reader.GetOrdinal( $"{vName}" );
					skillIndexArray[i] = nSkillIndex;
				}

				while ( DBBase.reader.Read() )
				{
					clubID = DBBase.reader.GetInt32( nClubIDIndex );
                    
					for ( var i1 = 0; i1 < skillIDCount; i1++ )
					{
						skillProgress = DBBase.reader.GetFloat( skillIndexArray[i1] );

						// Stored values are scaled down by ten. Example: 35 becomes 3.5. The club
						// must be loaded, because it is looked up through the indexer.
						internalData.Clubs[clubID].ClubSkills[(Clubs.Skills.ID)i1].Progress = skillProgress*0.1f;
					}
				}
			}
		}

		QueryRuntimes.Add("Club Training Progress", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read Club Training Progress" );
	}

	/// <summary>
	/// Restores learned side positions and, for each tracked position, the played-at and reset
	/// counts of every loaded kicker.
	/// </summary>
	private void GetSidePositionTrackingData()
    {
		sWatch.StartStopwatch();

		int kickerID;
        List<int> sidePositionsInt = new List<int>();
        int playedAtCount, heatValue;
        // The tracked list is defense, then forward, then midfield. That order pairs each position
        // with its two column ordinals below.
        List<Kicker.NewPositions> trackedPositions = new List<Kicker.NewPositions>();
        trackedPositions.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Defense));
        trackedPositions.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Forward));
        trackedPositions.AddRange(Kicker.ClusterToNewPositions(Kicker.Positions.Midfield));

		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
            string sql = "SELECT * FROM sidepositiontracking";
            DBBase.dbcmd.CommandText = sql;
            IDataReader reader = DBBase.dbcmd.ExecuteReader();
            DBBase.reader = reader;
            using (reader)
            {
                int nKickerIDIndex = DBBase.reader.GetOrdinal("KickerID");
                int nSideLearned1Index = DBBase.reader.GetOrdinal("LearnedSidePosition1");
                int nSideLearned2Index = DBBase.reader.GetOrdinal("LearnedSidePosition2");

                int[] playedAtCountIndexArray = new int[trackedPositions.Count];
                int[] heatCheckCountIndexArray = new int[trackedPositions.Count];

                for (int i = 0; i < trackedPositions.Count; i++)
                {
                    // Column names are the prefix plus the position's enum name.
                    string vName = "PlayedAtCount_" + trackedPositions[i].ToString();
                    int nIndex = DBBase.reader.GetOrdinal(vName);
                    playedAtCountIndexArray[i] = nIndex;
                }
                for (int i = 0; i < trackedPositions.Count; i++)
                {
                    string vName = "ResetAtCount_" + trackedPositions[i].ToString();
                    int nIndex = DBBase.reader.GetOrdinal(vName);
                    heatCheckCountIndexArray[i] = nIndex;
                }

                while (DBBase.reader.Read())
                {
                    kickerID = DBBase.reader.GetInt32(nKickerIDIndex);
                    if (internalData.Kickers.ContainsKey(kickerID) == false)
                        continue;

                    // The list is reused for each row. Learned positions are added to the kicker's
                    // LearnedSidePositions for every row read.
                    sidePositionsInt.Clear();
                    //old positions
                    sidePositionsInt.Add(DBBase.reader.GetInt32(nSideLearned1Index));
                    sidePositionsInt.Add(DBBase.reader.GetInt32(nSideLearned2Index));
                    foreach (int sidePos in sidePositionsInt)
                    {
                        // A stored 0 means that slot holds no learned position.
                        if (sidePos != 0)
                            internalData.Kickers[kickerID].LearnedSidePositions.Add((Kicker.NewPositions)sidePos);
                    }

                    // Counts are assigned through the indexers, so a kicker's earlier values for
                    // these positions are replaced.
                    for (int i = 0; i < trackedPositions.Count; i++)
                    {
                        playedAtCount = DBBase.reader.GetInt32(playedAtCountIndexArray[i]);
                        heatValue = DBBase.reader.GetInt32(heatCheckCountIndexArray[i]);
                        internalData.Kickers[kickerID].DaysPlayedPerSidePosition[trackedPositions[i]] = playedAtCount;
                        internalData.Kickers[kickerID].ResetCountPerSidePosition[trackedPositions[i]] = heatValue;
                    }
                }
            }
        }
		QueryRuntimes.Add("Side Positions", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read SidePositions" );
	}

	/// <summary>
	/// Loads each user's training automation settings from two tables with the same columns.
	/// trainingsettings fills the main settings and trainingsettingsU23 fills the U23 settings.
	/// Each userID must already be a loaded user.
	/// </summary>
	private void GetTrainingSettings()
	{
		sWatch.StartStopwatch();
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			var sql = "SELECT * FROM trainingsettings";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nUserIDIndex = DBBase.reader.GetOrdinal( "UserID" );
				var nWeekTrainingDaysIndex = DBBase.reader.GetOrdinal( "WeekTrainingDays" );
				var nWeekTrainingUnitsIndex = DBBase.reader.GetOrdinal( "WeekTrainingUnits" );
				var nWeekConditionUnitsIndex = DBBase.reader.GetOrdinal( "WeekConditionUnits" );
				var nWeekTechniqueUnitsIndex = DBBase.reader.GetOrdinal( "WeekTechniqueUnits" );
				var nWeekGameFormUnitsIndex = DBBase.reader.GetOrdinal( "WeekGameFormUnits" );
				var nWeekPlayStyleUnitsIndex = DBBase.reader.GetOrdinal( "WeekPlayStyleUnits" );
				var nWeekRegenerationUnitsIndex = DBBase.reader.GetOrdinal( "WeekRegenerationUnits" );
				var nWeekSelectedPersonalTrainingRuleIndex = DBBase.reader.GetOrdinal( "WeekSelectedPersonalTrainingRule" );
				var nWeekAutoCreationEnabledIndex = DBBase.reader.GetOrdinal( "WeekAutoCreationEnabled" );
				var nIntensityButtonStateOverSeventyIndex = DBBase.reader.GetOrdinal( "IntensityButtonState_OverSeventy" );
				var nIntensityButtonStateThirtyToSeventyIndex = DBBase.reader.GetOrdinal( "IntensityButtonState_ThirtyToSeventy" );
				var nIntensityButtonStateUnderThirtyIndex = DBBase.reader.GetOrdinal( "IntensityButtonState_UnderThirty" );
				var nIntensityButtonStateNoPlayTimeIndex = DBBase.reader.GetOrdinal( "IntensityButtonState_NoPlayTime" );
				var nLastUsedTrainingPlanNameIndex = DBBase.reader.GetOrdinal("LastUsedTrainingPlanName");
				var nLastUsedWeekSetNameIndex = DBBase.reader.GetOrdinal("LastUsedWeekSetName");

				while ( DBBase.reader.Read() )
				{
					var userID = DBBase.reader.GetInt32( nUserIDIndex );
					var weekTrainingDays = DBBase.reader.GetInt32( nWeekTrainingDaysIndex );
					var weekTrainingUnits = DBBase.reader.GetInt32( nWeekTrainingUnitsIndex );
					var weekConditionUnits = DBBase.reader.GetInt32( nWeekConditionUnitsIndex );
					var weekTechniqueUnits = DBBase.reader.GetInt32( nWeekTechniqueUnitsIndex );
					var weekGameFormUnits = DBBase.reader.GetInt32( nWeekGameFormUnitsIndex );
					var weekPlayStyleUnits = DBBase.reader.GetInt32( nWeekPlayStyleUnitsIndex );
					var weekRegenerationUnits = DBBase.reader.GetInt32( nWeekRegenerationUnitsIndex );
					var weekSelectedPersonalTrainingRule = DBBase.reader.GetInt32( nWeekSelectedPersonalTrainingRuleIndex );
					// Stored as an integer, where exactly 1 means enabled.
					var weekAutoCreationEnabled = DBBase.reader.GetInt32( nWeekAutoCreationEnabledIndex ) == 1;
					var intensityButtonStateOverSeventy =  DBBase.reader.GetInt32( nIntensityButtonStateOverSeventyIndex );
					var intensityButtonStateThirtyToSeventy =  DBBase.reader.GetInt32( nIntensityButtonStateThirtyToSeventyIndex );
					var intensityButtonStateUnderThirty =  DBBase.reader.GetInt32( nIntensityButtonStateUnderThirtyIndex );
					var intensityButtonStateNoPlayTime =  DBBase.reader.GetInt32( nIntensityButtonStateNoPlayTimeIndex );
					// NULL plan and week-set names become "".
					var nameLastUsedTrainingPlan = DBBase.reader.IsDBNull(nLastUsedTrainingPlanNameIndex) ? "" : DBBase.reader.GetString(nLastUsedTrainingPlanNameIndex);
					var nameLastUsedWeekSet = DBBase.reader.IsDBNull(nLastUsedWeekSetNameIndex) ? "" : DBBase.reader.GetString(nLastUsedWeekSetNameIndex);

					// The user is looked up through the indexer, with no check that the user
					// exists.
					UserSettings setting = internalData.Users[ userID ].userSettings;
					TrainingAutomationSettings trainingSettings = setting.TrainingAutomationSettings;
					trainingSettings.DayValue = weekTrainingDays;
					trainingSettings.UnitValue = weekTrainingUnits;
					trainingSettings.ConditionValue = weekConditionUnits;
					trainingSettings.TechniqueValue = weekTechniqueUnits;
					trainingSettings.PlayformValue = weekGameFormUnits;
					trainingSettings.PlaystyleValue = weekPlayStyleUnits;
					trainingSettings.RegenerationValue = weekRegenerationUnits;
					trainingSettings.PersonalTrainingOption = weekSelectedPersonalTrainingRule;
					trainingSettings.AutomationEnabled = weekAutoCreationEnabled;
					// The four intensity states are stored in this fixed order: over seventy,
					// thirty to seventy, under thirty, and no play time.
					setting.IntensityButtonSettings[ 0 ] = intensityButtonStateOverSeventy;
					setting.IntensityButtonSettings[ 1 ] = intensityButtonStateThirtyToSeventy;
					setting.IntensityButtonSettings[ 2 ] = intensityButtonStateUnderThirty;
					setting.IntensityButtonSettings[ 3 ] = intensityButtonStateNoPlayTime;
					setting.LastUsedPlanName = nameLastUsedTrainingPlan;
					setting.LastUsedWeekSetName = nameLastUsedWeekSet;
				}
			}
		}

		// A second command and reader replace the first in DBBase's static fields for the U23
		// table.
		dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			var sql = "SELECT * FROM trainingsettingsU23";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nUserIDIndex = DBBase.reader.GetOrdinal( "UserID" );
				var nWeekTrainingDaysIndex = DBBase.reader.GetOrdinal( "WeekTrainingDays" );
				var nWeekTrainingUnitsIndex = DBBase.reader.GetOrdinal( "WeekTrainingUnits" );
				var nWeekConditionUnitsIndex = DBBase.reader.GetOrdinal( "WeekConditionUnits" );
				var nWeekTechniqueUnitsIndex = DBBase.reader.GetOrdinal( "WeekTechniqueUnits" );
				var nWeekGameFormUnitsIndex = DBBase.reader.GetOrdinal( "WeekGameFormUnits" );
				var nWeekPlayStyleUnitsIndex = DBBase.reader.GetOrdinal( "WeekPlayStyleUnits" );
				var nWeekRegenerationUnitsIndex = DBBase.reader.GetOrdinal( "WeekRegenerationUnits" );
				var nWeekSelectedPersonalTrainingRuleIndex = DBBase.reader.GetOrdinal( "WeekSelectedPersonalTrainingRule" );
				var nWeekAutoCreationEnabledIndex = DBBase.reader.GetOrdinal( "WeekAutoCreationEnabled" );
				var nIntensityButtonStateOverSeventyIndex = DBBase.reader.GetOrdinal( "IntensityButtonState_OverSeventy" );
				var nIntensityButtonStateThirtyToSeventyIndex = DBBase.reader.GetOrdinal( "IntensityButtonState_ThirtyToSeventy" );
				var nIntensityButtonStateUnderThirtyIndex = DBBase.reader.GetOrdinal( "IntensityButtonState_UnderThirty" );
				var nIntensityButtonStateNoPlayTimeIndex = DBBase.reader.GetOrdinal( "IntensityButtonState_NoPlayTime" );
				var nLastUsedTrainingPlanNameIndex = DBBase.reader.GetOrdinal("LastUsedTrainingPlanName");
				var nLastUsedWeekSetNameIndex = DBBase.reader.GetOrdinal("LastUsedWeekSetName");

				while ( DBBase.reader.Read() )
				{
					var userID = DBBase.reader.GetInt32( nUserIDIndex );
					var weekTrainingDays = DBBase.reader.GetInt32( nWeekTrainingDaysIndex );
					var weekTrainingUnits = DBBase.reader.GetInt32( nWeekTrainingUnitsIndex );
					var weekConditionUnits = DBBase.reader.GetInt32( nWeekConditionUnitsIndex );
					var weekTechniqueUnits = DBBase.reader.GetInt32( nWeekTechniqueUnitsIndex );
					var weekGameFormUnits = DBBase.reader.GetInt32( nWeekGameFormUnitsIndex );
					var weekPlayStyleUnits = DBBase.reader.GetInt32( nWeekPlayStyleUnitsIndex );
					var weekRegenerationUnits = DBBase.reader.GetInt32( nWeekRegenerationUnitsIndex );
					var weekSelectedPersonalTrainingRule = DBBase.reader.GetInt32( nWeekSelectedPersonalTrainingRuleIndex );
					var weekAutoCreationEnabled = DBBase.reader.GetInt32( nWeekAutoCreationEnabledIndex ) == 1;
					var intensityButtonStateOverSeventy =  DBBase.reader.GetInt32( nIntensityButtonStateOverSeventyIndex );
					var intensityButtonStateThirtyToSeventy =  DBBase.reader.GetInt32( nIntensityButtonStateThirtyToSeventyIndex );
					var intensityButtonStateUnderThirty =  DBBase.reader.GetInt32( nIntensityButtonStateUnderThirtyIndex );
					var intensityButtonStateNoPlayTime =  DBBase.reader.GetInt32( nIntensityButtonStateNoPlayTimeIndex );
					var nameLastUsedTrainingPlan = DBBase.reader.IsDBNull(nLastUsedTrainingPlanNameIndex) ? "" : DBBase.reader.GetString(nLastUsedTrainingPlanNameIndex);
					var nameLastUsedWeekSet = DBBase.reader.IsDBNull(nLastUsedWeekSetNameIndex) ? "" : DBBase.reader.GetString(nLastUsedWeekSetNameIndex);

					UserSettings setting = internalData.Users[ userID ].userSettings;
					// Same parsing as the first pass, but written into the U23 automation
					// settings.
					TrainingAutomationSettings trainingSettings = setting.U23TrainingAutomationSettings;
					trainingSettings.DayValue = weekTrainingDays;
					trainingSettings.UnitValue = weekTrainingUnits;
					trainingSettings.ConditionValue = weekConditionUnits;
					trainingSettings.TechniqueValue = weekTechniqueUnits;
					trainingSettings.PlayformValue = weekGameFormUnits;
					trainingSettings.PlaystyleValue = weekPlayStyleUnits;
					trainingSettings.RegenerationValue = weekRegenerationUnits;
					trainingSettings.PersonalTrainingOption = weekSelectedPersonalTrainingRule;
					trainingSettings.AutomationEnabled = weekAutoCreationEnabled;
					setting.IntensityButtonSettings[ 0 ] = intensityButtonStateOverSeventy;
					setting.IntensityButtonSettings[ 1 ] = intensityButtonStateThirtyToSeventy;
					setting.IntensityButtonSettings[ 2 ] = intensityButtonStateUnderThirty;
					setting.IntensityButtonSettings[ 3 ] = intensityButtonStateNoPlayTime;
					setting.LastUsedPlanName = nameLastUsedTrainingPlan;
					setting.LastUsedWeekSetName = nameLastUsedWeekSet;
				}
			}
		}
		
		QueryRuntimes.Add("Training Settings", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read Training Settings " );
	}

	/// <summary>
	/// Passes every row to the single TrainingStatisticData object, which decides how to merge it.
	/// </summary>
	private void GetTrainingStatistics()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		using ( System.Data.DataTable data = DBBase.Fill( ( DBBase.dbconn as DbConnection ), "SELECT * FROM trainingstatistics;" ) )
		{
			foreach ( DataRow row in data.Rows )
			{
				internalData.TrainingStatisticData.Load( row, internalData );
			}
		}
		
		stopWatch.Stop();
		QueryRuntimes.Add("Training Statistics", stopWatch.ElapsedMilliseconds);
	}

	/// <summary>
	/// Rebuilds each user's saved play styles from the stored tactic, formation and attack-side
	/// values. Each style is keyed by its play style ID.
	/// </summary>
	private void GetPlayStyles()
	{
		sWatch.StartStopwatch();
		IDbCommand dbcmd = DBBase.dbconn.CreateCommand();
		DBBase.dbcmd = dbcmd;
		using ( dbcmd )
		{
			const string sql = "SELECT * FROM playstyles";
			DBBase.dbcmd.CommandText = sql;
			IDataReader reader = DBBase.dbcmd.ExecuteReader();
			DBBase.reader = reader;
			using ( reader )
			{
				var nUserIDIndex = DBBase.reader.GetOrdinal( "UserID" );
				var nPlayStyleIDIndex = DBBase.reader.GetOrdinal( "PlayStyleType" );
				var nOffensiveTurnUpTacticIndex = DBBase.reader.GetOrdinal( "OffensiveTurnUpTactic" );
				var nOffensiveOpponentHalfTacticIndex = DBBase.reader.GetOrdinal( "OffensiveOpponentHalfTactic" );
				var nOffensiveOwnHalfTacticIndex = DBBase.reader.GetOrdinal( "OffensiveOwnHalfTactic" );
				var nDefensiveTurnUpTacticIndex = DBBase.reader.GetOrdinal( "DefensiveTurnUpTactic" );
				var nDefensivePressingTacticIndex = DBBase.reader.GetOrdinal( "DefensivePressingTactic" );
				var nFormationIndex = DBBase.reader.GetOrdinal( "Formation" );
				var nAttackSideLeftIndex = DBBase.reader.GetOrdinal( "AttackSideLeft" );
				var nAttackSideRightIndex = DBBase.reader.GetOrdinal( "AttackSideRight" );
				var nAttackSideMiddleIndex = DBBase.reader.GetOrdinal( "AttackSideMiddle" );

				while ( DBBase.reader.Read() )
				{
					var userId = DBBase.reader.GetInt32( nUserIDIndex );
					var playStyleId = DBBase.reader.GetInt32( nPlayStyleIDIndex );
					var offensiveTurnUp = DBBase.reader.GetInt32( nOffensiveTurnUpTacticIndex );
					var offensiveOpponentHalf = DBBase.reader.GetInt32( nOffensiveOpponentHalfTacticIndex );
					var offensiveOwnHalf = DBBase.reader.GetInt32( nOffensiveOwnHalfTacticIndex );
					var defensiveTurnUp = DBBase.reader.GetInt32( nDefensiveTurnUpTacticIndex );
					var defensivePressing = DBBase.reader.GetInt32( nDefensivePressingTacticIndex );
					var formation = DBBase.reader.GetInt32( nFormationIndex );
					var attackLeft = DBBase.reader.GetInt32( nAttackSideLeftIndex );
					var attackRight = DBBase.reader.GetInt32( nAttackSideRightIndex );
					var attackMiddle = DBBase.reader.GetInt32( nAttackSideMiddleIndex );

					// Rows for unknown users, or for users whose settings object is null, are only
					// logged.
					if ( internalData.Users != null && internalData.Users.ContainsKey( userId ))
					{
						User loadedUser = internalData.Users[userId];
						if ( loadedUser.userSettings != null )
						{
							// A new PlayStyle is built from the ID and then configured. The attack
							// sides are stored as integers, where exactly 1 means active.
							Enums.Tactics.PlayStyle.ID playStyleIndex = (Enums.Tactics.PlayStyle.ID)playStyleId;
							PlayStyle loadedPlayStyle = new PlayStyle(playStyleIndex);
							loadedPlayStyle.SetOffensiveTurnUpTactic( ( Enums.Tactics.PlayStyle.OffensiveTurnUp )offensiveTurnUp );
							loadedPlayStyle.SetOffensiveOpponentHalfTactic((Enums.Tactics.PlayStyle.OffensiveOpponentHalf)offensiveOpponentHalf);
							loadedPlayStyle.SetOffensiveOwnHalfTactic((Enums.Tactics.PlayStyle.OffensiveOwnHalf)offensiveOwnHalf);
							loadedPlayStyle.SetDefensiveTurnUpTactic((Enums.Tactics.PlayStyle.DefensiveTurnUp)defensiveTurnUp);
							loadedPlayStyle.SetDefensivePressingTactic((Enums.Tactics.PlayStyle.DefensivePressing)defensivePressing);
							loadedPlayStyle.SetFormation(formation);
							loadedPlayStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.left, attackLeft == 1);
							loadedPlayStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.right, attackRight == 1);
							loadedPlayStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.middle, attackMiddle == 1);

							// An existing style with the same ID is replaced, so this loader
							// overrides the defaults set up in the constructor.
							if ( loadedUser.userSettings.PlayStyles.ContainsKey( playStyleIndex ))
							{
								loadedUser.userSettings.PlayStyles[playStyleIndex] = loadedPlayStyle;
							}
							else
							{
								loadedUser.userSettings.PlayStyles.Add( playStyleIndex, loadedPlayStyle );
							}
						}
						else
						{
							Debug.LogError("Error: Loaded play style settings from database for user id: " + userId + " but user settings are not loaded properly (yet)!");
						}
					}
					else
					{
						Debug.LogError("Error: Loaded play style settings from database for user id: " + userId + " but this user does not exists or is not loaded properly (yet)!");
					}
				}
			}
		}

		QueryRuntimes.Add("Playstyles", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read PlayStyles" );
	}
    
	/// <summary>
	/// Creates each stored quest as the class named in its row and files it by team ID and then by
	/// content type. If no quest loads, mock quests are created for every loaded user.
	/// </summary>
	private void GetQuests()
	{
        sWatch.StartStopwatch();
		int questCount = 0;
		// GROUP BY ExtraData returns one row for each distinct ExtraData value.
		using (System.Data.DataTable root = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM questData GROUP BY ExtraData;"))
		{
			foreach(DataRow row in root.Rows)
			{
				// The type name is resolved inside the assembly that defines Quest.
				Type type = typeof(Quest).Assembly.GetType(Convert.ToString(row["DataType"]));
				// The team ID is taken from the first column by position, not by name.
				int teamId = Convert.ToInt32(row[0]);

				
				// Passing true lets Activator use a non-public parameterless constructor.
				Quest instantiatedQuest = Activator.CreateInstance(type, true) as Quest;
				if (instantiatedQuest != null && instantiatedQuest.Load(row, internalData))
				{
					// Missing levels of the team and content-type map are created on first use.
					if (!internalData.Quests.TryGetValue(teamId, out Dictionary<Career.Quest.QuestContentTypes, List<Quest>> qDict))
					{
						qDict = new Dictionary<Career.Quest.QuestContentTypes, List<Quest>>();
						internalData.Quests[teamId] = qDict;
					}

					if (!qDict.TryGetValue(instantiatedQuest.QuestContentType, out List<Quest> typedList))
					{
						typedList = new List<Quest>();
						qDict[instantiatedQuest.QuestContentType] = typedList;
					}
					typedList.Add(instantiatedQuest);
				
					questCount++;
				}
				else
				{
					Debug.LogError("Error while loading quest");
				}
			}
		}

		// Falls back to generated mock quests when nothing loaded, including when every row
		// failed.
		if (questCount == 0)
		{
			foreach (int currentUserId in internalData.Users.Keys)
			{
				GameManager.Instance.InitializeMockupQuests( internalData, currentUserId );
			}
		}
		QueryRuntimes.Add("Quests", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( $"RunTime DB Read Quests ({questCount})" );
	}

	/// <summary>
	/// Rebuilds every national cup from three tables: the round each club has reached, the
	/// temporary winners for each day, and the cup rows themselves. Columns are read by position.
	/// The clubs must already be loaded.
	/// </summary>
	private void GetNatCups()
	{
		sWatch.StartStopwatch();
		int count = 0;

		//Setup reached rounds for every cup
		Dictionary<int, Dictionary<Club, int>> reached = new Dictionary<int, Dictionary<Club, int>>();
		using (System.Data.DataTable roundsTable = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM natCupReachedRounds;"))
		{
			foreach (DataRow roundRow in roundsTable.Rows)
			{
				// Columns by position: 0 is the cup ID, 1 is the club ID and 2 is the round.
				var cupID = Convert.ToInt32(roundRow[0]);
                var clubID = Convert.ToInt32(roundRow[1]);
                var round = Convert.ToInt32(roundRow[2]);

				Dictionary<Club, int> rounds;
				if(!reached.TryGetValue(cupID, out rounds))
				{
					reached[cupID] = rounds = new Dictionary<Club, int>();
				}

				// The club is looked up through the indexer, so it must be loaded. A repeated cup
				// and club pair keeps the later round.
				rounds[internalData.Clubs[clubID]] = round;
			}
		}

		//Setup temporary winners for every cup
		Dictionary<int, Dictionary<int, Club>> winners = new Dictionary<int, Dictionary<int, Club>>();
		using(System.Data.DataTable tempWinnerTable = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM natCupTemporaryWinners;"))
		{
			foreach(DataRow row in tempWinnerTable.Rows)
			{
				// Columns by position: 0 is the cup ID, 1 is the day and 2 is the winning club ID.
				var cupID = Convert.ToInt32(row[0]);
				var day = Convert.ToInt32(row[1]);
				var clubID = Convert.ToInt32(row[2]);

				Dictionary<int, Club> clubDict;
				if(!winners.TryGetValue(cupID, out clubDict))
				{
					winners[cupID] = clubDict = new Dictionary<int, Club>();
				}

				clubDict[day] = internalData.Clubs[clubID];
			}
		}

		using(System.Data.DataTable cupTable = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM natCups;"))
		{
			foreach (DataRow row in cupTable.Rows)
			{
				// Columns by position: 0 cup ID, 1 land ID, 2 league name (which may be NULL), 3
				// number of groups, 4 season, 5 base league ID, and 6 activation day.
				var cupID = Convert.ToInt32(row[0]);
				var landID = Convert.ToInt32(row[1]);
				var leagueName = row[2] is DBNull ? null : Convert.ToString(row[2]); // We can just do nullchecks on strings straight away
				var numberOfGroups = Convert.ToInt32(row[3]);
				int seasonNum = Convert.ToInt32( row[ 4 ] );
				RulesStore.LeagueID baseLeague = (RulesStore.LeagueID)Convert.ToInt32(row[5]);
				// Every cup must have at least one reached-round row, or this indexer throws.
				// Winners are optional, and an empty map is used when a cup has none.
				Dictionary<Club,int> rounds = reached[cupID];
				Dictionary<int,Club> cupWinners = winners.ContainsKey( cupID ) ? winners[ cupID ] : new Dictionary< int, Club >();
				var activationDay = Convert.ToInt32(row[6]);

				// Assigned through the indexer, so a repeated cup ID replaces the earlier cup.
				internalData.NatCups[cupID] = new NatCup(cupID, landID, baseLeague, leagueName, numberOfGroups, seasonNum, rounds, cupWinners, activationDay);

				count++;
			}
		}

		QueryRuntimes.Add("NatCups", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read NatCups" + $" ({count})");
	}

	/// <summary>
	/// Adds national cup contenders to slot 0 of the seasonal contender map, keyed by cup ID.
	/// GetClubs fills the same map keyed by league ID, so cup and league IDs share this key space.
	/// </summary>
	private void GetNatCupContenders()
	{
		sWatch.StartStopwatch();
		int count = 0;
		using(System.Data.DataTable contTable = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM natCupContenders;"))
		{
			foreach(DataRow row in contTable.Rows)
			{
				var cupID = Convert.ToInt32(row[0]);
				var clubID = Convert.ToInt32(row[1]);

				List<Club> contList;
				// The first contender of a cup creates its list, and the club must already be
				// loaded.
				if(!internalData.CompData.SeasonalContenders[0].TryGetValue(cupID, out contList))
				{
					contList = new List<Club>();
					internalData.CompData.SeasonalContenders[0][cupID] = contList;
				}
				contList.Add(internalData.Clubs[clubID]);
				count++;
			}			
		}	

		QueryRuntimes.Add("NatCupContenders", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read NatCupContenders" + $" ({count})" );

	}

	/// <summary>
	/// Rebuilds stored national cup match results into one statistics entry for each cup and
	/// season, with matches grouped by day and keyed by the host and away club IDs. Cups without
	/// any stored match get one empty statistics entry. GetNatCups must run first.
	/// </summary>
	private void GetCupStatistics()
	{
		sWatch.StartStopwatch();
		int count = 0;
		// Nested as cup, then season, then day, then the host and away pair, then the match.
		Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>>>> matchSeasons = new Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>>>>();
	
		using(System.Data.DataTable tabeledd = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM natCupStatistics;"))
		{
			foreach(DataRow row in tabeledd.Rows)
			{
				// Columns by position: 0 cup ID, 1 season, 2 day, 3 host ID, 4 away ID, 5 host
				// goals, 6 away goals, and 7 the real match day index.
				var cupID = Convert.ToInt32(row[0]);
				var season = Convert.ToInt32(row[1]);
				var day = Convert.ToInt32(row[2]);
				var hostId = Convert.ToInt32(row[3]);
				var awayId = Convert.ToInt32(row[4]);
				var hostgoals = Convert.ToInt32(row[5]);
				var awaygoals = Convert.ToInt32(row[6]);
				var realday = Convert.ToInt32(row[7]);

				// Restore host and away club
				Club host = internalData.Clubs[hostId];
				Club away = internalData.Clubs[awayId];

				// Ensure existance of complete hierarchy
				Dictionary<int, Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>>> mseas;
				// Each missing level is created on first use, so rows can arrive in any order.
				if(!matchSeasons.TryGetValue(cupID, out mseas))
				{
					matchSeasons[cupID] = mseas = new Dictionary<int, Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>>>();
				}
				Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>> mday;
				if(!mseas.TryGetValue(season, out mday))
				{
					mseas[season] = mday = new Dictionary<int, Dictionary<KeyValuePair<int, int>, MatchData>>();
				}
				Dictionary<KeyValuePair<int, int>, MatchData> mclub;
				if(!mday.TryGetValue(day, out mclub))
				{
					mday[day] = mclub = new Dictionary<KeyValuePair<int, int>, MatchData>();
				}
				MatchData match;
				// A match object is created once for each pairing on a day. A repeated row reuses
				// it and overwrites its clubs and goals.
				if(!mclub.TryGetValue(new KeyValuePair<int, int>(hostId, awayId), out match))
				{
					match = mclub[new KeyValuePair<int, int>(hostId, awayId)] = new MatchData
					{
						Competition = internalData.NatCups[cupID],
                        LeagueID = RulesStore.LeagueID.NationalCup,
                        MatchDayIndex = realday,
                        isTrackableForStatistics = true
                    };
				}
				match.Clubs = new[] {host, away};
                match.Goals = new[] { hostgoals, awaygoals };
				count++;
			}			
		}

		// Each season of a cup becomes its own statistics entry. The day dictionaries are copied
		// into that entry's MatchDays.
		foreach(var season in matchSeasons)
		{
			NatCup cup = internalData.NatCups[season.Key];
			foreach(var others in season.Value)
			{
				ContestStatistics stats = new ContestStatistics(cup.ID, others.Key, cup.Group);
                cup.Statistics.Add(stats);
				foreach(var matches in others.Value)
				{
					stats.MatchDays.Add(matches.Key, matches.Value);
				}
			}
		}

		// A cup with no stored match still gets one statistics entry, created for the current
		// seasonal league statistics value, so later code can always find one.
		foreach(NatCup cup in internalData.NatCups.Values)
		{
			if(cup.Statistics.Count == 0)
			{
				cup.Statistics.Add(new ContestStatistics(cup.ID, internalData.CompData.SeasonalLeagueStatistics, cup.Group));
			}
		}

		QueryRuntimes.Add("NatCupStatistics", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read NatCupStatistics" + $" ({count})" );
	}

	/// <summary>
	/// Rebuilds each national cup's schedule of pairings per day and writes stored scores into the
	/// matching statistics. Rows are sorted by cup, day and match index, so each day's list follows
	/// the match index. GetCupStatistics must run first.
	/// </summary>
	private void GetCupPairings()
	{
		sWatch.StartStopwatch();
		int count = 0;
		Dictionary<NatCup, Dictionary<int, List<LeaguesV2.IMatch>>> cupPairings = new Dictionary<NatCup, Dictionary<int, List<LeaguesV2.IMatch>>>();
		using(System.Data.DataTable pairTable = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM natCupPairings ORDER BY CupID, Day, MatchIndex;"))
		{
			foreach(DataRow row in pairTable.Rows)
			{
				// The cup must already be loaded, because it is looked up through the indexer.
				var cup = internalData.NatCups[Convert.ToInt32(row[0])];
				var day = Convert.ToInt32(row[1]);
                // if dbnull, that means its a bye
                int? hId = row[3] is DBNull ? null : (int?)Convert.ToInt32(row[3]);
				int? aId = row[4] is DBNull ? null : (int?)Convert.ToInt32(row[4]);
                var hGoals = row[5] is DBNull ? null : (int?)Convert.ToInt32(row[5]);
				var aGoals = row[6] is DBNull ? null : (int?)Convert.ToInt32(row[6]);
				// A NULL club ID stands for a bye, so that side of the pairing is null.
				Club host = hId != null ? internalData.Clubs[(int)hId] : null;
                Club away = aId != null ? internalData.Clubs[(int)aId] : null;
                Dictionary<int, List<LeaguesV2.IMatch>> daysForCup;
				if(!cupPairings.TryGetValue(cup, out daysForCup))
				{
					cupPairings[cup] = daysForCup = new Dictionary<int, List<LeaguesV2.IMatch>>();
				}

				List<LeaguesV2.IMatch> matchesForDay;
				if(!daysForCup.TryGetValue(day, out matchesForDay))
				{
					daysForCup[day] = matchesForDay = new List<LeaguesV2.IMatch>();
				}

                // Every row becomes a schedule match, including rows with a bye.
                var match = new LeaguesV2.Match(host, away, day, cup);
                // When host goals are stored, both scores are written into the host's match data
                // for that day. The away goals must then also be set, because they are cast to
                // int.
                if (hGoals != null)
                {
                    cup.LatestStatistics.GetMatchDataOfClubOnDay(host, day).Goals = new int[2] { (int)hGoals, (int)aGoals };
                }
				matchesForDay.Add(match);
				count++;
			}			
		}

		// The schedule of each cup that has rows is cleared and replaced entirely by the stored
		// days. Cups without rows keep their schedules.
		foreach(var pair in cupPairings)
		{
			pair.Key.Schedule.PairingsPerDay.Clear();
			foreach(var day in pair.Value)
			{
				pair.Key.Schedule.PairingsPerDay.Add(day.Key, day.Value);
			}
		}

		QueryRuntimes.Add("NatCupPairings", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch( "RunTime DB Read NatCupPairings" + $" ({count})" );
	}

	/// <summary>
	/// Restores youth mentoring pairs from youthMentoring. Column 0 is the mentored kicker and
	/// column 1 is the mentor.
	/// </summary>
	private void GetYouthMentoring()
    {
		sWatch.StartStopwatch();
		int count = 0;
		using (System.Data.DataTable data = DBBase.Fill((DBBase.dbconn as DbConnection), "SELECT * FROM youthMentoring;"))
        {
            foreach (DataRow row in data.Rows)
            {
                // The mentored kicker must be loaded, because it is looked up through the indexer.
                var kicker = internalData.Kickers[Convert.ToInt32(row[0])];

                Kicker mentor = null;
                // A negative mentor ID stores the kicker with a null mentor. Example: -1 gives no
                // mentor, and 12 looks up kicker 12.
                if (Convert.ToInt32(row[1]) >= 0)
				{
                    mentor = internalData.Kickers[Convert.ToInt32(row[1])];
                }
                
				internalData.YouthMentoring.Add(kicker, mentor);
				count++;
			}			
		}

		QueryRuntimes.Add("YouthMentoring", sWatch.GetTotalMiliSeconds());
		Debugstring += sWatch.EndStopwatch($"RunTime DB Read YouthMentoring ({count})");
    }
}
