/*
 * Serializable records of tactical settings, all derived from TacticalSettingsObject and its Name.
 * Intermediate classes add shared fields: a benefiting TeamCluster, a Trigger string with a
 * multiplicator, or turn-up modifiers for added or removed chances, opponent goal probability and
 * own quota and amount. Leaf classes add an enum ID for the setting plus their own modifiers.
 * Roughness, commitment, attack side and goal lead settings derive directly from the base.
 */
using System;
using UnityEngine;
using Enums.MatchEngine;
using Enums.Tactics;
using Enums.Tactics.PlayStyle;

[Serializable]
public class TacticalSettingsObject
{
    public string Name;
}

[Serializable]
public class TacticalTeamClusterObject : TacticalSettingsObject
{
    public TeamCluster BenefitingCluster;
}

[Serializable]
public class TacticalTriggerObject : TacticalSettingsObject
{
    public string Trigger;
    public int TriggerMultiplicator;
}

[Serializable]
public class TacticalTurnUpObject : TacticalSettingsObject
{
    public int MaxAddedOrRemovedChances;
    public float OpponentGoalProbabilityModificator;
    public float OwnQuotaModificator;
    public float OwnAmountModificator;
}

/// <summary>
/// This TeamClusterBonusModifier and the one in TacticalHoldingPositionObject are separate fields
/// in separate branches under TacticalTeamClusterObject.
/// </summary>
[Serializable]
public class TacticalPlayingTechniquesObject : TacticalTeamClusterObject
{
    public PlayingTechniques ID;
    public float TeamClusterBonusModifier;
}

/// <summary>
/// Adds a second benefiting cluster next to the inherited BenefitingCluster.
/// </summary>
[Serializable]
public class TacticalPlayingTechniquesMultipleBoniObject : TacticalPlayingTechniquesObject
{
    public TeamCluster BenefitingClusterB;
}

[Serializable]
public class TacticalRoghnessLevelObject : TacticalSettingsObject
{
    public RoughnessLevels ID;
    public float PositiveModifier;
    public int NegativeModifier;
    public bool IsForActionRemoval;
}

[Serializable]
public class TacticalCommitmentObject : TacticalSettingsObject
{
    public Commitments ID;
    public int StrengthModifier;
    public float FreshnessMuliplicator;
    public float RunPerformanceModificator;
}

[Serializable]
public class TacticalHoldingPositionObject : TacticalTeamClusterObject
{
    public HoldingPositions ID;
    public float TeamClusterBonusModifier;
    public float RunPerformanceModifactior;
}
///Start Of Tactics Enums
[Serializable]
public class TacticalOffensiveOpponentHalfObject : TacticalTriggerObject
{
    public Enums.Tactics.PlayStyle.OffensiveOpponentHalf ID;
}
[Serializable]
public class TacticalOffensiveOwnHalfObject : TacticalTriggerObject
{
    public Enums.Tactics.PlayStyle.OffensiveOwnHalf ID;
}
[Serializable]
public class TacticalAttackSidesObject : TacticalSettingsObject
{
    public Enums.Tactics.PlayStyle.AttackSides ID;
    public int AttackSideClusterAdditionalWeighting;
}
[Serializable]
public class TacticalOffensiveTurnUpObject : TacticalTurnUpObject
{
    public Enums.Tactics.PlayStyle.OffensiveTurnUp ID;

}
[Serializable]
public class TacticalDefensiveTurnUpObject : TacticalTurnUpObject
{
    public Enums.Tactics.PlayStyle.DefensiveTurnUp ID;
}
/// <summary>
/// Also a team cluster object, so it carries BenefitingCluster besides its pressing weighting.
/// </summary>
[Serializable]
public class TacticalDefensivePressing : TacticalTeamClusterObject
{
    public Enums.Tactics.PlayStyle.DefensivePressing ID;
    public float PressingClusterAdditionalWeighting;
}
[Serializable]
public class TacticalGoalLeadInfluenceObject : TacticalSettingsObject
{
    public int GoalLead;
    public int CommitmentReduction;
}
///End Of Tactics Enums
