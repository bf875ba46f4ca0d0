/*
 * Holds the UI references for one squad row that combines kicker identity, status icons, an
 * editable squad number and match statistics columns. It has no methods, so other code fills and
 * toggles these fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PerformanceSquadTableRow : MonoBehaviour
{
    public Image Border;
    public Image SquadNumberBackgroundLight;
    public Image SquadNumberBackgroundDark;
    public Button RowButton;
    public CellComponentImage LentClubrest;
    public TMP_InputField SquadNumberInput;
    public Image KickerPortrait;
    public TextMeshProUGUI KickerName;
    public TextMeshProUGUI KickerPosition;
    public Image CaptainImg;
    public Image CardImg;
    public Image InjuryImg;
    public CellComponentText Age;
    public CellComponentFlag Nationality;
    public CellComponentText KickerStrength;

    /// <summary>
    /// From here on each field is one statistics column: appearances, mark, substitutions, time
    /// played, scoring and cards.
    /// </summary>
    public CellComponentText MatchesPlayed;
    public CellComponentText Mark;
    public CellComponentText SubstitutionIn;
    public CellComponentText SubstitutionOut;
    public CellComponentText TimePlayed;
    public CellComponentText Goals;
    public CellComponentText Assists;
    public CellComponentText MinutesPerGoal;
    public CellComponentText YellowCard;
    public CellComponentText YellowRedCard;
    public CellComponentText RedCard;
    public GameObject LentKickerBG;
}
