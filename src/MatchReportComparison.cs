/*
 * Fills a match report panel that compares two clubs side by side: crests, names, score, league
 * positions and seven stat rows held in `_compareRows`. Awake reads the user's match and puts the
 * club at index 0 of the match data on the left. When auto-calculation is on, it runs
 * UpdateClubComparison before pushing values to the GUI. Chances and fouls are counted from
 * recorded shots and fouls. Ball control, tackle quota, pass quota and running distance are
 * random, either set once for an automated game or nudged in small steps on each live update. All
 * figures live on the shared MatchComparisonData object, so each live step builds on the last, and
 * ColoringBars paints the bars after every GUI refresh.
 */
using Clubs;
using Enums.MatchDay;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static GameManager;
using static GUIUtilities;
using static SMUtils;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MatchReportComparison : MonoBehaviour
{
    public Image leftBackground;
    public Image rightBackground;
    /// <summary>
    /// Public so outside code can clear it; a false value makes the next
    /// SubmitClubComparisonDataToGUI call repaint the club backgrounds.
    /// </summary>
    public bool ExternColorSet;
    /// <summary>
    /// Divisor for the per-call running distance in live updates. Awake resets it to 0, and only
    /// the live path of UpdateFakeRunPerformance uses it.
    /// </summary>
    public int TotalMatchMinutes;
    [SerializeField] private Image _leftClubCrest;
    [SerializeField] private Image _rightClubCrest;
    [SerializeField] private TextMeshProUGUI scoreText;
    [SerializeField] private TextMeshProUGUI _leftClubName;
    [SerializeField] private TextMeshProUGUI _rightClubName;
    [SerializeField] private TextMeshProUGUI leftLeagueData;
    [SerializeField] private TextMeshProUGUI rightLeagueData;
    /// <summary>
    /// Indexed by position in SubmitClubComparisonDataToGUI, so it needs at least seven entries in
    /// the fixed order: goals, chances, ball control, tackle quota, fouls, pass quota and run
    /// performance.
    /// </summary>
    [SerializeField] private CompareRow[] _compareRows;
    /// <summary>
    /// Lower bound for the goal, chance and foul bar scales. A larger total replaces it, so fill
    /// fractions stay at or below 1.
    /// </summary>
    [SerializeField] private int defaultMaxBarValue = 10;
    /// <summary>
    /// Lower bound, in the same unit as the "km" labels, for the running distance bar scale in
    /// automated games.
    /// </summary>
    [SerializeField] private int defaultRunPerformanceMaxBarValue = 100;
    [SerializeField] private Color greenBarColor;
    [SerializeField] private Color redBarColor;
    [SerializeField] private Color grayBarColor;

    private User _curUser;
    private MatchEngineProcessor _mep;
    private Club _userClub;
    private Club _enemyClub;
    private Club leftClub;
    private Club rightClub;

    private bool areBackgroundColorsSet;

    private MatchData matchDayData;

    /// <summary>
    /// Shared with the match manager's match day data. Values written here persist between calls,
    /// and the live stat steps read their previous values from it.
    /// </summary>
    private MatchComparisonData _matchComparisonDataRef;

    private void Awake()
    {
        TotalMatchMinutes = 0;
        _curUser = Instance.GetCurrentUser();
        _userClub = Instance.GetClubOfCurrentUser();
        matchDayData = Instance.MatchMgr.UserMatchData;
        // Assumes exactly two clubs: if the user sits at index 0 the opponent is at 1, otherwise
        // at 0.
        _enemyClub = matchDayData.Clubs[matchDayData.GetUserClubIndex() == 0 ? 1 : 0];
        areBackgroundColorsSet = false;
        _matchComparisonDataRef = Instance.MatchMgr.MatchDayData.MatchComparisonDataObj;
        // Must run before any stat counting, because the counters compare each shot, tackle and
        // foul against leftClub.
        SetLeftAndRightClubs();
        if (!Instance.MatchMgr.IsAutoCalculateOn)
        {
            SubmitClubComparisonDataToGUI();
            return;
        }

        // Auto-calculated matches get one full automated pass: no overtime, and the random stats
        // are set in one go rather than stepped.
        UpdateClubComparison(false, true);
        SubmitClubComparisonDataToGUI();
    }

    /// <summary>
    /// Puts the club at index 0 of the match data on the left, so the left side lines up with
    /// Goals[0] and the right with Goals[1].
    /// </summary>
    private void SetLeftAndRightClubs()
    {
        if (matchDayData.Clubs[0] == _userClub)
        {
            leftClub = _userClub;
            rightClub = _enemyClub;
            return;
        }

        rightClub = _userClub;
        leftClub = _enemyClub;
    }

    /// <summary>
    /// The user's club gets the color returned for false and the opponent the one returned for
    /// true, on whichever side each sits.
    /// </summary>
    private void SetClubBackgrounds()
    {
        leftBackground.color = leftClub == _userClub ? GetEnemyOrUserColor(false) : GetEnemyOrUserColor(true);
        rightBackground.color = rightClub == _userClub ? GetEnemyOrUserColor(false) : GetEnemyOrUserColor(true);
    }
    
    /// <summary>
    /// Only reads the stored comparison data and writes it to labels, bars and colors; it never
    /// recomputes stats, so UpdateClubComparison must run first for fresh values.
    /// </summary>
    public void SubmitClubComparisonDataToGUI()
    {
        _leftClubCrest.overrideSprite = leftClub.TeamLogo;
        _leftClubName.text = leftClub.Name;
        _rightClubCrest.overrideSprite = rightClub.TeamLogo;
        _rightClubName.text = rightClub.Name;

        // The score label is optional and is skipped when unassigned.
        if (scoreText)
        {
            scoreText.text = matchDayData.Goals[0] + " : " + matchDayData.Goals[1];
        }

        // Builds text such as "<localized league>, 3. <localized Place>" from the club's league
        // and its table position.
        leftLeagueData.text = SettingsService.GetLocalizedText(leftClub.CurrentLeague.GetLeagueID().GetLocalizationKey(),
                                  LocalizationManager.Category.Words) + ", " +
                              leftClub.CurrentLeague.GetPositionOfClub(leftClub) + ". " +
                              SettingsService.GetLocalizedWord("Place");

        rightLeagueData.text = SettingsService.GetLocalizedText(rightClub.CurrentLeague.GetLeagueID().GetLocalizationKey(),
                                   LocalizationManager.Category.Words) + ", " +
                               rightClub.CurrentLeague.GetPositionOfClub(rightClub) + ". " +
                               SettingsService.GetLocalizedWord("Place");

        // Backgrounds are repainted when either flag is false; both are then set, so repeated
        // refreshes keep the colors unless ExternColorSet is cleared from outside.
        if (!areBackgroundColorsSet || !ExternColorSet)
        {
            SetClubBackgrounds();
            areBackgroundColorsSet = true;
            ExternColorSet = true;
        }

        _compareRows[0].LeftBarValue.text = matchDayData.Goals[0].ToString();
        _compareRows[0].RightBarValue.text = matchDayData.Goals[1].ToString();
        _compareRows[1].LeftBarValue.text = _matchComparisonDataRef.leftChances.ToString();
        _compareRows[2].LeftBarValue.text = _matchComparisonDataRef.leftBallcontrol + "%";
        _compareRows[3].LeftBarValue.text = _matchComparisonDataRef.leftTackleQuota + "%";
        _compareRows[4].LeftBarValue.text = _matchComparisonDataRef.leftFouls.ToString();
        _compareRows[5].LeftBarValue.text = _matchComparisonDataRef.leftPassQuota + "%";
        _compareRows[6].LeftBarValue.text = _matchComparisonDataRef.leftRunPerf.ToString("F1") + " km";

        _compareRows[1].RightBarValue.text = _matchComparisonDataRef.rightChances.ToString();
        _compareRows[2].RightBarValue.text = _matchComparisonDataRef.rightBallcontrol + "%";
        _compareRows[3].RightBarValue.text = _matchComparisonDataRef.rightTackleQuota + "%";
        _compareRows[4].RightBarValue.text = _matchComparisonDataRef.rightFouls.ToString();
        _compareRows[5].RightBarValue.text = _matchComparisonDataRef.rightPassQuota + "%";
        _compareRows[6].RightBarValue.text = _matchComparisonDataRef.rightRunPerf.ToString("F1") + " km";

        // Row 0's CenterBar alone picks the mode here. Null means two separate fill bars per row;
        // otherwise one slider per row. ColoringBars, by contrast, checks each row's own
        // CenterBar.
        if (_compareRows[0].CenterBar == null)
        {
            // Counts are scaled by their max bar value and percentages by 100. For example, 3
            // goals against the default scale of 10 fills 0.3 of the bar.
            _compareRows[0].LeftBar.SetForegroundFillBar((float)matchDayData.Goals[0] / _matchComparisonDataRef.goalMaxBarValue);
            _compareRows[0].RightBar.SetForegroundFillBar((float)matchDayData.Goals[1] / _matchComparisonDataRef.goalMaxBarValue);
            _compareRows[1].LeftBar.SetForegroundFillBar((float)_matchComparisonDataRef.leftChances / _matchComparisonDataRef.chancesMaxBarValue);
            _compareRows[2].LeftBar.SetForegroundFillBar(_matchComparisonDataRef.leftBallcontrol / 100f);
            _compareRows[3].LeftBar.SetForegroundFillBar(_matchComparisonDataRef.leftTackleQuota / 100f);
            _compareRows[4].LeftBar.SetForegroundFillBar((float)_matchComparisonDataRef.leftFouls / _matchComparisonDataRef.foulsMaxBarValue);
            _compareRows[5].LeftBar.SetForegroundFillBar(_matchComparisonDataRef.leftPassQuota / 100f);
            // Both run bars share runPerfHighest as scale, so the larger distance fills
            // proportionally more.
            _compareRows[6].LeftBar.SetForegroundFillBar(_matchComparisonDataRef.leftRunPerf / _matchComparisonDataRef.runPerfHighest);
            _compareRows[1].RightBar.SetForegroundFillBar((float)_matchComparisonDataRef.rightChances / _matchComparisonDataRef.chancesMaxBarValue);
            _compareRows[2].RightBar.SetForegroundFillBar(_matchComparisonDataRef.rightBallcontrol / 100f);
            _compareRows[3].RightBar.SetForegroundFillBar(_matchComparisonDataRef.rightTackleQuota / 100f);
            _compareRows[4].RightBar.SetForegroundFillBar((float)_matchComparisonDataRef.rightFouls / _matchComparisonDataRef.foulsMaxBarValue);
            _compareRows[5].RightBar.SetForegroundFillBar(_matchComparisonDataRef.rightPassQuota / 100f);
            _compareRows[6].RightBar.SetForegroundFillBar(_matchComparisonDataRef.rightRunPerf / _matchComparisonDataRef.runPerfHighest);
        }
        else
        {
            // Each slider shows the right side's share of the combined value, so 0.5 means a tie.
            _compareRows[0].CenterBar.value =
                GetCenterBarPositionPercent(matchDayData.Goals[0], matchDayData.Goals[1]);
            _compareRows[1].CenterBar.value =
                GetCenterBarPositionPercent(_matchComparisonDataRef.leftChances, _matchComparisonDataRef.rightChances);
            _compareRows[2].CenterBar.value =
                GetCenterBarPositionPercent(_matchComparisonDataRef.leftBallcontrol,
                    _matchComparisonDataRef.rightBallcontrol);
            _compareRows[3].CenterBar.value =
                GetCenterBarPositionPercent(_matchComparisonDataRef.leftTackleQuota,
                    _matchComparisonDataRef.rightTackleQuota);
            _compareRows[4].CenterBar.value =
                GetCenterBarPositionPercent(_matchComparisonDataRef.leftFouls, _matchComparisonDataRef.rightFouls);
            _compareRows[5].CenterBar.value =
                GetCenterBarPositionPercent(_matchComparisonDataRef.leftPassQuota,
                    _matchComparisonDataRef.rightPassQuota);
            _compareRows[6].CenterBar.value =
                GetCenterBarPositionPercent(_matchComparisonDataRef.leftRunPerf, _matchComparisonDataRef.rightRunPerf);

        }

        ColoringBars();
    }

    /// <summary>
    /// Returns b / (a + b) by way of (sum + diff) / 2 / sum. For example, a = 2 and b = 6 give sum
    /// 8 and diff 4, so (8 + 4) / 2 / 8 = 0.75. Two zeros return 0.5 to avoid dividing by zero.
    /// </summary>
    private float GetCenterBarPositionPercent(float a, float b)
    {
        if (a == 0 && b == 0)
        {
            return .5f;
        }

        float sum = a + b;
        float diff = b - a;
        return (sum + diff) / 2 / sum;
    }

    /// <summary>
    /// Recomputes every stat on the shared comparison data. _mep is fetched first because the live
    /// helpers read tactics and strength caches from it. The goal scale is set before the abort
    /// check, so an aborted match still gets it, and the method then stops before touching other
    /// stats. Chances and fouls are zeroed and recounted from the full lists on each call. Ball
    /// control, tackle and pass quotas are not reset, so the live path steps them from their stored
    /// values. The order of steps must be kept: the max values are derived after the counts they
    /// scale.
    /// </summary>
    public void UpdateClubComparison(bool isInOvertime, bool isAutomatedGame)
    {
        _mep = Select<MatchEngineProcessor>().Value;
        _matchComparisonDataRef.goalMaxBarValue = GetGoalMaxBarValue();
        if (matchDayData.MatchAbort.Key)
        {
            SubmitClubComparisonDataToGUI();
            return;
        }

        _matchComparisonDataRef.leftChances = 0;
        _matchComparisonDataRef.rightChances = 0;
        GetChances(ref _matchComparisonDataRef.leftChances, ref _matchComparisonDataRef.rightChances);
        UpdateFakeBallPossession(isAutomatedGame);
        SetFakeTackleQuota(ref _matchComparisonDataRef.leftTackleQuota, ref _matchComparisonDataRef.rightTackleQuota, isAutomatedGame);
        _matchComparisonDataRef.leftFouls = 0;
        _matchComparisonDataRef.rightFouls = 0;
        GetFouls(ref _matchComparisonDataRef.leftFouls, ref _matchComparisonDataRef.rightFouls);
        GetFakePassQuota(ref _matchComparisonDataRef.leftPassQuota, ref _matchComparisonDataRef.rightPassQuota, isAutomatedGame);
        _matchComparisonDataRef.chancesMaxBarValue = GetChancesMaxBarValue(_matchComparisonDataRef.leftChances + _matchComparisonDataRef.rightChances);
        _matchComparisonDataRef.foulsMaxBarValue = GetFoulsMaxBarValue(_matchComparisonDataRef.rightFouls + _matchComparisonDataRef.leftFouls);
        // The live path adds running distance per call using TotalMatchMinutes as divisor, so that
        // field should hold the match length before live updates.
        UpdateFakeRunPerformance(TotalMatchMinutes, isInOvertime, isAutomatedGame);
        // The larger of the two run scales becomes the common scale used for both run bars.
        _matchComparisonDataRef.runPerfHighest = _matchComparisonDataRef.runPerfLeftMaxBarValue > _matchComparisonDataRef.runPerfRightMaxBarValue ?
            _matchComparisonDataRef.runPerfLeftMaxBarValue
            : _matchComparisonDataRef.runPerfRightMaxBarValue;
    }

    /// <summary>
    /// Adds onto the incoming values, which the caller zeroes. Any shot whose shooter's current
    /// club is not leftClub counts for the right side.
    /// </summary>
    private void GetChances(ref int leftChances, ref int rightChances)
    {
        foreach (MatchData.Shot shot in matchDayData.Shots)
        {
            if (shot.Shooter.CurrentClub == leftClub)
                leftChances++;
            else
                rightChances++;
        }
    }

    /// <summary>
    /// Adds won tackles per side onto the incoming values, then turns them into rounded
    /// percentages. For example, 1 and 2 wins give 33.3 and 66.7, which round to 33 and 67. Any
    /// one-point rounding gap is absorbed by the left side, and with no tackles the counts are
    /// returned unchanged.
    /// </summary>
    private void GetTackleQuota(ref int leftTackleQuota, ref int rightTackleQuota)
    {
        foreach (MatchData.Tackle tackle in matchDayData.Tackles)
        {
            if (tackle.ClubOfWinner == leftClub)
                leftTackleQuota++;
            else
                rightTackleQuota++;
        }

        float normalizer = leftTackleQuota + rightTackleQuota;
        if (normalizer <= 0)
            return;

        leftTackleQuota = Mathf.RoundToInt(leftTackleQuota / normalizer * 100);
        rightTackleQuota = Mathf.RoundToInt(rightTackleQuota / normalizer * 100);

        if (leftTackleQuota + rightTackleQuota > 100)
        {
            leftTackleQuota--;
            return;
        }

        if (leftTackleQuota + rightTackleQuota < 100)
            leftTackleQuota++;
    }

    /// <summary>
    /// Same counting scheme as GetChances, keyed on the club stored on each foul.
    /// </summary>
    private void GetFouls(ref int leftFouls, ref int rightFouls)
    {
        foreach (MatchData.Foul foul in matchDayData.Fouls)
        {
            if (foul.Club == leftClub)
                leftFouls++;
            else
                rightFouls++;
        }
    }

    /// <summary>
    /// Uses total goals as the scale once it exceeds the default. For example, 4 + 8 = 12 &gt; 10
    /// gives 12, so the bars fill 4/12 and 8/12.
    /// </summary>
    private int GetGoalMaxBarValue()
    {
        int result = defaultMaxBarValue;
        if (matchDayData.Goals[0] + matchDayData.Goals[1] > defaultMaxBarValue)
            result = matchDayData.Goals[0] + matchDayData.Goals[1];
        return result;
    }

    private int GetChancesMaxBarValue(int totalChances)
    {
        int result = defaultMaxBarValue;
        if (totalChances > defaultMaxBarValue)
            result = totalChances;
        return result;
    }

    private int GetFoulsMaxBarValue(int totalFouls)
    {
        int result = defaultMaxBarValue;
        if (totalFouls > defaultMaxBarValue)
            result = totalFouls;
        return result;
    }

    /// <summary>
    /// For example, a top distance of 112.3 exceeds the default 100 and becomes the scale; 95.0
    /// would keep 100.
    /// </summary>
    private float GetRunPerformanceMaxBarValue(float maxRunPerf)
    {
        float result = defaultRunPerformanceMaxBarValue;
        if (maxRunPerf > defaultRunPerformanceMaxBarValue)
            result = maxRunPerf;
        return result;
    }

    /// <summary>
    /// Colors are from the user's point of view in slider mode and from the left side's in bar
    /// mode. In both modes fouls are inverted, since fewer fouls counts as better.
    /// </summary>
    private void ColoringBars()
    {
        foreach (CompareRow row in _compareRows)
        {
            // True when the user is on the right; for fouls it is flipped, so having fewer fouls
            // reads as winning.
            bool isUser = rightClub == _userClub;
            if (row.Type == CompareRowType.Fouls)
                isUser = !isUser;
            if (row.CenterBar != null)
            {
                // An exact 0.5 is what GetCenterBarPositionPercent returns for equal values or two
                // zeros.
                if (row.CenterBar.value == .5f)
                {
                    row.RightBar.ForegroundFillBar.color = grayBarColor;
                    row.LeftBar.ForegroundFillBar.color = grayBarColor;
                }
                else if (row.CenterBar.value < .5f)
                {
                    // Below 0.5 the left side leads. For example, with the user on the right and
                    // chances of 6 to 2, the value is 0.25, so both bars turn red.
                    row.RightBar.ForegroundFillBar.color = isUser ? redBarColor : greenBarColor;
                    row.LeftBar.ForegroundFillBar.color = isUser ? redBarColor : greenBarColor;
                }
                else
                {
                    row.RightBar.ForegroundFillBar.color = isUser ? greenBarColor : redBarColor;
                    row.LeftBar.ForegroundFillBar.color = isUser ? greenBarColor : redBarColor;
                }
            }
            else if ((row.Type != CompareRowType.Fouls && row.LeftBar.ForegroundFillBar.fillAmount > row.RightBar.ForegroundFillBar.fillAmount)
                     || (row.Type == CompareRowType.Fouls && row.LeftBar.ForegroundFillBar.fillAmount < row.RightBar.ForegroundFillBar.fillAmount))
            {
                // Bar mode colors by side rather than by user: the leading left side is green and
                // the right red.
                row.RightBar.ForegroundFillBar.color = redBarColor;
                row.LeftBar.ForegroundFillBar.color = greenBarColor;
            }
            else if (row.LeftBar.ForegroundFillBar.fillAmount == row.RightBar.ForegroundFillBar.fillAmount)
            {
                row.RightBar.ForegroundFillBar.color = grayBarColor;
                row.LeftBar.ForegroundFillBar.color = grayBarColor;
            }
            else
            {
                row.LeftBar.ForegroundFillBar.color = redBarColor;
                row.RightBar.ForegroundFillBar.color = greenBarColor;
            }
        }
    }

    /// <summary>
    /// In automated games it sets the split once; in live games it steps the stored split by 2
    /// points per call.
    /// </summary>
    private void SetFakeTackleQuota(ref int leftTackleQuota, ref int rightTackleQuota, bool isAutomatedGame)
    {
        float randomWin;
        if (isAutomatedGame)
        {
            // Integer range, so the result is 40 to 60 inclusive.
            randomWin = Random.Range(40, 61);
            // Values from 51 to 60 go to the stronger club directly; values from 40 to 50 go to
            // the weaker one, leaving 100 − r for the stronger. The stronger club thus always gets
            // 50 to 60. For example, r = 45 with the left stronger gives 55/45. With equal
            // strength the left side gets 100 − r.
            if (100 - randomWin < 50)
            {
                leftTackleQuota = leftClub.AverageStrength > rightClub.AverageStrength
                    ? (int)randomWin 
                    : (100 - (int)randomWin);
                rightTackleQuota = 100 - leftTackleQuota;
                return;
            }
            leftTackleQuota = leftClub.AverageStrength < rightClub.AverageStrength
                ? (int)randomWin 
                : (100 - (int)randomWin);
            rightTackleQuota = 100 - leftTackleQuota;
            return;
        }

        TacticalDefensiveTurnUpObject defensiveTurnUpTacticObject =
            _mep.ProbabilityConfigs.TacticalSettingsConfig.GetDefensiveTurnUpObject(_mep.LiveMatchDataHandler.Data
                .PlayStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedDefensiveTurnUpTactic);

        // A zero on either side means no live split exists yet, so it starts at 50/50.
        if (leftTackleQuota == 0 || rightTackleQuota == 0)
        {
            leftTackleQuota = 50;
            rightTackleQuota = 50;
        }
        
        // Each live update moves 2 points from one side to the other. The left side gains with
        // probability leftGainChance, and a side only gains while it is at 70 or below.
        randomWin = Random.Range(0f, 1f);
        // If left team stronger give him higher chance to increase his tackle quota during user turn
        float leftGainChance = _mep.CacheContainer.TeamStrengthCache[0] > _mep.CacheContainer.TeamStrengthCache[1] ? .55f 
            : _mep.CacheContainer.TeamStrengthCache[0] < _mep.CacheContainer.TeamStrengthCache[1] ? .45f 
            : .5f;

        // With the skill active, the tactic's OwnQuotaModificator shifts leftGainChance. For example, .55
        // plus .1 gives the left side a 65% chance.
        if (Instance.GetClubOfCurrentUser().ClubSkills[Clubs.Skills.ID.PressingAgainst].Progress > 0)
        {
            #region Skill_usages
            // The skill is checked on the user's club, and the modifier is added when the user is
            // on the left and subtracted when on the right, so it pushes toward the user's side
            // either way.
            leftGainChance += leftClub == _userClub
                ? defensiveTurnUpTacticObject.OwnQuotaModificator
                : -defensiveTurnUpTacticObject.OwnQuotaModificator;

            #endregion
        }

        if (randomWin <= leftGainChance && leftTackleQuota <= 70 )
        {
            leftTackleQuota += 2;
            rightTackleQuota -= 2;
            return;
        }
        // Reached when the left roll fails or the left is above 70. For example, 72/28 always
        // steps to 70/30.
        if (rightTackleQuota <= 70)
        {
            leftTackleQuota -= 2;
            rightTackleQuota += 2;
        }
    }

    /// <summary>
    /// The parameter receives isAutomatedGame from UpdateClubComparison.
    /// </summary>
    private void UpdateFakeBallPossession(bool isAutoCalc)
    {
        float randomWin;
        if (!isAutoCalc)
        {
            if (_matchComparisonDataRef.leftBallcontrol == 0 || _matchComparisonDataRef.rightBallcontrol == 0)
            {
                _matchComparisonDataRef.leftBallcontrol = 50;
                _matchComparisonDataRef.rightBallcontrol = 50;
            }
            // Drawn on every live call, even when the 1-in-4 skip below leaves possession
            // unchanged.
            randomWin = Random.Range(0f, 1f);
        // If left team stronger give him higher chance to increase his ball control
        float leftGainChance = _mep.CacheContainer.TeamStrengthCache[0] > _mep.CacheContainer.TeamStrengthCache[1] ? .55f 
            : _mep.CacheContainer.TeamStrengthCache[0] < _mep.CacheContainer.TeamStrengthCache[1] ? .45f 
            : .5f;

        // Integer range 0 to 3, so only three calls in four move possession, each time by 2 points
        // with the same 70 limit as the tackle quota.
        if (Random.Range(0, 4) < 3)
        {
            if ( randomWin <= leftGainChance && _matchComparisonDataRef.leftBallcontrol <= 70)
            {
                _matchComparisonDataRef.leftBallcontrol += 2;
                _matchComparisonDataRef.rightBallcontrol -= 2;
                return;
            }
            if (_matchComparisonDataRef.rightBallcontrol <= 70)
            {
                _matchComparisonDataRef.leftBallcontrol -= 2;
                _matchComparisonDataRef.rightBallcontrol += 2;
            }
        }
        }
        else
        {
            // Same 40 to 60 scheme as the automated tackle quota, but strength comes from
            // TeamStrengthCache instead of AverageStrength.
            randomWin = Random.Range(40, 61);
            if (100 - randomWin < 50)
            {
                _matchComparisonDataRef.leftBallcontrol = _mep.CacheContainer.TeamStrengthCache[0] > _mep.CacheContainer.TeamStrengthCache[1] 
                    ? (int)randomWin 
                    : (100 - (int)randomWin);
                _matchComparisonDataRef.rightBallcontrol = 100 - _matchComparisonDataRef.leftBallcontrol;
                return;
            }
            _matchComparisonDataRef.leftBallcontrol = _mep.CacheContainer.TeamStrengthCache[0] < _mep.CacheContainer.TeamStrengthCache[1] 
                ? (int)randomWin 
                : (100 - (int)randomWin);
            _matchComparisonDataRef.rightBallcontrol = 100 - _matchComparisonDataRef.leftBallcontrol;
        }
    }

    /// <summary>
    /// In live games the full-match distance per side is picked once and spread over the calls; in
    /// automated games the final distances are set directly.
    /// </summary>
    private void UpdateFakeRunPerformance(int totalGameTime, bool isInOvertime, bool isAutoCalc)
    {
        if (!isAutoCalc)
        {
            TacticalCommitmentObject commitmentObject =
                _mep.ProbabilityConfigs.TacticalSettingsConfig.GetCommitmentObject(_mep.LiveMatchDataHandler.Data
                    .SelectedCommitment);
            TacticalHoldingPositionObject holdingPositionObject =
                _mep.ProbabilityConfigs.TacticalSettingsConfig.GetPositionHoldingObject(_mep.LiveMatchDataHandler.Data
                    .SelectedHoldingPosition);

            // A zero left total marks the first live call, when the full-match totals are drawn.
            if (_matchComparisonDataRef.runPerfLeftMaxBarValue == 0)
            {
                // Integer range 8000 to 12000 inclusive, giving 80.00 to 120.00.
                float leftRunTotal = Random.Range(8000, 12001) / 100f;
                float rightRunTotal = Random.Range(8000, 12001) / 100f;
                // Only the left total is scaled by the tactic modifiers. For example, 100 with
                // modifiers of .05 and .05 becomes 110.
                _matchComparisonDataRef.runPerfLeftMaxBarValue += leftRunTotal + (leftRunTotal * (commitmentObject.RunPerformanceModificator + holdingPositionObject.RunPerformanceModifactior));
                _matchComparisonDataRef.runPerfRightMaxBarValue += rightRunTotal;
            }

            if (isInOvertime)
            {
                // Each overtime call grows both totals by one per-call share, so the scale keeps
                // pace with the extra distance.
                _matchComparisonDataRef.runPerfRightMaxBarValue += _matchComparisonDataRef.runPerfRightMaxBarValue / totalGameTime;
                _matchComparisonDataRef.runPerfLeftMaxBarValue += _matchComparisonDataRef.runPerfLeftMaxBarValue / totalGameTime;
            }
            
            // Each call adds total / TotalMatchMinutes. For example, 110 over 90 adds about 1.22
            // per call, so the distance reaches the total after that many calls.
            _matchComparisonDataRef.leftRunPerf += _matchComparisonDataRef.runPerfLeftMaxBarValue / totalGameTime;
            _matchComparisonDataRef.rightRunPerf += _matchComparisonDataRef.runPerfRightMaxBarValue / totalGameTime;
        }
        else
        {
            // The exclusive upper bound gives 80.00 to 119.99.
            _matchComparisonDataRef.leftRunPerf = Random.Range(8000, 12000) / 100f;
            _matchComparisonDataRef.rightRunPerf = Random.Range(8000, 12000) / 100f;
            // Both sides share one scale: the larger distance, or 100 if that is higher.
            _matchComparisonDataRef.runPerfLeftMaxBarValue = GetRunPerformanceMaxBarValue(Mathf.Max(_matchComparisonDataRef.leftRunPerf, _matchComparisonDataRef.rightRunPerf));
            _matchComparisonDataRef.runPerfRightMaxBarValue = _matchComparisonDataRef.runPerfLeftMaxBarValue;
        }
    }

    private void GetFakePassQuota(ref int leftPassQuota, ref int rightPassQuota, bool isAutomatedMatch)
    {
        if (isAutomatedMatch)
        {
            // The exclusive upper bound gives independent values of 60 to 89.
            leftPassQuota = Random.Range(60, 90);
            rightPassQuota = Random.Range(60, 90);
            return;
        }
        
        TacticalOffensiveTurnUpObject offensiveTurnUpTacticObject =
            _mep.ProbabilityConfigs.TacticalSettingsConfig.GetOffensiveTurnUpObject(_mep.LiveMatchDataHandler.Data
                .PlayStyles[_mep.LiveMatchDataHandler.Data.SelectedPlayStyle].SelectedOffensiveTurnUpTactic);

        // A zero marks the first live call. The stronger side, with ties going left, starts at 80
        // and the other at 72.
        if (leftPassQuota == 0 || rightPassQuota == 0)
        {
            leftPassQuota = _mep.CacheContainer.TeamStrengthCache[0] >= _mep.CacheContainer.TeamStrengthCache[1] 
                ? 80 
                : 72;
            rightPassQuota = leftPassQuota == 80 
                ? 72 
                : 80;
        }

        int diff = 0;
        if (Instance.GetClubOfCurrentUser().ClubSkills[Clubs.Skills.ID.BallPossessionStyle].Progress > 0)
        {
            #region Skill_usages

            // A modifier of .1 gives diff 5, so the left gains on rolls 1 to 55, a 55% chance.
            diff = Mathf.RoundToInt(offensiveTurnUpTacticObject.OwnQuotaModificator * 50);

            #endregion
        }

        // A side gains 1 when its roll passes and it is below 90; otherwise it loses 1 if above
        // 60. This keeps values within 60 to 90, and a side at 90 drops to 89.
        leftPassQuota += Random.Range(1, 101) <= 50 + diff && leftPassQuota < 90 
            ? 1 
            : leftPassQuota > 60 
                ? -1 
                : 0;

        // The right side always rolls against a flat 50% threshold; the skill diff only shifts the
        // left side's chance.
        rightPassQuota += Random.Range(1, 101) <= 50 && rightPassQuota < 90 
            ? 1 
            : rightPassQuota > 60 
                ? -1 
                : 0;
    }
    
    /// <summary>
    /// Type marks the fouls row for inverted coloring. CenterBar, when assigned, switches the row
    /// to slider display.
    /// </summary>
    [System.Serializable]
    public struct CompareRow
    {
        public string Name;
        public CompareRowType Type;
        public TextMeshProUGUI LeftBarValue;
        public TextMeshProUGUI RightBarValue;
        public CellComponentFillBar LeftBar;
        public CellComponentFillBar RightBar;
        public Slider CenterBar;
    }
}
