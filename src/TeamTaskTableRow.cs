/*
 * Holds references to one team-task table row's portrait, text cells, card, injury and skill
 * objects and border, plus its kicker and index; it has no logic.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TeamTaskTableRow : MonoBehaviour {

    public Image KickerPortrait;
    public Kicker RowKicker;
    public CellComponentText Position;
    public CellComponentText Name;
    public GameObject InjuryStatus;
    public GameObject YellowCard;
    public GameObject RedCard;
    public GameObject SkillContainer;
    public CellComponentText ActualStrength;
    public CellComponentText Tries;
    public CellComponentText Goals;
    public Image Border;
    public int Index;
}
