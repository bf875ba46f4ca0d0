/*
 * Loads a holder of tactical setting objects from a JSON file and hands them out either as two
 * fixed groups or one at a time by enum value. The group getters fill one reused buffer and return
 * a copy of it. The single-object getters map each enum member to its holder field; for a value
 * they do not handle, they log an error and fall back to the normal setting, to a random one of
 * two, or to null, depending on the category. The holder must be loaded or assigned before any
 * getter runs, since each one reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Enums.Tactics;
using Enums.Tactics.PlayStyle;

[Serializable]
public class TacticalSettingsConfig
{
    #region Variables

    /// <summary>
    /// Set through serialization or replaced as a whole by LoadJsonData.
    /// </summary>
    [SerializeField] private TacticalSettingsProbabilityHolder _tacticalSettingsProbabilityHolder;

    private string _jsonFileName = "TacticalSettingValues.Json";

    /// <summary>
    /// Reused buffer for the group getters; each getter clears it first, so its contents are only
    /// valid until the next group call.
    /// </summary>
    private List<TacticalSettingsObject> _tempList = new List<TacticalSettingsObject>();
    #endregion

    #region Properties

    public TacticalSettingsProbabilityHolder TacticalSettingsProbabilityHolder => _tacticalSettingsProbabilityHolder;
    #endregion

    #region Methods

    public void LoadJsonData()
        => _tacticalSettingsProbabilityHolder = ProbabilityConfigSerializationHelper.DeserializeData<TacticalSettingsProbabilityHolder>(_jsonFileName);

    /// <summary>
    /// Sixteen objects in four fixed runs: five from Defensive to Aggressive, five position-holding
    /// levels, three sides and three pressing zones. Callers that index into the result depend on
    /// this order.
    /// </summary>
    public List<TacticalSettingsObject> GetClusterAffectingSettingsObjects()
    {
        _tempList.Clear();

        _tempList.Add(_tacticalSettingsProbabilityHolder.Defensive);
        _tempList.Add(_tacticalSettingsProbabilityHolder.Careful);
        _tempList.Add(_tacticalSettingsProbabilityHolder.NormalTechnique);
        _tempList.Add(_tacticalSettingsProbabilityHolder.Offensive);
        _tempList.Add(_tacticalSettingsProbabilityHolder.Aggressive);

        _tempList.Add(_tacticalSettingsProbabilityHolder.VeryLikely);
        _tempList.Add(_tacticalSettingsProbabilityHolder.Likely);
        _tempList.Add(_tacticalSettingsProbabilityHolder.NormalPositionHolding);
        _tempList.Add(_tacticalSettingsProbabilityHolder.UnLikely);
        _tempList.Add(_tacticalSettingsProbabilityHolder.VeryUnlikely);

        _tempList.Add(_tacticalSettingsProbabilityHolder.LeftSide);
        _tempList.Add(_tacticalSettingsProbabilityHolder.Middle);
        _tempList.Add(_tacticalSettingsProbabilityHolder.RightSide);

        _tempList.Add(_tacticalSettingsProbabilityHolder.AttackPressing);
        _tempList.Add(_tacticalSettingsProbabilityHolder.MiddlefieldPressing);
        _tempList.Add(_tacticalSettingsProbabilityHolder.DefensivePressing);

        // Returning a copy keeps the caller's list unchanged when the next group call clears and
        // refills the buffer.
        return new List<TacticalSettingsObject>(_tempList);

    }

    /// <summary>
    /// Nine objects in fixed order: five roughness levels, then the two offensive and the two
    /// defensive turn-up choices, using the same buffer and copy step as the cluster group.
    /// </summary>
    public List<TacticalSettingsObject> GetActionAffectingSetingsObjects()
    {
        _tempList.Clear();

        _tempList.Add(_tacticalSettingsProbabilityHolder.VeryConsiderate);
        _tempList.Add(_tacticalSettingsProbabilityHolder.Considerate);
        _tempList.Add(_tacticalSettingsProbabilityHolder.NormalRoughness);
        _tempList.Add(_tacticalSettingsProbabilityHolder.Rough);
        _tempList.Add(_tacticalSettingsProbabilityHolder.Brutal);

        _tempList.Add(_tacticalSettingsProbabilityHolder.DirectAttack);
        _tempList.Add(_tacticalSettingsProbabilityHolder.BallCirculation);

        _tempList.Add(_tacticalSettingsProbabilityHolder.CounterPressing);
        _tempList.Add(_tacticalSettingsProbabilityHolder.PullBack);

        return new List<TacticalSettingsObject>(_tempList);
    }

    /// <summary>
    /// An unhandled value logs an error and falls back to NormalCommitment instead of failing, so
    /// callers get the normal commitment rather than null or an exception.
    /// </summary>
    public TacticalCommitmentObject GetCommitmentObject(Commitments iD)
    {
        switch (iD)
        {
            case Commitments.None:
                return _tacticalSettingsProbabilityHolder.None;

            case Commitments.Less:
                return _tacticalSettingsProbabilityHolder.Less;

            case Commitments.Normal:
                return _tacticalSettingsProbabilityHolder.NormalCommitment;

            case Commitments.AboveAverage:
                return _tacticalSettingsProbabilityHolder.AboveAverage;

            case Commitments.AllOut:
                return _tacticalSettingsProbabilityHolder.AllOut;

            default:
                Debug.LogError("No Commitment Obj with the ID: " + iD.ToString() + " could be found, NormalCommitment returned");
                return _tacticalSettingsProbabilityHolder.NormalCommitment;
        }
    }

    /// <summary>
    /// HoldingPositions.Normal maps to NormalPositionHolding, and any unhandled value lands there
    /// too after an error log.
    /// </summary>
    public TacticalHoldingPositionObject GetPositionHoldingObject(HoldingPositions iD)
    {
        switch (iD)
        {
            case HoldingPositions.VeryLikely:
                return _tacticalSettingsProbabilityHolder.VeryLikely;

            case HoldingPositions.Likely:
                return _tacticalSettingsProbabilityHolder.Likely;

            case HoldingPositions.Normal:
                return _tacticalSettingsProbabilityHolder.NormalPositionHolding;

            case HoldingPositions.UnLikely:
                return _tacticalSettingsProbabilityHolder.UnLikely;

            case HoldingPositions.VeryUnlikely:
                return _tacticalSettingsProbabilityHolder.VeryUnlikely;

            default:
                Debug.LogError("No Positionholding Obj with the ID: " + iD.ToString() + " could be found, NormalHolding returned");
                return _tacticalSettingsProbabilityHolder.NormalPositionHolding;
        }
    }

    /// <summary>
    /// RoughnessLevels.Normal maps to NormalRoughness, which is also the fallback for unhandled
    /// values.
    /// </summary>
    public TacticalRoghnessLevelObject GetRoughnessObject(RoughnessLevels iD)
    {
        switch (iD)
        {
            case RoughnessLevels.VeryConsiderate:
                return _tacticalSettingsProbabilityHolder.VeryConsiderate;

            case RoughnessLevels.Considerate:
                return _tacticalSettingsProbabilityHolder.Considerate;

            case RoughnessLevels.Normal:
                return _tacticalSettingsProbabilityHolder.NormalRoughness;

            case RoughnessLevels.Rough:
                return _tacticalSettingsProbabilityHolder.Rough;

            case RoughnessLevels.Brutal:
                return _tacticalSettingsProbabilityHolder.Brutal;

            default:
                Debug.LogError("No Roughness Obj with the ID: " + iD.ToString() + " could be found, NormalRoughness returned");
                return _tacticalSettingsProbabilityHolder.NormalRoughness;
        }
    }

    public TacticalOffensiveTurnUpObject GetOffensiveTurnUpObject(OffensiveTurnUp iD)
    {
        switch (iD)
        {
            case OffensiveTurnUp.DirectAttack:
                return _tacticalSettingsProbabilityHolder.DirectAttack;

            case OffensiveTurnUp.BallCirculation:
                return _tacticalSettingsProbabilityHolder.BallCirculation;

            default:
                Debug.LogError("No OffensiveTurnUp Obj with the ID: " + iD.ToString() + " could be found, Random OffensiveTurnUp returned");
                // Random.Range with int bounds excludes the upper bound, so it yields 0 or 1; 0
                // gives DirectAttack and 1 gives BallCirculation, an even split between the two.
                if (UnityEngine.Random.Range(0, 2) <= 0)
                    return _tacticalSettingsProbabilityHolder.DirectAttack;
                else
                    return _tacticalSettingsProbabilityHolder.BallCirculation;
        }
    }

    public TacticalDefensiveTurnUpObject GetDefensiveTurnUpObject(DefensiveTurnUp iD)
    {
        switch (iD)
        {
            case DefensiveTurnUp.CounterPressing:
                return _tacticalSettingsProbabilityHolder.CounterPressing;

            case DefensiveTurnUp.PullBack:
                return _tacticalSettingsProbabilityHolder.PullBack;

            default:
                Debug.LogError("No DefensiveTurnUp Obj with the ID: " + iD.ToString() + " could be found, Random DefensiveTurnUp returned");
                // Same even split as the offensive fallback, with 0 giving PullBack and 1 giving
                // CounterPressing.
                if (UnityEngine.Random.Range(0, 2) <= 0)
                    return _tacticalSettingsProbabilityHolder.PullBack;
                else
                    return _tacticalSettingsProbabilityHolder.CounterPressing;
        }
    }

    /// <summary>
    /// Unlike the commitment, position-holding, roughness and turn-up getters, this one returns
    /// null for unhandled values after logging, so callers must check the result.
    /// </summary>
    public TacticalOffensiveOwnHalfObject GetOffensiveOwnHalfObject(OffensiveOwnHalf iD)
    {
        switch (iD)
        {
            case OffensiveOwnHalf.SlowBuildUp:
                return _tacticalSettingsProbabilityHolder.SlowBuildUp;

            case OffensiveOwnHalf.KeepThePaceDown:
                return _tacticalSettingsProbabilityHolder.KeepThePaceDown;

            case OffensiveOwnHalf.VerticalPlaying:
                return _tacticalSettingsProbabilityHolder.VerticalPlaying;

            case OffensiveOwnHalf.SecureOwnHalf:
                return _tacticalSettingsProbabilityHolder.SecureOwnHalf;

            default:
                Debug.LogError("No OffensiveOwnHalf Obj with the ID: " + iD.ToString() + " could be found, null returned");
                return null;
        }
    }

    /// <summary>
    /// Also returns null for unhandled values after an error log, so the result needs the same null
    /// check as the own-half getter.
    /// </summary>
    public TacticalOffensiveOpponentHalfObject GetOffensiveOpponentHalfObject(OffensiveOpponentHalf iD)
    {
        switch (iD)
        {
            case OffensiveOpponentHalf.Dribblings:
                return _tacticalSettingsProbabilityHolder.Dribblings;

            case OffensiveOpponentHalf.ShortPasses:
                return _tacticalSettingsProbabilityHolder.ShortPasses;

            case OffensiveOpponentHalf.Flanks:
                return _tacticalSettingsProbabilityHolder.Flanks;

            case OffensiveOpponentHalf.AlwaysShoot:
                return _tacticalSettingsProbabilityHolder.AlwaysShoot;

            default:
                Debug.LogError("No OffensiveOpponentHalf Obj with the ID: " + iD.ToString() + " could be found, null returned");
                return null;
        }
    }
    #endregion
}
