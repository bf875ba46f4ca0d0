/*
 * Tooltip that follows the mouse over the line-up field and describes one kicker: short name, main
 * position, strength, team-task icons and skill icons. Init fills the content and records the
 * field panel as the area whose local space the mouse is mapped into; until Init has run, OnEnable
 * and Update leave the position alone. Skill icons spawned by one Init are destroyed by the next,
 * so a reused tooltip doesn't pile them up.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LineUpToolTip : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI ToolTipTitle;
    [SerializeField]
    private TextMeshProUGUI MainPositionText;
    [SerializeField]
    private TextMeshProUGUI TrueStrengthText;

    [SerializeField]
    private Transform TaskIconContainer;
    [SerializeField]
    private Transform SkillIconContainer;

    [SerializeField]
    private GameObject KickerSkillIconPrefab;

    [SerializeField]
    private TeamTaskIcon[] TaskIcons;

    /// <summary>
    /// Icons spawned by the last InitializeSkillIcons call, kept so the next call can destroy them.
    /// </summary>
    private List<GameObject> skillIcons = new List<GameObject>();

    /// <summary>
    /// Added to the mouse point in the panel's local units; the default puts the tooltip 15 right
    /// of and 15 below the cursor.
    /// </summary>
    public Vector2 PositionOffset = new Vector2(15, -15);

    private Camera mainCam;
    private RectTransform toolTipArea;

    private bool initialized = false;


    private void Start()
    {
        mainCam = GUIManager.Instance.RefLib.MainCamera;
    }

    /// <summary>
    /// Places the tooltip as soon as it is shown, so it doesn't sit a frame at its old position
    /// before Update moves it.
    /// </summary>
    private void OnEnable()
    {
        if (!initialized) { return; }

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(toolTipArea, Input.mousePosition, mainCam, out localPoint);

        transform.localPosition = localPoint + PositionOffset;
    }

    private void Update()
    {
        if (!initialized) { return; }

        if (gameObject.activeSelf)
        {
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(toolTipArea, Input.mousePosition, mainCam, out localPoint);

            transform.localPosition = localPoint + PositionOffset;
        }
    }

    public void Init(Kicker k, LineUpGUI lug)
    {
        // Title is the first letter of the first name plus a period and the last name, e.g. a
        // first name starting with J gives "J. " followed by the last name; an empty first name
        // throws here.
        ToolTipTitle.text = k.FirstName.ToCharArray()[0] + ". " + k.LastName;
        MainPositionText.text = SettingsService.GetLocalizedWord(k.newPosition.GetLocalizationKey());

        // A kicker missing from the placement dictionary counts as unplaced and gets its actual
        // strength; a placed one gets the strength for the spot it holds.
        Kicker.NewPositions currPos = lug.KickerIsOnDict.ContainsKey(k) ? lug.KickerIsOnDict[k] : Kicker.NewPositions.None;
        if (currPos == Kicker.NewPositions.None)
        {
            TrueStrengthText.text = k.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength);
        }
        else
        {
            TrueStrengthText.text = k.GetDisplayValue(currPos);
        }

        // Set before initialized is raised, since OnEnable and Update map the mouse into this
        // rectangle.
        toolTipArea = lug.FieldPanel.GetComponent<RectTransform>();

        InitializeTaskIcons(k);
        InitializeSkillIcons(k);

        initialized = true;
    }

    /// <summary>
    /// Hides every task icon, then shows the icon at index i when the kicker's stored value for the
    /// task with ordinal i is zero, so TaskIcons must follow the enum's order.
    /// </summary>
    void InitializeTaskIcons(Kicker k)
    {
        Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> teamTaskSettings = GameManager.Instance.GetCurrentUser().currentClub.CurrentSquad().TeamTaskSettings;

        for (int i = 0; i < TaskIcons.Length; i++)
        {
            TaskIcons[i].Icon.gameObject.SetActive(false);
        }

        if (teamTaskSettings != null && teamTaskSettings.Count > 0)
        {
            // Every enum ordinal is looked up directly, so a non-empty settings dictionary needs
            // an entry for each task.
            int length = System.Enum.GetNames(typeof(Enums.LineUp.TeamTasks)).Length;

            for (int i = 0; i < length; i++)
            {
                if (teamTaskSettings[(Enums.LineUp.TeamTasks)i].ContainsKey(k))
                {
                    if (teamTaskSettings[(Enums.LineUp.TeamTasks)i][k] == 0)
                    {
                        TaskIcons[i].Icon.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks the skill list by index and spawns an icon flagged true for each merit and false for
    /// each flaw, its tooltip text prefixed with the localized GoodAt or BadAt word.
    /// </summary>
    void InitializeSkillIcons(Kicker k)
    {
        int skillCount = 0;
        string moreTags = "";

        GameObject obj = null;
        foreach (GameObject ic in skillIcons)
        {
            Destroy(ic);
        }
        skillIcons.Clear();

        for (int i = 0; i < GameDesignData.KickerAttributes.Config.SkillList.SkillList.Count; i++)
        {
            if (k.HasMerit(i))
            {
                // Merits and flaws share one counter, so only the first 50 get icons; later ones
                // are appended to moreTags as dark green or dark red lines.
                if (skillCount < 50)
                {
                    obj = GUIUtilities.SpawnGUI(KickerSkillIconPrefab, true, SkillIconContainer.transform);
                    obj.SetActive(true);
                    skillIcons.Add(obj);

                    SkillIconEnemyComparision icon = obj.gameObject.GetComponent<SkillIconEnemyComparision>();
                    string txt = "<b>" + SettingsService.GetLocalizedWord("GoodAt") + "</b> " + GameDesignData.KickerAttributes.Config.SkillList.SkillList[i].LocalizedToolTipString;
                    icon.InitKickerSkillIcon(i, txt, true);
                }
                else
                {
                    moreTags += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" +
                                                 SettingsService.GetLocalizedText(GameDesignData.KickerAttributes.Config.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>" + System.Environment.NewLine;
                }
                skillCount++;
            }
            if (k.HasFlaw(i))
            {
                if (skillCount < 50)
                {
                    obj = GUIUtilities.SpawnGUI(KickerSkillIconPrefab, true, SkillIconContainer.transform);
                    obj.SetActive(true);
                    skillIcons.Add(obj);

                    SkillIconEnemyComparision icon = obj.gameObject.GetComponent<SkillIconEnemyComparision>();
                    string txt = "<b>" + SettingsService.GetLocalizedWord("BadAt") + "</b> " + GameDesignData.KickerAttributes.Config.SkillList.SkillList[i].LocalizedToolTipString;
                    icon.InitKickerSkillIcon(i, txt, false);
                }
                else
                {
                    moreTags += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" +
                                                 SettingsService.GetLocalizedText(GameDesignData.KickerAttributes.Config.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>" + System.Environment.NewLine;
                }
                skillCount++;
            }
        }
    }

    /// <summary>
    /// Inspector entry for one task icon; its index in TaskIcons, not TaskType, decides which task
    /// it shows.
    /// </summary>
    [System.Serializable]
    public struct TeamTaskIcon
    {
        public string Name;
        public Enums.LineUp.TeamTasks TaskType;
        public GameObject Icon;
    }
}
