/*
 * Serializable set of match probabilities for goal chances, goals, fouls and cards, goal limits
 * for normal and extra time, and injury severity probabilities, with an IsInitialized flag.
 */
using System;

[Serializable]
public class MatchProbabilitiesAndValues
{
    public bool IsInitialized;

    public float GoalChanceProbability;
    public float GoalProbability;
    public float FoulProbability;
    public float YellowCardProbability;
    public float YellowRedCardProbability;
    public float RedCardProbability;
    
    public float GoalLimit;
    public float GoalLimitExtraTime;

    public InjuryManager.SeverityProbabilities InjuryGroupSeverityProbabilites;
}
