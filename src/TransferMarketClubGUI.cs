/*
 * Runs a transfer-market browser laid over a world map: it instantiates the map prefab, shrinks
 * its camera to part of the screen, spawns the club menu on the map's UI canvas, and lets the user
 * drill down from countries to leagues to clubs. Setup waits until the end of the first frame,
 * moves the popup anchor onto the map canvas, wires listeners, then restores the last selection
 * kept in the user's settings. Each selection change puts a kicker list into currentRawKickerList
 * and calls ReloadKickerTable, which sorts through the menu's sorting helper, filters, and resizes
 * an object pool that fills only the visible rows. The back button and the header read the saved
 * country, league and club, so those must be set before the level that needs them is shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DorlaRen.UI.Animations;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static GameDesignData;

public class TransferMarketClubGUI : MonoBehaviour
{
    #region Variables (SerializeField)
    [SerializeField] private GameObject worldMap;
    [SerializeField] private GameObject clubMenu;
    /// <summary>
    /// When true, every rebuild of the country list also fills the kicker table with kickers from
    /// all countries.
    /// </summary>
    [SerializeField] private bool ShowKickersFromAllCountries;
    /// <summary>
    /// Needs at least two entries: index 0 colours even rows and index 1 colours odd rows in every
    /// option list.
    /// </summary>
    [SerializeField] private Color[] lightDarkAlternatingColors;
    #endregion

    #region Components
    private WorldMapCountryReference countryRef;
    private GameObject worldMapInstance;
    private Transform worldMapUICanvas;
    private TransferClubMiniMenu navMenu;
    /// <summary>
    /// Negotiable toggle state seen by the last Update, so a change causes exactly one reload.
    /// </summary>
    public bool isNegotiableLastSetting;
    #endregion

    /// <summary>
    /// Popup anchor in place before this screen took it over; OnDestroy puts it back.
    /// </summary>
    private Transform popUpAnchorRef;
    /// <summary>
    /// Rows of the option table for the current level; ClearOptionTable destroys and empties them
    /// whenever the level changes.
    /// </summary>
    private List<TransferClubRow> SpawnedRows = new List<TransferClubRow>();
    /// <summary>
    /// Each kicker row filled by UpdateKickerRow is appended here, including pooled rows that are
    /// filled again.
    /// </summary>
    private List<GameObject> SpawnedKickerRows = new List<GameObject>();

    /// <summary>
    /// Compared with the index given to the two-argument UpdateKickerTable; starts at -1.
    /// </summary>
    private int currentlySelectedButton = -1;

    private CoreData data;
    /// <summary>
    /// Toggled by the clubless button; in the all-countries view it limits the list to kickers
    /// without a club, and it is passed to the filter.
    /// </summary>
    private bool displayingClubless;

    /// <summary>
    /// Visibility flags and arrow-rotation handles: isTableVisible goes with KickerTableRoutine,
    /// isOptionTableVisible with OptionTableRoutine.
    /// </summary>
    private bool isTableVisible = true;
    private Coroutine OptionTableRoutine;
    private bool isOptionTableVisible = true;
    private Coroutine KickerTableRoutine;

    /// <summary>
    /// Level shown in the option table; the Create…Entries methods set it, and the back button and
    /// header branch on it.
    /// </summary>
    public MiniMenuType currentMiniMenu = MiniMenuType.Countries;
    public enum MiniMenuType { Countries, Leagues, Clubs };

    /// <summary>
    /// Country ID of the last map button click, -1 for none; clicking the same country again acts
    /// as the back button.
    /// </summary>
    private int selectedCountryID = -1;
    /// <summary>
    /// Row of the country whose ID matches the user's club nation, found while building country
    /// rows.
    /// </summary>
    private TransferClubRow userCountryRow;

    /// <summary>
    /// Pipeline stages: raw list from the selection, sorted list from the sorting helper, and the
    /// filtered result whose indices are the pool keys.
    /// </summary>
    private List<Kicker> currentRawKickerList = new List<Kicker>();
    private List<Kicker> sortedTempKickerList = new List<Kicker>();
    private List<Kicker> resultKickerList = new List<Kicker>();

    private UserSettings uSettings;

	#region Start Methods
	private void Start()
	{
		InitializeGUI();
	}

	/// <summary>
	/// Polls the negotiable toggle each frame; on a change it reloads the table, refreshes the
	/// filter display, and then stores the state so the reload fires once.
	/// </summary>
	private void Update()
    {
        if (navMenu.negotiable_toggle.IsOn != isNegotiableLastSetting)
        {
            ReloadKickerTable();
            navMenu.Filter.UpdateFilterDisplay();

            isNegotiableLastSetting = navMenu.negotiable_toggle.IsOn;
        }
    }

    /// <summary>
    /// Builds the map and menu, then defers popup and listener setup by a frame through
    /// InitializePopUpCanvas.
    /// </summary>
    private void InitializeGUI()
    {
        data = GameManager.Instance.Data;
        uSettings = GameManager.Instance.GetCurrentUser().userSettings;

        // Creating World Map GUI Object
        worldMapInstance = Instantiate(worldMap);
        // Canvas 0 is started here, and countryRef below is taken from the same canvas.
        worldMapInstance.GetComponent<WorldMapCanvasSwitch>().SetStartingCanvas(0);

        // Setting up the position of the map
        Camera worldMapCamera = worldMapInstance.GetComponentInChildren<Camera>();
        // Normalized viewport: starts 13% from the left and 19% from the bottom, and covers 74% of
        // the width and 70% of the height.
        Rect cameraRect = new Rect(.13f, .19f, .74f, .7f);
        worldMapCamera.rect = cameraRect;

        // Set position variables (map camera position, UI map camra position)
        worldMapUICanvas = worldMapInstance.GetComponent<WorldMapCanvasSwitch>().UICanvas.transform;
        countryRef = worldMapInstance.GetComponent<WorldMapCanvasSwitch>().GetCanvas(0).GetComponent<WorldMapCountryReference>();

        // Setting up the Club Menu
        GameObject clubMenuInstance = GUIUtilities.SpawnGUI(clubMenu, true, worldMapUICanvas);
        navMenu = clubMenuInstance.GetComponent<TransferClubMiniMenu>();
        // Keeps the row prefab's background colour so UpdateKickerRow can reset pooled rows that
        // were tinted for a scheduled negotiation.
        navMenu.defaultCellBGColor = navMenu.KickerTableRow.GetComponent<TransferClubs_KickerCell>().Background.color;

        // Seeds the comparison so Update does not reload on its first frame.
        isNegotiableLastSetting = navMenu.negotiable_toggle.IsOn;
		StartCoroutine(InitializePopUpCanvas());
    }

    // Executed after Popups are loaded
    private void InstantiateAfterLoad()
    {
        // Filter apply and sort changes both rebuild from currentRawKickerList.
        navMenu.Filter.ApplyFilterAction += ReloadKickerTable;
        navMenu.SortingHelper.ListUpdater += ReloadKickerTable;

        navMenu.Filter.UpdateFilterDisplay();

        AddBackButtonFunctionality();

        // Must run before the restore below, because it is what finds userCountryRow.
        CreateCountryEntriesForOptionTable(data.Countries);
        AddCountryButtonFunctionality();
        AddTableToggleButtonFunctionality();

        // The marker is shown while clubless mode is off; the button flips the mode and always
        // switches to the all-countries table, whatever level is selected.
        navMenu.ClublessMarker.enabled = !displayingClubless;
        navMenu.BtnToggleClublessKickers.onClick.AddListener(() => {
            displayingClubless = !displayingClubless;
            navMenu.ClublessMarker.enabled = !displayingClubless;

            ShowKickerTableFromAllCountries();
        });

        // Restore order: the user's nation row if the user never navigated, otherwise the deepest
        // saved level, club first, then league, then country.
        if (userCountryRow != null && !uSettings.userChangedDirectory)
        {
            userCountryRow.ClubRowBtn.onClick.Invoke();
        }
        else if (uSettings.lastSelectedClub != null)
        {
            // Reads lastSelectedLeague.Group, so a saved club is expected to come with its saved
            // league.
            CreateClubEntriesForOptionTable(uSettings.lastSelectedLeague.Group);
            UpdateKickerTable(uSettings.lastSelectedClub.Kickers);
            MarkSelectedRow(uSettings.lastSelectedClub.Name);
            UpdateHeaderString();
            SetBackButtonVisibility(true);
        }
        else if (uSettings.lastSelectedLeague != null)
        {
            CreateClubEntriesForOptionTable(uSettings.lastSelectedLeague.Group);
            UpdateKickerTable(GetKickersOfLeague(uSettings.lastSelectedLeague));
            UpdateHeaderString();
            SetBackButtonVisibility(true);
        }
        else if (uSettings.lastSelectedCountry != null)
        {
            CreateLeagueEntriesForOptionTable(GetLeaguesOfCountry(uSettings.lastSelectedCountry.ID));
            // Clicks the map button so colouring, flag and kicker table go through
            // CountryButtonMethod, which also sets userChangedDirectory.
            countryRef.InvokeButtonClick(uSettings.lastSelectedCountry.ID);
            UpdateHeaderString();
            SetBackButtonVisibility(true);
        }

        // Btn Settings
        SetToolTipUICanvasForMiniMenu();
    }

    /// <summary>
    /// Does the same anchor takeover as InitializePopUpCanvas, without waiting a frame.
    /// </summary>
    private void InstantPopupCanvas()
    {
        popUpAnchorRef = GUIManager.Instance.PopUpMgr.PopUpAnchor;
        GUIManager.Instance.PopUpMgr.IsOverWorldMap = true;
        GUIManager.Instance.PopUpMgr.PopUpAnchor = worldMapUICanvas.transform;
    }

    private IEnumerator InitializePopUpCanvas()
    {
        // Yields until the end of the current frame before touching the popup manager and wiring
        // listeners.
        yield return new WaitForEndOfFrame();

        // Stored before being overwritten so OnDestroy can restore it.
        popUpAnchorRef = GUIManager.Instance.PopUpMgr.PopUpAnchor;
        GUIManager.Instance.PopUpMgr.IsOverWorldMap = true;
        GUIManager.Instance.PopUpMgr.PopUpAnchor = worldMapUICanvas.transform;

        InstantiateAfterLoad();
    }
	#endregion

	/// <summary>
	/// Clubless mode scans every kicker in the data and keeps those with a null CurrentClub.
	/// Otherwise it gathers kickers from every league of every country, so clubs outside those
	/// leagues add nothing. The result is ordered by newPosition.
	/// </summary>
	private void ShowKickerTableFromAllCountries()
    {
        var tempList = new List<Kicker>();

        if (displayingClubless)
        {
            foreach (var kicker in GameManager.Instance.Data.Kickers)
            {
                if (kicker.Value.CurrentClub == null)
                    tempList.Add(kicker.Value);
            }
        }
        else
        {
            foreach (var country in GameManager.Instance.Data.Countries)
            {
                tempList.AddRange(GetKickersOfLeagues(country.Value.leagues));
            }
        }
        UpdateKickerTable(tempList.OrderBy(x => x.newPosition).ToList());
    }

    /// <summary>
    /// Gives every tooltip under the mini menu the map's UI canvas as its alternate canvas.
    /// </summary>
    private void SetToolTipUICanvasForMiniMenu()
    {
        Canvas c = worldMapUICanvas.GetComponent<Canvas>();
        foreach (UIHoverToolTip tooltip in navMenu.gameObject.transform.GetComponentsInChildren<UIHoverToolTip>())
            tooltip.SetAlternateCanvas(c);
    }

    #region Kicker Table Methods
    /// <summary>
    /// Passes a copy, so the helper never holds currentRawKickerList itself.
    /// </summary>
    private void ReloadKickerTable()
    {
        navMenu.SortingHelper.SetRawKickerList( new List<Kicker>(currentRawKickerList));

        // Different counts mean the old sorted list came from another raw list, so the helper's
        // sorted list is reset; for example, with 30 raw kickers and 25 previously sorted, the
        // reset happens.
        if(currentRawKickerList.Count != sortedTempKickerList.Count)
            navMenu.SortingHelper.SetSortedKickerList(new List<Kicker>());

        SortKickerList();
        FilterKickerList();

        ReloadObjectPool();
    }

    private void SortKickerList()
    {
        sortedTempKickerList.Clear();
        // The Clear empties the previous list object before the reference is replaced with the
        // helper's list.
        sortedTempKickerList = navMenu.SortingHelper.GetSortedKickerList();
    }

    private void FilterKickerList()
    {
        resultKickerList.Clear();

        for (int i = 0; i < sortedTempKickerList.Count; i++)
        {
            // Passes the clubless flag so the filter can treat kickers without a club according to
            // the current mode.
            if (navMenu.Filter.DoesKickerPassFilter(sortedTempKickerList[i], displayingClubless))
                resultKickerList.Add(sortedTempKickerList[i]);
        }
    }

    /// <summary>
    /// Sizes the pool to the filtered count; removing the scroll listeners first keeps repeated
    /// reloads from stacking PoolUpdate calls.
    /// </summary>
    private void ReloadObjectPool()
    {
        navMenu.KickerTablePool.ResetObjectPool();
        navMenu.KickerTablePool.SetUpPooling(resultKickerList.Count, navMenu.KickerTableRow, navMenu.KickerDataTable.ScrollTable.GetComponent<RectTransform>(), navMenu.KickerDataTable, true);
        navMenu.KickerDataTable.scrollRect.onValueChanged.RemoveAllListeners();
        navMenu.KickerDataTable.scrollRect.onValueChanged.AddListener(x => { PoolUpdate(); });
        PoolUpdate();
    }
    #endregion

    #region Manage Buttons
    // Add Listners
    private void AddTableToggleButtonFunctionality()
    {
        // Both buttons toggle both tables together.
        navMenu.BtnCloseKickerTable.onClick.AddListener(() => { ToggleTables(); });

        navMenu.BtnCloseOptionTable.onClick.AddListener(() => { ToggleTables(); });
    }

    private void AddBackButtonFunctionality()
    {
        // At Countries it does nothing. At Leagues it returns to the country list, clears map
        // colouring, the kicker table and all saved selections. At Clubs it rebuilds the saved
        // country's leagues, which also refills the kicker table, and clears the saved league and
        // club.
        navMenu.BtnBack.onClick.AddListener(() =>
        {
            switch (currentMiniMenu)
            {
                case MiniMenuType.Countries:
                    break;

                case MiniMenuType.Leagues:
                    countryRef.SetActiveCampColoring(-1);
                    selectedCountryID = -1;
                    SetBackButtonVisibility(false);
                    UpdateKickerTable(new List<Kicker>());

                    CreateCountryEntriesForOptionTable(data.Countries);
                    UpdateHeaderString();

                    uSettings.lastSelectedCountry = null;
                    uSettings.lastSelectedLeague = null;
                    uSettings.lastSelectedClub = null;
                    break;

                case MiniMenuType.Clubs:
                    // Needs lastSelectedCountry to be set.
                    CreateLeagueEntriesForOptionTable(GetLeaguesOfCountry(uSettings.lastSelectedCountry.ID));
                    UpdateHeaderString();

                    uSettings.lastSelectedLeague = null;
                    uSettings.lastSelectedClub = null;
                    break;
            }
        });
    }

    private void SetBackButtonVisibility(bool status)
    {
        // Hides the back button's parent, so its whole container goes with it.
        navMenu.BtnBack.transform.parent.gameObject.SetActive(status);
    }
    #endregion

    #region Option Table Methods
    private void CreateCountryEntriesForOptionTable(Dictionary<int, Country> countries)
    {
        currentMiniMenu = MiniMenuType.Countries;
        ClearOptionTable();

        // The position g only picks the row colour; countries come in dictionary enumeration
        // order.
        for (int g = 0; g < countries.Count; g++)
        {
            Country country = countries.ElementAt(g).Value;

            TransferClubRow row = GUIUtilities.SpawnGUI(navMenu.OptionTableRow, true, navMenu.LeagueClubMenuTable.ScrollTable.transform).GetComponent<TransferClubRow>();
            row.Background.color = (g % 2 == 0) ? lightDarkAlternatingColors[0] : lightDarkAlternatingColors[1];

            row.ClubCrest.SetImage(GameDesignData.Flags.GetFlag(country.ID));
            row.RowText.SetText(SettingsService.GetLocalizedCountryByID(country.ID));

            // Each iteration declares its own country, so each listener captures its own. The map
            // click that follows runs CountryButtonMethod as well.
            row.GetComponent<Button>().onClick.AddListener(() => {
                uSettings.lastSelectedCountry = country;

                CreateLeagueEntriesForOptionTable(GetLeaguesOfCountry(country.ID));
                countryRef.InvokeButtonClick(country.ID);
            });

            SpawnedRows.Add(row);

            // Matches the user's club nation, so that row can be auto-clicked on start.
            if (country.ID == GameManager.Instance.GetClubOfCurrentUser().NationID)
                userCountryRow = row;
        }

        Debug.LogWarning("Spawned Button count: " + SpawnedRows.Count);

        if (ShowKickersFromAllCountries)
            ShowKickerTableFromAllCountries();
    }

    private void AddCountryButtonFunctionality()
    {
        for (int i = 0; i < countryRef.CountryButtons.Count; i++)
        {
            // Copied so each listener captures its own index; capturing i would give every button
            // the final loop value.
            int internalIndex = i;

            countryRef.CountryButtons[i].BtnCountry.onClick.AddListener(() => { StartCoroutine(CountryButtonMethodWrapper(internalIndex)); });
        }
    }

    /// <summary>
    /// Runs the selection as a nested coroutine, waits one more frame, then slides in any hidden
    /// tables.
    /// </summary>
    IEnumerator CountryButtonMethodWrapper(int internalIndex)
    {
        yield return CountryButtonMethod(internalIndex);

        yield return null;

        BlendInTables();
    }

    IEnumerator CountryButtonMethod(int internalIndex)
    {
        // Clicks that arrive while the map is being dragged are ignored.
        if (!worldMapInstance.GetComponent<WorldMapJoystickCameraControl>().MapIsBeingDragged)
        {
            uSettings.userChangedDirectory = true;

            // A second click on the selected country invokes the back button, whose effect depends
            // on currentMiniMenu.
            if (selectedCountryID == countryRef.CountryButtons[internalIndex].CountryID)
            {
                navMenu.BtnBack.onClick.Invoke();
            }
            else
            {
                SetBackButtonVisibility(true);
                selectedCountryID = countryRef.CountryButtons[internalIndex].CountryID;
                // The dictionary indexer throws if the button's country ID is not in Countries.
                uSettings.lastSelectedCountry = GameManager.Instance.Data.Countries[selectedCountryID];

                SetCountryFlag(countryRef.CountryButtons[internalIndex].CountryID);
                countryRef.SetActiveCampColoring(countryRef.CountryButtons[internalIndex].CountryID);

                CreateLeagueEntriesForOptionTable(GetLeaguesOfCountry(selectedCountryID));

                // The header comes after CreateLeagueEntriesForOptionTable because it reads the
                // level that call sets.
                UpdateHeaderString();
                UpdateKickerTable(GetKickersOfLeagues(GetLeaguesOfCountry(selectedCountryID)));
            }
        }
        yield return null;
    }

    private void CreateLeagueEntriesForOptionTable(LeaguesV2.ILeague[] leagues)
    {
        currentMiniMenu = MiniMenuType.Leagues;

        ClearOptionTable();

        for (int i = 0; i < leagues.Length; i++)
        {
            LeaguesV2.ILeague league = leagues[i];

            TransferClubRow row = GUIUtilities.SpawnGUI(navMenu.OptionTableRow, true, navMenu.LeagueClubMenuTable.ScrollTable.transform).GetComponent<TransferClubRow>();
            row.Background.color = (i % 2 == 0) ? lightDarkAlternatingColors[0] : lightDarkAlternatingColors[1];

            // Zero alpha hides the crest image, since league rows have no crest.
            row.ClubCrest.SetImageColor(new Color(1, 1, 1, 0));
            row.RowText.SetText(SettingsService.GetLocalizedText(league.Type.ToString(), LocalizationManager.Category.Words));

            row.GetComponent<Button>().onClick.AddListener(() =>
            { LeagueRowOnClickMethod(league); });

            SpawnedRows.Add(row);
        }

        // Switching to the league list shows the kickers of all the given leagues.
        UpdateKickerTable(GetKickersOfLeagues(leagues));
    }

    private void LeagueRowOnClickMethod(LeaguesV2.ILeague league)
    {
        uSettings.lastSelectedLeague = league;
        uSettings.userChangedDirectory = true;

        // Builds the club list before the header, because the header reads the Clubs level and the
        // saved league.
        CreateClubEntriesForOptionTable(league.Group);
        UpdateHeaderString();

        UpdateKickerTable(GetKickersOfLeague(league));
    }

    private void CreateClubEntriesForOptionTable(List<Club> clubs)
    {
        ClearOptionTable();
        currentMiniMenu = MiniMenuType.Clubs;

        for (int i = 0; i < clubs.Count; i++)
        {
            Club club = clubs[i];
            // Copied so each listener passes its own index.
            int index = i;

            TransferClubRow row = GUIUtilities.SpawnGUI(navMenu.OptionTableRow, true, navMenu.LeagueClubMenuTable.ScrollTable.transform).GetComponent<TransferClubRow>();
            row.Background.color = (i % 2 == 0) ? lightDarkAlternatingColors[0] : lightDarkAlternatingColors[1];

            row.ClubCrest.SetImage(club.TeamLogo);
            row.RowText.SetText(club.Name);

            row.GetComponent<Button>().onClick.AddListener(() =>
            { ClubRowOnClickMethod(club, index); });

            // The crest button opens the club's spec sheet popup.
            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(club, row.CrestBtn);
            SpawnedRows.Add(row);
        }
    }

    private void ClubRowOnClickMethod(Club club, int index)
    {
        uSettings.lastSelectedClub = club;
        uSettings.userChangedDirectory = true;

        // Marks by displayed name, so any rows with the same text are marked too.
        MarkSelectedRow(club.Name);
        UpdateKickerTable(club.Kickers, index);
    }

    // This method will check whether the right kicker list has loaded.  If the kicker list is already loaded (the user pressed a button pressed earlier), the kickers in the kicker list will not update
    private void UpdateKickerTable(List<Kicker> kickers, int selectedButtonIndex = -1)
    {
        // For example, clicking the club at index 2 differs from the initial -1, so the list is
        // replaced and reloaded.
        if (selectedButtonIndex != currentlySelectedButton)
        {
            currentRawKickerList = kickers;
            ReloadKickerTable();
        }
    }

    /// <summary>
    /// Calls with one argument bind here, because C# prefers the overload that needs no default
    /// parameter; this one always reloads.
    /// </summary>
    private void UpdateKickerTable(List<Kicker> kickers)
    {
        currentRawKickerList = kickers;
        ReloadKickerTable();
    }
    #endregion

    #region GUI methods

    /// <summary>
    /// An ID of -1 keeps the RGB but sets alpha to 0 to hide both flags; any other ID sets opaque
    /// white so the sprite shows unchanged. The real and fake flags are kept in step.
    /// </summary>
    private void SetCountryFlag(int id)
    {
        Color flagColor = navMenu.CountryFlag.ImgFlag.color;

        if (id == -1)
        {
            navMenu.CountryFlag.ImgFlag.color = new Color(flagColor.r, flagColor.g, flagColor.b, 0);
            navMenu.CountryFlagFake.ImgFlag.color = new Color(flagColor.r, flagColor.g, flagColor.b, 0);
        }
        else
        {
            navMenu.CountryFlag.ImgFlag.color = new Color(1, 1, 1, 1);
            navMenu.CountryFlagFake.ImgFlag.color = new Color(1, 1, 1, 1);
        }

        navMenu.CountryFlag.SetFlag(id);
        navMenu.CountryFlagFake.SetFlag(id);
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Leagues needs lastSelectedCountry, and Clubs needs both lastSelectedCountry and
    /// lastSelectedLeague.
    /// </summary>
    private void UpdateHeaderString()
    {
        navMenu.TxtListHeader.text = "";

        switch (currentMiniMenu)
        {
            case MiniMenuType.Countries:
                navMenu.TxtListHeader.text = SettingsService.GetLocalizedText("Countries", LocalizationManager.Category.Words);
                break;
            case MiniMenuType.Leagues:
                navMenu.TxtListHeader.text = SettingsService.GetLocalizedCountryByID(uSettings.lastSelectedCountry.ID);
                break;
            case MiniMenuType.Clubs:
                navMenu.TxtListHeader.text = SettingsService.GetLocalizedCountryByID(uSettings.lastSelectedCountry.ID) + " > " + SettingsService.GetLocalizedWord(uSettings.lastSelectedLeague.Type.ToString());
                break;
        }
    }

    /// <summary>
    /// Throws if CountryID is not a key in Countries.
    /// </summary>
    private LeaguesV2.ILeague[] GetLeaguesOfCountry(int CountryID)
    {
        return data.Countries[CountryID].leagues;
    }

    /// <summary>
    /// Compares each row's displayed text; for club rows that text is club.Name.
    /// </summary>
    private void MarkSelectedRow(string clickedRowName)
    {
        foreach (TransferClubRow ctr in SpawnedRows)
            ctr.MarkRowAsSelected(ctr.RowText.ComponentText.text == clickedRowName);
    }

    #endregion

    #region Pool
    /// <summary>
    /// Lets the pool update its visible set, then fills those rows.
    /// </summary>
    private void PoolUpdate()
    {
        navMenu.KickerTablePool.CheckPooling();

        SpawnRows();
    }

    private void SpawnRows()
    {
        // Key is an index into resultKickerList; Value is the pooled row object.
        foreach (var pool in navMenu.KickerTablePool.GetPoolObjectsForDisplay())
            UpdateKickerRow(resultKickerList[pool.Key], pool.Key, pool.Value);
    }
    #endregion

    #region Updating Kicker Cells in kicker table
    private void UpdateKickerRow(Kicker kicker, int index, GameObject tableRow)
    {
        TransferClubs_KickerCell Row = tableRow.GetComponent<TransferClubs_KickerCell>();

        // Set the border adaptively to the players position
        Row.Border.color = GetColorFromKickerPosition(kicker.Position);

        // Set Up Kicker Portrait and Country
        Row.KickerFace.enabled = false;
        PortraitGenerator.instance.CreatePortrait(kicker, Row.KickerFace.transform, PortraitGenerator.PortraitSize.Small);
        Row.CountryFlag.SetFlag(kicker.NativeCountry);

        // Set Up Kickers values in the list
        Row.Position.SetText(SettingsService.GetLocalizedText(kicker.newPosition.GetLocalizationKey(), LocalizationManager.Category.Tokens));
        Row.Position.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.newPosition)));
        Row.Strength.SetText(kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));
        Row.KickerName.SetText(kicker.GetFullFormattedName(false));
        Row.Age.SetText(kicker.Age.ToString());
        Row.Marketworth.SetText(GUIUtilities.ConvertDecimalToString(kicker.MarketWorth, 0));

        // Pooled rows are reused, so both branches set the background; a reused row would
        // otherwise keep another kicker's tint.
        if (GameManager.Instance.NegotiationMgr.CheckIfKickerIsAlreadyScheduled(kicker.ID))
        {
            Row.Background.color = navMenu.scheduledNegotiationColor;
        }
        else
        {
            Row.Background.color = navMenu.defaultCellBGColor;
        }

        // Kickers without a club get dashes and a hidden crest.
        if (kicker.CurrentClub == null)
        {
            Row.ClubName.SetText(" - ");
            Row.ClubCrest.gameObject.SetActive(false);

            Row.ContractEnd.SetText(" - ");
        }
        else
        {
            Row.ClubName.SetText(kicker.GetCurrentContract().CurrentClub.Name);
            Row.ClubCrest.SetImage(kicker.GetCurrentContract().CurrentClub.TeamLogo);
            Row.ContractEnd.SetText(kicker.GetCurrentContract().GetEndDate().GetYear());

            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(kicker.CurrentClub, Row.ClubButton);
        }

        // Passes the whole filtered list and this row's index.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(resultKickerList, index, Row.GetComponent<Button>());

        SpawnedKickerRows.Add(Row.gameObject);
    }

    //To retrieve all kickers of a league
    private List<Kicker> GetKickersOfLeagues(LeaguesV2.ILeague[] leagues)
    {
        List<Kicker> kickers = new List<Kicker>();

        foreach (LeaguesV2.ILeague league in leagues)
        {
            kickers.AddRange(GetKickersOfLeague(league));
        }
        return kickers;
    }

    /// <summary>
    /// Collects each club's kickers in league.Group order.
    /// </summary>
    private List<Kicker> GetKickersOfLeague(LeaguesV2.ILeague league)
    {
        List<Club> clubs = league.Group;
        List<Kicker> kickers = new List<Kicker>();

        for (int j = 0; j < clubs.Count; j++)
        {
            kickers.AddRange(clubs[j].Kickers);
        }

        return kickers;
    }
    #endregion

    #region Animation Method
    /// <summary>
    /// Each of these handlers removes itself from the MoveTo event it belongs to, so one
    /// subscription fires once.
    /// </summary>
    private void SetFakeKickerListBorderActive()
    {
        navMenu.FakeKickerBorder.SetActive(true);
        navMenu.KickerTableObject.GetComponent<MoveTo>().AnimationEnd -= SetFakeKickerListBorderActive;
    }

    private void SetFakeKickerListBorderInactive()
    {
        navMenu.FakeKickerBorder.SetActive(false);
        navMenu.KickerTableObject.GetComponent<MoveTo>().AnimationStart -= SetFakeKickerListBorderInactive;
    }

    private void SetFakeKickerLegendActive()
    {
        navMenu.KickerTableLegendFaker.SetActive(true);
        navMenu.KickerTableObject.GetComponent<MoveTo>().AnimationStart -= SetFakeKickerLegendActive;
    }

    private void SetFakeKickerLegendInactive()
    {
        navMenu.KickerTableLegendFaker.SetActive(false);
        navMenu.KickerTableObject.GetComponent<MoveTo>().AnimationEnd -= SetFakeKickerLegendInactive;
    }

    // MoveTo-Scriptifications for Toggling Tables on and off
    private bool ToggleTable(MoveTo mover, RectTransform arrow, bool visible, Coroutine routine)
    {
        if (!visible)
        {
            mover.StartBlendInAnimation(true);
            visible = true;
        }
        else
        {
            mover.StartBlendOutAnimation();
            visible = false;

            worldMapInstance.GetComponent<WorldMapRotation>().ToggleWorldMapRotationStatus(true);
        }

        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
        }

        routine = StartCoroutine(RotateButton(arrow, 180, mover.GetDuration()));

        return visible;
    }

    /// <summary>
    /// Acts only on a hidden table; a visible table and its arrow are left untouched.
    /// </summary>
    private bool BlendInTable(MoveTo mover, RectTransform arrow, bool visible, Coroutine routine)
    {
        if (!visible)
        {
            mover.StartBlendInAnimation(true);
            visible = true;

            if (routine != null)
            {
                StopCoroutine(routine);
                routine = null;
            }

            routine = StartCoroutine(RotateButton(arrow, 180, mover.GetDuration()));
        }

        return visible;
    }

    /// <summary>
    /// Each table uses its own flag, so if one was hidden and the other shown, they swap.
    /// </summary>
    private void ToggleTables()
    {
        isTableVisible = ToggleTable(navMenu.KickerTableAnim, navMenu.KTableButtonArrow, isTableVisible, KickerTableRoutine);
        isOptionTableVisible = ToggleTable(navMenu.OptionTableAnim, navMenu.OptionButtonArrow, isOptionTableVisible, OptionTableRoutine);
    }

    private void BlendInTables()
    {
        isTableVisible = BlendInTable(navMenu.KickerTableAnim, navMenu.KTableButtonArrow, isTableVisible, KickerTableRoutine);
        isOptionTableVisible = BlendInTable(navMenu.OptionTableAnim, navMenu.OptionButtonArrow, isOptionTableVisible, OptionTableRoutine);
    }

    private void SetFakeOptionTableLegendTrue()
    {
        navMenu.FakeOptionListLegend.SetActive(true);
        navMenu.OptionTableAnim.AnimationStart -= SetFakeOptionTableLegendTrue;
    }

    private void SetFakeOptionTableLegendFalse()
    {
        navMenu.FakeOptionListLegend.SetActive(false);
        navMenu.OptionTableAnim.AnimationEnd -= SetFakeOptionTableLegendFalse;
    }

    private void SetFakeOptionListBorderActive()
    {
        navMenu.FakeOptionTableBorder.SetActive(true);
        navMenu.OptionTableAnim.AnimationEnd -= SetFakeOptionListBorderActive;
    }

    private void SetFakeOptionListBorderInactive()
    {
        navMenu.FakeOptionTableBorder.SetActive(false);
        navMenu.OptionTableAnim.AnimationStart -= SetFakeOptionListBorderInactive;
    }

    /// <summary>
    /// Destroys the row objects through Pool, then has the table clear its own cell records.
    /// </summary>
    private void ClearOptionTable()
    {
        foreach (TransferClubRow row in SpawnedRows)
        {
            Pool.Destroy(row.gameObject);
        }

        SpawnedRows.Clear();

        navMenu.LeagueClubMenuTable.ClearTableCells();
    }

    /// <summary>
    /// Target is the absolute difference between the current z and the given angle: with angle 180,
    /// an arrow at 0 heads to 180 and one at 180 heads to 0, so each call flips it. The loop runs
    /// for about speed seconds.
    /// </summary>
    private IEnumerator RotateButton(RectTransform button, float angle, float speed)
    {
        float passedTime = 0;
        angle = Mathf.Abs(button.rotation.eulerAngles.z - angle);

        while (passedTime < speed)
        {
            button.rotation = Quaternion.Euler(Vector3.Lerp(button.rotation.eulerAngles, new Vector3(0, 0, angle), speed / passedTime));
            yield return new WaitForEndOfFrame();
            passedTime += Time.deltaTime;
        }
    }
    #endregion

    #region Other methods

    /// <summary>
    /// Positions without their own colour get black.
    /// </summary>
    private Color GetColorFromKickerPosition(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                return GameDesignData.Colors.GuiBase.Goalkeeper;

            case Kicker.Positions.Defense:
                return GameDesignData.Colors.GuiBase.Defense;

            case Kicker.Positions.Midfield:
                return GameDesignData.Colors.GuiBase.Midfield;

            case Kicker.Positions.Forward:
                return GameDesignData.Colors.GuiBase.Forward;

            default:
                return Color.black;
        }
    }
    #endregion

    /// <summary>
    /// The anchor is restored only if one was captured; the flag is reset and the map instance
    /// destroyed whatever happened.
    /// </summary>
    private void OnDestroy()
    {
        if (popUpAnchorRef != null)
            GUIManager.Instance.PopUpMgr.PopUpAnchor = popUpAnchorRef;

        GUIManager.Instance.PopUpMgr.IsOverWorldMap = false;
        Destroy(worldMapInstance);
    }
}
