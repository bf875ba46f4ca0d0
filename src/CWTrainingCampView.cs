/*
 * Shows a world map on which the player picks a training camp country and opens a booking popup
 * for it. InitializeGUI builds the map once, points the popup manager's anchor at the map's UI
 * canvas, and wires each country button to mark its camp and spawn a booking popup. The booking
 * callback refreshes the flag highlighting and the continue-without-camp button from the manager's
 * current camp. InitializeGUIAsPopUp sets the winter-break flag, then runs the same setup and adds
 * close handling. OnDestroy undoes the anchor change and removes the map.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CWTrainingCampView : MonoBehaviour, IPopUp
{
    #region Public properties.

    

    public PopUpManager Manager
    {
        get;
        set;
    }

    public CalDate SelectedDate { get; set; }

    #endregion

    #region Serializable Unity field variables.

    [SerializeField] private GameObject worldMapPrefab          = null;
    [SerializeField] private GameObject trainingCampBookingMenuPrefab    = null;
    [SerializeField] private GameObject BaseMainWin = null;
    [SerializeField] private GameObject ContentWin = null;
    [SerializeField] private Button CloseButton = null;

    #endregion

    #region Private and protected variables.

    /// <summary>
    /// Stays -99 until SetAsActiveCamp runs; then it is -1 when the country is the user's club
    /// nation, otherwise the country ID itself.
    /// </summary>
    private int                             selectedConfigID                = -99;
    private TrainingCampPopUp               bookingMenu;
    public GameObject                      worldMapInstance;
    private Canvas                          worldMapUICanvas;
    /// <summary>
    /// Read inside each button handler at click time, so setting it true also affects handlers
    /// added by an earlier InitializeGUI call.
    /// </summary>
    public bool                            isWinterBreak = false;
    private WorldMapCountryReference        countryRef;
    /// <summary>
    /// Keeps InitializeGUI from building a second map or adding duplicate click listeners when it
    /// is called again.
    /// </summary>
    private bool                            isInitialized = false;
    private TrainingCampManager             trainingManager;
    private int                             selectedCountryID;
    /// <summary>
    /// Anchor in use before the map took over, restored in OnDestroy only when one was saved.
    /// </summary>
    private Transform                       previousAnchor;
    #endregion

    private void Awake()
    {
        // Cached for the label and flag updates; the click handlers and continue-button update
        // query GameManager directly instead.
        trainingManager = GameManager.Instance.TrainingCampMgr;
    }

    public void InitializeGUI()
    {
        if (!isInitialized)
        {
            worldMapInstance = Instantiate(worldMapPrefab);
            // Canvas 1 is both the starting canvas and the one whose country reference drives
            // every button below.
            worldMapInstance.GetComponent<WorldMapCanvasSwitch>().SetStartingCanvas(1);
            countryRef = worldMapInstance.GetComponent<WorldMapCanvasSwitch>().GetCanvas(1).GetComponent<WorldMapCountryReference>();
            worldMapUICanvas = worldMapInstance.GetComponent<WorldMapCanvasSwitch>().UICanvas;
            countryRef.SelectionLabel.SetActive(true); //Enable the selection label for all canvas except the winter break one.

            // Saved before being replaced so OnDestroy can hand the anchor back; popups spawned
            // meanwhile, such as the booking menu, go under the map's UI canvas.
            previousAnchor = GUIManager.Instance.PopUpMgr.PopUpAnchor;
            GUIManager.Instance.PopUpMgr.PopUpAnchor = worldMapUICanvas.transform;

            GUIManager.Instance.PopUpMgr.IsOverWorldMap = true;


            //Map camp selection buttons.
            for (int i = 0; i < countryRef.CountryButtons.Count; i++) {
                // A per-iteration copy is needed because the lambdas would otherwise all share the
                // loop variable and see its final value, the button count.
                int index = i;

                countryRef.CountryButtons[index].BtnCountry.onClick.AddListener(delegate
                {
                    if (worldMapInstance.GetComponent<WorldMapJoystickCameraControl>().MapIsBeingDragged)
                        return; //Prevent campOfferMenu from spawning when player is trying to move the map.

                    // The button's list position doubles as the camp index, so button i must
                    // correspond to camp i in the manager.
                    countryRef.SetActiveCampColoring(index);

                    SetAsActiveCamp(GameManager.Instance.TrainingCampMgr.GetCampByIndex(index).CountryID);
                    // Each click replaces the reference, so only the latest booking popup is
                    // tracked.
                    bookingMenu = GUIManager.Instance.PopUpMgr.SpawnPopUp(trainingCampBookingMenuPrefab).GetComponent<TrainingCampPopUp>();
                    bookingMenu.InitializePopup(GameManager.Instance.TrainingCampMgr.GetCampByIndex(index), isWinterBreak,
                    delegate
                    {
                        UpdateContinueWithoutCampButton();
                        UpdateFlagButtons();
                    });
                });
            }

            //Disables Atlantis flag if the player chose to not get this harder start scenario.
            countryRef.CountryButtons[14].BtnCountry.gameObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.HasAtlantisOption);

            // Both calls below do nothing when no current camp exists, leaving the selection label
            // in its default state.
            UpdateFlagButtons();

            SetCampLabelToSelectedCamp();
            isInitialized = true;
        }
    }

    /// <summary>
    /// Checks if there are any CurrentCamps set, if there are highlights the currently selected camp country.
    /// </summary>
    private void SetCampLabelToSelectedCamp()
    {
        //If there already was a camp before the WorldMap was created
        if(trainingManager.CurrentCamp != null)
        {
            SetAsActiveCamp(trainingManager.CurrentCamp.CountryID);

            countryRef.SelectionLabel.GetComponentInChildren<TextMeshProUGUI>().GetComponentInChildren<LocalizedText>().enabled = false;
            TextMeshProUGUI selectionLabel = countryRef.SelectionLabel.GetComponentInChildren<TextMeshProUGUI>();
            selectionLabel.text = (SettingsService.GetLocalizedWord("TrainingCamp_SelectedCamp") + ": " + trainingManager.CurrentCamp.LocalizedCampName);

            selectionLabel.color = Color.white;
            // The background colour changes only if the hex string parses; the text colour is set
            // either way.
            if(ColorUtility.TryParseHtmlString("#7BBB4B", out Color newColor))
                countryRef.SelectionLabel.GetComponent<Image>().color = newColor;
        }
    }

    private void UpdateFlagButtons()
    {
        if (trainingManager.CurrentCamp == null)
            return;

        // The current camp's flag is drawn at scale 4 and full opacity, every other flag at scale
        // 2 and half opacity.
        foreach (CountryButton button in countryRef.CountryButtons)
        {
            // Matches on CampID, whereas SetAsActiveCamp works with country IDs.
            if (button.CampID == trainingManager.CurrentCamp.CampID)
            {
                button.BtnCountry.transform.localScale = Vector3.one * 4.0f;
                button.BtnCountry.transform.GetComponent<CanvasGroup>().alpha = 1f;
            } else
            {
                button.BtnCountry.transform.localScale = Vector3.one * 2.0f;
                button.BtnCountry.transform.GetComponent<CanvasGroup>().alpha = 0.5f;
            }
        }

        TextMeshProUGUI selectionLabel = countryRef.SelectionLabel.GetComponentInChildren<TextMeshProUGUI>();
        selectionLabel.text = (SettingsService.GetLocalizedWord("TrainingCamp_SelectedCamp") + ": " + trainingManager.CurrentCamp.LocalizedCampName);

        selectionLabel.color = Color.white;
        if (ColorUtility.TryParseHtmlString("#7BBB4B", out Color newColor))
            countryRef.SelectionLabel.GetComponent<Image>().color = newColor;
    }


    /// <summary>
    /// Used as PopUp for the winter break individual training menu
    /// Different initialization of the world map canvas
    /// </summary>
    public void InitializeGUIAsPopUp()
    {
        // Must be set before InitializeGUI so booking popups opened from this view are told it is
        // a winter break.
        isWinterBreak = true;
        InitializeGUI();

        //Switch main window to content
        BaseMainWin.SetActive(false);
        ContentWin.SetActive(true);

        // Hides the label that InitializeGUI enabled and may have filled with the current camp.
        countryRef.SelectionLabel.SetActive(false);

        //Set the close button to despawn title popup
        CloseButton.onClick.AddListener(delegate
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        //If a camp is set disable the "continue without camp" button.
        UpdateContinueWithoutCampButton();

        countryRef.ContinueWithoutCampButton.onClick.AddListener(delegate
        {
            // Reuses the close button's listeners, so continuing without a camp despawns the popup
            // the same way.
            CloseButton.onClick.Invoke();
        });

        // Placed after both listeners are added, since invoking earlier would find no handler to
        // despawn the popup.
        if (SettingsService.Instance.ActivateAutomaticGameplay)
            countryRef.ContinueWithoutCampButton.onClick.Invoke();
    }

    private void UpdateContinueWithoutCampButton()
    {
        // Toggles the button's parent, so the whole container shows only while no camp is booked.
        countryRef.ContinueWithoutCampButton.transform.parent.gameObject.SetActive(GameManager.Instance.TrainingCampMgr.CurrentCamp == null);
    }

    /// <summary>
    /// Sets the passed countryID as the active camp.
    /// </summary>
    private void SetAsActiveCamp(int CountryID)
    {
        // For the club's own nation the matching button is recoloured here and the loop stops at
        // the first hit; other countries only update the IDs.
        if (GameManager.Instance.GetClubOfCurrentUser().Nation.ID == CountryID)
        {
            selectedConfigID = -1;
            selectedCountryID = GameManager.Instance.GetClubOfCurrentUser().Nation.ID;
            for (int i = 0; i < countryRef.CountryButtons.Count; i++)
            {
                if (countryRef.CountryButtons[i].CountryID == CountryID)
                {
                    countryRef.SetActiveCampColoring(i);
                    break;
                }
            } return;
        }
        selectedConfigID = CountryID;
        selectedCountryID = CountryID;
    }

    private void OnDestroy()
    {
        if(previousAnchor != null)
        GUIManager.Instance.PopUpMgr.PopUpAnchor = previousAnchor;

        // Cleared together with destroying the map so the popup manager no longer treats popups as
        // shown over it.
        GUIManager.Instance.PopUpMgr.IsOverWorldMap = false;
        Pool.Destroy(worldMapInstance);
    }

}
