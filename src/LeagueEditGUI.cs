/*
 * League edit view: on Start it routes the back button to the editor hub, fills the club list with
 * 14 club cells from the editor prefab, and then sizes the table. This class assigns no league
 * card to the cells, so clicking them selects nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeagueEditGUI : MonoBehaviour
{
    public EditorGUI EditorGUI;

    public Transform ClubsAnchor;

    public DataTable ClubsList;

    public Button BackButton;

    GameObject[] clubs;

    // Use this for initialization
    void Start ()
    {
        EditorGUI = SMUtils.Select<StartMenuProcessor>().Owner.GUIRef.EditorGUI;
        EditorGUI.SetButtonBack(BackButton, EditorGUI.EditorHUBView);

        clubs = new GameObject[14];
        for (int i = 0; i < clubs.Length; i++)
        {
            clubs[i] = Instantiate(EditorGUI.ClubCellPrefab, ClubsAnchor);
            clubs[i].GetComponent<ClubCellGUI>();
        }
        ClubsList.ScaleScrollTable();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
