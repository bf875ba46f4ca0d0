using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reference holder for one cell of the contract data table.
/// </summary>
public class ContractDataKickerCell : MonoBehaviour
{
    public Button BtnKickerCell;
    public CellComponentFlag Flag;
    public CellComponentText KickerPos;
    public CellComponentText KickerName;
    public CellComponentText KickerAge;
    public CellComponentText KickerSalary;
    public CellComponentText ContractEnd;
    public CellComponentText KickerStrength;
    public CellComponentTalent KickerTalent;
    public CellComponentText KickerTransferOption;

    /// <summary>
    /// Position in the sorted and filtered list, not in the club's own player list.
    /// </summary>
    public int ListIndex;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
