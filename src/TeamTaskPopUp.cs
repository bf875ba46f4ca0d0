/*
 * Drives a pop-up where the user assigns professional squad kickers to team tasks, such as team
 * captain, in a numbered order. Each task's assignment is stored in the current squad's
 * TeamTaskSettings as a map from kicker to slot index. The pop-up copies the selected task into an
 * ordered cache, fills the slot elements from it, and lists every other professional kicker as a
 * table row. Edits through ApplyKickerTaskListChanges update the cache, write it back at once and
 * rebuild the view; switching task or pressing OK writes the cache again. InitializeGUI must run
 * first, and a header sums the club's shots into tries and goals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TeamTaskPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    /// <summary>
    /// Links one Inspector toggle to the task it selects and to the localization key shown as the
    /// header while that toggle is on.
    /// </summary>
    [Serializable]
    private class TeamTaskToggle
    {
        public string NameLocaKeys;
        public Enums.LineUp.TeamTasks TaskType;
        public int ToggleID;
        public Toggle Toggle;
    }

    [Header("Buttons")]
    [Space(2f)]
    [SerializeField]
    private ButtonScript_Redesign _okayButton;
    [SerializeField]
    private TeamTaskToggle[] _teamTaskButtons;
    [SerializeField]
    private LegendMarkerKickers _numberOrderButton;

    [Header("Texts")]
    [Space(2f)]
    [SerializeField]
    private CellComponentText _clubValueText;
    [SerializeField]
    private CellComponentText _triesValueText;
    [SerializeField]
    private CellComponentText _goalsValueText;
    [SerializeField]
    private CellComponentText _missedValueText;
    [SerializeField]
    private CellComponentText _hitRateValueText;

    [Header("Table")]
    [Space(2f)]
    [SerializeField]
    private DataTable _dataTable;
    [SerializeField]
    private RectTransform _tableContent;
    [SerializeField]
    private GameObject _tableCellPrefab;
    [SerializeField]
    private GameObject _skillIconPrefab;

    [SerializeField]
    private TableSortingHelperKickers _sortingHelper;

    [Header("TaskTable")]
    [Space(2f)]
    [SerializeField]
    private HeaderLayoutUpdate _headerUpdater;
    [SerializeField]
    private List<TeamTaskElement> _teamTaskElements;

    [Header("CloseButton")]
    [Space(2f)]
    public Button CloseButton;

    private User _curUser;

    private TeamTaskToggle _selectedTaskToggle;

    /// <summary>
    /// Maps each kicker to its spawned table row; created in InitializeGUI and emptied by ClearRows
    /// whenever the rows are rebuilt.
    /// </summary>
    private Dictionary<Kicker, TeamTaskTableRow> _tableRows;

    /// <summary>
    /// Professional squad kickers not assigned to the selected task, in the order their rows are
    /// spawned; replaced by the sorting helper's list when it reports a change.
    /// </summary>
    [SerializeField]
    private List<Kicker> _sortedSelectableKickerList;

    /// <summary>
    /// Kickers of the selected task in slot order, so index i fills _teamTaskElements[i] and is the
    /// value i stored back in TeamTaskSettings.
    /// </summary>
    [SerializeField]
    private List<Kicker> _currentTaskKickersCache;

    // the number of skills to show
    private const int _maxSkillToDisplay = 5;

    #region IPopUp

    public PopUpManager Manager { get; set; }

    #endregion

    /// <summary>
    /// Must run before any other method, because it creates _tableRows and, through InitButtons,
    /// sets _selectedTaskToggle, which SortNumberOrderList and every edit read. The first
    /// selectable list only leaves out team captains, but SortNumberOrderList then rebuilds it for
    /// the selected task and the helper is given that list again.
    /// </summary>
    public void InitializeGUI()
    {
        _tableRows = new Dictionary<Kicker, TeamTaskTableRow>();
        _curUser = GameManager.Instance.GetCurrentUser();

        _curUser.currentClub.CurrentSquad().PrepareTeamTaskSettings();
        SetSelectableKickerListCaches();

        _sortingHelper.SetRawKickerList(_sortedSelectableKickerList);
        _sortingHelper.SetSortedKickerList(_sortedSelectableKickerList);

        // From here on, every list change reported by the sorting helper respawns the rows through
        // UpdateTable.
        _sortingHelper.ListUpdater += UpdateTable;
        InitButtons();
        InitValues();
        SortNumberOrderList();
        _sortingHelper.SetRawKickerList(_sortedSelectableKickerList);
        _sortingHelper.SetSortedKickerList(_sortedSelectableKickerList);
    }

    /// <summary>
    /// Reloads the selected task from the stored settings and rebuilds both views. Ordering by the
    /// stored slot index restores slot order, e.g. {A:2, B:0, C:1} becomes [B, C, A]. It needs
    /// _teamTaskElements to hold at least as many entries as the task has kickers.
    /// </summary>
    public void SortNumberOrderList()
    {
        _currentTaskKickersCache = _curUser.currentClub.CurrentSquad().TeamTaskSettings[_selectedTaskToggle.TaskType].OrderBy(o => o.Value).Select(o => o.Key).ToList();

        List<Kicker> allKickers = _curUser.currentClub.Squads[Club.SquadType.Professional].kickers;
        _sortedSelectableKickerList = new List<Kicker>();

        foreach (Kicker kicker in allKickers)
        {
            if (!_currentTaskKickersCache.Contains(kicker))
            {
                _sortedSelectableKickerList.Add(kicker);
            }
        }

        // Slots are emptied first so that a task with fewer kickers than the previous one leaves
        // no stale entries in the trailing slots.
        EmptyAllKickerElements();

        for (int i = 0; i < _currentTaskKickersCache.Count; i++)
        {
            _teamTaskElements[i].FillKickerElement(_currentTaskKickersCache[i]);
        }

        ClearRows();

        for (int i = 0; i < _sortedSelectableKickerList.Count; i++)
        {
            SpawnRow(_sortedSelectableKickerList[i], i);
        }

        _dataTable.ScaleScrollTable();
    }

    /// <summary>
    /// Puts newKicker into the slot held by oldKicker, or into a new slot when oldKicker is null.
    /// Returns false only when a kicker from outside the task replaces an occupied slot, and true
    /// in every other case.
    /// </summary>
    public bool ApplyKickerTaskListChanges(Kicker newKicker, Kicker oldKicker)
    {
        bool insertedAllreadyActiveKicker = false;

        if (oldKicker != null)
        {
            // When both kickers already hold slots, their positions are swapped, e.g. [A, B, C]
            // with newKicker C and oldKicker A becomes [C, B, A]. Only the slot elements are
            // refilled, because the set of selectable kickers stays the same.
            if (_currentTaskKickersCache.Contains(newKicker))
            {
                for (int i = 0; i < _currentTaskKickersCache.Count; i++)
                {
                    if (_currentTaskKickersCache[i] == newKicker)
                    {
                        _currentTaskKickersCache[i] = oldKicker;
                    }
                    else if(_currentTaskKickersCache[i] == oldKicker)
                    {
                        _currentTaskKickersCache[i] = newKicker;
                    }
                }

                insertedAllreadyActiveKicker = true;

                UpdateTeamTaskSetting(_selectedTaskToggle.TaskType, _currentTaskKickersCache);

                SortKickerEements();
            }
            else
            {
                // An outside kicker takes oldKicker's slot and oldKicker returns to the selectable
                // kickers; SortNumberOrderList then rebuilds both lists from the updated settings.
                for (int i = 0; i < _currentTaskKickersCache.Count; i++)
                {
                    if (_currentTaskKickersCache[i] == oldKicker)
                    {
                        _currentTaskKickersCache[i] = newKicker;
                    }
                }

                for (int i = 0; i < _sortedSelectableKickerList.Count; i++)
                {
                    if(_sortedSelectableKickerList[i] == newKicker)
                    {
                        _sortedSelectableKickerList[i] = oldKicker;
                    }
                }

                insertedAllreadyActiveKicker = false;

                UpdateTeamTaskSetting(_selectedTaskToggle.TaskType, _currentTaskKickersCache);

                SortNumberOrderList();
                _sortingHelper.SetRawKickerList(_sortedSelectableKickerList);
                _sortingHelper.SetSortedKickerList(_sortedSelectableKickerList);
            }
        }
        else
        {
            if(!_currentTaskKickersCache.Contains(newKicker))
            {
                // Caps a task at eight kickers; with eight already assigned the kicker is not
                // added, and the rebuild below puts it back in the selectable list.
                if (_currentTaskKickersCache.Count < 8)
                {
                    _currentTaskKickersCache.Add(newKicker);
                }

                _sortedSelectableKickerList.Remove(newKicker);

                UpdateTeamTaskSetting(_selectedTaskToggle.TaskType, _currentTaskKickersCache);

                SortNumberOrderList();
                _sortingHelper.SetRawKickerList(_sortedSelectableKickerList);
                _sortingHelper.SetSortedKickerList(_sortedSelectableKickerList);
            }
            else
            {
                Debug.Log("Is This it?");
            }

            insertedAllreadyActiveKicker = true;
        }

        return insertedAllreadyActiveKicker;
    }

    private void EmptyAllKickerElements()
    {
        foreach (TeamTaskElement teamTask in _teamTaskElements)
        {
            teamTask.EmptyKickerElement();
        }
    }

    /// <summary>
    /// Builds the initial selectable list from the professional squad, leaving out kickers already
    /// assigned as team captain.
    /// </summary>
    private void SetSelectableKickerListCaches()
    {
        List<Kicker> allKickers = _curUser.currentClub.Squads[Club.SquadType.Professional].kickers;
        List<Kicker> allreadyCaptainList = _curUser.currentClub.CurrentSquad().TeamTaskSettings[Enums.LineUp.TeamTasks.TeamCaptain].Keys.ToList();

        _sortedSelectableKickerList = new List<Kicker>();

        foreach (Kicker kicker in allKickers)
        {
            if (!allreadyCaptainList.Contains(kicker))
            {
                _sortedSelectableKickerList.Add(kicker);
            }
        }
    }

    /// <summary>
    /// Refills slots in cache order without emptying them first, so it is enough only when the
    /// number of assigned kickers has not changed, as after a swap.
    /// </summary>
    private void SortKickerEements()
    {
        for (int i = 0; i < _currentTaskKickersCache.Count; i++)
        {
            _teamTaskElements[i].FillKickerElement(_currentTaskKickersCache[i]);
        }
    }

    #region Init

    /// <summary>
    /// Wires the OK button, the task toggles and the order button, then selects the first task.
    /// _selectedTaskToggle is assigned directly, because Select only gives the toggle UI focus and
    /// does not run its onValueChanged listener.
    /// </summary>
    private void InitButtons()
    {
        _okayButton.GetButton().onClick.AddListener(() =>
        {
            // Saves the edited order of the selected task before the pop-up is despawned.
            UpdateTeamTaskSetting(_selectedTaskToggle.TaskType, _currentTaskKickersCache);

            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        foreach (var toggle in _teamTaskButtons)
        {
            toggle.Toggle.onValueChanged.AddListener((value) =>
            {
                // onValueChanged also fires for the toggle turning off; only the toggle turning on
                // acts.
                if (toggle.Toggle.isOn)
                {
                    // The cache is saved under the previous task type before _selectedTaskToggle
                    // changes; doing these steps the other way round would write the old task's
                    // kickers into the new task.
                    UpdateTeamTaskSetting(_selectedTaskToggle.TaskType, _currentTaskKickersCache);

                    _selectedTaskToggle = toggle;

                    _headerUpdater.TextObject.text = (toggle.NameLocaKeys.GetLocalizedWord());
                    _headerUpdater.IsHeaderAdjusted = false;
                    SortNumberOrderList();
                    _sortingHelper.SetRawKickerList(_sortedSelectableKickerList);
                    _sortingHelper.SetSortedKickerList(_sortedSelectableKickerList);
                }
            });
        }

        _selectedTaskToggle = _teamTaskButtons[0];
        _selectedTaskToggle.Toggle.Select();
        _headerUpdater.TextObject.text = (_selectedTaskToggle.NameLocaKeys.GetLocalizedWord());
        _headerUpdater.IsHeaderAdjusted = false;


        _numberOrderButton.LegendButton.transform.GetComponent<UIHover>().EnterAction = () => { _numberOrderButton.ToggleHoverEffect(true); };
        _numberOrderButton.LegendButton.transform.GetComponent<UIHover>().ExitAction = () => { _numberOrderButton.ToggleHoverEffect(false); };
        // Rebuilds slots and rows from the stored settings in squad order, discarding any column
        // sort. Unlike the other rebuilds, it does not pass the new list to the sorting helper.
        _numberOrderButton.LegendButton.onClick.AddListener(() =>
        {
            SortNumberOrderList();
        });

    }

    /// <summary>
    /// Counts each shot the club took in the matches returned by the league statistics as a try,
    /// and each shot with a Goal result as a goal; misses are the difference.
    /// </summary>
    private void InitValues()
    {
        Club teamClub = _curUser.currentClub;

        List<MatchData> matches = teamClub.CurrentLeague.LatestStatistics.GetLastMatchesOfClub(teamClub, 0, 0, CWLeagueTableView.ELocation.Both);

        int goalCount    = 0;
        int triesCount   = 0;

        foreach (MatchData match in matches)
        {
            for (int i = 0; i < match.Shots.Count; i++)
            {
                if (match.Shots[i].Club.ID == teamClub.ID)
                {
                    if (match.Shots[i].ResultType == MatchData.Shot.Result.Goal)
                    {
                        goalCount++;
                    }
                    triesCount++;
                }
            }
        }

        _clubValueText.ComponentText.text = teamClub.Name;
        _triesValueText.ComponentText.text = triesCount.ToString();
        _goalsValueText.ComponentText.text = goalCount.ToString();
        _missedValueText.ComponentText.text = (triesCount - goalCount).ToString();
        if (triesCount > 0)
        {
            // The hit rate is goals as a percentage of tries, e.g. 3 goals from 4 tries shows 75%;
            // with no tries the else branch shows "-" instead of dividing by zero.
            _hitRateValueText.ComponentText.text = ((((float)goalCount / (float)triesCount) * 100)).ToString() + "%";
        }
        else
        {
            _hitRateValueText.ComponentText.text = "-";
        }
        
    }

    /// <summary>
    /// Creates one table row for a selectable kicker and registers it in _tableRows, so the map
    /// holds only kickers currently shown. sortedNumber is the kicker's position in
    /// _sortedSelectableKickerList.
    /// </summary>
    private void SpawnRow(Kicker kicker, int sortedNumber)
    {
        KickerAttributesConfig kickerAttributesConfig = GameDesignData.KickerAttributes.Config;

        TeamTaskTableRow row = GUIUtilities.SpawnGUI(_tableCellPrefab, true, _tableContent).GetComponent<TeamTaskTableRow>();
        _tableRows[kicker] = row;

        row.RowKicker = kicker;
        row.Index = sortedNumber;

        row.Position.SetText(SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey()));
        row.Position.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(kicker.newPosition.ToPosition()));
        row.Border.color = GUIUtilities.GetColorPositionClusterSpecific(kicker.newPosition.ToPosition());

        // Portrait.
        PortraitGenerator.instance.CreatePortrait(kicker, row.KickerPortrait.transform);

        // Skill-icons.
        int skillsCount = 0;
        string overflowSkillListToolTipText = "";
        // Holds the most recently spawned icon; whenever there are more than five entries, this is
        // the fifth icon, which later becomes the overflow marker.
        GameObject skillIconGameObject = null;
        // Each skill index can add up to two entries, one for a merit and one for a flaw, and both
        // count toward the five-icon limit. Entries past the limit become coloured tooltip lines
        // instead of icons, green for merits and red for flaws.
        for (int i = 0; i < kickerAttributesConfig.SkillList.SkillList.Count; i++)
        {
            if (kicker.HasMerit(i))
            {
                if (skillsCount < _maxSkillToDisplay)
                {
                    skillIconGameObject = GUIUtilities.SpawnGUI(_skillIconPrefab, true, row.SkillContainer.transform);
                    SkillIcon skillIcon = skillIconGameObject.gameObject.GetComponent<SkillIcon>();
                    string goodAtString = "<b>" + ("GoodAt".GetLocalizedWord()) + "</b> " + kickerAttributesConfig.SkillList.SkillList[i].LocalizedToolTipString;
                    skillIcon.InitKickerSkillIcon(i, goodAtString, Color.white);
                }
                else
                {
                    overflowSkillListToolTipText += ("<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" + SettingsService.GetLocalizedText(kickerAttributesConfig.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>") + Environment.NewLine;
                }

                skillsCount++;
            }


            if (kicker.HasFlaw(i))
            {
                if (skillsCount < _maxSkillToDisplay)
                {
                    skillIconGameObject = GUIUtilities.SpawnGUI(_skillIconPrefab, true, row.SkillContainer.transform);
                    SkillIcon skillIcon = skillIconGameObject.gameObject.GetComponent<SkillIcon>();
                    skillIcon.SetBackgroundColor(GameDesignData.Colors.GuiBase.DarkRed);
                    string badAtString = "<b>" + ("BadAt".GetLocalizedWord()) + "</b> " + kickerAttributesConfig.SkillList.SkillList[i].LocalizedToolTipString;
                    skillIcon.InitKickerSkillIcon(i, badAtString, Color.white);
                }
                else
                {
                    overflowSkillListToolTipText += ("<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" + SettingsService.GetLocalizedText(kickerAttributesConfig.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>") + Environment.NewLine;
                }

                skillsCount++;
            }
        }

        // Transform if there are more skills to show than row actually allows.
        if (skillsCount > _maxSkillToDisplay)
        {
            // Seven entries, for example, spawn five icons and put entries six and seven in the
            // tooltip text. The fifth icon then gets the additional-skills sprite, its own tooltip
            // line is put in front, and its tooltip lists all three.
            Image skillIconBase   = skillIconGameObject.GetComponent<Image>();
            SkillIcon skillIconSc = skillIconGameObject.gameObject.GetComponent<SkillIcon>();
            skillIconBase.overrideSprite = skillIconSc.GetAdditionalSkillIconSprite();

            UIHoverToolTip uiHoverToolTipSc = skillIconGameObject.GetComponent<UIHoverToolTip>();
            // The icon's current image colour chooses the colour of the line put in front:
            // DarkGreen keeps it green, and any other colour makes it red.
            if (skillIconBase.color == GameDesignData.Colors.GuiBase.DarkGreen)
            {
                overflowSkillListToolTipText = ("<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" + uiHoverToolTipSc.GetToolTipText() + "</color>") + Environment.NewLine + overflowSkillListToolTipText;
            }
            else
            {
                overflowSkillListToolTipText = ("<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" + uiHoverToolTipSc.GetToolTipText() + "</color>") + Environment.NewLine + overflowSkillListToolTipText;
            }

            // The neutral colour is set only after the comparison above, which needs the icon's
            // earlier colour.
            skillIconBase.color = GameDesignData.Colors.GuiBase.StartMenuTextColorBase;
 
            uiHoverToolTipSc.UpdateToolTipText(overflowSkillListToolTipText);
        }

        row.Name.SetText(kicker.GetFullFormattedName(true));
        // An injury activates every child of the injury cell. Rows are spawned fresh on every
        // rebuild, so nothing here deactivates them for healthy kickers.
        if (kicker.Injured)
        {
            foreach (var item in row.InjuryStatus.transform)
            {
                ((Transform)item).gameObject.SetActive(true);
            }
        }
        row.ActualStrength.SetText(kicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength));
        if (kicker.Injured)
        {
            row.ActualStrength.SetTextColor(GameDesignData.Colors.GuiBase.DarkRed);
        }
        else
        {
            row.ActualStrength.SetTextColor(GameDesignData.Colors.GuiBase.StartMenuTextColorBase);
        }
        row.Goals.ComponentText.text = kicker.Statistics.GetGoals().ToString();
        row.Tries.ComponentText.text = kicker.Statistics.GetTries().ToString();
    }

    #endregion

    #region Row Handling

    /// <summary>
    /// Clears the table's cells and forgets their kickers; it runs before each rebuild so rows are
    /// never duplicated.
    /// </summary>
    protected void ClearRows()
    {
        _dataTable.ClearTableCells();
        _tableRows.Clear();

        _dataTable.ScaleScrollTable();
    }

    /// <summary>
    /// Listener for the sorting helper's ListUpdater: takes the helper's sorted list and respawns
    /// the rows in that order, leaving the slot elements unchanged.
    /// </summary>
    private void UpdateTable()
    {
        ClearRows();

        _sortedSelectableKickerList = _sortingHelper.GetSortedKickerList();

        var kickerList = _curUser.currentClub.CurrentSquad().TeamTaskSettings[_selectedTaskToggle.TaskType];

        for (var i = 0; i < _sortedSelectableKickerList.Count; i++)
        {
            SpawnRow(_sortedSelectableKickerList[i], i);
        }

        _dataTable.ScaleScrollTable();
    }

    #endregion

    /// <summary>
    /// Replaces the stored setting for teamTaskType with a map from each kicker to its list index,
    /// e.g. [C, B, A] becomes {C:0, B:1, A:2}, which SortNumberOrderList reads back in the same
    /// order. A kicker listed twice makes Dictionary.Add throw, so taskKickers must hold each
    /// kicker once.
    /// </summary>
    private void UpdateTeamTaskSetting(Enums.LineUp.TeamTasks teamTaskType, List<Kicker> taskKickers)
    {
        Dictionary<Kicker, int> newTeamTask = new Dictionary<Kicker, int>();

        for (int i = 0; i < taskKickers.Count; i++)
        {
            newTeamTask.Add(taskKickers[i], i);
        }

        _curUser.currentClub.CurrentSquad().TeamTaskSettings[teamTaskType] = newTeamTask;
    }


}
