/*
 * Loads a holder of match segments and their chance percentages from a JSON file, then answers
 * questions about them: the summed chance of a half, the overtime chance of a half, the fixed
 * order in which segments follow each other, and a weighted random pick of a segment that is not
 * yet occupied. Each random pick first rebuilds a dictionary of per-segment chances and two
 * per-half lists from the holder. It then moves the chance of every blocked segment onto the open
 * segments of the same half, chooses a half, and walks that half's list, summing chances until the
 * roll is covered. The holder must be loaded or assigned before any other call, since every method
 * reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Enums.MatchEngine;
using System.Linq;

[Serializable]
public class MatchSegmentsConfig
{
    #region Variables
    /// <summary>
    /// Filled either through serialization or by LoadJsonData, which replaces it as a whole.
    /// </summary>
    [SerializeField] private MatchSegmentProbabiltyHolder _matchSegmentProbabilityHolder;

    private string _jsonFileName = "MatchSegmentValues.Json";

    /// <summary>
    /// Scratch roll shared by both random-pick methods; it is overwritten at the start of each
    /// pick, so its value only matters within one call.
    /// </summary>
    private float _randomPercentage;

    /// <summary>
    /// Ordered pools rebuilt by InitializeDictionary, with four segments each in regular time and
    /// two in extra time. A segment's position in its half's list is what its ID is swapped against
    /// during adjustment, and the list order sets the cumulative ranges walked by
    /// ReturnRolledSegment.
    /// </summary>
    private List<MatchSegment> _segmentsFirstHalf = new List<MatchSegment>();
    private List<MatchSegment> _segmentsSecondHalf = new List<MatchSegment>();

    /// <summary>
    /// Per-segment chances for the current pick; it is recreated on each pick, so adjustments for
    /// blocked segments from an earlier call do not pile up.
    /// </summary>
    private Dictionary<MatchSegment, float> _segmentProbabilities;

    private MatchSegment _rolledSegment;

    private bool debugSwitch = true;
    /// <summary>
    /// Set one after another by the processor-based pick, so that its first four calls ask for the
    /// first-half, second-half, first-half and second-half pools in turn; nothing in this class
    /// clears them, so later calls on the same instance roll freely.
    /// </summary>
    private bool firstHalf, secondHalf, firstHalfExtraTime, secondHalfExtraTime;

    #endregion

    #region Properties

    public MatchSegmentProbabiltyHolder MatchSegmentProbabilityHolder => _matchSegmentProbabilityHolder;
    #endregion

    #region methods

    /// <summary>
    /// Replaces the whole holder with the one deserialized from the file name above, overwriting
    /// any serialized values.
    /// </summary>
    public void LoadJsonData()
        => _matchSegmentProbabilityHolder = ProbabilityConfigSerializationHelper.DeserializeData<MatchSegmentProbabiltyHolder>(_jsonFileName);

    /// <summary>
    /// Adds the chance of every segment in the half, overtime included; for example, regular
    /// first-half chances of 0.15, 0.15, 0.1 and 0.05 give 0.45. Halves other than the four handled
    /// values throw.
    /// </summary>
    public float ReturnHalfTimeProbability(MatchHalf half)
    {
        switch (half)
        {
            case MatchHalf.FirstHalf:
                return _matchSegmentProbabilityHolder.FirstHalfBeginning.ChancePercentage + _matchSegmentProbabilityHolder.FirstHalfMiddle.ChancePercentage + _matchSegmentProbabilityHolder.FirstHalfEnding.ChancePercentage + _matchSegmentProbabilityHolder.OvertimeFirstHalf.ChancePercentage;
            case MatchHalf.SecondHalf:
                return _matchSegmentProbabilityHolder.SecondHalfBeginning.ChancePercentage + _matchSegmentProbabilityHolder.SecondHalfMiddle.ChancePercentage + _matchSegmentProbabilityHolder.SecondHalfEnding.ChancePercentage + _matchSegmentProbabilityHolder.OvertimeSecondHalf.ChancePercentage;
            case MatchHalf.ExtraTimeFirstHalf:
                return _matchSegmentProbabilityHolder.FirstHalfExtraTime.ChancePercentage + _matchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime.ChancePercentage;
            case MatchHalf.ExtraTimeSecondHalf:
                return _matchSegmentProbabilityHolder.SecondHalfExtraTime.ChancePercentage + _matchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime.ChancePercentage;
            default:
                throw new Exception("Now Such Half implemented: " + half.ToString());
        }
    }

    /// <summary>
    /// Returns only the overtime segment's chance, which is the last term of the matching sum in
    /// ReturnHalfTimeProbability.
    /// </summary>
    public float ReturnOvertimeProbabilityOfHalf(MatchHalf half)
    {  
        switch (half)
        {
            case MatchHalf.FirstHalf:
                return _matchSegmentProbabilityHolder.OvertimeFirstHalf.ChancePercentage;
            case MatchHalf.SecondHalf:
                return _matchSegmentProbabilityHolder.OvertimeSecondHalf.ChancePercentage;
            case MatchHalf.ExtraTimeFirstHalf:
                return _matchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime.ChancePercentage;
            case MatchHalf.ExtraTimeSecondHalf:
                return _matchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime.ChancePercentage;
            default:
                throw new Exception("Now Such Half implemented: " + half.ToString());
        }
    }

    /// <summary>
    /// Builds a new list on each call, in playing order: regular time gives eight segments, first
    /// half then second half, each half's overtime after its ending; extra time gives four, each
    /// half followed by its overtime.
    /// </summary>
    public List<MatchSegment> GetListOfSegments(bool isInExtraTime)
    {
        List<MatchSegment> segments = new List<MatchSegment>();

        if (!isInExtraTime)
        {
            segments.Add(_matchSegmentProbabilityHolder.FirstHalfBeginning);
            segments.Add(_matchSegmentProbabilityHolder.FirstHalfMiddle);
            segments.Add(_matchSegmentProbabilityHolder.FirstHalfEnding);
            segments.Add(_matchSegmentProbabilityHolder.OvertimeFirstHalf);
            segments.Add(_matchSegmentProbabilityHolder.SecondHalfBeginning);
            segments.Add(_matchSegmentProbabilityHolder.SecondHalfMiddle);
            segments.Add(_matchSegmentProbabilityHolder.SecondHalfEnding);
            segments.Add(_matchSegmentProbabilityHolder.OvertimeSecondHalf);
        }
        else
        {
            segments.Add(_matchSegmentProbabilityHolder.FirstHalfExtraTime);
            segments.Add(_matchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime);
            segments.Add(_matchSegmentProbabilityHolder.SecondHalfExtraTime);
            segments.Add(_matchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime);
        } 

        return segments;
    }


    /// <summary>
    /// Follows a fixed chain: beginning, middle and ending, then that half's overtime only when
    /// isGoinInOvertime is true, then the next half's first segment; the regular second half leads
    /// into first-half extra time. Returns null after the last extra-time segment or its overtime,
    /// and also for a segment that matches nothing, with only a log entry in either case, so
    /// callers have to treat null as the end.
    /// </summary>
    public MatchSegment ReturnNextMatchSegment(MatchSegment currentmatchSegment, bool isGoinInOvertime)
    {
        MatchSegment _nextMatchSegment = null;

        //First halt
        if (currentmatchSegment == _matchSegmentProbabilityHolder.FirstHalfBeginning)
            _nextMatchSegment = _matchSegmentProbabilityHolder.FirstHalfMiddle;

        else if (currentmatchSegment == _matchSegmentProbabilityHolder.FirstHalfMiddle)
            _nextMatchSegment = _matchSegmentProbabilityHolder.FirstHalfEnding;

        else if(currentmatchSegment == _matchSegmentProbabilityHolder.FirstHalfEnding)
        {
            // The overtime flag matters only at a half's final regular segment; an overtime
            // segment always leads to the next half whatever the flag says.
            if (isGoinInOvertime)
                _nextMatchSegment = _matchSegmentProbabilityHolder.OvertimeFirstHalf;
            else
                _nextMatchSegment = _matchSegmentProbabilityHolder.SecondHalfBeginning;
        }
        else if (currentmatchSegment == _matchSegmentProbabilityHolder.OvertimeFirstHalf)
            _nextMatchSegment = _matchSegmentProbabilityHolder.SecondHalfBeginning;


        //Second Half
        else if (currentmatchSegment == _matchSegmentProbabilityHolder.SecondHalfBeginning)
            _nextMatchSegment = _matchSegmentProbabilityHolder.SecondHalfMiddle;

        else if (currentmatchSegment == _matchSegmentProbabilityHolder.SecondHalfMiddle)
            _nextMatchSegment = _matchSegmentProbabilityHolder.SecondHalfEnding;

        else if (currentmatchSegment == _matchSegmentProbabilityHolder.SecondHalfEnding)
        {
            if (isGoinInOvertime)
                _nextMatchSegment = _matchSegmentProbabilityHolder.OvertimeSecondHalf;
            else
                _nextMatchSegment = _matchSegmentProbabilityHolder.FirstHalfExtraTime;
        }

        else if (currentmatchSegment == _matchSegmentProbabilityHolder.OvertimeSecondHalf)
            _nextMatchSegment = _matchSegmentProbabilityHolder.FirstHalfExtraTime;


        //Extra Time - First Half
        else if (currentmatchSegment == _matchSegmentProbabilityHolder.FirstHalfExtraTime)
        {
            if (isGoinInOvertime)
                _nextMatchSegment = _matchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime;
            else
                _nextMatchSegment = _matchSegmentProbabilityHolder.SecondHalfExtraTime;
        }
        else if (currentmatchSegment == _matchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime)
            _nextMatchSegment = _matchSegmentProbabilityHolder.SecondHalfExtraTime;

        //Extra Time Second Half
        else if (currentmatchSegment == _matchSegmentProbabilityHolder.SecondHalfExtraTime)
        {
            if (isGoinInOvertime)
                _nextMatchSegment = _matchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime;
            else
                Debug.Log("End of Match(segments) without overtime reached: " + currentmatchSegment.Name + " Check for penalty");
        }
        else if (currentmatchSegment == _matchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime)
            Debug.Log("End of Match(segments) with overtime reached: " + currentmatchSegment.Name + " Check for penalty"); 
        else
            Debug.LogWarning("No followup MatchSegment found for: " + currentmatchSegment.Name);

        return _nextMatchSegment;
    }

    /// <summary>
    /// Weighted pick that ignores the current half: the first roll sends 45 percent of picks to the
    /// first-half pool and the rest to the second-half pool, then a second roll chooses a segment
    /// inside that pool.
    /// </summary>
    public MatchSegment ReturnRandomAvailableMatchSegment(List<MatchSegment> blockedSegments, bool isInExtraTime)
    {
        // Must run before the adjustment, which writes into the dictionary and reads the per-half
        // lists created here.
        InitializeDictionary(isInExtraTime);

        _randomPercentage = UnityEngine.Random.Range(0f, 1f);

        AdjustSegmentProbabilities(blockedSegments, _segmentProbabilities, isInExtraTime);

        float _chancePercentage = 0f;

        // A roll of exactly 0.45 still chooses the first half, because the test is <=.
        if (_randomPercentage <= 0.45) //First halt has a specific probability to occur
        {
            // The sum reads each segment's own ChancePercentage field, not the adjusted dictionary
            // values, so it is the configured total of the half; redistribution keeps that total
            // as long as some segment in the half is still open.
            _chancePercentage = _segmentsFirstHalf.Sum(x => x.ChancePercentage); // Apply probability after Adjustment to compensate occupied segments

            // Capping the roll at the half's total keeps it inside the cumulative ranges; for
            // example, in extra time with first-half chances of 0.2 and 0.1, a raw roll of 0.4
            // becomes 0.3 and lands on the overtime segment, whose range ends at 0.3.
            _randomPercentage = Mathf.Min(UnityEngine.Random.Range(0f, 0.45f), _chancePercentage);

            _rolledSegment = ReturnRolledSegment(_segmentProbabilities, _segmentsFirstHalf, _randomPercentage);
        }
        else //Second halt has a specific probability to occur
        {
            _chancePercentage = _segmentsSecondHalf.Sum(x => x.ChancePercentage); // Apply probability after Adjustment to compensate occupied segments

            _randomPercentage = Mathf.Min(UnityEngine.Random.Range(0f, 0.55f), _chancePercentage);

            _rolledSegment = ReturnRolledSegment(_segmentProbabilities, _segmentsSecondHalf, _randomPercentage); 
        }

        return _rolledSegment;
    }

    /// <summary>
    /// Pick driven by the processor's state: blocked segments come from its occupied list, the
    /// extra-time status comes from its cache, and the current half decides whether the first-half
    /// pool may be chosen at all.
    /// </summary>
    public MatchSegment ReturnRandomAvailableMatchSegment(MatchEngineProcessor matchEngineProcessor)
    {
        List<MatchSegment> _blockedSegments = matchEngineProcessor.ActionSlotOccupationModule.OccupiedSegments;

        bool _isInExtraTime = matchEngineProcessor.CacheContainer.IsInExtraTime;
        bool _isInOvertime = matchEngineProcessor.CacheContainer.IsInOvertime;
        MatchHalf _currentHalfTime = matchEngineProcessor.CurrentHalfTime;

        InitializeDictionary(_isInExtraTime);

        AdjustSegmentProbabilities(_blockedSegments, _segmentProbabilities, _isInExtraTime);

        // The fixed rolls 0.4 and 0.5 sit on either side of the 0.45 split, so the first four
        // calls alternate between asking for the first-half pool and the second-half pool before
        // random rolls take over.
        if (!firstHalf)
        {
            firstHalf = true;
            _randomPercentage = .4f;
        }
        else if (!secondHalf)
        {
            secondHalf = true;
            _randomPercentage = .5f;
        }
        else if(!firstHalfExtraTime)
        {
            firstHalfExtraTime = true;
            _randomPercentage = .4f;
        }
        else if(!secondHalfExtraTime)
        {
            secondHalfExtraTime = true;
            _randomPercentage = .5f;
        }
        else
        {
            _randomPercentage = UnityEngine.Random.Range(0f, 1f);
        }


        float _chancePercentage = 0f;

        // The first half of the period is rolled only while it is played; a reroll after its end
        // (after halftime) places the remaining actions in the second half.
        if (_randomPercentage <= 0.45f && (_currentHalfTime == MatchHalf.FirstHalf || _currentHalfTime == MatchHalf.ExtraTimeFirstHalf)) //First halt has a specific probability to occur
        {
            _chancePercentage = _segmentsFirstHalf.Sum(x => x.ChancePercentage); // Apply probability after Adjustment to compensate occupied segments

            _randomPercentage = Mathf.Min(UnityEngine.Random.Range(0f, 0.45f), _chancePercentage);

            _rolledSegment = ReturnRolledSegment(_segmentProbabilities, _segmentsFirstHalf, _randomPercentage);
        }
        else //Second halt has a specific probability to occur
        {
            _chancePercentage = _segmentsSecondHalf.Sum(x => x.ChancePercentage); // Apply probability after Adjustment to compensate occupied segments

            // The 0.55 range mirrors the 45/55 split, and the cap works as in the first-half
            // branch.
            _randomPercentage = Mathf.Min(UnityEngine.Random.Range(0f, 0.55f), _chancePercentage);

            _rolledSegment = ReturnRolledSegment(_segmentProbabilities, _segmentsSecondHalf, _randomPercentage);
        }

        return _rolledSegment;
    }

    /// <summary>
    /// Method to redistribute the probability for a segment to occur if that specific segment is not in the List of available segments
    /// </summary>
    /// <param name="probabilites"></param>
    /// <param name="segments"></param>
    private void ProbabilityRedistribution(Dictionary<MatchSegment, float> probabilites,List<MatchSegment> segments)
    {
        float _probabilitiesToAdd;
        List<MatchSegment> _segmentValuesToIncrease = new List<MatchSegment>();

        // Exclude first entry and all with 0%, these stay at 0%
        foreach (MatchSegment _segment in segments)
        {
            // The first entry is the blocked segment placed there by the swap; segments already at
            // zero, because they were blocked earlier, are left out so they get no share back.
            if (_segment != segments[0] && probabilites[_segment] != 0)
                _segmentValuesToIncrease.Add(_segment);
        }

        // Splits the blocked value evenly; for example, values of 0.15, 0.15, 0.1 and 0.05 with
        // the first blocked give 0.05 to each of the other three, yielding 0, 0.2, 0.15 and 0.1,
        // and the total stays 0.45. A segment blocked twice is already 0 on the second pass, so
        // nothing moves. With no open segment left the share is 0, the blocked value is dropped,
        // and the half's adjusted total shrinks.
        _probabilitiesToAdd = _segmentValuesToIncrease.Count > 0 ? probabilites[segments[0]] / _segmentValuesToIncrease.Count : 0f;

        // Add probabilites to the existing probabilities
        foreach (MatchSegment _segment in _segmentValuesToIncrease)
        {
            probabilites[_segment] += _probabilitiesToAdd;
        }
        //Set probabilites of first entry (now blocked) to 0
        probabilites[segments[0]] = 0;
    }

    /// <summary>
    /// Method to adjust the probability for the segments that are already occupied
    /// </summary>
    /// <param name="blockedSegments"></param>
    private void AdjustSegmentProbabilities(List<MatchSegment> blockedSegments, Dictionary<MatchSegment, float> probabilites, bool isExtraTime)
    {
        List<MatchSegment> _blockedSementsOfHalf = new List<MatchSegment>(); // Temp. list of blocked segments from one half
        List<MatchSegment> _currentblockedSegments = new List<MatchSegment>();

        // Outside extra time the caller's list is used as it is. In extra time only extra-time
        // segments are kept; otherwise a regular-time block would, through its FirstHalf or
        // SecondHalf value, select an extra-time pool and zero whichever segment sits at its ID.
        if (!isExtraTime)
        {
            _currentblockedSegments = blockedSegments;
        }
        else
        {
            //adopt List for cases when truly in extratime
            foreach (MatchSegment _item in blockedSegments)
            {
                if (_item.Half == MatchHalf.ExtraTimeFirstHalf || _item.Half == MatchHalf.ExtraTimeSecondHalf)
                {
                    _currentblockedSegments.Add(_item);
                }

            }
        }
        //starten in erster Halbzeit -> dann zweite Halbzeit vorn. Suchen ob blocked -> first available wählen 
        for (int i = 0; i < _currentblockedSegments.Count; i++)
        {

            // Each blocked segment starts from a fresh copy of its half's list, while the shared
            // dictionary carries values forward, so later blocks redistribute amounts that already
            // include earlier shares.
            _blockedSementsOfHalf.Clear();
            //List Allocation for e.g. 1st half probabilites - 1st element then with 0
            if (_currentblockedSegments[i].Half == MatchHalf.FirstHalf || _currentblockedSegments[i].Half == MatchHalf.ExtraTimeFirstHalf)
            {
                _blockedSementsOfHalf.AddRange(_segmentsFirstHalf);
                try
                {
                    // The segment's ID is used as its position in the half's list; when they match
                    // (0 to 3 in regular time, 0 to 1 in extra time) the blocked segment ends up
                    // first, which is the entry ProbabilityRedistribution zeroes. Any failure in
                    // the swap is rethrown with the list and block counts.
                    _blockedSementsOfHalf.Swap(0, _currentblockedSegments[i].ID); //swap first element with the element with the specific is
                }
                catch
                {
                    throw new Exception("SegmentsCount: " + _blockedSementsOfHalf.Count + " blockedSegmentsCount: " + _currentblockedSegments.Count);
                }
            }
            //Second half prob.
            else if (_currentblockedSegments[i].Half== MatchHalf.SecondHalf || _currentblockedSegments[i].Half == MatchHalf.ExtraTimeSecondHalf)
            { 
                _blockedSementsOfHalf.AddRange(_segmentsSecondHalf);
                try
                {
                    _blockedSementsOfHalf.Swap(0, _currentblockedSegments[i].ID); //swap first element with the element with the specific is
                }
                catch
                {
                    throw new Exception("SegmentsCount: " + _blockedSementsOfHalf.Count + " blockedSegmentsCount: " + _currentblockedSegments.Count);
                }
            }
            else
            {
                // A half other than the four handled values stops the pick with an exception.
                throw new Exception("Probability Adjustment not implemented for " + _currentblockedSegments[i].Half);               
            }

            ProbabilityRedistribution(probabilites, _blockedSementsOfHalf); // _blockedSegmentsOfHalf is passed by reference to the probability redistribution, therefore the modification applies to the listed indexes
        }

    }

    /// <summary>
    /// Returns the final selected harded match segment
    /// </summary>
    /// <param name="segmentsWithProbs"></param>
    /// <param name="segmentPool"></param>
    /// <param name="rolledPercentage"></param>
    /// <returns></returns>
    private MatchSegment ReturnRolledSegment(Dictionary<MatchSegment, float> segmentsWithProbs, List<MatchSegment> segmentPool, float rolledPercentage)
    {
        MatchSegment _chosenSegment = null;
        float _summedUp = 0;

        // Cumulative walk in pool order: with adjusted values of 0, 0.2, 0.15 and 0.1, a roll of
        // 0.3 passes 0 and 0.2, reaches 0.35 at the third entry and returns that entry.
        foreach (MatchSegment _currentSegment in segmentPool)
        {
            _summedUp += segmentsWithProbs[_currentSegment];

            if (rolledPercentage <= _summedUp)
            {
                return _currentSegment;
            }
        }

        // Reached when the roll is above the pool's adjusted total, for example after a blocked
        // value was dropped because its half had no open segment left, or through float rounding
        // at the top of the range.
        Debug.LogError("Roll did not match any existing probability: " + rolledPercentage);
        Debug.Log("Try fetching available MatchSegment...");

        List<MatchSegment> _availableSegments = segmentPool.Where(x => !IsSegmentProbabilityZero(segmentsWithProbs, x)).ToList();

        // When several segments tie for the highest value, Find returns the first of them in pool
        // order.
        if (_availableSegments.Count != 0)
        {
            Debug.Log($"...{_availableSegments.Count} segments in segmentPool left...");
            // This fallback ranks segments by their adjusted values and skips those at zero, so it
            // never returns a blocked segment. If no segment is left, it returns null.
            _chosenSegment = _availableSegments.Find(x => segmentsWithProbs[x] == _availableSegments.Max(y => segmentsWithProbs[y]));
        }
        else 
            Debug.Log("...no segments in segmentPool left...");

        Debug.Log($"...with result: {_chosenSegment}");

        return _chosenSegment;
    }

    /// <summary>
    /// Negative values also count as zero here; a segment missing from the dictionary makes the
    /// indexer throw.
    /// </summary>
    private bool IsSegmentProbabilityZero(Dictionary<MatchSegment, float> probabilites, MatchSegment segment)
    {
        if (probabilites[segment] > 0)
            return false;

        return true;
    }

    /// <summary>
    /// Rebuilds chances and pools from the holder for either regular time or extra time, never
    /// both, so a pick only sees the segments of the current period. Dictionary.Add throws if two
    /// holder entries are the same key.
    /// </summary>
    private void InitializeDictionary(bool isInExtraTime)
    {
        _segmentProbabilities = new Dictionary<MatchSegment, float>();

        if (!isInExtraTime)
        {
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.FirstHalfBeginning, _matchSegmentProbabilityHolder.FirstHalfBeginning.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.FirstHalfMiddle, _matchSegmentProbabilityHolder.FirstHalfMiddle.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.FirstHalfEnding, _matchSegmentProbabilityHolder.FirstHalfEnding.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.OvertimeFirstHalf, _matchSegmentProbabilityHolder.OvertimeFirstHalf.ChancePercentage);

            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.SecondHalfBeginning, _matchSegmentProbabilityHolder.SecondHalfBeginning.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.SecondHalfMiddle, _matchSegmentProbabilityHolder.SecondHalfMiddle.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.SecondHalfEnding, _matchSegmentProbabilityHolder.SecondHalfEnding.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.OvertimeSecondHalf, _matchSegmentProbabilityHolder.OvertimeSecondHalf.ChancePercentage);

            _segmentsFirstHalf = new List<MatchSegment>
            {
                _matchSegmentProbabilityHolder.FirstHalfBeginning,
                _matchSegmentProbabilityHolder.FirstHalfMiddle,
                _matchSegmentProbabilityHolder.FirstHalfEnding,
                _matchSegmentProbabilityHolder.OvertimeFirstHalf
            };

            _segmentsSecondHalf = new List<MatchSegment>
            {
                _matchSegmentProbabilityHolder.SecondHalfBeginning,
                _matchSegmentProbabilityHolder.SecondHalfMiddle,
                _matchSegmentProbabilityHolder.SecondHalfEnding,
                _matchSegmentProbabilityHolder.OvertimeSecondHalf
            };
        }
        else
        {
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.FirstHalfExtraTime, _matchSegmentProbabilityHolder.FirstHalfExtraTime.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime, _matchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.SecondHalfExtraTime, _matchSegmentProbabilityHolder.SecondHalfExtraTime.ChancePercentage);
            _segmentProbabilities.Add(_matchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime, _matchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime.ChancePercentage);

            _segmentsFirstHalf = new List<MatchSegment>
            {
                _matchSegmentProbabilityHolder.FirstHalfExtraTime,
                _matchSegmentProbabilityHolder.OvertimeFirstHalfExtraTime,
            };

            _segmentsSecondHalf = new List<MatchSegment>
            {
                _matchSegmentProbabilityHolder.SecondHalfExtraTime,
                _matchSegmentProbabilityHolder.OvertimeSecondHalfExtraTime
            };
        }

     
    }

    #endregion
}
