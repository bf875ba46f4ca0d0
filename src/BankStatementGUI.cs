using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reference holder for one bank statement row: its text fields and background image.
/// </summary>
public class BankStatementGUI : MonoBehaviour
{
	public TextMeshProUGUI DateTxt;
	public TextMeshProUGUI TransactionTxt;
	public TextMeshProUGUI AmountTxt;
	public TextMeshProUGUI CategoryTxt;
	public TextMeshProUGUI AccountBalanceTxt;
	public Image CellBG;

	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
