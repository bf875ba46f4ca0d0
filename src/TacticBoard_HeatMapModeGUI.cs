/*
 * Drives the analysis view of the live match screen: a heat map of where the selected kickers
 * acted, and a list of home and away chances or goals. Awake caches the shared GUI object and
 * Start selects the user's kickers. While any kicker is selected, Update rebuilds the summed cell
 * counts and their maximum and hands both to GUI.UpdateHeatMap. The Home, Away, Chances and Goals
 * toggles drive the chances list, which is filled per team and type, guarded by four loaded flags
 * so entries are not added twice; resetChances clears the flags and the panel together.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TacticBoard_HeatMapModeGUI : MonoBehaviour
{
    [SerializeField] private FieldLibrary homeField;
    [SerializeField] private FieldLibrary awayField;

    [SerializeField] private CanvasGroup homeFieldCanvas;
    [SerializeField] private CanvasGroup awayFieldCanvas;
    [SerializeField] private GameObject AnalysisKickerPrefab;

    public MatchLiveFeedGUI MainReference;

    [Header("Heatmap Controls")]
    public Toggle HeatMapHome;
    public Toggle HeatMapAway;

    [Header("Chances Controls")]
    public Toggle Home;
    public Toggle Away;
    public Toggle Chances;
    public Toggle Goals;

    private MatchLiveFeedGUI GUI;
    private bool awayChancesLoaded;
    private bool homeChancesLoaded;
    private bool awayGoalsLoaded;
    private bool homeGoalsLoaded;

    #region HeatMap

    /// <summary>
    /// Per-cell action totals across all selected kickers, rebuilt by UpdateData; Awake starts it
    /// empty.
    /// </summary>
    Dictionary<GridCell, int> summedCellDict;
    float summedHeighestCellAction;

    /// <summary>
    /// Fades the toggle's own image. Switching on animates alpha from 0.1 to 1 over 0.25 seconds,
    /// and switching off animates it from 1 to 0.1. The last argument, false, makes the fade follow
    /// Time.timeScale.
    /// </summary>
    public void HeatMap(Toggle t)
    {
        if (t.isOn)
        {
            Image i = t.GetComponent<Image>();
            i.canvasRenderer.SetAlpha(0.1f);
            i.CrossFadeAlpha(1f, 0.25f, false);
        }
        else
        {
            Image i = t.GetComponent<Image>();
            i.canvasRenderer.SetAlpha(1f);
            i.CrossFadeAlpha(0.1f, 0.25f, false);
        }
    }

    #endregion

    #region ChancesList

    /// <summary>
    /// Both branches clear the EventSystem selection, so the result is the same whatever the toggle
    /// state.
    /// </summary>
    public void ToggleSpriteSwap(Toggle t)
    {
        if (t.isOn)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    public void ShowHome()
    {
        ToggleSpriteSwap(Home);

        // When Home is switched off, the list is cleared; if Away is still on, ShowAway rebuilds
        // it and this call returns. ShowAway calls back here only when Away is off and Home is on,
        // so the two cannot recurse into each other endlessly.
        if (!Home.isOn)
        {
            resetChances();
            if (Away.isOn)
            {
                ShowAway();
                return;
            }
        }

        if (Chances.isOn)
        {
            ShowChances();
        }

        if (Goals.isOn)
        {
            ShowGoals();
        }
    }

    public void ShowAway()
    {
        ToggleSpriteSwap(Away);

        if (!Away.isOn)
        {
            resetChances();

            if (Home.isOn)
            {
                ShowHome();
                return;
            }
        }

        if (Chances.isOn)
        {
            ShowChances();
        }

        if (Goals.isOn)
        {
            ShowGoals();
        }
    }

    public void ShowChances()
    {
        ToggleSpriteSwap(Chances);

        // Turning Chances off clears both chances and goals. If Goals is still on, ShowAway and
        // ShowHome run again to reload the goal entries, and the loaded flags stop the second pass
        // from adding them twice.
        if (!Chances.isOn)
        {
            resetChances();

            if (Goals.isOn)
            {
                ShowAway();
                ShowHome();
            }
        }
        else
        {
            // Each team's entries are added only once until the next resetChances, tracked by that
            // team's loaded flag.
            if (Home.isOn && !homeChancesLoaded)
            {
                GUI.GoalChances.ShowChancesForTeam(GUI.ChancesPanel, GUI.MEP.LiveMatchDataHandler.Home, GoalChances.ChanceTypes.Chances);
                homeChancesLoaded = true;
            }

            if (Away.isOn && !awayChancesLoaded)
            {
                GUI.GoalChances.ShowChancesForTeam(GUI.ChancesPanel, GUI.MEP.LiveMatchDataHandler.Away, GoalChances.ChanceTypes.Chances);
                awayChancesLoaded = true;
            }
        }
    }

    public void ShowGoals()
    {
        ToggleSpriteSwap(Goals);

        // Same steps as ShowChances, with the roles of Chances and Goals swapped.
        if (!Goals.isOn)
        {
            resetChances();

            if (Chances.isOn)
            {
                ShowAway();
                ShowHome();
            }
        }
        else
        {
            if (Home.isOn && !homeGoalsLoaded)
            {
                GUI.GoalChances.ShowChancesForTeam(GUI.ChancesPanel, GUI.MEP.LiveMatchDataHandler.Home, GoalChances.ChanceTypes.Goals);
                homeGoalsLoaded = true;
            }

            if (Away.isOn && !awayGoalsLoaded)
            {
                GUI.GoalChances.ShowChancesForTeam(GUI.ChancesPanel, GUI.MEP.LiveMatchDataHandler.Away, GoalChances.ChanceTypes.Goals);
                awayGoalsLoaded = true;
            }
        }
    }

    /// <summary>
    /// Clears every loaded flag and destroys every entry under the chances panel. Unity destroys
    /// the objects at the end of the frame, after this loop has finished iterating over them.
    /// </summary>
    private void resetChances()
    {
        awayChancesLoaded = false;
        awayGoalsLoaded = false;
        homeChancesLoaded = false;
        homeGoalsLoaded = false;

        foreach (Transform child in GUI.ChancesPanel.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Places an analysis marker for each on-field user kicker and each enemy field kicker under
    /// the field slot of its current position. The user's side goes to the home field when
    /// GetUserClubIndex returns 0, and the enemy goes to the other field. Local positions are the
    /// line-up coordinates negated; enemy markers are also shifted by GUI.OffsetKickerInMatch and
    /// placed at z 0 instead of 1.
    /// </summary>
    private void SpawnAnalysisKickers()
    {
        MatchDayData match = GameManager.Instance.MatchMgr.MatchDayData;
        LineUp userLineUp = match.UserLineUp;
        LineUp enemyLineUp = match.EnemyLineUp;

        List<KeyValuePair<Kicker, Vector2>> AllKickers = userLineUp.GetAllFieldKickers();
        foreach (KeyValuePair<Kicker, Vector2> kickerPosPair in AllKickers)
        {
            if (kickerPosPair.Key != null && kickerPosPair.Key.MatchKicker.onField)
            {
                Transform parentField = GUI.MEP.LiveMatchDataHandler.MatchStats.GetUserClubIndex() == 0 ? homeField.GameObjectOfPosition[kickerPosPair.Key.MatchKicker.CurrentPosition].transform : awayField.GameObjectOfPosition[kickerPosPair.Key.MatchKicker.CurrentPosition].transform;

                GameObject kickerInMatchObj = Instantiate(AnalysisKickerPrefab, parentField);
                kickerInMatchObj.transform.localPosition = new Vector3(-kickerPosPair.Value.x, -kickerPosPair.Value.y, 1);

                AnalysisKickerLib kickerInMatch = kickerInMatchObj.GetComponent<AnalysisKickerLib>();
                kickerInMatch.GUI = GUI;
                kickerInMatch.Kicker = kickerPosPair.Key;
            }
        }

        foreach (KeyValuePair<Kicker, Vector2> kickerPosPair in enemyLineUp.GetAllFieldKickers())
        {
            Transform parentField = GUI.MEP.LiveMatchDataHandler.MatchStats.GetUserClubIndex() != 0 ? homeField.GameObjectOfPosition[kickerPosPair.Key.MatchKicker.CurrentPosition].transform : awayField.GameObjectOfPosition[kickerPosPair.Key.MatchKicker.CurrentPosition].transform;

            GameObject kickerInMatchObj = Instantiate(AnalysisKickerPrefab, parentField);
            kickerInMatchObj.transform.localPosition = new Vector3(-kickerPosPair.Value.x, -kickerPosPair.Value.y + GUI.OffsetKickerInMatch, 0);

            AnalysisKickerLib kickerInMatch = kickerInMatchObj.GetComponent<AnalysisKickerLib>();
            kickerInMatch.GUI = GUI;
            kickerInMatch.Kicker = kickerPosPair.Key;
        }
    }

    #endregion

    /// <summary>
    /// Shows the heat map at once if either heat map toggle is already on, instead of waiting for
    /// the next Update. This relies on Awake having set GUI, which Unity runs before OnEnable.
    /// </summary>
    void OnEnable()
    {
        if (HeatMapHome.isOn || HeatMapAway.isOn)
        {
            GUI.HeatMap.SetActive(true);
        }

        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.AnalysisConfiguration = true;
    }

    /// <summary>
    /// Restores the default board: both fields active and fully opaque, heat map and chances panel
    /// hidden, and the analysis flag off.
    /// </summary>
    void OnDisable()
    {
        GUI.HeatMap.SetActive(false);

        GUI.AnalysisConfiguration = false;

        GUI.UserField.SetActive(true);
        GUI.EnemyField.SetActive(true);

        homeFieldCanvas.alpha = 1f;
        awayFieldCanvas.alpha = 1f;

        GUI.HeatMap.SetActive(false);
        GUI.ChancesPanel.SetActive(false);
    }

    private void Awake()
    {
        // Cached here so that OnEnable, which Unity calls after Awake, can already use it.
        GUI = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
        awayChancesLoaded = false;
        awayGoalsLoaded = false;
        homeChancesLoaded = false;
        homeGoalsLoaded = false;
        summedCellDict = new Dictionary<GridCell, int>();
    }

    /// <summary>
    /// Only kickers found by ID in the home or away MatchKickers are counted. Each cell's values
    /// from all those kickers are gathered into a list and then summed. For example, kicker A with
    /// 3 actions in a cell and kicker B with 4 in the same cell give that cell 7.
    /// </summary>
    private Dictionary<GridCell, int> SumHeatMapCellCounts()
    {
        Dictionary<GridCell, int> heatMapCellCounter = new Dictionary<GridCell, int>();
        Dictionary<GridCell, List<int>> unsummedHeatMapCellCounter = new Dictionary<GridCell, List<int>>();

        foreach (MatchKickerCache kicker in GUI.SelectedKickers)
        {
            if (GUI.MEP.LiveMatchDataHandler.Away.MatchKickers.ContainsKey(kicker.Kicker.ID) || GUI.MEP.LiveMatchDataHandler.Home.MatchKickers.ContainsKey(kicker.Kicker.ID))
            {
                foreach (KeyValuePair<GridCell, int> cell in GUI.KickerToKickerInMatch[kicker.Kicker].ActionCellCounter)
                {
                    if (!unsummedHeatMapCellCounter.ContainsKey(cell.Key))
                    {
                        unsummedHeatMapCellCounter.Add(cell.Key, new List<int>());
                    }
                    unsummedHeatMapCellCounter[cell.Key].Add(cell.Value);
                }
            }
        }

        foreach (KeyValuePair<GridCell, List<int>> kp in unsummedHeatMapCellCounter)
        {
            heatMapCellCounter[kp.Key] = Mathf.RoundToInt(unsummedHeatMapCellCounter[kp.Key].Sum());
        }
        return heatMapCellCounter;
    }

    /// <summary>
    /// Largest summed cell count, starting from 0, so an empty dictionary yields 0.
    /// </summary>
    private float GetHeighestCellAction()
    {
        float heighestActionCount = 0;
        foreach (int actions in summedCellDict.Values)
        {
            if (actions > heighestActionCount)
            {
                heighestActionCount = actions;
            }
        }
        return heighestActionCount;
    }

    /// <summary>
    /// The order matters: the maximum is taken over the dictionary that was just rebuilt.
    /// </summary>
    public void UpdateData()
    {
        summedCellDict = SumHeatMapCellCounts();
        summedHeighestCellAction = GetHeighestCellAction();
    }

    void Start()
    {
        SelectUserTeam();

        // Replaces the serialized canvas groups with the ones on the shared fields, which
        // OnDisable then resets to full alpha.
        homeFieldCanvas = GUI.UserField.GetComponent<CanvasGroup>();
        awayFieldCanvas = GUI.EnemyField.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Clears and refills GUI.SelectedKickers. Null slots are skipped, and a bench kicker whose
    /// ActionCellCounter is null or empty is left out.
    /// </summary>
    private void SelectUserTeam()
    {
        LineUp line = GameManager.Instance.MatchMgr.MatchDayData.UserLineUp;

        //select all starting eleven and kickers on the bench that have recorded actions
        GUI.SelectedKickers.Clear();
        
        foreach (KeyValuePair<Kicker, Vector2> kickerPosPair in line.GetAllFieldKickers())
        {
            if (kickerPosPair.Key != null && kickerPosPair.Key.MatchKicker.onField)
            {
                GUI.SelectedKickers.Add(kickerPosPair.Key.MatchKicker);
            }
        }
        foreach (KeyValuePair<Kicker, Vector2> kickerPosPair in line.Bench)
        {
            if (kickerPosPair.Key != null && GUI.KickerToKickerInMatch[kickerPosPair.Key].ActionCellCounter != null && GUI.KickerToKickerInMatch[kickerPosPair.Key].ActionCellCounter.Count > 0)
            {
                GUI.SelectedKickers.Add(kickerPosPair.Key.MatchKicker);
            }
        }
    }

    /// <summary>
    /// With no kickers selected, this only reselects, and the heat map is updated from the next
    /// frame on. Otherwise, heat map visibility follows the two toggles, and the data is recomputed
    /// and pushed every frame.
    /// </summary>
    private void Update()
    {
        if (GUI.SelectedKickers.Count == 0)
        {
            SelectUserTeam();
        }
        else if (GUI.SelectedKickers.Count > 0)
        {
            GUI.HeatMap.SetActive(HeatMapHome.isOn || HeatMapAway.isOn);

            //update heatmap data
            UpdateData();
            GUI.UpdateHeatMap(summedCellDict, summedHeighestCellAction);
        }
    }
}
