/*
 * Holds the UI references for one row, which SectorConfigurationGUI fills in and wires to its
 * dropdown handlers.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SectorConfigurationRowLib : MonoBehaviour
{
    public StageRowIcon Icon;
    public Image Image;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI DiscriptionText;
    public CM_DropDown DropDown;
    public TextMeshProUGUI Costs;
    public TextMeshProUGUI Duration;
    public Image UpgradeImage;
}
