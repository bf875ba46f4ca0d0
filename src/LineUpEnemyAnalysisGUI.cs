/*
 * Builds the analysis overlay on the user and enemy line-up fields: a glyph for each fielded
 * kicker and the goalkeeper, plus a club comparison for each side. Start copies both clubs and
 * line-ups from the LineUpManager and calls InitializeEnemyAnalysisGUI. That ranks the enemy
 * kickers per team task, clears the previous glyphs and sets the colours before spawning, because
 * spawning reads them. It then spawns glyphs for both fields and refreshes both comparers. Awake
 * hides the object, and each later enable rebuilds the overlay once the first build has finished.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Utils;

/// <summary>
/// This class activates the EnemyAnalysis objects inside the LineUp Panels for the User and the Enemy, so that 
/// the User can see the enemy LineUp and the enemy's kickers team task strengths.
/// </summary>
public class LineUpEnemyAnalysisGUI : MonoBehaviour
{
    [SerializeField]
    private FieldLibrary userFieldLib;

    [SerializeField]
    private FieldLibrary enemyFieldLib;

    [SerializeField]
    private GameObject EnemyAnalysisPlaceholderPrefab;

    [SerializeField]  private LineUpEnemyAnalysisClubComparison EnemyComparer;
    [SerializeField]  private LineUpEnemyAnalysisClubComparison UserComparer;

    [SerializeField]  private GameObject NoMatch;
    
    
    public LineUpManager loadLineUpManager;
    
    
    private LineUp _enemyLineUp;
    private LineUp _userLineUp;
    private Club _enemyClub;
    private Club _userClub;            
    private  List<RectTransform> _enemyKickerPlaceholders;
    private  List<RectTransform> _userKickerPlaceholders;
    /// <summary>
    /// Set only at the end of a full build, so OnEnable does not rebuild before Start has copied
    /// the clubs and line-ups.
    /// </summary>
    private bool _isInitialized = false;
    
    /// <summary>
    /// Maps each team task to a rank per enemy kicker, where 0 is the strongest; it stays null
    /// until GenerateEnemyTeamTask first runs.
    /// </summary>
    private Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> enemyTeamTaskSettings;

    private Color userMainColor;
    private Color enemyMainColor;

    /// <summary>
    /// The object is hidden in Awake, so this runs on first activation, after that first OnEnable
    /// has skipped because _isInitialized is still false.
    /// </summary>
    void Start()
    {
        _userClub = loadLineUpManager.UserClub;
        _userLineUp = loadLineUpManager.UserLineUp;
        _enemyLineUp = loadLineUpManager.EnemyLineUp;
        _enemyClub = loadLineUpManager.EnemyClub;
        InitializeEnemyAnalysisGUI();   
    }
    
    /// <summary>
    /// Initializes the team task settings for the "Enemy" Lineup. 
    /// This works similar to the "UserLineUpGeneration - InitializeTeamTaskSettings()" method
    /// </summary>
    /// <param name="teamTasks"></param>
    /// <returns></returns>
    private Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> InitializeTeamTaskSettings(Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> teamTasks)
    {
        // A non-null argument is returned unchanged, so existing rankings are kept.
        if (teamTasks != null)
        {
            return teamTasks;
        }

        int taskCount = Enum.GetNames(typeof(Enums.LineUp.TeamTasks)).Length;
        teamTasks = new Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>>();

        // Casting 0..count-1 to the enum assumes its values are contiguous from zero; any other
        // layout would produce keys that Enum.GetValues in GenerateEnemyTeamTask does not match.
        for (int i = 0; i < taskCount; i += 1)
        {
            Enums.LineUp.TeamTasks taskType = (Enums.LineUp.TeamTasks)i;
            
            teamTasks.Add(taskType, new Dictionary<Kicker, int>());
        }
        return teamTasks;
    }

    /// <summary>
    /// Generates the team task settings for the enemy team, ranking them based on their strengths in each task.
    /// </summary>
    private void GenerateEnemyTeamTask()
    {
        foreach (Enums.LineUp.TeamTasks taskType in Enum.GetValues(typeof(Enums.LineUp.TeamTasks)))
        {
            if (enemyTeamTaskSettings == null)
            {
                enemyTeamTaskSettings = InitializeTeamTaskSettings(enemyTeamTaskSettings);
            }

            if (enemyTeamTaskSettings[taskType] == null)
            {
                enemyTeamTaskSettings[taskType] = new Dictionary<Kicker, int>();
            }

            Dictionary<Kicker, int> taskSetting = enemyTeamTaskSettings[taskType];

            // Rankings are only computed for empty tasks, so after the first build each task keeps
            // its earlier order until its dictionary is emptied.
            if (taskSetting.Count == 0)
            {
                // For example, field kickers with strengths 5, 9 and 7 for a task get ranks 2, 0
                // and 1.
                List<Kicker> sortedKickers = _enemyLineUp
                    .GetAllFieldKickers()
                    .Where(x => x.Key != null)
                    .OrderByDescending(x => LineUpHelper.GetKickerTeamTaskStrength(x.Key, taskType))
                    .Select(x => x.Key)
                    .ToList();

                for (int i = 0; i < sortedKickers.Count; i += 1)
                {
                    taskSetting.Add(sortedKickers[i], i);
                }
            }
        }
    }

    /// <summary>
    /// Initializes the GUI for the enemy analysis in the LineUp Panel by setting up placeholders for the kickers and
    /// comparisons between the userClub and enemyClub.
    /// </summary>
    public void InitializeEnemyAnalysisGUI()
    {
        // With no enemy club only the NoMatch object is shown, and _isInitialized stays false, so
        // OnEnable will not retry.
        if (_enemyClub == null)
        {
            NoMatch.SetActive(true);
            return;
        }

        GenerateEnemyTeamTask();

        // On a rebuild the old glyphs are handed to Pool.Destroy and the list is reused. On the
        // first run, or when the list is empty, a new list is created.
        if (_enemyKickerPlaceholders != null && _enemyKickerPlaceholders.Count > 0)
        {
            foreach (RectTransform kickerPlaceholder in _enemyKickerPlaceholders)
            {
                Pool.Destroy(kickerPlaceholder.gameObject);
            }

            _enemyKickerPlaceholders.Clear();
        }
        else
        {
            _enemyKickerPlaceholders = new List<RectTransform>();
        }

        if (_userKickerPlaceholders != null && _userKickerPlaceholders.Count > 0)
        {
            foreach (RectTransform kickerPlaceholder in _userKickerPlaceholders)
            {
                Pool.Destroy(kickerPlaceholder.gameObject);
            }

            _userKickerPlaceholders.Clear();
        }
        else
        {
            _userKickerPlaceholders = new List<RectTransform>();
        }

        // Must precede spawnKickerGlyphs, since CreateEnemyAnalysisPlaceHolder reads userMainColor
        // and enemyMainColor.
        SetClubColors();

        spawnKickerGlyphs(_enemyLineUp, _userLineUp);

        UserComparer.UpdateClubComparison(_userClub, _userLineUp);
        EnemyComparer.UpdateClubComparison(_enemyClub, _enemyLineUp);
        
        UserComparer.SetCrestBackgroundColor(userMainColor);
        EnemyComparer.SetCrestBackgroundColor(enemyMainColor);
        NoMatch.SetActive(false);
        
        _isInitialized = true;
    }

    private void SetClubColors()
    {
        userMainColor = GUIUtilities.GetEnemyOrUserColor(false);
        enemyMainColor = GUIUtilities.GetEnemyOrUserColor(true);
    }

    private void spawnKickerGlyphs(LineUp enemyLineUp, LineUp userLineUp)
    {
        // User glyphs are ranked with the current user's squad team-task settings, not with
        // rankings computed here.
        Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> TestLineUpSet = GameManager.Instance.GetCurrentUser().currentClub.CurrentSquad().TeamTaskSettings;

        // Only non-null field kickers are passed to each glyph, alongside the settings, as the set
        // it is judged within.
        List<Kicker> kickerList = enemyLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();
        List<Kicker> userKickerList = userLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();

        foreach (var entry in enemyLineUp.GetAllLists())
        {
            //Bench needs to be done differently, due to the glyph beeing in the feildLib-bench object
            if (entry == enemyLineUp.Bench)
                continue;

            foreach (KeyValuePair<Kicker, Vector2> anEntry in entry)
            {
                // Each list's parent object is found through ListToPosition and
                // GameObjectOfPosition, so both maps need an entry for every non-bench list.
                GameObject anAnalysisPlaceholder = createKickerGlyph(anEntry.Key,
                    enemyFieldLib, enemyFieldLib.GameObjectOfPosition[enemyLineUp.ListToPosition[entry]], anEntry.Value, enemyTeamTaskSettings, kickerList, true);
                RectTransform enemyTMProRect = anAnalysisPlaceholder.GetComponent<RectTransform>();
                _enemyKickerPlaceholders.Add(enemyTMProRect);
            }
        }
        
        // The goalkeeper is not in the lists iterated above and sits under keeperPanel, so it gets
        // its own glyph.
        GameObject keeperGlyph = createKickerGlyph(enemyLineUp.Goalkeeper.Key, enemyFieldLib, enemyFieldLib.keeperPanel, enemyLineUp.Goalkeeper.Value, enemyTeamTaskSettings, kickerList, true);
        RectTransform anotherEnemyTMProRect = keeperGlyph.GetComponent<RectTransform>();
        _enemyKickerPlaceholders.Add(anotherEnemyTMProRect);

        foreach (var entry in userLineUp.GetAllLists())
        {
            //Bench needs to be done differently, due to the glyph beeing in the feildLib-bench object
            if (entry == userLineUp.Bench)
                continue;

            foreach (KeyValuePair<Kicker, Vector2> anEntry in entry)
            {
                GameObject anAnalysisPlaceholder = createKickerGlyph(anEntry.Key,
                    userFieldLib, userFieldLib.GameObjectOfPosition[userLineUp.ListToPosition[entry]], anEntry.Value, TestLineUpSet, userKickerList, false);
                RectTransform ownTMProRect = anAnalysisPlaceholder.GetComponent<RectTransform>();
                _userKickerPlaceholders.Add(ownTMProRect);
            }
        }
        
        GameObject ownKeeperGlyph = createKickerGlyph(userLineUp.Goalkeeper.Key, userFieldLib, userFieldLib.keeperPanel, userLineUp.Goalkeeper.Value, TestLineUpSet, userKickerList, false);
        RectTransform ownKeeperRect = ownKeeperGlyph.GetComponent<RectTransform>();
        _userKickerPlaceholders.Add(ownKeeperRect);

        // Dividing by the user field's scale counters the parent scaling. With a field scale of
        // (2, 2), a glyph of scale (1, 1) becomes (0.5, -0.5) on the enemy side and (0.5, 0.5) on
        // the user side.
        float userFieldWidth = userFieldLib.gameObject.GetComponent<RectTransform>().localScale.x;
        float userFieldHeight = userFieldLib.gameObject.GetComponent<RectTransform>().localScale.y;

        // The loop runs over the enemy count and rescales a user placeholder only when one exists
        // at the same index.
        for (int i = 0; i < _enemyKickerPlaceholders.Count; i += 1)
        {
            Vector3 localScale = _enemyKickerPlaceholders[i].localScale;
            localScale.x = localScale.x / userFieldWidth;
            localScale.y = localScale.y / userFieldHeight;
            // The negative y scale flips the enemy glyphs vertically; together with the negated x
            // coordinate in createKickerGlyph, this mirrors the enemy side.
            localScale.y *= -1;
            
            _enemyKickerPlaceholders[i].localScale = localScale;

            if (i < _userKickerPlaceholders.Count && _userKickerPlaceholders[i] != null)
            {
                localScale = _userKickerPlaceholders[i].localScale;
                localScale.x = localScale.x / userFieldWidth;
                localScale.y = localScale.y / userFieldHeight;
            
                _userKickerPlaceholders[i].localScale = localScale;
            }
        }
    }

    private GameObject createKickerGlyph(Kicker kicker,
        FieldLibrary FieldLib, GameObject parent, Vector2 coords, Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> teamTaskSettings,List<Kicker> kickerList, bool isEnemy = false)
    {
        // The x coordinate is negated for the enemy so its formation mirrors the user's
        // horizontally.
        var x = CreateEnemyAnalysisPlaceHolder(
            kicker, FieldLib, parent, new Vector3(isEnemy == true ? -coords.x:coords.x, coords.y, 0), teamTaskSettings, kickerList, isEnemy);
        x.SetActive(true);

        return x;
    }
    
    
    public GameObject CreateEnemyAnalysisPlaceHolder(Kicker kicker, FieldLibrary FieldLib, GameObject parent, Vector3 position,Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> teamTaskSettings,List<Kicker> kickerList, bool isEnemy = false)
    {
        // The prefab is instantiated under parent and must carry an EnemyAnalysisGlyph component,
        // otherwise the following calls fail on null.
        var test = Instantiate(EnemyAnalysisPlaceholderPrefab, parent.transform);
        EnemyAnalysisGlyph anAnalysisGlyph = test.GetComponent<EnemyAnalysisGlyph>();
        
        anAnalysisGlyph.SetTeamColor(isEnemy == false ? userMainColor : enemyMainColor);
        
        // The parent must be registered in PositionOfGameObject, the keeper panel included, or the
        // dictionary lookup throws.
        Kicker.NewPositions position2 =FieldLib.PositionOfGameObject[parent];
        
        
        anAnalysisGlyph.InitEnemyAnalysisGlyph(kicker, position2, teamTaskSettings, kickerList);
        
        // Moving the glyph last among its siblings makes Unity UI draw it above the other children
        // of the position object.
        test.transform.SetAsLastSibling();

        // The line-up coordinates are multiplied by fixed per-axis factors before becoming the
        // glyph's local position. For example, (10, 5) becomes (5.7, 9.8).
        position.x *= 0.57f;
        position.y *= 1.96f;

        test.transform.localPosition = position;
        return test;
    }

    private void Awake()
    {
        // Hiding the object here keeps the overlay invisible until something activates it, and
        // that activation is what triggers Start.
        gameObject.SetActive(false);
    }
    
    
    public void OnEnable()
    {  
        // Each re-activation after a successful build recomputes the overlay from the stored clubs
        // and line-ups. Those are not re-read from the LineUpManager.
        if (_isInitialized)
        {
            InitializeEnemyAnalysisGUI();
        }
    }
}
