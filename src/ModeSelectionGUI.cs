using System;
using System.Collections.Generic;
using Assets.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class ModeSelectionGUI : MonoBehaviour
{
    #region Publics

    //Stored outside so we know what last object we had and if we start a new carousel fill
    [SerializeField] int LastSelectedModeID = -1;
    public CMScrollView Carousel; //Reference to object for prefab creation
    public List<Sprite> ModePictures; //Mode picture to determine ingame what set to request
    public List<string> ModeNames; //Names of the modes
    public Dictionary<int, string> ModeDescription = new Dictionary<int, string>();
    public Dictionary<int, bool>
        RandomCheckBox = new Dictionary<int, bool>(); //Will this mode include a manual Optionselcetion
    public Dictionary<int, bool>
        WatermarkActive = new Dictionary<int, bool>(); // Will this mode include a watermark
    public Dictionary<int, string>
        CheckboxDescription = new Dictionary<int, string>(); //Descriptions for subOption in the mode cell (Checkbox)
    public Dictionary<int, bool>
        IsCellActive = new Dictionary<int, bool>(); // Will this mode include be playble
    public List<int> ModeIDs; // IDs for modes

    public GameObject CarouselCellPrefab;


    #endregion

    #region MonoBehaviour

    /// <summary>
    /// The order of ModeNames defines mode IDs 0 to 5. Every ID in ModeIDs must be in that range,
    /// since the log line at the end of the loop looks up its description.
    /// </summary>
    public void Awake()
    {
        //Size has to be provided (which is already in the club set up) and order needs to be consistent
        ModeNames.Clear();
        ModeNames.Add(SettingsService.GetLocalizedText("FoundClub", LocalizationManager.Category.Words));
        ModeNames.Add(SettingsService.GetLocalizedText("RandomClub", LocalizationManager.Category.Words));
        ModeNames.Add(SettingsService.GetLocalizedText("SelectClub", LocalizationManager.Category.Words));
        ModeNames.Add(SettingsService.GetLocalizedText("SwapClub", LocalizationManager.Category.Words));
        ModeNames.Add(SettingsService.GetLocalizedText("FavouriteClub", LocalizationManager.Category.Words));
        ModeNames.Add(SettingsService.GetLocalizedText("RandomOffers", LocalizationManager.Category.Words));
        foreach (var modeID in ModeIDs)
        {
            if (modeID == 0)
            {
                ModeDescription.Add(modeID, SettingsService.GetLocalizedText("ModeDescFoundClub", LocalizationManager.Category.Phrases) +
                                            System.Environment.NewLine + "[to be implemented]");
                IsCellActive.Add(modeID, false);
                RandomCheckBox.Add(modeID, false);
                CheckboxDescription.Add(modeID, "");
                WatermarkActive.Add(modeID, false);
            }

            if (modeID == 1)
            {
                ModeDescription.Add(modeID, SettingsService.GetLocalizedText("ModeDescRandomClub", LocalizationManager.Category.Phrases));
                IsCellActive.Add(modeID, true);
                RandomCheckBox.Add(modeID, true);
                CheckboxDescription.Add(modeID, SettingsService.GetLocalizedText("RandomizeCountry", LocalizationManager.Category.Words));
                WatermarkActive.Add(modeID, false);
            }

            if (modeID == 2)
            {
                ModeDescription.Add(modeID, SettingsService.GetLocalizedText("ModeDescSelectClub", LocalizationManager.Category.Phrases));
                IsCellActive.Add(modeID, true);
                RandomCheckBox.Add(modeID, false);
                CheckboxDescription.Add(modeID, "");
                WatermarkActive.Add(modeID, true);
            }

            if (modeID == 3)
            {
                ModeDescription.Add(modeID, SettingsService.GetLocalizedText("ModeDescSwapClub", LocalizationManager.Category.Phrases) +
                                            System.Environment.NewLine + "[to be implemented]");
                IsCellActive.Add(modeID, false);
                RandomCheckBox.Add(modeID, false);
                CheckboxDescription.Add(modeID, "");
                WatermarkActive.Add(modeID, false);
            }

            if (modeID == 4)
            {
                // "XXX" in the phrase is replaced by the favourite club's name, so
                // selectedFavouriteClub must be set before Awake.
                ModeDescription.Add(modeID, SettingsService.GetLocalizedText("ModeDescFavouriteClub", LocalizationManager.Category.Phrases)
                    .Replace("XXX", StartMenuControl.Instance.Data.selectedFavouriteClub.Name));
                IsCellActive.Add(modeID, true);
                RandomCheckBox.Add(modeID, false);
                CheckboxDescription.Add(modeID, "");
                WatermarkActive.Add(modeID, true);
            }
            
            if (modeID == 5)
            {
                ModeDescription.Add(modeID, SettingsService.GetLocalizedText("ModeDescRandomOffers", LocalizationManager.Category.Phrases));
                IsCellActive.Add(modeID, true);
                RandomCheckBox.Add(modeID, false);
                CheckboxDescription.Add(modeID, "");
                WatermarkActive.Add(modeID, false);
            }
            
            Debug.Log("ID IS: " + modeID + " string is:" + ModeDescription[modeID]);
        }
    }

    #endregion

    // Sets variable that will determine the initial Position of the carousel
    public void SetLastSelectedModeID(int SelectedModeID)
    {
        LastSelectedModeID = SelectedModeID;
    }

    // Scrolls to appropriate position immediate 
    public void InitializeCarouselPosition()
    {

        //INITIAL Carousel Setting, so in theory LastSelectedModeID should already be set and we just need to match the Cell whose value is the LastSelectedModeID

        if (StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer)
        {
            // In real manager career the carousel holds only modes 4 and 5, at positions 0 and 1.
            // Mode ID minus 4 gives the position, so mode 5 maps to 1.
            if (LastSelectedModeID >= 4)
            {
                Carousel.ScrollTo(LastSelectedModeID - 4);
            }
            else
            {
                Carousel.ScrollTo(0);
            }

            return;
        }

        //for Preview modus ein forloop hier macht keinen Sinn da wir schneller den direkten Link 2=0 & 1-1 hinbekommen als 42 switch Case IFs
        if (SettingsService.IsPreviewModeOn && LastSelectedModeID == 2)
        {
            Carousel.ScrollTo(0);
            return;
        }

        // When the game mode is 0, IDs 4 and 5 are not shown, so they fall back to the first cell.
        if (LastSelectedModeID != -1 &&
            (LastSelectedModeID <= 3 || StartMenuControl.Instance.Data.selectedGameMode != 0))
        {
            for (int pos = 0; pos < ModeIDs.Count; pos++)
            {
                if (ModeIDs[pos] == LastSelectedModeID)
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
        CarouselCellPrefab.GetComponent<ModeCarouselCellGUI>().GUIRef = this;

        if (StartMenuControl.Instance.Data.selectedGameMode != User.GameMode.RealManagerCareer)
        {
            if (!SettingsService.IsPreviewModeOn)
            {
                // Outside preview mode the last two names, modes 4 and 5, are left out, giving
                // modes 0 to 3.
                for (int modeIterator = 0; modeIterator < ModeNames.Count - 2; modeIterator++)
                {
                    CMCellDto data = new CMCellDto(modeIterator, CarouselCellPrefab);
                    dataList.Add(data);
                }
            }
            else
            {
                // This order must match the preview mapping in InitializeCarouselPosition.
                CMCellDto data = new CMCellDto(2, CarouselCellPrefab);
                dataList.Add(data);

                data = new CMCellDto(1, CarouselCellPrefab);
                dataList.Add(data);
            }
        }
        else
        {
            CMCellDto data = new CMCellDto(4, CarouselCellPrefab);
            dataList.Add(data);

            data = new CMCellDto(5, CarouselCellPrefab);
            dataList.Add(data);

        }


        Carousel.UpdateData(dataList);
        Carousel.loop = dataList.Count > 3;
    }
}
