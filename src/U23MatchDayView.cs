/*
 * Lists one matchday's pairings of a league with their results, with buttons, a slider and a
 * league dropdown to move between matchdays. Awake takes the league and nation of the user's club,
 * points _selectedMatchDay at the latest recorded matchday and hands over to Init. Each navigation
 * step changes _selectedMatchDay, rewrites the header and calls InitPairings, which refreshes the
 * upper bound currentMatchDay and rebuilds the list: old entries go back through Pool.Destroy and
 * one prefab entry per pairing is spawned under AncorObject. Pairings without a found result show
 * -1 for both scores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LeaguesV2;

public class U23MatchDayView : CWAStatistics {

    public U23LeagueStatisticsInformation LeagueInformationPrefab;
    public Transform AncorObject;

    public CM_DropDown MatchDayDD;
    public Button NextButton, PrevButton;

    public Slider MatchDaySlider;

    private int currentMatchDay;

    [SerializeField] TextMeshProUGUI HeaderText;
    [SerializeField] HeaderLayoutUpdate HeaderUpdater;
    [SerializeField] GameObject NoGames;

    List<GameObject> statisticsValue = new List<GameObject>();

    bool error;

    private void Awake()
    {
        _curLeague = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague;
        _curCountry = GameManager.Instance.GetClubOfCurrentUser().Nation;
        _listSchedule = _curLeague.GetAllPairings();

        var dict = _curLeague.LatestStatistics.MatchDays;
        // The number of matchdays with recorded results is the first matchday shown, e.g. 7
        // recorded matchdays open on matchday 7.
        _selectedMatchDay = dict.Count;

        Init(GameManager.Instance.Data.Countries, GameManager.Instance.GetClubOfCurrentUser());
    }

    protected override void UpdateLeagueDD(int value)
    {
        _curLeague = _curCountry.leagues[value];
        // _selectedMatchDay carries over, so the new league opens on the same matchday number.
        UpdateMatchDayList();
    }

    private void InitHeader()
    {
        var pairingLib = GetComponent<PairingsLib>();
        var headerText = pairingLib.Header;

        // XXX in the phrase is replaced by the matchday number; 0 or below falls back to the plain
        // Results word.
        if (_selectedMatchDay > 0)
            headerText.text = SettingsService.GetLocalizedText("ResultsOfMatchday", LocalizationManager.Category.Phrases).Replace("XXX", _selectedMatchDay.ToString());
        else
            headerText.text = SettingsService.GetLocalizedText("Results", LocalizationManager.Category.Words);

        var headerLayoutUpdate = GetComponent<HeaderLayoutUpdate>();
        // Set after the text change so the HeaderLayoutUpdate on this object treats the header as
        // not yet adjusted.
        headerLayoutUpdate.IsHeaderAdjusted = false;
    }

    public void UpdateMatchDayList()
    {
        CleanStatistics();
        // CleanStatistics released the old entries but left them in the old list, so a fresh list
        // is made here.
        statisticsValue = new List<GameObject>();

        // Pairings are re-read on every rebuild because the dropdown can switch _curLeague.
        _listSchedule = _curLeague.GetAllPairings();

        List<IMatch> listOfPairing = null;
        // Without pairings for the matchday, NoGames is shown and the method ends after writing
        // the header.
        if (!_listSchedule.ContainsKey(_selectedMatchDay))
        {
            NoGames.SetActive(true);
        }
        else
        {
            listOfPairing = _listSchedule[_selectedMatchDay];
        }

        Dictionary<KeyValuePair<int, int>, MatchData> result = null;
        // Results exist only for played matchdays; otherwise result stays null and every score
        // stays -1.
        if (_curLeague.LatestStatistics.MatchDays.ContainsKey(_selectedMatchDay))
        {
            result = _curLeague.LatestStatistics.MatchDays[_selectedMatchDay];
        }

        if (HeaderText != null)
        {
            // E.g. league type value 3 on matchday 5 gives "3. ", the League word, ", ", the
            // nation name, ": " and the phrase with 5 in place of XXX; the matchday part is
            // dropped at 0.
            HeaderText.text = ((int)_curLeague.Type).ToString() + ". " + SettingsService.GetLocalizedText("League", LocalizationManager.Category.Words) + ", " + _curCountry.Name + ((_selectedMatchDay > 0) ? (": " + SettingsService.GetLocalizedText("MatchDayInOverview", LocalizationManager.Category.Words).Replace("XXX", _selectedMatchDay.ToString("0"))) : "");
            HeaderUpdater.IsHeaderAdjusted = false;
        }

        if (listOfPairing == null) { return; }

        foreach (var pairing in listOfPairing)
        {
            // Error flag and both scores are reset for each pairing so values from the previous
            // one do not carry over.
            error = false;
            int scoreHome = -1;
            int scoreAway = -1;

            if (result != null)
            {
                // Results are keyed by (home ID, away ID), so a result counts only when both IDs
                // match in that order.
                foreach (var res in result)
                {
                    // A pairing with a missing club shows NoGames and gets no entry.
                    if (pairing.HomeClub == null || pairing.AwayClub == null)
                    {
                        NoGames.SetActive(true);
                        error = true;
                    }
                    else
                    {
                        if (pairing.HomeClub.ID == res.Key.Key && pairing.AwayClub.ID == res.Key.Value)
                        {
                            var matchData = res.Value;

                            // Only the Goals values end up in the scores, index 0 for home and 1
                            // for away.
                            scoreHome = matchData.GetPoints(MatchData.Side.Home);
                            scoreHome = matchData.Goals[0];

                            scoreAway = matchData.GetPoints(MatchData.Side.Away);
                            scoreAway = matchData.Goals[1];
                        }
                        // Each complete pairing hides NoGames again while results exist, even if
                        // its own result was not found.
                        NoGames.SetActive(false);
                    }
                }
            }

            if (!error)
            {
                // Instantiate Prefab
                var curEntry = Instantiate(LeagueInformationPrefab, AncorObject);
                curEntry.Init(pairing.HomeClub, scoreHome, pairing.AwayClub, scoreAway, _userClub);
                statisticsValue.Add(curEntry.gameObject);
            }
        }
    }

    private void InitPairings()
    {
        var user = GameManager.Instance.GetClubOfCurrentUser();
        // The bound comes from the user's own league, not _curLeague: one less than
        // GetLastMatchDayCount, so 10 gives a Next limit of 9.
        var gameCount = user.CurrentLeague.GetLastMatchDayCount();

        SetMatchDay(gameCount - 1);

        UpdateMatchDayList();
    }

    public void Init(Dictionary<int, Country> countries, Club curClub)
    {
        InitHeader();
        InitPairings();
        _userClub = curClub;

        //Buttons
        NextButton.onClick.AddListener(() => { NextButtonPressed(); });
        PrevButton.onClick.AddListener(() => { PrevButtonPressed(); });

        SetUpCountryDropdown(countries);

        // The slider only reacts when at least one matchday has results; at 0 it is also made
        // non-interactive below.
        if (MatchDaySlider != null && _selectedMatchDay > 0)
        {
            MatchDaySlider.onValueChanged.AddListener((float value) => { OnChangeMatchDaySlider(MatchDaySlider); });
        }

        if(_selectedMatchDay <= 0)
            MatchDaySlider.interactable = false;
    }

    /// <summary>
    /// Stores the highest matchday the Next button may reach.
    /// </summary>
    public void SetMatchDay(int matchday) { currentMatchDay = matchday; }

    private void PrevButtonPressed()
    {
        // Stops at matchday 1, and blocks stepping back from any matchday above the schedule's
        // count.
        if (_selectedMatchDay - 1 <= 0 || _selectedMatchDay - 1 > _listSchedule.Count - 1) { return; }
        _selectedMatchDay--;
        InitHeader();
        // InitPairings also recomputes currentMatchDay before rebuilding the list.
        InitPairings();
    }

    private void NextButtonPressed()
    {
        // Stops at currentMatchDay, the bound set by the last InitPairings call.
        if (_selectedMatchDay + 1 < 0 || _selectedMatchDay + 1 > currentMatchDay) { return; }
        _selectedMatchDay++;
        InitHeader();
        InitPairings();
    }

    private void CleanStatistics()
    {
        // Entries are released back to front; the list itself is replaced by UpdateMatchDayList.
        for (int i = statisticsValue.Count - 1; i >= 0; i--)
        {
            Pool.Destroy(statisticsValue[i]);
        }
    }


    /// <summary>
    /// Left empty because this view builds its entries in UpdateMatchDayList.
    /// </summary>
    protected override void CreateSlots(ILeague league) { }


    protected void OnChangeMatchDaySlider(Slider slider)
    {
        // The slider value becomes the matchday directly; the buttons never move the slider.
        _selectedMatchDay = (int)slider.value;
        InitHeader();
        InitPairings();
    }
}
