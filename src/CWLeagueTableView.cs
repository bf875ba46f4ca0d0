/*
 * Shows a league table for a chosen match day, with rounds, match-day and home/away dropdowns, a
 * slider and prev/next buttons. _curMatchday is the number of played match days, and
 * _selectedMatchDay is the 1-based match day shown. The latest day uses
 * LatestStatistics.Standings. Earlier days are rebuilt by replaying MatchDays 1 to n into fresh
 * ContenderStats. Changing league or round runs SetUpMatchDay, which refills the match-day options
 * and ends in UpdateMatchDayDD. In the second round the options start at match day 17, so the code
 * shifts by 16 between option position and match day.
 */
using System.Collections.Generic;
using LeaguesV2;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CWLeagueTableView : CWATableStatistics {

    [SerializeField] protected CM_DropDown _matchDayDD;

    /// <summary>
    /// Overwritten with the played match-day count each time UpdateMatchDayDD runs.
    /// </summary>
    [SerializeField] private int _curMatchday = 0;

    [SerializeField] private Slider _matchDaySlider;
    [SerializeField] private TextMeshProUGUI _matchDaySliderText;
    [SerializeField] private Button _nextButton;

    [SerializeField] private CM_DropDown _placeDD;
    [SerializeField] private Button _prevButton;
    private ERound round;

    public enum ERound {
        Both,
        FirstRound,
        SecondRound,
    }

    public enum ELocation {
        Both,
        Home,
        Away,
    }

    /// <summary>
    /// SetUpRoundsDropDown must run before SetUpSlider: its UpdateRoundsDD(0) reaches
    /// UpdateMatchDayDD, which sets _curMatchday, and the slider range reads that value.
    /// </summary>
    public override void Init() {
        base.Init();

        _nextButton.onClick.AddListener(() => NextButtonPressed());
        _prevButton.onClick.AddListener(() => PrevButtonPressed());

        SetUpRoundsDropDown();
        SetUpSlider();
        SetUpPlaceDD();
    }

    public void UpdatePlaceDD(int id) {
        // Rebuilds only when the location actually changes.
        if ((int)_curSelectedLocation != id) {
            _curSelectedLocation = (ELocation)id;
            CreateSlotsOnMatchDay();
        }
    }

    public override void UpdateRoundsDD(int id) {
        round = (ERound)id;
        SetUpMatchDay(_curLeague);
    }

    protected override void CreateSlots(ILeague league) {
        var statsNew = league.LatestStatistics.Standings;
        // Previous standings are a replay up to the day before the latest one, which gives each
        // row its former position.
        var lastStats = GetClubMatchDayCompetitionStanding(_curMatchday - 1);
        CreateSlots(statsNew, lastStats);
    }





    /// <summary>
    /// Next can go no further than the last played match day. The table is redrawn only through the
    /// handlers attached to the dropdown and slider.
    /// </summary>
    protected void NextButtonPressed() {
        if (_selectedMatchDay + 1 < 0 || _selectedMatchDay + 1 > _curMatchday) {
            return;
        }
        _selectedMatchDay++;
        if (_matchDayDD != null) {
            // Second-round options start at match day 17. Example: match day 18 becomes option 18
            // - 1 - 16 = 1.
            _matchDayDD.value = _selectedMatchDay - 1 - (round == ERound.SecondRound ? 16 : 0);
        }
        if (_matchDaySlider != null) {
            _matchDaySlider.value = _selectedMatchDay;
        }
    }

    protected void OnChangeMatchDaySlider(Slider slider) {
        _selectedMatchDay = (int)slider.value;
        _matchDaySliderText.SetText(_selectedMatchDay.ToString() + ". " + SettingsService.GetLocalizedWord("Matchday"));
        // The slider holds the match day, but UpdateMatchDayDD takes a 0-based index, hence the
        // -1.
        UpdateMatchDayDD(_selectedMatchDay - 1);
    }

    protected void PrevButtonPressed() {
        // Prev can step down as far as match day 0.
        if (_selectedMatchDay < 1) {
            return;
        }
        _selectedMatchDay--;
        if (_matchDayDD != null) {
            _matchDayDD.value = _selectedMatchDay - 1 - (round == ERound.SecondRound ? 16 : 0);
        }
        if (_matchDaySlider != null) {
            _matchDaySlider.value = _selectedMatchDay;
        }
    }

    protected override void UpdateLeagueDD(int x) {
        base.UpdateLeagueDD(x);
        SetUpMatchDay(_curLeague);
    }

    /// <summary>
    /// index is 0-based, so match day = index + 1. With no played days, the controls reset and only
    /// index 0 rebuilds. A match day equal to the played count shows the latest standings. A match
    /// day past it is clamped to the latest; e.g. with 10 played, index 12 shows day 10. Anything
    /// earlier is replayed.
    /// </summary>
    protected void UpdateMatchDayDD(int index) {
        var matchday = _curLeague.LatestStatistics.MatchDays;
        _curMatchday = matchday.Count;

        if (_curMatchday == 0) {
            if (_matchDayDD != null) {
                _matchDayDD.value = 0;
            }

            if (index == 0) {
                DestroyAndCreateNewSlots();
            }
            return;
        }



        // Must run after _curMatchday is refreshed, since it checks for exactly one played day.
        HandleSliderConditionsOnFirstMatchDay();

        if (index + 1 == _curMatchday) {
            _selectedMatchDay = (_curMatchday);

            DestroyAndCreateNewSlots();
            return;
        }

        if (index + 1 > _curMatchday) {
            if (_matchDayDD != null) {
                _matchDayDD.value = _curMatchday - 1 - (round == ERound.SecondRound ? 16 : 0);
            }
            if (_matchDaySlider != null) {
                _matchDaySlider.value = _curMatchday;
            }
            _selectedMatchDay = _curMatchday;
            DestroyAndCreateNewSlots();
            return;
        }

        _selectedMatchDay = index + 1;
        Debug.Log("Update Match Day DD: " + index + "  | _selectedMatchDay: " + _selectedMatchDay);

        CreateSlotsOnMatchDay();
    }

    /// <summary>
    /// Rows receive _selectedMatchDay as their match day. The table is scaled again after they are
    /// added.
    /// </summary>
    private void CreateSlots(Dictionary<int, ContenderStats> statsNew, Dictionary<int, ContenderStats> lastStats) {
        CreateSlotsWithCompetitionsStats(_selectedMatchDay, statsNew, lastStats);
        _slotPrefab.LeagueTableDataTable.ScaleScrollTable(null);
    }


    private void CreateSlotsOnMatchDay() {
        RemoveSlots();
        ResizeTable();
        // Standings up to the selected day and up to the day before, so rows can show their
        // movement.
        var statsNew = GetClubMatchDayCompetitionStanding(_selectedMatchDay);
        var lastStats = GetClubMatchDayCompetitionStanding(_selectedMatchDay - 1);
        CreateSlots(statsNew, lastStats);
    }

    private void DestroyAndCreateNewSlots() {
        RemoveSlots();
        ResizeTable();
        CreateSlots(_curLeague);
    }





    /// <summary>
    /// Starts every participant at fresh stats keyed by club ID. It then applies each match of days
    /// 1 to matchDay to the home club (Key.Key) and the away club (Key.Value). matchDay 0 gives
    /// empty stats. Every day from 1 to matchDay must exist in MatchDays. Example: matchDay 3
    /// applies days 1, 2 and 3.
    /// </summary>
    private Dictionary<int, ContenderStats> GetClubMatchDayCompetitionStanding(int matchDay) {
        Dictionary<int, ContenderStats> sta = new Dictionary<int, ContenderStats>();

        ContestStatistics stats = _curLeague.LatestStatistics;
        foreach (Club p in stats.Participants) {
            sta.Add(p.ID, new ContenderStats(p, GameManager.Instance.Data.CompData.SeasonalLeagueStatistics));
        }

        for (int i = 1; i <= matchDay; i++) {
            foreach (var m in stats.MatchDays[i]) {
                sta[m.Key.Key].UpdateStats(m.Value);
                sta[m.Key.Value].UpdateStats(m.Value);
            }
        }
        return sta;
    }

    void HandleSliderConditionsOnFirstMatchDay() {
        // With one played day, the slider spans 0 to 1 and sits at its maximum, and all navigation
        // is disabled.
        if (_curMatchday == 1 && _matchDaySlider != null) {
            _matchDaySlider.minValue = 0f;
            _matchDaySlider.value = _matchDaySlider.maxValue;
            _nextButton.interactable = false;
            _prevButton.interactable = false;
            _matchDaySlider.interactable = false;
        }
    }

    void ResizeTable() {
        // Unparents all existing rows from the scroll content before new rows are spawned.
        _slotPrefab.LeagueTableDataTable.GetComponent<DataTable>().ScrollTable.transform.DetachChildren();
    }

    void SetUpMatchDay(ILeague curLeague) {
        _listSchedule = curLeague.GetAllPairings();
        // Starts at the played count. With none played, a single unnumbered option is shown.
        _selectedMatchDay = _curLeague.LatestStatistics.MatchDays.Count;

        if (_matchDayDD != null) {
            InitDropDown(_matchDayDD);

            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            string MatchdayString = SettingsService.GetLocalizedText("Matchday", LocalizationManager.Category.Words);
            if (_selectedMatchDay == 0) {
                options.Add(new TMP_Dropdown.OptionData(MatchdayString));
            } else {
                for (int i = 1; i <= _selectedMatchDay; i++) {
                    // The first round lists match days 1 to 17; the second round lists from 17
                    // onward. If the filter leaves nothing, a single unnumbered option is added.
                    if (round == ERound.FirstRound) {
                        if (i > 17) {
                            break;
                        }
                    } else if (round == ERound.SecondRound) {
                        if (i < 17) {
                            continue;
                        }
                    }
                    options.Add(new TMP_Dropdown.OptionData(i.ToString() + ". " + MatchdayString));
                }

                if (options.Count == 0) {
                    options.Add(new TMP_Dropdown.OptionData(MatchdayString));
                }

            }

            _matchDayDD.AddOptions(options);
            _matchDayDD.onValueChanged.RemoveAllListeners();
            _matchDayDD.onValueChanged.AddListener(delegate (int x) {
                // Second-round option x means match day x + 17, passed as the 0-based index x +
                // 16.
                UpdateMatchDayDD(round == ERound.SecondRound ? x + 16 : x);
            });

        }
        // The played count is passed as a 0-based index, so it lands one past the last day and is
        // clamped to the latest. Example: 10 played gives UpdateMatchDayDD(10), and 11 > 10 shows
        // day 10.
        UpdateMatchDayDD(_selectedMatchDay);
    }

    private void SetUpPlaceDD() {
        if (_placeDD != null) {
            InitDropDown(_placeDD);

            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("HomeAndAway", LocalizationManager.Category.Words)));
            options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("HomeGames", LocalizationManager.Category.Words)));
            options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("Away", LocalizationManager.Category.Words)));
            _placeDD.AddOptions(options);

            _placeDD.value = 0;
            _placeDD.onValueChanged.AddListener(delegate (int x) {
                UpdatePlaceDD(x);
            });
        }
        // Setting Both first makes UpdatePlaceDD(0) a no-op, so no extra rebuild happens here.
        _curSelectedLocation = ELocation.Both;
        UpdatePlaceDD(0);
    }

    void SetUpSlider() {
        if (_matchDaySlider != null) {
            _matchDaySlider.maxValue = _curMatchday;
            // The range is 1 to the played count, or 0 to 1 when only one day is played.
            // wholeNumbers keeps the int cast in OnChangeMatchDaySlider exact.
            _matchDaySlider.minValue = (_curMatchday == 1 ? 0 : 1);
            _matchDaySlider.wholeNumbers = true;

            _matchDaySliderText.SetText(_curMatchday.ToString() + ". " + SettingsService.GetLocalizedWord("Matchday"));

            _matchDaySlider.value = _curMatchday;

            _matchDaySlider.onValueChanged.AddListener(delegate (float a) {
                OnChangeMatchDaySlider(_matchDaySlider);
            });
        }
    }
}
