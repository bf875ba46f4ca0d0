/*
 * Serializable skill records for field players and goalkeepers, arranged as two separate
 * inheritance chains in which each subclass adds limit, extra chance or tactic-condition fields.
 * KickerSkillFieldPlayerProbabilityHolder holds one named instance per field player skill. The
 * field player chain carries ChancePercentageA, while the goalkeeper chain carries
 * ChancePercentage and shares no base class with it. The conditions are enum values from
 * OffensiveOpponentHalf, OffensiveOwnHalf, DefensiveTurnUp and OffensiveTurnUp.
 */
using UnityEngine;
using Enums.Tactics;
using Enums.Tactics.PlayStyle;
using static Enums.Training.TrainingEnums;

[System.Serializable]
public class KickerSkillFieldPlayer
{
    public string Name;
    public string LocaKey;
    public string Description;
    public string FormularDescription;
    public int SkillID;
    public float ChancePercentageA;
}

/// <summary>
/// From here the chain splits into a percentage branch and an amount branch, and each branch
/// declares its own limit fields.
/// </summary>
[System.Serializable]
public class KickerSkillFieldPlayerWithLimits : KickerSkillFieldPlayer
{
    public string LimitDescription;
}

/// <summary>
/// This int LimitPercentage is separate from the identically named fields declared further down in
/// the other branch.
/// </summary>
[System.Serializable]
public class KickerSkillFieldPlayerWithLimitsPercentage : KickerSkillFieldPlayerWithLimits
{
    public int LimitPercentage;
}

[System.Serializable]
public class KickerSkillFieldPlayerWithLimitsAmount : KickerSkillFieldPlayerWithLimits
{
    public int LimitAmount;
}

/// <summary>
/// Adds two more chance values and ConditionalTacticsSelf, an OffensiveOpponentHalf value that the
/// skill is conditioned on.
/// </summary>
[System.Serializable]
public class KickerSkillFieldPlayerOffensiveOpponentHalf : KickerSkillFieldPlayerWithLimitsAmount
{
    public float ChancePercentageB;
    public float ChancePercentageC;
    public OffensiveOpponentHalf ConditionalTacticsSelf;
}

[System.Serializable]
public class KickerSkillFieldPlayerWithLimitsAmountPercentage : KickerSkillFieldPlayerWithLimitsAmount
{
    public int LimitPercentage;
}

/// <summary>
/// Same limits as its base, plus a DefensiveTurnUp condition; the OffensiveTurnUp variant below
/// mirrors it.
/// </summary>
[System.Serializable]
public class KickerSkillFieldPlayerDefensiveTurnUpAmountPercentage : KickerSkillFieldPlayerWithLimitsAmountPercentage
{
    public DefensiveTurnUp ConditionalTacticsSelf;
}

[System.Serializable]
public class KickerSkillFieldPlayerOffensiveTurnUpAmountPercentage : KickerSkillFieldPlayerWithLimitsAmountPercentage
{
    public OffensiveTurnUp ConditionalTacticsSelf;
}

/// <summary>
/// Derives from the OffensiveOpponentHalf branch, not from
/// KickerSkillFieldPlayerWithLimitsAmountPercentage, so it declares LimitPercentage itself, and
/// code typed against that class does not reach this one.
/// </summary>
[System.Serializable]
public class KickerSkillFieldPlayerOffensiveOpponentHalfAmountPercentage : KickerSkillFieldPlayerOffensiveOpponentHalf
{
    public int LimitPercentage;
}








/// <summary>
/// Goalkeeper chain: its own base with a single ChancePercentage; formula text exists only in
/// KickerSkillGoalkeeperWithFormular.
/// </summary>
[System.Serializable]
public class KickerSkillGoalkeeper
{
    public string Name;
    public string LocaKey;
    public string Description;
    public int SkillID;
    public float ChancePercentage;
}

/// <summary>
/// Adds formula text and an OffensiveOpponentHalf condition that applies to the opposing team
/// rather than the goalkeeper's own.
/// </summary>
[System.Serializable]
public class KickerSkillGoalkeeperWithFormular : KickerSkillGoalkeeper
{
    public string FormularDescription;
    public OffensiveOpponentHalf ConditionalTacticsEnemy;
}

[System.Serializable]
public class KickerSkillGoalkeeperWithLimit : KickerSkillGoalkeeper
{
    public string LimitDescription;
    public int Limit;

}

/// <summary>
/// Adds an OffensiveOwnHalf condition for the goalkeeper's own team on top of Limit.
/// </summary>
[System.Serializable]
public class KickerSkillGoalkeeperWithLimitAndCondition : KickerSkillGoalkeeperWithLimit
{
    public OffensiveOwnHalf ConditionalTacticsSelf;
}

/// <summary>
/// Fields are grouped under headers by their declared subclass. Unity serializes plain Serializable
/// fields by their declared type, so a field declared with a base class would lose the subclass
/// values in the Inspector. It holds no goalkeeper skills.
/// </summary>
[System.Serializable]
public class KickerSkillFieldPlayerProbabilityHolder
{
    private const int _spacing = -10;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KickerSkillFieldPlayer")]
    public KickerSkillFieldPlayer RunEndurance;
    public KickerSkillFieldPlayer TricksterPass;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KickerSkillFieldPlayerWithLimitsPercentage")]
    public KickerSkillFieldPlayerWithLimitsPercentage DuelTackle;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KickerSkillFieldPlayerOffensiveOpponentHalf")]
    public KickerSkillFieldPlayerOffensiveOpponentHalf StrongShot;
    public KickerSkillFieldPlayerOffensiveOpponentHalf Swiftness;
    public KickerSkillFieldPlayerOffensiveOpponentHalf Header;
    public KickerSkillFieldPlayerOffensiveOpponentHalf GoalSenses;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KickerSkillFieldPlayerOffensiveOpponentHalfAmountPercentage")]
    public KickerSkillFieldPlayerOffensiveOpponentHalfAmountPercentage Dribbling;
    public KickerSkillFieldPlayerOffensiveOpponentHalfAmountPercentage Overseer;
    public KickerSkillFieldPlayerOffensiveOpponentHalfAmountPercentage Flanking;
    public KickerSkillFieldPlayerOffensiveOpponentHalfAmountPercentage DistanceShots;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KickerSkillFieldPlayerWithLimitsAmountPercentage")]
    public KickerSkillFieldPlayerWithLimitsAmountPercentage PenaltyTaker;
    public KickerSkillFieldPlayerWithLimitsAmountPercentage DuelGoalChanceRemoval;
    public KickerSkillFieldPlayerWithLimitsAmountPercentage TricksterGoalChance;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KickerSkillFieldPlayerDefensiveTurnUpAmountPercentage")]
    public KickerSkillFieldPlayerDefensiveTurnUpAmountPercentage CounterPressing;
    public KickerSkillFieldPlayerDefensiveTurnUpAmountPercentage Pressing;

    [Space(_spacing * 2)]
    [Header("________________________________________________________________________________")]
    [Space(_spacing)]
    [Header("Type : KickerSkillFieldPlayerOffensiveTurnUpAmountPercentage")]
    public KickerSkillFieldPlayerOffensiveTurnUpAmountPercentage BallDefender;
    public KickerSkillFieldPlayerOffensiveTurnUpAmountPercentage TurnUp;
}
