/*
 * Builds an ordered list of text node IDs for a match event by walking a graph of TextModeObject
 * nodes from the processor's config. Each public Return method stores the processor, resets shared
 * state, picks a start node and loops. Each step chooses a branch from the current node's ID,
 * Trigger and LokaKey and from its first pool child, and ME_TextSelectionHelper picks the next ID.
 * Nodes with a non-empty LokaKey are appended. A walk ends when the current node's first pool
 * entry is "(ENDE)"; only the goal-chance walk also stops at _maxLoops iterations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class ME_TextSelectionModule
{
    private ME_TextSelectionHelper _textSelectionHelper = new ME_TextSelectionHelper();
    /// <summary>
    /// Returned by every public method; this same list is cleared and refilled on the next call, so
    /// an earlier result changes with it.
    /// </summary>
    private List<string> _textModuleIDs = new List<string>();
    private string _currentTextNodeID;
    /// <summary>
    /// Keys come from PositionToPositionString; a value is true once an offense or midfield kicker
    /// is found on that position.
    /// </summary>
    private Dictionary<Kicker.NewPositions, bool> _positionManned = new Dictionary<Kicker.NewPositions, bool>();

    private string _debugString;

    private MatchEngineProcessor _processor;
    /// <summary>
    /// Loaded from the first processor's config and then kept, so later calls with another
    /// processor still use these nodes.
    /// </summary>
    private Dictionary<string, TextModeObject> _nodes;
    /// <summary>
    /// Copied from the config, then doubled for the coach's attack sides and normalised over manned
    /// positions.
    /// </summary>
    private Dictionary<Kicker.NewPositions, float> _initialPositionProbabilities;

    private TacticalOffensiveOwnHalfObject _selectedOffensiveOwnHalfBehaviour;
    private TacticalOffensiveOpponentHalfObject _selectedOffensiveOpponentHalfBehaviour;

    // Internals
    private float _roll;
    /// <summary>
    /// Sum of the manned positions' boosted weights, used as the divisor that makes those weights
    /// add up to 1.
    /// </summary>
    private float _totalProbability;
    private float _rollProbabilitySum;
    private PlayStyle _coachPlayStyle;
    private MatchClubCache _matchClub;
    
    // LoopCounters to prevent infinite loop
    private bool _hasPositiveOutcome;
    private int _loopCounter = 0;
    /// <summary>
    /// Caps only the goal-chance walk, so a node that no branch advances cannot loop forever.
    /// </summary>
    private int _maxLoops = 200;
    private bool _isInAttempt;

    // Public Accessors
    public Dictionary<Kicker.NewPositions, bool> PositionManned
    {
        get => _positionManned;
        private set { }
    }

    /// <summary>
    /// Order matters: the team cache must exist before the manned positions are read, and
    /// initialisation must reset _positionManned to all false and copy fresh probabilities before
    /// they are marked, boosted and normalised. A non-GoalChanceRecord action throws in the first
    /// step.
    /// </summary>
    public List<string> ReturnTextModulesForGoals(ME_Action action, MatchEngineProcessor processor)
    {
        _processor = processor;

        SetActionDependendCaches(action);
        InitializeListsAndDictionaries();
        
        SetMannedPositions(_matchClub);
        
        AdjustStartingProbabilities(_matchClub.Club);
        
        DetermineInitialPosition();
        SelectGoalChanceTextModules(action as GoalChanceRecord);

        return _textModuleIDs;
    }

    /// <summary>
    /// The action is cast to FoulRecord; when the foul causes an injury, the injury walk appends
    /// its IDs after the foul text in the same list.
    /// </summary>
    public List<string> ReturnTextModulesForFouls(ME_Action action, MatchEngineProcessor processor)
    {
        _processor = processor;

        InitializeListsAndDictionaries();
        
        SelectCardAndFoulTextModules(action as FoulRecord);

        if ((action as FoulRecord).ResultIsInjury)
        {
            SelectFoulInjuryTextModules(true);
        }
        
        DebugCreatedText();
        return _textModuleIDs;
    }

    /// <summary>
    /// Injury without a foul: the walk starts at "INJURY_MIT_AKTION".
    /// </summary>
    public List<string> ReturnTextModulesForInjuries(MatchEngineProcessor processor)
    {
        _processor = processor;
        InitializeListsAndDictionaries();
        
        SelectFoulInjuryTextModules(false);
        
        DebugCreatedText();
        return _textModuleIDs;
    }

    /// <summary>
    /// Uses only the text list and nodes; _positionManned and the position probabilities are left
    /// as they were. The outcome comes directly from penalty.ResultIsGoal.
    /// </summary>
    public List<string> ReturnTextModulesForPenalty(GoalChanceRecord penalty, MatchEngineProcessor processor)
    {
        _processor = processor;
        _hasPositiveOutcome = penalty.ResultIsGoal;
        Debug.Log(_hasPositiveOutcome);
        InitializeListsAndDicitionariesForPenalty();
        SelectPenaltyTextModules();
        
        DebugCreatedText();
        return _textModuleIDs;
    }
    
    private void InitializeListsAndDictionaries()
    {
        _positionManned.Clear();
        _textModuleIDs.Clear();
        _nodes = _nodes == null ? _processor.TextModeNodesConfig.Nodes : _nodes;
        // A new dictionary, so the doubling in AdjustStartingProbabilities never writes into the
        // config's own values.
        _initialPositionProbabilities = new Dictionary<Kicker.NewPositions, float>(_processor.TextModeNodesConfig.InitialPositionValues);

        // Every position starts unmanned; SetMannedPositions then marks the occupied ones.
        foreach (var position in _processor.TextModeNodesConfig.PositionToPositionString.Keys)
        {
            _positionManned.Add(position, false);
        }
    }
    
    private void InitializeListsAndDicitionariesForPenalty()
    {
        _textModuleIDs.Clear();
        _nodes = _nodes == null ? _processor.TextModeNodesConfig.Nodes : _nodes;
    }

    /// <summary>
    /// Only Offense and Midfield kickers count. A kicker with run positions marks the CellGroup of
    /// its last run; otherwise its CurrentPosition is marked. Positions missing from the dictionary
    /// are ignored.
    /// </summary>
    private void SetMannedPositions(MatchClubCache matchClub)
    {
        var allKickers = new List<MatchKickerCache>();
        allKickers.AddRange(matchClub.Offense.Values);
        allKickers.AddRange(matchClub.Midfield.Values);

        foreach (var kicker in allKickers)
        {
            if (kicker.RunPositions.Count > 0)
            {
                if (_positionManned.ContainsKey(kicker.RunPositions.Last().CellGroup))
                    if (!_positionManned[kicker.RunPositions.Last().CellGroup])
                        _positionManned[kicker.RunPositions.Last().CellGroup] = true;
            }
            else
            {
                if (_positionManned.ContainsKey(kicker.CurrentPosition) && !_positionManned[kicker.CurrentPosition])
                {
                    _positionManned[kicker.CurrentPosition] = true;
                }
            }
        }
    }
    
    /// <summary>
    /// AttackSide is read as index 0 left, 2 centre, 1 right. The config must hold LW, LM, CF, CAM,
    /// CM, CDM, RW and RM, and every key of InitialPositionValues must also be a key of
    /// PositionToPositionString, or the lookups throw. Example: LW 0.2, CF 0.3, RW 0.1, left attack
    /// only, all manned: LW becomes 0.4, the total is 0.8, and the result is LW 0.5, CF 0.375, RW
    /// 0.125.
    /// </summary>
    private void AdjustStartingProbabilities(Club club)
    {
        
        _coachPlayStyle = club.Coach.PlayStyle;
        
        if (_coachPlayStyle.AttackSide[0]) // leftAttack
        {
            _initialPositionProbabilities[Kicker.NewPositions.LW] *= 2;
            _initialPositionProbabilities[Kicker.NewPositions.LM] *= 2;
        }

        if (_coachPlayStyle.AttackSide[2]) // centerAttack
        {
            _initialPositionProbabilities[Kicker.NewPositions.CF] *= 2;
            _initialPositionProbabilities[Kicker.NewPositions.CAM] *= 2;
            _initialPositionProbabilities[Kicker.NewPositions.CM] *= 2;
            _initialPositionProbabilities[Kicker.NewPositions.CDM] *= 2;
        }

        if (_coachPlayStyle.AttackSide[1]) // rightAttack
        {
            _initialPositionProbabilities[Kicker.NewPositions.RW] *= 2;
            _initialPositionProbabilities[Kicker.NewPositions.RM] *= 2;
        }


        _totalProbability = 0f;
        foreach (var entry in _initialPositionProbabilities.Keys)
        {
            if (_positionManned[entry])
            {
                _totalProbability += _initialPositionProbabilities[entry];
            }
        }

        // Unmanned positions are forced to 0, so they add nothing to the cumulative sum in
        // DetermineInitialPosition.
        foreach (var entry in _processor.TextModeNodesConfig.InitialPositionValues.Keys)
        {
            if (_positionManned[entry])
            {
                _initialPositionProbabilities[entry] = _initialPositionProbabilities[entry] / _totalProbability;
            }
            else
            {
                _initialPositionProbabilities[entry] = 0;
            }
        }
    }

    /// <summary>
    /// Roulette selection over the normalised weights, visited in ascending order. Example: 0.125,
    /// 0.375, 0.5 with roll 0.45 gives running sums of 0.125 and then 0.5, so the second position
    /// is chosen. Its position string becomes the start node.
    /// </summary>
    private void DetermineInitialPosition()
    {
        _roll = Random.Range(0, 1f);
        _rollProbabilitySum = 0f;
        foreach (var keyProbPair in _initialPositionProbabilities.OrderBy(entry => entry.Value))
        {
            _rollProbabilitySum += keyProbPair.Value;
            if (_roll <= _rollProbabilitySum)
            {
                _currentTextNodeID = _processor.TextModeNodesConfig.PositionToPositionString[keyProbPair.Key];
                return;
            }
        }
    }

    private void SelectGoalChanceTextModules(GoalChanceRecord record)
    {
        _loopCounter = 0;
        _isInAttempt = false;
        
        _debugString = "";
        
        // The trigger string used by the trigger-matched branches, derived only from whether the
        // chance became a goal.
        string result = record.ResultIsGoal ? "TOR" : "KEINTOR";

        // Looks up the own-half and opponent-half tactic objects of the currently selected play
        // style; their Trigger values steer one attempt branch.
        _selectedOffensiveOwnHalfBehaviour = _processor.ProbabilityConfigs.TacticalSettingsConfig
            .GetOffensiveOwnHalfObject(_processor.LiveMatchDataHandler.Data.PlayStyles[_processor.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveOwnHalfTactic);
        _selectedOffensiveOpponentHalfBehaviour = _processor.ProbabilityConfigs.TacticalSettingsConfig
            .GetOffensiveOpponentHalfObject(_processor.LiveMatchDataHandler.Data.PlayStyles[_processor.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveOpponentHalfTactic);

        // A do-while handles the start node before testing for "(ENDE)", so the start ID must
        // exist in _nodes.
        do
        {
            _debugString += _currentTextNodeID + Environment.NewLine;
            // Until one of these two nodes is reached, _hasPositiveOutcome keeps the true set in
            // SetActionDependendCaches, so earlier success/fail choices favour success.
            if(_currentTextNodeID == "MS_SHOOT_FLACH_S03_00")
            {
                _hasPositiveOutcome = record.ResultIsGoal;
            }
            // Only the first "ATTEMPT" sets the flag; afterwards _isInAttempt stays true and
            // switches later branches to outcome- or tactic-aware choices.
            if (_currentTextNodeID == "ATTEMPT" && !_isInAttempt)
            {
                _hasPositiveOutcome = record.ResultIsGoal;
                _isInAttempt = true;
            }

            _loopCounter++;
            // Branches are tested in order and the first match wins. A single child is taken
            // directly. A CHECK node whose first child is also a CHECK, or an INSPECTION node
            // whose first child has a trigger, picks the child matching result.
            if (_nodes[_currentTextNodeID].Pool.Count == 1)
            {
                _currentTextNodeID = _textSelectionHelper.SetToSinglePoolElementID(_nodes, _currentTextNodeID);
            }
            else if (_nodes[_currentTextNodeID].ID.Contains("CHECK") && _nodes[_nodes[_currentTextNodeID].Pool[0]].ID.Contains("CHECK"))
            {
                //Extrawurst für Loop in Blockcheck
                _currentTextNodeID = _textSelectionHelper.SetBySpecificTrigger(_nodes, _currentTextNodeID, result);
            }
            else if(_nodes[_currentTextNodeID].ID.Contains("INSPECTION") && _nodes[_nodes[_currentTextNodeID].Pool[0]].Trigger != "")
            {
                _currentTextNodeID = _textSelectionHelper.SetBySpecificTrigger(_nodes, _currentTextNodeID, result);
            }
            else if ((!_currentTextNodeID.Contains("_") || _currentTextNodeID == "ATTEMPT_NOVAR") && _nodes[_nodes[_currentTextNodeID].Pool[0]].Trigger != "")
            {
                //Löse Konstrukt auf
                if (!_isInAttempt)
                {
                    // A node without "_" in its ID (or "ATTEMPT_NOVAR") whose first child has a
                    // trigger: before the attempt the pick uses probability only, and inside it
                    // uses trigger and outcome.
                    _currentTextNodeID = _textSelectionHelper.SetNodeIDByProbability(_nodes, _currentTextNodeID);
                }
                else 
                {
                    _currentTextNodeID = _textSelectionHelper.SetNodeIDByTriggerAndProbability(_nodes, _currentTextNodeID, _hasPositiveOutcome);
                }
            }
            else if(_nodes[_currentTextNodeID].LokaKey == "" && _nodes[_currentTextNodeID].Trigger != "" && _nodes[_currentTextNodeID].Pool[0].Contains("_"))
            {
                // A textless node with its own Trigger: inside the attempt the children are
                // filtered by the two tactic triggers.
                if (!_isInAttempt)
                {
                    _currentTextNodeID = _textSelectionHelper.SetNodeIDByProbability(_nodes, _currentTextNodeID);
                }
                else
                {
                    _currentTextNodeID = _textSelectionHelper.SetTriggerIDWithProbability(_nodes, _currentTextNodeID, _selectedOffensiveOwnHalfBehaviour.Trigger, _selectedOffensiveOpponentHalfBehaviour.Trigger);
                }
            }
            else if (_nodes[_currentTextNodeID].LokaKey == "" && _nodes[_currentTextNodeID].Trigger == "" && _nodes[_currentTextNodeID].Pool[0].Contains("_"))
            {
                // A textless, triggerless node: if the first child's Probability is not 100, the
                // helper makes a weighted success/fail choice from the outcome; otherwise it picks
                // a variant.
                if (_nodes[_nodes[_currentTextNodeID].Pool[0]].Probability != 100)
                {
                    _currentTextNodeID = _textSelectionHelper.SetSuccessFailIDWithProbabilities(_nodes, _currentTextNodeID, _hasPositiveOutcome);
                }
                else
                {
                    _currentTextNodeID = _textSelectionHelper.SetRandomVariantID(_nodes, _currentTextNodeID);
                }
                    
            }
            else if (_nodes[_currentTextNodeID].LokaKey != "" && _nodes[_currentTextNodeID].Trigger == "" && _nodes[_currentTextNodeID].Pool[0].Contains("_"))
            {
                //Die Konter sind schwierig weil hier kein spezieller Trigger existiert
                if (_currentTextNodeID.Substring(0, 2) != "MS" && ((_nodes[_currentTextNodeID].ID.Contains("RUN") && _nodes[_currentTextNodeID].ID[0] != 'O') || (_nodes[_currentTextNodeID].ID.Contains("SHOOT") && _nodes[_currentTextNodeID].ID[0] != 'Z')))
                {
                    // Requires IDs of at least two characters. Non-"MS" nodes whose ID holds "RUN"
                    // without a leading 'O', or "SHOOT" without a leading 'Z', always take a
                    // random variant. Other nodes choose success/fail by outcome before the
                    // attempt and a random variant inside it.
                    _currentTextNodeID = _textSelectionHelper.SetRandomVariantID(_nodes, _currentTextNodeID);
                }
                else if (!_isInAttempt)
                {
                    _currentTextNodeID = _textSelectionHelper.SetSuccessFailID(_nodes, _currentTextNodeID, _hasPositiveOutcome);
                }
                else
                {
                    _currentTextNodeID = _textSelectionHelper.SetRandomVariantID(_nodes, _currentTextNodeID);
                }
            }
            // Only nodes carrying a LokaKey produce text; structural nodes are walked but not
            // returned. If no branch matched, the same node is checked and can be appended again.
            if (_nodes[_currentTextNodeID].LokaKey != "")
            {
                _textModuleIDs.Add(_currentTextNodeID);
            }
        }
        while (_nodes[_currentTextNodeID].Pool[0] != "(ENDE)" && _loopCounter < _maxLoops);

        // An iteration count of _maxLoops here means the cap, not "(ENDE)", ended the walk.
        _debugString += "Final Node" + _currentTextNodeID + " | Iterations: " + _loopCounter;
        Debug.Log(_debugString);
    }
    
    /// <summary>
    /// Starts at "PENALTY" with no iteration cap. When the fourth test is reached, Pool[0] has been
    /// read and Count is not 1, so Pool[1] exists.
    /// </summary>
    private void SelectPenaltyTextModules()
    {
        _currentTextNodeID = "PENALTY";
        do
        {
            Debug.Log(_currentTextNodeID);
            if (_nodes[_currentTextNodeID].Pool.Count == 1)
            {
                _currentTextNodeID = _textSelectionHelper.SetToSinglePoolElementID(_nodes, _currentTextNodeID);
            }
            else if (_nodes[_nodes[_currentTextNodeID].Pool[0]].Probability != 100 && (_nodes[_nodes[_currentTextNodeID].Pool[0]].Trigger == "TOR" || _nodes[_nodes[_currentTextNodeID].Pool[0]].Trigger == "KEINTOR"))
            {
                _currentTextNodeID = _textSelectionHelper.SetPenaltySuccessFailIDWithProbabilities(_nodes, _currentTextNodeID, _hasPositiveOutcome);

            }
            else if (_nodes[_nodes[_currentTextNodeID].Pool[0]].Probability != 100)
            {
                _currentTextNodeID = _textSelectionHelper.SetNodeIDByProbability(_nodes, _currentTextNodeID);
            }
            else if (_nodes[_nodes[_currentTextNodeID].Pool[0]].Trigger == "TOR" || _nodes[_nodes[_currentTextNodeID].Pool[0]].Trigger == "KEINTOR" || _nodes[_nodes[_currentTextNodeID].Pool[1]].Trigger == "TOR" || _nodes[_nodes[_currentTextNodeID].Pool[1]].Trigger == "KEINTOR")
            {
                _currentTextNodeID = _textSelectionHelper.SetSuccessFailID(_nodes, _currentTextNodeID, _hasPositiveOutcome);
            }
            else
            {
                _currentTextNodeID = _textSelectionHelper.SetRandomVariantID(_nodes, _currentTextNodeID);
            }

            if (_nodes[_currentTextNodeID].LokaKey != "")
            {
                _textModuleIDs.Add(_currentTextNodeID);
            }
        }
        while (_nodes[_currentTextNodeID].Pool[0] != "(ENDE)");
        
        Debug.Log(_currentTextNodeID);
    }

    /// <summary>
    /// Starts at "TACKLING", whose group is chosen by the card trigger. The three *_ENDE nodes
    /// again pick by that trigger, children weighted below 100 use variable probability, and the
    /// rest take a random variant.
    /// </summary>
    private void SelectCardAndFoulTextModules(FoulRecord record)
    {
        string trigger = DetermineFoulTrigger(record);
        _currentTextNodeID = "TACKLING";
        do
        {
            if (_nodes[_currentTextNodeID].Pool.Count == 1)
            {
                _currentTextNodeID = _textSelectionHelper.SetToSinglePoolElementID(_nodes, _currentTextNodeID);
            }
            else if (_currentTextNodeID == "TACKLING")
            {
                _currentTextNodeID = _textSelectionHelper.SetInitialTacklingGroupForFouls(_nodes, _currentTextNodeID, trigger);
            }
            else if (_currentTextNodeID == "TACKLING_HARMLOS_ENDE" || _currentTextNodeID == "TACKLING_NORMAL_ENDE" || _currentTextNodeID == "TACKLING_BRUTAL_ENDE")
            {
                _currentTextNodeID = _textSelectionHelper.SetBySpecificTrigger(_nodes, _currentTextNodeID, trigger);
            }
            else if (_nodes[_nodes[_currentTextNodeID].Pool[0]].Probability < 100)
            {
                _currentTextNodeID = _textSelectionHelper.SetNodeIDByVariableProbability(_nodes, _currentTextNodeID);
            }
            else
            {
                _currentTextNodeID = _textSelectionHelper.SetRandomVariantID(_nodes, _currentTextNodeID);
            }

            if (_nodes[_currentTextNodeID].LokaKey != "")
            {
                _textModuleIDs.Add(_currentTextNodeID);
            }
        }
        while (_nodes[_currentTextNodeID].Pool[0] != "(ENDE)");
    }

    /// <summary>
    /// Called with true from the foul path, which starts at "INJURY_OHNE_AKTION". A single child is
    /// followed, otherwise a random variant.
    /// </summary>
    private void SelectFoulInjuryTextModules(bool withFoul)
    {
        _currentTextNodeID = withFoul ? "INJURY_OHNE_AKTION" : "INJURY_MIT_AKTION";
        Debug.Log("This is an Injury.");
        
        do
        {
            if (_nodes[_currentTextNodeID].Pool.Count == 1)
            {
                _currentTextNodeID = _textSelectionHelper.SetToSinglePoolElementID(_nodes, _currentTextNodeID);
            }
            else
            {
                _currentTextNodeID = _textSelectionHelper.SetRandomVariantID(_nodes, _currentTextNodeID);
            }

            if (_nodes[_currentTextNodeID].LokaKey != "")
            {
                _textModuleIDs.Add(_currentTextNodeID);
            }
        }
        while (_nodes[_currentTextNodeID].Pool[0] != "(ENDE)");
    }

    /// <summary>
    /// Only GoalChanceRecord is handled: it sets the outcome flag to true and caches the attacking
    /// team for the position and coach lookups.
    /// </summary>
    private void SetActionDependendCaches(ME_Action action)
    {
        if (action is GoalChanceRecord)
        {
            var record = (GoalChanceRecord) action;
            _hasPositiveOutcome = true;
            _matchClub = record.Team;
        }
        else
        {
            throw new Exception("Action not implemented yet: " + action.GetType());
        }
    }

    /// <summary>
    /// Checked from most to least severe, so a record flagged both yellow-red and yellow yields
    /// "GELBROT". With no card, it yields "FOUL".
    /// </summary>
    private string DetermineFoulTrigger(FoulRecord record)
    {
        if (record.ResultIsYellowRedCard)
        {
            return "GELBROT";
        }

        if (record.ResultIsYellowCard)
        {
            return "GELB";
        }

        if (record.ResultIsRedCard)
        {
            return "ROT";
        }

        return "FOUL";
    }

    /// <summary>
    /// Logs the LokaKey of each selected node, each followed by "... ".
    /// </summary>
    private void DebugCreatedText()
    {
        var debugString = "";
        foreach (var text in _textModuleIDs)
        {
            debugString += _nodes[text].LokaKey + "... ";
        }
        Debug.Log(debugString);
    }
    
}
