using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Lists save games newest first and creates, overwrites or deletes them. While IsCurrentlySaving
/// is true, every row button and the new-save button stay disabled.
/// </summary>
public class SaveGameView : MonoBehaviour
{
    /// <summary>
    /// Cells spawned in the table.
    /// </summary>
    public Dictionary<SaveGameCell, Button[]> SpawnedRows = new Dictionary<SaveGameCell, Button[]>();
    /// <summary>
    /// If set, the first entry of the table is selected after initialization.
    /// </summary>
    public bool autoSelectFirstEntry;
    /// <summary>
    /// Button that creates a new save with the entered name
    /// </summary>
    [Header("Create SaveGame Area")]
    [SerializeField]
    private Button NewSaveButton;
    /// <summary>
    /// Input field for new save game name
    /// </summary>
    [SerializeField]
    [Space]
    private TMP_InputField nameInputField;
    /// <summary>
    /// Border of name input field
    /// </summary>
    [SerializeField]
    private Image nameInputFieldBorder;
    /// <summary>
    /// Title of the name input field
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI nameInputFieldTitle;
    /// <summary>
    /// Color of the name input area when it is empty
    /// </summary>
    [SerializeField]
    private Color NameIsEmptyColor;
    /// <summary>
    /// Default field color of the input title when char lenght is correct (not empty)
    /// </summary>
    private Color defaultColor;
    /// <summary>
    /// The date and time of this moment
    /// </summary>
    [SerializeField]
    [Space]
    private TextMeshProUGUI dateAndTime;
    /// <summary>
    /// Name of the session/coach
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI playerName;
    /// <summary>
    /// Game modus CM vs. FM
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI gameMode;
    /// <summary>
    /// Season 2019/20
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI currentSeason;
    /// <summary>
    /// Flag icon of current nation
    /// </summary>
    [SerializeField]
    private CellComponentFlag flagIcon;
    /// <summary>
    /// Self explanatory
    /// </summary>
    [SerializeField]
    private Image leagueIcon;
    /// <summary>
    /// Self explanatory
    /// </summary>
    [SerializeField]
    private Image clubIcon;
    /// <summary>
    /// Save game table
    /// </summary>
    [Header("Table")]
    [SerializeField]
    private Transform tableContent;
    /// <summary>
    /// Save game cell prefab
    /// </summary>
    public GameObject saveGameTemplate;
    /// <summary>
    /// Set this to true to prevent new logic or changes to occur while save game is being performed.
    /// </summary>
    [HideInInspector]
    public bool IsCurrentlySaving;
    /// <summary>
    /// Begin save event
    /// </summary>
    [HideInInspector]
    public UnityEvent OnBeginSave;
    /// <summary>
    /// Finish save event
    /// </summary>
    [HideInInspector]
    public UnityEvent<bool> OnFinishSave;
    //Other vars
    private DBMain dbm;
    /// <summary>
    /// Set in InitializeGUI. The clock text, the table and later rescans after a save all read from
    /// it.
    /// </summary>
    private SaveGameSnippetHolder sgsHolder;
    /// <summary>
    /// Holds the raw typed text. It is cleaned only when compared or turned into a file name, so it
    /// can differ from the stored name.
    /// </summary>
    private string currentSaveName;
    /// <summary>
    /// Null when the typed name matches no row. StoreSaveGame then treats the save as a new one,
    /// unless a row was chosen by its overwrite button.
    /// </summary>
    private SaveGameCell currentlySelectedRow;
    private WarningView_SavingGame savingGamePopUp;

    /// <summary>
    /// Initializes the GUI for the CoM split view.
    /// </summary>
    public IEnumerator InitializeGUI()
    {
        dbm = GameManager.Instance.Database;
        sgsHolder = GameManager.Instance.Data.SaveGameSnippetHolder;
        //Store the default name color at start.
        defaultColor = nameInputFieldTitle.color;
        // Snippets must be found before rows are built, because the table is filled from
        // sgsHolder.SaveGameSnippets.
        yield return sgsHolder.FindSaveGames(GameManager.Instance.Data);
       
        //No cell prefab provided
        if (null == saveGameTemplate)
        {
            // Without a prefab no rows or listeners are set up, so the input field and buttons
            // stay inert.
            yield break;
        }

        // The template stays hidden so it never shows as an empty row. Each clone is activated in
        // CreateSaveRow.
        saveGameTemplate.SetActive(false);
        SetNewSaveAreaData();
        SetupListeners();

        //Sort the save games by date by default
        List<SaveGameSnippet> orderedSnippets = sgsHolder.SaveGameSnippets.OrderByDescending(snip => snip.SaveGameDateRealLife.GetUtcTicks()).ToList();
        for (int i = 0; i < orderedSnippets.Count; i++)
        {
            //Spawn cells and load their information
            CreateSaveRow(i, orderedSnippets[i]);
        }
        //Preselect the first if the settings say so
        if (SpawnedRows.Count > 0 && autoSelectFirstEntry)
        {
            // Dictionary order follows insertion here because rows are never removed before this
            // point, so First() is the newest save.
            currentlySelectedRow = SpawnedRows.First().Key;
            nameInputField.text = currentlySelectedRow.TxtSaveName.text;
        }

        // Two-digit suffix: for 2019 this gives (2019 + 1) % 2000 = 20, so the label reads "2019 /
        // 20". It only works for years 2000 to 2098.
        yield return null;
    }

    /// <summary>
    /// Sets the board next to the savegame creation input.
    /// </summary>
    private void SetNewSaveAreaData()
    {
        playerName.text = GameManager.Instance.GetCoachOfCurrentUser().FirstName + GameManager.Instance.GetCoachOfCurrentUser().LastName;
        //Only localize some of the game mode settings.
        gameMode.text = SettingsService.GetLocalizedWord(GameManager.Instance.GetCurrentUser().CurrentGameMode.ToString());
        // The second year is the following calendar year reduced modulo 2000. For example, 2019
        // produces "2019 / 20".
        currentSeason.text = string.Format("{0} {1} / {2}", SettingsService.GetLocalizedWord("Season"), GameManager.Instance.Calendar.GetCurrentDate().GetYear(), (GameManager.Instance.Calendar.GetCurrentDate().GetYear() + 1) % 2000);
        flagIcon.SetFlag(GameManager.Instance.GetClubOfCurrentUser().Nation);
        clubIcon.overrideSprite = GameManager.Instance.GetClubOfCurrentUser().TeamLogo;
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    private void Update()
    {
        // The clock freezes while saving, which keeps the time shown on the board steady during
        // the write.
        if (!IsCurrentlySaving)
        {
            this.dateAndTime.text = DateTime.UtcNow.ToLocalTime().ToShortDateString() + " | " + DateTime.UtcNow.ToLocalTime().ToShortTimeString();
        }
    }

    /// <summary>
    /// Attaches all UI listeners.
    /// </summary>
    private void SetupListeners()
    {
        // At setup currentSaveName is still null, so the button starts disabled and the title uses
        // the empty colour.
        NewSaveButton.interactable = !string.IsNullOrEmpty(currentSaveName);
        UpdateInputFieldColors(currentSaveName);
        nameInputField.onValueChanged.AddListener((name) =>
        {
            NewSaveButton.interactable = !string.IsNullOrEmpty(CleanSaveName(name));
            //Store the currently typed save game name
            currentSaveName = name;
            UpdateInputFieldColors(name);
            // Every keystroke re-marks any row whose name matches the cleaned input, ignoring
            // case, and clears the selection otherwise.
            SelectRowWithSameName();
        });
        OnBeginSave.AddListener(() =>
        {
            IsCurrentlySaving = true;
            NewSaveButton.interactable = false;
            foreach (Button[] rowButtons in SpawnedRows.Values)
            {
                //Disable all buttons in the row while saving.
                foreach(Button rowButton in rowButtons)
                {
                    rowButton.interactable = false;
                }
            }
            //Spawn mandatory popup that is only closed when game is done saving
            savingGamePopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.GameBeingSavedPopUp).GetComponent<WarningView_SavingGame>();
            savingGamePopUp.Init("GameIsBeingSaved");
            //Sets save progress to the expected amount of time to export all tables.
            savingGamePopUp.StartFakeSaveProgress();
        });
        OnFinishSave.AddListener((success) =>
        {
            IsCurrentlySaving = false;
            // Re-enabled from the field's text rather than currentSaveName, because the field is
            // the visible source.
            NewSaveButton.interactable = !string.IsNullOrEmpty(CleanSaveName(nameInputField.text));
            foreach (Button[] rowButtons in SpawnedRows.Values)
            {
                //Enable all buttons in the row after saving sequence or on fail.
                foreach (Button rowButton in rowButtons)
                {
                    //Load button is only enabled when a save is selected.
                    if (rowButton.gameObject.name != "LoadButton")
                    {
                        rowButton.interactable = true;
                    }
                }
            }
            //Update popup win/fail text
            savingGamePopUp.SetComplete(success, false, "GameHasBeenSaved", "SavingFailed");
        });
        NewSaveButton.onClick.AddListener(() =>
        {
            // A row already matched by name is kept. Otherwise this searches this view's own
            // parents, not a row, so it is normally null and the save counts as new.
            if (currentlySelectedRow == null)
            {
                currentlySelectedRow = gameObject.GetComponentInParent<SaveGameCell>();
            }
            UpdateInputFieldColors(currentSaveName);
            //If the button NewSave was pressed but no name has been entered, don't do anything
            if (!IsCurrentlySaving && !string.IsNullOrEmpty(currentSaveName))
            {
                OverWriteCheck();
            }
        });
    }

    /// <summary>
    /// Checks if the overwrite popup needs to be shown
    /// </summary>
    /// <param name="alwaysAsk">If set to true, overwrite will always be confirmed by the user first.</param>
    private void OverWriteCheck(bool alwaysAsk = false)
    {
        // A name clash always asks for confirmation. alwaysAsk makes the explicit overwrite button
        // ask even without a clash.
        if (IsNameInputEqualToAnySaveNames(out SaveGameCell _) || alwaysAsk)
        {
            //Overrwrite or create new save
            GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedText("OverwriteSaveGame", LocalizationManager.Category.Words), SettingsService.GetLocalizedText("SaveGamePermantlyOverwriteWarning", LocalizationManager.Category.Phrases), () =>
            {
                // Stops any running save or delete first, so only one StoreSaveGame runs at a
                // time.
                StopAllCoroutines();
                StartCoroutine(StoreSaveGame(currentlySelectedRow));
            } , () =>
            { }, PopUpManager.DisplayOption.OverrideDisplayBlock, PopUpManager.CallOrder.DespawnThenAct);
        }
        //Overwrite and create new save is clicked but no save with the typed save game name or custom save game name exists
        else
        {
            //Perform save as new
            StopAllCoroutines();
            StartCoroutine(StoreSaveGame(currentlySelectedRow));
        }
    }

    /// <summary>
    /// Changes the title color depending on the name(empty or not)
    /// </summary>
    /// <param name="basedOnString">Name given for the new save. This decides the coloring rule change</param>
    private void UpdateInputFieldColors(string basedOnString)
    {
        if (!string.IsNullOrEmpty(basedOnString))
        {
            nameInputFieldTitle.color = defaultColor;
            nameInputFieldBorder.color = defaultColor;
        }
        else
        {
            nameInputFieldTitle.color = NameIsEmptyColor;
            nameInputFieldBorder.color = NameIsEmptyColor;
        }
    }

    /// <summary>
    /// Spawns a cell in the save games table
    /// </summary>
    /// <param name="rowIdx">Used to mark the table cell</param>
    /// <param name="snippet">Snippet used for cell information (date, player name, club name, etc.)</param>
    private void CreateSaveRow(int rowIdx, SaveGameSnippet snippet)
    {
        // The cell is activated before being filled, because the template itself is inactive.
        SaveGameCell inst = Instantiate(saveGameTemplate, tableContent).GetComponent<SaveGameCell>();
        inst.gameObject.SetActive(true);
        UpdateSaveRow(inst, snippet, rowIdx);
        //Row buttons array has all cells of the row to enable or disable all of them at any interaction state change
        SpawnedRows.Add(inst, new Button[]
        {
            inst.EntireRowButton,inst.LoadGameButton,
            inst.DeleteSaveButton, inst.OverWriteButton
        });
        //Remove clicked from original, add confirm window
        inst.OnDeleteClicked.AddListener(() =>
        {
            // The snippet captured here belongs to this row. The row is removed only if the file
            // delete succeeds.
            ShowDeleteConfirm(snippet, inst);
        });
        //Select the save game cell row
        inst.OnSelected.AddListener(() => {
            // Row clicks are ignored during a save, so the selection cannot change mid-write.
            if(!IsCurrentlySaving)
            {
                nameInputField.text = inst.TxtSaveName.text;
                currentlySelectedRow = inst;
                MarkRow(inst);
            }
        });
        //Overwrite the save game
        inst.OverWriteButton.onClick.AddListener(() => {
            if (!IsCurrentlySaving)
            {
                currentlySelectedRow = inst;
                OverWriteCheck(alwaysAsk: true);
            }
        });
        //Hide the load button's parent object
        inst.LoadGameButton.GetComponentInParent<ButtonScript_Redesign>().gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows a confirmation popup before deleting a savegame
    /// </summary>
    /// <param name="snippet"></param>
    /// <param name="saveGameCell"></param>
    private void ShowDeleteConfirm(SaveGameSnippet snippet, SaveGameCell saveGameCell)
    {
        GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedText("DeleteSaveGame", LocalizationManager.Category.Words), SettingsService.GetLocalizedText("SaveGamePermantlyWarning", LocalizationManager.Category.Phrases), () => {
            StartCoroutine(DeleteSaveGame(snippet.PathToSaveGame, saveGameCell));
        }, () => { }, option:PopUpManager.DisplayOption.None, order: PopUpManager.CallOrder.ActThenDespawn);
    }

    /// <summary>
    /// Updates the cell with given snippet information
    /// </summary>
    /// <param name="sgCell">Target cell</param>
    /// <param name="snippet">Snippet of a save game</param>
    /// <param name="rIdx">Defines the index attribute of the cell</param>
    private void UpdateSaveRow(SaveGameCell sgCell, SaveGameSnippet snippet, int rIdx = -1)
    {
        // A negative rIdx keeps the cell's existing index. This is used when an overwritten row is
        // refreshed.
        int row = rIdx < 0 ? sgCell.rowIndex : rIdx;
        sgCell.rowIndex = row;
        sgCell.TxtSaveName.text = snippet.Description;
        sgCell.TxtSaveDate.text = snippet.SaveGameDateRealLife.GetLocalizedDate() + " | " + snippet.SaveGameDateRealLife.GetLocalizedTime();
        sgCell.TxtPlayerName.text = snippet.CoachFirstName + " " + snippet.CoachLastName;
        sgCell.flagIcon.SetFlag(snippet.NationID);
        // The logo is left unchanged when the saved club is not in the loaded data.
        if (GameManager.Instance.Data.Clubs.ContainsKey(snippet.ClubID))
        {
            sgCell.clubIcon.overrideSprite = GameManager.Instance.Data.Clubs[snippet.ClubID].TeamLogo;
        }
        sgCell.SGSnippet = snippet;
    }

    /// <summary>
    /// If a save game cell is clicked, select name and mark row with a unique color.
    /// </summary>
    /// <param name="row"></param>
    private void MarkRow(SaveGameCell row)
    {
        foreach (SaveGameCell rowIdx in SpawnedRows.Keys)
        {
            if(null != row && rowIdx == row)
            {
                //Mark the row if the name corresponds with a save
                rowIdx.Background.color = rowIdx.SelectedColor;
                rowIdx.Border.enabled = true;
                // The selected row cannot be clicked again. All other rows are reset to their
                // defaults.
                rowIdx.EntireRowButton.interactable = false;
            }
            else
            {
                rowIdx.Background.color = rowIdx.defaultColor;
                rowIdx.Border.enabled = false;
                rowIdx.EntireRowButton.interactable = true;
            }
        }
    }

    private void SelectRowWithSameName()
    {
        if (IsNameInputEqualToAnySaveNames(out SaveGameCell foundRow))
        {
            currentlySelectedRow = foundRow;
            MarkRow(foundRow);
        }
        else
        {
            currentlySelectedRow = null;
            MarkRow(null);
        }
    }

    /// <summary>
    /// Checks if given input field string equal to any save name.
    /// </summary>
    /// <param name="foundRow">Target row in the table that has the same name as our input value</param>
    /// <returns>True if the input is the same to any of the rows</returns>
    private bool IsNameInputEqualToAnySaveNames(out SaveGameCell foundRow)
    {
        foreach (SaveGameCell rowIdx in SpawnedRows.Keys)
        {
            //Same streing but not same instance of a string, so we compare the values instead.
            if (currentSaveName != null && string.Equals(CleanSaveName(rowIdx.TxtSaveName.text), CleanSaveName(currentSaveName), StringComparison.OrdinalIgnoreCase))
            {
                foundRow = rowIdx;
                return true;
            }
        }
        foundRow = null;
        return false;
    }

    /// <summary>
    /// The file name of the given save without extension. The description of the current save is used otherwise.
    /// </summary>
    /// <param name="snippet">Target snippet we are to get filename of.</param>
    /// <returns>The name of the current save as string</returns>
    private string GetFileName(SaveGameSnippet snippet = null)
    {
        if (snippet == null)
        {
            Debug.LogError(sgsHolder.CurrentSaveGameSnippet.Description);
            return this.sgsHolder.CurrentSaveGameSnippet.Description;
        }
        return Path.GetFileName(snippet.PathToSaveGame).Replace(".db", "");
    }

    /// <summary>
    /// Removes special chars from the name if player used some
    /// </summary>
    /// <param name="savename"></param>
    /// <returns>Cleaned save name</returns>
    private string CleanSaveName(string savename)
    {
        // Keeps only ASCII letters, digits, spaces and hyphens. Input made entirely of other
        // characters becomes an empty file name.
        Regex rg = new Regex(@"[^a-zA-Z0-9 -]");
        //Replace identified chars with empty string.
        savename = rg.Replace(savename, "");
        return savename;
    }

    /// <summary>
    /// Starts regular save game process with the given name and its export into the new table.
    /// </summary>
    /// <param name="sgCell">The targeted save game cell. If exists, the existing save is overwritten instead.</param>
    /// <returns></returns>
    private IEnumerator StoreSaveGame(SaveGameCell sgCell = null)
    {
        //Start of export
        OnBeginSave.Invoke();
        bool exportWasSuccessful = false;
        // Reached only when nothing was typed, or nothing that the file name keeps (a row's overwrite
        // button). A null sgCell would throw here.
        if(string.IsNullOrEmpty(currentSaveName) || CleanSaveName(currentSaveName) == "")
        {
            //If the save is not already selected, set the current save name to the save name of the selected row
            currentSaveName = GetFileName(sgCell.SGSnippet);
        }
        string fileName = CleanSaveName(currentSaveName);

        // The week plan file shares the cleaned name. DeleteSaveGame rebuilds
        // "WeekPlan_<name>.json" from the .db name, so both must stay in step.
        GameManager.Instance.TrainingSerialization.SaveTrainingPlanAtPath("WeekPlan_" + fileName, Application.persistentDataPath + "/SaveGames/");
        
        // The count goes up even when the export later fails.
        GameManager.Instance.GetCurrentUser().GameSavedCount++;
        
        GameManager.Instance.Data.SaveGameSnippetHolder.SaveCurrentSaveGameSnippet(GameManager.Instance.GetCurrentUser(), fileName, currentSaveName);
        
        //Since the DB from which we have loaded the game is deleted first, we delete the possibly created savegame db
        yield return dbm.DeleteTablesSaveGame(DBType.dbUse);
        yield return dbm.CreateTablesSaveGame(DBType.dbUse);

        //Export the data itself
        yield return dbm.UpsertCoreDataInDB(GameManager.Instance.Data, DBType.dbUse, success => { exportWasSuccessful = success; });

        if (exportWasSuccessful)
        {
            bool dbAlreadyExisted;
            //Re-create with new naming
            DBBase.CreateSaveGameDB(fileName, out dbAlreadyExisted);
            //New save
            if(!dbAlreadyExisted)
            {
                //Find all save games, dbs should already exist from previous saves
                yield return this.sgsHolder.FindSaveGames(GameManager.Instance.Data);
                //Add the newly created save game into the savegames table
                CreateSaveRow(this.sgsHolder.SaveGameSnippets.Count - 1, this.sgsHolder.CurrentSaveGameSnippet);
            }
            //Overwrite save if table row exists
            else if(sgCell != null)
            {
                yield return this.sgsHolder.FindSaveGames(GameManager.Instance.Data);
                UpdateSaveRow(sgCell, this.sgsHolder.CurrentSaveGameSnippet);
            }
        }
        // Always invoked, even on failure, so the buttons are re-enabled and the popup closes.
        OnFinishSave.Invoke(exportWasSuccessful);
       
        yield return null;
    }

    /// <summary>
    /// Deletes selected save game from disc
    /// </summary>
    /// <param name="path">Target save game .db path</param>
    /// <param name="row">Row of the cell containing target save game</param>
    /// <returns></returns>
    private IEnumerator DeleteSaveGame(string path, SaveGameCell row)
    {
        // The week plan file is deleted before the database, whether or not the database delete
        // succeeds.
        GameManager.Instance.TrainingSerialization.DeleteTrainingPlanAtPath(Path.Combine(Application.persistentDataPath + "/SaveGames/", ("WeekPlan_" + Path.GetFileName(path)).Replace(".db", ".json")));
        if (DBBase.DeleteSaveGameDB(path)) {
            SpawnedRows.Remove(row);
            Destroy(row.gameObject);
        }      
        yield return null;
    }

    /// <summary>
    /// Stops coroutines so a save or delete does not continue on a destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
