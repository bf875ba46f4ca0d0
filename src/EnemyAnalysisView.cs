/*
 * Compares the current user's club with its next opponent on a pre-match screen. Update polls the
 * next-match helper every frame and rebuilds the view when a match day first appears or changes,
 * taking a league, relegation or cup path by match type. The league and cup paths collect
 * head-to-head results between the two clubs and then hand off to SetupStatistics. That method
 * decides which club is home and which is away, fills the paired texts and centre sliders, and
 * rebuilds the form boxes and win/draw/loss totals. The home and away fields it stores are read
 * one frame later by a coroutine that tints both backgrounds; when there is no match, the no-match
 * overlay is shown instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EnemyAnalysisView : MonoBehaviour
{
    public GameObject StreakContainerHome;
    public GameObject StreakContainerAway;
    public GameObject StreakColorBox;
    public Color StreakBoxWinColor;
    public Color StreakBoxDrawColor;
    public Color StreakBoxLoseColor;
    /// <summary>
    /// Boxes instantiated for the home side's form row, kept so the next BuildStreakColorBoxes call
    /// for that side can destroy them before spawning new ones.
    /// </summary>
    private List<GameObject> SpawnedStreakColorBoxesHome = new List<GameObject>();
    /// <summary>
    /// Same ownership rule as the home list, for the away side's form row.
    /// </summary>
    private List<GameObject> SpawnedStreakColorBoxesAway = new List<GameObject>();
    public Image HomeCoachImg;
    public Image AwayCoachImg;
    public Image HomeCrestImg;
    public Image AwayCrestImg;
    public Button HomeCrestBtn;
    public Button AwayCrestBtn;
    public Image NoValidMatch;
    public TextMeshProUGUI TxtDate;
    public TextMeshProUGUI TxtLeagueHome;
    public TextMeshProUGUI TxtLeagueAway;
    public TextMeshProUGUI TxtHomeClubName;
    public TextMeshProUGUI TxtAwayClubName;
    public TextMeshProUGUI TxtHomeStrength;
    public TextMeshProUGUI TxtAwayStrength;

    [Header("Refs")]
    public TextMeshProUGUI TxtHomeTotalMarketWorth;
    public TextMeshProUGUI TxtAwayTotalMarketWorth;
    public CellComponentFillBar FillBarHomeTotalMarketWorth;
    public CellComponentFillBar FillBarAwayTotalMarketWorth;
    /// <summary>
    /// Each CenterBar slider receives GetCenterBarPositionPercent of the home and away figures,
    /// which equals away / (home + away), so 0.5 means both sides are equal and lower values favour
    /// home.
    /// </summary>
    public Slider CenterBarTMW;

    [Space]
    public TextMeshProUGUI TxtHomeAvgMarketWorth;
    public TextMeshProUGUI TxtAwayAvgMarketWorth;
    public CellComponentFillBar FillBarHomeAvgMarketWorth;
    public CellComponentFillBar FillBarAwayAvgMarketWorth;
    public Slider CenterBarAMW;

    [Space]
    public TextMeshProUGUI TxtHomeAvgAge;
    public TextMeshProUGUI TxtAwayAvgAge;
    public CellComponentFillBar FillBarHomeAvgAge;
    public CellComponentFillBar FillBarAwayAvgAge;
    public Slider CenterBarAAge;

    [Space]
    public TextMeshProUGUI TxtHomeStrongestKicker;
    public TextMeshProUGUI TxtAwayStrongestKicker;
    public TextMeshProUGUI TxtHomeStrongestKickerPositionAndStrength;
    public TextMeshProUGUI TxtAwayStrongestKickerPositionAndStrength;
    public CellComponentFillBar FillBarHomeStrongestKicker;
    public CellComponentFillBar FillBarAwayStrongestKicker;
    public Slider CenterBarSK;

    [Space]
    public TextMeshProUGUI TxtHomeStamina;
    public TextMeshProUGUI TxtAwayStamina;
    public CellComponentFillBar FillBarHomeStamina;
    public CellComponentFillBar FillBarAwayStamina;
    public Slider CenterBarST;

    [Space]
    public TextMeshProUGUI TxtHomeFreshness;
    public TextMeshProUGUI TxtAwayFreshness;
    public CellComponentFillBar FillBarHomeFreshness;
    public CellComponentFillBar FillBarAwayFreshness;
    public Slider CenterBarFRSH;

    [Space]
    public TextMeshProUGUI TxtHomePlayValue;
    public TextMeshProUGUI TxtAwayPlayValue;
    public CellComponentFillBar FillBarHomePlayValue;
    public CellComponentFillBar FillBarAwayPlayValue;
    public Slider CenterBarPV;

    [Space]
    public TextMeshProUGUI TxtHomeMood;
    public TextMeshProUGUI TxtAwayMood;
    public CellComponentFillBar FillBarHomeMood;
    public CellComponentFillBar FillBarAwayMood;
    public Slider CenterBarMood;

    [Space]
    public TextMeshProUGUI TxtHomeWillToWin;
    public TextMeshProUGUI TxtAwayWillToWin;
    public CellComponentFillBar FillBarHomeWillToWin;
    public CellComponentFillBar FillBarAwayWillToWin;
    public Slider CenterBarWtW;

    [Space]
    public TextMeshProUGUI TxtHomeRespect;
    public TextMeshProUGUI TxtAwayRespect;
    public CellComponentFillBar FillBarHomeRespect;
    public CellComponentFillBar FillBarAwayRespect;
    public Slider CenterBarRPT;

    [Space]
    public TextMeshProUGUI TxtHomeWinsTotal;
    public TextMeshProUGUI TxtAwayWinsTotal;
    public TextMeshProUGUI TxtHomeDrawsTotal;
    public TextMeshProUGUI TxtAwayDrawsTotal;
    public TextMeshProUGUI TxtHomeLossesTotal;
    public TextMeshProUGUI TxtAwayLossesTotal;

    /// <summary>
    /// Put on the coach image of whichever side is the user's club, with ComputerSpr on the other
    /// side.
    /// </summary>
    public Sprite UserSpr;
    public Sprite ComputerSpr;

    [SerializeField] private Button BtnLeftClub;
    [SerializeField] private Button BtnRightClub;
    [SerializeField] private Image leftBackground;
    [SerializeField] private Image rightBackground;

    private enum MatchPosition
    {
        None,
        Home,
        Away
    }

    GameManager gameManager;
    private NextMatchDataHelper nextMatch;
    /// <summary>
    /// Match day seen at the last refresh; Update compares it with the helper's current value to
    /// detect a new fixture.
    /// </summary>
    private DateTime? nextMatchDay;
    /// <summary>
    /// Reset on every refresh so the coroutine that colours the backgrounds is started once for
    /// that fixture.
    /// </summary>
    private bool areBackgroundColorsSet;

    private KickerAttributesConfig _kickerAttributeConfig;
    private ClubSkillsConfig _clubSkillsConfig;

    private Club leftClub;
    private Club rightClub;
    /// <summary>
    /// Assigned in SetupStatistics from the user's club and the opponent according to who plays at
    /// home; SetClubBackgrounds reads these fields one frame later.
    /// </summary>
    private Club home;
    private Club away;

    /// <summary>
    /// Caches the game manager and next-match helper that Update dereferences every frame, so it
    /// relies on Unity running Start before the first Update.
    /// </summary>
    private void Start()
    {
        this.gameManager = GameManager.Instance;
        this.nextMatch = this.gameManager.NextMatchHelper;
        // A null cached date makes the first frame on which the helper reports a match day trigger
        // a full refresh.
        this.nextMatchDay = null;
        _kickerAttributeConfig = GameDesignData.KickerAttributes.Config;
        _clubSkillsConfig = GameDesignData.Training.ClubSkills;
    }

    private void Update()
    {
        // Refreshes when the helper has a date and either nothing is cached yet or the date
        // differs; on frames where the date is unchanged the else branch below is checked instead.
        if (this.nextMatch.GetNextMatchDay().HasValue &&
            (!this.nextMatchDay.HasValue || nextMatch.GetNextMatchDay() != nextMatchDay))
        {
            // Cached before the clubs are checked below, so if that check fails the view is not
            // rebuilt again until the match day changes.
            this.nextMatchDay = nextMatch.GetNextMatchDay();
            areBackgroundColorsSet = false;
            // The "d" format is the short date pattern of the current culture.
            this.TxtDate.text = this.nextMatchDay == null ? "" : this.nextMatchDay.Value.ToString("d");
            nextMatch.SetupCrestsForMatchUp(HomeCrestImg, AwayCrestImg);
            nextMatch.SetClubCrestLinks(HomeCrestBtn, AwayCrestBtn);
            nextMatch.SetClubNameStrings(TxtHomeClubName, TxtAwayClubName);

            // Clears every listener on both buttons before the crest links are set again, so
            // handlers from the previous fixture do not stay attached.
            BtnLeftClub.onClick.RemoveAllListeners();
            BtnRightClub.onClick.RemoveAllListeners();
            nextMatch.SetClubCrestLinks(BtnLeftClub, BtnRightClub);

            // Set the stats page
            var matchUp = new KeyValuePair<Club, Club>(
                gameManager.GetClubOfCurrentUser(),
                nextMatch.GetOpponent()
            );
            // Key is the user's club and Value the opponent; if either is missing the overlay
            // replaces the stats and the rest of the refresh is skipped.
            if (matchUp.Key == null || matchUp.Value == null)
            {
                SetNoMatchText();
                return;
            }
            NoValidMatch.gameObject.SetActive(false);

            // Relegation passes an empty match list, and BuildStreakColorBoxes and
            // SetClubWinsCount have no branch for it, so that side shows no form boxes and totals
            // of 0. Every type other than league and relegation goes to the cup path.
            switch (nextMatch.MatchType)
            {
                case EventDefinitions.Season.MatchLeague:
                    GatherMatchDataLeague(nextMatch.MatchType, matchUp);
                    break;
                case EventDefinitions.Season.MatchRelegation:
                    SetupStatistics(new List<MatchData>(), matchUp, EventDefinitions.Season.MatchRelegation);
                    break;
                default:
                    GatherMatchDataCup(nextMatch.MatchType, matchUp);
                    break;
            }

            // Need to call wait until UI is initialized to change the colours or else they'll be overwritten.
            if (!areBackgroundColorsSet)
            {
                // The coroutine reads home and away, which SetupStatistics has just assigned on
                // the league, relegation or cup path above.
                this.StartCoroutine<int>(SetClubBackgrounds());
                areBackgroundColorsSet = true;
            }
        }
        else if (!nextMatch.HasMatch)
        {
            // Runs on every frame where the refresh condition is false and the helper reports no
            // match, re-applying the overlay each such frame.
            SetNoMatchText();
        }
    }

    /// <summary>
    /// Waits one frame with yield return null, then colours the left background by home and the
    /// right by away: the side that is the user's club gets GetEnemyOrUserColor(false), the other
    /// side the value from the call with its default argument.
    /// </summary>
    private IEnumerator SetClubBackgrounds()
    {
        yield return null;

        leftBackground.color = home ==
                               GameManager.Instance.GetClubOfCurrentUser()
                                   ? GUIUtilities.GetEnemyOrUserColor(false)
                                   : GUIUtilities.GetEnemyOrUserColor();
        rightBackground.color = away ==
                                GameManager.Instance.GetClubOfCurrentUser()
                                    ? GUIUtilities.GetEnemyOrUserColor(false)
                                    : GUIUtilities.GetEnemyOrUserColor();
    }

    /// <summary>
    /// Collects every recorded meeting of the pairing in the latest statistics of the cup selected
    /// by typeOfCompetition. A match day maps an ordered pair of club IDs to a MatchData, so both
    /// orientations are looked up: with user ID 4 and opponent ID 9, each day is checked for key
    /// (4, 9) and key (9, 4).
    /// </summary>
    private void GatherMatchDataCup(EventDefinitions.Season typeOfCompetition,
        KeyValuePair<Club, Club> targetPairing)
    {
        var matchupForHome = new KeyValuePair<int, int>(
            targetPairing.Key.ID,
            targetPairing.Value.ID
        );
        // The club pair is reversed only so the reversed ID key below can be built from it.
        var matchupForAway = new KeyValuePair<Club, Club>(
            targetPairing.Value,
            targetPairing.Key
        );
        var matchupForAwayClubPerspective = new KeyValuePair<int, int>(
            matchupForAway.Key.ID,
            matchupForAway.Value.ID
        );
        var gameList = new List<MatchData>();
        ContestStatistics statistics = null;

        if (typeOfCompetition == EventDefinitions.Season.MatchAmCup)
        {
            statistics = GameManager.Instance.CompetitionMgr.theAMCup.LatestStatistics;
        }
        else if (typeOfCompetition == EventDefinitions.Season.MatchNatCup)
        {
            statistics = GameManager.Instance.CompetitionMgr.TheNatCup.LatestStatistics;
        }

        // Matches are appended in the order the match days are enumerated, at most two per day,
        // one for each orientation.
        foreach (KeyValuePair<int, Dictionary<KeyValuePair<int, int>, MatchData>> matchDay in statistics.MatchDays)
        {
            if (matchDay.Value.Keys.Contains(matchupForHome))
            {
                gameList.Add(matchDay.Value[matchupForHome]);
            }

            if (matchDay.Value.Keys.Contains(matchupForAwayClubPerspective))
            {
                gameList.Add(matchDay.Value[matchupForAwayClubPerspective]);
            }
        }

        SetupStatistics(gameList, targetPairing, typeOfCompetition);
    }

    /// <summary>
    /// Searches the leagues of the user's club's nation for a league whose group holds both clubs
    /// and collects their meetings from each of that league's statistics entries, using ID keys in
    /// both orientations as in the cup path.
    /// </summary>
    private void GatherMatchDataLeague(EventDefinitions.Season typeOfCompetition, KeyValuePair<Club, Club> targetPairing)
    {
        // Same guard as in Update, so this method also copes with a pairing that lacks a club.
        if (targetPairing.Key == null || targetPairing.Value == null)
        {
            SetNoMatchText();
            return;
        }

        NoValidMatch.gameObject.SetActive(false);

        var matchupForHome = new KeyValuePair<int, int>(
            targetPairing.Key.ID,
            targetPairing.Value.ID
        );
        var matchupForAway = new KeyValuePair<Club, Club>(
            targetPairing.Value,
            targetPairing.Key
        );
        var matchupForAwayClubPerspective = new KeyValuePair<int, int>(
            matchupForAway.Key.ID,
            matchupForAway.Value.ID
        );
        var gameList = new List<MatchData>();

        // Get leagues of club first for optimization.
        // Doesn't matter if they're both in the same league or not because we'll search for the specific target pairing if they're both in the same league.
        var leaguesOfClub = GameManager.Instance.Data.Countries[targetPairing.Key.NationID].leagues;
        foreach (var league in leaguesOfClub)
        {
            foreach (var statistic in league.Statistics)
            {
                // The group check depends only on the league, yet it sits inside the statistics
                // loop and is evaluated once per statistics entry.
                if (league.Group.Contains(targetPairing.Key) && league.Group.Contains(targetPairing.Value))
                {
                    foreach (KeyValuePair<int, Dictionary<KeyValuePair<int, int>, MatchData>> matchDay in statistic
                                 .MatchDays)
                    {
                        if (matchDay.Value.Keys.Contains(matchupForHome))
                        {
                            gameList.Add(matchDay.Value[matchupForHome]);
                        }

                        if (matchDay.Value.Keys.Contains(matchupForAwayClubPerspective))
                        {
                            gameList.Add(matchDay.Value[matchupForAwayClubPerspective]);
                        }
                    }

                    // Called inside the statistics loop: with several entries, SetupStatistics
                    // runs once per entry, each time with the list accumulated so far. If no
                    // league holds both clubs it is not called, and the stats panel keeps its
                    // previous values.
                    SetupStatistics(gameList, targetPairing, typeOfCompetition);
                }
            }
        }
    }

    /// <summary>
    /// Only the coach sprites and the win/draw/loss texts are blanked; the other texts, sliders and
    /// form boxes keep their last values under the overlay.
    /// </summary>
    private void SetNoMatchText()
    {
        HomeCoachImg.sprite = null;
        AwayCoachImg.sprite = null;
        TxtHomeWinsTotal.text = "";
        TxtAwayWinsTotal.text = "";
        TxtHomeLossesTotal.text = "";
        TxtAwayLossesTotal.text = "";
        TxtHomeDrawsTotal.text = "";
        TxtAwayDrawsTotal.text = "";
        NoValidMatch.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns value / total as a fraction, computed in decimal as value × (100 / total) / 100 and
    /// then converted to float. For example, value 30 and total 120 give 100/120 ≈ 0.8333, times 30
    /// ≈ 25, divided by 100 ≈ 0.25. A value or total of zero or below returns 0, which also keeps
    /// total out of the divisor.
    /// </summary>
    public float GetBarValue(decimal value, decimal total)
    {
        var returnValue = 0f;

        if (value > 0 && total > 0)
        {
            returnValue = (float)(value * (100 / total)) / 100f;
        }

        return returnValue;
    }

    /// <summary>
    /// Replaces one side's row of form boxes with one box per recent match, coloured as a win, draw
    /// or loss from club's point of view and showing the opponent's crest with its name as tooltip.
    /// The location argument is passed on only for league matches, while both cups query with
    /// ELocation.Both. For any other competition type the match list stays empty, so the row ends
    /// up with no boxes.
    /// </summary>
    public void BuildStreakColorBoxes(Club club, CWLeagueTableView.ELocation location, GameObject container, bool home,
        EventDefinitions.Season typeOfCompetition)
    {
        List<MatchData> LatestThreeMatches = new List<MatchData>();

        if (typeOfCompetition == EventDefinitions.Season.MatchLeague)
        {
            LatestThreeMatches = club.CurrentLeague.LatestStatistics
                .GetLastMatchesOfClub(club, club.CurrentLeague.GetLastMatchDayCount(),
                    GameDesignData.Statistics.MaxStreakBoxCount, location);
        }
        else if (typeOfCompetition == EventDefinitions.Season.MatchAmCup)
        {
            LatestThreeMatches = GameManager.Instance.CompetitionMgr.theAMCup.LatestStatistics.GetLastMatchesOfClub(
                club,
                club.CurrentAMCup.GetLastMatchDayCount(), GameDesignData.Statistics.MaxStreakBoxCount,
                CWLeagueTableView.ELocation.Both);
        }
        else if (typeOfCompetition == EventDefinitions.Season.MatchNatCup)
        {
            LatestThreeMatches = GameManager.Instance.CompetitionMgr.TheNatCup.LatestStatistics.GetLastMatchesOfClub(
                club,
                club.CurrentNatCup.GetLastMatchDayCount(), GameDesignData.Statistics.MaxStreakBoxCount,
                CWLeagueTableView.ELocation.Both);
        }

        // The home flag selects the list that owns this side's boxes; both local functions below
        // capture it together with club and container.
        var boxList = home ? SpawnedStreakColorBoxesHome : SpawnedStreakColorBoxesAway;

        // Setup & spawn a streak colour box
        void InitializeStreakColorBox(MatchData data)
        {
            Color workingBoxColor;

            // A null Winner counts as a draw, and any winner other than club counts as a loss.
            if (data.Winner == null)
            {
                workingBoxColor = StreakBoxDrawColor;
            }
            else if (data.Winner == club)
            {
                workingBoxColor = StreakBoxWinColor;
            }
            else
            {
                workingBoxColor = StreakBoxLoseColor;
            }

            Sprite clubCrest = null;
            string clubName = "";

            // Takes the crest and name from a club in data.Clubs that is not club; if several
            // qualify the last one is used, and if none does the crest stays null and the name
            // empty.
            foreach (Club tempClub in data.Clubs)
            {
                if (tempClub != club)
                {
                    clubCrest = tempClub.TeamLogo;
                    clubName = tempClub.Name;
                }
            }

            boxList.Add(SpawnStreakColorBox(workingBoxColor, clubCrest, clubName));
        }

        GameObject SpawnStreakColorBox(Color color, Sprite clubCrest, string clubName)
        {
            // The prefab is copied under container and needs an Image on its root plus a
            // StreakColorAndLogoCell; SetActive(true) shows the copy even when the prefab itself
            // is inactive.
            var SpawnedObject = Instantiate(StreakColorBox, container.transform).GetComponent<Image>();
            SpawnedObject.color = color;
            SpawnedObject.gameObject.GetComponent<StreakColorAndLogoCell>().ClubCrest.sprite = clubCrest;
            SpawnedObject.gameObject.GetComponent<StreakColorAndLogoCell>().Tooltip.UpdateToolTipText(clubName);
            SpawnedObject.gameObject.SetActive(true);
            return SpawnedObject.gameObject;
        }

        // Destroy existing
        if (boxList.Count > 0)
        {
            foreach (GameObject go in boxList)
            {
                Destroy(go);
            }

            boxList.Clear();
        }

        if (LatestThreeMatches.Count > 0)
        {
            // Walks the list backwards from its last element and stops after MaxStreakBoxCount
            // boxes. With 5 matches and a maximum of 3, i takes 5, 4 and 3 (Count − i is 0, 1, 2),
            // spawning elements 4, 3 and 2; at i = 2 the difference is 3 and the loop ends.
            // Spawning order becomes the sibling order under container.
            for (int i = LatestThreeMatches.Count;
                 i > 0 && GameDesignData.Statistics.MaxStreakBoxCount > LatestThreeMatches.Count - i;
                 i--)
            {
                InitializeStreakColorBox(LatestThreeMatches[i - 1]);
            }
        }
    }

    /// <summary>
    /// Fills every comparison figure for the pairing, whose Key is the user's club. Home figures go
    /// to the Home fields and away figures to the Away fields, then the form rows and totals are
    /// rebuilt for the competition type.
    /// </summary>
    private void SetupStatistics(List<MatchData> StatListNew, KeyValuePair<Club, Club> targetPairing,
        EventDefinitions.Season typeOfCompetition)
    {
        // Both lines ask whether the user's club plays at home: if so it becomes home and the
        // opponent away, otherwise the roles swap.
        home = nextMatch.IsPlayingAtHome(targetPairing.Key) ? targetPairing.Key : targetPairing.Value;
        away = nextMatch.IsPlayingAtHome(targetPairing.Key) ? targetPairing.Value : targetPairing.Key;
        
        // Shows the localized league name, the club's table position and the localized word for
        // place, giving text like "<league>, 3. Place".
        TxtLeagueHome.text = SettingsService.GetLocalizedText(home.CurrentLeague.GetLeagueID().GetLocalizationKey(),
                                 LocalizationManager.Category.Words) + ", " +
                             home.CurrentLeague.GetPositionOfClub(home) + ". " + SettingsService.GetLocalizedWord("Place");
        TxtLeagueAway.text = SettingsService.GetLocalizedText(away.CurrentLeague.GetLeagueID().GetLocalizationKey(),
                                 LocalizationManager.Category.Words) + ", " +
                             away.CurrentLeague.GetPositionOfClub(away) + ". " + SettingsService.GetLocalizedWord("Place");

        ListOrderers.Kickers.GetOrderedList(home.Kickers, ListOrderers.Kickers.OrderAttribute.Strength, true);
        ListOrderers.Kickers.GetOrderedList(away.Kickers, ListOrderers.Kickers.OrderAttribute.Strength, true);

        TxtHomeStrength.text = home.GetDisplayValue(
            CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength,
            CoreSystem.StrengthTypes.DefaultStrength);
        TxtAwayStrength.text = away.GetDisplayValue(
            CoreSystem.ClubStrengthDisplayTypes.AverageSquadStrength,
            CoreSystem.StrengthTypes.DefaultStrength);

        TxtHomeTotalMarketWorth.text = GUIUtilities.ConvertDecimalToString(home.GetClubKickerMarketworth());
        TxtAwayTotalMarketWorth.text = GUIUtilities.ConvertDecimalToString(away.GetClubKickerMarketworth());
        // Market worths are converted to float only for the slider; the texts use the original
        // values.
        this.CenterBarTMW.value = GetCenterBarPositionPercent((float)home.GetClubKickerMarketworth(),
            (float)away.GetClubKickerMarketworth());

        TxtHomeAvgMarketWorth.text = GUIUtilities.ConvertDecimalToString(
            ClubCalculator.GetAverageClubKickersWorth(home));
        TxtAwayAvgMarketWorth.text = GUIUtilities.ConvertDecimalToString(
            ClubCalculator.GetAverageClubKickersWorth(away));
        this.CenterBarAMW.value = GetCenterBarPositionPercent(
            (float)ClubCalculator.GetAverageClubKickersWorth(home),
            (float)ClubCalculator.GetAverageClubKickersWorth(away));

        // "F1" keeps one decimal place, so an average of 24.36 is shown as "24.4".
        TxtHomeAvgAge.text = home.GetAverageKickerAge().ToString("F1");
        TxtAwayAvgAge.text = away.GetAverageKickerAge().ToString("F1");
        this.CenterBarAAge.value =
            GetCenterBarPositionPercent((float)home.GetAverageKickerAge(), (float)away.GetAverageKickerAge());

        // The user's club shows its selected lineup; for the other club a lineup comes from
        // Utils.KIHelper.GetRandomPlayStyleBasedLineUp on each call.
        LineUp hLineup = home == gameManager.GetClubOfCurrentUser()
            ? home.Coach.PlayStyle.SelectedLineUp
            : Utils.KIHelper.GetRandomPlayStyleBasedLineUp(home);
        // Fallback strengths of 1 apply when a lineup has no kickers; with both lineups empty the
        // slider sits at 1 / (1 + 1) = 0.5.
        var bestAttributeValue1 = 1;
        var bestAttributeValue2 = 1;
        if (hLineup.GetKickerCount() > 0)
        {
            // Takes the first element of this lineup's field kickers once null slots are removed
            // and the rest ordered; indexing [0] requires at least one non-null field kicker when
            // GetKickerCount is positive.
            var curKicker = ListOrderers.Kickers
                .GetOrderedList(
                    hLineup.GetAllFieldKickers()
                        .Select(x => x.Key)
                        .Where(x => x != null).ToList(),
                    hLineup,
                    true
                )[0];
            // Maps each field kicker to the position it holds, so the shown value is for that
            // position, while the slider below uses the plain Strength property.
            var FieldKickerToPositionDict = hLineup.GetFieldKickerToPositionDict();

            var curKickerStrengthTextColor = Color.black;
            TxtHomeStrongestKicker.text = curKicker.LastName;
            // TextMeshPro rich text: ToHtmlStringRGB returns the hex colour without '#', which the
            // format string adds, and the value is shown in bold black.
            TxtHomeStrongestKicker.GetComponent<UIHoverToolTip>().UpdateToolTipText(
                $"{curKicker.LastName} ({curKicker.newPosition.ToString()} | <b><color=#{ColorUtility.ToHtmlStringRGB(curKickerStrengthTextColor)}>{curKicker.GetDisplayValue(FieldKickerToPositionDict[curKicker])}</color></b>)"
            );
            TxtHomeStrongestKickerPositionAndStrength.text =
                $" ({curKicker.newPosition.ToString()} | <color=#{ColorUtility.ToHtmlStringRGB(curKickerStrengthTextColor)}>{curKicker.GetDisplayValue(FieldKickerToPositionDict[curKicker])}</color> )";
            bestAttributeValue1 = curKicker.Strength;
        }

        LineUp aLineup = away == gameManager.GetClubOfCurrentUser()
            ? away.Coach.PlayStyle.SelectedLineUp
            : Utils.KIHelper.GetRandomPlayStyleBasedLineUp(away);
        // Same lookup as for the home side, writing to the Away fields and bestAttributeValue2.
        if (aLineup.GetKickerCount() > 0)
        {
            var curKicker = ListOrderers.Kickers
                .GetOrderedList(
                    aLineup.GetAllFieldKickers()
                        .Select(x => x.Key)
                        .Where(x => x != null).ToList(),
                    aLineup,
                    true
                )[0];
            var FieldKickerToPositionDict = aLineup.GetFieldKickerToPositionDict();

            var curKickerStrengthTextColor = Color.black;
            TxtAwayStrongestKicker.text = curKicker.LastName;
            TxtAwayStrongestKicker.GetComponent<UIHoverToolTip>().UpdateToolTipText(
                $"{curKicker.LastName} ({curKicker.newPosition.ToString()} | <b><color=#{ColorUtility.ToHtmlStringRGB(curKickerStrengthTextColor)}>{curKicker.GetDisplayValue(FieldKickerToPositionDict[curKicker])}</color></b>)"
            );
            TxtAwayStrongestKickerPositionAndStrength.text =
                $" ({curKicker.newPosition.ToString()} | <color=#{ColorUtility.ToHtmlStringRGB(curKickerStrengthTextColor)}>{curKicker.GetDisplayValue(FieldKickerToPositionDict[curKicker])}</color> )";
            bestAttributeValue2 = curKicker.Strength;
        }

        // Both strengths are ints and convert implicitly to float for the slider calculation.
        CenterBarSK.value = GetCenterBarPositionPercent(bestAttributeValue1, bestAttributeValue2);

        // Each figure is read once and reused for both its text and its slider.
        float hStamina = home.GetAverageCondition();
        float hFreshness = home.GetAverageFreshness();
        float hTrust = home.GetTeamTrust();
        float hMood = home.Mood;
        float hWillToWin = home.WillToWin;
        float hRespect = home.GetTeamRespect();
        float aStamina = away.GetAverageCondition();
        float aFreshness = away.GetAverageFreshness();
        float aTrust = away.GetTeamTrust();
        float aMood = away.Mood;
        float aWillToWin = away.WillToWin;
        float aRespect = away.GetTeamRespect();

        // Default float formatting, so these texts have no fixed number of decimals.
        TxtHomeStamina.text = hStamina.ToString();
        TxtAwayStamina.text = aStamina.ToString();
        this.CenterBarST.value = GetCenterBarPositionPercent(hStamina, aStamina);

        TxtHomeFreshness.text = hFreshness.ToString();
        TxtAwayFreshness.text = aFreshness.ToString();
        this.CenterBarFRSH.value = GetCenterBarPositionPercent(hFreshness, aFreshness);

        // The PlayValue texts and slider show team trust.
        TxtHomePlayValue.text = hTrust.ToString();
        TxtAwayPlayValue.text = aTrust.ToString();
        this.CenterBarPV.value = GetCenterBarPositionPercent(hTrust, aTrust);

        TxtHomeMood.text = hMood.ToString();
        TxtAwayMood.text = aMood.ToString();
        this.CenterBarMood.value = GetCenterBarPositionPercent(hMood, aMood);

        TxtHomeWillToWin.text = hWillToWin.ToString();
        TxtAwayWillToWin.text = aWillToWin.ToString();
        this.CenterBarWtW.value = GetCenterBarPositionPercent(hWillToWin, aWillToWin);

        TxtHomeRespect.text = hRespect.ToString();
        TxtAwayRespect.text = aRespect.ToString();
        this.CenterBarRPT.value = GetCenterBarPositionPercent(hRespect, aRespect);

        // The coach icons follow the home/away order used for the other figures.
        if (home == gameManager.GetClubOfCurrentUser())
        {
            HomeCoachImg.sprite = UserSpr;
            AwayCoachImg.sprite = ComputerSpr;
        }
        else
        {
            HomeCoachImg.sprite = ComputerSpr;
            AwayCoachImg.sprite = UserSpr;
        }

        // Both sides pass ELocation.Both, so the location parameter of BuildStreakColorBoxes has
        // no effect from here.
        BuildStreakColorBoxes(home, CWLeagueTableView.ELocation.Both, StreakContainerHome, true,
            typeOfCompetition);
        BuildStreakColorBoxes(away, CWLeagueTableView.ELocation.Both, StreakContainerAway, false,
            typeOfCompetition);
        // The true argument sends the counts to the Home texts; when it is left out the Away texts
        // are written.
        SetClubWinsCount(home, typeOfCompetition, true);
        SetClubWinsCount(away, typeOfCompetition);
        GetCenterBarPositionPercent(1f, 2f);
    }

    /// <summary>
    /// Returns b / (a + b), the away side's share, written as ((sum + difference) / 2) / sum. For
    /// example, home 30 and away 10 give sum 40 and difference −20; (40 − 20) / 2 = 10, and 10 / 40
    /// = 0.25. Equal values give 0.5.
    /// </summary>
    private float GetCenterBarPositionPercent(float a, float b)
    {
        // Cannot divide by zero
        if (a == 0f && b == 0f)
        {
            return 0.5f;
        }

        float sum = a + b;
        float difference = b - a;

        return ((sum + difference) / 2) / sum;
    }

    /// <summary>
    /// Counts club's wins, draws and losses in the latest statistics of the chosen competition,
    /// passing 0 for both count arguments of GetLastMatchesOfClub. For any other type the list
    /// stays empty, so all three totals read 0.
    /// </summary>
    private void SetClubWinsCount(Club club, EventDefinitions.Season typeOfCompetition, bool home = false)
    {
        var LatestMatches = new List<MatchData>();

        if (typeOfCompetition == EventDefinitions.Season.MatchLeague)
        {
            LatestMatches = club.CurrentLeague.LatestStatistics.GetLastMatchesOfClub(club, 0, 0,
                CWLeagueTableView.ELocation.Both);
        }
        else if (typeOfCompetition == EventDefinitions.Season.MatchAmCup)
        {
            LatestMatches = GameManager.Instance.CompetitionMgr.theAMCup.LatestStatistics
                .GetLastMatchesOfClub(club, 0, 0, CWLeagueTableView.ELocation.Both);
        }
        else if (typeOfCompetition == EventDefinitions.Season.MatchNatCup)
        {
            LatestMatches = GameManager.Instance.CompetitionMgr.TheNatCup.LatestStatistics.GetLastMatchesOfClub(club,
                0, 0, CWLeagueTableView.ELocation.Both);
        }

        int winsCount = 0, lossesCount = 0, drawsCount = 0;

        if (LatestMatches.Count > 0)
        {
            // Iterates backwards, but the order does not affect the totals; a null Winner counts
            // as a draw, as in the form boxes.
            for (int i = LatestMatches.Count; i > 0; i--)
            {
                if (LatestMatches[i - 1].Winner == null)
                {
                    drawsCount++;
                }
                else if (LatestMatches[i - 1].Winner == club)
                {
                    winsCount++;
                }
                else
                {
                    lossesCount++;
                }
            }
        }

        // Home selects which set of total texts is written; the other side's texts are filled by
        // the second call.
        if (home)
        {
            TxtHomeWinsTotal.text = winsCount.ToString();
            TxtHomeLossesTotal.text = lossesCount.ToString();
            TxtHomeDrawsTotal.text = drawsCount.ToString();
        }
        else
        {
            TxtAwayWinsTotal.text = winsCount.ToString();
            TxtAwayLossesTotal.text = lossesCount.ToString();
            TxtAwayDrawsTotal.text = drawsCount.ToString();
        }
    }
}
