/*
 * Builds the club editing view. On Start it fills a club list with 14 cells and a kicker list with
 * 32 cells from the editor's prefabs, and sizes both scroll tables. It then routes the back button
 * to the editor hub and wires buttons that add a kicker cell or open the club edit popup. The
 * shared EditorGUI is found through the start menu state rather than taken from the serialized
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ClubEditGUI : MonoBehaviour
{
    public EditorGUI EditorGUI;

    public Transform ClubsAnchor;

    public DataTable ClubsList;

    public DataTable KickerList;

    public Transform KickerListAnchor;

    public Button BackButton;

    public Button AddKickerButton;
    public Button EditClubData;

    public TextMeshProUGUI DataSetName;
    public TextMeshProUGUI LeagueName;
    public TextMeshProUGUI ClubName;

    GameObject[] clubs;
    GameObject[] kickers;

    /// <summary>
    /// Appends one more kicker cell under the same anchor; the new cell is not stored in kickers.
    /// </summary>
    void addKicker()
    {
        Instantiate(EditorGUI.KickerListCellPrefab, KickerListAnchor);
    }



    void clubEditButtonInit()
    {
        // The popup manager receives a factory rather than a spawned popup, so the ClubEditPopUp
        // instance is created when the manager runs the callback.
        EditClubData.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ClubEditPopUp));
        });
    }
                

	// Use this for initialization
	void Start ()
    {
        // Overwrites any inspector value; all prefab references used below come from this
        // instance.
        EditorGUI = SMUtils.Select<StartMenuProcessor>().Owner.GUIRef.EditorGUI;

        clubs = new GameObject[14];
        for (int i = 0; i < clubs.Length; i++)
        {
            clubs[i] = Instantiate(EditorGUI.ClubCellPrefab, ClubsAnchor);
            clubs[i].GetComponent<ClubCellGUI>();
        }
        // Called after every cell exists so the table sizes to the full list; the kicker table
        // below is sized the same way.
        ClubsList.ScaleScrollTable();

        kickers = new GameObject[32];
        for (int i = 0; i < kickers.Length; i++)
        {
            kickers[i] = Instantiate(EditorGUI.KickerListCellPrefab, KickerListAnchor);
            kickers[i].GetComponent<KickerListCellGUI>();
        }
        KickerList.ScaleScrollTable();

        // Back replaces the current view with the hub and resets the club and league breadcrumbs.
        EditorGUI.SetButtonBack(BackButton, EditorGUI.EditorHUBView);

        AddKickerButton.onClick.AddListener(addKicker);
        clubEditButtonInit();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
