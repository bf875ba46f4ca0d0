/*
 * Fills a carousel with one cell per club name and scrolls it to a remembered club ID, or to the
 * first cell when none is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClubSelectGUI : MonoBehaviour
{
    public CMScrollView Carousel;
    public List<Sprite> ClubPictures;
    public List<string> ClubNames;
    public List<int> ClubIDs;
    public GameObject CarouselCellPrefab;

    [SerializeField] int LastSelectedClubID = -1;

    [HideInInspector] public List<string> ClubPosition;
    [HideInInspector] public List<string> ClubMarketWorth;
    [HideInInspector] public List<string> ClubStrength;

    public void SetLastSelectedClubID(int selectedClubID)
    {
        LastSelectedClubID = selectedClubID;
    }

    /// <summary>
    /// Points the prefab back at this object so spawned cells can reach the club lists, while each
    /// cell's data holds only its index. Looping is on only above three cells: 4 clubs loop, 3 do
    /// not.
    /// </summary>
    public void SetupCarousel()
    {
        var approvedClubData = new List<CMCellDto>();

        CarouselCellPrefab.GetComponent<ClubCarouselCellGUI>().GUIRef = this;

        for (int i = 0; i < ClubNames.Count; i++)
        {
            var cellDto = new CMCellDto(i, CarouselCellPrefab);
            approvedClubData.Add(cellDto);
        }

        Carousel.UpdateData(approvedClubData);
        Carousel.loop = approvedClubData.Count > 3;
    }

    /// <summary>
    /// -1 means no club is remembered, and an ID missing from ClubIDs leaves the carousel where it
    /// is. Positions in ClubIDs are used as cell indices.
    /// </summary>
    public void InitializeCarouselPosition()
    {
        if (LastSelectedClubID != -1)
        {
            for (int i = 0; i < ClubIDs.Count; i++)
            {
                if (ClubIDs[i] == LastSelectedClubID)
                {
                    Carousel.ScrollTo(i);
                    break;
                }
            }
        }
        else
        {
            Carousel.ScrollTo(0);
        }
    }
}
