/*
 * Picks the next text node ID from a node's Pool of child IDs, looking each child up in a
 * dictionary of TextModeObject entries keyed by ID. The methods differ in how they weight the
 * choice: some walk cumulative Probability values against a roll, some pick uniformly at random,
 * one repeats candidates that match preferred triggers, and some first filter on Trigger strings
 * such as "TOR" and "KEINTOR". The roll and running sums are fields that each method sets before
 * using them, so they hold only the last call's values, which the exception messages report.
 */
using Enums;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ME_TextSelectionHelper
{
    /// <summary>
    /// A reused filter list, cleared at the start of each method that fills it.
    /// </summary>
    private List<string> _potentialPoolElements = new List<string>();
    private float _roll;
    private float _totalProbability;
    private float _rollProbabilitySum;
    private string _antiTrigger;

    public string SetNodeIDByProbability(Dictionary<string, TextModeObject> nodes, string textNodeID)
    {
        // The roll is an integer from 0 to 99. The walk returns the first child whose running
        // Probability total reaches the roll. Example: probabilities 30 and 70 give the first
        // child for rolls 0-30 and the second for 31-99. It throws if the total stays below the
        // roll.
        _roll = ReturnRollZeroToHundred();
        _rollProbabilitySum = 0;

        foreach (string poolElementID in nodes[textNodeID].Pool)
        {
            _rollProbabilitySum += nodes[poolElementID].Probability;
            if (_roll <= _rollProbabilitySum)
            {
                return poolElementID;
            }
        }
        throw new Exception("No Node could be determined by probability" + _roll + " - " + _rollProbabilitySum + " | Bad Node: " + textNodeID);
    }

    /// <summary>
    /// Selects a pool element id with a probability rolled by the previously found pool element.
    /// Needed for example in the ComeOut Passes.
    /// </summary>
    /// <param name="nodes"></param>
    /// <param name="textNodeID"></param>
    /// <returns></returns>
    public string SetNodeIDByVariableProbability(Dictionary<string, TextModeObject> nodes, string textNodeID)
    {
        // After this loop the roll equals the last pool child's Probability rather than a random
        // value. Example: probabilities 20, 30 and 50 give a roll of 50, and running totals of 20
        // then 50 select the second child.
        float rollOverProbability = 0;
        foreach (string poolElementID in nodes[textNodeID].Pool)
        {
            rollOverProbability = nodes[poolElementID].Probability;
        }

        _roll = rollOverProbability;
        _rollProbabilitySum = 0;

        foreach (string poolElementID in nodes[textNodeID].Pool)
        {
            _rollProbabilitySum += nodes[poolElementID].Probability;
            if (_roll <= _rollProbabilitySum)
            {
                return poolElementID;
            }
        }

        throw new Exception("No Node could be determined by probability" + _roll + " - " + _rollProbabilitySum + " | Bad Node: " + textNodeID);
    }

    /// <summary>
    /// Returns a random pool elementID and use it as POOL Result-Text
    /// </summary>
    /// <param name="nodes"></param>
    /// <param name="textNodeID"></param>
    /// <returns></returns>
    public string SetRandomVariantID(Dictionary<string, TextModeObject> nodes, string textNodeID)
    {
        // Uniform index over the pool. Integer Random.Range excludes its upper bound, so every
        // index from 0 to Count-1 is possible.
        _roll = UnityEngine.Random.Range(0, nodes[textNodeID].Pool.Count);

        return nodes[textNodeID].Pool[(int)_roll];
    }

    public string SetTriggerIDWithProbability(Dictionary<string, TextModeObject> nodes, string textNodeID, string preferedTriggerOne, string preferedTriggerTwo)
    {
        // Builds a list with repeats to weight the draw. Each child appears once, twice if its
        // Trigger equals either preferred trigger, and three times if both preferred triggers are
        // the same and it matches. Example: children A (preferred) and B give [A, A, B], so A is
        // picked two times in three.
        List<string> result = new List<string>();
        foreach (string poolElementID in nodes[textNodeID].Pool)
        {
            // A child with the ID DM_SHOOT is never a candidate.
            if (poolElementID == "DM_SHOOT") continue;

            result.Add(poolElementID);
            if (nodes[poolElementID].Trigger == preferedTriggerOne || nodes[poolElementID].Trigger == preferedTriggerTwo)
            {
                result.Add(poolElementID);
                if (preferedTriggerOne == preferedTriggerTwo)
                {
                    result.Add(poolElementID);
                }
            }
        }
        // Uniform index into the weighted list. Rounding an integer range result leaves it
        // unchanged.
        _roll = Mathf.RoundToInt(UnityEngine.Random.Range(0, result.Count));

        return result[(int)_roll];
    }

    public string SetSuccessFailIDWithProbabilities(Dictionary<string, TextModeObject> nodes, string textNodeID, bool hasPositiveOutcome)
    {
        _totalProbability = 0;

        // For a positive outcome, only children not triggered KEINTOR are drawn, weighted by
        // Probability. Otherwise the call defers to SetNodeIDByProbability over the whole pool.
        if (hasPositiveOutcome)
        {
            foreach(string poolElement in nodes[textNodeID].Pool)
            {
                if(nodes[poolElement].Trigger != "KEINTOR")
                {
                    _totalProbability += nodes[poolElement].Probability;
                }
            }

            // The roll runs from 1 to the truncated total, inclusive. Example: eligible
            // probabilities 40 and 20 give a roll of 1-60; rolls 1-40 pick the first child and
            // 41-60 the second.
            _roll = UnityEngine.Random.Range(1, (int)_totalProbability + 1);
            _rollProbabilitySum = 0;

            foreach (string poolElement in nodes[textNodeID].Pool)
            {
                if(nodes[poolElement].Trigger != "KEINTOR")
                {
                    _rollProbabilitySum += nodes[poolElement].Probability;
                    if(_roll <= _rollProbabilitySum)
                    {
                        return poolElement;
                    }
                }
            }
        }
        else
        {
            return SetNodeIDByProbability(nodes, textNodeID);
        }

        throw new Exception("SumTingWong Wiht SuccessFaillProbabilities: Roll: " + _roll + " TotalProbability: " + _totalProbability + " ProbabilitySum: " + _rollProbabilitySum);
    }
    
    public string SetPenaltySuccessFailIDWithProbabilities(Dictionary<string, TextModeObject> nodes, string textNodeID, bool hasPositiveOutcome)
    {
        _totalProbability = 0;
        // Excludes KEINTOR children for a positive outcome and TOR children otherwise. Children
        // with any other trigger stay eligible either way, and the weighted draw below works like
        // the positive branch above.
        _antiTrigger = hasPositiveOutcome ? "KEINTOR" : "TOR";

        foreach(string poolElement in nodes[textNodeID].Pool)
        {
            if(nodes[poolElement].Trigger != _antiTrigger)
            {
                _totalProbability += nodes[poolElement].Probability;
            }
        }

        _roll = UnityEngine.Random.Range(1, (int)_totalProbability + 1);
        _rollProbabilitySum = 0;

        foreach(string poolElement in nodes[textNodeID].Pool)
        {
            if(nodes[poolElement].Trigger != _antiTrigger)
            {
                _rollProbabilitySum += nodes[poolElement].Probability;
                if(_roll <= _rollProbabilitySum)
                {
                    return poolElement;
                }
            }
        }

        throw new Exception("SumTingWong Wiht SuccessFaillProbabilities: Roll: " + _roll + " TotalProbability: " + _totalProbability + " ProbabilitySum: " + _rollProbabilitySum);
    }

    public string SetSuccessFailID(Dictionary<string, TextModeObject> nodes, string textNodeID, bool hasPositiveOutcome)
    {
        _potentialPoolElements.Clear();

        // A positive outcome keeps TOR or empty-trigger children and a negative one keeps only
        // KEINTOR children. The pick is then uniform and ignores Probability.
        if (hasPositiveOutcome)
        {
            foreach (string poolElementID in nodes[textNodeID].Pool)
            {
                if (nodes[poolElementID].Trigger == "TOR" || nodes[poolElementID].Trigger == "")
                {
                    _potentialPoolElements.Add(poolElementID);
                }
            }
        }
        else
        {
            foreach (string poolElementID in nodes[textNodeID].Pool)
            {
                if (nodes[poolElementID].Trigger == "KEINTOR")
                {
                    _potentialPoolElements.Add(poolElementID);
                }
            }
        }

        return _potentialPoolElements[UnityEngine.Random.Range(0, _potentialPoolElements.Count)];
    }

    public string SetNodeIDByTriggerAndProbability(Dictionary<string, TextModeObject> nodes, string textNodeID, bool hasPositiveOutcome)
    {
        _potentialPoolElements.Clear();

        // Only exact trigger matches are kept, so empty-trigger children are dropped. The 0-99
        // roll is walked against the filtered children's probabilities, and the call throws if
        // their total stays below the roll.
        string searchedTrigger = hasPositiveOutcome ? "TOR" : "KEINTOR";

        foreach(string poolElementID in nodes[textNodeID].Pool)
        {
            if(searchedTrigger == nodes[poolElementID].Trigger)
            {
                _potentialPoolElements.Add(poolElementID);
            }
        }

        _roll = ReturnRollZeroToHundred();
        _rollProbabilitySum = 0;

        foreach (string poolElementID in _potentialPoolElements)
        {
            _rollProbabilitySum += nodes[poolElementID].Probability;
            if (_roll <= _rollProbabilitySum)
            {
                return poolElementID;
            }
        }
        throw new Exception("Boioioionk... total crashtoph columbus" + textNodeID + " " + hasPositiveOutcome + " Elements: " + _potentialPoolElements.Count + " Roll: " + _roll + " ToRollAgainst: " + _rollProbabilitySum);
    }
    
    public string SetNodeRandomByTrigger(Dictionary<string, TextModeObject> nodes, string textNodeID, string trigger)
    {
        List<string> potentialIDs = new List<string>();
        foreach(string poolElement in nodes[textNodeID].Pool)
        {
            if(nodes[poolElement].Trigger == trigger)
            {
                potentialIDs.Add(poolElement);
            }
        }

        // Throws an explicit error instead of passing an empty list to the random index.
        if(potentialIDs.Count == 0)
        {
            throw new Exception("No Node found with Trigger: " + trigger);
        }

        return potentialIDs[UnityEngine.Random.Range(0, potentialIDs.Count)];
    }

    public string SetToSinglePoolElementID(Dictionary<string, TextModeObject> nodes, string textNodeID)
    {
        // Returns the first pool child whatever the pool's size.
        return nodes[textNodeID].Pool[0];
    }

    public string SetBySpecificTrigger(Dictionary<string, TextModeObject> nodes, string textNodeID, string trigger)
    {
        foreach(string poolElementID in nodes[textNodeID].Pool)
        {
            if(nodes[poolElementID].Trigger == trigger)
            {
                // Returns the ID stored on the matched node, not the pool entry used to look it
                // up.
                return nodes[poolElementID].ID;
            }
        }

        throw new Exception("Return to sender." + textNodeID + " " + trigger);
    }

    public string SetInitialTacklingGroupForFouls(Dictionary<string, TextModeObject> nodes, string textNodeID, string trigger)
    {
        // The integer range is 0-3. Values 0, 1 and 2 (three in four) pick uniformly among
        // children with an empty trigger, and 3 takes the first child with the given trigger.
        if (UnityEngine.Random.Range(0, 4) < 3)
        {
            List<string> normalFouls = new List<string>();
            foreach (string poolElementID in nodes[textNodeID].Pool)
            {
                if (nodes[poolElementID].Trigger == "")
                {
                    normalFouls.Add(poolElementID);
                }
            }

            if(normalFouls.Count == 0)
            {
                throw new Exception("No Pool Elements without Triggers found");
            }
            return normalFouls[UnityEngine.Random.Range(0, normalFouls.Count)];
        }
        else
        {
            foreach (string poolElementID in nodes[textNodeID].Pool)
            {
                if (nodes[poolElementID].Trigger == trigger)
                {
                    return poolElementID;
                }
            }
        }
        // Reached when the one-in-four branch finds no child with the given trigger.
        throw new Exception("No InitialGroup could be determined");
    }

    private float ReturnRollZeroToHundred()
    {
        // Integer overload, so the result is a whole number from 0 to 99 returned as a float.
        return UnityEngine.Random.Range(0, 100);
    }
}
