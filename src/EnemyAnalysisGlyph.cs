/*
 * Builds one card of the opponent analysis for a single kicker. The card shows the kicker's name
 * with a strength value tinted by how well the kicker fits the given position, up to four merit or
 * flaw icons, the position label and the team-task icons. When there are more than four skills,
 * the remaining ones are gathered into a tooltip on the last spawned icon. InitEnemyAnalysisGlyph
 * must run first, because it stores the kicker and the team-task settings that UpdateTeamTaskIcons
 * reads later.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyAnalysisGlyph : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _kickerNameText = null;
    [SerializeField] TextMeshProUGUI _kickerPositionText = null;
    [SerializeField] Image _skillsPanelBG = null;
    [SerializeField] GameObject _skillContainer = null;
    [SerializeField] GameObject _SkillIconNewPrefab = null;
    [SerializeField] Image _borderImage = null;
    [SerializeField] TeamTaskIcon[] _teamTaskIcons = null;
    [SerializeField] Button _kickerSheetButton = null;

    /// <summary>
    /// Maps each team task to the kickers assigned to it and an int per kicker; UpdateTeamTaskIcons
    /// shows a task's icon only where that int is 0.
    /// </summary>
    Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> _teamTaskSettings;
    Kicker _curKicker;
    Color _strengthTextColor;
    /// <summary>
    /// Caps how many skill icons are spawned, and also divides the panel width into per-icon slots.
    /// </summary>
    int _maxSkillToDisplay = 4;

    /// <summary>
    /// Inspector entry for one task icon; UpdateTeamTaskIcons indexes _teamTaskIcons by the enum's
    /// ordinal and never reads TaskType, so the array order must follow the TeamTasks enum.
    /// </summary>
    [System.Serializable]
    public struct TeamTaskIcon
    {
        public string Name;
        public Enums.LineUp.TeamTasks TaskType;
        public GameObject Icon;
    }

    public void InitEnemyAnalysisGlyph(Kicker kicker, Kicker.NewPositions newPosition, Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> teamTaskSettings, List<Kicker> kickerList)
    {
        _teamTaskSettings = teamTaskSettings;

        _curKicker = kicker;
        if (_curKicker != null)
        {
            KickerAttributesConfig kickerAttributes = GameDesignData.KickerAttributes.Config;
            _strengthTextColor = _kickerNameText.color;
            UpdateKickerStrengthTextColor(_curKicker, newPosition);
            // Produces "LastName ( value )" with the value wrapped in a TMP rich-text color tag;
            // ToHtmlStringRGB gives six hex digits without alpha.
            _kickerNameText.text = _curKicker.LastName + " ( <color=#" + ColorUtility.ToHtmlStringRGB(_strengthTextColor) + ">" + _curKicker.GetDisplayValue(newPosition) + "</color> )";
            int counter = 0;
            string toolTipText = "";
            GameObject skillGO = null;
            // Each skill index can add a merit entry and a flaw entry, and both count toward
            // counter; e.g. merits at 0, 2 and 7 plus a flaw at 3 give counter 4 with four icons,
            // and a further merit at 9 would go into toolTipText as the fifth entry.
            for (int i = 0; i < kickerAttributes.SkillList.SkillList.Count; ++i)
            {
                if (_curKicker.HasMerit(i))
                {
                    if (counter < _maxSkillToDisplay)
                    {
                        skillGO = GUIUtilities.SpawnGUI(_SkillIconNewPrefab, true, _skillContainer.transform);

                        SkillIconEnemyComparision skillIconScript = skillGO.gameObject.GetComponent<SkillIconEnemyComparision>();

                        string toolTip = "<b>" + SettingsService.GetLocalizedWord("GoodAt") + "</b> " + kickerAttributes.SkillList.SkillList[i].LocalizedToolTipString;
                        skillIconScript.InitKickerSkillIcon(i, toolTip, true);
                    }
                    else
                    {
                        toolTipText += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" + SettingsService.GetLocalizedText(kickerAttributes.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>" + System.Environment.NewLine;
                    }
                    counter++;
                }
                if (_curKicker.HasFlaw(i))
                {
                    if (counter < _maxSkillToDisplay)
                    {
                        skillGO = GUIUtilities.SpawnGUI(_SkillIconNewPrefab, true, _skillContainer.transform);
                        SkillIconEnemyComparision skillIconScript = skillGO.gameObject.GetComponent<SkillIconEnemyComparision>();

                        string toolTip = "<b>" + SettingsService.GetLocalizedWord("BadAt") + "</b> " + kickerAttributes.SkillList.SkillList[i].LocalizedToolTipString;
                        skillIconScript.InitKickerSkillIcon(i, toolTip, false);
                    }
                    else
                    {
                        toolTipText += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" + SettingsService.GetLocalizedText(kickerAttributes.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>" + System.Environment.NewLine;
                    }
                    counter++;
                }
            }
            // Only with more than four entries; skillGO is then the fourth spawned icon, and its
            // Image color being DarkGreen is what marks it as a merit, so its own tooltip is
            // prepended in the matching color before the icon receives the total count and the
            // combined text.
            if (counter > _maxSkillToDisplay)
            {
                SkillIconEnemyComparision skillIconScript = skillGO.GetComponent<SkillIconEnemyComparision>();
                UIHoverToolTip uiHover = skillGO.GetComponent<UIHoverToolTip>();
                if (skillGO.GetComponent<Image>().color == GameDesignData.Colors.GuiBase.DarkGreen)
                {
                    toolTipText = "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" + uiHover.GetToolTipText() + "</color>" + System.Environment.NewLine + toolTipText;
                }
                else
                {
                    toolTipText = "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" + uiHover.GetToolTipText() + "</color>" + System.Environment.NewLine + toolTipText;
                }
                skillIconScript.InitAdditionalSkillsIcon(counter, toolTipText);
            }
            if (counter > 0)
            {
                _skillsPanelBG.gameObject.SetActive(true);
            }

            UpdateTeamTaskIcons();

            // IndexOf yields -1 if the kicker is not in kickerList.
            GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kickerList, kickerList.IndexOf(_curKicker), _kickerSheetButton);

            var rectTransform = _skillsPanelBG.GetComponent<RectTransform>();
            var parentWidth = rectTransform.rect.width;
            // Width scales with the entry count: with a 200-unit-wide panel, 2 entries give 2 *
            // (200 / 4) = 100, and 6 entries give 300.
            var adjustedWidth = counter * (parentWidth / _maxSkillToDisplay);
            rectTransform.sizeDelta = new Vector2(adjustedWidth, rectTransform.sizeDelta.y);
        }
        else
        {
            // Without a kicker the card shows only a dash and hides the skills panel; the position
            // label below is still filled.
            _kickerNameText.text = "-";
            _skillsPanelBG.gameObject.SetActive(false);
        }

        _kickerPositionText.text = SettingsService.GetLocalizedText(newPosition.GetLocalizationKey(), LocalizationManager.Category.Tokens);
    }

    /// <summary>
    /// Turns the kicker's preference multiplier for this position into the color used for the
    /// strength value in the name text.
    /// </summary>
    private void UpdateKickerStrengthTextColor(Kicker kicker, Kicker.NewPositions position)
    {
        if (kicker != null)
        {
            var multiplicator = KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(kicker, position);
            _strengthTextColor = GUIUtilities.GetColorPositionPreferenceMalusSpecific(multiplicator);
        }
    }

    public void UpdateTeamTaskIcons()
    {
        if (_teamTaskSettings != null && _teamTaskSettings.Count > 0)
        {
            // Walks the enum by ordinal 0..count-1, so the TeamTasks values must be contiguous
            // from 0, and every task must be a key in the settings or the indexer throws
            // KeyNotFoundException.
            int numberOfTaskTypes = System.Enum.GetNames(typeof(Enums.LineUp.TeamTasks)).Length;
            for (int i = 0; i < numberOfTaskTypes; ++i)
            {
                if (_teamTaskSettings[(Enums.LineUp.TeamTasks)i].ContainsKey(_curKicker))
                {
                    if (_teamTaskSettings[(Enums.LineUp.TeamTasks)i][_curKicker] == 0)
                    {
                        // Icons are only switched on here, never off, so an icon already active
                        // stays active.
                        _teamTaskIcons[i].Icon.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives the border and the skills panel background the same team color, replacing any tint.
    /// </summary>
    public void SetTeamColor(Color color)
    {
        _borderImage.color = color;
        _skillsPanelBG.color = color;
    }
}
