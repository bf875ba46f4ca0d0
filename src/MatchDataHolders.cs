/*
 * Holds the data kept for league play: per-club season tallies, a card-based fair-play score, the
 * record of a single match and a training camp's date range. During a match, MatchData collects
 * events through its Note methods and AddGoal, which fill Goals, Kepts, SubstitutionCounter and
 * the event lists. A finished MatchData is passed to ContenderStats.UpdateStats, which reads its
 * Goals and Clubs to update goal, win, draw and loss totals overall and split by home and away.
 * ContenderStats and MatchData each read one DataRow in Load and fill positional command
 * parameters in Save before running the command.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// With MemberSerialization.Fields, Json.NET writes every field, private ones included, so
/// m_CompetitionID, m_ClubID and the SeasonNum backing field are saved, while computed properties
/// such as Points are not.
/// </summary>
[JsonObject(MemberSerialization.Fields)]
[Serializable]
public class ContenderStats : ISaveGame
{

   /// <summary>
   /// Set by the constructors and written first by Save, but not read back by Load.
   /// </summary>
   int m_CompetitionID;

   public int SeasonNum{get; private set;}
   public int Played;
   public int GoalsFor;
   public int GoalsAgainst;
   public int Wins;
   public int Draws;
   public int Losses;

   public int GoalsForAway;
   public int GoalsAgainstAway;
   public int WinsAway;
   public int DrawsAway;

   public int LossesAway;

   public int GoalsForHome;
   public int GoalsAgainstHome;
   public int WinsHome;
   public int DrawsHome;
   public int LossesHome;

   /// <summary>
   /// Looks up the club by m_ClubID in the game's club data, so it only works once m_ClubID has
   /// been set by the Club constructor, the copy constructor or Load; the competition-only
   /// constructor leaves it at -1.
   /// </summary>
   public Club club
   {
      get{return GameManager.Instance.Data.Clubs[m_ClubID];}
   }

   /// <summary>
   /// Three points per win and one per draw, e.g. 5 wins and 2 draws give 17.
   /// </summary>
   public int Points
   {
      get{return CalculatePoints(Wins, Draws) ;}
   }

   public int HomePoints
   {
      get{ return CalculatePoints(GetWinsHome(), GetDrawsHome()) ;}
   }
   
   public int AwayPoints
   {
      get{ return CalculatePoints(WinsAway, DrawsAway) ;}
   }

   public int GoalDifference
   {
      get{ return GoalsFor - GoalsAgainst; }
   }

   public int GoalHomeDifference
   {
      get{ return GetHomeGoalsFor() - GetGoalsAgainstHome(); }
   }

   public int GoalAwayDifference
   {
      get{ return GoalsForAway - GoalsAgainstAway; }
   }

    /// <summary>
    /// -1 means no club is attached yet.
    /// </summary>
    int m_ClubID = -1;

    /// <summary>
    /// Sets only the competition and season and leaves every tally at zero and the club unset.
    /// </summary>
    public ContenderStats(int competitionID, int seasonNum = 1)
    {
        m_CompetitionID = competitionID;
        SeasonNum = seasonNum;
     }

    /// <summary>
    /// Copies every tally, the club and the competition from another entry but takes a new season
    /// number.
    /// </summary>
    public ContenderStats(ContenderStats other, int seasonNum)
    {
        GoalsAgainst = other.GoalsAgainst;
        GoalsFor = other.GoalsFor;
        Losses = other.Losses;
        Wins = other.Wins;
        Draws = other.Draws;
        Played = other.Played;
        GoalsForAway = other.GoalsForAway;
        GoalsAgainstAway = other.GoalsAgainstAway;
        WinsAway = other.WinsAway;
        DrawsAway = other.DrawsAway;
        LossesAway = other.LossesAway;
        GoalsForHome = other.GoalsForHome;
        GoalsAgainstHome = other.GoalsAgainstHome;
        WinsHome = other.WinsHome;
        DrawsHome = other.DrawsHome;
        LossesHome = other.LossesHome;
        m_ClubID = other.m_ClubID;
        m_CompetitionID = other.m_CompetitionID;
        SeasonNum = seasonNum;
    }

    /// <summary>
    /// Takes the competition from the club's current league, so that league must be set when this
    /// runs.
    /// </summary>
    public ContenderStats(Club c, int seasonNum)
    {
        m_ClubID = c.ID;
        m_CompetitionID = c.CurrentLeague.ID;
        SeasonNum = seasonNum;
    }

    /// <summary>
    /// Counts decided results rather than reading Played; the two agree when all updates go through
    /// UpdateStats, but Load sets them from separate columns.
    /// </summary>
    public int GetGames()
    {
        return Wins + Draws + Losses;
    }

   public int GetHomeGoalsFor()
   {
      return GoalsForHome;
   }

   public int GetGoalsAgainstHome()
   {
      return GoalsAgainstHome;
   }

   public int GetWinsHome()
   {
      return WinsHome;
   }

   public int GetDrawsHome()
   {
      return DrawsHome;
   }

   public int GetLostHome()
   {
      return LossesHome;
   }


   /// <summary>
   /// Sides are used as indices into Goals, so Home (0) gives opponent index 1 and Away (1) gives
   /// 0. For a 2:1 home win, GoalsFor rises by 2 and GoalsAgainst by 1, the result overload adds a
   /// win and a home win, and the home goal columns take the same 2 and 1.
   /// </summary>
   public void UpdateStats(MatchData stats, MatchData.Side side)
    {
        int otherIndex = ((int)side + 1) % 2;
        int ownGoals = stats.Goals[(int)side];
        int otherGoals = stats.Goals[otherIndex];

        GoalsFor += ownGoals;
        GoalsAgainst += otherGoals;

        // Calls the three-argument overload, which updates Played and the win, draw or loss
        // counts; its name is shared with the two-argument points formula.
        CalculatePoints(ownGoals, otherGoals, side);

        if (side == MatchData.Side.Away)
        {
            GoalsAgainstAway += otherGoals;
            GoalsForAway += ownGoals;
        }
        else 
        {
            switch (side)
            {
                case MatchData.Side.Home:
                    GoalsAgainstHome += otherGoals;
                    GoalsForHome += ownGoals;
                    break;
            }
        }
    }

   /// <summary>
   /// Works out this club's side from the match: it counts as home only when it is the match's
   /// first club, and any other club is treated as away, including one that did not play.
   /// </summary>
   public void UpdateStats(MatchData stats)
    {
        
        MatchData.Side cSide;

        if(stats.Clubs[0] == club)
            cSide = MatchData.Side.Home;
        else
            cSide = MatchData.Side.Away;

        UpdateStats(stats, cSide);
    }

   /// <summary>
   /// Increments Played, then one of the overall counters and its home or away twin; the switch
   /// only matches Home, so a side that is neither Home nor Away changes only the overall counts.
   /// </summary>
   void CalculatePoints(int goalsFor, int goalsAgainst, MatchData.Side side)
    {
        ++Played;
        if (goalsFor > goalsAgainst)
        {
            if (side == MatchData.Side.Away)
            {
                ++WinsAway;
            }
            else
            {
                switch (side)
                {
                    case MatchData.Side.Home:
                        ++WinsHome;
                        break;
                }
            }
            ++Wins;
        }
        else if (goalsFor == goalsAgainst)
        {
            if (side == MatchData.Side.Away)
            {
                ++DrawsAway;
            }
            else
            {
                switch (side)
                {
                    case MatchData.Side.Home:
                        ++DrawsHome;
                        break;
                }
            }
            ++Draws;
        }
        else
        {
            if (side == MatchData.Side.Away)
            {
                ++LossesAway;
            }
            else
            {
                switch (side)
                {
                    case MatchData.Side.Home:
                        ++LossesHome;
                        break;
                }
            }
            ++Losses;
        }
    }

    /// <summary>
    /// Shared by Points, HomePoints and AwayPoints so all three use the same 3-1-0 scale.
    /// </summary>
    int CalculatePoints(int wins, int draws)
    {
        return (wins * 3) + draws;
    }

    /// <summary>
    /// Reads every tally from the row's named columns; m_CompetitionID keeps whatever the
    /// constructor gave it. Always returns true.
    /// </summary>
    public bool Load(System.Data.DataRow dataRow, CoreData tempCoreData)
    {
        SeasonNum = Convert.ToInt32(dataRow["Season"]);
        m_ClubID = Convert.ToInt32(dataRow["ClubID"]);
        Played = Convert.ToInt32(dataRow["Played"]);
        GoalsFor = Convert.ToInt32(dataRow["GoalsFor"]);
        GoalsAgainst = Convert.ToInt32(dataRow["GoalsAgainst"]);
        Wins = Convert.ToInt32(dataRow["Wins"]);
        Draws = Convert.ToInt32(dataRow["Draws"]);
        Losses = Convert.ToInt32(dataRow["Losses"]);
        GoalsForAway = Convert.ToInt32(dataRow["GoalsForAway"]);
        GoalsAgainstAway = Convert.ToInt32(dataRow["GoalsAgainstAway"]);
        WinsAway = Convert.ToInt32(dataRow["WinsAway"]);
        DrawsAway = Convert.ToInt32(dataRow["DrawsAway"]);
        LossesAway = Convert.ToInt32(dataRow["LossesAway"]);
        GoalsForHome = Convert.ToInt32(dataRow["GoalsForHome"]);
        GoalsAgainstHome = Convert.ToInt32(dataRow["GoalsAgainstHome"]);
        WinsHome = Convert.ToInt32(dataRow["WinsHome"]);
        DrawsHome = Convert.ToInt32(dataRow["DrawsHome"]);
        LossesHome = Convert.ToInt32(dataRow["LossesHome"]);

        return true;
    }

    /// <summary>
    /// Parameters are filled by position, so the parameter names must follow this order of 20
    /// values: competition (as a string), season, club, the club's position in its league group,
    /// then the overall, away and home tallies.
    /// </summary>
    public void Save(System.Data.IDbCommand dbcmd, List<string> parameters)
    {
            int t0 = 0;

            DBBase.SetParameterValue(parameters[t0++],
                m_CompetitionID.ToString());//0
            DBBase.SetParameterValue(parameters[t0++], SeasonNum);
            DBBase.SetParameterValue(parameters[t0++], m_ClubID);
            // Uses the club's index within its current league's group, so the club and its league
            // must be resolvable when saving.
            DBBase.SetParameterValue(parameters[t0++], club.CurrentLeague.Group.IndexOf(club));//3
            DBBase.SetParameterValue(parameters[t0++], Played);
            DBBase.SetParameterValue(parameters[t0++], GoalsFor);
            DBBase.SetParameterValue(parameters[t0++], GoalsAgainst);//6
            DBBase.SetParameterValue(parameters[t0++], Wins);
            DBBase.SetParameterValue(parameters[t0++], Draws);
            DBBase.SetParameterValue(parameters[t0++], Losses);//9
            DBBase.SetParameterValue(parameters[t0++], GoalsForAway);
            DBBase.SetParameterValue(parameters[t0++], GoalsAgainstAway);
            DBBase.SetParameterValue(parameters[t0++], WinsAway);
            DBBase.SetParameterValue(parameters[t0++], DrawsAway);
            DBBase.SetParameterValue(parameters[t0++], LossesAway);//14
            DBBase.SetParameterValue(parameters[t0++], GoalsForHome);
            DBBase.SetParameterValue(parameters[t0++], GoalsAgainstHome);
            DBBase.SetParameterValue(parameters[t0++], WinsHome);
            DBBase.SetParameterValue(parameters[t0++], DrawsHome);
            DBBase.SetParameterValue(parameters[t0++], LossesHome);//19

            dbcmd.ExecuteNonQuery();
    }
}

/// <summary>
/// Ranks clubs by disciplinary record.
/// </summary>
public class FairnessStats : System.IComparable<FairnessStats>
{
   public int YellowCards;
   public int RedCards;
   public int YellowRedCards;

   /// <summary>
   /// One point per yellow card and five per red or yellow-red card, e.g. 3 yellows and 1 red give
   /// 8.
   /// </summary>
   public int Points
   {
      get
      {
         return YellowCards + YellowRedCards * 5 + RedCards * 5;
      }
   }

   /// <summary>
   /// Returns the difference of points, so in an ascending sort the club with fewer card points
   /// comes first.
   /// </summary>
   public int CompareTo(FairnessStats other)
   {
      return Points - other.Points;
   }
}

/// <summary>
/// Stores both clubs in two-element arrays indexed by Side, so Clubs, Goals, Kepts,
/// SubstitutionCounter and MatchTeams all use 0 for home and 1 for away.
/// </summary>
public class MatchData : ISaveGame
{
   public int m_CompetitionID;

   public LeaguesV2.ICompetitionBase Competition;

   public RulesStore.LeagueID LeagueID;
   public bool IsDrawAllowed;

   public Club[] Clubs;

   public int[] Goals;
   /// <summary>
   /// Counted per side for the team whose goalkeeper kept out a shot; see NoteShot.
   /// </summary>
   public int[] Kepts;
   public int[] SubstitutionCounter;

   /// <summary>
   /// Holds the clubs' own MatchTeam objects, set by the match constructor and by OnSeasonLoad.
   /// </summary>
   public MatchClubCache[] MatchTeams {get; private set;}

   public MatchType Type;

   public List<Shot> Shots = new List<Shot>();
   public List<Substitution> Substitutions;
   public List<CornerKick> CornerKicks;
   public List<FreeKick> FreeKicks;
   public List<Foul> Fouls;
   public List<Tackle> Tackles;
   public List<Offside> Offsides;
   public List<Injury> Injuries;

   //Records whether the match was aborted, and if so, the minute when this happened.
   //NOTE: first = record, second = on which minute
   public KeyValuePair<bool, int> MatchAbort;

   public bool isTrackableForStatistics;

   public int MatchDayIndex {get; set;}

   /// <summary>
   /// Returns 0 or 1 when the current user's club is home or away, and -1 when the user's club is
   /// not in this match.
   /// </summary>
   public int GetUserClubIndex()
   {

        if(Clubs[0] == GameManager.Instance.GetClubOfCurrentUser())
            return 0;
        else
        if(Clubs[1] == GameManager.Instance.GetClubOfCurrentUser())
            return 1;
        else
            return -1;
   }

   /// <summary>
   /// Mirrors the user's index with 1 - index, passing -1 through unchanged.
   /// </summary>
   public int GetOpponentClubIndex()
   {
        int userIndex = GetUserClubIndex();

        if(userIndex == -1)
            return userIndex;
        else
            return 1 - userIndex;
   }

    /// <summary>
    /// Returns null for a club that is not one of the two.
    /// </summary>
    public MatchClubCache GetMatchDataClub(Club club)
   {
        if (Clubs[0] == club)
            return MatchTeams[0];
        else
        if (Clubs[1] == club)
            return MatchTeams[1];
        else
            return null;
   }

    /// <summary>
    /// Returns the first side whose club is not the user's, so if the user's club is not playing it
    /// returns the home side.
    /// </summary>
    public MatchClubCache GetEnemyMatchDataTeam()
   {
        if (Clubs[0] != GameManager.Instance.GetClubOfCurrentUser())
            return MatchTeams[0];
        else
        if (Clubs[1] != GameManager.Instance.GetClubOfCurrentUser())
            return MatchTeams[1];
        else
            return null;
   }

   /// <summary>
   /// Positive when the home club leads, e.g. 3:1 gives 2.
   /// </summary>
   public int GetGoalDifferenceHomePerspective()
   {
      return Goals[0] - Goals[1];
   }

   /// <summary>
   /// Allocates all arrays and lists but leaves Clubs and MatchTeams empty; Load fills Clubs and
   /// the counters, and OnSeasonLoad then fills MatchTeams.
   /// </summary>
   public MatchData()
   {
      isTrackableForStatistics = false;
      Clubs = new Club[2];
      MatchTeams = new MatchClubCache[2];
      Goals = new int[2];
      Kepts = new int[2];
      SubstitutionCounter = new int[2];
      Type = MatchType.National;
      Offsides = new List<Offside>();
      FreeKicks = new List<FreeKick>();
      CornerKicks = new List<CornerKick>();
      Substitutions = new List<Substitution>();
      Fouls = new List<Foul>();
      Shots = new List<Shot>();
      Tackles = new List<Tackle>();
      Injuries = new List<Injury>();
      MatchAbort = new KeyValuePair<bool, int>(false, -1);
   }
   
   /// <summary>
   /// Goals start from the given scores rather than zero. Each club's MatchTeam is reset with the
   /// starting effort and playing technique for this pairing, and the flag true marks the home
   /// side.
   /// </summary>
   public MatchData(Club home, Club away, bool trackable, RulesStore.LeagueID competitionType, int goalsHome, int goalsAway, bool isDrawAllowed, LeaguesV2.ICompetitionBase competition, int matchDay)
   {    
      isTrackableForStatistics = trackable;
      LeagueID = competitionType;
      IsDrawAllowed = isDrawAllowed;

      Clubs = new Club[]{home, away};

      MatchTeams = new MatchClubCache[2];

      MatchTeams[(int)Side.Home] = home.MatchTeam;
      MatchTeams[(int)Side.Home].ResetValues(home, 0, InitializeEffort(home, away), InitializePlayingTechnique(home), true);

      MatchTeams[(int)Side.Away] = away.MatchTeam;
      MatchTeams[(int)Side.Away].ResetValues(away, 0, InitializeEffort(away, home), InitializePlayingTechnique(away), false);
   
      Goals = new int[]{goalsHome, goalsAway};
      Kepts = new int[2];
      SubstitutionCounter = new int[2];
      Type = MatchType.National;
      Offsides = new List<Offside>();
      FreeKicks = new List<FreeKick>();
      CornerKicks = new List<CornerKick>();
      Substitutions = new List<Substitution>();
      Fouls = new List<Foul>();
      Shots = new List<Shot>();
      Tackles = new List<Tackle>();
      Injuries = new List<Injury>();
      MatchAbort = new KeyValuePair<bool, int>(false, -1);

      Competition = competition;
      MatchDayIndex = matchDay;
   }

   public void AbortMatch(int currentMinute)
   {
      MatchAbort = new KeyValuePair<bool, int>(true, currentMinute);
   }

   /// <summary>
   /// Gives 3 for a win, 1 for a draw and 0 for a loss from the given side's view, using the same
   /// (side + 1) % 2 opponent index as ContenderStats.
   /// </summary>
   public int GetPoints(Side side)
   {
      int otherIndex = ((int)side + 1) % 2;
      if(Goals[(int)side] > Goals[otherIndex])
         return 3;
      if(Goals[(int)side] == Goals[otherIndex])
         return 1;
      return 0;
   }

   public struct Offside
   {
      public Kicker Offsider;
      public Club Club;
      public int CurrentPlayTime;

      public Offside(Kicker kicker, Club club, int time)
      {
         Offsider = kicker;
         Club = club;
         CurrentPlayTime = time;
      }
   }

   public void NoteOffside(Kicker offsider, Club club, int time)
   {
      Offsides.Add(new Offside(offsider, club, time));
   }

   public struct Shot
   {
      public enum Result
      {
         Goal,
         OnGoal,
         PastGoal,
         Kept
      }

      public enum Type
      {
         Default,
         Penality,
         Freekick
      }

      public Kicker Shooter;
      public Kicker Assist;
      public Club Club;
      public Kicker Saver;
      public int CurrentPlayTime;
      public int OvertimeMinutes;
      public Result ResultType;
      public Type ShotType;


      /// <summary>
      /// Stores the regular minute separately from stoppage time, e.g. time 93 with overtime 3
      /// gives CurrentPlayTime 90 and OvertimeMinutes 3.
      /// </summary>
      public Shot(Kicker shot, Club kickersClub, int time, int overtime, Result result, Kicker assist = null, Kicker saver = null, Type type = Type.Default)
      {
         Shooter = shot;
         Club = kickersClub;
         CurrentPlayTime = time - overtime;
         OvertimeMinutes = overtime;
         ResultType = result;
         Assist = assist;
         Saver = saver;
         ShotType = type;
      }
   };

   /// <summary>
   /// Recreates the shot list if it is null before adding the shot.
   /// </summary>
   public void NoteShot(Kicker shooter, Club club, int time, int overtime, Shot.Result result, Kicker assist = null, Kicker saver = null, Shot.Type type = Shot.Type.Default)
   {
      if (Shots == null)
      {
         Shots = new List<Shot>();
      }
      Shots.Add(new Shot(shooter, club, time, overtime, result, assist, saver, type));

      // A kept shot is credited to the side that faced it: if the shooter's club is not home,
      // home's count rises, otherwise away's does.
      if (result == Shot.Result.Kept)
      {
         if(Clubs[(int)Side.Home] != club)
            ++Kepts[(int)Side.Home];
         else
            ++Kepts[(int)Side.Away];
      }
   }

   /// <summary>
   /// Any club that is not the home club scores for the away side.
   /// </summary>
   public void AddGoal(Club club)
   {
      if (club == Clubs[(int)Side.Home])
         ++Goals[(int)Side.Home];
      else
         ++Goals[(int)Side.Away];
   }

   public struct Tackle
   {
      public Kicker Winner;
      public Kicker Loser;
      public Club ClubOfWinner;
      public Club ClubOfLoser;
      public int Time;

      public Tackle(int time, Kicker winner, Kicker loser, Club clubOfWinner, Club clubOfLoser)
      {
         Time = time;
         Winner = winner;
         Loser = loser;
         ClubOfWinner = clubOfWinner;
         ClubOfLoser = clubOfLoser;
      }
   }

   public struct Foul
   {
      public Kicker Causer;
      public int CurrentPlayTime;
      public Club Club;
      public Punishment Type;

      public enum Punishment
      {
         nothing,
         YellowCard,
         YellowRedCard,
         RedCard
      }

      public Foul(Kicker kicker, int time, Club club, Punishment type)
      {
         Causer = kicker;
         CurrentPlayTime = time;
         Club = club;
         Type = type;
      }
   };

   public struct FreeKick
   {
      public Kicker FreeKicker;
      public int CurrentPlayTime;
      public Club Club;

      public FreeKick(Kicker kicker, int time, Club club)
      {
         FreeKicker = kicker;
         CurrentPlayTime = time;
         Club = club;
      }
   }
   
   public struct CornerKick
   {
      public Kicker CornerKicker;
      public int CurrentPlayTime;
      public Club Club;

      public CornerKick(Kicker kicker, int time, Club club)
      {
         CornerKicker = kicker;
         CurrentPlayTime = time;
         Club = club;
      }
   }
   
   public struct Substitution
   {
      public Kicker IncomingKicker;
      public Kicker OutcomingKicker;
      public int CurrentPlayTime;
      public Club Club;

      public Substitution(Kicker incoming, Kicker outcoming, int time, Club kickerClub)
      {
         IncomingKicker = incoming;
         OutcomingKicker = outcoming;
         CurrentPlayTime = time;
         Club = kickerClub;
      }
   }

   public struct Injury
   {
      public Kicker Injured;
      public int CurrentPlayTime;
      public Club Club;

      public Injury(Kicker injured, int time, Club kickerClub)
      {
         Injured = injured;
         CurrentPlayTime = time;
         Club = kickerClub;
      }
   }

    /// <summary>
    /// Cast to and from an int column in Load and Save, so the order of members sets the stored
    /// values.
    /// </summary>
    public enum MatchType
    {
        none,

        National,
        International,
    };

   /// <summary>
   /// The values double as array indices throughout MatchData and ContenderStats and must stay 0
   /// and 1.
   /// </summary>
   public enum Side
   {
      Home = 0, Away = 1
   };

   public void NoteFoul(Kicker causer, int time, Club club, Foul.Punishment type)
   {
      Fouls.Add(new Foul(causer, time, club, type));
   }
   
   public void NoteFreeKick(Kicker freeKicker, int time, Club club)
   {
      FreeKicks.Add(new FreeKick(freeKicker, time, club));
   }

   public void NoteCornerKick(Kicker cornerKicker, int time, Club club)
   {
      CornerKicks.Add(new CornerKick(cornerKicker, time, club));
   }

   /// <summary>
   /// A null new player records only the outgoing player's exit minute, with no substitution entry
   /// and no counter change; the outgoing player is used in both cases and must not be null.
   /// </summary>
   public void NoteSubstitution(MatchKickerCache newKicker, MatchKickerCache oldKicker, int time, Club club)
   {
      if(newKicker != null)
      {
         newKicker.substitutedIn = time;
         Substitutions.Add(new Substitution(newKicker.Kicker, oldKicker.Kicker, time, club));

         if (club == Clubs[(int)Side.Home])
         {
            ++SubstitutionCounter[(int)Side.Home];
         }
         else
         {
            ++SubstitutionCounter[(int)Side.Away];
         }
      }

      oldKicker.substitutedOut = time;
   }

   public void NoteInjury(MatchKickerCache injured, int time, Club club)
   {
      Injuries.Add(new Injury(injured.Kicker, time, club));
   }

   /// <summary>
   /// Null on a draw; Loser likewise.
   /// </summary>
   public Club Winner
   {
      get
      {
         if (Goals[0] > Goals[1])
            return Clubs[0];
         if (Goals[1] > Goals[0])
            return Clubs[1];
         return null;
      }
   }

   public Club Loser
   {
      get
      {
         if (Goals[0] > Goals[1])
            return Clubs[1];
         if (Goals[1] > Goals[0])
            return Clubs[0];
         return null;
      }
   }

   /// <summary>
   /// Rebinds both MatchClubCache entries to the clubs' MatchTeam objects and resets them, which
   /// Load does not do, so Clubs must already be loaded.
   /// </summary>
   public virtual void OnSeasonLoad(CompetitionData compData) {

        MatchTeams[(int)Side.Home] = Clubs[0].MatchTeam;
        MatchTeams[(int)Side.Home].ResetValues(Clubs[0], 0, InitializeEffort(Clubs[0], Clubs[1]), InitializePlayingTechnique(Clubs[0]), true);

        MatchTeams[(int)Side.Away] = Clubs[1].MatchTeam;
        MatchTeams[(int)Side.Away].ResetValues(Clubs[1], 0, InitializeEffort(Clubs[1], Clubs[0]), InitializePlayingTechnique(Clubs[1]), false);
   }

   /// <summary>
   /// The user's club takes the commitment index saved in the user's settings; other clubs get an
   /// effort worked out from the pairing with their opponent.
   /// </summary>
   public Enums.Tactics.Commitments InitializeEffort(Club club, Club enemy)
    {
        if (club == GameManager.Instance.GetClubOfCurrentUser())
        {
            return (Enums.Tactics.Commitments)GameManager.Instance.GetCurrentUser().userSettings.CommitmentIndex;
        }
        else 
            return Utils.TacticHelper.CalcEffortBasedOnMatchPair(club, enemy);
    }

    /// <summary>
    /// The user's club uses the user's chosen technique; other clubs derive it from their coach's
    /// play style.
    /// </summary>
    public Enums.Tactics.PlayingTechniques InitializePlayingTechnique(Club club)
    {
        if (club == GameManager.Instance.GetClubOfCurrentUser())
        {
            return GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayingTechnique;
        }
        else
            return Utils.TacticHelper.SetPlayingTechniqueBasedOnPlayStyle(club.Coach.PlayStyle.PlayStyleType);
    }

    /// <summary>
    /// Needs the arrays made by the parameterless constructor and resolves club IDs through the
    /// given core data's clubs. Competition, MatchTeams and the event lists are not restored here.
    /// Always returns true.
    /// </summary>
    public bool Load(System.Data.DataRow dataRow, CoreData tempCoreData)
    {
        Clubs[0] = tempCoreData.Clubs[Convert.ToInt32(dataRow["ClubHome"])];
        Clubs[1] = tempCoreData.Clubs[Convert.ToInt32(dataRow["ClubAway"])];
        LeagueID = (RulesStore.LeagueID)Convert.ToInt32(dataRow["LeagueTypeID"]);

        IsDrawAllowed = Convert.ToBoolean(dataRow["IsDrawAllowed"]);

        Goals[0] = Convert.ToInt32(dataRow["GoalsHome"]);
        Goals[1] = Convert.ToInt32(dataRow["GoalsAway"]);
        
        Kepts[0] = Convert.ToInt32(dataRow["KeptsHome"]);
        Kepts[1] = Convert.ToInt32(dataRow["KeptsAway"]);

        SubstitutionCounter[0] = Convert.ToInt32(dataRow["SubstitutionHome"]);
        SubstitutionCounter[1] = Convert.ToInt32(dataRow["SubstitutionAway"]);

        MatchDayIndex = Convert.ToInt32(dataRow["MatchDayIndex"]);

        Type = (MatchType)Convert.ToInt32(dataRow["MatchType"]);
        return true;
    }

    /// <summary>
    /// Fills parameters starting at index 3 with twelve values in a fixed order: clubs, league
    /// type, draw flag, goals, kept shots, substitution counts, match day and match type. Indices 0
    /// to 2 are not written by this method.
    /// </summary>
    public void Save(System.Data.IDbCommand dbcmd, List<string> parameters)
    {
        int t0 = 3;

        DBBase.SetParameterValue(parameters[t0], Clubs[0].ID);
        DBBase.SetParameterValue(parameters[t0 + 1], Clubs[1].ID);
        DBBase.SetParameterValue(parameters[t0 + 2], (int)LeagueID);
        DBBase.SetParameterValue(parameters[t0 + 3], IsDrawAllowed);
        DBBase.SetParameterValue(parameters[t0 + 4], Goals[0]);
        DBBase.SetParameterValue(parameters[t0 + 5], Goals[1]);
        DBBase.SetParameterValue(parameters[t0 + 6], Kepts[0]);
        DBBase.SetParameterValue(parameters[t0 + 7], Kepts[1]);
        DBBase.SetParameterValue(parameters[t0 + 8], SubstitutionCounter[0]);
        DBBase.SetParameterValue(parameters[t0 + 9], SubstitutionCounter[1]);
        DBBase.SetParameterValue(parameters[t0 + 10], MatchDayIndex);
        DBBase.SetParameterValue(parameters[t0 + 11],(int) Type);
       
        dbcmd.ExecuteNonQuery();
    }
}


/// <summary>
/// Describes one training camp booking by nation, chosen camp setup, start date ID and length.
/// </summary>
public class TrainingCampData
{
   public int NationID;
   public int SelectedCampConfig;
   public int StartDateID;
   public int Duration;

   /// <summary>
   /// End is start plus duration, e.g. start 100 and duration 7 give 107; the defaults give -1.
   /// </summary>
   public int EndDateID 
   { 
      get
      {
         return StartDateID + Duration; 
      }
   }

    /// <summary>
    /// StartDateID -1 with Duration 0 marks a camp with no start date chosen.
    /// </summary>
    public TrainingCampData()
   {
      SelectedCampConfig = 0;
      StartDateID = -1;
      Duration = 0;
      NationID = 0;
   }

   public TrainingCampData(int nationID, int selectedCamp, int startDateID, int duration)
   {
      NationID = nationID;
      SelectedCampConfig = selectedCamp;
      StartDateID = startDateID;
      Duration = duration;
   }
}
