using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Data-set row. Its button is wired by DataSetSelectionGUI.
/// </summary>
public class DataSetCellGUI : MonoBehaviour
{
    public Button Button;
    public TMP_InputField InputField;
    public EditorGUI EditorGUI;

	// Use this for initialization
	void Start ()
    {
        EditorGUI = SMUtils.Select<StartMenuProcessor>().Owner.GUIRef.EditorGUI;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
