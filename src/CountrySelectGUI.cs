using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Utilities;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Builds the country carousel. The Country* lists are parallel: index i in each one describes the
/// country at CountryIDs[i], and that index is the cell ID handed to CMCellDto.
/// </summary>
public class CountrySelectGUI : MonoBehaviour
{
    //Stored outside so we know what last object we had and if we start a new carousel fill
    [SerializeField] int LastSelectedCountryID = -1;

    public CMScrollView Carousel; //Reference to object for prefab creation
    public
        List<Sprite> CountryPictures; //Country picture to determine ingame what set to request (idea is that we always just add here and premade country pictures are always assigned up front).
    public List<string> CountryNames; //Length of List will give size and then either loop through name parameter or just hand it over in the constructor depending on what we need. We could also let every name be a string and just compare it and request the others from a list
    public List<string> CountryDescriptionLeftSide; //Same list for description

    public List<string> CountryDescriptionMiddle; //Same list for description

    public List<string> CountryDescriptionRightSide; //Same list for description

    public List<string>
        CountryAdditionInformation; //Same list for description only for a couple countries, maybe there is a simpler solution
    public GameObject CarouselCellPrefab;
    public List<int> CountryIDs; //Num IDs of the selectable countries
    public List<string> CountryISOCOdes; //Localization keys for the country names

    private Dictionary<int, int>
        wmTitleDictionary; // initialised in awake

    private Dictionary<int, int>
        emTitleDictionary; // initialised in awake

    private Dictionary<int, string> additionInformation; // initialised in awake

    /// <summary>
    /// CountryIDs needs at least five entries, because the fixed tables index positions 0 to 4.
    /// Reordering CountryIDs reassigns every hard-coded value below.
    /// </summary>
    public void Awake()
    {
        //Size has to be provided (which is already in the club set up) and order needs to be consistent.
        Dictionary<int, float> countryPopulation = new Dictionary<int, float>();
        // The title and info dictionaries must exist before the loop reads them.
        InitTmTitlesDictionary();
        InitEmTitlesDictionary();
        InitAdditionInformation();
        
        // Population in millions, shown with an "m" suffix, so 55.62 is shown as "55.62m".
        countryPopulation.Add(CountryIDs[0], 55.62f);
        countryPopulation.Add(CountryIDs[1], 67.19f);
        countryPopulation.Add(CountryIDs[2], 82.79f);
        countryPopulation.Add(CountryIDs[3], 60.59f);
        countryPopulation.Add(CountryIDs[4], 46.53f);
        var counter = 0;

        // The lists are generated only when CountryNames is empty, so lists already filled in the
        // Inspector are kept. CountryISOCOdes must be at least as long as CountryIDs, since
        // counter indexes it.
        if (CountryNames.Count == 0)
        {
            foreach (var countryID in CountryIDs)
            {   
                Debug.Log(countryID);

                CountryNames.Add(SettingsService.GetLocalizedText(CountryISOCOdes[counter], LocalizationManager.Category.Countries));

                // The left, middle and right columns must keep the same five rows in the same
                // order, so labels, colons and values line up.
                string descriptionLeftSide = SettingsService.GetLocalizedText("Population", LocalizationManager.Category.Words) + System.Environment.NewLine +
                                             SettingsService.GetLocalizedText("Leagues", LocalizationManager.Category.Words) + System.Environment.NewLine +
                                             SettingsService.GetLocalizedText("Clubs", LocalizationManager.Category.Words) + System.Environment.NewLine +
                                             SettingsService.GetLocalizedText("WmTitles", LocalizationManager.Category.Words) + System.Environment.NewLine +
                                             SettingsService.GetLocalizedText("EMTitles", LocalizationManager.Category.Words);

                string descriptionMiddle = " : " + System.Environment.NewLine + " : " + System.Environment.NewLine +
                                           " : " + System.Environment.NewLine + " : " + System.Environment.NewLine +
                                           " : ";

                // The league count comes from this country's entry, the club count from the
                // selectable clubs of this country.
                string descriptionRightSide = countryPopulation[countryID] + "m" + System.Environment.NewLine +
                                              StartMenuControl.Instance.Data.selectableCountries[countryID].leagues.Length +
                                              System.Environment.NewLine +
                                              StartMenuControl.Instance.Data.selectableClubs.Values.Count(c => c.NationID == countryID) + System.Environment.NewLine +
                                              GetTitleValuesFromDictionary(wmTitleDictionary, countryID) + System.Environment.NewLine +
                                              GetTitleValuesFromDictionary(emTitleDictionary, countryID); ;

                // A country without an entry passes the key "-1" to localization.
                string additionalInformation = SettingsService.GetLocalizedText(GetAdditionInformation(countryID), LocalizationManager.Category.Phrases);

                CountryDescriptionLeftSide.Add(descriptionLeftSide);
                CountryDescriptionMiddle.Add(descriptionMiddle);
                CountryDescriptionRightSide.Add(descriptionRightSide);
                CountryAdditionInformation.Add(additionalInformation);

                counter++;   
            }   
        }
    }

    /// <summary>
    /// Returns the localization key for a country's extra text, or "-1" when none is registered.
    /// </summary>
    public string GetAdditionInformation(int id)
    {
        if (additionInformation.ContainsKey(id))
        {
            return additionInformation[id];
        }
        return "-1";
    }
    private void InitAdditionInformation()
    {
        additionInformation = new Dictionary<int, string>();
        additionInformation.Add(CountryIDs[0], "Country_EnglandInformation");
        additionInformation.Add(CountryIDs[1], "Country_FranceInformation");
        additionInformation.Add(CountryIDs[2], "Country_GermanyInformation");
        additionInformation.Add(CountryIDs[3], "Country_ItalyInformation");
        additionInformation.Add(CountryIDs[4], "Country_SpainInformation");
       
    }
    private void InitEmTitlesDictionary()
    {
        emTitleDictionary = new Dictionary<int, int>();
        emTitleDictionary.Add(CountryIDs[0], 0);
        emTitleDictionary.Add(CountryIDs[1], 0);
        emTitleDictionary.Add(CountryIDs[2], 3);
        emTitleDictionary.Add(CountryIDs[3], 1);
        emTitleDictionary.Add(CountryIDs[4], 3);
        
    }

    private void InitTmTitlesDictionary()
    {
        wmTitleDictionary = new Dictionary<int, int>();
        wmTitleDictionary.Add(CountryIDs[0], 1);
        wmTitleDictionary.Add(CountryIDs[1], 2);
        wmTitleDictionary.Add(CountryIDs[2], 4);
        wmTitleDictionary.Add(CountryIDs[3], 4);
        wmTitleDictionary.Add(CountryIDs[4], 1);
    }

    /// <summary>
    /// An ID that is not in the dictionary yields "-1" as display text instead of throwing.
    /// </summary>
    private string GetTitleValuesFromDictionary(Dictionary<int, int> dic, int id)
    {
        if (dic.ContainsKey(id))
        {
            return dic[id].ToString();
        }
        else
        {
            return "-1";
        }

    }

    public void SetLastSelectedCountryID(int selectedCountryID)
    {
        LastSelectedCountryID = selectedCountryID;
    }

    /// <summary>
    /// Scrolls to the position whose country ID matches the last selection. If nothing matches, the
    /// carousel is not scrolled at all. With no selection (-1) it goes to the first cell.
    /// </summary>
    public void InitializeCarouselPosition()
    {

        if (LastSelectedCountryID != -1)
        {
            //INITIAL Carousel Setting, so in theory LastSelectedCountryID should already be set and we just need to match the Cell whose value is the LastSelectedCountryID
            for (int pos = 0; pos < CountryIDs.Count; pos++)
            {
                if (CountryIDs[pos] == LastSelectedCountryID)
                {
                    Carousel.ScrollTo(pos);
                    break;
                }
            }
        }
        else
        {
            Carousel.ScrollTo(0);
        }

    }

    // All the preparation for carousel happens here
    public void SetupCarousel()
    {
        List<CMCellDto>
            dataList = new List<CMCellDto>(); //List of IDs from 0..n of what to display
        //all the same here, no variation
        CarouselCellPrefab.GetComponent<CountryCarouselCellGUI>().GUIRef = this;

        for (int countryIterator = 0; countryIterator < CountryNames.Count; countryIterator++)
        {
            CMCellDto data = new CMCellDto(countryIterator, CarouselCellPrefab);

            dataList.Add(data);
        }

        Carousel.UpdateData(dataList);
        // The carousel only loops with more than three cells: five countries loop, three do not.
        Carousel.loop = dataList.Count > 3;
    }
}
