/*
 * Lets the user choose which skill a kicker trains. InitializeKicker lists every configured skill
 * matching the kicker's role (goalkeeper skills for goalkeepers, field skills for everyone else),
 * then appends a final Nothing row. _cells holds the rows in display order, so a row's index is
 * also its position in _cells, and the last cell is the Nothing row. Clicking a row moves the
 * selection marker and immediately sets the kicker's training skill, with -1 meaning none.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class SkillSelectionPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    /// <summary>
    /// Inspector color pair for a row badge. Index 0 is used for the Nothing row, 1 for flaws, 2
    /// for merits and 3 for other skills, so at least four entries are needed.
    /// </summary>
    [System.Serializable]
    public struct BadgeColor
    {
        public string Description;

        public Color LightColor;
        public Color DarkColor;
    }

    #region General

    [Header("General")]
    [Space(5)]

    [SerializeField]
    private TextMeshProUGUI                                 TrainingSkillSelectionTxt;

    #endregion General

    #region SkillList

    [Header("Skill List")]
    [Space(5)]

    [SerializeField]
    private RectTransform                                   SkillListAnchor;

    #endregion SkillList

    #region Prefabs

    [Header("Prefabs")]
    [Space(5)]

    [SerializeField]
    private GameObject                                      SkillEntryPrefab;

    #endregion Prefabs

    #region Panels

    public  Button                                          CloseButton;
    public  Button                                          OkayButton;

    #endregion Panels


    #region Data

    private Kicker                                          _curKicker;

    private List<GameObject>                                _cells;

    private KickerSkillObject                               _curSelectedSkill;
    private int                                             _curSelectedSkillIndex;


    #endregion Data
    #region IPopUp implementation

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
    }

    #endregion IPopUp implementation

    #region Pop Up Life Cycle

    public  BadgeColor[]                                    BadgeColors;

    public void InitializeKicker(Kicker kicker)
    {
        // Holds the rows in display order; ChangeSkillToTrain and SetSkillToTrainMarker index into
        // it.
        _cells = new List<GameObject>();

        _curKicker = kicker;
        // -1 means the kicker's current training skill has not yet been found among the rows;
        // SpawnRow sets it when it meets that skill.
        _curSelectedSkillIndex = -1;

        // Entry panel
        TrainingSkillSelectionTxt.text = SettingsService.GetLocalizedText("TrainingSkillSelection", LocalizationManager.Category.Phrases);
        TrainingSkillSelectionTxt.text = TrainingSkillSelectionTxt.text.Replace("XXX", _curKicker.FirstName + " " + _curKicker.LastName);

        _curSelectedSkill = _curKicker.Skills.GetSkillToTrain();

        // i counts only spawned rows, so it matches each row's position in _cells rather than its
        // position in the skill list.
        int i = 0;
        foreach ( KickerSkillObject skill in GameDesignData.KickerAttributes.Config.SkillList.SkillList )
        {
            if ( (skill.skillType == KickerSkills.SkillType.Goalkeeper && _curKicker.Position == Kicker.Positions.Goalkeeper) ||
                 (skill.skillType == KickerSkills.SkillType.Field && _curKicker.Position != Kicker.Positions.Goalkeeper) )
            {
                SpawnRow(skill, i);
                i++;
            }
        }

        // Nothing row
        SkillSelectionCell newEntry =
            GUIUtilities.SpawnGUI(SkillEntryPrefab, true, SkillListAnchor).GetComponent<SkillSelectionCell>();

        newEntry.Description.SetText(SettingsService.GetLocalizedText("Nothing", LocalizationManager.Category.Words));

        newEntry.BadgeTopLight.color = BadgeColors[0].LightColor;
        newEntry.BadgeBG.color = BadgeColors[0].DarkColor;
        
        newEntry.ProgressBar.gameObject.SetActive(false);

        newEntry.CellBtn.onClick.AddListener(delegate
        {
            // _cells.Count - 1 is read at click time, after the Nothing row was added, so it
            // points at this row.
            ChangeSkillToTrain(null, _cells.Count - 1);
        });

        _cells.Add(newEntry.gameObject);

        // When the current training skill is not among the listed rows, the marker starts on the
        // Nothing row.
        if (_curSelectedSkillIndex != -1)
            SetSkillToTrainMarker(_curSelectedSkillIndex);
        else
            SetSkillToTrainMarker(_cells.Count - 1);
    }

    private void SpawnRow(KickerSkillObject skill, int index)
    {
        SkillSelectionCell newEntry =
            GUIUtilities.SpawnGUI(SkillEntryPrefab, true, SkillListAnchor).GetComponent<SkillSelectionCell>();

        newEntry.Description.SetText(skill.LocalizedSkillName);

        // A flaw takes precedence over a merit when picking the badge colors.
        if ( _curKicker.Skills.HasFlaw(skill.skillID) )
        {
            newEntry.BadgeBG.color = BadgeColors[1].DarkColor;
            newEntry.BadgeTopLight.color = BadgeColors[1].LightColor;
            newEntry.BadgeIcon.sprite = _curKicker.Skills.GetSkill(skill.skillID).skillSprite;
        }
        else if ( _curKicker.Skills.HasMerit(skill.skillID) )
        {
            newEntry.BadgeBG.color = BadgeColors[2].DarkColor;
            newEntry.BadgeTopLight.color = BadgeColors[2].LightColor;
            newEntry.BadgeIcon.sprite = _curKicker.Skills.GetSkill(skill.skillID).skillSprite;
        }
        else
        {
            newEntry.BadgeBG.color = BadgeColors[3].DarkColor;
            newEntry.BadgeTopLight.color = BadgeColors[3].LightColor;
            newEntry.BadgeIcon.sprite = _curKicker.Skills.GetSkill(skill.skillID).skillSprite;
        }

        newEntry.ProgressBar.SetForegroundFillBar(_curKicker.Skills.GetSkillTrainingProgress(skill.skillID));

        newEntry.Skill = skill;

        newEntry.CellBtn.onClick.RemoveAllListeners();
        newEntry.CellBtn.onClick.AddListener(delegate
        {
            ChangeSkillToTrain(skill, index);
        });

        // Merit rows get a disabled button, so a skill the kicker already has as a merit cannot be
        // chosen.
        if ( _curKicker.Skills.HasMerit(skill.skillID) )
            newEntry.CellBtn.enabled = false;

        _cells.Add(newEntry.gameObject);

        if (_curSelectedSkill != null &&
            skill.skillID == _curSelectedSkill.skillID)
            _curSelectedSkillIndex = index;
    }

    private void ChangeSkillToTrain(KickerSkillObject skill, int index)
    {
        // The marker must move before the fields are updated, because SetSkillToTrainMarker hides
        // the marker at the old _curSelectedSkillIndex.
        SetSkillToTrainMarker(index);

        _curSelectedSkill = skill;
        _curSelectedSkillIndex = index;

        // The last index is the Nothing row, so both it and a null skill clear training with -1.
        if (index >= 0 && 
            index < _cells.Count - 1 &&
            skill != null)
            _curKicker.Skills.SetSkillToTrain(skill.skillID);
        else
            _curKicker.Skills.SetSkillToTrain(-1);
    }

    private void SetSkillToTrainMarker(int index)
    {
        // When no row is selected, the old marker sits on the Nothing row, so that marker is
        // hidden instead.
        if (_curSelectedSkillIndex >= 0)
            _cells[_curSelectedSkillIndex].GetComponent<SkillSelectionCell>().SkillSelectionMarker.gameObject.SetActive(false);
        else
            _cells[_cells.Count-1].GetComponent<SkillSelectionCell>().SkillSelectionMarker.gameObject.SetActive(false);

        _cells[index].GetComponent<SkillSelectionCell>().SkillSelectionMarker.SetActive(true);
    }

    #endregion Pop Up Life Cycle
}
