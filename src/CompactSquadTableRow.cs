/*
 * Holds the widgets of one compact squad table row, assigned in the inspector. CompactSquadView
 * fills them for each player after it spawns the row prefab. The class has no behaviour of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;



public class CompactSquadTableRow : MonoBehaviour 
{
    public Button RowButton;
    /// <summary>
    /// Shown in place of SquadNumber when CompactSquadView finds the player lent with displayBase
    /// set; it displays the logo of the current contract's club.
    /// </summary>
    public CellComponentImage LentClubrest;
    public Image SquadNumberBackgroundLight;
    public Image SquadNumberBackgroundDark;
    public CellComponentText SquadNumber;
    /// <summary>
    /// The view's onEndEdit handler parses this text and clamps any value above 99 to 99.
    /// </summary>
    public TMP_InputField SquadNumberInput;
    public Image KickerPortrait;
    public TextMeshProUGUI KickerName;
    public TextMeshProUGUI KickerPosition;
    public CellComponentText Age;
    public CellComponentFlag Nationality;
    public CellComponentText KickerStrength;
    public CellComponentText KickerForm;
    public CellComponentText KickerTrueStrength;
    public CellComponentTalent KickerTalent;
    public CellComponentText KickerFreshness;
    public CellComponentText KickerStamina;
    public CellComponentText KickerMorale;
    public Image KickerMoraleIcon;
    public CellComponentText KickerSalary;
    public CellComponentText KickerContractEnd;
    public CellComponentText KickerMarketworth;
    public Image CaptainImg;
    public Image CardImg;
    public Image InjuryImg;
    public GameObject LentKickerBG;
    public Image BorderRecolorable;
    public Button SquadNumberBtn;
}
