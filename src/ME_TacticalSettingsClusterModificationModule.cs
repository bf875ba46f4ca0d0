/*
 * Turns a club's on-field players into one tactic-adjusted team strength. Player strengths are
 * summed into a three-by-three grid of attack, midfield and defence by left, middle and right.
 * Each cell gets a weight that starts at 1, and configured playing-technique, defensive-pressing
 * and attack-side settings raise the weights of whole rows or columns. The public method runs its
 * steps in a fixed order over shared fields, so each call overwrites the previous one's state and
 * two calculations on one instance cannot overlap. The result is the weighted average of the cells
 * plus the club's strength bonus and a commitment bonus.
 */
using System.Collections.Generic;
using UnityEngine;
using Enums;
using PlayingTechniques = Enums.Tactics.PlayingTechniques;
using TeamCluster = Enums.MatchEngine.TeamCluster;
using Tactics = Enums.Tactics;

public class ME_TacticalSettingsClusterModificationModule
{
    private MatchEngineProcessor _mep;
    /// <summary>
    /// Cluster-affecting settings loaded once in the constructor; every calculation scans this same
    /// list for holding-position, playing-technique, pressing and attack-side entries.
    /// </summary>
    private List<TacticalSettingsObject> _teamClusterSettingObjects;

    /// <summary>
    /// Summed player strength per grid cell, zeroed and refilled on each calculation before
    /// InitializeStrengthValues copies the values into the weight dictionary.
    /// </summary>
    private int _atkLeftStrength;
    private int _atkMiddleStrength;
    private int _atkRightStrength;
    private int _midLeftStrength;
    private int _midMiddleStrength;
    private int _midRightStrength;
    private int _defLeftStrength;
    private int _defMiddleStrength;
    private int _defRightStrength;

    /// <summary>
    /// Divisor for the weighted average: it is set to 9 (one per grid cell) and grows by 3 on each
    /// call to ApplyNewWeightingToClusters, so a boost raises three weights and also the divisor.
    /// </summary>
    private int _elementWeightnigCount;
    private int _commitmentStrengthBonus;

    /// <summary>
    /// Each added weight is scaled by 1 plus this value, so it must be set before any weighting is
    /// applied.
    /// </summary>
    private float _positionHoldingModificator;
    /// <summary>
    /// Keys 0 to 8 are grid cells: 0-2 are attack left/middle/right, 3-5 midfield and 6-8 defence
    /// in the same order. Each value is (weight, summed strength).
    /// </summary>
    private Dictionary<int, (float, int)> _strengthValuesAndWeighting;

    public ME_TacticalSettingsClusterModificationModule(MatchEngineProcessor mep)
    {
        _mep = mep;
        _teamClusterSettingObjects = _mep.ProbabilityConfigs.TacticalSettingsConfig.GetClusterAffectingSettingsObjects();
    }

    public int GetTeamStrengthModifiedByTacticSettings(MatchClubCache matchClub)
    {
        // Order matters: base values must be summed before InitializeStrengthValues copies them,
        // and the holding modificator must be read before ApplyWeightingModifactionsToClusters,
        // which scales every added weight by it.
        ResetClusterValues();
        SetClusterStrengthBaseValues(matchClub);
        _strengthValuesAndWeighting = InitializeStrengthValues();

        _positionHoldingModificator = GetPositionHoldingModificator(GameManager.Instance.MatchMgr.MatchDayData.SelectedHoldingPosition);
        _commitmentStrengthBonus = GetCommitmentStrengthBonus(matchClub);

        // Only the current user's club uses the selected playing technique; any other club is
        // treated as Normal, which skips every playing-technique setting.
        ApplyWeightingModifactionsToClusters(matchClub,
                                             matchClub.Club == GameManager.Instance.GetClubOfCurrentUser());

        // Example: nine cells of strength 100 with no boosts give 900 / 9 = 100. StrengthBonus and
        // the commitment bonus are then added unchanged.
        return ReturnCalculatedStrength() + matchClub.StrengthBonus + _commitmentStrengthBonus;
    }

    private int ReturnCalculatedStrength()
    {
        int calculatedStrength = 0;
        foreach (int kickerPosition in _strengthValuesAndWeighting.Keys)
        {
            // Each cell contributes round(weight × strength). Example: all cells 100, and Attack
            // boosted by 0.5 with a holding modificator of 0.2, so the attack weights become 1.6:
            // 3×160 + 6×100 = 1080, and 1080 / 12 = 90.
            calculatedStrength += Mathf.RoundToInt(_strengthValuesAndWeighting[kickerPosition].Item1 *
                                                   _strengthValuesAndWeighting[kickerPosition].Item2);
        }

        // Integer division truncates. The divisor is at least 9 once InitializeStrengthValues has
        // run, so it is not zero here.
        return calculatedStrength / _elementWeightnigCount;
    }

    private void ApplyWeightingModifactionsToClusters(MatchClubCache matchClub, bool isUserTeam)
    {
        // Attack sides come from the selected play style in the live match data, not from
        // matchClub. Indexes 0, 1 and 2 are tested below as left, right and middle.
        var attackSides =
            _mep.LiveMatchDataHandler.Data.PlayStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].AttackSide;
        PlayingTechniques selectedPlayingTechnique = isUserTeam
            ? GameManager.Instance.MatchMgr.MatchDayData.SelectedPlayingTechnique
            : PlayingTechniques.Normal;
        // Pressing is read from the club's own coach, so unlike the playing technique it applies
        // to either team.
        Tactics.PlayStyle.DefensivePressing selectedDefensivePressing = matchClub.Club.Coach.PlayStyle.SelectedDefensivePressingTactic;

        // Each matching setting object adds its own weighting, so several settings can boost the
        // same cells, and each boost adds 3 to the divisor.
        foreach (TacticalSettingsObject settingObject in _teamClusterSettingObjects)
        {
            if (settingObject is TacticalPlayingTechniquesObject) //If is playingtechniques
            {
                if (selectedPlayingTechnique != PlayingTechniques.Normal) //If PT is not normal
                {
                    // Multiple-bonus objects also pass the outer playing-technique check. They
                    // boost their own cluster and also the horizontal midfield row with the same
                    // modifier.
                    if (settingObject is TacticalPlayingTechniquesMultipleBoniObject)
                    {
                        //If has multiple bonuses
                        TacticalPlayingTechniquesMultipleBoniObject multipleObject =
                            settingObject as TacticalPlayingTechniquesMultipleBoniObject;
                        if (selectedPlayingTechnique == multipleObject.ID)
                        {
                            ApplyNewWeightingToClusters(multipleObject.BenefitingCluster,
                                multipleObject.TeamClusterBonusModifier);
                            ApplyNewWeightingToClusters(TeamCluster.HorizontalMidfield,
                                multipleObject.TeamClusterBonusModifier);
                        }
                    }
                    else
                    {
                        TacticalPlayingTechniquesObject applyingObject = settingObject as TacticalPlayingTechniquesObject;
                        if (selectedPlayingTechnique == applyingObject.ID)
                        {
                            ApplyNewWeightingToClusters(applyingObject.BenefitingCluster, applyingObject.TeamClusterBonusModifier);
                        }
                    }
                }
            }
            else if (settingObject is TacticalDefensivePressing)
            {
                TacticalDefensivePressing defensivePressingObject = settingObject as TacticalDefensivePressing;
                // Pressing weighting needs the chosen pressing tactic to match this object's ID
                // and the club's Pressing skill progress to be above zero.
                if (selectedDefensivePressing == defensivePressingObject.ID && matchClub.Club.ClubSkills[Clubs.Skills.ID.Pressing].Progress > 0)
                {
                    ApplyNewWeightingToClusters(defensivePressingObject.BenefitingCluster, defensivePressingObject.PressingClusterAdditionalWeighting);
                }
            } else if (settingObject is TacticalAttackSidesObject)
            {
                // Skipped when all three side flags are equal (all on or all off), so attack-side
                // weighting applies only when some sides are favoured over others.
                if (attackSides[0] != attackSides[1] || attackSides[1] != attackSides[2])
                {

                    // The attack-side weighting is applied only while wing play progress is above
                    // zero.
                    if (matchClub.Club.ClubSkills[Clubs.Skills.ID.WingPlay].Progress > 0)
                    {
                        // An attack-side object boosts a column only when its ID matches and that
                        // side's flag is set. For example, flags (true, false, false) let only the
                        // left object boost cells 0, 3 and 6.
                        TacticalAttackSidesObject to = settingObject as TacticalAttackSidesObject;
                        if (to.ID == Tactics.PlayStyle.AttackSides.left && attackSides[0])
                        {
                            ApplyNewWeightingToClusters(TeamCluster.Left,
                                to.AttackSideClusterAdditionalWeighting);
                        }

                        if (to.ID == Tactics.PlayStyle.AttackSides.right && attackSides[1])
                        {
                            ApplyNewWeightingToClusters(TeamCluster.Right,
                                to.AttackSideClusterAdditionalWeighting);
                        }

                        if (to.ID == Tactics.PlayStyle.AttackSides.middle && attackSides[2])
                        {
                            ApplyNewWeightingToClusters(TeamCluster.Middle,
                                to.AttackSideClusterAdditionalWeighting);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds modifier × (1 + holding modificator) to the weight of the three cells in the given row
    /// or column and leaves the strengths untouched. Example: modifier 0.5 with holding 0.2 raises
    /// a weight of 1 to 1.6.
    /// </summary>
    private void ApplyNewWeightingToClusters(TeamCluster benefittingCluster, float additionalWeightnig)
    {
        switch (benefittingCluster)
        {
            case TeamCluster.Attack:
                _strengthValuesAndWeighting[0] = CalculateNewWeightingValue(0, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[1] = CalculateNewWeightingValue(1, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[2] = CalculateNewWeightingValue(2, additionalWeightnig, 1 + _positionHoldingModificator);
                break;
            
            case TeamCluster.HorizontalMidfield:
                _strengthValuesAndWeighting[3] = CalculateNewWeightingValue(3, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[4] = CalculateNewWeightingValue(4, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[5] = CalculateNewWeightingValue(5, additionalWeightnig, 1 + _positionHoldingModificator);
                break;
            
            case TeamCluster.Defence:
                _strengthValuesAndWeighting[6] = CalculateNewWeightingValue(6, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[7] = CalculateNewWeightingValue(7, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[8] = CalculateNewWeightingValue(8, additionalWeightnig, 1 + _positionHoldingModificator);
                break;
            
            case TeamCluster.Left:
                _strengthValuesAndWeighting[0] = CalculateNewWeightingValue(0, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[3] = CalculateNewWeightingValue(3, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[6] = CalculateNewWeightingValue(6, additionalWeightnig, 1 + _positionHoldingModificator);
                break;
            
            case TeamCluster.Middle:
                _strengthValuesAndWeighting[1] = CalculateNewWeightingValue(1, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[4] = CalculateNewWeightingValue(4, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[7] = CalculateNewWeightingValue(7, additionalWeightnig, 1 + _positionHoldingModificator);
                break;
            
            case TeamCluster.Right:
                _strengthValuesAndWeighting[2] = CalculateNewWeightingValue(2, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[5] = CalculateNewWeightingValue(5, additionalWeightnig, 1 + _positionHoldingModificator);
                _strengthValuesAndWeighting[8] = CalculateNewWeightingValue(8, additionalWeightnig, 1 + _positionHoldingModificator);
                break;
            default:
                Debug.Log("UnavailablePressingCluster detected: " + benefittingCluster.ToString());
                break;
        }

        // Adding 3 keeps the average's divisor in step with the three cells a cluster covers.
        _elementWeightnigCount += 3;
    }

    /// <summary>
    /// Builds a new tuple with the raised weight and the same strength. The caller must store it
    /// back, because a tuple read from the dictionary is a copy.
    /// </summary>
    private (float, int) CalculateNewWeightingValue(int valueIndex, float clusterModifier, float positionHoldingMultiplicator)
    {
        return (_strengthValuesAndWeighting[valueIndex].Item1 + (clusterModifier * positionHoldingMultiplicator),
            _strengthValuesAndWeighting[valueIndex].Item2);
    }

    /// <summary>
    /// Every cell starts at weight 1, so an unboosted grid gives a plain average. The count set
    /// here replaces the 0 left by ResetClusterValues.
    /// </summary>
    private Dictionary<int, (float, int)> InitializeStrengthValues()
    {
        Dictionary<int, (float, int)> initialsedDictionary = new Dictionary<int, (float, int)>();

        initialsedDictionary.Add(0, (1, _atkLeftStrength));
        initialsedDictionary.Add(1, (1, _atkMiddleStrength));
        initialsedDictionary.Add(2, (1, _atkRightStrength));
        initialsedDictionary.Add(3, (1, _midLeftStrength));
        initialsedDictionary.Add(4, (1, _midMiddleStrength));
        initialsedDictionary.Add(5, (1, _midRightStrength));
        initialsedDictionary.Add(6, (1, _defLeftStrength));
        initialsedDictionary.Add(7, (1, _defMiddleStrength));
        initialsedDictionary.Add(8, (1, _defRightStrength));

        _elementWeightnigCount = initialsedDictionary.Count;

        return initialsedDictionary;
    }

    private void ResetClusterValues()
    {
        // Needed because SetClusterStrengthBaseValues only adds to these fields and never assigns
        // them.
        _atkLeftStrength = 0;
        _atkMiddleStrength = 0;
        _atkRightStrength = 0;
        _midLeftStrength = 0;
        _midMiddleStrength = 0;
        _midRightStrength = 0;
        _defLeftStrength = 0;
        _defMiddleStrength = 0;
        _defRightStrength = 0;

        _elementWeightnigCount = 0;
    }

    private void SetClusterStrengthBaseValues(MatchClubCache matchClub)
    {
        // Each player's ActualStrength is added to one cell by current position, so two CBs of 70
        // and 80 give 150 in the middle defence cell. A position matched by no branch adds to no
        // cell.
        foreach (MatchKickerCache kicker in matchClub.KickersOnField.Values)
        {
            if (kicker.CurrentPosition == Kicker.NewPositions.CB)
            {
                _defMiddleStrength += kicker.ActualStrength;
            }
            else if (kicker.CurrentPosition == Kicker.NewPositions.LB ||
                     kicker.CurrentPosition == Kicker.NewPositions.LWB)
            {
                _defLeftStrength += kicker.ActualStrength;
            }
            else if (kicker.CurrentPosition == Kicker.NewPositions.RB ||
                     kicker.CurrentPosition == Kicker.NewPositions.RWB)
            {
                _defRightStrength += kicker.ActualStrength;
            }
            else if (kicker.CurrentPosition == Kicker.NewPositions.CM ||
                     kicker.CurrentPosition == Kicker.NewPositions.CDM ||
                     kicker.CurrentPosition == Kicker.NewPositions.CAM)
            {
                _midMiddleStrength += kicker.ActualStrength;
            }
            else if (kicker.CurrentPosition == Kicker.NewPositions.LM)
            {
                _midLeftStrength += kicker.ActualStrength;
            }
            else if (kicker.CurrentPosition == Kicker.NewPositions.RM)
            {
                _midRightStrength += kicker.ActualStrength;
            }
            else if (kicker.CurrentPosition == Kicker.NewPositions.CF)
            {
                _atkMiddleStrength += kicker.ActualStrength;
            }
            else if (kicker.CurrentPosition == Kicker.NewPositions.LW ||
                     kicker.CurrentPosition == Kicker.NewPositions.LAM)
            {
                _atkLeftStrength += kicker.ActualStrength;
            }
            else if (kicker.CurrentPosition == Kicker.NewPositions.RW ||
                     kicker.CurrentPosition == Kicker.NewPositions.RAM)
            {
                _atkRightStrength += kicker.ActualStrength;
            }
        }

        Debug.Log("TestStrengthWithModificators: BaseValues of Clusters" + System.Environment.NewLine +
                  "LeftAttack: " + _atkLeftStrength + " MiddleAttack: " + _atkMiddleStrength +
                  " RightAttack: " + _atkRightStrength + System.Environment.NewLine +
                  "LeftMid: " + _midLeftStrength + " MiddleMid: " + _midMiddleStrength + " RightMid: " +
                  _midRightStrength + System.Environment.NewLine +
                  "LeftDef: " + _defLeftStrength + " MiddleDef: " + _defMiddleStrength + " RightDef: " +
                  _defRightStrength);
    }

    /// <summary>
    /// Returns the team cluster bonus modifier configured for the given holding position,
    /// 0 if none is configured
    /// </summary>
    /// <returns></returns>
    private float GetPositionHoldingModificator(Tactics.HoldingPositions holdingPositions)
    {
        // Returns the modifier of the first holding-position object whose ID matches. With no
        // match it returns 0, which makes the scale factor in ApplyNewWeightingToClusters exactly
        // 1.
        foreach (TacticalSettingsObject settingObject in _teamClusterSettingObjects)
        {
            if (settingObject is TacticalHoldingPositionObject &&
                (settingObject as TacticalHoldingPositionObject).ID == holdingPositions)
            {
                return (settingObject as TacticalHoldingPositionObject).TeamClusterBonusModifier;
            }
        }

        Debug.Log("This shouldnt be happening. No HoldingPositions-Modifier found for: " + holdingPositions.ToString());
        return 0;
    }

    /// <summary>
    /// Returns the actualStrengthBonus value depending on the commitment setting
    /// </summary>
    /// <param name="matchClub"></param>
    /// <returns></returns>
    private int GetCommitmentStrengthBonus(MatchClubCache matchClub)
    {
        //Random commitment for enemy team
        Tactics.Commitments selectedCommitment = matchClub.Club == GameManager.Instance.GetClubOfCurrentUser()
            ? _mep.LiveMatchDataHandler.Data.SelectedCommitment
            : GetRandomCommitment();

        // Each commitment level maps to a configured StrengthModifier that is added directly to
        // the final strength. An unmatched value is logged and adds 0.
        switch (selectedCommitment)
        {
            case Tactics.Commitments.None:
                return _mep.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.None
                    .StrengthModifier;
            case Tactics.Commitments.Less:
                return _mep.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.Less
                    .StrengthModifier;
            case Tactics.Commitments.Normal:
                return _mep.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder
                    .NormalCommitment.StrengthModifier;
            case Tactics.Commitments.AboveAverage:
                return _mep.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.AboveAverage
                    .StrengthModifier;
            case Tactics.Commitments.AllOut:
                return _mep.ProbabilityConfigs.TacticalSettingsConfig.TacticalSettingsProbabilityHolder.AllOut
                    .StrengthModifier;
            default:
                Debug.Log("Commitment not found: " + selectedCommitment.ToString());
                return 0;
        }
    }

    private Tactics.Commitments GetRandomCommitment()
    {
        // Integer Random.Range excludes its upper bound, so this casts a value from 0 to 4 to the
        // enum. A club other than the user's gets a new random commitment on each calculation.
        return (Tactics.Commitments) Random.Range(0, 5);
    }
}
