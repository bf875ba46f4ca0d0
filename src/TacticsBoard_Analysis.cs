/*
 * Drives the match analysis panel: each frame it sums the per-cell action counts of the selected
 * kickers into a heat map, and when the Home or Away toggle is on it hides both field canvases and
 * fills the chances panel with chances and/or goals per team. The toggle callbacks ShowHome,
 * ShowAway, ShowChances and ShowGoals share four loaded flags, so each team and type pair is
 * requested from GoalChances once, until resetChances clears the flags and destroys the panel's
 * children. Awake caches GUI, which the other methods use. Start spawns an analysis kicker for
 * each fielded player and caches the canvas groups that Update and OnEnd set.
 */
using System.Collections.Generic;
using System.Linq;
using StateMachines.GuiStates;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TacticsBoard_Analysis : TacticsBoard_InformationPanel {
    [SerializeField]
    private MatchboardAnalysisGUI analysisGUI;
    [SerializeField]
    private FieldLibrary          homeField;
    [SerializeField]
    private FieldLibrary          awayField;
    [SerializeField]
    private GameObject            AnalysisKickerPrefab;

    public MatchLiveFeedGUI MainReference;
    [Header("Heatmap Controls")]
    public Button Actual;

    public TextMeshProUGUI HeatMapHomeText;
    public TextMeshProUGUI HeatMapAwayText;
    public Toggle          HeatMapHome;
    public Toggle          HeatMapAway;

    [Header("Chances Controls")]
    public TextMeshProUGUI ChancesHomeText;
    public TextMeshProUGUI ChancesAwayText;
    public Toggle          Home;
    public Toggle          Away;
    public Toggle          Chances;
    public Toggle          Goals;

    private MatchLiveFeedGUI GUI;
    private bool             awayChancesLoaded;
    private bool             homeChancesLoaded;
    private bool             awayGoalsLoaded;
    private bool             homeGoalsLoaded;
    private Sprite           normalSprite;

    Dictionary<GridCell, int> summedCellDict;
    float                     summedHeighestCellAction;
    private CanvasGroup       homeFieldCanvas;
    private CanvasGroup       awayFieldCanvas;

    /// <summary>
    /// Fades the toggle's own Image over 0.25 s: switched on, it starts at alpha 0.1 and rises to
    /// 1; switched off, it starts at 1 and falls to 0.1.
    /// </summary>
    public void HeatMap(Toggle t) {
        if (t.isOn) {
            Image toggleImg = t.GetComponent<Image>();
            toggleImg.canvasRenderer.SetAlpha(0.1f);
            toggleImg.CrossFadeAlpha(1.0f, 0.25f, false);
        }
        else {
            Image toggleImg = t.GetComponent<Image>();
            toggleImg.canvasRenderer.SetAlpha(1.0f);
            toggleImg.CrossFadeAlpha(0.1f, 0.25f, false);
        }
    }

    /// <summary>
    /// Clears the current EventSystem selection whatever the toggle's state; each Show* callback
    /// calls it first.
    /// </summary>
    public void ToggleSpriteSwap(Toggle t) {
        if (t.isOn) {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
        else {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// When Home turns off, the panel is cleared, and if Away is still on, ShowAway rebuilds it and
    /// returns. Otherwise the chances and goals callbacks reload for whichever teams are on.
    /// Example: Home off, Away on, Chances on gives resetChances, then ShowAway, which loads only
    /// away chances.
    /// </summary>
    public void ShowHome() {
        ToggleSpriteSwap(Home);
        if (!Home.isOn) {
            resetChances();
            if (Away.isOn) {
                ShowAway();
                return;
            }
        }

        if (Chances.isOn) {
            ShowChances();
        }

        if (Goals.isOn) {
            ShowGoals();
        }
    }

    /// <summary>
    /// Mirror of ShowHome for the away toggle. Each calls the other only when its own toggle is off
    /// and the other's is on, so the callee never calls back.
    /// </summary>
    public void ShowAway() {
        ToggleSpriteSwap(Away);
        if (!Away.isOn) {
            resetChances();
            if (Home.isOn) {
                ShowHome();
                return;
            }
        }

        if (Chances.isOn) {
            ShowChances();
        }

        if (Goals.isOn) {
            ShowGoals();
        }
    }

    /// <summary>
    /// Turning Chances off clears the whole panel, goals included, so if Goals is still on,
    /// ShowAway and ShowHome run again to reload the goals. Turning it on requests chances only for
    /// teams whose toggle is on and whose flag is still false, so repeated calls add nothing.
    /// </summary>
    public void ShowChances() {
        ToggleSpriteSwap(Chances);
        if (!Chances.isOn) {
            resetChances();
            if (Goals.isOn) {
                ShowAway();
                ShowHome();
            }
        }
        else {
            if (Home.isOn && !homeChancesLoaded) {
                // Entries go into GUI.ChancesPanel, the same panel that resetChances empties and
                // Update shows.
                GUI.GoalChances.ShowChancesForTeam(GUI.ChancesPanel, GUI.MEP.LiveMatchDataHandler.Home,
                    GoalChances.ChanceTypes.Chances);
                homeChancesLoaded = true;
            }

            if (Away.isOn && !awayChancesLoaded) {
                GUI.GoalChances.ShowChancesForTeam(GUI.ChancesPanel, GUI.MEP.LiveMatchDataHandler.Away,
                    GoalChances.ChanceTypes.Chances);
                awayChancesLoaded = true;
            }
        }
    }

    /// <summary>
    /// Same scheme as ShowChances with the roles of Chances and Goals swapped, using
    /// ChanceTypes.Goals and the goals flags.
    /// </summary>
    public void ShowGoals() {
        ToggleSpriteSwap(Goals);
        if (!Goals.isOn) {
            resetChances();
            if (Chances.isOn) {
                ShowAway();
                ShowHome();
            }
        }
        else {
            if (Home.isOn && !homeGoalsLoaded) {
                GUI.GoalChances.ShowChancesForTeam(GUI.ChancesPanel, GUI.MEP.LiveMatchDataHandler.Home,
                    GoalChances.ChanceTypes.Goals);
                homeGoalsLoaded = true;
            }

            if (Away.isOn && !awayGoalsLoaded) {
                GUI.GoalChances.ShowChancesForTeam(GUI.ChancesPanel, GUI.MEP.LiveMatchDataHandler.Away,
                    GoalChances.ChanceTypes.Goals);
                awayGoalsLoaded = true;
            }
        }
    }

    /// <summary>
    /// ActivatePanel calls OnStart before activating the panel, so Awake may not have run yet and
    /// GUI may still be null; the GUI is fetched through the state machine here instead. OnEnd
    /// clears the flag set here.
    /// </summary>
    public override void OnStart() {
        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.AnalysisConfiguration = true;
        if (!analysisGUI.gameObject.activeInHierarchy) {
            analysisGUI.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes the analysis view: both fields are shown at full alpha, and the heat map and chances
    /// panel are hidden. It relies on Start having set the two canvas groups.
    /// </summary>
    public override void OnEnd() {
        GUI.AnalysisConfiguration = false;
        analysisGUI.gameObject.SetActive(false);
        GUI.UserField.SetActive(true);
        GUI.EnemyField.SetActive(true);
        homeFieldCanvas.alpha = 1;
        awayFieldCanvas.alpha = 1;

        GUI.HeatMap.SetActive(false);
        GUI.ChancesPanel.SetActive(false);
    }

    /// <summary>
    /// Clearing the flags together with the spawned entries makes the next Show* call request them
    /// again; entries are returned through Pool.Destroy.
    /// </summary>
    void resetChances() {
        awayChancesLoaded = false;
        awayGoalsLoaded   = false;
        homeChancesLoaded = false;
        homeGoalsLoaded   = false;

        foreach (Transform child in GUI.ChancesPanel.transform) {
            Pool.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Places one AnalysisKickerPrefab under the field slot for each kicker's current position,
    /// using the FieldLibrary on the HeatMapHome and HeatMapAway toggles. User kickers go on the
    /// home field when GetUserClubIndex() is 0 and on the away field otherwise; enemy kickers go
    /// the other way round.
    /// </summary>
    void SpawnAnalysisKickers() {
        var data               = GameManager.Instance.MatchMgr.MatchDayData;
        var userLineup         = data.UserLineUp;
        var enemyLineup        = data.EnemyLineUp;
        FieldLibrary fieldHome = HeatMapHome.GetComponent<FieldLibrary>();
        FieldLibrary fieldAway = HeatMapAway.GetComponent<FieldLibrary>();

        foreach (var item in userLineup.GetAllFieldKickers()) {
            // User entries with a null kicker are skipped.
            if (item.Key != null) {
                Transform field = GUI.MEP.LiveMatchDataHandler.MatchStats.GetUserClubIndex() == 0
                    ? fieldHome.GameObjectOfPosition[item.Key.MatchKicker.CurrentPosition].transform
                    : fieldAway.GameObjectOfPosition[item.Key.MatchKicker.CurrentPosition].transform;

                var kickerAnalysis = Instantiate(AnalysisKickerPrefab, field);
                // The lineup offset is negated: an offset of (30, -12) gives local position (-30,
                // 12, 1).
                kickerAnalysis.transform.localPosition = new Vector3(-item.Value.x, -item.Value.y, 1);
                var script             = kickerAnalysis.GetComponent<AnalysisKickerLib>();
                script.GUI    = GUI;
                script.Kicker = item.Key;
            }
        }

        foreach (var item in enemyLineup.GetAllFieldKickers()) {
            Transform field = GUI.MEP.LiveMatchDataHandler.MatchStats.GetUserClubIndex() != 0
                ? fieldHome.GameObjectOfPosition[item.Key.MatchKicker.CurrentPosition].transform
                : fieldAway.GameObjectOfPosition[item.Key.MatchKicker.CurrentPosition].transform;

            var kickerAnalysis = Instantiate(AnalysisKickerPrefab, field);
            // Enemy kickers use z 0 and are shifted on y by GUI.OffsetKickerInMatch.
            kickerAnalysis.transform.localPosition =
                new Vector3(-item.Value.x, -item.Value.y + GUI.OffsetKickerInMatch, 0);
            var script = kickerAnalysis.GetComponent<AnalysisKickerLib>();
            script.GUI    = GUI;
            script.Kicker = item.Key;
        }
    }

    /// <summary>
    /// Stops each in-match kicker's run and puts it back at its negated lineup offset, with enemy
    /// kickers 75 units higher on y, then clears KickersAreInCabine.
    /// </summary>
    void MoveKickersBackToTheirPositions() {
        var userLineup  = GameManager.Instance.MatchMgr.MatchDayData.UserLineUp;
        var enemyLineup = GameManager.Instance.MatchMgr.MatchDayData.EnemyLineUp;
        foreach (var item in userLineup.GetAllFieldKickers()) {
            GUI.KickerToKickerInMatch[item.Key].StopRun();
            GUI.KickerToKickerInMatch[item.Key].transform.localPosition =
                new Vector3(-item.Value.x, -item.Value.y, 1);
        }

        foreach (var item in enemyLineup.GetAllFieldKickers()) {
            GUI.KickerToKickerInMatch[item.Key].StopRun();
            GUI.KickerToKickerInMatch[item.Key].transform.localPosition =
                new Vector3(-item.Value.x, -item.Value.y + 75, 0);
        }

        GUI.KickersAreInCabine = false;
    }

    /// <summary>
    /// On reactivation the heat map reappears if either heat map toggle is on.
    /// </summary>
    void OnEnable() {
        if (HeatMapHome.isOn || HeatMapAway.isOn) {
            GUI.HeatMap.SetActive(true);
        }
    }

    /// <summary>
    /// The heat map is hidden whenever this panel is deactivated.
    /// </summary>
    void OnDisable() {
        GUI.HeatMap.SetActive(false);
    }

    /// <summary>
    /// Copies the heat map team labels onto the chances labels, caches GUI for the other methods,
    /// and starts with both heat map toggles on and nothing loaded.
    /// </summary>
    void Awake() {
        ChancesHomeText.text = HeatMapHomeText.text;
        ChancesAwayText.text = HeatMapAwayText.text;
        GUI                  = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;

        awayChancesLoaded = false;
        awayGoalsLoaded   = false;
        homeChancesLoaded = false;
        homeGoalsLoaded   = false;

        HeatMapAway.isOn = true;
        HeatMapHome.isOn = true;
        summedCellDict   = new Dictionary<GridCell, int>();
    }

    /// <summary>
    /// Gathers each selected kicker's ActionCellCounter into per-cell lists. A kicker counts only
    /// if their ID is in the Away team with HeatMapAway on, or in the Home team with HeatMapHome
    /// on; each list is then summed. Example: two kickers with 3 and 5 actions in one cell give
    /// that cell 8. Cells no counted kicker touched are absent.
    /// </summary>
    Dictionary<GridCell, int> SumHeatMapCellCounts() {
        var rVal    = new Dictionary<GridCell, int>();
        var tempVal = new Dictionary<GridCell, List<int>>();

        foreach (var kicker in GUI.SelectedKickers) {
            if ((HeatMapAway.isOn && GUI.MEP.LiveMatchDataHandler.Away.MatchKickers.ContainsKey(kicker.Kicker.ID)) ||
                (HeatMapHome.isOn && GUI.MEP.LiveMatchDataHandler.Home.MatchKickers.ContainsKey(kicker.Kicker.ID))) {
                // get all actions for each cell

                foreach (var cell in GUI.KickerToKickerInMatch[kicker.Kicker].ActionCellCounter) {
                    if (!tempVal.ContainsKey(cell.Key)) {
                        tempVal.Add(cell.Key, new List<int>());
                    }

                    tempVal[cell.Key].Add(cell.Value);
                }
            }
        }

        foreach (var cell in tempVal) {
            rVal[cell.Key] = Mathf.RoundToInt(tempVal[cell.Key].Sum());
        }

        return rVal;
    }

    /// <summary>
    /// Returns the largest summed count, or 0 when the dictionary is empty or no count is above
    /// zero.
    /// </summary>
    float GetHeighestCellAction() {
        float max = 0;
        foreach (int cell in summedCellDict.Values) {
            if (cell > max) {
                max = cell;
            }
        }

        return max;
    }

    /// <summary>
    /// The maximum is read from summedCellDict, so the sums must be rebuilt first.
    /// </summary>
    public void UpdateData() {
        summedCellDict           = SumHeatMapCellCounts();
        summedHeighestCellAction = GetHeighestCellAction();
    }

    void Start() {
        SpawnAnalysisKickers();
        homeFieldCanvas = GUI.UserField.GetComponent<CanvasGroup>();
        awayFieldCanvas = GUI.EnemyField.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// With no selected kickers the heat map is hidden. Otherwise it is shown only if a heat map
    /// toggle is on, but the data is recomputed and passed to UpdateHeatMap every frame either way.
    /// </summary>
    void Update() {
        if (GUI.SelectedKickers.Count == 0) {
            GUI.HeatMap.SetActive(false);
        }
        else if (GUI.SelectedKickers.Count > 0) {
            GUI.HeatMap.SetActive(HeatMapHome.isOn || HeatMapAway.isOn);
            UpdateData();
            GUI.UpdateHeatMap(summedCellDict, summedHeighestCellAction);
        }


        // With Home or Away on, both field canvases turn transparent and the chances panel is
        // shown. When ChancesUpdatedNeeded is set, the panel is cleared and rebuilt for the
        // toggled teams, and the flag is reset so the rebuild happens once per request.
        if (Home.isOn || Away.isOn) {
            homeFieldCanvas.alpha = 0;
            awayFieldCanvas.alpha = 0;
            GUI.ChancesPanel.SetActive(true);

            // Ha valami kicsere történt, akkor töltjük újra a panelt.
            if (GUI.ChancesUpdatedNeeded) {
                resetChances();
                if (Home.isOn) {
                    ShowHome();
                }

                if (Away.isOn) {
                    ShowAway();
                }

                GUI.ChancesUpdatedNeeded = false;
            }
        }
        else {
            homeFieldCanvas.alpha = 1;
            awayFieldCanvas.alpha = 1;
            GUI.ChancesPanel.SetActive(false);
        }
    }
}
