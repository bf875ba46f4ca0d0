/*
 * Country entry in the editor hub: a click refills the hub's league list with a league count drawn
 * once per cell, appends the add-league button, and records the cell's position as the selected
 * country.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CountryListCellGUI : MonoBehaviour
{
    public Button button;

    public EditorHUBGUI EditorHUBGUI;

    // Use this for initialization

    void Start()
    {
        // Integer Random.Range excludes the maximum, so each cell gets 2 to 9 leagues and keeps
        // that count for every click.
        int rnd = Random.Range(2, 10);
        button.onClick.AddListener(() =>
        {
            EditorHUBGUI.SpawnLeagues(rnd);
            // Must follow SpawnLeagues, which clears the anchor including any earlier add-league
            // button, so that the button ends up after the new cells.
            EditorHUBGUI.AddNewLeague();
            // This sibling index is the value EditorHUBGUI.Start later uses to index its countries
            // array.
            EditorHUBGUI.EditorGUI.SelectedCountryID = transform.GetSiblingIndex();
        });
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
