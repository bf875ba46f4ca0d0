/*
 * Holds the widgets of one contract data squad row, assigned in the inspector.
 * ContractDataSquadView.SpawnRow fills and toggles them; the class has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ContractDataTableRow : MonoBehaviour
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
    public CellComponentText Age;
    public CellComponentFlag Nationality;
    public CellComponentText KickerStrength;
    public CellComponentText KickerMorale;
    public Image MoraleIcon;
    public CellComponentText KickerSalary;
    public CellComponentText KickerPremiums;
    public CellComponentText KickerContractEnd;
    /// <summary>
    /// When a lent player has displayBase true, this crest's parent object is activated along with
    /// it.
    /// </summary>
    public CellComponentImage LentCrest;
    /// <summary>
    /// Shows the previous club's logo when a lent player's displayBase is false.
    /// </summary>
    public CellComponentImage LentCrestConOptions;
    public CellComponentText KickerContractOptions;
    public CellComponentText KickerMarketworth;
    public Image CaptainImg;
    public Image CardImg;
    public Image InjuryImg;
    public GameObject LentKickerBG;
}
