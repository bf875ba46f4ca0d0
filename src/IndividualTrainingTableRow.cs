
/*
 * A behaviour-free component that holds Inspector-assigned UI references for one row of a training
 * table. Code filling the row can use it to reach each text and image cell, the skill icon slots
 * and overflow object, the training goal button and progress bar, the status values, and the
 * intensity and special controls.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class IndividualTrainingTableRow : MonoBehaviour
{
    public Image Border;
    public Image SquadNumberBackgroundLight;
    public Image SquadNumberBackgroundDark;

    public CellComponentText Number;

    public CellComponentText Position;

    public CellComponentImage Portrait;

    public CellComponentText Name;
    public CellComponentImage InjuryStatus;

    public GameObject SkillContainer;
    public SkillIcon[] SkillObjects;
    public GameObject SkillOverflowObject;

    public CellComponentTalent Talent;

    public CellComponentImage TrainingGoal;
    public Button TrainingGoalButton;
    public CellComponentFillBar TrainingProgress;

    #region Status

    public CellComponentText Strength;
    public CellComponentText Freshness;
    public CellComponentText Stamina;
    public CellComponentText Form;

    #endregion

    public CellComponentDropdown Intensity;

    public CellComponentCheckbox Special;
}
