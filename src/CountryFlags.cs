/*
 * Looks up a country's flag sprite from whichever data source, in-game or start menu, currently
 * exists.
 */
using UnityEngine;

public class CountryFlags
{
    public Sprite GetFlag(int CountryID)
    {
        // GameManager is checked first, so in-game data wins whenever both singletons exist.
        if (GameManager.Instance != null)
        {
            return GameManager.Instance.Data.Countries[CountryID].getCountryFlag();
        }
        else if(StartMenuControl.Instance != null)
        {
            return StartMenuControl.Instance.Data.AllCountriesForNationality[CountryID].getCountryFlag();
        }
        else
        {
            Debug.LogError("No country data available at this point");
            return null;
        }
    }
}
