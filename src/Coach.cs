/*
 * Holds a coach: identity, club link, play style, experience-based level, money, and a set of
 * career counters and score parts. A coach is built either by the constructors or by one of the
 * two Load overloads, which read a database row or reader. Both Load overloads run the base Person
 * load first and stop if it fails. The IDataReader overload always writes this coach's ID onto its
 * club, and the DataRow overload does so when ClubID is not 0. Save writes the same fields back as
 * command parameters and runs the command. CountMatch and the score properties update and sum the
 * career statistics.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using Random = UnityEngine.Random;

public class Coach : Person
{
	/// <summary>
	/// Stored as 1/0 by Save and rebuilt from the int constructor's isPlayer == 1.
	/// </summary>
	public bool				IsPlayer;
	public int				ClubID;
	private PlayStyle		playStyle;

	/// <summary>
	/// For the user's own coach, the value comes from the current user's settings and the stored
	/// field is ignored. The setter still writes the field, so a value set on a player coach has no
	/// effect on what is read.
	/// </summary>
	public PlayStyle PlayStyle
	{
		get
		{
			if (IsPlayer)
			{
				return GameManager.Instance.GetCurrentUser().userSettings.GetSelectedPlayStyle();
			}
			else
			{
				return playStyle;
			}
		}
		set => playStyle = value;
	}

	public Enums.Tactics.PlayingTechniques PlayingTechnique;

	public int Experience;
	/// <summary>
	/// Only Experience is stored. Reading converts XP to a level through the progression config.
	/// Setting a level stores that level's minimum XP, so any XP gained inside the level is
	/// dropped.
	/// </summary>
	public int Level
	{
		get => GameDesignData.ProgressionConfigurations.CalculateLevelFromXP(Experience).Item1;
		set => Experience = GameDesignData.ProgressionConfigurations.GetMinMaxXPForLevel(value).Item1;
	}

	public Sprite CoachSprite => SettingsService.Instance.StaffPicUtils.GetManagerSprite(iconID);
	/// <summary>
	/// Every Coach instance returns the same contract, the one held in the game data for the user's
	/// coach, not a contract kept on this object.
	/// </summary>
	public CoachContract CurrentContract => GameManager.Instance.Data.UserCoachContract;
	public decimal AccountBalance { get; set; }

	/// <summary>
	/// Picks a random play style index in [0, number of PlayStyle.ID names). Next's upper bound is
	/// exclusive, and the index is then cast to the enum.
	/// </summary>
	public Coach()
	{
		int randomstyle = new System.Random().Next(0, Enum.GetNames(typeof(Enums.Tactics.PlayStyle.ID)).Length);
		PlayStyle = new PlayStyle((Enums.Tactics.PlayStyle.ID)randomstyle);
		PlayingTechnique = Enums.Tactics.PlayingTechniques.Normal;
		Experience = 0;
		AccountBalance = decimal.Zero;
	}

	public int favouriteCountryID, favouriteClubID;

	/// <summary>
	/// The playstyle argument goes into PlayingTechnique, while PlayStyle is chosen at random, as
	/// in the parameterless constructor. level is stored as XP through the Level setter. A
	/// formerClubID of 0 means no former club; any other ID is looked up in the game's club
	/// dictionary.
	/// </summary>
	public Coach(int id, int clubId, int isPlayer, string fName, string surName, int userId, int playstyle, int birthday, int nativeCountry, int iconid, int level, int accountBalance, int formerClubID)
	{
		ID = id;
		ClubID = clubId;
		IsPlayer = isPlayer == 1;
		FirstName = fName;
		LastName = surName;
		UserID = userId;
		NativeCountry = nativeCountry;
		iconID = iconid;
		Level = level;
		int randomstyle = new System.Random().Next(0, Enum.GetNames(typeof(Enums.Tactics.PlayStyle.ID)).Length);
		PlayStyle = new PlayStyle((Enums.Tactics.PlayStyle.ID) randomstyle);
		PlayingTechnique = (Enums.Tactics.PlayingTechniques)playstyle;
		AccountBalance = Convert.ToDecimal(accountBalance);
		FormerClub = formerClubID != 0 ? GameManager.Instance.Data.Clubs[formerClubID] : null;
	}

	public int ID { get; set; }

	public int UserID { get; set; }

	public Country FavouriteCountry;
	public Club FavouriteClub;
	public Club FormerClub;
	public List<int> pastClubIDs = new List<int>();

	/// <summary>
	/// On a failed base load this returns false before any coach field is touched. Level may be
	/// DBNull and then becomes 0. The former club is resolved from tempCoreData, with 0 meaning
	/// none.
	/// </summary>
	public override bool Load(DataRow dataRow, CoreData tempCoreData)
	{
		if (!base.Load(dataRow, tempCoreData))
		{
			return false;
		}

		ID = Convert.ToInt32(dataRow["ID"]);
		ClubID = Convert.ToInt32(dataRow["ClubID"]);
		IsPlayer = Convert.ToBoolean(dataRow["IsPlayer"]);
		UserID = Convert.ToInt32(dataRow["UserID"]);
		PlayingTechnique = (Enums.Tactics.PlayingTechniques)Convert.ToInt32(dataRow["PlayStyle"]);
		favouriteCountryID = Convert.ToInt32(dataRow["FavouriteCountryID"]);
		favouriteClubID = Convert.ToInt32(dataRow["FavouriteClubID"]);
		// The column is converted through Int32, so any fractional part of a stored balance is not
		// kept here, unlike the reader overload, which reads a decimal.
		AccountBalance = Convert.ToInt32(dataRow["AccountBalance"]);

		var levelData = dataRow["Level"];
		Level = DBNull.Value != levelData ? Convert.ToInt32(levelData) : 0;

		// Loading also writes this coach's ID back onto its club; a ClubID of 0 means no club (a
		// manager career's coach before the first contract), as FormerClubID does below.
		if (ClubID != 0)
			GameManager.Instance.Data.Clubs[ClubID].CoachID = ID;

		// Read after the club write-back above, and matched with Save, which writes 0 for a null
		// FormerClub.
		var intFormerClubID = Convert.ToInt32(dataRow["FormerClubID"]);
		FormerClub = intFormerClubID != 0 ? tempCoreData.Clubs[intFormerClubID] : null;

		return true;
	}

	/// <summary>
	/// Column values are read from DBBase.reader, not from the reader argument. The passed reader
	/// is only handed to the base load.
	/// </summary>
	public override bool Load(IDataReader reader, CoreData tempCoreData)
	{
		if(!base.Load(reader, tempCoreData))
		{
			return false;
		}

		//wir holen IDs für die Zeilen um ein schnelleres ausfüllen dieser zu ermöglichen; spart etwas Zeit
		int idIndex = DBBase.reader.GetOrdinal("ID"), clubIDIndex = DBBase.reader.GetOrdinal("ClubID"), isPlayerIDIndex = DBBase.reader.GetOrdinal("IsPlayer"), userIDIndex = DBBase.reader.GetOrdinal("UserID"), playStyleIDIndex = DBBase.reader.GetOrdinal("PlayStyle"),
		levelIDIndex = DBBase.reader.GetOrdinal("Level"), accountBalanceIndex = DBBase.reader.GetOrdinal("AccountBalance"), formerClubIDIndex = DBBase.reader.GetOrdinal("FormerClubID");

        //lesen aus db
        var tempId = DBBase.reader.GetInt32(idIndex);
		// All values are read into locals first and assigned to the coach below.
		var tempClubId = DBBase.reader.GetInt32(clubIDIndex);
		var tempIsPlayer = DBBase.reader.GetBoolean(isPlayerIDIndex);
		var tempUserId = DBBase.reader.GetInt32(userIDIndex);
		var temPlayStyle = DBBase.reader.GetInt32(playStyleIDIndex);
		// A NULL level column is treated as level 0, so Experience becomes level 0's minimum XP.
		var tempLevel = DBBase.reader.IsDBNull(levelIDIndex) ? 0 : DBBase.reader.GetInt32(levelIDIndex);
		var tempAccountBalance = DBBase.reader.GetDecimal(accountBalanceIndex);
		var tempFormerClubID = DBBase.reader.GetInt32(formerClubIDIndex);

		ID = tempId;
		ClubID = tempClubId;
		IsPlayer = tempIsPlayer;
		UserID = tempUserId;
		PlayingTechnique = (Enums.Tactics.PlayingTechniques)temPlayStyle;
		favouriteCountryID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("FavouriteCountryID"));
		favouriteClubID = DBBase.reader.GetInt32(DBBase.reader.GetOrdinal("FavouriteClubID"));
		Level = tempLevel;
		AccountBalance = tempAccountBalance;
		FormerClub = tempFormerClubID != 0 ? tempCoreData.Clubs[tempFormerClubID] : null;

		// Unlike the DataRow overload, this write-back has no ClubID != 0 check.
		GameManager.Instance.Data.Clubs[ClubID].CoachID = ID;
		
		return true;
	}

	/// <summary>
	/// base.Save runs first. This method then sets parameters 0–4 and 10–14; 5 through 9 are not
	/// set here. The command runs only after every value is in place.
	/// </summary>
	public override void Save(IDbCommand dbcmd, List<string> parameters)
	{
		base.Save(dbcmd, parameters);

		DBBase.SetParameterValue(parameters[0], ID);
		DBBase.SetParameterValue(parameters[1], ClubID);
		// Written as 1/0 to match how the IsPlayer column is read back.
		DBBase.SetParameterValue(parameters[2], Convert.ToInt32(IsPlayer));
		DBBase.SetParameterValue(parameters[3], UserID);
		DBBase.SetParameterValue(parameters[4], (int)PlayingTechnique);
		DBBase.SetParameterValue(parameters[10], Level);
		DBBase.SetParameterValue(parameters[11], favouriteCountryID);
		DBBase.SetParameterValue(parameters[12], favouriteClubID);
		DBBase.SetParameterValue(parameters[13], AccountBalance);
		DBBase.SetParameterValue(parameters[14], FormerClub != null ? FormerClub.ID : 0);

		dbcmd.ExecuteNonQuery();
	}
	#region CoachCareerStatistics
	#region Attributes
	/// <summary>
	/// Raw counters behind the count properties; CountMatch is the only code here that increments
	/// them.
	/// </summary>
	private int leagueGamesCount, cupMatchesCount, internationalCupMatchesCount, internationalMatchesCount, trainedClubsCount;
	private int wonGamesCount, dismissedCount, quitCount;
	private int championships, wNatCup, wConferenceLeague, wEuroLeague, wChampionsLeague;
	private int europeChampionshipParticipations, europeChampion, worldChampionshipParticipation, worldChampionship;
	private int seasongoalsSportlyScore, wonTitlesSportlyScore, riseFallSportlyScore, topScorerScore, financesScore, stadiumAndInfrastructureScore, squadAndYouthScore,
				seasongoalsPersonalScore, wonTitlesPersonalScore, riseFallPersonalScore;
	#endregion
	#region Count-Properties
	public int leagueGames { get { return leagueGamesCount; } set => leagueGamesCount = value; }
    public int cupMatches { get { return cupMatchesCount; } set => cupMatchesCount = value; }
	public int internationalCupMatches { get { return internationalCupMatchesCount; } set => internationalCupMatchesCount = value; }
	public int internationalMatches { get { return internationalMatchesCount; } set => internationalMatchesCount = value; }
	public int trainedClubs { get { return trainedClubsCount; } set => trainedClubsCount = value; }
	public int wonGames { get { return wonGamesCount; } set => wonGamesCount = value; }
	public int dismissed { get { return dismissedCount; } set => dismissedCount = value; }
	public int quit { get { return quitCount; } set => quitCount = value; }

	/// <summary>
	/// Counts a finished match of the user's club: league games, national cup matches, international cup matches and
	/// national team tournament matches, and the wins among them. Friendlies and matches without the club count nothing.
	/// </summary>
	public void CountMatch(MatchData match)
	{
		// -1 means the user's club is not in this match, so nothing is counted.
		int userIndex = match.GetUserClubIndex();
		if (userIndex == -1)
			return;

		// Any LeagueID not named in a case falls to default and counts as a league game.
		switch (match.LeagueID)
		{
			case RulesStore.LeagueID.AmateurCup:
			case RulesStore.LeagueID.NationalCup:
				cupMatchesCount++;
				break;
			case RulesStore.LeagueID.ChampionsLeague:
			case RulesStore.LeagueID.EuropaLeague:
			case RulesStore.LeagueID.EuropaCup:
				internationalCupMatchesCount++;
				break;
			case RulesStore.LeagueID.WorldCup:
				internationalMatchesCount++;
				break;
			case RulesStore.LeagueID.ForeignLeague:
			case RulesStore.LeagueID.YouthLeague:
				// Returns before the win check, so wins in these leagues are not counted either.
				return;
			default:
				leagueGamesCount++;
				break;
		}

		// Goals is indexed by side, so 1 - userIndex is the opponent. Example: userIndex 1 with
		// Goals {0, 2} means 2 > 0 and counts as a win; draws and losses add nothing.
		if (match.Goals[userIndex] > match.Goals[1 - userIndex])
			wonGamesCount++;
	}
	#endregion
	#region Sportly Achievements
    public int Championships { get { return championships; } set => championships = value; }
    public int WNatCup { get { return wNatCup; } set => wNatCup = value; }
	public int WConferenceLeague { get { return wConferenceLeague; } set => wConferenceLeague = value; }
	public int WEuroLeague { get { return wEuroLeague; } set => wEuroLeague = value; }
	public int WChampionsLeague { get { return wChampionsLeague; } set => wChampionsLeague = value; }
	#endregion
	#region Sportly Achievements Country Performance
	public int EuropeChampionshipParticipations { get { return europeChampionshipParticipations; } set => europeChampionshipParticipations = value; }
	public int EuropeChampion { get { return europeChampion; } set => europeChampion = value; }
	public int WorldChampionshipParticipation { get { return worldChampionshipParticipation; } set => worldChampionshipParticipation = value; }
	public int WorldChampionship { get { return worldChampionship; } set => worldChampionship = value; }
	#endregion
	#region Coach Score Value Members
	/// <summary>
	/// Sum of four parts, e.g. 10 + 5 + 0 + 3 = 18. FinancesScore and the other club scores are not
	/// included.
	/// </summary>
	public int SportlyScore { get { return seasongoalsSportlyScore + wonTitlesSportlyScore + riseFallSportlyScore + topScorerScore; } }
	public int SeasongoalsSportlyScore { get { return seasongoalsSportlyScore; } set => seasongoalsSportlyScore = value; }
	public int WonTitlesSportlyScore { get { return wonTitlesSportlyScore; } set => wonTitlesSportlyScore = value; }
	public int RiseFallSportlyScore { get { return riseFallSportlyScore; } set => riseFallSportlyScore = value; }
	public int TopScorerScore { get { return topScorerScore; } set => topScorerScore = value; }

	public int FinancesScore { get { return financesScore; } set => financesScore = value; }
	public int StadiumAndInfrastructureScore { get { return stadiumAndInfrastructureScore; } set => stadiumAndInfrastructureScore = value; }
	public int SquadAndYouthScore { get { return squadAndYouthScore; } set => squadAndYouthScore = value; }

	/// <summary>
	/// Sum of the three personal parts only.
	/// </summary>
	public int PersonalScore { get { return seasongoalsPersonalScore + wonTitlesPersonalScore + riseFallPersonalScore; } }
	public int SeasongoalsPersonalScore { get { return seasongoalsPersonalScore; } set => seasongoalsPersonalScore = value; }
	public int WonTitlesPersonalScore { get { return wonTitlesPersonalScore; } set => wonTitlesPersonalScore = value; }
	public int RiseFallPersonalScore { get { return riseFallPersonalScore; } set => riseFallPersonalScore = value; }

	/// <summary>
	/// Adds SportlyScore, the three club scores and PersonalScore.
	/// </summary>
	public int OverallScore { get { return SportlyScore + FinancesScore + StadiumAndInfrastructureScore + SquadAndYouthScore + PersonalScore; } }
	#endregion
	#endregion
}
