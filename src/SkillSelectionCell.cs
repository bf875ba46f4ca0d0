/*
 * Holds the UI references of one skill cell, including its badge images and progress bar, plus the
 * skill object it shows.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SkillSelectionCell : MonoBehaviour
{
    public TextMeshProUGUI Description;
    public CellComponentFillBar ProgressBar;
    public Button CellBtn;
    public GameObject SkillSelectionMarker;
    public Image BackgroundImage;
    public Image BadgeTopLight;
    public Image BadgeBG;
    public Image BadgeIcon;
    [HideInInspector] public KickerSkillObject Skill;
}
