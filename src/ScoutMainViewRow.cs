using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Holds references to the cells and buttons of one scout row in the main view; it has no behaviour
/// of its own.
/// </summary>
public class ScoutMainViewRow : MonoBehaviour
{
    public Image Background;
    public CellComponentImage CCImage;
    public CellComponentText CCName; //name of the scout
    public CellComponentText CCPosition;
    public CellComponentText CCAge;
    public CellComponentFlag CCFlag;
    public CellComponentTalent CCTalent; 
    public CellComponentText CCSalary;
    public CellComponentText CCContractEnd;
    public CellComponentText CCCurrentJob;
    public CellComponentText CCDuration;
    public Button MissionAbortBtn;
    public Button RowBtn;
    public Button portraitButton;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
