/*
 * Shows the season-end pop-up with six panels, each opened by its own button. The first
 * InitializeGUI call creates and initializes every panel under the anchor and pairs button i with
 * panel i. It also wires Next to close the pop-up, opens the first panel and fades the pop-up in.
 * Later calls only refresh the reward and revaluation tables, and only when the user club's player
 * count has changed. SwitchPanel fades the content out, shows the chosen panel, updates the button
 * states and fades back in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SeasonCheckPointsGUI : MonoBehaviour, IPopUp
{
    public GameObject KickerRewards;

    public GameObject KickerLeavingClub;
    public GameObject TopEleven;
    public GameObject SeasonWinners;

    public GameObject TopScorer;
    public GameObject KickerRevaluation;

    [Header("Buttons")]
    [SerializeField]
    private ButtonScript_Redesign seasonWinnersButton;
    [SerializeField]
    private ButtonScript_Redesign topScorerButton;
    [SerializeField]
    private ButtonScript_Redesign topElevenButton;
    [SerializeField]
    private ButtonScript_Redesign kickerRewardsButton;
    [SerializeField]
    private ButtonScript_Redesign kickerLeavingClubButton;
    [SerializeField]
    private ButtonScript_Redesign kickerRevaluationButton;
    [SerializeField]
    private Button NextButton;
    [SerializeField]
    private PallinoAnimation palAnim;
    [Header("Navigation References")]
    public Transform Anchor;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    public CanvasGroup MainCanvasGroup;

    /// <summary>
    /// The button at each index opens the panel at the same index in Panels, and SwitchPanel
    /// depends on that match.
    /// </summary>
    private ButtonScript_Redesign[] buttonCache;
    private GameObject[] Panels;

    private bool _isGUIInitialized = false;

    /// <summary>
    /// Starts at 0, so the first call just records the count. For example, 25 players are recorded
    /// first, and a later call that sees 24 refreshes both tables.
    /// </summary>
    private int _latestKickerCount;
    private Club _userClub;

    private SeasonWinnersAndLosersGUI _seasonWinnersAndLosersGUI;
    private TopGoalScorerSeasonEndGUI _topGoalScorerSeasonEndGUI;
    private TopElevenOfTheYearGUI _topElevenOfTheYearGUI;
    private KickerRewardTableGUI _kickerRewardTableGUI;
    private KickerLeavesClubTableGUI _kickerLeavesClubTableGUI;
    private KickerRevaluationPopUp _kickerRevaluationPopUp;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
        _userClub = GameManager.Instance.GetClubOfCurrentUser();

        if (_latestKickerCount != _userClub.Kickers.Count)
        {
            // The tables exist only after the first setup, and on the first call the setup below
            // builds them fresh.
            if (_isGUIInitialized)
            {
                _kickerRewardTableGUI.UpdateTable();
                _kickerRevaluationPopUp.UpdateTable();
            }
                
            _latestKickerCount = _userClub.Kickers.Count;
        }

        // Initialize the GUI only once
        if (!_isGUIInitialized)
        {
            Manager = GUIManager.Instance.PopUpMgr;

            // The order of this array defines the id each button passes to SwitchPanel.
            Panels = new GameObject[6];
            Panels[0] = Instantiate(SeasonWinners, Anchor);
            _seasonWinnersAndLosersGUI = Panels[0].GetComponent<SeasonWinnersAndLosersGUI>();
            _seasonWinnersAndLosersGUI.InitializeGUI(GameManager.Instance.GetClubOfCurrentUser().Nation);

            Panels[1] = Instantiate(TopScorer, Anchor);
            _topGoalScorerSeasonEndGUI = Panels[1].GetComponent<TopGoalScorerSeasonEndGUI>();
            _topGoalScorerSeasonEndGUI.InitializeGUI();

            Panels[2] = Instantiate(TopEleven, Anchor);
            _topElevenOfTheYearGUI = Panels[2].GetComponent<TopElevenOfTheYearGUI>();
            _topElevenOfTheYearGUI.InitializeGUI();

            Panels[3] = Instantiate(KickerRewards, Anchor);
            _kickerRewardTableGUI = Panels[3].GetComponent<KickerRewardTableGUI>();
            _kickerRewardTableGUI.InitializeGUI();

            Panels[4] = Instantiate(KickerLeavingClub, Anchor);
            _kickerLeavesClubTableGUI = Panels[4].GetComponent<KickerLeavesClubTableGUI>();
            _kickerLeavesClubTableGUI.InitializeGUI();

            Panels[5] = Instantiate(KickerRevaluation, Anchor);
            _kickerRevaluationPopUp = Panels[5].GetComponent<KickerRevaluationPopUp>();
            _kickerRevaluationPopUp.InitializeGUI();
            _kickerRevaluationPopUp.DeactivatedCloseButton();

            buttonCache = new ButtonScript_Redesign[6];
            buttonCache[0] = seasonWinnersButton;
            buttonCache[1] = topScorerButton;
            buttonCache[2] = topElevenButton;
            buttonCache[3] = kickerRewardsButton;
            buttonCache[4] = kickerLeavingClubButton;
            buttonCache[5] = kickerRevaluationButton;

            // Each button starts its own SwitchPanel coroutine with the index of its panel.
            seasonWinnersButton.GetButton().onClick.AddListener(() =>
            {
                StartCoroutine(SwitchPanel(0, seasonWinnersButton));
            });
            topScorerButton.GetButton().onClick.AddListener(() =>
            {
                StartCoroutine(SwitchPanel(1, topScorerButton));
            });
            topElevenButton.GetButton().onClick.AddListener(() =>
            {
                StartCoroutine(SwitchPanel(2, topElevenButton));
            });
            kickerRewardsButton.GetButton().onClick.AddListener(() =>
            {
                StartCoroutine(SwitchPanel(3, kickerRewardsButton));
            });
            kickerLeavingClubButton.GetButton().onClick.AddListener(() =>
            {
                StartCoroutine(SwitchPanel(4, kickerLeavingClubButton));
            });
            kickerRevaluationButton.GetButton().onClick.AddListener(() =>
            {
                StartCoroutine(SwitchPanel(5, kickerRevaluationButton));
            });

            NextButton.onClick.AddListener(() =>
            {
                palAnim.PlayButtonNextAnimation();
                Manager.DespawnPopUp();
            });
            // Invoking the first button's click opens the winners panel through the same path as a
            // user click, which also hides the other five panels.
            seasonWinnersButton.GetButton().onClick.Invoke();
            

            // The whole pop-up fades from 0 to 1 over 0.25 seconds, at the same time as the first
            // panel switch.
            MonoBehaviorExtensions.StartCoroutine<int>(this, GUIUtilities.FadeCanvasGroup(0, 1, MainCanvasGroup, 0.25f));

            // Set last, so later calls skip this block and take only the refresh path above.
            _isGUIInitialized = true;
        }
    }

    /// <summary>
    /// The id must be 0 to 5. Yielding the fade enumerator makes Unity run it to the end before the
    /// panels change. Every cached button is told which button is now active.
    /// </summary>
    private IEnumerator SwitchPanel(int id, ButtonScript_Redesign button)
    {
        yield return GUIUtilities.FadeCanvasGroup(1, 0, canvasGroup, 0.1f);
        foreach (var panel in Panels)
        {
            panel.SetActive(false);
        }

        Panels[id].SetActive(true);
        button.SetActiveExtern();
        foreach (var cachedButton in buttonCache)
        {
            cachedButton.AskForActiveButton(button.GetButton());
        }

        yield return GUIUtilities.FadeCanvasGroup(0, 1, canvasGroup, 0.25f);
    }

    
}
