/*
 * Side-by-side tooltip that compares the selected kicker on the left with the hovered kicker on
 * the right and follows the mouse over the line-up field. Init fills both columns with current and
 * main position, strength, form, stamina, freshness and morale, team-task icons and skill icons.
 * Each numeric pair is colored and marked by which side is higher, and both kickers' strength is
 * taken at the selected kicker's field spot when it has one. The tooltip only moves with the mouse
 * after Init has recorded the field panel.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LineUpToolTip_KickerComparison : MonoBehaviour
{
    [Header("Left (SelectedKicker)")]
    [SerializeField]
    private TextMeshProUGUI ToolTipTitle;
    [SerializeField]
    private TextMeshProUGUI CurPositionText;
    [SerializeField]
    private TextMeshProUGUI MainPositionText;

    [SerializeField]
    [Space]
    private ComparisonText TrueStrength;

    [SerializeField]
    private ComparisonText Form;
    [SerializeField]
    private ComparisonText Stamina;
    [SerializeField]
    private ComparisonText Freshness;
    [SerializeField]
    private ComparisonText Morale;

    [SerializeField]
    [Space]
    private Transform SkillIconContainer;

    [Header("Right (HoveredKicker)")]
    [SerializeField]
    private TextMeshProUGUI ToolTipTitleOther;
    [SerializeField]
    private TextMeshProUGUI CurPositionTextOther;
    [SerializeField]
    private TextMeshProUGUI MainPositionTextOther;

    [SerializeField]
    [Space]
    private ComparisonText TrueStrengthOther;

    [SerializeField]
    private ComparisonText FormOther;
    [SerializeField]
    private ComparisonText StaminaOther;
    [SerializeField]
    private ComparisonText FreshnessOther;
    [SerializeField]
    private ComparisonText MoraleOther;

    [SerializeField]
    [Space]
    private Transform SkillIconContainerOther;

    /// <summary>
    /// Negative marks the lower value of a pair, Positive the higher and Equal a tie; Equal and
    /// Light also color the bench and not-deployed position labels.
    /// </summary>
    [Header("Colors")]
    [SerializeField]
    private Color NegativeTextColor = Color.red;
    [SerializeField]
    private Color PositiveTextColor = Color.green;
    [SerializeField]
    private Color EqualTextColor = Color.gray;
    [SerializeField]
    private Color LightTextColor = Color.gray;

    [Header("Prefabs")]
    [SerializeField]
    private GameObject KickerSkillIconPrefab;

    [SerializeField]
    private TeamTaskIcon[] TaskIcons;

    private List<GameObject> skillIcons = new List<GameObject>();
    private List<GameObject> skillIconsOther = new List<GameObject>();

    public Vector2 PositionOffset = new Vector2(15, -15);
    /// <summary>
    /// When set, replaces PositionOffset in both OnEnable and Update.
    /// </summary>
    public Vector2? OverridePositionOffset;

    private Camera mainCam;
    private RectTransform toolTipArea;

    private bool initialized = false;
    /// <summary>
    /// Kept from Init for GetCurrentPosition, which reads the bench and placement dictionaries
    /// through it.
    /// </summary>
    private LineUpGUI luGUI;

    private void Start()
    {
        mainCam = GUIManager.Instance.RefLib.MainCamera;
    }

    /// <summary>
    /// Places the tooltip as soon as it is shown, using the override offset if one is set.
    /// </summary>
    private void OnEnable()
    {
        if (!initialized) { return; }

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(toolTipArea, Input.mousePosition, mainCam, out localPoint);

        transform.localPosition = localPoint + (OverridePositionOffset.HasValue ? OverridePositionOffset.Value : PositionOffset);
    }

    private void Update()
    {
        if (!initialized) { return; }

        if (gameObject.activeSelf)
        {
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(toolTipArea, Input.mousePosition, mainCam, out localPoint);

            transform.localPosition = localPoint + (OverridePositionOffset.HasValue ? OverridePositionOffset.Value : PositionOffset);
        }
    }

    public void Init(Kicker selectedK, Kicker hoveredK, LineUpGUI lug)
    {
        // Stored first because GetCurrentPosition, called below, reads the dictionaries through
        // luGUI.
        luGUI = lug;
        // The selected kicker's field spot decides which strength both kickers are compared on.
        Kicker.NewPositions SelectedPosition = lug.KickerIsOnDict.ContainsKey(selectedK) ? lug.KickerIsOnDict[selectedK] : Kicker.NewPositions.None;
        ToolTipTitle.text = selectedK.FirstName.ToCharArray()[0] + ". " + selectedK.LastName;
        ToolTipTitleOther.text = hoveredK.FirstName.ToCharArray()[0] + ". " + hoveredK.LastName;

        bool isOnBench1;
        SetCurrentPositionText(CurPositionText, GetCurrentPosition(selectedK, out isOnBench1), isOnBench1);
        bool isOnBench2;
        SetCurrentPositionText(CurPositionTextOther, GetCurrentPosition(hoveredK, out isOnBench2), isOnBench2);

        MainPositionText.text = SettingsService.GetLocalizedWord(selectedK.newPosition.GetLocalizationKey());
        MainPositionTextOther.text = SettingsService.GetLocalizedWord(hoveredK.newPosition.GetLocalizationKey());

        // Both kickers are measured at the same spot, e.g. if the selected kicker holds a defense
        // spot, the hovered kicker's value is its strength for that defense spot; an unplaced
        // selected kicker makes both use actual strength. The display strings are parsed back to
        // floats so they can be compared.
        float strength1 = 0f, strength2 = 0f;
        if (SelectedPosition != Kicker.NewPositions.None)
        {
            strength1 = float.Parse(selectedK.GetDisplayValue(SelectedPosition));
            strength2 = float.Parse(hoveredK.GetDisplayValue(SelectedPosition));
        }
        else
        {
            strength1 = float.Parse(selectedK.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength));
            strength2 = float.Parse(hoveredK.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength));
        }
        SetComparisonText(TrueStrength, strength1, TrueStrengthOther, strength2);
        // The remaining stats are compared as stored, with no dependence on position.
        SetComparisonText(Form, selectedK.Form, FormOther, hoveredK.Form);
        SetComparisonText(Stamina, selectedK.Stamina, StaminaOther, hoveredK.Stamina);
        SetComparisonText(Freshness, selectedK.Freshness, FreshnessOther, hoveredK.Freshness);
        SetComparisonText(Morale, selectedK.Motivation, MoraleOther, hoveredK.Motivation);

        InitializeTaskIcons(selectedK, true);
        InitializeTaskIcons(hoveredK, false);
        InitializeSkillIcons(selectedK, true);
        InitializeSkillIcons(hoveredK, false);

        // Set before initialized is raised, since OnEnable and Update map the mouse into this
        // rectangle.
        toolTipArea = luGUI.FieldPanel.GetComponent<RectTransform>();

        initialized = true;
    }

    /// <summary>
    /// A field spot takes precedence over the bench flag: a placed kicker gets the localized spot
    /// name in its position-cluster color, and an unplaced one gets "Bench" or "NotDeployed".
    /// </summary>
    void SetCurrentPositionText(TextMeshProUGUI t, Kicker.NewPositions pos, bool isOnBench)
    {
        if (pos != Kicker.NewPositions.None)
        {
            t.text = SettingsService.GetLocalizedWord(pos.GetLocalizationKey());
            t.color = GUIUtilities.GetColorPositionClusterSpecific(pos.ToPosition());
        }
        else
        {
            if (isOnBench)
            {
                t.text = SettingsService.GetLocalizedWord("Bench");
                t.color = EqualTextColor;
            }
            else
            {
                t.text = SettingsService.GetLocalizedWord("NotDeployed");
                t.color = LightTextColor;
            }
        }
    }

    /// <summary>
    /// Writes both values and colors the pair from the left side's view, e.g. form 3 against 5
    /// makes the left label Negative with icon 0 and the right label Positive with icon 1; 5
    /// against 3 swaps them, and a tie colors both Equal and shows icon 2.
    /// </summary>
    void SetComparisonText(ComparisonText t1, float value1, ComparisonText t2, float value2)
    {
        t1.Text.text = value1.ToString();
        t2.Text.text = value2.ToString();

        if (value1 < value2)
        {
            t1.Text.color = NegativeTextColor;
            t2.Text.color = PositiveTextColor;

            for (int i = 0; i < t1.Icons.Length; i++)
            {
                t1.Icons[i].SetActive(i == 0);
            }

            for (int i = 0; i < t2.Icons.Length; i++)
            {
                t2.Icons[i].SetActive(i == 1);
            }
        }
        else if (value1 > value2)
        {
            t1.Text.color = PositiveTextColor;
            t2.Text.color = NegativeTextColor;

            for (int i = 0; i < t1.Icons.Length; i++)
            {
                t1.Icons[i].SetActive(i == 1);
            }

            for (int i = 0; i < t2.Icons.Length; i++)
            {
                t2.Icons[i].SetActive(i == 0);
            }
        }
        else
        {
            t1.Text.color = EqualTextColor;
            t2.Text.color = EqualTextColor;

            for (int i = 0; i < t1.Icons.Length; i++)
            {
                t1.Icons[i].SetActive(i == 2);
                t2.Icons[i].SetActive(i == 2);
            }
        }
    }

    /// <summary>
    /// Returns the kicker's spot from KickerIsOnDict, or None when it is absent, and sets isOnBench
    /// from KickerBenchDict, defaulting to false for kickers that dictionary doesn't list.
    /// </summary>
    Kicker.NewPositions GetCurrentPosition(Kicker k, out bool isOnBench)
    {
        if (luGUI.KickerBenchDict.ContainsKey(k))
        {
            isOnBench = luGUI.KickerBenchDict[k];
        }
        else
        {
            isOnBench = false;
        }

        if (luGUI.KickerIsOnDict.ContainsKey(k)) { return luGUI.KickerIsOnDict[k]; }
        return Kicker.NewPositions.None;
    }

    /// <summary>
    /// Shows a task's icon, found by the task's enum ordinal in TaskIcons, when the kicker's stored
    /// value for that task is zero; IconL serves the selected kicker and IconR the hovered one.
    /// Only that side is cleared first, so both calls from Init can run one after the other.
    /// </summary>
    void InitializeTaskIcons(Kicker k, bool selected)
    {
        Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> teamTaskSettings = GameManager.Instance.GetCurrentUser().currentClub.CurrentSquad().TeamTaskSettings;

        foreach (TeamTaskIcon icon in TaskIcons)
        {
            if (selected)
                icon.IconL.gameObject.SetActive(false);
            else
                icon.IconR.gameObject.SetActive(false);
        }

        if (teamTaskSettings != null && teamTaskSettings.Count > 0)
        {
            // Every enum ordinal is looked up directly, so once the dictionary is non-empty each
            // task needs an entry.
            int length = System.Enum.GetNames(typeof(Enums.LineUp.TeamTasks)).Length;

            for (int i = 0; i < length; i++)
            {
                if (teamTaskSettings[(Enums.LineUp.TeamTasks)i].ContainsKey(k))
                {
                    if (teamTaskSettings[(Enums.LineUp.TeamTasks)i][k] == 0)
                    {
                        if (selected)
                            TaskIcons[i].IconL.gameObject.SetActive(true);
                        else
                            TaskIcons[i].IconR.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds one column of skill icons: it destroys that side's previous icons, then spawns one
    /// icon per merit and one per flaw into that side's container.
    /// </summary>
    void InitializeSkillIcons(Kicker k, bool selected)
    {
        int skillCount = 0;
        string moreTags = "";

        GameObject obj = null;
        // Each side keeps its own list and container, so refreshing one column leaves the other
        // column's icons in place.
        List<GameObject> list = selected ? skillIcons : skillIconsOther;
        foreach (GameObject ic in list)
        {
            Destroy(ic);
        }
        list.Clear();

        Transform SIC = selected ? SkillIconContainer : SkillIconContainerOther;
        for (int i = 0; i < GameDesignData.KickerAttributes.Config.SkillList.SkillList.Count; i++)
        {
            if (k.HasMerit(i))
            {
                // The counter is per call and covers merits and flaws together: only the first 50
                // get icons, and the rest go into moreTags as dark green or dark red lines.
                if (skillCount < 50)
                {
                    obj = GUIUtilities.SpawnGUI(KickerSkillIconPrefab, true, SIC);
                    obj.SetActive(true);
                    list.Add(obj);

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
                    obj = GUIUtilities.SpawnGUI(KickerSkillIconPrefab, true, SIC);
                    obj.SetActive(true);
                    list.Add(obj);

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
    /// Label plus marker icons for one stat; SetComparisonText shows icon 0 on the lower side, icon
    /// 1 on the higher side and icon 2 on both sides for a tie.
    /// </summary>
    [System.Serializable]
    public struct ComparisonText
    {
        public TextMeshProUGUI Text;
        public GameObject[] Icons;
    }

    /// <summary>
    /// Inspector entry for one team task, with a left icon for the selected kicker and a right one
    /// for the hovered kicker; its index in TaskIcons must match the task's enum ordinal.
    /// </summary>
    [System.Serializable]
    public struct TeamTaskIcon
    {
        public string Name;
        public Enums.LineUp.TeamTasks TaskType;
        public GameObject IconL;
        public GameObject IconR;
    }
}
