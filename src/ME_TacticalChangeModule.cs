/*
 * Tracks the tactical settings of the match-day data during a match and signals when any of them
 * has changed. InitializeTacticalSettings must run first: it stores the match-day data and play
 * styles and takes a snapshot of the general settings and of those of the selected play style.
 * CheckIfTacticalSettingsHaveChanged then compares the live values with that snapshot, refreshes
 * the snapshot for each difference and sets DidSubstitutionOrTacticsChangeHappen on the processor,
 * so each change is reported once.
 */
using System.Collections.Generic;
using UnityEngine;
using Enums.Tactics;

/// <summary>
/// This class is responsible for setting up and checking the tactical settings for each club and change them when the User did alter his Settings during a match 
/// </summary>
public class ME_TacticalChangeModule
{
    private MatchEngineProcessor _mep = null;

    //settings at the beginning of a match
    private MatchDayData _matchDayData = null;
    /// <summary>
    /// Play styles by ID; the settings compared are always those of the play style selected at the
    /// time of the call.
    /// </summary>
    private Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle> _playStyles = null;

    private Enums.Tactics.PlayingTechniques _currentTechnique;
    private Enums.Tactics.HoldingPositions _currentPositionHolding;

    private Enums.Tactics.PlayStyle.DefensivePressing _currentDefensivePressing;
    private Enums.Tactics.RoughnessLevels _currentRoughness;

    private Enums.Tactics.PlayStyle.OffensiveTurnUp _currentOffensiveTurnUp;
    private Enums.Tactics.PlayStyle.DefensiveTurnUp _currentDefensiveTurnUp;
    private Enums.Tactics.Commitments _currentCommitment;

    /// <summary>
    /// Three-entry default that InitializeTacticalSettings replaces with the selected play style's
    /// AttackSide.
    /// </summary>
    private bool[] _currentAttackSideSettings = new bool[3];
    private Enums.Tactics.PlayStyle.OffensiveOwnHalf _currentOffensiveOwnHalf;
    private Enums.Tactics.PlayStyle.OffensiveOpponentHalf _currentOffensiveOpponentHalf;

    public ME_TacticalChangeModule(MatchEngineProcessor mep)
    {
        _mep = mep;
    }

    /// <summary>
    /// This Methods checks if anything has changed in the above mentioned tactical settings during the match
    /// </summary>
    public void CheckIfTacticalSettingsHaveChanged()
    {
        // All settings are checked even after a first difference, so the whole snapshot is brought
        // up to date in one call.
        bool didTacticalSettingsChange = false;

        if (_currentTechnique != _matchDayData.SelectedPlayingTechnique)
        {
            didTacticalSettingsChange = true;
            _currentTechnique = _matchDayData.SelectedPlayingTechnique;
        }
        if (_currentRoughness != _matchDayData.SelectedRoughness)
        {
            didTacticalSettingsChange = true;
            _currentRoughness = _matchDayData.SelectedRoughness;
        }
        if (_currentCommitment != _matchDayData.SelectedCommitment)
        {
            didTacticalSettingsChange = true;
            _currentCommitment = _matchDayData.SelectedCommitment;
        }
        if (_currentPositionHolding != _matchDayData.SelectedHoldingPosition)
        {
            didTacticalSettingsChange = true;
            _currentPositionHolding = _matchDayData.SelectedHoldingPosition;
        }
        // Switching to another play style is noticed through the new style's values differing from
        // the stored ones.
        if (_currentAttackSideSettings != _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].AttackSide)
        {
            didTacticalSettingsChange = true;
            _currentAttackSideSettings = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].AttackSide;
        }
        if (_currentOffensiveOwnHalf != _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveOwnHalfTactic)
        {
            didTacticalSettingsChange = true;
            _currentOffensiveOwnHalf = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveOwnHalfTactic;
        }
        if (_currentOffensiveOpponentHalf != _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveOpponentHalfTactic)
        {
            didTacticalSettingsChange = true;
            _currentOffensiveOpponentHalf = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveOpponentHalfTactic;
        }
        if (_currentOffensiveTurnUp != _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveTurnUpTactic)
        {
            didTacticalSettingsChange = true;
            _currentOffensiveTurnUp = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveTurnUpTactic;
        }
        if (_currentDefensiveTurnUp != _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensiveTurnUpTactic)
        {
            didTacticalSettingsChange = true;
            _currentDefensiveTurnUp = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensiveTurnUpTactic;
        }
        if (_currentDefensivePressing != _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensivePressingTactic)
        {
            didTacticalSettingsChange = true;
            _currentDefensivePressing = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensivePressingTactic;
        }

        // Only sets the processor flag to true; clearing it is left to the processor.
        if (didTacticalSettingsChange && !_mep.DidSubstitutionOrTacticsChangeHappen)
            _mep.DidSubstitutionOrTacticsChangeHappen = true;
    }

    /// <summary>
    /// Sets up the MatchDayData regarding tactical Settings
    /// </summary>
    public void InitializeTacticalSettings()
    {
        // _matchDayData keeps the object LiveMatchDataHandler.Data returns now; later checks read
        // the general settings from this object.
        _matchDayData = _mep.LiveMatchDataHandler.Data;               
        _playStyles = _mep.LiveMatchDataHandler.Data.PlayStyles;

        _currentTechnique = _matchDayData.SelectedPlayingTechnique;
        _currentRoughness = _matchDayData.SelectedRoughness;
        _currentCommitment = _matchDayData.SelectedCommitment;
        _currentPositionHolding = _matchDayData.SelectedHoldingPosition;

        // The play-style settings are looked up through the play style selected at initialisation.
        _currentAttackSideSettings = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].AttackSide;
        _currentOffensiveOwnHalf = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveOwnHalfTactic;
        _currentOffensiveOpponentHalf = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveOpponentHalfTactic;
        _currentOffensiveTurnUp = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveTurnUpTactic;
        _currentDefensiveTurnUp = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensiveTurnUpTactic;
        _currentDefensivePressing = _playStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensivePressingTactic;
    }
}
