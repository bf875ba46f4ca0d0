using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Global Probability Holders
// Each Has Are Column For Formulars, Limits And Conditions

#region Global Probability Holders

[Serializable]
public class KickerSkillGoalkeeperProbabilityHolder
{
    const int _spacing = -10;

    /// <summary>
    /// The negative Space values pull the underscore header line up against the previous group in
    /// the inspector, so each block of fields is visually separated.
    /// </summary>
    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    
    [Header ("Type : KickerSkillGoalkeeperWithFormular")]
    public KickerSkillGoalkeeperWithFormular RunOut;
    public KickerSkillGoalkeeperWithFormular Swiftness;
    public KickerSkillGoalkeeperWithFormular GoodReflexes;
    public KickerSkillGoalkeeperWithFormular PenaltyBoxDomination;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    
    [Header("Type : KickerSkillGoalkeeperWithLimit")]
    public KickerSkillGoalkeeperWithLimit PenaltyKiller;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header("Type : KickerSkillGoalkeeperWithLimitAndCondition")]
    public KickerSkillGoalkeeperWithLimitAndCondition Dribbling;
    public KickerSkillGoalkeeperWithLimitAndCondition FlyingBalls;
    public KickerSkillGoalkeeperWithLimitAndCondition QuickPass;
    public KickerSkillGoalkeeperWithLimitAndCondition BallControll;
}

[Serializable]
public class KickerTraitProbabilityHolder
{
    const int _spacing = -10;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : KickerTrait")]
    public KickerTrait RefereesFavourite;
    public KickerTrait SlyFox;
    public KickerTrait FairPlayer;
    public KickerTrait Bully;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : KickerTraitPositionDependent")]
    public KickerTraitPositionDependent Unstoppable;
    public KickerTraitPositionDependent Unlucky;
    public KickerTraitPositionDependent Nervous;
    public KickerTraitPositionDependent LightFooted;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header("Type : KickerTraitChanceAndAmount")]
    public KickerTraitChanceAndAmount Tough;
    public KickerTraitChanceAndAmount Lightweight;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header("Type : MoraleKickerTrait")]
    public MoraleKickerTrait Leader;
    public MoraleKickerTrait Follower;
    public MoraleKickerTrait Hardworking;
    public MoraleKickerTrait Lazy;
    public MoraleKickerTrait TeamPlayer;
    public MoraleKickerTrait Fighter;
    public MoraleKickerTrait Sorehead;
    public MoraleKickerTrait Oversensitive;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header("Type : MoraleKickerTraitWithChance")]
    public MoraleKickerTraitWithChance Phlegmatic;
    public MoraleKickerTraitWithChance HotHead;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header("Type : MoraleKickerTraitTwoWay")]
    public MoraleKickerTraitTwoWay Egoist;
    public MoraleKickerTraitTwoWay HomePlayer;
    public MoraleKickerTraitTwoWay Joker;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header("Type : MoraleKickerTraitMultiValue")]
    public MoraleKickerTraitMultiValue FairWeatherPlayer;
}

[Serializable]
public class MatchSegmentProbabiltyHolder
{
    const int _spacing = -10;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : MatchSegment")]
    public MatchSegment FirstHalfBeginning;
    public MatchSegment FirstHalfMiddle;
    public MatchSegment FirstHalfEnding;
    public MatchSegment OvertimeFirstHalf;
    public MatchSegment SecondHalfBeginning;
    public MatchSegment SecondHalfMiddle;
    public MatchSegment SecondHalfEnding;
    public MatchSegment OvertimeSecondHalf;
    public MatchSegment FirstHalfExtraTime;
    public MatchSegment OvertimeFirstHalfExtraTime;
    public MatchSegment SecondHalfExtraTime;
    public MatchSegment OvertimeSecondHalfExtraTime;
}

[Serializable]
public class TacticalSettingsProbabilityHolder
{
    const int _spacing = -10;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalPlayingTechniquesObject")]
    public TacticalPlayingTechniquesObject Defensive;
    public TacticalPlayingTechniquesObject NormalTechnique;
    public TacticalPlayingTechniquesObject Aggressive;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header("Type : TacticalPlayingTechniquesObject")]
    public TacticalPlayingTechniquesMultipleBoniObject Careful;
    public TacticalPlayingTechniquesMultipleBoniObject Offensive;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalRoghnessLevelObject")]
    public TacticalRoghnessLevelObject VeryConsiderate;
    public TacticalRoghnessLevelObject Considerate;
    public TacticalRoghnessLevelObject NormalRoughness;
    public TacticalRoghnessLevelObject Rough;
    public TacticalRoghnessLevelObject Brutal;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalCommitmentObject")]
    public TacticalCommitmentObject None;
    public TacticalCommitmentObject Less;
    public TacticalCommitmentObject NormalCommitment;
    public TacticalCommitmentObject AboveAverage;
    public TacticalCommitmentObject AllOut;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalHoldingPositionObject")]
    public TacticalHoldingPositionObject VeryLikely;
    public TacticalHoldingPositionObject Likely;
    public TacticalHoldingPositionObject NormalPositionHolding;
    public TacticalHoldingPositionObject UnLikely;
    public TacticalHoldingPositionObject VeryUnlikely;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalOffensiveOpponenHalfObject")]
    public TacticalOffensiveOpponentHalfObject Dribblings;
    public TacticalOffensiveOpponentHalfObject ShortPasses;
    public TacticalOffensiveOpponentHalfObject Flanks;
    public TacticalOffensiveOpponentHalfObject AlwaysShoot;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalOffensiveOwnHalfObject")]
    public TacticalOffensiveOwnHalfObject SlowBuildUp;
    public TacticalOffensiveOwnHalfObject KeepThePaceDown;
    public TacticalOffensiveOwnHalfObject VerticalPlaying;
    public TacticalOffensiveOwnHalfObject SecureOwnHalf;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalAttackSidesObject")]
    public TacticalAttackSidesObject LeftSide;
    public TacticalAttackSidesObject RightSide;
    public TacticalAttackSidesObject Middle;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalOffensiveTurnUpObject")]
    public TacticalOffensiveTurnUpObject DirectAttack;
    public TacticalOffensiveTurnUpObject BallCirculation;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalDefensiveTurnUpObject")]
    public TacticalDefensiveTurnUpObject CounterPressing;
    public TacticalDefensiveTurnUpObject PullBack;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalDefensivePressing")]
    public TacticalDefensivePressing AttackPressing;
    public TacticalDefensivePressing MiddlefieldPressing;
    public TacticalDefensivePressing DefensivePressing;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TacticalGoalLeadInfluenceObject")]
    public TacticalGoalLeadInfluenceObject TwoAhead;
    public TacticalGoalLeadInfluenceObject ThreeAhead;
    public TacticalGoalLeadInfluenceObject FourAhead;
    public TacticalGoalLeadInfluenceObject FiveAhead;
    public TacticalGoalLeadInfluenceObject SixAhead;
}

[Serializable]
public class TrainingAchievementProbabilityHolder
{
    const int _spacing = -10;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]

    [Header ("Type : TrainingAchievement")]
    public TrainingAchievement ChanceCreation;
    public TrainingAchievement ConversionRatio;
}

#endregion

// Match Engine Modules

#region Match Engine Modules

/// <summary>
/// Matchengine specific
/// This class acts as a container for all data that is relevant for display out of a question
/// 
/// ! This ist a major part of the ME performance structure that for simplicity sake doesnt apply to events like injuries and fouls, it cant contain more complex data structures
/// 
/// All complex structures will get directly out of the context !
/// </summary>
public class ME_ActionModule
{
    public string TextID;               // ID to select the origin yellow, red or black box container to show the message ID
    public List<MatchKickerCache> InvolvedKickers;  // All kickers that are possibly part of the action draw
    public List<string> KickerDelimiter; // All "#" symbols to be in the final sentence
    public StateMachines.MatchViewStates.UpdateLiveFeed.ActionType TypeOfAction;    // Type of action that determines what question format is used
    /// <summary>
    /// The lists are created here so callers can add kickers and delimiters straight away without
    /// null checks.
    /// </summary>
    public ME_ActionModule()
    {
        InvolvedKickers = new List<MatchKickerCache>();
        KickerDelimiter = new List<string>();
    }
}

/// <summary>
/// Providing all relevant data for the text mode object and kickers for further processing
/// </summary>
public struct TextModeModule
{
    public TextModeObject TextModeDataObject;
    public List<MatchKickerCache> PotentialInvolvedKickers;
    /// <summary>
    /// This is a struct, so copies of it share the same kickers list reference. Changes made to the
    /// list through one copy are visible through the others.
    /// </summary>
    public TextModeModule (TextModeObject textModeDataObject, List<MatchKickerCache> kickers)
    {
        TextModeDataObject = textModeDataObject;
        PotentialInvolvedKickers = kickers;
    }
}

/// <summary>
/// Providing the kickers to be used for yellow, red, injury and goal animations
/// </summary>
public class TextModuleKickers
{
    public MatchKickerCache AttackingKicker;
    public MatchKickerCache DefendingKicker;
}

/// <summary>
/// Provides the necessary tools to deal with the segments occupationb for each half of the match
/// </summary>
public class ME_ActionSlotOccupationModule
{
    MatchEngineProcessor _meProcessor;                          // ME instance to get values like current minute
    
    int _totalActionSlots;                          // Action slots in total needed for the current time segment (normal time or overtime)
    int _startingSlot;                              // Slot from where to start the time segment normal time / overtime
    int _endingSlot;                                // Ending slot for time segment normal time or overtime
    int _rollStartingPointCache;                    // Use to de-clutter the loop
    int _rollEndingPointCache;                      // Used to de-clutter the segment occupation loop
    int _minuteCache;                               // Minute of the match in which the randomly rolled slot is in
    int _randomActionSlotRoll;                      // To cache the random roll of an action Slot

    /// <summary>
    /// Index i holds slot number i plus the segment's first slot. The array maps array positions
    /// back to absolute slot numbers.
    /// </summary>
    public int[] ActionSegmentSlots;                // Cache for the rolling random event
    /// <summary>
    /// Indexed like ActionSegmentSlots. True means the slot's minute is already taken by an earlier
    /// event.
    /// </summary>
    public bool[] HitActionSegmentSlots;            // ActionSlots that are already occupied by previous events
    /// <summary>
    /// Refilled by CreateToBookActionTimeSlot on every call, so its contents are only valid until
    /// the next call.
    /// </summary>
    public List<int> ToBookActionSegmentSlots = new List<int>();    // Action slots that are still free and are filtered for only the segment in which the action should take place

    // Provisonal for half time actions
    public List<MatchSegment> OccupiedSegments;
    public List<MatchSegment> PassedSegments;

    public ME_ActionSlotOccupationModule (MatchEngineProcessor processor)
    {
        _meProcessor = processor;   
    }

    public void InitializeSlotOccupationLists ()
    {
        // Initialize starting and ending slot as well as total number of slots for the fitted time segment
        _totalActionSlots =  !_meProcessor.CacheContainer.IsInExtraTime ? _meProcessor.MatchEndingMinute * _meProcessor.SlotsPerMinute : _meProcessor.ExtraTimeDuration * _meProcessor.SlotsPerMinute;
        // Slots are numbered from 1. Regular time covers 1 to MatchEndingMinute * SlotsPerMinute.
        // Extra time continues straight after it. With 90 minutes, 4 slots per minute and 30 extra
        // minutes, regular time is slots 1..360 and extra time is 361..480.
        _startingSlot =      !_meProcessor.CacheContainer.IsInExtraTime ? 1 : (_meProcessor.MatchEndingMinute * _meProcessor.SlotsPerMinute) + 1;
        _endingSlot =        !_meProcessor.CacheContainer.IsInExtraTime ? _totalActionSlots : ((_meProcessor.MatchEndingMinute + _meProcessor.ExtraTimeDuration) * _meProcessor.SlotsPerMinute);

        // Initialize arrays
        ActionSegmentSlots = new int[_totalActionSlots];
        // Both arrays hold only the current time segment, so slot numbers must be shifted by
        // _startingSlot to get an array index. In the example above, slot 361 in extra time sits
        // at index 0.
        HitActionSegmentSlots = new bool[_totalActionSlots];

        // Fill lists with values and initial state
        for (int i = _startingSlot; i <= _endingSlot ; i++)
        {
            ActionSegmentSlots[i - _startingSlot] = i;
            HitActionSegmentSlots[i - _startingSlot] = false;
        }

        // New list for already passed segments (e.g window time in which an action could not have taken place)
        OccupiedSegments = new List<MatchSegment>(PassedSegments);
    }

    /// <summary>
    /// start and end are absolute slot numbers, 1-based and inclusive, like the values in
    /// ActionSegmentSlots. Only slots not yet marked as hit are offered for booking.
    /// </summary>
    public void CreateToBookActionTimeSlot (int start, int end)
    {   
        // Clear the list if some values were still there
        ToBookActionSegmentSlots.Clear();

        // Transpose values down into bool array range if match is in extra time to resolve the out of range exception
        start = _meProcessor.CacheContainer.IsInExtraTime ? start - (_meProcessor.MatchEndingMinute * _meProcessor.SlotsPerMinute) : start;
        // After the shift, start and end are 1-based positions inside the current segment. The
        // loop below subtracts one to turn them into array indices. With 90 minutes and 4 slots
        // per minute, extra-time slots 361..364 become 1..4 and read indices 0..3.
        end =   _meProcessor.CacheContainer.IsInExtraTime ? end - (_meProcessor.MatchEndingMinute * _meProcessor.SlotsPerMinute) : end;

        // Loop through starting and ending point of the time segment in which an special action should take place
        for (int i = start - 1; i < end; i++)
        {
            // Only add values if the current slot is not taken by a previous event
            if (!HitActionSegmentSlots[i]) 
                ToBookActionSegmentSlots.Add(ActionSegmentSlots[i]);
        }
    }

    /// <summary>
    /// Used to classify minutes as fully hit: area is around one tick space to the left and one to the right
    /// </summary>
    /// <param name="randomRoll">Randomly rolled slot used as a starting point</param>
    public void DefineMinuteAsUsed (int randomRoll)
    {
        // What minute was the randomly rolled tick in
        _minuteCache = DetermineRolledActionSlotMinute(randomRoll);

        // Offset for ticks in extra time
        int extraTimeOffset = _meProcessor.CacheContainer.IsInExtraTime ? _meProcessor.MatchEndingMinute * _meProcessor.SlotsPerMinute : 0;

        // Define the starting and ending point up and down fom this tick
        _rollStartingPointCache = randomRoll - _meProcessor.SlotsPerMinute <= extraTimeOffset ? extraTimeOffset : randomRoll - _meProcessor.SlotsPerMinute;
        // The scan window is the rolled slot plus or minus SlotsPerMinute. That always contains
        // the whole minute of the rolled slot, because a minute spans exactly SlotsPerMinute
        // consecutive slots. With 4 slots per minute and slot 7, the window is 3..11, minute 2 is
        // ceil(7/4), and slots 5..8 get marked.
        _rollEndingPointCache = randomRoll + _meProcessor.SlotsPerMinute >= ActionSegmentSlots.Length + extraTimeOffset ? ActionSegmentSlots.Length + extraTimeOffset :  randomRoll + _meProcessor.SlotsPerMinute;

        // Occupy all ticks in that minute
        for (int i = _rollStartingPointCache; i <= _rollEndingPointCache; i++)
        {
            // The lower clamp value (0, or the extra-time offset) belongs to the minute before the
            // segment starts, so it never matches and never yields index -1. The upper clamp is
            // the last slot of the segment, so the index stays below the array length.
            if (DetermineRolledActionSlotMinute(i) == _minuteCache)
                HitActionSegmentSlots[i - extraTimeOffset - 1] = true;
        }
    }

    /// <summary>
    /// Same 1-based inclusive range as CreateToBookActionTimeSlot. Here the loop runs over
    /// positions and subtracts one at access time. An empty range (start greater than end) reports
    /// full.
    /// </summary>
    public bool IsSegmentNowFull (int start, int end)
    {
        // Transpose values down into bool array range if match is in extra time to resolve the out of range exception
        start = _meProcessor.CacheContainer.IsInExtraTime ? start - (_meProcessor.MatchEndingMinute * _meProcessor.SlotsPerMinute) : start;
        end = _meProcessor.CacheContainer.IsInExtraTime ? end - (_meProcessor.MatchEndingMinute * _meProcessor.SlotsPerMinute) : end;

        // Loop through starting and ending point of the time segment in which an special action should take place
        for (int i = start; i <= end; i++)
        {
            // The segment is not full as long as one slot is not taken by a previous event
            if (!HitActionSegmentSlots[i - 1])
                return false;
        }

        return true;
    }

    /// <summary>
    /// Used to roll the final action slot in a shuffled list
    /// </summary>
    /// <param name="bookable">Shuffled list of possible minutes in which a random element should take place</param>
    public int RollRandomActionSlot (List<int> bookable)
    {
        // The integer overload of UnityEngine.Random.Range excludes the upper bound, so every list
        // entry can be picked. An empty list gives index 0 and the access throws, so callers must
        // pass at least one bookable slot.
        _randomActionSlotRoll = UnityEngine.Random.Range(0, bookable.Count);
        return bookable[_randomActionSlotRoll];
    }    

    /// <summary>
    /// Sorting the dictionary in a list by its dictionary key (minute in which an event should take place)
    /// </summary>
    /// <param name="actionsTimings">Dictionary to be cached into the list</param>
    public List<int> SortByActionSlots (Dictionary<int, ME_Action> actionsTimings)
    {
        // Only the keys are returned, in ascending slot order. That is the chronological order of
        // the actions.
        return actionsTimings.Keys.OrderBy(x => x).ToList();
    }

    public List<int> FilterAndSortTimingsForTeam (Dictionary<int, ME_Action> actions, bool isHomeTeam)
    {        
        // Keeps the slot keys of actions whose team side matches isHomeTeam, in ascending order.
        // Every action's Team must be set, or the filter throws.
        var homeActionList = actions.Where(x => x.Value.Team.IsHomeTeam == isHomeTeam).ToDictionary(t => t.Key, t => t.Value).Keys.OrderBy(x => x).ToList();
        
        return homeActionList;
    }

    /// <summary>
    /// Filtering action dictionary to get only goal chance or foul actions
    /// </summary>
    /// <param name="unfilteredActions">Its the dictionary that needs to be filtered</param>
    /// <param name="isGoalFilter">true = "just the goal chance actions" ; false = "just the foul actions"</param>
    public Dictionary<int, ME_Action> FilterDictionaryRegulaTimeForActions(Dictionary<int, ME_Action> unfilteredActions, bool isGoalFilter)
    {
        var filteredActions = new Dictionary<int, ME_Action>();

        foreach (KeyValuePair<int, ME_Action> item in unfilteredActions)
        {
            // An action that is neither a GoalChanceRecord nor a FoulRecord is never copied.
            // Subclasses of either type pass the "as" check.
            if (isGoalFilter && item.Value as GoalChanceRecord != null)
            {
                filteredActions.Add(item.Key, item.Value);
            }
            else if (!isGoalFilter && item.Value as FoulRecord != null)
            {
                filteredActions.Add(item.Key, item.Value);
            }
        }

        // An empty result is reported as null after logging, not as an empty dictionary. Callers
        // must check for null before using it.
        if (filteredActions.Count > 0)
        {
            return filteredActions;
        }
        else
        {
            Debug.LogError("Filtered Actions are empty. IsGoalFilter:" + isGoalFilter);
            return null;
        }
    }

    /// <summary>
    /// The result always has exactly one key, matchHalf. matchHalf must already exist in
    /// OvertimeMatchActions, or the lookup throws.
    /// </summary>
    public Dictionary<Enums.MatchEngine.MatchHalf, List<ME_Action>> FilterOvertimeActionsForCurrentAction (bool isGoalRecord, Enums.MatchEngine.MatchHalf matchHalf)
    {
        var filteredActions = new Dictionary<Enums.MatchEngine.MatchHalf, List<ME_Action>>();
        filteredActions.Add(matchHalf, new List<ME_Action>());

        foreach (ME_Action item in _meProcessor.OvertimeMatchActions[matchHalf]) 
        {
            if (isGoalRecord && item as GoalChanceRecord != null)
            {
                filteredActions[matchHalf].Add(item);
            }
            else if (!isGoalRecord && item as FoulRecord != null)
            {
                filteredActions[matchHalf].Add(item);
            }
        }

        // Unlike the regular-time filter, an empty result here raises an exception instead of
        // returning null.
        if (filteredActions[matchHalf].Count == 0)
        {
            throw new Exception("The Overtime filtered Dict has not found eligable actions meeting current requirements");
        }

        return filteredActions;
    }

    /// <summary>
    /// Shuffling the actions list to avoid predictable choices
    /// </summary>
    public List<List<int>> ShuffleActions (Dictionary<bool, List<int>> actionsPerTeam, int actionsFirstHalfAway, int actionsFirstHalfHome)
    {
        List<List<int>> shuffledActions = new List<List<int>>();

        var actionsRandomizedAway = new List<int>();
        int[] firstHalf = actionsPerTeam[false].GetRange(0, actionsFirstHalfAway).ToArray();
        int[] secondHalf = actionsPerTeam[false].GetRange(actionsFirstHalfAway, actionsPerTeam[false].Count - actionsFirstHalfAway).ToArray();

        // Shuffling each half separately keeps every first-half slot ahead of every second-half
        // slot. Only the order within a half is randomized.
        firstHalf.FisherYatesShuffle();
        secondHalf.FisherYatesShuffle();

        actionsRandomizedAway.AddRange(firstHalf);
        actionsRandomizedAway.AddRange(secondHalf);

        var actionsRandomizedHome = new List<int>();
        int[] firstHalfHome = actionsPerTeam[true].GetRange(0, actionsFirstHalfHome).ToArray();
        int[] secondHalfHome = actionsPerTeam[true].GetRange(actionsFirstHalfHome, actionsPerTeam[true].Count - actionsFirstHalfHome).ToArray();

        firstHalfHome.FisherYatesShuffle();
        secondHalfHome.FisherYatesShuffle();

        actionsRandomizedHome.AddRange(firstHalfHome);
        actionsRandomizedHome.AddRange(secondHalfHome);

        // Shuffled actions home team
        shuffledActions.Add(actionsRandomizedHome);
        // Shuffled actions away team
        shuffledActions.Add(actionsRandomizedAway);

        return shuffledActions;
    }

    private int DetermineRolledActionSlotMinute (int rolledRandomActionSlot)
    {
        // Maps a 1-based slot to a 1-based minute. With 4 slots per minute, slots 1..4 give minute
        // 1 and slot 5 gives minute 2. Slot 0 gives minute 0, which no real slot has.
        return Mathf.CeilToInt((float)rolledRandomActionSlot/(float)_meProcessor.SlotsPerMinute);
    }
}

/// <summary>
/// Caching module for all relevant data for the processing of the match e.g
/// </summary>
[Serializable]
public class ME_CacheContainer
{
    public bool IsPausedByUser;
    public bool IsTextModeActive;
    public bool IsInExtraTime;
    public bool IsInOvertime;
    public bool IsInPenalties;
    public bool IsAWinnerFound;
    public bool HasPlayerSubstituted;

    /// <summary>
    /// Each of these two-element arrays holds one value per team.
    /// </summary>
    public int[] TeamStrengthCache = new int[2];
    public int[] GoalsCache = new int[2];
    public int[] GoalChancesCache = new int[2];

    public int[] FoulsCache = new int[2];
    public int[] FoulsPerHalfHome = new int[2];
    public int[] FoulsPerHalfAway = new int[2];

    public int[] YellowCardsCache = new int[2];
    public int[] YellowCardsPerHalfHome = new int[2];
    public int[] YellowCardsPerHalfAway = new int[2];

    public int[] YellowRedCardsCache = new int[2];
    public int[] YellowRedCardsPerHalfHome = new int[2];
    public int[] YellowRedCardsPerHalfAway = new int[2];

    public int[] RedCardsCache = new int[2];
    public int[] RedCardsPerHalfHome = new int[2];
    public int[] RedCardsPerHalfAway = new int[2];

    public int[] FoulInjuriesCache = new int[2];
    public int[] InjuriesPerHalfHome = new int[2];
    public int[] InjuriesPerHalfAway = new int[2];

    public int[] InjuriesCache = new int[2];

    /// <summary>
    /// Only the match-wide totals are zeroed here. The per-half arrays keep their values.
    /// </summary>
    public void ResetCaches ()
    {
        TeamStrengthCache[0] = 0;
        TeamStrengthCache[1] = 0;
        GoalChancesCache[0] = 0;
        GoalChancesCache[1] = 0;
        GoalsCache[0] = 0;
        GoalsCache[1] = 0;
        FoulsCache[0] = 0;
        FoulsCache[1] = 0;
        YellowCardsCache[0] = 0;
        YellowCardsCache[1] = 0;
        YellowRedCardsCache[0] = 0;
        YellowRedCardsCache[1] = 0;
        RedCardsCache[0] = 0;
        RedCardsCache[1] = 0;
        FoulInjuriesCache[0] = 0;
        FoulInjuriesCache[1] = 0;
        InjuriesCache[0] = 0;
        InjuriesCache[1] = 0;
    }

    /// <summary>
    /// Puts every state flag back to its start value, so a new match does not begin paused, in text
    /// mode, in extra time or with a winner already found.
    /// </summary>
    public void ResetBools ()
    {
        IsInOvertime = false;
        IsInExtraTime = false;
        IsPausedByUser = false;
        IsTextModeActive = false;
        IsAWinnerFound = false;
        IsInPenalties = false;
        HasPlayerSubstituted = false;
    }
}

#endregion
