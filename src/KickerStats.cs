/*
 * Keeps a kicker's match statistics at three levels and merges them. KickerStatistics stores one
 * KickerStats per played match, one running total per league type for each season, and one total
 * per league type across all seasons. AddAndReturnKickerStats appends a blank per-match record,
 * and UpdateKickerStatsPerLeague folds a record into both the seasonal and the all-season totals
 * through KickerStats.AddStats. AddSeasonalEntry builds the lists for a new season, and the
 * getters read the current season at the league type of the owner's current club.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


public class KickerStatistics
{

	private Kicker owner;
	/// <summary>
	/// Indexed as [season][league type][match]; new seasons are inserted at the front, so older
	/// seasons move one index back each time.
	/// </summary>
	public List<List<List<KickerStats>>>	KickerStatsPerPlayedMatch;
	/// <summary>
	/// Indexed as [season][league type]; each entry is a running total built by
	/// UpdateKickerStatsPerLeague, not recomputed from the per-match lists.
	/// </summary>
	public List<List<KickerStats>>  KickerStatsPerLeague;
	/// <summary>
	/// Never gets a seasonal entry, so these totals span every season since this object was built.
	/// </summary>
	private List<KickerStats>       CombinedKickerStats; //one entry per league type

	/// <summary>
	/// Scratch accumulator used only by GetCurrentYellowCards.
	/// </summary>
	private int result;

	public KickerStatistics(Kicker kicker) {
		owner = kicker;

		KickerStatsPerPlayedMatch = new List<List<List<KickerStats>>>();
		KickerStatsPerLeague = new List<List<KickerStats>>();
		CombinedKickerStats = new List<KickerStats>();

		// Every league ID from 0 to RulesStore.LeagueIDLength - 1 gets a zeroed all-season total,
		// so indexing by league type is valid right away.
		for (int i = 0; i < RulesStore.LeagueIDLength; i++) {
			this.CombinedKickerStats.Add(new KickerStats());
		}
		// Creates the first season's lists, which the current-season getters index into.
		AddSeasonalEntry();
	}

	//used to extend lists, after a new season started
	public void AddSeasonalEntry() {

		// Inserting at index 0 keeps the newest season first; both lists grow together so their
		// season indices line up.
		KickerStatsPerPlayedMatch.Insert(0, new List<List<KickerStats>>());
		KickerStatsPerLeague.Insert(0, new List<KickerStats>());

		// Each league type gets an empty match list and a zeroed seasonal total.
		for (int i = 0; i < RulesStore.LeagueIDLength; i++) {
			KickerStatsPerPlayedMatch[0].Add(new List<KickerStats>());
			KickerStatsPerLeague[0].Add(new KickerStats());
		}
	}


	/// <summary>
	/// Averages the per-league all-season grades without weighting by match count: 2.0 over ten
	/// matches in one league and 3.0 over one match in another give 2.5. Leagues without graded
	/// matches are skipped; with none at all the grade is 0 and the text is "/".
	/// </summary>
	public void GetSeasonalCombinedAverageRating(out string ratingToDisplay, out float averageGrade, out bool hasParticipated) {
		float accumulatedSuccesses = 0f;
		int count = 0;
		bool areThereAnyGrades = false;
		hasParticipated = false;
		for (int i = 0; i < CombinedKickerStats.Count; i++) {
			// hasParticipated counts played matches even when none were graded, so it can be true
			// while the rating shows "/".
			hasParticipated |= CombinedKickerStats[i].MatchesPlayed > 0;
			areThereAnyGrades |= CombinedKickerStats[i].MatchesWithGrades > 0;
			count += CombinedKickerStats[i].MatchesWithGrades > 0 ? 1 : 0;
			accumulatedSuccesses += CombinedKickerStats[i].MatchesWithGrades > 0 ? CombinedKickerStats[i].AverageGrade : 0;
		}


		// count is nonzero whenever areThereAnyGrades is true, so this division never divides by
		// zero.
		averageGrade = areThereAnyGrades ? accumulatedSuccesses / count : 0;
		ratingToDisplay = areThereAnyGrades ? averageGrade.ToString("F1") : "/";
	}

	//per saison and club, so resetted when you switch from one club to another
	public int GetCurrentYellowCards() {
		result = 0;

		// Unlike the other getters, this sums the current season's per-match records instead of
		// reading the league total; the league type comes from the owner's current club, so a club
		// in another league type changes which list is summed.
		for (int i = 0; i < KickerStatsPerPlayedMatch[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].Count; i++) {
			result += KickerStatsPerPlayedMatch[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type][i].YellowCards;
		}
		return result;
	}

	/// <summary>
	/// This and the getters below read the current season's running total for the league type of
	/// the owner's current club, so they need owner.CurrentClub and its league to be set.
	/// </summary>
	public int GetCurrentRedCards() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].RedCards;
	}

	public int GetCurrentYellowRedCards() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].YellowRedCards;
	}


	public int GetTries() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].Tries;
	}

	public int GetOwnGoals() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].OwnGoals;
	}

	public int GetGoals() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].Goals;
	}

	public int GetAssists() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].Assists;
	}

	public int GetMatchesPlayed() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].MatchesPlayed;
	}

	public int GetLeaguePoints() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].LeaguePoints;
	}

	public int GetInSubstitutions() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].SubstitutedIn;
	}

	public int GetOutSubstitutions() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].SubstitutedOut;
	}


	public int GetMinutesPlayed() {
		return KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][(int)owner.CurrentClub.CurrentLeague.Type].PlayedTime;
	}


	/// <summary>
	/// AddStats changes only the receiving object, so both the seasonal and the all-season total
	/// get the same increments from one stats object.
	/// </summary>
	public void UpdateKickerStatsPerLeague(int currentLeagueTypeID, KickerStats stats) {
		KickerStatsPerLeague[(int)Enums.BackupAndSeason.Current][currentLeagueTypeID].AddStats(stats);
		CombinedKickerStats[currentLeagueTypeID].AddStats(stats);
	}


	public KickerStats AddAndReturnKickerStats(MatchKickerCache matchData, MatchData currentMatchData) {
		// A missing club is only logged; execution continues and the record is still created.
		if (matchData.Kicker.CurrentClub == null) {
			Debug.LogError("FUUUUCK. The CurrentClub is null. why is this piece of shit kicker still in the club?!?");
		}
		// The new record has every counter and the grade at zero and carries the match day index
		// and the match team's club ID.
		KickerStats newMatchStats = new KickerStats(matchData, currentMatchData);

		// Filed under the match's league ID, not the owner's current league type; the caller gets
		// the same instance, so filling in the returned object updates the stored entry.
		KickerStatsPerPlayedMatch[(int)Enums.BackupAndSeason.Current][(int)currentMatchData.LeagueID].Add(newMatchStats);

		return newMatchStats;
	}


	public List<KickerStats> GetCombinedKickerStats(Club club) {
		//Only save valid history
		if (club != null) {
			// Reading has the side effect of recording the club in the owner's history; a null
			// club skips it. The returned list is the internal one, so caller changes alter the
			// all-season totals.
			owner.AddClubToKickerHistory(club.ID);
		}
		return CombinedKickerStats;
	}
}

/// <summary>
/// Field serialization writes the fields only, so ScorerPoints and AverageGradeAsDisplayString are
/// not stored and are derived again after loading.
/// </summary>
[JsonObject(MemberSerialization.Fields)]
public class KickerStats
{
	public int MatchDayIndex;
	public int MatchClubIndex;
	public int KickerClubID;
	public int MatchesSuspended;
	public float AverageGrade;

	public int MatchesWithGrades; //for recalculating might be handy
	public int MatchesPlayed;
	public int SubstitutedIn;
	public int SubstitutedOut;
	public int Tries;
	public int OwnGoals;
	public int Goals;
	public int Assists;
	public int YellowCards;
	public int YellowRedCards;
	public int RedCards;
	public int PlayedTime;
	public int LeaguePoints;
	public Kicker.NewPositions StartPosition;

	public int ScorerPoints
	{
		get {
			return Assists + Goals;
		}
	}

	public string AverageGradeAsDisplayString
	{
		get {
			// Uses MatchesPlayed, not MatchesWithGrades, so a kicker who played without being
			// graded shows 0.0.
			if (MatchesPlayed == 0) {
				return "/";
			}

			return AverageGrade.ToString("F1");
		}
	}

	//Does not need "=", objects point to the same values
	public KickerStats AddStats(KickerStats other) {
		// MatchDayIndex, MatchClubIndex, KickerClubID and StartPosition are not merged, so a total
		// keeps its own values for them.
		MatchesSuspended += other.MatchesSuspended;

		// A negative playing time on either side counts as zero before summing.
		PlayedTime = Mathf.Max(0, PlayedTime) + Mathf.Max(0, other.PlayedTime);

		// Weighted merge computed before MatchesWithGrades grows: 2.0 over 3 matches plus 4.0 over
		// 1 gives (6 + 4) / 4 = 2.5. When both counts are zero the grade stays as it was.
		if (MatchesWithGrades + other.MatchesWithGrades != 0) {
			AverageGrade = (AverageGrade * MatchesWithGrades +
				other.AverageGrade * other.MatchesWithGrades) / (MatchesWithGrades + other.MatchesWithGrades);
		}
		MatchesWithGrades += other.MatchesWithGrades;
		MatchesPlayed += other.MatchesPlayed;
		LeaguePoints += other.LeaguePoints;

		SubstitutedIn += other.SubstitutedIn;
		SubstitutedOut += other.SubstitutedOut;
		Tries += other.Tries;
		OwnGoals += other.OwnGoals;
		Goals += other.Goals;
		Assists += other.Assists;
		YellowCards += other.YellowCards;
		YellowRedCards += other.YellowRedCards;
		RedCards += other.RedCards;

		return this;
	}

	//no rating
	public KickerStats(MatchKickerCache kickerData, MatchData currentMatchData) {
		MatchDayIndex = currentMatchData.MatchDayIndex;
		MatchClubIndex = 0;
		KickerClubID = kickerData.MatchTeam.Club.ID;

		MatchesSuspended = 0;
		AverageGrade = 0f;

		MatchesWithGrades = 0;
		MatchesPlayed = 0;
		SubstitutedOut = 0;
		SubstitutedIn = 0;
		Tries = 0;
		OwnGoals = 0;
		Goals = 0;
		Assists = 0;
		YellowCards = 0;
		YellowRedCards = 0;
		RedCards = 0;

		LeaguePoints = 0;
		PlayedTime = 0;
	}

	//resets all values
	public KickerStats() {
		Reset();
	}

	//custom values
	public KickerStats(int matchesSuspended, int matchesParticipated, float averageGrade, int matchesWithGrades, int substituted, int substitutedIn, int tries, int ownGoals,
		int goals, int assists, int yellowCards, int yellowRedCards, int redCards, int leaguePoints) {
		// MatchDayIndex, MatchClubIndex and KickerClubID are not set and stay 0, unlike Reset,
		// which puts KickerClubID at -1; PlayedTime is always 0 here.
		MatchesPlayed = matchesParticipated;
		MatchesSuspended = matchesSuspended;

		AverageGrade = averageGrade;

		MatchesWithGrades = matchesWithGrades;
		SubstitutedOut = substituted;
		SubstitutedIn = substitutedIn;
		Tries = tries;
		OwnGoals = ownGoals;
		Goals = goals;
		Assists = assists;
		YellowCards = yellowCards;
		YellowRedCards = yellowRedCards;
		RedCards = redCards;
		PlayedTime = 0;
		LeaguePoints = leaguePoints;
	}

	public KickerStats(KickerStats stats) {
		// KickerClubID and StartPosition are not copied and keep their defaults.
		MatchDayIndex = stats.MatchDayIndex;
		MatchClubIndex = stats.MatchClubIndex;
		MatchesSuspended = stats.MatchesSuspended;
		AverageGrade = stats.AverageGrade;

		MatchesWithGrades = stats.MatchesWithGrades;
		MatchesPlayed = stats.MatchesPlayed;
		SubstitutedIn = stats.SubstitutedIn;
		SubstitutedOut = stats.SubstitutedOut;
		Tries = stats.Tries;
		OwnGoals = stats.OwnGoals;
		Goals = stats.Goals;
		Assists = stats.Assists;
		YellowCards = stats.YellowCards;
		YellowRedCards = stats.YellowRedCards;
		RedCards = stats.RedCards;
		PlayedTime = stats.PlayedTime;

		LeaguePoints = stats.LeaguePoints;
	}


	public void Reset() {
		MatchDayIndex = 0;
		MatchClubIndex = 0;
		// KickerClubID becomes -1 rather than 0; StartPosition is left as it was.
		KickerClubID = -1;

		MatchesSuspended = 0;
		AverageGrade = 0f;

		MatchesWithGrades = 0;
		MatchesPlayed = 0;
		SubstitutedOut = 0;
		SubstitutedIn = 0;
		Tries = 0;
		OwnGoals = 0;
		Goals = 0;
		Assists = 0;
		YellowCards = 0;
		YellowRedCards = 0;
		RedCards = 0;
		PlayedTime = 0;
		LeaguePoints = 0;
	}

}
