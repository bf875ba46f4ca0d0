using System.Collections.Generic;
using System.Linq;
using StadiumSpace;
using UnityEngine;
using UnityEngine.UI;
using static Kicker;

/// <summary>
/// Class storing match data. 
/// It is primarily responsible for running all the GUI components involved in a match day.
/// </summary>
public class LiveMatchDataHandling : MonoBehaviour
{
    //Attributes
    /// <summary>
    /// Property for accessing the _matchStats.
    /// </summary>
    public MatchData MatchStats { get { return _matchStats; } }
    /// <summary>
    /// Property for accessing the _data.
    /// </summary>
    public MatchDayData Data { get { return _data; } }
    /// <summary>
    /// Property for accessing the _home.
    /// </summary>
    public MatchClubCache Home { get { return _home; } }
    /// <summary>
    /// Property for accessing the _away.
    /// </summary>
    public MatchClubCache Away { get { return _away; } }
    /// <summary>
    /// Property for accessing the _strong.
    /// </summary>
    public MatchClubCache Strong { get { return _strong; } }
    /// <summary>
    /// Property for accessing the _weak.
    /// </summary>
    public MatchClubCache Weak { get { return _weak; } }
    /// <summary>
    /// Property for accessing the _userClub.
    /// </summary>
    public Club UserClub { get { return _userClub; } }
    /// <summary>
    /// Property for accessing the _site.
    /// </summary>
    public Stadium Site { get { return _site; } }

    private MatchData _matchStats;
    private MatchDayData _data;
    private MatchClubCache _home;
    private MatchClubCache _away;
    private MatchClubCache _strong;
    private MatchClubCache _weak;
    private Club _userClub;
    private Stadium _site;
    private MatchEngineProcessor _matchEngineProcessor;
    private MatchDayGUIProcessor _matchDayGUIProcessor;

    //Functions
    private void Awake()
    {
        // The GUI processor is wired before the engine processor, and both before the club caches
        // are set up, because SetupClubCacheDataForMatch may call SetDataToAbortMatch, which reads
        // _matchEngineProcessor.
        InitializeMatchDayGUIProcessorReferences();
        InitializeMatchEngineProcessorReferences();

        _matchStats = GameManager.Instance.MatchMgr.UserMatchData;
        _home = _matchStats.MatchTeams[0];
        _away = _matchStats.MatchTeams[1];
        _userClub = GameManager.Instance.GetClubOfCurrentUser();
        _data = GameManager.Instance.MatchMgr.MatchDayData;

        // Each call can abort the match on its own, so both teams are still processed even if the
        // home side already forfeits.
        SetupClubCacheDataForMatch(_home);
        SetupClubCacheDataForMatch(_away);
    }

    private void Start()
    {
        // An abort flagged during Awake is applied here, once every component has finished its own
        // Awake.
        if (_matchStats.MatchAbort.Key)
        {
            MatchAbortionDataHandling();
            _matchEngineProcessor.StateChangeOnMatchAbortion();
        }

        GUIUtilities.SpawnGUI(SMUtils.Select<MatchDayGUIProcessor>().Owner.GUIRef.MatchDayMatchLiveFeedViewPrefab, true, null, null);
    }

    /// <summary>
    /// Function for aborting the match and subsequent setup of the loser.
    /// </summary>
    public void SetDataToAbortMatch(MatchClubCache losingClubCache)
    {
        // Records the abort at the current minute before the forfeit score is written.
        _matchStats.AbortMatch(_matchEngineProcessor.CurrentMinute);

        // Goals is indexed 0 for home and 1 for away; the losing side gets 0 and the other side 3,
        // overwriting any goals scored so far.
        int a, b;
        if (losingClubCache.IsHomeTeam)
        {
            a = 0;
            b = 1;
        }
        else
        {
            a = 1;
            b = 0;
        }
        _matchStats.Goals[a] = 0;
        _matchStats.Goals[b] = 3;
    }

    /// <summary>
    /// Function that returns a randomly chosen team.
    /// </summary>
    public MatchClubCache GetRandomTeam()
    {
        // Range with int bounds excludes the upper bound, so this yields 0 or 1 with equal chance.
        int randomSelector = UnityEngine.Random.Range(0, 2);
        if (randomSelector == 0)
        {
            return _home;
        }
        return _away;
    }

    /// <summary>
    /// Function for moving a player to the bench.
    /// </summary>
    public void RemoveKickerFromField(MatchKickerCache kicker, MatchClubCache team)
    {
        // Guarded so that benching a player who is already on the bench does not throw on a
        // duplicate key.
        if (!team.Bench.ContainsKey(kicker.Kicker.ID))
        {
            team.Bench.Add(kicker.Kicker.ID, kicker);
        }

        kicker.CurrentPosition = NewPositions.None;

        // The player is removed from all three clusters because the caller need not know which one
        // holds him; Remove on a missing key is a no-op.
        team.Offense.Remove(kicker.Kicker.ID);
        team.Midfield.Remove(kicker.Kicker.ID);
        team.Defense.Remove(kicker.Kicker.ID);

        // Must run after the cluster removals so the on-field list no longer contains the benched
        // player.
        team.UpdateKickersOnField();
    }

    /// <summary>
    /// Function that executes an automatic substitution for an injury.
    /// </summary>
    public MatchKickerCache AutoSubstitutionOnInjury(MatchClubCache team, MatchKickerCache injured)
    {
        List<MatchKickerCache> samePositionKickers = new List<MatchKickerCache>();
        List<MatchKickerCache> sameNewPositionKickers = new List<MatchKickerCache>();
        List<MatchKickerCache> eligibleKickers = new List<MatchKickerCache>();
        MatchKickerCache result = null;
        // Candidates are ordered by stamina, highest first, so taking index 0 of any list below
        // picks the freshest player.
        IOrderedEnumerable<MatchKickerCache> source = from o in team.Bench.Values
                                                      orderby o.Kicker.Stamina descending
                                                      select o;
        LineUp lineUp;
        if (team.Club == _userClub)
        {
            lineUp = _data.UserLineUp;
        }
        else
        {
            lineUp = _data.EnemyLineUp;
        }
        foreach (MatchKickerCache benchKicker in source)
        {
            // Only uninjured players who have not played yet qualify; a player already substituted
            // off has playedTime above zero and can never return.
            if (!benchKicker.Kicker.Injured && benchKicker.playedTime == 0)
            {
                eligibleKickers.Add(benchKicker);
                if (benchKicker.Kicker.Position == injured.Kicker.Position)
                {
                    samePositionKickers.Add(benchKicker);
                }
            }
        }
        // Preference order: same Position and same newPosition, then same Position, then any
        // eligible bench player.
        if (samePositionKickers.Count > 0)
        {
            foreach (MatchKickerCache samePositionKicker in samePositionKickers)
            {
                if (samePositionKicker.Kicker.newPosition == injured.Kicker.newPosition)
                {
                    sameNewPositionKickers.Add(samePositionKicker);
                }
            }
            if (sameNewPositionKickers.Count > 0)
            {
                result = sameNewPositionKickers[0];
            }
            else
            {
                result = samePositionKickers[0];
            }
        }
        else if (eligibleKickers.Count > 0)
        {
            result = eligibleKickers[0];
        }
        if (result != null)
        {
            // Each team may make at most three substitutions; beyond that null is returned and the
            // injured player is not replaced.
            if (_matchStats.SubstitutionCounter[team.IsHomeTeam ? 0 : 1] < 3)
            {
                // The line-up swap must happen before the cluster lists are rebuilt from it, and
                // the on-field list is refreshed after that.
                lineUp.KickerPositionSwap(result.Kicker, injured.Kicker, result.CurrentPosition, injured.CurrentPosition);
                team.UpdateMatchKickerPositionClusterLists(lineUp);
                team.UpdateKickersOnField();
                // CurrentPosition is swapped last because the swap above still needs both players'
                // old positions.
                result.CurrentPosition = injured.CurrentPosition;
                injured.CurrentPosition = NewPositions.None;
                return result;
            }
            //keine Einwechslung möglich
            return null;
        }
        return null;
    }

    /// <summary>
    /// Function that performs the necessary data processes if a match has been aborted.
    /// </summary>
    public void MatchAbortionDataHandling()
    {
        // If the opposing side cannot field a valid line-up, the user's side receives three goals and
        // the opponent none; otherwise only the opposing side receives three goals and the user's
        // goal count is left as it is.
        MatchClubCache opponent = _home.Club == _userClub ? _away : _home;
        if (opponent.Goalkeeper == null || opponent.GetLineUpCount() < 7)
        {
            _matchStats.Goals[opponent.IsHomeTeam ? 1 : 0] = 3;
            _matchStats.Goals[opponent.IsHomeTeam ? 0 : 1] = 0;
        }
        else if (_home.Club == _userClub)
        {
            _matchStats.Goals[1] = 3;
        }
        else
        {
            _matchStats.Goals[0] = 3;
        }
    }

    /// <summary>
    /// Function that initializes the _matchEngineProcessor reference.
    /// </summary>
    private void InitializeMatchEngineProcessorReferences()
    {
        _matchEngineProcessor = SMUtils.Select<MatchEngineProcessor>().Owner;
        _matchEngineProcessor.LiveMatchDataHandler = this;
    }

    /// <summary>
    /// Function that initializes the _matchDayGUIProcessor reference.
    /// </summary>
    private void InitializeMatchDayGUIProcessorReferences()
    {
        _matchDayGUIProcessor = gameObject.GetComponent<MatchDayGUIProcessor>();
        _matchDayGUIProcessor.LiveMatchDataHandler = this;
    }

    /// <summary>
    /// Function that sets up initial data for an instance ofMatchClubCache.
    /// </summary>
    private void SetupClubCacheDataForMatch(MatchClubCache matchClubCache)
    {
        LineUp lineUp;
        // The user's saved line-up is used; the opponent gets a generated one, stored so that
        // later substitutions read the same line-up.
        if (matchClubCache.Club == GameManager.Instance.GetClubOfCurrentUser())
        {
            lineUp = GameManager.Instance.MatchMgr.MatchDayData.UserLineUp;
        }
        else
        {
            lineUp = Utils.KIHelper.GetRandomPlayStyleBasedLineUp(matchClubCache.Club);
            GameManager.Instance.MatchMgr.MatchDayData.EnemyLineUp = lineUp;
        }

        // A line-up with no goalkeeper forfeits the match for this club and skips the rest of the
        // setup.
        if (lineUp.Goalkeeper.Key == null)
        {
            SetDataToAbortMatch(matchClubCache);
            _matchEngineProcessor.AbortMatchGUI(matchClubCache);
            _matchEngineProcessor.IsAbortRequested = true;
            return;
        }

        matchClubCache.Goalkeeper = lineUp.Goalkeeper.Key.MatchKicker.PrepareForMatch(true, NewPositions.GK, _matchStats);
        List<List<KeyValuePair<Kicker, Vector2>>> lists = lineUp.GetAllLists();
        // The 15 position lists map to NewPositions by adding 2, because enum values 0 and 1 are
        // taken by a placeholder and the goalkeeper. Lists 0 to 2 are defense, 3 to 11 midfield
        // and 12 to 14 offense; for example list 12 becomes position 14.
        for (int i = 0; i < 15; i++)
        {
            for (int j = 0; j < lists[i].Count; j++)
            {
                if (lists[i][j].Key != null)
                {
                    if (i < 3)
                    {
                        matchClubCache.Defense[lists[i][j].Key.ID] = lists[i][j].Key.MatchKicker.PrepareForMatch(true, (NewPositions)(i +2 /*DummyData Possition 0, GK, then here begins the. field*/), _matchStats);
                    }
                    else if (i < 12)
                    {
                        matchClubCache.Midfield[lists[i][j].Key.ID] = lists[i][j].Key.MatchKicker.PrepareForMatch(true, (NewPositions)(i + 2), _matchStats);
                    }
                    else if (i < 15)
                    {
                        matchClubCache.Offense[lists[i][j].Key.ID] = lists[i][j].Key.MatchKicker.PrepareForMatch(true, (NewPositions)(i + 2), _matchStats);
                    }
                }
            }
        }

        foreach (KeyValuePair<Kicker, Vector2> keyValuePair in lineUp.Bench)
        {
            if (keyValuePair.Key != null)
            {
                matchClubCache.Bench[keyValuePair.Key.ID] = keyValuePair.Key.MatchKicker.PrepareForMatch(false, NewPositions.None, _matchStats);
            }
        }
        // Runs only after field and bench dictionaries are filled, since it builds from them.
        matchClubCache.createMatchKicker();
        if (matchClubCache.Club == GameManager.Instance.GetClubOfCurrentUser())
        {
            // Only the user's club gets the team-effort bonus, rounded to the nearest integer; the
            // opponent gets 0.
            matchClubCache.SetCurrentLineUpStrength(Mathf.RoundToInt(GameManager.Instance.GetCurrentUser().userSettings.BonusStrengthTeamEffort));
        }
        else
        {
            matchClubCache.SetCurrentLineUpStrength(0);
        }
        // Fewer than seven players in the line-up aborts the match, though no forfeit score is set
        // here.
        if (matchClubCache.GetLineUpCount() < 7)
        {
            _matchStats.AbortMatch(_matchEngineProcessor.CurrentMinute);
        }
    }
}
