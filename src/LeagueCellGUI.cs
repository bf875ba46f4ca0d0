/*
 * A league card in the editor hub that holds a list of club cells. On Start it spawns a random
 * number of clubs, each pointed back to this card, so clicking a club makes it the selected club
 * and shows the Edit and Remove buttons. Remove destroys the selected cell and hides those buttons
 * again. Edit and the league button write a breadcrumb and switch the editor to the club or league
 * edit view.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeagueCellGUI : MonoBehaviour
{
    public Button EditButton, AddButton, RemoveButton, LeagueButton;

    public DataTable Table;

    public Transform ClubListAnchor;

    public GameObject SelectedClub;

    EditorGUI editorGUI;


    /// <summary>
    /// Selecting another club simply replaces the previous selection; no highlight state is kept on
    /// the cells.
    /// </summary>
    public void OnClubSelect(GameObject selectedClub)
    {
        SelectedClub = selectedClub;
        EditButton.gameObject.SetActive(true);
        RemoveButton.gameObject.SetActive(true);

    }

    void OnClubDeselect()
    {
        SelectedClub = null;
        EditButton.gameObject.SetActive(false);
        RemoveButton.gameObject.SetActive(false);

    }

    void initButtons()
    {
        AddButton.onClick.AddListener(spawnClub);
        EditButton.onClick.AddListener(editClub);
        RemoveButton.onClick.AddListener(removeClub);
        LeagueButton.onClick.AddListener(editLeague);
    }

    void editLeague()
    {
        editorGUI.SetLeagueBC(LeagueButton.GetComponentInChildren<TextMeshProUGUI>().text);
        editorGUI.SetCurrentView(editorGUI.LeagueEditViewPrefab);
    }

    /// <summary>
    /// Relies on SelectedClub being set, which OnClubSelect does when it shows this button; the
    /// breadcrumb takes the selected cell's name label.
    /// </summary>
    void editClub()
    {
        editorGUI.SetClubBC(SelectedClub.GetComponent<ClubCellGUI>().Name.text);
        editorGUI.SetCurrentView(editorGUI.ClubEditViewPrefab);
    }

    void removeClub()
    {
        if (SelectedClub != null)
        {
            Destroy(SelectedClub);
            OnClubDeselect();
        }
    }

    void spawnClub()
    {
        GameObject Cell = Instantiate(editorGUI.ClubCellPrefab, ClubListAnchor);
        // The back link must be set before the cell's Start runs, because Start reads it only once
        // to decide what a click does.
        Cell.GetComponent<ClubCellGUI>().LeagueCellGUI = this;
        Table.ScaleScrollTable();
    }


    // Use this for initialization
    void Start ()
    {
        editorGUI = SMUtils.Select<StartMenuProcessor>().Owner.GUIRef.EditorGUI;

        // Integer Random.Range excludes the maximum, so each card starts with 4 to 23 clubs.
        int clubCount = Random.Range(4, 24);
        for (int i = 0; i < clubCount; i++)
        {
            spawnClub();
        }

        initButtons();
    }

    // Update is called once per frame
    void Update () {
        
	}
}
