/*
 * Holds one balance-sheet row's two fill bars and three texts, which CWBalanceSheet writes
 * directly; InitializeGUI only forwards to InitRow, whose body is empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CWBalanceSheetRow : MonoBehaviour
{
    [Header("General")]
    [Space(5)]
    [SerializeField] public CellComponentFillBar LeftBar;
    [SerializeField] public CellComponentFillBar RightBar;
    [SerializeField] public TextMeshProUGUI LeftText;
    [SerializeField] public TextMeshProUGUI RightText;
    [SerializeField] public TextMeshProUGUI MiddleText;

    void Start()
    {

    }

    void Update()
    {

    }

    public void InitRow()
    {

    }

    public void InitializeGUI()
    {
        InitRow();
    }
}
