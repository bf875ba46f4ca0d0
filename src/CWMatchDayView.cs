/*
 * Lists the pairings of one match day in the selected league as CWLeagueStatisticsInformation
 * panels, showing the goals where the match has been played. Init takes the countries and the
 * user's club directly instead of using the base Init. The dropdown, slider and prev/next buttons
 * all lead to UpdateMatchDayDD, which syncs the controls to the chosen 1-based match day and
 * rebuilds the panels.
 */
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CWMatchDayView : CWAStatistics {

    public CWLeagueStatisticsInformation LeagueInformationPrefab;
    public Transform AncorObject;

    public CM_DropDown MatchDayDD;

    public Button NextButton;
    public Button PrevButton;

    public Slider MatchDaySlider;

    /// <summary>
    /// Panels of the shown match day, released through Pool.Destroy on each change.
    /// </summary>
    List<GameObject> statisticsValue = new List<GameObject>();

    /// <summary>
    /// Upper limit for Next while the match-day end screen is active; set only by SetMatchDay.
    /// </summary>
    int currentMatchDay = 0;



    public void Init(Dictionary<int, Country> countries, Club curClub) {
        _userClub = curClub;
        NextButton.onClick.AddListener(() => NextButtonPressed());
        PrevButton.onClick.AddListener(() => PrevButtonPressed());

        SetUpCountryDropdown(countries);
        // Selects the user's league by slot GetLeagueID() - 1; e.g. ID 1 gives slot 0. This
        // replaces whatever league the dropdown setup picked.
        UpdateLeagueDD((int)curClub.CurrentLeague.GetLeagueID() - 1);

        if (MatchDaySlider != null) {
            MatchDaySlider.onValueChanged.AddListener(delegate (float a) {
                OnChangeMatchDaySlider(MatchDaySlider);
            });
        }
    }

    /// <summary>
    /// Skips the base method and goes straight to rebuilding the match-day options.
    /// </summary>
    protected override void UpdateLeagueDD(int value) {
        _curLeague = _curCountry.leagues[value];
        SetUpMatchDayDD(_curLeague);
    }


    /// <summary>
    /// Adds one option per schedule entry; option x is match day x + 1. The view resets to match
    /// day 1.
    /// </summary>
    private void SetUpMatchDayDD(ILeague curLeague) {
        _listSchedule = curLeague.GetAllPairings();
        _selectedMatchDay = 1;

        if (MatchDayDD != null) {
            InitDropDown(MatchDayDD);

            List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
            string MatchdayString = SettingsService.GetLocalizedText("Matchday", LocalizationManager.Category.Words);

            for (int i = 1; i <= _listSchedule.Count; i++) {
                options.Add(new TMP_Dropdown.OptionData(i.ToString() + ". " + MatchdayString));
            }

            MatchDayDD.AddOptions(options);
            MatchDayDD.onValueChanged.AddListener(delegate (int x) {
                UpdateMatchDayDD(x + 1);
            });

        }
        UpdateMatchDayDD(_selectedMatchDay);
    }

    /// <summary>
    /// index is the match day (from 1): it keys both _listSchedule and MatchDays and is the slider's value; the
    /// dropdown's options start at 0.
    /// </summary>
    public void UpdateMatchDayDD(int index) {
        _selectedMatchDay = index;
        if (MatchDayDD != null) {
            MatchDayDD.value = index - 1;
        }
        if (MatchDaySlider != null) {
            MatchDaySlider.value = index;
        }
        CleanStatistics();
        statisticsValue = new List<GameObject>();

        // _listSchedule must contain the match day, or the indexer throws.
        List<IMatch> p = _listSchedule[index];

        // For a day not yet played, matchDay stays null, so both scores remain -1 and display as
        // "-".
        _curLeague.LatestStatistics.MatchDays.TryGetValue(index, out Dictionary<KeyValuePair<int, int>, MatchData> matchDay);
        foreach (IMatch Match in p) {
            int matchScoreHome = -1;
            int matchScoreAway = -1;

            if (matchDay != null) {
                foreach (var d in matchDay) {
                    // Matches are paired by home and away club IDs. The shown values are Goals[0]
                    // for home and Goals[1] for away.
                    if (Match.HomeClub.ID == d.Key.Key && Match.AwayClub.ID == d.Key.Value) {
                        MatchData k = d.Value;
                        matchScoreHome = k.GetPoints(MatchData.Side.Home);
                        matchScoreHome = k.Goals[0];
                        matchScoreAway = k.GetPoints(MatchData.Side.Away);
                        matchScoreAway = k.Goals[1];
                    }
                }
            }

            // Each panel is placed under AncorObject.
            var panel = Instantiate(LeagueInformationPrefab, AncorObject);


            panel.Init(Match.HomeClub, matchScoreHome, Match.AwayClub, matchScoreAway, _userClub);
            statisticsValue.Add(panel.gameObject);
        }
    }

    public void SetMatchDay(int matchday) {
        currentMatchDay = matchday;
        UpdateMatchDayDD(matchday);
    }

    void PrevButtonPressed() {
        // Prev stops at match day 1.
        if (_selectedMatchDay - 1 < 1 || _selectedMatchDay - 1 > _listSchedule.Count) {
            return;
        }
        _selectedMatchDay--;
        UpdateMatchDayDD(_selectedMatchDay);
    }

    void NextButtonPressed() {
        // On the match-day end screen, Next stops at currentMatchDay; otherwise it stops at the
        // last scheduled day.
        if (_selectedMatchDay + 1 < 0 || _selectedMatchDay + 1 > (IsMatchDayEndScreen() ? currentMatchDay : _listSchedule.Count)) {
            return;
        }
        _selectedMatchDay++;
        UpdateMatchDayDD(_selectedMatchDay);
    }


    void CleanStatistics() {
        for (int n = statisticsValue.Count - 1; n >= 0; n--) {
            Pool.Destroy(statisticsValue[n]);
        }
    }

    bool IsMatchDayEndScreen() {
        // The end screen is detected by comparing the MatchDayGUIProcessor state machine's current
        // state.
        return SMUtils.Select<MatchDayGUIProcessor>().currentState ==
        StateMachines.GameMenuStates.MatchDayStates.MDES_ShowGUI.Instance;
    }

    /// <summary>
    /// Left empty because the panels are built in UpdateMatchDayDD.
    /// </summary>
    protected override void CreateSlots(ILeague league) {

    }

    protected void OnChangeMatchDaySlider(Slider slider) {
        _selectedMatchDay = (int)slider.value;
        UpdateMatchDayDD(_selectedMatchDay);
    }

}
