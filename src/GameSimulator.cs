/*
 * Runs a batch of randomized football matches each time a simulation is requested, then passes the
 * counts to a UI component and a live score display. For each match it rolls totals for goals,
 * chances, fouls and injuries and splits them between home and away by a strength probability. It
 * places chances and fouls on unique seconds across six weighted game phases, then marks some
 * chances as goals by drawing from shuffled per-half lists. A second-by-second loop replays the
 * sorted chance times into the score and the running totals. Per-match state lives in shared
 * fields that ResetMatchValues clears, and the distribution steps must run in RunSimulation's
 * order because later steps read counts that earlier steps fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class GameSimulator : MonoBehaviour
{
    #region Fields

    [SerializeField] private LiveScore _liveScore;
    [SerializeField] private Button _simulationButton;
    /// <summary>
    /// Read only by SetNumberOfGames, which parses its text into NumberOfGames.
    /// </summary>
    [SerializeField] private InputField _inputField;

    /// <summary>
    /// Receives per-phase counts, final scores and totals from RunSimulation; it is initialised in
    /// Awake, before any simulation can run.
    /// </summary>
    [SerializeField]
    private GoalsChancesCanvasScript _uiAction;
    
    #endregion
    
    #region Settings
    
    [Header("Settings")]
    public int MatchTime;
    public int NumberOfGames;
    public int MinutesPerSegment;
    /// <summary>
    /// Goals per match are drawn uniformly from 0 to MaxGoals inclusive.
    /// </summary>
    public int MaxGoals;
    
    /// <summary>
    /// Each value is the probability that a goal or chance goes to the home side (a draw at or
    /// below it picks home). Index 0 is used when the home team is stronger, 1 when the away team
    /// is, and 2 for equal strength; foul splitting uses indexes 0 and 1 the other way round.
    /// </summary>
    public float[] StrengthProbabilityValues = new float[3];
    /// <summary>
    /// Its reciprocal, rounded, is the number of chances created per expected goal, e.g. 0.125
    /// gives 8.
    /// </summary>
    public float AverageGoalChanceForGoalsPerGame = 0.125f;

    
    /// <summary>
    /// Filled in Start by InitiateGamePhases; phase selection and the first-half check index
    /// entries 0 to 5 directly, so they assume those six phases sit at the front in time order.
    /// </summary>
    public List<GamePhase> Phases;
    
    #endregion
    
    #region LongtermTracking
    [Header("LongtermTracking")]
    public int TotalGoalChances;

    public float AverageGoalChancesPerGame;
    public float PercentageOfGoalChancesInSecondHalf;
    
    public int TotalGoals;
    
    public float AverageGoalsPerGame;
    public float PercentageOfGoalsInSecondHalf;
    
    public int TotalFouls;
    public int TotalYellowCardsHome;
    public int TotalYellowCardsAway;
    public int TotalRedCards;
    public int TotalYellowRedCards;
    public int TotalInjuries;
    #endregion

    #region MatchTracking

    [Header("MatchTracking")] 
    public StrongTeam StrongerTeam;
    public int ExpectedNumberOfGoalChances;
    public int ExpectedNumberOfGoals;
    public int ExpectedNumberOfFouls;
    public int ExpectedNumberOfInjuries;
    public int AverageGoalChanceCountForGoalsPerGame
    {
        get
        {
            // Example: 1 / 0.125 = 8, so a match with 3 expected goals gets 24 chances.
            return Mathf.RoundToInt(1f/AverageGoalChanceForGoalsPerGame);
        }
    }
    
    #endregion
    

    #region private matchvariables
    
    /// <summary>
    /// Index 0 counts home and index 1 counts away; ResetMatchValues rebuilds each of these lists
    /// as two zeros at the start of every match, because the distribution methods increment [0] and
    /// [1] directly.
    /// </summary>
    public List<int> _goalChanceDistribution = new List<int>(2);

    public List<int>  _goalDistribution = new List<int>(2);
    public List<int>  _foulDistribution = new List<int>(2);
    public List<int>  _injuryDistribution = new List<int>(2);
    /// <summary>
    /// Keyed by second, so each second holds at most one chance; a goal is a chance whose IsGoal
    /// flag was set.
    /// </summary>
    private Dictionary<int, GoalChance> _chancesAndGoals = new Dictionary<int, GoalChance>(); // Chances get added 
    /// <summary>
    /// A separate key space from the chances, so a foul and a chance may fall on the same second.
    /// </summary>
    private Dictionary<int, Foul> _fouls = new Dictionary<int, Foul>();

    private int _currentSecond;
    private bool _isSimulationRequested;


    /// <summary>
    /// All chance seconds in ascending order; the replay loop consumes it from the front.
    /// </summary>
    private List<int> _timeOfAction = new List<int>();

    /// <summary>
    /// Key true holds home chance seconds and false holds away, each sorted ascending.
    /// </summary>
    private Dictionary<bool, List<int>> _timeOfActionsByTeam = new Dictionary<bool, List<int>>();

    private List<List<int>> _distributedGoalsPerTeam = new List<List<int>>();
    private int _goalsInSecondHalf;
    private int _goalChancesInSecondHalf;
    
    
    
    private int _chancesInFirstHalfHomeTeam;
    private int _chancesInSecondHalfHomeTeam;

    private int _chancesInFirstHalfAwayTeam;
    private int _chancesInSecondHalfAwayTeam;
    
    /// <summary>
    /// Index 0 is home and index 1 is away; each list is the team's first-half chances shuffled,
    /// followed by its second-half chances shuffled.
    /// </summary>
    private List<List<int>> _shuffledActionsPerTeam = new List<List<int>>();
    
    /// <summary>
    /// Per team, [0] is the next unused position in the first-half part of the shuffled list and
    /// [1] the next in the second-half part.
    /// </summary>
    private List<List<int>> _currentSetIndexForShuffledActions = new List<List<int>>();

    /// <summary>
    /// Scratch values overwritten by each helper that uses them; none carries meaning from one call
    /// to the next.
    /// </summary>
    private int _randomSecond;
    private float _randomPercentage;
    private int _teamIndex;
    private int _randomSecondRoll;
    private GamePhase _phase;
    

    #endregion
    
    #region MainLogic

    void Awake()
    {
        _uiAction.InitiateUI();
    }
    
    /// <summary>
    /// Start runs before the first Update, so Phases is filled before any requested simulation
    /// reads it.
    /// </summary>
    void Start()
    {
        InitiateGamePhases();
    }

    void Update()
    {
        // The flag is set by StartSimulation; the whole batch then runs synchronously inside this
        // one Update call.
        if (_isSimulationRequested)
        {
            _simulationButton.interactable = false;
            // Cleared before running so that one request produces exactly one batch.
            _isSimulationRequested = false;
            ResetSimulationValues();
            RunSimulation();
            _simulationButton.interactable = true;
        }
    }

    /// <summary>
    /// Plays NumberOfGames matches and accumulates totals across them; per-match lists are rebuilt
    /// at the top of each iteration, while totals persist until ResetSimulationValues.
    /// </summary>
    private void RunSimulation()
    {
        for (int i = 1; i <= NumberOfGames; i++)
        {
            ResetMatchValues();
            // The integer overload of Random.Range excludes its upper bound, hence the + 1.
            ExpectedNumberOfGoals = Random.Range(0, MaxGoals + 1);
            // A goalless match still gets the chance count of a one-goal match: 0 goals gives 8
            // chances, 3 goals give 24.
            ExpectedNumberOfGoalChances = ExpectedNumberOfGoals != 0
                ? (ExpectedNumberOfGoals * AverageGoalChanceCountForGoalsPerGame)
                : AverageGoalChanceCountForGoalsPerGame;
            // Integer range, so 14 to 30 fouls.
            ExpectedNumberOfFouls = Random.Range(14, 31);
            ExpectedNumberOfInjuries = DetermineInjuryOccurence();
            // Yields 0, 1 or 2 cast to StrongTeam; the switch statements below throw for any value
            // they do not handle.
            StrongerTeam = (StrongTeam)(Random.Range(0, 3));
            // The chance split reads the goal split, and AssignInjuriesToTeams reads the foul
            // split, so these calls must stay in this order.
            SetCountOfGoalsAndChances(StrongerTeam, ExpectedNumberOfGoalChances, 
                ExpectedNumberOfGoals, StrengthProbabilityValues);
            SetCountsOfFouls(StrongerTeam, ExpectedNumberOfFouls, StrengthProbabilityValues);
            AssignInjuriesToTeams(ExpectedNumberOfInjuries, _foulDistribution);
            DistributeChances(_goalChanceDistribution);
            DistributeFouls(_foulDistribution);
            DistributeCards(_fouls);
            _timeOfAction = UpdateTimings(_chancesAndGoals);
            _timeOfActionsByTeam.Clear();
            _timeOfActionsByTeam.Add(false, UpdateTimings(_chancesAndGoals, isHomeTeam:false));
            _timeOfActionsByTeam.Add(true, UpdateTimings(_chancesAndGoals, isHomeTeam: true));
            // Must follow the per-team timings and precede ShuffleActions and DistributeGoals,
            // which slice each team's list by these first-half counts.
            DetermineChanceVariables(_timeOfActionsByTeam);
            _shuffledActionsPerTeam = ShuffleActions(_timeOfActionsByTeam);
            // Injuries are attached only now because this step reads _injuryDistribution and the
            // placed fouls.
            DistributeInjuriesToFouls(_injuryDistribution, _fouls);
            // Runs last because it reads the shuffled per-team lists and the first-half counts set
            // just above.
            DistributeGoals(_goalDistribution);

            // _currentSecond starts at 1 and advances once per step, so it covers seconds 1 to
            // MatchTime * 60 in step with i2.
            for (int i2 = 1; i2 <= MatchTime * 60; i2++)
            {
                // _timeOfAction is ascending and a second holds at most one chance, so only its
                // head can match the current second.
                if (_timeOfAction.Count > 0 && _currentSecond == _timeOfAction[0])
                {
                    _timeOfAction.RemoveAt(0);
                    if (_chancesAndGoals[_currentSecond].IsByHomeTeam)
                    {
                        _liveScore.HomeChance++;
                        TotalGoalChances++;
                        // 2700 is the last second of the FirstHalfEnding phase, so anything later
                        // counts as second half.
                        if (_currentSecond > 2700)
                        {
                            _goalChancesInSecondHalf++;
                        }

                        _uiAction.UICheckForGoalAndChancePhaseDistribution(_currentSecond,Phases,
                            ref _uiAction.AmountOfGoalChancesPerPhase);
                        if (_chancesAndGoals[_currentSecond].IsGoal)
                        {
                            _liveScore.HomeGoal++;
                            TotalGoals++;
                            if (_currentSecond > 2700)
                            {
                                _goalsInSecondHalf++;
                            }
                            
                            _uiAction.UICheckForGoalAndChancePhaseDistribution(_currentSecond,Phases,
                                ref _uiAction.AmountOfGoalsPerPhase);
                        }
                    }
                    else
                    {
                        _liveScore.AwayChance++;
                        TotalGoalChances++;
                        if (_currentSecond > 2700)
                        {
                            _goalChancesInSecondHalf++;
                        }
                        
                        _uiAction.UICheckForGoalAndChancePhaseDistribution(_currentSecond,Phases,
                            ref _uiAction.AmountOfGoalChancesPerPhase);
                        if (_chancesAndGoals[_currentSecond].IsGoal)
                        {
                            _liveScore.AwayGoal++;
                            TotalGoals++;
                            if (_currentSecond > 2700)
                            {
                                _goalsInSecondHalf++;
                            }
                            
                            _uiAction.UICheckForGoalAndChancePhaseDistribution(_currentSecond,Phases,
                                ref _uiAction.AmountOfGoalsPerPhase);
                        }
                    }
                }

                _currentSecond++;
            }
            
            // Stores this match's final score as a home/away pair.
            _uiAction.Results.Add(new int[]{_liveScore.HomeGoal, _liveScore.AwayGoal});
            
            _uiAction.UIChecksAndDistribution(_liveScore.HomeGoal, _liveScore.AwayGoal, StrongerTeam);
            _uiAction.UISetGoalChanceHalfDistribution(_goalsInSecondHalf,_goalChancesInSecondHalf,
                TotalGoals, TotalGoalChances);
            // Fouls and injuries are added as rolled; unlike chances, they are not replayed
            // against match time.
            TotalFouls += ExpectedNumberOfFouls;
            TotalInjuries += ExpectedNumberOfInjuries;
        }

        // Guards the division when no goals were scored across the batch.
        if (TotalGoals > 0)
        {
            PercentageOfGoalsInSecondHalf = (float)_goalsInSecondHalf / (float)TotalGoals;
        }

        _uiAction.TotalGoals = TotalGoals;
        _uiAction.TotalGoalChances = TotalGoalChances;
        PercentageOfGoalChancesInSecondHalf = (float)_goalChancesInSecondHalf / (float)TotalGoalChances;
        AverageGoalsPerGame = (float)TotalGoals / (float)NumberOfGames;
        AverageGoalChancesPerGame = (float)TotalGoalChances / (float)NumberOfGames;
        _uiAction.UICallSetterMethods();
    }
    
    
    
    /// <summary>
    /// Example: home seconds [100, 2000, 3000, 5000] with 2 first-half chances become a shuffle of
    /// [100, 2000] followed by a shuffle of [3000, 5000]. Goals are later taken from these lists in
    /// order, which amounts to picking random unused chances within a half.
    /// </summary>
    private List<List<int>> ShuffleActions(Dictionary<bool, List<int>> actionsPerTeam)
    {
        List<List<int>> shuffledActionsPerTeam = new List<List<int>>();

        #region AwayTeam
        List<int> shuffledAwayTeam = new List<int>();
        // The first-half chances form a prefix only because the input list is sorted ascending.
        int[] halvesAway =  actionsPerTeam[false].GetRange(0, _chancesInFirstHalfAwayTeam).ToArray();
        int[] secondHalfAway = actionsPerTeam[false].GetRange(_chancesInFirstHalfAwayTeam, 
            actionsPerTeam[false].Count - _chancesInFirstHalfAwayTeam
        ).ToArray();
        
        ArrayExtension.FisherYatesShuffle(halvesAway);
        ArrayExtension.FisherYatesShuffle(secondHalfAway);
        
        shuffledAwayTeam.AddRange(halvesAway);
        shuffledAwayTeam.AddRange(secondHalfAway);
        #endregion

        #region Home Team
        
        List<int> shuffledHomeTeam = new List<int>();
        int[] halvesHome =  actionsPerTeam[true].GetRange(0, _chancesInFirstHalfHomeTeam).ToArray();
        int[] secondHalfHome = actionsPerTeam[true].GetRange(_chancesInFirstHalfHomeTeam, 
            actionsPerTeam[true].Count - _chancesInFirstHalfHomeTeam
        ).ToArray();
        
        ArrayExtension.FisherYatesShuffle(halvesHome);
        ArrayExtension.FisherYatesShuffle(secondHalfHome);
        
        shuffledHomeTeam.AddRange(halvesHome);
        shuffledHomeTeam.AddRange(secondHalfHome);
        #endregion
        
        // Home is added first so that index 0 means home, matching teamIndex in
        // DistributeGoalsToPhases.
        shuffledActionsPerTeam.Add(shuffledHomeTeam);
        shuffledActionsPerTeam.Add(shuffledAwayTeam);
        
        return shuffledActionsPerTeam;
    }


    /// <summary>
    /// Splits fouls using the strength value of the opposite case to goals: a stronger home team
    /// uses index 1 and a stronger away team index 0.
    /// </summary>
    private void SetCountsOfFouls(StrongTeam strongerTeam, int numberOfFouls, float[] strengthProbabilityValues)
    {
        switch (strongerTeam)
        {
            case StrongTeam.HomeTeam:
                DistributeFoulsPerTeam(_foulDistribution, numberOfFouls, strengthProbabilityValues[1]);
                break;
            case StrongTeam.AwayTeam:
                DistributeFoulsPerTeam(_foulDistribution, numberOfFouls, strengthProbabilityValues[0]);
                break;
            case StrongTeam.EqualStrength:
                DistributeFoulsPerTeam(_foulDistribution, numberOfFouls, strengthProbabilityValues[2]);
                break;
            default:
                throw new Exception("Stronger Team was not Home, Away or Equal. Somethong went wrong.");
        }
    }
    
    /// <summary>
    /// The goals are split before the chances because DistributeChancesPerTeam reads
    /// _goalDistribution.
    /// </summary>
    private void SetCountOfGoalsAndChances(StrongTeam strongerTeam, int expectedChances, int expectedGoals, float[] strengthProbabilityValues)
    {
        switch (strongerTeam)
        {
            case StrongTeam.HomeTeam:
                DistributeGoalPerTeam(_goalDistribution, expectedGoals, strengthProbabilityValues[0]);
                DistributeChancesPerTeam(_goalChanceDistribution, expectedChances, strengthProbabilityValues[0]);
                break;
            case StrongTeam.AwayTeam:
                DistributeGoalPerTeam(_goalDistribution, expectedGoals, strengthProbabilityValues[1]);
                DistributeChancesPerTeam(_goalChanceDistribution, expectedChances, strengthProbabilityValues[1]);
                break;
            case StrongTeam.EqualStrength:
                DistributeGoalPerTeam(_goalDistribution, expectedGoals, strengthProbabilityValues[2]);
                DistributeChancesPerTeam(_goalChanceDistribution, expectedChances, strengthProbabilityValues[2]);
                break;
            default:
                throw new Exception("Stronger Team was not Home, Away or Equal. Somethong went wrong.");
        }
    }

    /// <summary>
    /// Assigns chances first to any team whose chance count is still below its goal count, then
    /// randomly, so each team ends with at least as many chances as goals. Example: goals [2, 1]
    /// and 24 chances give the first 2 to home, the next to away, and split the remaining 21 by the
    /// strength probability.
    /// </summary>
    private void DistributeChancesPerTeam(List<int> teams, int expectedChances, float teamStrengthProbability)
    {
        for (int i = 1; i <= expectedChances; i++)
        {
            _randomPercentage = Random.Range(0f, 1f);
            _teamIndex = teams[0] < _goalDistribution[0] ? 0 : teams[1] < _goalDistribution[1] ? 1
                : (_randomPercentage <= teamStrengthProbability ? 0 : 1);
            teams[_teamIndex]++;
        }
    }
    
    private void DistributeGoalPerTeam(List<int> teams, int expectedGoals, float teamStrengthProbability)
    {
        for (int i = 1; i <= expectedGoals; i++)
        {
            _randomPercentage = Random.Range(0f, 1f);
            // A draw at or below the probability gives the goal to home (index 0).
            _teamIndex = _randomPercentage <= teamStrengthProbability ? 0 : 1;
            teams[_teamIndex]++;
        }
    }
    
    private void DistributeFoulsPerTeam(List<int> teams, int expectedFouls, float teamStrengthProbability)
    {
        for (int i = 1; i <= expectedFouls; i++)
        {
            _randomPercentage = Random.Range(0f, 1f);
            _teamIndex = _randomPercentage <= teamStrengthProbability ? 0 : 1;
            teams[_teamIndex]++;
        }
    }


    /// <summary>
    /// Redraws until it finds a second not already used as a key, so dictionary inserts never
    /// collide; min and max are both inclusive.
    /// </summary>
    private int RollRandomSecond<T>(Dictionary<int, T> availableActions, int min, int max)
    {
        _randomSecondRoll = Random.Range(min, max+1);
        while (availableActions.ContainsKey(_randomSecondRoll))
        {
            _randomSecondRoll = Random.Range(min, max+1);
        }

        return _randomSecondRoll;
    }

    /// <summary>
    /// Team 0 becomes a home chance; each chance starts as a non-goal and may later be flagged by
    /// DistributeGoalsToPhases.
    /// </summary>
    private void AddNewGoalChance(int team, Dictionary<int,GoalChance> availableChances, int second)
    {
        if (team == 0)
        {
            availableChances.Add(
                key: second,
                value: new GoalChance(
                    isHomeTeam: true,
                    timing: second,
                    isGoal: false
                    ));
        }
        else
        {
            availableChances.Add(
                key: second,
                value: new GoalChance(
                    isHomeTeam: false,
                    timing: second,
                    isGoal: false
                    ));
        }
    }
    
    /// <summary>
    /// Only the first constructor argument differs between the teams; card and injury flags are set
    /// later on the stored object by DistributeCards and DistributeInjuriesToFouls.
    /// </summary>
    private void AddNewFoul(int team, Dictionary<int, Foul> availableFouls, int second)
    {
        if (team == 0)
        {
            availableFouls.Add(
                key: second,
                value: new Foul( true,false,false,false,false)
            );
        }
        else
        {
            availableFouls.Add(
                key: second,
                value: new Foul(false,false,false,false,false)
            );
        }
    }

    /// <summary>
    /// The outer index is the team (0 home, 1 away); each chance gets a weighted random phase, then
    /// a free second inside it.
    /// </summary>
    private void DistributeChances(List<int> chances)
    {
        for (int i = 0; i < chances.Count; i++)
        {
            for (int j = 0; j < chances[i]; j++)
            {
                _phase = ReturnRandomPhaseForDistribution();
                _randomSecond = RollRandomSecond(_chancesAndGoals, _phase.MinSecond, _phase.MaxSecond);

                AddNewGoalChance(i, _chancesAndGoals, _randomSecond);
            }
        }
    }
    
    private void DistributeFouls(List<int> fouls)
    {
        for (int i = 0; i < fouls.Count; i++)
        {
            for (int j = 0; j < fouls[i]; j++)
            {
                _phase = ReturnRandomPhaseForDistribution();
                _randomSecond = RollRandomSecond(_fouls, _phase.MinSecond, _phase.MaxSecond);

                AddNewFoul(i, _fouls, _randomSecond);
            }
        }
    }

    /// <summary>
    /// First picks a half (45% first, 55% second), then scales a second draw to that half's share
    /// so that each phase's overall odds equal its ProbabilityValue. Example: 0.7 selects the
    /// second half; a second draw of 0.40 exceeds 0.16 + 0.18 = 0.34, giving Phases[5].
    /// </summary>
    private GamePhase ReturnRandomPhaseForDistribution()
    {
        _randomPercentage = Random.Range(0f, 1f);
        
        if (_randomPercentage <= 0.45)
        {
            _randomPercentage = Random.Range(0f, 0.45f);
            if (_randomPercentage <= Phases[0].ProbabilityValue)
            {
                return Phases[0];
            } else if (_randomPercentage > Phases[0].ProbabilityValue 
                       && _randomPercentage <= Phases[0].ProbabilityValue + Phases[1].ProbabilityValue)
            {
                return Phases[1];
            }
            else
            {
                return Phases[2];
            }
        }
        else
        {
            _randomPercentage = Random.Range(0f, 0.55f);
            if (_randomPercentage <= Phases[3].ProbabilityValue)
            {
                return Phases[3];
            } else if (_randomPercentage > Phases[3].ProbabilityValue 
                       && _randomPercentage <= Phases[3].ProbabilityValue + Phases[4].ProbabilityValue)
            {
                return Phases[4];
            }
            else
            {
                return Phases[5];
            }
        }
    }

    private void DetermineChanceVariables(Dictionary<bool,List<int>> chancesByTeam)
    {
        DeterimineChanceVariablesByTeam(chancesByTeam[false], ref _chancesInFirstHalfAwayTeam, ref _chancesInSecondHalfAwayTeam);
        DeterimineChanceVariablesByTeam(chancesByTeam[true], ref _chancesInFirstHalfHomeTeam, ref _chancesInSecondHalfHomeTeam);
    }
    
    /// <summary>
    /// The first-half count is the index of the first chance after Phases[2].MaxSecond in the
    /// sorted list. Example: [100, 2000, 3000, 5000] gives 2 and 2.
    /// </summary>
    private void DeterimineChanceVariablesByTeam(List<int> chancesByTeam, ref int chancesFirstHalf, ref int chancesSecondHalf)
    {
        // Default when no chance lies past the first half: every chance counts as first half.
        chancesFirstHalf = chancesByTeam.Count;
        chancesSecondHalf = chancesByTeam.Count - chancesFirstHalf;
        for (int i = 0; i < chancesByTeam.Count; i++)
        {
            if (chancesByTeam[i] > Phases[2].MaxSecond)
            {
                chancesFirstHalf = i;
                chancesSecondHalf = chancesByTeam.Count - chancesFirstHalf;
                return;
            }
        }
    }

    /// <summary>
    /// Marks one of the team's chances as a goal, choosing the half by randomPercentage and taking
    /// the next unused chance in that half's shuffled segment. Each team has at least as many
    /// chances as goals, so at least one half still has an unused chance.
    /// </summary>
    private void DistributeGoalsToPhases(float randomPercentage, int teamIndex)
    {
        List<int> currentTeamChances = teamIndex == 0
            ? _timeOfActionsByTeam[true]
            : _timeOfActionsByTeam[false];

        int currentFirstHalfChance = teamIndex == 0
            ? _chancesInFirstHalfHomeTeam
            : _chancesInFirstHalfAwayTeam;

        // A team with no first-half chances is forced to the second half, and one with only
        // first-half chances to the first.
        randomPercentage = currentFirstHalfChance == 0 ? 1 : randomPercentage;
        randomPercentage = currentFirstHalfChance == currentTeamChances.Count ? 0 : randomPercentage;

        // 0.45 matches the first half's share of phase probability.
        int phaseNumber = randomPercentage <= 0.45f ? 0 : 1;
        if (phaseNumber == 1 && _currentSetIndexForShuffledActions[teamIndex][phaseNumber] >= currentTeamChances.Count)
        {
            Debug.Log("prease");
        }
        // If the chosen half's cursor has run past its segment, the goal switches to the other
        // half.
        randomPercentage = (phaseNumber == 1 &&
                            _currentSetIndexForShuffledActions[teamIndex][phaseNumber] >=
                            currentTeamChances.Count) ? 0
            : (phaseNumber == 0 && _currentSetIndexForShuffledActions[teamIndex][phaseNumber] >= currentFirstHalfChance) ? 1
            : randomPercentage;
        
        phaseNumber = randomPercentage <= 0.45f ? 0 : 1;

        #region fisheryates
        // Flags the stored chance in place, then advances that half's cursor. Example: home with 5
        // chances, 3 in the first half, cursors [0, 3]: a draw of 0.3 marks shuffled[0][0] and the
        // cursors become [1, 3].
        _chancesAndGoals[_shuffledActionsPerTeam[teamIndex][_currentSetIndexForShuffledActions[teamIndex][phaseNumber]]].IsGoal =
            true;
        _distributedGoalsPerTeam[teamIndex][phaseNumber]++;
        _currentSetIndexForShuffledActions[teamIndex][phaseNumber]++;
        #endregion
    }

    /// <summary>
    /// Outer index is the team (0 home, 1 away); each goal gets its own uniform draw.
    /// </summary>
    private void DistributeGoals(List<int> goals)
    {
        PrepareStartIndicesForShuffledActions();
        
        for (int i = 0; i < goals.Count; i++)
        {
            for (int j = 0; j < goals[i]; j++)
            {
                _randomPercentage = Random.Range(0f, 1f);
                DistributeGoalsToPhases(_randomPercentage,i);
            }
        }
    }

    /// <summary>
    /// The second-half cursor starts at the first-half count, where the second-half segment begins
    /// in the shuffled list.
    /// </summary>
    private void PrepareStartIndicesForShuffledActions()
    {
        #region Fisher-Yates
        // true == 0, false == 1

        _currentSetIndexForShuffledActions.Clear();
        _currentSetIndexForShuffledActions.Add(new List<int>());
        _currentSetIndexForShuffledActions.Add(new List<int>());

        _currentSetIndexForShuffledActions[0].Add(0);
        _currentSetIndexForShuffledActions[0].Add(_chancesInFirstHalfHomeTeam);
        _currentSetIndexForShuffledActions[1].Add(0);
        _currentSetIndexForShuffledActions[1].Add(_chancesInFirstHalfAwayTeam);
        #endregion
    }

    private List<int> UpdateTimings(Dictionary<int, GoalChance> goalsAndChances)
    {
        return goalsAndChances.Keys.OrderBy(x => x).ToList();
    }
    
    /// <summary>
    /// Filters one team's chances and returns their seconds in ascending order, which
    /// DeterimineChanceVariablesByTeam and ShuffleActions rely on.
    /// </summary>
    private List<int> UpdateTimings(Dictionary<int, GoalChance> goalsAndChances, bool isHomeTeam)
    {
        return goalsAndChances.Where(x => x.Value.IsByHomeTeam == isHomeTeam)
            .ToDictionary(t => t.Key, t => t.Value)
            .Keys.OrderBy(x => x).ToList();
    }
    
    /// <summary>
    /// Left unsorted because DistributeInjuriesToFouls only picks from it at random.
    /// </summary>
    private List<int> UpdateFoulTimings(Dictionary<int, Foul> fouls, bool isHomeTeam)
    {
        return fouls.Where(x => x.Value.IsCommittedByHomeTeam == isHomeTeam)
            .ToDictionary(t => t.Key, t => t.Value)
            .Keys.ToList();
    }

    /// <summary>
    /// Each foul gets a 0.36% red card. Otherwise a fresh draw at or below 0.0041 gives a
    /// yellow-red, also counted as a yellow, and a value of that same draw up to 0.1577 gives a
    /// plain yellow. Red cards are not counted per team.
    /// </summary>
    private void DistributeCards(Dictionary<int, Foul> fouls)
    {
        foreach (var foul in fouls)
        {
            _randomPercentage = Random.Range(0f, 1f);
            if (_randomPercentage <= 0.0036f)
            {
                foul.Value.IsRedCard = true;
                TotalRedCards++;
            }
            else
            {
                _randomPercentage = Random.Range(0f, 1f);
                if (_randomPercentage <= 0.0041f)
                {
                    foul.Value.IsYellowRedCard = true;
                    foul.Value.IsYellowCard = true;
                    if (foul.Value.IsCommittedByHomeTeam)
                    {
                        TotalYellowCardsHome++;
                    }
                    else
                    {
                        TotalYellowCardsAway++;
                    }

                    TotalYellowRedCards++;
                }
                else
                {
                    if (_randomPercentage <= 0.1577f)
                    {
                        foul.Value.IsYellowCard = true;
                        if (foul.Value.IsCommittedByHomeTeam)
                        {
                            TotalYellowCardsHome++;
                        }
                        else
                        {
                            TotalYellowCardsAway++;
                        }
                    }
                }
            }
        }
    }
    
    
    /// <summary>
    /// Half of the matches get no injuries outright; otherwise the second draw yields 3, 2, 1 or 0
    /// at 10%, 20%, 30% and 40%, giving overall odds of 5%, 10%, 15% and 70%.
    /// </summary>
    private int DetermineInjuryOccurence()
    {
        _randomPercentage = Random.Range(0f, 1f);
        
        if (_randomPercentage <= 0.5f)
        {
            _randomPercentage = Random.Range(0f, 1f);
            if (_randomPercentage <= 0.1f)
            {
                return 3;
            }
            else if (_randomPercentage > 0.1 && _randomPercentage <= 0.3f)
            {
                return 2;
            }
            else if (_randomPercentage > 0.3f && _randomPercentage <= 0.6f)
            {
                return 1;
            }
            else
            {
                return 0;
            }

        }
        else
        {
            return 0;
        }
    }
    
    /// <summary>
    /// Each injury goes to either team at 50/50.
    /// </summary>
    private void AssignInjuriesToTeams(int injuries, List<int> fouls)
    {
        for (int i = 0; i < injuries; i++)
        {
            _randomPercentage = Random.Range(0f, 1f);
            _teamIndex = _randomPercentage <= 0.5f ? 0 : 1;
            // A team with no fouls cannot receive an injury, since injuries are later attached to
            // that team's fouls.
            _teamIndex = fouls[0] == 0 ? 1 : fouls[1] == 0 ? 0 : _teamIndex;
            _injuryDistribution[_teamIndex]++;
        }
    }

    /// <summary>
    /// Fouls are listed only for teams that have injuries, then one random foul of the team is
    /// flagged per injury.
    /// </summary>
    private void DistributeInjuriesToFouls(List<int> injuries, Dictionary<int, Foul> fouls)
    {
        List<List<int>> foulsPerTeam = new List<List<int>>();
        foulsPerTeam.Clear();
        foulsPerTeam.Add(new List<int>(0));
        foulsPerTeam.Add(new List<int>(0));

        if (injuries[0] > 0)
        {
            foulsPerTeam[0] = UpdateFoulTimings(fouls, true);
        }

        if (injuries[1] > 0)
        {
            foulsPerTeam[1] = UpdateFoulTimings(fouls, false);
        }
        
        for (int i = 0; i < injuries[0]; i++)
        {
            // Integer range excludes the count, so any listed foul can be chosen; the same foul
            // may be chosen twice and then stays flagged once.
            _teamIndex = Random.Range(0, foulsPerTeam[0].Count);
            fouls[foulsPerTeam[0][_teamIndex]].IsCausingInjury = true;
        }
        
        for (int i = 0; i < injuries[1]; i++)
        {
            _teamIndex = Random.Range(0, foulsPerTeam[1].Count);
            fouls[foulsPerTeam[1][_teamIndex]].IsCausingInjury = true;
        }
    }
    
    /// <summary>
    /// Restores per-match state to two zeroed entries per team and empties the chance and foul
    /// dictionaries; distribution code increments [0] and [1] without checks.
    /// </summary>
    private void ResetMatchValues()
    {
        // Starts at 1 to match the replay loop's first second and the phases' lowest second.
        _currentSecond = 1;
        
        _goalChanceDistribution.Clear();
        _goalChanceDistribution.Add(0);
        _goalChanceDistribution.Add(0);

        _goalDistribution.Clear();
        _goalDistribution.Add(0);
        _goalDistribution.Add(0);

        _distributedGoalsPerTeam.Clear();
        _distributedGoalsPerTeam.Add(new List<int>());
        _distributedGoalsPerTeam.Add(new List<int>());
        
        _distributedGoalsPerTeam[0].Add(0);
        _distributedGoalsPerTeam[0].Add(0);
            
        _distributedGoalsPerTeam[1].Add(0);
        _distributedGoalsPerTeam[1].Add(0);

        _foulDistribution.Clear();
        _foulDistribution.Add(0);
        _foulDistribution.Add(0);
        
        _injuryDistribution.Clear();
        _injuryDistribution.Add(0);
        _injuryDistribution.Add(0);

        _liveScore.ResetStuff();
        _chancesAndGoals.Clear();
        _fouls.Clear();
    }

    /// <summary>
    /// Clears batch-wide totals and UI collections; called once per request, before RunSimulation.
    /// </summary>
    private void ResetSimulationValues()
    {
        TotalGoals = 0;
        TotalGoalChances = 0;
        TotalFouls = 0;
        TotalYellowCardsHome = 0;
        TotalYellowCardsAway = 0;
        TotalYellowRedCards = 0;
        TotalRedCards = 0;
        TotalInjuries = 0;
        
        _goalsInSecondHalf = 0;
        _goalChancesInSecondHalf = 0;
        AverageGoalsPerGame = 0;
        PercentageOfGoalsInSecondHalf = 0;
        PercentageOfGoalChancesInSecondHalf = 0;
        AverageGoalChancesPerGame = 0;
        
        _uiAction.Results.Clear();
        _uiAction.ResetAmounts();
    }
    
    #endregion

    #region SetterMethods

        public void StartSimulation()
        {
            // Only sets a flag, so the simulation runs on the next Update.
            _isSimulationRequested = true;
        }

        public void SetNumberOfGames()
        {
            // TryParse writes 0 to NumberOfGames when the text is not an integer.
            Int32.TryParse(_inputField.text, out NumberOfGames);
        }

    #endregion

    #region Settings

    /// <summary>
    /// Six contiguous 900-second phases covering seconds 1 to 5400; their probabilities sum to 0.45
    /// for the first half and 0.55 for the second, the shares ReturnRandomPhaseForDistribution
    /// scales against.
    /// </summary>
    private void InitiateGamePhases()
    {
        Phases.Add(new GamePhase(
            name: "FirstHalfBeginning",
            min: 1,
            max: 900,
            probability: 0.12f));
        Phases.Add(new GamePhase(
            name: "FirstHalfMiddle",
            min: 900+1,
            max: 1800,
            probability: 0.18f));
        Phases.Add(new GamePhase(
            name: "FirstHalfEnding",
            min: 1800+1,
            max: 2700,
            probability: 0.15f));
        Phases.Add(new GamePhase(
            name: "SecondHalfBeginning",
            min: 2700+1,
            max: 3600,
            probability: 0.16f));
        Phases.Add(new GamePhase(
            name: "SecondHalfMiddle",
            min: 3600+1,
            max: 4500,
            probability: 0.18f));
        Phases.Add(new GamePhase(
            name: "SecondHalfEnding",
            min: 4500+1,
            max: 5400,
            probability: 0.21f));
    }

    #endregion
}
