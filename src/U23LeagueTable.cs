/*
 * Shows a U23 league table for a chosen matchday and lets the user step through the played
 * matchdays with two buttons and a slider. Standings are rebuilt from scratch on every change:
 * each participant starts with new ContenderStats, and the results of matchdays 1 up to the
 * selected one are added, skipping relegation matchdays. The table one matchday earlier is built
 * the same way and passed alongside. _curMatchday holds the number of played matchdays and bounds
 * all navigation, while _selectedMatchDay is the matchday on display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using TMPro;

public class U23LeagueTable : CWATableStatistics
{
    [SerializeField] private Button _nextButton;
    [SerializeField] private Button _prevButton;
    [SerializeField] private int _curMatchday;

    [SerializeField] private Slider _matchDaySlider;
    [SerializeField] private TextMeshProUGUI _matchDaySliderText;

    private void Awake()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        // _curLeague is read right after base.Init(), so the base must already have chosen the
        // league; the count of recorded matchdays becomes the highest selectable matchday.
        var dict = _curLeague.LatestStatistics.MatchDays;
        _curMatchday = dict.Count;

        _nextButton.onClick.AddListener(() => 
        {
            NextButtonPressed();
        });

        _prevButton.onClick.AddListener(() =>
        {
            PrevButtonPressed();
        });

        SetUpSlider();

        _selectedMatchDay = _curMatchday;
        CreateSlotsOnMatchDay();
    }

    /// <summary>
    /// Only clears the options; any listeners already on the dropdown stay attached.
    /// </summary>
    protected override void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
    }

    protected override void UpdateLeagueDD(int value)
    {
        _curLeague = _curCountry.leagues[value];
        // _selectedMatchDay is not reset here; when a slider is present it follows the value
        // SetUpSlider assigns, through the slider's onValueChanged listener.
        _curMatchday = _curLeague.LatestStatistics.MatchDays.Count;
        SetUpSlider();
        CreateSlotsOnMatchDay();
    }

    private void CreateSlotsOnMatchDay()
    {
        RemoveSlots();
        ResizeTable();
        // The second set is the table one matchday earlier: selecting 5 passes totals over
        // matchdays 1–5 and 1–4, and matchday 1 compares against records with no results added.
        CreateSlots(GetClubMatchDayCompetitionStanding(_selectedMatchDay), GetClubMatchDayCompetitionStanding(_selectedMatchDay - 1));
    }

    protected void NextButtonPressed()
    {
        // Stops once the selected matchday reaches _curMatchday, the last one played.
        if (_selectedMatchDay + 1 < 0 || _selectedMatchDay + 1 > _curMatchday) { return; }
        _selectedMatchDay++;

        // Keeps the slider position in step with button navigation.
        if (_matchDaySlider != null) { _matchDaySlider.value = _selectedMatchDay; }

        CreateSlotsOnMatchDay();
    }

    protected void PrevButtonPressed()
    {
        // Matchday 1 is the lowest the button reaches, even when the slider allows 0.
        if (_selectedMatchDay <= 1) { return; }
        _selectedMatchDay -= 1;

        if (_matchDaySlider != null) { _matchDaySlider.value = _selectedMatchDay; }

        CreateSlotsOnMatchDay();
    }

    public override void UpdateRoundsDD(int id) { }

    private void SetUpSlider()
    {
        if (_matchDaySlider != null)
        {
            _matchDaySlider.maxValue = _curMatchday;
            // With one played matchday the minimum drops to 0, so the slider still has two
            // positions, 0 and 1; otherwise it runs from 1 to the played count.
            _matchDaySlider.minValue = _curMatchday == 1 ? 0 : 1;
            _matchDaySlider.wholeNumbers = true;
            // With 7 played matchdays the label is "7. " followed by the localized word; with none
            // it is the word alone.
            _matchDaySliderText.SetText((_curMatchday > 0) ? _curMatchday.ToString() + ". " + SettingsService.GetLocalizedWord("Matchday") : SettingsService.GetLocalizedWord("Matchday"));
            _matchDaySlider.value = _curMatchday;
            // Attached after the value is set, so that assignment does not reach it on the first
            // call; each later call adds another listener.
            _matchDaySlider.onValueChanged.AddListener((float value) => { OnChangeMatchDaySlider(_matchDaySlider); });
        }
    }

    private void CreateSlots(Dictionary<int, ContenderStats> statsNew,Dictionary<int, ContenderStats> lastStats)
    {
        CreateSlotsWithCompetitionsStats(_selectedMatchDay, statsNew, lastStats);
        // The scroll table is rescaled only after the slots exist.
        _slotPrefab.LeagueTableDataTable.ScaleScrollTable();
    }

    private Dictionary<int, ContenderStats> GetClubMatchDayCompetitionStanding(int matchDay)
    {
        var dictionary = new Dictionary<int, ContenderStats>();
        ContestStatistics stats = _curLeague.LatestStatistics;

        // Matchdays the scheduler lists as relegation matchdays are left out of the totals; a null
        // list skips none.
        var relegationMatchDays = _curLeague.Ruleset.Scheduler.GetRelegationMatchDayIndices();

        foreach (var c in stats.Participants)
        {
            // Each participant gets a new record keyed by club ID; a duplicate ID makes
            // Dictionary.Add throw.
            dictionary.Add(c.ID, new ContenderStats(c, GameManager.Instance.Data.CompData.SeasonalLeagueStatistics));
            Debug.Log("Club: " + c.Name + " | " + c.ID.ToString());
        }

        // Matchdays count from 1; indices missing from MatchDays are passed over, and a matchDay
        // of 0 or below adds no results.
        for(int index = 1; index <= matchDay; index++)
        {
            if(stats.MatchDays.ContainsKey(index))
            {
                if(relegationMatchDays != null && relegationMatchDays.Contains(index)) { continue; }

                // Each entry is keyed by the pair of club IDs, and both clubs' records receive the
                // same MatchData.
                foreach(var matchData in stats.MatchDays[index])
                {
                    // An ID without a record throws here and the exception is swallowed, dropping
                    // that match; if only the second ID is unknown, the first club has already
                    // been updated.
                    try
                    {
                        dictionary[matchData.Key.Key].UpdateStats(matchData.Value);
                        dictionary[matchData.Key.Value].UpdateStats(matchData.Value);
                    }
                    catch
                    {

                    }
                }
            }
        }

        return dictionary;
    }

    private void ResizeTable()
    {
        // Detaching unparents the remaining rows without destroying them, so the scroll table is
        // empty before new slots are added.
        _slotPrefab.LeagueTableDataTable.GetComponent<DataTable>().ScrollTable.transform.DetachChildren();
    }

    protected override void CreateSlots (LeaguesV2.ILeague league)
    {
        // The latest standings are the current table, compared against totals through the matchday
        // before the last played one.
        var stats = league.LatestStatistics.Standings;

        CreateSlots(stats, GetClubMatchDayCompetitionStanding(_curMatchday - 1));
    }

    protected void OnChangeMatchDaySlider(Slider slider)
    {
        // The slider uses whole numbers, so the cast only drops a zero fraction.
        _selectedMatchDay = (int)slider.value;
        _matchDaySliderText.SetText((_selectedMatchDay > 0) ? _selectedMatchDay.ToString() + ". " + SettingsService.GetLocalizedWord("Matchday") : SettingsService.GetLocalizedWord("Matchday"));
        CreateSlotsOnMatchDay();
    }
}
