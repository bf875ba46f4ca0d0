/*
 * Editor hub view: shows twenty country cells and a league list for the chosen country. Country
 * cells call SpawnLeagues and AddNewLeague, which rebuild the league list under LeaguesAnchor and
 * resize its table. On Start it links each country cell back to this hub, sends the back button to
 * data set selection, and clicks the previously selected country again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EditorHUBGUI : MonoBehaviour
{
    public EditorGUI EditorGUI;

    public TextMeshProUGUI DataSetName;

    public Transform CountryAnchor;

    public DataTable CountryList;

    public DataTable LeagueList;

    public Transform LeaguesAnchor;

    public Button BackButton;

    GameObject[] countries;
    



    public void SpawnLeagues(int count)
    {
        // Object.Destroy takes effect at the end of the frame, so the old cells still count as
        // children while the new ones are being added.
        foreach (Transform child in LeaguesAnchor.transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < count; i++)
        {
            Instantiate(EditorGUI.LeagueCellPrefab, LeaguesAnchor);
        }
        LeagueList.ScaleScrollTable();
    }

    public void AddNewLeague()
    {
        GameObject button = Instantiate(EditorGUI.NewLeagueButton, LeaguesAnchor);

        // Each press adds one league cell and then moves the add button back to the end of the
        // list.
        button.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            Instantiate(EditorGUI.LeagueCellPrefab, LeaguesAnchor);
            button.transform.SetAsLastSibling();
        });

        LeagueList.ScaleScrollTable();
    }


	// Use this for initialization
	void Start ()
    {
        EditorGUI = SMUtils.Select<StartMenuProcessor>().Owner.GUIRef.EditorGUI;

        countries = new GameObject[20];
        for (int i = 0; i < countries.Length; i++)
        {
            countries[i] = Instantiate(EditorGUI.CountryListCellPrefab, CountryAnchor);
            // The cells use this reference when clicked to rebuild this hub's league list.
            countries[i].GetComponent<CountryListCellGUI>().EditorHUBGUI = this;
        }
        CountryList.ScaleScrollTable();

        EditorGUI.SetButtonBack(BackButton, EditorGUI.DataSetSelectionView);

        // SelectedCountryID must be a valid index into the 20 cells; the default of 0 opens the
        // first country.
        EditorGUI.SetLastSelectedCountry(countries[EditorGUI.SelectedCountryID].GetComponent<Button>());
	}
	
	// Update is called once per frame
	void Update () {
	}
}
