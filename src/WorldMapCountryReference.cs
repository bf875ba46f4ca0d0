/*
 * A serializable struct pairs a country's button with its name, numeric ID and training camp
 * value, and a component holds a list of these entries. It can mark the entries whose ID matches
 * as active and all others as inactive, through each button's WorldMapMouseOver. It can also fire
 * the click event of every button with a given ID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A value type: reading CountryButtons[i] gives a copy, and the code here only reads its fields.
/// </summary>
[System.Serializable]
public struct CountryButton
{
    public string Name;
    public Button BtnCountry;
    public int CountryID;
    public Enums.Training.TrainingEnums.TrainingCamps CampID;

    public CountryButton(string name,
        Button btn,
        int ID,
        Enums.Training.TrainingEnums.TrainingCamps cID)
    {
        BtnCountry = btn;
        CountryID = ID;
        Name = name;
        CampID = cID;
    }
}


public class WorldMapCountryReference : MonoBehaviour
{
    public List<CountryButton> CountryButtons = new List<CountryButton>();
    public Button ContinueWithoutCampButton;
    public GameObject SelectionLabel;

    string convertName(string name)
    {
        return name.Replace("Button", "");
    }

    public void SetActiveCampColoring(int index)
    {
        for (int i = 0; i < CountryButtons.Count; ++i)
        {

            // Every entry is refreshed, matching or not, so an ID that matches nothing leaves all
            // countries inactive.
            if (CountryButtons[i].CountryID == index)
            {
                Debug.Log("setting " + CountryButtons[i].CountryID + " | " + CountryButtons[i].Name + " as active Country");
                // Each button's GameObject needs a WorldMapMouseOver, or this call throws
                // NullReferenceException.
                CountryButtons[i].BtnCountry.GetComponent<WorldMapMouseOver>().SetAsActiveCountry();

                CountryButtons[i].BtnCountry.GetComponent<WorldMapMouseOver>().UpdateCountryColors();
            }
            else
            {
                CountryButtons[i].BtnCountry.GetComponent<WorldMapMouseOver>().SetAsInactiveCountry();
                CountryButtons[i].BtnCountry.GetComponent<WorldMapMouseOver>().UpdateCountryColors();
            }
        }
    }

    public void InvokeButtonClick(int countryID)
    {
        for (int i = 0; i < CountryButtons.Count; ++i)
        {

            if (CountryButtons[i].CountryID == countryID)
            {
                Debug.Log("Invoking CountryButton Click for Country: " + CountryButtons[i].Name);
                // Invoking the UnityEvent directly runs its listeners without the Button's
                // interactable check; every entry with this ID is invoked.
                CountryButtons[i].BtnCountry.onClick.Invoke();
            }
        }
    }
}
