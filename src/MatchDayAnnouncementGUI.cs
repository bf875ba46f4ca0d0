/*
 * Fills the pre-match announcement window for the user's match and then fades it in. The Start
 * coroutine first caches the match data, the match day data, the current date and both clubs from
 * GameManager. The Init helpers all read those cached fields, so they must run after that caching.
 * The competition is read from the current date's event (AM cup, national cup, friendly,
 * relegation, otherwise league). The match counts as a home game when the user's club sits at
 * index 0. After the header layout is rebuilt and a frame has passed, the club comparison is
 * filled with the line-ups placed on the matching sides, and the canvas group is faded in.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchDayAnnouncementGUI : MonoBehaviour
{
    #region Fields

    [SerializeField] private TextMeshProUGUI StadiumName;
    [SerializeField] private TextMeshProUGUI ViewerCount;
    [SerializeField] private TextMeshProUGUI ExpectedIncome;
    [SerializeField] private TextMeshProUGUI WeatherText;
    [SerializeField] private SponsorBetGUI SponsorBetGUI;
    [SerializeField] private LineUpClubComparison Comparison;
    [SerializeField] private TextMeshProUGUI LeftClubDetails;
    [SerializeField] private TextMeshProUGUI RightClubDetails;
    [SerializeField] private TextMeshProUGUI ContentWindowHeader;
    [SerializeField] private Image SponsorImage;
    [SerializeField] private Image SponsorBackground;
    [SerializeField] private CanvasGroup CanvasGrp;
    [SerializeField] private Toggle InteractiveMatchDayToggle;

    /// <summary>
    /// These three fields are cached in Start and read by every Init helper and every is* check.
    /// </summary>
    private MatchData matchData;
    private MatchDayData matchDayData;
    private CalDate currentDate;

    /// <summary>
    /// Index 0 of matchData.Clubs is shown on the left and index 1 on the right. isHomeGame treats
    /// index 0 as the user's home side.
    /// </summary>
    private Club leftClub;
    private Club rightClub;

    #endregion

    #region Methods

    /// <summary>
    /// Unity runs an IEnumerator-returning Start as a coroutine, which lets the window wait for the
    /// layout before the comparison and fade.
    /// </summary>
    private IEnumerator Start()
    {
        matchData = GameManager.Instance.MatchMgr.UserMatchData;
        matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
        currentDate = GameManager.Instance.Calendar.GetCurrentDate();
        leftClub = matchData.Clubs[0];
        rightClub = matchData.Clubs[1];

        InitContentWindowHeader();
        InitLeagueDetails();
        InitSponsorBet();
        WeatherText.text = SettingsService.GetLocalizedWord(matchDayData.Weather.GetLocalizationKey());
        InitExpectedIncome();
        InitVisitorsCount();
        InitInteractiveMatchDayToggle();

        // The stadium always comes from Clubs[0], the home side.
        StadiumName.text = matchData.Clubs[0].Stadium.Name;

        // Waits for the header rebuild, which ends after one end-of-frame, before the comparison
        // is filled and the fade starts.
        yield return UpdateContentWindowHeaderSize();

        // The comparison takes line-ups in left/right order, so the user's line-up goes to
        // whichever side the user's club is on. The winning chance is always computed as user
        // versus enemy, whichever side that is.
        if (isHomeGame())
        {
            Comparison.UpdateClubComparison(leftClub, matchDayData.UserLineUp, rightClub, matchDayData.EnemyLineUp, LineUpGUI.CheckWinningChance(matchDayData.UserLineUp, matchDayData.EnemyLineUp));
        }
        else
        {
            Comparison.UpdateClubComparison(leftClub, matchDayData.EnemyLineUp, rightClub, matchDayData.UserLineUp, LineUpGUI.CheckWinningChance(matchDayData.UserLineUp, matchDayData.EnemyLineUp));
        }

        // Fades CanvasGrp from 0 to 1 with a duration argument of 0.3.
        yield return GUIUtilities.FadeCanvasGroup(0, 1, CanvasGrp, 0.3f);
    }

    private void InitExpectedIncome()
    {
        // Away games show "-" because income is only computed for the home side.
        if (!isHomeGame())
        {
            ExpectedIncome.text = "-";

            return;
        }

        // Income is the viewer count times the average ticket value for the home club's league
        // type. The list index is the type's integer value minus 1. For example, 20000 viewers
        // times an average of 15 gives 300000, which is formatted without cents. Decimal
        // arithmetic keeps the product exact before formatting.
        ExpectedIncome.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)matchDayData.ViewerCount * (decimal)GameDesignData.AllLeagueTicketValues.GetTicketValues()[(int)leftClub.CurrentLeague.Type - 1].TicketValuesPerType.Average(x => x.GetValue()));
    }

    private void InitVisitorsCount()
    {
        ViewerCount.text = GUIUtilities.ConvertIntToStringWithoutComma(matchDayData.ViewerCount);
    }

    private void InitSponsorBet()
    {
        // For away or friendly games the sponsor bet panel is hidden. The main sponsor's image is
        // shown with its background turned off, or the image is hidden when there is no main
        // sponsor. Home league games change nothing here.
        if (!isHomeGame() || IsFriendlyGame())
        {
            this.SponsorBetGUI.gameObject.SetActive(false);

            var sponsorManager = GameManager.Instance.SponsorMgr;

            // Both the dictionary key and a non-null GetMainSponsor are required before FaceID is
            // read.
            if (sponsorManager.AllUserSponsors.ContainsKey(Sponsor.SponsorType.Main) && sponsorManager.GetMainSponsor() != null)
            {
                SponsorImage.overrideSprite = sponsorManager.GetMainSponsor().FaceID;
                SponsorBackground.enabled = false;
            }
            else
            {
                SponsorImage.enabled = false;
            }
        }
    }

    private void InitLeagueDetails()
    {
        // League matches show the position stored in ConstantLeagueStats, which must contain both
        // clubs or the indexer throws. Cup, friendly and relegation matches ask each club's
        // current league for its live position. Both forms read as league name, ", ", position, ".
        // " and the localized "Place".
        if (!isAmCup() && !isNatCup() && !IsFriendlyGame() && !isRelegationMatch())
        {
            this.LeftClubDetails.text = SettingsService.GetLocalizedText(leftClub.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " +
                matchDayData.ConstantLeagueStats[leftClub].ToString() + ". " + SettingsService.GetLocalizedWord("Place");
            this.RightClubDetails.text = SettingsService.GetLocalizedText(rightClub.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " +
                matchDayData.ConstantLeagueStats[rightClub].ToString() + ". " + SettingsService.GetLocalizedWord("Place");
        }
        else
        {
            this.LeftClubDetails.text = SettingsService.GetLocalizedText(leftClub.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " +
                leftClub.CurrentLeague.GetPositionOfClub(leftClub).ToString() + ". " + SettingsService.GetLocalizedWord("Place");
            this.RightClubDetails.text = SettingsService.GetLocalizedText(rightClub.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " +
                rightClub.CurrentLeague.GetPositionOfClub(rightClub).ToString() + ". " + SettingsService.GetLocalizedWord("Place");
        }
    }

    private void InitContentWindowHeader()
    {
        // Each check compares the date's event with a different value, so at most one branch
        // besides the league fallback applies. Cup headers use Clubs[0]'s cup data.
        if (isAmCup())
        {
            this.ContentWindowHeader.text = SettingsService.GetLocalizedWord("AMCup") + ", " + matchData.Clubs[0].CurrentAMCup.GetLastMatchDayCount().ToString() + ". " + SettingsService.GetLocalizedWord("Matchday");
        }
        else if (isNatCup())
        {
            // The round name is derived from Clubs[0]'s last national cup match day count and its
            // nation ID.
            this.ContentWindowHeader.text = SettingsService.GetLocalizedWord("NatCup") + ", " + NatCupRoundWordingUtil.GetNatCupRoundName(matchData.Clubs[0].CurrentNatCup.GetLastMatchDayCount(), matchData.Clubs[0].Nation.ID);
        }
        else if (IsFriendlyGame())
        {
            this.ContentWindowHeader.text = SettingsService.GetLocalizedWord("FriendlyMatch");
        }
        else if (isRelegationMatch())
        {
            this.ContentWindowHeader.text = SettingsService.GetLocalizedWord("Relegation");
        }
        else
        {
            this.ContentWindowHeader.text = SettingsService.GetLocalizedWord(matchData.Clubs[0].CurrentLeague.Type.GetLocalizationKey()) + ", " +
                matchData.Clubs[0].CurrentLeague.GetLastMatchDayCount().ToString() + ". " + SettingsService.GetLocalizedWord("Matchday");
        }
    }

    private void InitInteractiveMatchDayToggle()
    {
        // isOn is set before the listener is added, so this initial assignment does not trigger
        // SetInteractiveMatchDay.
        this.InteractiveMatchDayToggle.isOn = GameManager.Instance.GetCurrentUser().userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.Match];
        // The lambda ignores the passed bool and reads the toggle itself.
        this.InteractiveMatchDayToggle.onValueChanged.AddListener(x => { SetInteractiveMatchDay(this.InteractiveMatchDayToggle); });
    }

    /// <summary>
    /// Turning the toggle on stores true in the user's Match window setting and switches
    /// auto-calculation off. Turning it off does the reverse.
    /// </summary>
    private void SetInteractiveMatchDay(Toggle toggle)
    {
        GameManager.Instance.GetCurrentUser().userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.Match] = toggle.isOn;
        GameManager.Instance.MatchMgr.IsAutoCalculateOn = !toggle.isOn;
    }

    IEnumerator UpdateContentWindowHeaderSize()
    {
        // Rebuilds the header parent's layout immediately so its size fits the new header text.
        // The parent must carry a RectTransform.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContentWindowHeader.transform.parent.GetComponent<RectTransform>());

        yield return new WaitForEndOfFrame();
    }

    private bool isAmCup()
    {
        return currentDate.Event == EventDefinitions.Season.MatchAmCup;
    }

    private bool isRelegationMatch()
    {
        return currentDate.Event == EventDefinitions.Season.MatchRelegation;
    }

    private bool isNatCup()
    {
        return currentDate.Event == EventDefinitions.Season.MatchNatCup;
    }

    private bool IsFriendlyGame()
    {
        return currentDate.Event == EventDefinitions.Season.MatchFriendly;
    }

    private bool isHomeGame()
    {
        // The user's club at index 0 makes this a home game; the stadium, expected income and
        // sponsor logic all depend on that.
        return matchData.GetUserClubIndex() == 0;
    }
    #endregion
}
