/*
 * Runs the halftime-speech popup, where the user picks one speech topic and sees how the team
 * reacts. Awake caches the live match data and starts a localization coroutine, which holds the
 * topic list hidden until the model's data-loaded event has filled the topic labels and set
 * presentationReady. Start fills the static header and wires every button. Proceeding computes the
 * reaction from a comparison table, indexed by the score situation and by a forecast from the two
 * line-ups, then reveals manager speech, reaction and result on a timer while InputBlocked is
 * true. Finishing applies any motivation change to the user's players, writes the model back and
 * either respawns the popup or hands control back to the match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using TMPro;

public class HalftimeSpeechController : MonoBehaviour, IPopUp
{
    public delegate void OnLocalizationDone();
    public static OnLocalizationDone onLocalizationDone;

    [SerializeField]
    private HalftimeSpeechModel halftimeSpeechModel;
    [SerializeField]
    private HalftimeSpeechView halftimeSpeechView;

    /// <summary>
    /// Seconds that ShowSpeech waits between its reveal steps; SkipSpeechDelay bypasses all three
    /// at once.
    /// </summary>
    [SerializeField]
    private float delayBeforeManagerSpeech;
    [SerializeField]
    private float delayAfterManagerSpeech = 1.5f;
    [SerializeField]
    private float delayAfterTeamReaction = 1.5f;

    /// <summary>
    /// Both references are resolved in Awake and read later by PreSetupGUI, the goal lookup and
    /// FinalizeAndClose, so they must not be used before Awake has run.
    /// </summary>
    private MatchLiveFeedGUI matchLiveFeedGUI;
    private LiveMatchDataHandling liveMatchData;

    public PopUpManager Manager { get; set; }

    [SerializeField]
    private Button skipSpechDelayBtn;

    /// <summary>
    /// Set by OnDataLoaded once the model has finished loading; DoLocalization polls it every frame
    /// before it shows the topic list.
    /// </summary>
    private bool presentationReady = false;
    private bool GUIInitialized = false;

    /// <summary>
    /// Handle of the running ShowSpeech coroutine, kept so SkipSpeechDelay can stop it part way
    /// through.
    /// </summary>
    private Coroutine showSpeechCoroutine;

    #region UnityMethods
    void OnEnable()
    {
        // The model event is static, so the handler is added here and removed in OnDisable to stop
        // a disabled or pooled popup from reacting to later loads.
        HalftimeSpeechModel.onDataLoaded += OnDataLoaded;
    }

    void OnDisable()
    {
        HalftimeSpeechModel.onDataLoaded -= OnDataLoaded;
    }

    void Awake()
    {
        // The live feed GUI is the source of the live match data, the scoreboard, the captain
        // lookup and the match pause control used throughout this class.
        matchLiveFeedGUI = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
        liveMatchData = matchLiveFeedGUI.MEP.LiveMatchDataHandler;
        // Started in Awake so the static labels are localized early; the coroutine then keeps
        // running until the data is ready.
        StartCoroutine(DoLocalization());
    }

    void Start()
    {
        PreSetupGUI();
    }
    #endregion UnityMethods

    #region Methods
    /// <summary>
    /// The loaded type is not inspected; the handler acts only when the model reports all loading
    /// complete, then fills the topic labels, clears the selection to -1 (none) and unblocks
    /// DoLocalization.
    /// </summary>
    void OnDataLoaded(HalftimeSpeechModel.LOAD_DATA_TYPE loadedData) {
        if (halftimeSpeechModel.LoadDataCompleted()) {
            SetSpeechTopicTexts ();
            halftimeSpeechModel.SelectedSpeechTopicIndex = -1;
            presentationReady = true;
            InitializeGUI();
        }
    }

    /// <summary>
    /// Fills everything that does not depend on the chosen topic: manager portrait, club names, the
    /// score copied from the scoreboard text, league and rank lines, logos and gradients, then
    /// wires the buttons.
    /// </summary>
    private void PreSetupGUI() {
        halftimeSpeechView.ManagerImage.overrideSprite = SettingsService.Instance.StaffPicUtils.GetManagerSprite(
            GameManager.Instance.GetCoachOfCurrentUser().iconID);

        halftimeSpeechView.TopicsPanelHomeClub.text = liveMatchData.Home.Club.Name;
        halftimeSpeechView.TopicsPanelAwayClub.text = liveMatchData.Away.Club.Name;

        halftimeSpeechView.TopicsPanelScore.text = matchLiveFeedGUI.ScoreBoardGUI.MatchScore.text;
        halftimeSpeechView.TopicsPanelHomeLeague.text = GetRankingText(liveMatchData.Home);
        halftimeSpeechView.TopicsPanelAwayLeague.text = GetRankingText(liveMatchData.Away);

        halftimeSpeechView.ClubLogoHome.sprite = liveMatchData.Home.Club.TeamLogo;
        halftimeSpeechView.ClubLogoAway.sprite = liveMatchData.Away.Club.TeamLogo;

        // The flag passed is true for the club that is not the user's, so each side's gradient
        // colour depends on whether it is the user's club.
        halftimeSpeechView.ClubGradientHome.color = liveMatchData.Home.Club.GetClubBackgroundColor(
            GameManager.Instance.GetClubOfCurrentUser() != liveMatchData.Home.Club);        
        halftimeSpeechView.ClubGradientAway.color = liveMatchData.Away.Club.GetClubBackgroundColor(
            GameManager.Instance.GetClubOfCurrentUser() != liveMatchData.Away.Club);

        // Without a captain, the error is logged and no portrait is generated; the rest of the
        // setup still runs.
        if (matchLiveFeedGUI.TacticModeGUI.KickerTab.GetCurrentCaptain () == null) {
            Debug.LogError ("HalftimeSpeechController couldn't find CurrentCaptain!");
        } else {
            halftimeSpeechView.ReactionImage.enabled = false; // Disable the Image to alleviate superimposed images
            // Use the PortraitGenerator Ressource instance for generating the current match captain's portrait
            PortraitGenerator.instance.CreatePortrait (matchLiveFeedGUI.TacticModeGUI.KickerTab.GetCurrentCaptain (),
                halftimeSpeechView.ReactionImage.transform, PortraitGenerator.PortraitSize.Medium);
        }

        // The result area shows the user's club logo, taken from the same club index used for
        // goals.
        halftimeSpeechView.ResultImage.overrideSprite = GetUserClub().TeamLogo;

        halftimeSpeechView.InitializeSpeechTopicsButtonsOutlines();
        SubscribeButtons();
    }

    public void InitializeGUI() {
        if(!GUIInitialized){
            GUIInitialized = true;
        }
    }

    void AdjustHeader(TextMeshProUGUI tmpGUI) {
    }

    /// <summary>
    /// Reached only through DoLocalization, after both the labels are localized and the model data
    /// is ready.
    /// </summary>
    private void ActivateGUI() {
        LOG.PrintSingle("Activation of localized halftime speech GUI", LOG.COLOR.green);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.SpeechTopicsContainer, true);
    }

    /// <summary>
    /// Acts only while InputBlocked is true, that is, during the reveal started by
    /// ProceedSpeechButton. ShowSpeechImmediately activates the same elements as ShowSpeech, so
    /// stopping the coroutine at any wait gives the same final layout.
    /// </summary>
    public void SkipSpeechDelay() {
        //STOP COROUTINE
        if (halftimeSpeechView.InputBlocked) {
            if (showSpeechCoroutine != null) {
                StopCoroutine (showSpeechCoroutine);
                showSpeechCoroutine = null;
            }

            // SHOW
            ShowSpeechImmediately ();
        }
    }

    /// <summary>
    /// Builds "league, position". On a league matchday the position comes from the
    /// ConstantLeagueStats snapshot plus the localized word for place, for example "4. Place". On
    /// other days it is the bare table position, for example "4".
    /// </summary>
    string GetRankingText(MatchClubCache homeOrAway) {
        string league = SettingsService.GetLocalizedText(homeOrAway.Club.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words);

        string position;
        MatchDayData matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
        if(GameManager.Instance.Calendar.GetCurrentDate().Event != EventDefinitions.Season.MatchLeague) {
            position = homeOrAway.Club.CurrentLeague.GetPositionOfClub(homeOrAway.Club).ToString();
        } else {
            position = matchDayData.ConstantLeagueStats[homeOrAway.Club] + ". " + SettingsService.Localization.GetLocalizedValue("Place", LocalizationManager.Category.Words);
        }

        return league + ", " + position;
    }

    /// <summary>
    /// Button i gets topic i, and its label is the first TextMeshProUGUI under the button's parent.
    /// Button order is therefore the topic order that SelectedSpeechTopicIndex refers to.
    /// </summary>
    private void SetSpeechTopicTexts() {
        for(int i = 0; i < halftimeSpeechView.SpeechTopicButtons.Count; i++) {
            halftimeSpeechView.SpeechTopicButtons[i].gameObject.transform.parent.GetComponentInChildren<TextMeshProUGUI>().text 
                = halftimeSpeechModel.GetSpeechTopic(i);
        }
    }

    /// <summary>
    /// Needs a selected topic; ProceedSpeechButton checks for a matching speech table before this
    /// runs.
    /// </summary>
    private void SetManagerSpeechBubbleText() {
        halftimeSpeechView.SpeechText.text = halftimeSpeechModel.GetManagerSpeech(halftimeSpeechModel.SelectedSpeechTopicIndex);
    }

    private void SetTeamReactionBubbleText() {
        halftimeSpeechView.ReactionText.text = halftimeSpeechModel.CalculatedTeamReaction.Text;
    }    

    /// <summary>
    /// Shrinks the reaction bubble when its text renders narrower than the text's preferred width.
    /// ForceMeshUpdate makes renderedWidth reflect the text set this frame. Example: text preferred
    /// 400, rendered 250, so the difference is 150; with a bubble preferred width of 450 the bubble
    /// becomes 300 wide. Wider text leaves the bubble unchanged.
    /// </summary>
    private void AdjustReactionBubbleLength() {
        LayoutElement reactionTextLayoutElement = halftimeSpeechView.ReactionText.gameObject.GetComponent<LayoutElement>();

        halftimeSpeechView.ReactionText.ForceMeshUpdate(true);
        if(halftimeSpeechView.ReactionText.renderedWidth < reactionTextLayoutElement.preferredWidth) {
            float difference = reactionTextLayoutElement.preferredWidth - halftimeSpeechView.ReactionText.renderedWidth;

            RectTransform bubbleTransform = halftimeSpeechView.ReactionBubble.GetComponent<RectTransform>();
            LayoutElement bubbleLayoutElement = halftimeSpeechView.ReactionBubble.GetComponent<LayoutElement>();
            bubbleTransform.sizeDelta = new Vector2(bubbleLayoutElement.preferredWidth - difference, bubbleTransform.sizeDelta.y);
        }
    }

    /// <summary>
    /// Chooses the phrase by the sign of EffectOnMotivation and puts the absolute value into "{0}".
    /// Example: -3 gives the negative phrase with "3", 0 gives the neutral phrase with no number,
    /// +2 gives the positive phrase with "2".
    /// </summary>
    private void SetSpeechResultBubbleText() {
        int motivation;
        string resultText = "";
        if(halftimeSpeechModel.CalculatedTeamReaction.EffectOnMotivation < 0) {
            motivation = Mathf.Abs(halftimeSpeechModel.CalculatedTeamReaction.EffectOnMotivation);
            resultText = SettingsService.GetLocalizedText("HS_Result_negative", LocalizationManager.Category.Phrases).Replace ("{0}", motivation.ToString ());

        } else if(halftimeSpeechModel.CalculatedTeamReaction.EffectOnMotivation == 0) {
            resultText = SettingsService.GetLocalizedText("HS_Result_neutral", LocalizationManager.Category.Phrases);

        } else if(halftimeSpeechModel.CalculatedTeamReaction.EffectOnMotivation > 0) {
            motivation = halftimeSpeechModel.CalculatedTeamReaction.EffectOnMotivation;
            resultText = SettingsService.GetLocalizedText("HS_Result_positive", LocalizationManager.Category.Phrases).Replace ("{0}", motivation.ToString ());

        }

        halftimeSpeechView.ResultText.SetText(resultText, true);
    }    

    /// <summary>
    /// Each call adds listeners again, so this must run only once per instance, which it does from
    /// PreSetupGUI. The first loop covers the topic buttons plus skip and proceed, reusing an
    /// existing EventTrigger, and plays the hover sound only while the button is interactable.
    /// </summary>
    private void SubscribeButtons () {
        foreach(Button btn in new List<Button>(halftimeSpeechView.SpeechTopicButtons) { halftimeSpeechView.SkipSpeechBtn.GetButton(), halftimeSpeechView.ProceedSpeechBtn.GetButton() }) {
            var trigger = btn.gameObject.GetComponent<EventTrigger>();
            if(trigger == null) {
                trigger = btn.gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerEnter;
            entry.callback.AddListener((data) => { if(btn.interactable) SettingsService.SoundMgr.PlayOnHover(); });
            trigger.triggers.Add(entry);
        }

        foreach(Button btn in halftimeSpeechView.SpeechTopicButtons) {
            // The foreach variable is captured per iteration, so each listener passes its own
            // button.
            btn.onClick.AddListener(() => TopicButtonPressed(btn));
        }

        halftimeSpeechView.SkipSpeechBtn.GetButton().onClick.AddListener(() => SkipSpeechButton());
        halftimeSpeechView.ProceedSpeechBtn.GetButton().onClick.AddListener(() => ProceedSpeechButton());
        halftimeSpeechView.FinishSpeechBtn.onClick.AddListener(() => FinishSpeechButton());
        
        skipSpechDelayBtn.onClick.AddListener(() => SkipSpeechDelay());
    }

    private void CalculateTeamReaction() {
        halftimeSpeechModel.CalculatedTeamReaction = halftimeSpeechModel.GetTeamReaction(CalculateTeamReactionTopicIndex());
    }

    /// <summary>
    /// Looks up the comparison table for the selected topic and match importance. The row comes
    /// from the score situation and the column from the forecast, and the cell holds a 1-based
    /// reaction id. Example: trailing 0:1 gives NarrowTrail, row 2; a winning chance of 50 gives
    /// Equal, column 3; a cell value of 5 returns index 4. contenderStats is read only for logging.
    /// </summary>
    private int CalculateTeamReactionTopicIndex() {
        ContenderStats contenderStats = GameManager.Instance.MatchMgr.MatchDayData.LeagueStats[GameManager.Instance.GetClubOfCurrentUser()];
        LOG.PrintSingle("CalculateTeamReactionTopicIndex()", LOG.COLOR.lime);
        LOG.PrintSingle($"IsQuarterOfSeasonPlayed() contenderStats.Played: {contenderStats.Played}", LOG.COLOR.red);

        bool isImportantMatch = IsImportantMatch();

        HalftimeSpeechDataHolder.ComparisonTable comparisonTable = halftimeSpeechModel.ComparisonTables.Find(x => x.SpeechTopicId == halftimeSpeechModel.SelectedSpeechTopicId && x.IsImportantMatch == isImportantMatch);

        int rowIndex = ScoreSituation2RowIndex(GetScoreSituation());
        VictoryForecast victoryForecast = GetVictoryForecast();
        int columnIndex = VictoryForecast2ColumnIndex(victoryForecast);

        LOG.PrintSingle($"rowIndex = {rowIndex}", LOG.COLOR.red);
        LOG.PrintSingle($"columnIndex = {columnIndex}", LOG.COLOR.red);
        LOG.PrintSingle($"comparisonTable = {comparisonTable}", LOG.COLOR.red);
        LOG.PrintSingle($"comparisonTable.ReactionIdReferences = {comparisonTable.ReactionIdReferences}", LOG.COLOR.red);
        LOG.PrintSingle($"comparisonTable.ReactionIdReferences.Length = {comparisonTable.ReactionIdReferences.Length}", LOG.COLOR.red);

        int reactionTopicIndex = comparisonTable.ReactionIdReferences[rowIndex][columnIndex] - 1;

        LOG.PrintSingle($"CalculateTeamReactionTopicIndex(): rowIndex = {rowIndex} | columnIndex = {columnIndex} | reactionTopicIndex = {reactionTopicIndex}", LOG.COLOR.lime);

        return reactionTopicIndex;
    }

    /// <summary>
    /// Passes every user kicker's match cache, together with the signed effect, to the match's
    /// morale update.
    /// </summary>
    private void MakeResultTakeEffect() {
        List<MatchKickerCache> players = GetUserClub().Kickers.Select(x => x.MatchKicker).ToList();
        matchLiveFeedGUI.MEP.StatusUpdateModule.SetMorale(players, halftimeSpeechModel.CalculatedTeamReaction.EffectOnMotivation);
    }

    /// <summary>
    /// GetUserClubIndex selects the user's entry in Clubs; FetchGoals uses the same index into
    /// Goals.
    /// </summary>
    private Club GetUserClub() {
        return liveMatchData.MatchStats.Clubs[liveMatchData.MatchStats.GetUserClubIndex()];
    }
    #endregion Methods

    #region Checks
    /// <summary>
    /// Cup events always count as important. A relegation match counts only once the user's club
    /// has played enough league matches. The isCupMatch variable holds the combined result.
    /// </summary>
    private bool IsImportantMatch() {
        CalDate currentDate = GameManager.Instance.Calendar.GetCurrentDate();
        bool isCupMatch = IsCupMatch(currentDate.Event);
        if(!isCupMatch) {
            if (IsQuarterOfSeasonPlayed() && IsRelegationMatch(currentDate.Event)) {
                isCupMatch = true;
            }
        }

        LOG.PrintSingle("IsImportantMatch() " + isCupMatch.ToString(), LOG.COLOR.lime);
        return isCupMatch;
    }

    //Checks whether an event's a cup game
    private bool IsCupMatch(EventDefinitions.Season matchEvent) {
        var isCupMatch = (matchEvent == EventDefinitions.Season.MatchIntercontinentalCup);
        isCupMatch = isCupMatch || (matchEvent == EventDefinitions.Season.MatchSupercup);
        isCupMatch = isCupMatch || (matchEvent == EventDefinitions.Season.MatchWorldCup);
        isCupMatch = isCupMatch || (matchEvent == EventDefinitions.Season.EuropeChampionsLeague);
        isCupMatch = isCupMatch || (matchEvent == EventDefinitions.Season.MatchUEFACup);
        isCupMatch = isCupMatch || (matchEvent == EventDefinitions.Season.MatchDomesticCup);
        isCupMatch = isCupMatch || (matchEvent == EventDefinitions.Season.WorldChampionsLeague);

        LOG.PrintSingle($"IsMatchCup() matchEvent: {matchEvent} | out = " + isCupMatch.ToString(), LOG.COLOR.green);
        return isCupMatch;
    }

    //Checks whether enough matches of the season have already been played
    private bool IsQuarterOfSeasonPlayed() {
        int minMatchDaysPlayed = 9;

        ContenderStats contenderStats = GameManager.Instance.MatchMgr.MatchDayData.LeagueStats[GameManager.Instance.GetClubOfCurrentUser()];
        LOG.PrintSingle($"IsQuarterOfSeasonPlayed() contenderStats.Played: {contenderStats.Played}", LOG.COLOR.green);
        if(contenderStats.Played < minMatchDaysPlayed) {
            return false;
        }

        return true;
    }

    //Checks whether an event's a relegation game
    private bool IsRelegationMatch(EventDefinitions.Season matchEvent) {
        var isRelegationMatch = (matchEvent == EventDefinitions.Season.MatchRelegation);

        LOG.PrintSingle($"IsMatchRelegation() matchEvent: {matchEvent} | out = " + isRelegationMatch.ToString(), LOG.COLOR.green);
        return isRelegationMatch;
    }

    /// <summary>
    /// MatchStats holds two clubs at indices 0 and 1, so 1 - userClubIndex is the opponent; a user
    /// index of 1 makes 0 the opponent.
    /// </summary>
    private void FetchGoals(out int playerGoals, out int enemyGoals) {
        int userClubIndex = liveMatchData.MatchStats.GetUserClubIndex();
        playerGoals = liveMatchData.MatchStats.Goals[userClubIndex];
        enemyGoals = liveMatchData.MatchStats.Goals[1 - userClubIndex];
    }

    /// <summary>
    /// Maps the goal difference to seven bands, with anything beyond ±3 clamped to the outer band.
    /// Example: 0:4 is -4, which gives ClearTrail; 2:0 gives ComfortableLead. Every integer hits
    /// one branch.
    /// </summary>
    private ScoreSituation GetScoreSituation() {
        ScoreSituation scoreSituation = ScoreSituation.Draw;
        int playerGoals, enemyGoals;
        FetchGoals(out playerGoals, out enemyGoals);
        int goalDifference = (playerGoals - enemyGoals);

        if(goalDifference <= -3) {
            scoreSituation = ScoreSituation.ClearTrail;
        } else if(goalDifference == -2) {
            scoreSituation = ScoreSituation.DistinctTrail;
        } else if(goalDifference == -1) {
            scoreSituation = ScoreSituation.NarrowTrail;
        } else if(goalDifference == 0) {
            scoreSituation = ScoreSituation.Draw;
        } else if(goalDifference == 1) {
            scoreSituation = ScoreSituation.NarrowLead;
        } else if(goalDifference == 2) {
            scoreSituation = ScoreSituation.ComfortableLead;
        } else if(goalDifference >= 3) {
            scoreSituation = ScoreSituation.ClearLead;
        }

        LOG.PrintSingle($"GetScoreSituation()  {scoreSituation} (goalDifference: {goalDifference})", LOG.COLOR.red);
        return scoreSituation;
    }

    /// <summary>
    /// Judges the strength of the two line-ups in MatchDayData, not the current score. Bands: up to
    /// 14 Chanceless, 15-29 Outgunned, 30-44 Weaker, 45-55 Equal, 56-70 Stronger, 71-85 Superior,
    /// above that Undefeatable. Example: 60 gives Stronger.
    /// </summary>
    private VictoryForecast GetVictoryForecast() {
        VictoryForecast victoryForecast = VictoryForecast.Chanceless;

        MatchDayData matchData = GameManager.Instance.MatchMgr.MatchDayData;
        int winningChance = LineUpGUI.CheckWinningChance(matchData.UserLineUp, matchData.EnemyLineUp);

        if(winningChance <= 14) {
            victoryForecast = VictoryForecast.Chanceless;
        } else if(winningChance <= 29) {
            victoryForecast = VictoryForecast.Outgunned;
        } else if(winningChance <= 44) {
            victoryForecast = VictoryForecast.Weaker;
        } else if(winningChance <= 55) {
            victoryForecast = VictoryForecast.Equal;
        } else if(winningChance <= 70) {
            victoryForecast = VictoryForecast.Stronger;
        } else if(winningChance <= 85) {
            victoryForecast = VictoryForecast.Superior;
        } else {
            victoryForecast = VictoryForecast.Undefeatable;
        }

        LOG.PrintSingle($"GetVictoryForecast()  {victoryForecast} (winningChance: {winningChance})", LOG.COLOR.red);
        return victoryForecast;
    }

    /// <summary>
    /// Sorts the enum's underlying values and returns the position, turning -3..3 into columns
    /// 0..6; Weaker (-1) becomes 2. Table columns must follow this sorted order.
    /// </summary>
    private int VictoryForecast2ColumnIndex(VictoryForecast victoryForecast) {
        int[] victoryForecastValues = (int[])System.Enum.GetValues(typeof(VictoryForecast));
        System.Array.Sort(victoryForecastValues);
        int columnIndex = victoryForecastValues.ToList().IndexOf((int)victoryForecast);

        LOG.PrintSingle($"VictoryForecast2ColumnIndex() victoryForecast: {victoryForecast} | columnIndex: {columnIndex}", LOG.COLOR.green);
        return columnIndex;
    }

    /// <summary>
    /// Same mapping for rows: ClearTrail (-3) becomes row 0 and ClearLead (3) becomes row 6.
    /// </summary>
    private int ScoreSituation2RowIndex(ScoreSituation scoreSituation) {
        int[] scoreSituationValues = (int[])System.Enum.GetValues(typeof(ScoreSituation));
        System.Array.Sort(scoreSituationValues);
        int rowIndex = scoreSituationValues.ToList().IndexOf((int)scoreSituation);

        LOG.PrintSingle($"ScoreSituation2RowIndex() scoreSituation: {scoreSituation} | rowIndex: {rowIndex}", LOG.COLOR.green);
        return rowIndex;
    }
    #endregion Checks

    #region GUI Methods
    /// <summary>
    /// The reaction must be calculated first, because the panel setup and the reaction and result
    /// texts all read CalculatedTeamReaction.
    /// </summary>
    private void PrepareSpeech() {
        CalculateTeamReaction();
        halftimeSpeechView.SetupSpeechReactionPanel(
            halftimeSpeechModel.CalculatedTeamReaction.EffectOnMotivation,
            halftimeSpeechModel.CalculatedTeamReaction.IsDirectSpeech);
        SetManagerSpeechBubbleText();
        SetTeamReactionBubbleText();
        SetSpeechResultBubbleText();
    }

    /// <summary>
    /// Produces the end state of ShowSpeech without any waits, then unblocks input.
    /// </summary>
    private void ShowSpeechImmediately()
    {
        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.SpeechTopicsContainer, false);
        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.SpeechBubblesContainer, true);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ManagerBubble, true);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ResultBG, true);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ReactionContainer, true);
        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ReactionBubble, true);
        AdjustReactionBubbleLength();

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ResultContainer, true);
        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ResultBubble, true);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.FinishSpeechBtn.gameObject, true, 1);

        halftimeSpeechView.InputBlocked = false;
    }

    /// <summary>
    /// Hides the topics, then shows manager speech, reaction and result one after another with the
    /// configured pauses. The bubble length is adjusted only after the reaction bubble is active,
    /// so the text can be measured.
    /// </summary>
    private IEnumerator ShowSpeech()
    {
        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.SpeechTopicsContainer, false);
        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.SpeechBubblesContainer, true);

        yield return new WaitForSeconds(delayBeforeManagerSpeech);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ManagerBubble, true);

        yield return new WaitForSeconds(delayAfterManagerSpeech);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ResultBG, true);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ReactionContainer, true);
        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ReactionBubble, true);
        AdjustReactionBubbleLength();

        yield return new WaitForSeconds(delayAfterTeamReaction);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ResultContainer, true);
        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.ResultBubble, true);

        halftimeSpeechView.SetActiveUIElement(halftimeSpeechView.FinishSpeechBtn.gameObject, true, 1);

        // Clearing the block allows the next interaction, and from here on SkipSpeechDelay does
        // nothing.
        halftimeSpeechView.InputBlocked = false;
    }
    #endregion GUI Methods

    #region Localization
    /// <summary>
    /// Sets the six fixed labels, then yields one frame.
    /// </summary>
    private IEnumerator LocalizeTexts() {
        LOG.PrintSingle("Localization of halftime speech UI started", LOG.COLOR.green);

        string text = SettingsService.GetLocalizedText("HS_MainView_Header", LocalizationManager.Category.Words);
        halftimeSpeechView.MainHeaderText.SetText(text, true);

        text = SettingsService.GetLocalizedText("HS_Topics_Header", LocalizationManager.Category.Phrases);
        halftimeSpeechView.TopicsHeaderText.SetText(text, true);

        text = SettingsService.GetLocalizedText("HS_Reaction_Header", LocalizationManager.Category.Words);
        halftimeSpeechView.SpeechReactionHeaderText.SetText(text, true);

        text = SettingsService.GetLocalizedText("HS_DoSpeech", LocalizationManager.Category.Words);
        halftimeSpeechView.DoSpeechText.SetText(text, true);

        text = SettingsService.GetLocalizedText("HS_AbortSpeech", LocalizationManager.Category.Words);
        halftimeSpeechView.AbortSpeechText.SetText(text, true);

        text = SettingsService.GetLocalizedText("HS_FinishSpeech", LocalizationManager.Category.Words);
        halftimeSpeechView.FinishSpeechText.SetText(text, true);

        yield return null;
    }

    /// <summary>
    /// Runs the label localization first, then waits frame by frame for the model data. If the data
    /// never completes, the topic list stays hidden.
    /// </summary>
    private IEnumerator DoLocalization() {
        yield return LocalizeTexts();
        
        while(!presentationReady) {
            yield return null;
        }

        ActivateGUI();
    }
    #endregion Localization

    #region Interactions
    /// <summary>
    /// Keeps at most one topic selected. With nothing selected, the sender is selected. With
    /// another topic selected, the selection moves to the sender. With the sender already selected,
    /// it is cleared to -1. The selected button is non-interactable, and its outline is shown.
    /// </summary>
    public void TopicButtonPressed(Button sender) {
        Button firstOutlinedButton = halftimeSpeechModel.SelectedSpeechTopicIndex != -1 ? halftimeSpeechView.SpeechTopicButtons[halftimeSpeechModel.SelectedSpeechTopicIndex] : null;

        if(firstOutlinedButton != null) {
            if(firstOutlinedButton != sender) {
                firstOutlinedButton.interactable = true;
                sender.interactable = false;

                halftimeSpeechView.TopicButtonOutlines[halftimeSpeechView.SpeechTopicButtons.IndexOf(firstOutlinedButton)].SetActive(false);
                halftimeSpeechView.TopicButtonOutlines[halftimeSpeechView.SpeechTopicButtons.IndexOf(sender)].SetActive(true);

                halftimeSpeechModel.SelectedSpeechTopicIndex = halftimeSpeechView.SpeechTopicButtons.IndexOf(sender);
            } else {
                sender.interactable = true;

                halftimeSpeechView.TopicButtonOutlines[halftimeSpeechView.SpeechTopicButtons.IndexOf(sender)].SetActive(false);

                halftimeSpeechModel.SelectedSpeechTopicIndex = -1;
            }
        } else {
            sender.interactable = false;

            halftimeSpeechView.TopicButtonOutlines[halftimeSpeechView.SpeechTopicButtons.IndexOf(sender)].SetActive(true);

            halftimeSpeechModel.SelectedSpeechTopicIndex = halftimeSpeechView.SpeechTopicButtons.IndexOf(sender);
        }

        if(halftimeSpeechModel.SelectedSpeechTopicIndex != -1) {
            halftimeSpeechView.ProceedSpeechBtn.SetButtonInteractable(true);
        }
    }

    /// <summary>
    /// Closes without showing a speech or changing morale.
    /// </summary>
    public void SkipSpeechButton() {
        FinalizeAndClose();
    }

    /// <summary>
    /// Speech table ids are 1-based, so selected index 2 needs a table with id 3. The check also
    /// refuses a second start while a reveal is running. The input is blocked before the coroutine
    /// starts so SkipSpeechDelay can act on it.
    /// </summary>
    public void ProceedSpeechButton() {
        if(halftimeSpeechModel.CurrentISO.SpeechTables.Exists(x => x.SpeechTopicId == (halftimeSpeechModel.SelectedSpeechTopicIndex + 1))
            && !halftimeSpeechView.InputBlocked) {
            PrepareSpeech();

            halftimeSpeechView.InputBlocked = true;

            showSpeechCoroutine = StartCoroutine(ShowSpeech());
        }
    }

    /// <summary>
    /// A zero effect leaves the players' morale untouched.
    /// </summary>
    public void FinishSpeechButton() {
        if(halftimeSpeechModel.CalculatedTeamReaction.EffectOnMotivation != 0) {
            MakeResultTakeEffect();
        }

        FinalizeAndClose();
    }        

    /// <summary>
    /// Writes the model back to the data holder, clears the language-changed flag and returns
    /// marked objects to the pool. In debug loop mode it respawns a fresh popup. Otherwise it
    /// clears the first-halftime flag, triggers the match's virtual pause press, hides the data
    /// holder and despawns the popup.
    /// </summary>
    private void FinalizeAndClose() {
        halftimeSpeechModel.WriteSpeechDataHolder();

        if(HalftimeSpeechDataHolder.instance.LanguageChanged) {
            HalftimeSpeechDataHolder.instance.LanguageChanged = false;
        }

        Pool.PoolMarkedObjects(gameObject);

        if(HalftimeSpeechDataHolder.instance.DebugHalftimeLoop) {
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.HalftimeSpeechPopup);
        } else {
            matchLiveFeedGUI.MEP.FirstHalftimeBreak = false;
            matchLiveFeedGUI.MEP.VirtualPauseButtonPress(true);

            HalftimeSpeechDataHolder.instance.Hide();
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        }
    }
    #endregion Interactions

    #region Enums
    /// <summary>
    /// The values run from -3 to 3 in order of strength; VictoryForecast2ColumnIndex relies on that
    /// order for the table columns.
    /// </summary>
    public enum VictoryForecast {
        Chanceless = -3,
        Outgunned = -2,
        Weaker = -1,
        Equal = 0,
        Stronger = 1,
        Superior = 2,
        Undefeatable = 3
    };

    /// <summary>
    /// Ordered from worst to best score; ScoreSituation2RowIndex turns these values into rows 0
    /// through 6.
    /// </summary>
    public enum ScoreSituation {
        ClearTrail = -3,                // drei Gegentore Unterschied
        DistinctTrail = -2,             // zwei Gegentore Unterschied
        NarrowTrail = -1,               // ein Gegentor Unterschied
        Draw = 0,                       // Unentschieden
        NarrowLead = 1,                 // ein Tor mehr geschossen
        ComfortableLead = 2,            // zwei Tore mehr geschossen
        ClearLead = 3,                  // drei Tore mehrgeschossen
    };
    #endregion Enums
}
