/*
 * First editor view: lists four data set cells, and a click on one replaces this view with the
 * editor hub and shows the cell's input field text in the data set breadcrumb. Its back button,
 * given no target view, fades the editor out and returns to the start menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DataSetSelectionGUI : MonoBehaviour
{
    public Transform Anchor;

    public DataTable dataTable;

    public EditorGUI EditorGUI;

    public Button BackButton;

    GameObject[] dataSets;

    /// <summary>
    /// The lambda captures this cell's script, so each button reports its own input text, read at
    /// click time rather than when the button is wired.
    /// </summary>
    void initDataSetButton(DataSetCellGUI script)
    {
        script.Button.onClick.AddListener(() =>
        {
            EditorGUI.SetCurrentView(EditorGUI.EditorHUBView);
            EditorGUI.SetDataSetBC(script.InputField.text);
        });
    }

    // Use this for initialization
    void Start ()
    {
        EditorGUI = SMUtils.Select<StartMenuProcessor>().Owner.GUIRef.EditorGUI;

        dataSets = new GameObject[4];
        for (int i = 0; i < dataSets.Length; i++)
        {
            dataSets[i] = Instantiate(EditorGUI.DataSetCellPrefab, Anchor);
            DataSetCellGUI script = dataSets[i].GetComponent<DataSetCellGUI>();
            initDataSetButton(script);
        }
        dataTable.ScaleScrollTable();

        EditorGUI.SetButtonBack(BackButton);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
