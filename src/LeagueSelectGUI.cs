using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeagueSelectGUI : MonoBehaviour
{
    //Stored outside so we know what last object we had and if we start a new carousel fill
    [SerializeField] int LastSelectedLeagueID = -1;

    public CMScrollView Carousel; //Reference to object for prefab creation
    public List<Sprite> LeaguePictures; //Sprite array for leagues always in order of (1->2->3)
    public List<string>
        LeagueNames; //Length of List will give size and then either loop through name parameter or just hand it over in the constructor depending on what we need. We could also let every name be a string and just compare it and request the others from a list
    [HideInInspector] public
        List<string> LeagueClubCount; //Same list for description, also use a Rich Text Input for info and conditionals
    [HideInInspector] public List<string> LeagueMarketWorth; //Same list for description
    [HideInInspector] public List<string> LeagueStrengthRange; //Same list for description
    public List<int> LeagueIDs; //Num IDs of prebuilt league packs
    public GameObject CarouselCellPrefab;

    // Sets variable that will determine the initial Position of the carousel
    public void SetLastSelectedLeagueID(int selectedLeagueID)
    {
        LastSelectedLeagueID = selectedLeagueID;
    }

    // Scrolls to appropriate position immediate 
    public void InitializeCarouselPosition()
    {
        // Matches against positions in LeagueIDs, which assumes cell indices follow the order of
        // LeagueIDs.
        if (LastSelectedLeagueID != -1)
        {
            //INITIAL Carousel Setting, so in theory LastSelectedLeagueID should already be set and we just need to match the Cell whose value is the LastSelectedLeagueID
            for (int pos = 0; pos < LeagueIDs.Count; pos++)
            {
                if (LeagueIDs[pos] == LastSelectedLeagueID)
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
        int limitPos = SettingsService.Instance.IsThirdLeagueDeactivated
            ? 1
            : 2;

        CarouselCellPrefab.GetComponent<LeagueCarouselCellGUI>().GUIRef = this;

        for (int leagueIterator = 0; leagueIterator < LeagueNames.Count; leagueIterator++)
        {
            // Only the leagues a user's club plays in (QuestConfigs knows the first three); the lower
            // ones are skip leagues without matches.
            if (leagueIterator <= limitPos)
            {
                CMCellDto data = new CMCellDto(leagueIterator, CarouselCellPrefab);

                dataList.Add(data);
            }
        }

        Carousel.UpdateData(dataList);
        // Looping needs more than three cells, so the carousel never loops.
        Carousel.loop = dataList.Count > 3;
    }
}
