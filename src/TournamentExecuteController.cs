/*
 * Drives a tournament through the group phase, the semi-finals and the final. Init sets up the
 * finance, group and match components and subscribes to their events. Each Continue press starts
 * one step and blocks further presses until a ProcessFinished event reopens them, while
 * ClubStatsChanged events feed group points. Once all three phases report finished, a last press
 * hands the winner list to finances, marks the tournament finished and writes kicker values for
 * every club.
 */
using System.Collections.Generic;
using UnityEngine;


public class TournamentExecuteController : MonoBehaviour
{
    public enum EGroupTyp
    {
        GroupA,
        GroupB
    }

    [SerializeField]
    private float _modifierForFitnessCalculation = 0.5f;

    [SerializeField]
    private Color _defaultColor = Color.white;

    [SerializeField]
    private Color _selectedColor = Color.white;

    /// <summary>
    /// This gate stops overlapping steps. It is cleared when a step starts and set again by
    /// StateFinished or by the closing step.
    /// </summary>
    private bool _isButtonActive = true;

    private TournamentExecute_KickerHealth _kickerHealth;

    public bool IsButtonActive { get { return _isButtonActive; } }

    [SerializeField]
    private TournamentExecuteGroups _groupsSettings;

    [SerializeField]
    private TournamentExecuteMatch _matchesSettings;

    [SerializeField]
    private TournamentExecuteSemiFinal _finaleSettings;

    [SerializeField]
    private TournamentExecuteFinances _finances;

    private List<Club> _groupA;
    private List<Club> _groupB;
    private bool _isFinished;
    private TournamentData _data;

    public bool IsFinished { get { return _isFinished; } }
    public void Init(TournamentData data, Club playerClub, CalDate calDate)
    {
        _kickerHealth = new TournamentExecute_KickerHealth(_modifierForFitnessCalculation);
        _data = data;
        _finances.Init(data, calDate);
        _groupsSettings.Init(data, playerClub);
        // These are snapshots in creation order, and later score sorting does not change them. The
        // semi-final pairing instead re-reads the groups in their current, sorted order.
        _groupA = _groupsSettings.GetGroupA();
        _groupB = _groupsSettings.GetGroupB();
        
        _matchesSettings.SetColor(_defaultColor, _selectedColor);
        _finaleSettings.SetColor(_defaultColor, _selectedColor);

        _matchesSettings.ClubStatsChanged += ClubStatsChanged;
        _matchesSettings.ProcessFinished += StateFinished;
        _finaleSettings.ProcessFinished += StateFinished;
    }

    /// <summary>
    /// Runs every remaining phase in one press by passing 0 where Continue passes 1f. Each phase is
    /// tried twice, guarded by its finished flag. It then calls ContinueButtonPressed, which does
    /// the closing step only if the gate is open and all phases report finished.
    /// </summary>
    public void FastButtonPressed()
    {
        if (!_matchesSettings.FinishedGroupPhase)
        {
            _matchesSettings.StartNextProcess(_groupA, _groupB, _kickerHealth, 0);
        }
        if (!_matchesSettings.FinishedGroupPhase)
        {
            _matchesSettings.StartNextProcess(_groupA, _groupB, _kickerHealth, 0);
        }
        _matchesSettings.ResetImageDefault();
        // The semi-finals cross the groups: first of A meets second of B, and second of A meets
        // first of B.
        KeyValuePair<Club, Club> firstMatch = new KeyValuePair<Club, Club>(_groupsSettings.GetGroupA()[0], _groupsSettings.GetGroupB()[1]);
        KeyValuePair<Club, Club> secondMatch = new KeyValuePair<Club, Club>(_groupsSettings.GetGroupA()[1], _groupsSettings.GetGroupB()[0]);
        if (!_finaleSettings.FinishedSemiFinalPhase)
        {
            _finaleSettings.SemiFinal(firstMatch, secondMatch, _kickerHealth, 0);
        }

        if (!_finaleSettings.FinishedSemiFinalPhase)
        {
            _finaleSettings.SemiFinal(firstMatch, secondMatch, _kickerHealth, 0);
        }
        if (!_finaleSettings.FinishedFinalPhase) _finaleSettings.Final(0);
        if (!_finaleSettings.FinishedFinalPhase) _finaleSettings.Final(0);
        ContinueButtonPressed();
    }

    public void ContinueButtonPressed()
    {
        if (!_isButtonActive)
            return;
        _isButtonActive = false;

        // Phases are checked in order and only the first unfinished one is started, so one press
        // advances at most one step.
        if (!_matchesSettings.FinishedGroupPhase)
        {
            _matchesSettings.StartNextProcess(_groupA, _groupB, _kickerHealth, 1f);
            return;
        }

        if (!_finaleSettings.FinishedSemiFinalPhase)
        {
            _matchesSettings.ResetImageDefault();
            KeyValuePair<Club, Club> firstMatch = new KeyValuePair<Club, Club>(_groupsSettings.GetGroupA()[0], _groupsSettings.GetGroupB()[1]);
            KeyValuePair<Club, Club> secondMatch = new KeyValuePair<Club, Club>(_groupsSettings.GetGroupA()[1], _groupsSettings.GetGroupB()[0]);
            _finaleSettings.SemiFinal(firstMatch, secondMatch, _kickerHealth, 1f);
            return;
        }
        if (!_finaleSettings.FinishedFinalPhase)
        {
            
            _finaleSettings.Final(1f);
            return;
        }

        // Reached only when all phases are finished; the gate is reopened here because no event
        // follows this step.
        _finances.SetClubs(_finaleSettings.WinnerList);
        _isFinished = true;
        _isButtonActive = true;
        SetKickerValues();
    }

    private void SetKickerValues()
    {
        foreach(var v in _data.Clubs)
        {
            _kickerHealth.SetFinalKickerValues(v);
        }
    }

    private void StateFinished(object source, System.EventArgs args)
    {
        _isButtonActive = true;
    }

    private void ClubStatsChanged(object source, TournamentExecuteMatch.TournamentExecuteEventArgs args)
    {
        _groupsSettings.RefreshStats(args);
    }

}
