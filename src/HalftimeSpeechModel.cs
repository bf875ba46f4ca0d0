/*
 * Loads halftime speech text from semicolon-separated CSV files under StreamingAssets and sorts it
 * by language code into topics, manager speeches, team reactions and comparison tables, then hands
 * out speeches and reactions without immediate repeats. On Awake it either reads the files in a
 * fixed order or, when a HalftimeSpeechDataHolder already exists and the language is unchanged,
 * copies the data that holder kept. Topics load first because they create the per-language ISO
 * objects that the later tables attach to. Each finished load step raises loadedDataCount and
 * fires the static onDataLoaded callback, and LoadDataCompleted turns true once the count equals
 * the number of LOAD_DATA_TYPE members. WriteSpeechDataHolder pushes the loaded data into the
 * holder once, so later instances can reuse it instead of reading the files again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HalftimeSpeechModel : MonoBehaviour
{
    /// <summary>
    /// LoadDataCompleted counts these members, so adding one raises the number of steps that must
    /// report before loading counts as done.
    /// </summary>
    public enum LOAD_DATA_TYPE
    {
        SpeechTopics = 0,
        SpeechTables = 1,
        TeamReactionTables = 2,
        ComparisonTables = 3
    }

    public delegate void OnDataLoaded(LOAD_DATA_TYPE loadedDataType);

    /// <summary>
    /// Static, so subscribers hear from whichever instance is loading; SetLoadDataStateComplete
    /// fires it only once, with SpeechTopics, even though every table is ready by then.
    /// </summary>
    public static OnDataLoaded onDataLoaded;

    private List<HalftimeSpeechDataHolder.SpeechTopic> speechTopics = new();
    private List<HalftimeSpeechDataHolder.SpeechTable> speechTables = new();
    private List<HalftimeSpeechDataHolder.ReactionTopic> reactionTopics = new();
    private List<HalftimeSpeechDataHolder.TeamReactionTable> teamReactionTables = new();
    /// <summary>
    /// One entry per language column of the topics file header; speech and reaction tables are
    /// attached only to the entry that matches the current language.
    /// </summary>
    private List<HalftimeSpeechDataHolder.ISO> ISOs = new();
    /// <summary>
    /// PopulateComparisonTables appends to this list without clearing it; otherwise it is filled by
    /// copying the holder's list.
    /// </summary>
    private List<HalftimeSpeechDataHolder.ComparisonTable> comparisonTables = new();

    [SerializeField] private bool inputBlocked = false;
    /// <summary>
    /// Zero-based; SelectedSpeechTopicId adds one to get the id used in the files.
    /// </summary>
    [SerializeField] private int selectedTopicIndex;
    private HalftimeSpeechDataHolder.ISO currentISO;

    /// <summary>
    /// Counts finished load steps; LoadDataCompleted compares it against the LOAD_DATA_TYPE member
    /// count.
    /// </summary>
    private int loadedDataCount;

    /// <summary>
    /// Only stored and returned here through CalculatedTeamReaction.
    /// </summary>
    [SerializeField] private HalftimeSpeechDataHolder.TeamReaction calculatedTeamReaction;

    #region Getters & Setters
    public HalftimeSpeechDataHolder.ISO CurrentISO
    {
        get
        {
            return currentISO;
        }

        set
        {
            currentISO = value;
        }
    }

    public List<HalftimeSpeechDataHolder.ComparisonTable> ComparisonTables
    {
        get
        {
            return comparisonTables;
        }

        set
        {
            comparisonTables = value;
        }
    }

    public int LoadedDataCount
    {
        get
        {
            return loadedDataCount;
        }
    }

    public int SelectedSpeechTopicIndex
    {
        get
        {
            return selectedTopicIndex;
        }

        set
        {
            selectedTopicIndex = value;
        }
    }

    /// <summary>
    /// Topic ids start at 1, the row number in the topics file, so index 0 maps to id 1.
    /// </summary>
    public int SelectedSpeechTopicId
    {
        get
        {
            return selectedTopicIndex + 1;
        }
    }

    public HalftimeSpeechDataHolder.TeamReaction CalculatedTeamReaction
    {
        get
        {
            return calculatedTeamReaction;
        }

        set
        {
            calculatedTeamReaction = value;
        }
    }
    #endregion

    private void Awake()
    {
        // No holder yet: create one on a new GameObject and load everything from disk.
        if(HalftimeSpeechDataHolder.instance == null)
        {
            GameObject halftimeSpeechDataHolderObject = new GameObject("HalftimeSpeechDataHolder");
            halftimeSpeechDataHolderObject.AddComponent<HalftimeSpeechDataHolder>();
            LoadDataAsync();
        }
        else
        {
            // A language switch makes the held data stale, so a fresh holder is created and the
            // files are read again.
            if (HalftimeSpeechDataHolder.instance.LanguageHasChanged())
            {
                GameObject halftimeSpeechDataHolderObject = new GameObject("HalftimeSpeechDataHolder");
                halftimeSpeechDataHolderObject.AddComponent<HalftimeSpeechDataHolder>();
                LoadDataAsync();
            }
            else
            {
                // Reuse path: ReadSpeechDataHolder copies the lists and reports loading complete
                // synchronously, so onDataLoaded fires during Awake.
                HalftimeSpeechDataHolder.instance.Show();
                ReadSpeechDataHolder();
            }
        }
    }

    #region Loading procedures

    /// <summary>
    /// async void, so callers can't await it; completion shows through onDataLoaded or
    /// LoadDataCompleted. The steps are awaited in turn because the speech and reaction steps look
    /// up the ISO objects that the topics step creates.
    /// </summary>
    private async void LoadDataAsync()
    {
        LOG.PrintSingle("Loading SpeechTopics", LOG.COLOR.none, "#LOG ");
        await LoadTextAndPopulateAssociatedList(LOAD_DATA_TYPE.SpeechTopics);
        LOG.PrintSingle("Loading SpeechTables", LOG.COLOR.none, "#LOG ");
        await LoadTextAndPopulateAssociatedList(LOAD_DATA_TYPE.SpeechTables);
        LOG.PrintSingle("Loading ReactionTables", LOG.COLOR.none, "#LOG ");
        await LoadTextAndPopulateAssociatedList(LOAD_DATA_TYPE.TeamReactionTables);
        LOG.PrintSingle("Loading ComparisonTables", LOG.COLOR.none, "#LOG ");
        await LoadTextAndPopulateAssociatedList(LOAD_DATA_TYPE.ComparisonTables);
    }

    /// <summary>
    /// Reloads the three language-dependent tables but copies comparison tables from the holder,
    /// since their file name is the same for every language; SetLoadDataStateComplete then sets the
    /// count to the full total on top of the three increments.
    /// </summary>
    private async void LoadDataAsyncAfterLanguageChanged()
    {
        LOG.PrintSingle("Loading SpeechTopics", LOG.COLOR.none, "#LOG ");
        await LoadTextAndPopulateAssociatedList(LOAD_DATA_TYPE.SpeechTopics);
        LOG.PrintSingle("Loading SpeechTables", LOG.COLOR.none, "#LOG ");
        await LoadTextAndPopulateAssociatedList(LOAD_DATA_TYPE.SpeechTables);
        LOG.PrintSingle("Loading ReactionTables", LOG.COLOR.none, "#LOG ");
        await LoadTextAndPopulateAssociatedList(LOAD_DATA_TYPE.TeamReactionTables);
        LOG.PrintSingle("Reading ComparisonTables", LOG.COLOR.none, "#LOG ");
        comparisonTables = new List<HalftimeSpeechDataHolder.ComparisonTable>(HalftimeSpeechDataHolder.instance.ComparisonTables);
        SetLoadDataStateComplete();
    }

    /// <summary>
    /// Any language other than German or English yields an empty code, which has no file of its own
    /// and no fallback.
    /// </summary>
    public static string CurrentLanguage2ISO()
    {
        switch (SettingsService.Localization.CurrentLanguage)
        {
            case LocalizationManager.Languages.German:
                return "DE";
            case LocalizationManager.Languages.English:
                return "GB";
            default:
                return "";
        }
    }

    /// <summary>
    /// Fallback chain: ES, IT and FR fall back to GB, GB falls back to DE, and DE ends the chain
    /// with an empty string, so at most three codes are tried, e.g. FR, GB, DE.
    /// </summary>
    public static string GetFallbackISOCode(string languageISO)
    {
        switch (languageISO)
        {
            case "ES":
                return "GB";
            case "IT":
                return "GB";
            case "FR":
                return "GB";
            case "GB":
                return "DE";
            case "DE":
                return "";
            default:
                return "";
        }
    }

    public string GetFilePath(string file, bool escapeSequenceExclusive = false)
    {
        string filePath = "";
        if (file != null)
        {
            // StreamingAssets
            filePath = escapeSequenceExclusive ? Path.Combine(Application.streamingAssetsPath, "HalftimeSpeech", file) : Path.Combine(Application.streamingAssetsPath, "HalftimeSpeech", file);
        }
        return filePath;
    }

    private async Task LoadTextAndPopulateAssociatedList(LOAD_DATA_TYPE loadTextType)
    {
        string currentISOCode = CurrentLanguage2ISO();
        string file;
        // Walks the fallback chain until a file exists. Example: English first tries
        // ReactionTable_GB.CSV, then ReactionTable_DE.CSV; if that is missing too, the DE fallback
        // is empty, the loop ends, the DE name is still opened and FileMode.Open throws. Topic and
        // comparison file names ignore the code, so they are found on the first pass or not at
        // all.
        do
        {
            file = GetAssociatedFile(loadTextType, currentISOCode);
            if (File.Exists(GetFilePath(file)))
            {
                break;
            }
            currentISOCode = GetFallbackISOCode(currentISOCode);
        }
        while (currentISOCode != "");

        // The whole file is buffered as lines before any parsing starts.
        List<string> lines = new List<string>();
        
        var fileOptions = FileOptions.Asynchronous | FileOptions.SequentialScan;
        var bufferSize = 4096;

        using (FileStream stream = new FileStream(GetFilePath(file), FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize, fileOptions))
            using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
            {
                string line;
                // ReadLineAsync returns null at end of file, which ends the loop.
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    lines.Add(line);
                }
            }

        ChooseAssociatedPopulateMethod(lines, loadTextType);
    }

    private void ChooseAssociatedPopulateMethod(List<string> textList, LOAD_DATA_TYPE loadDataType)
    {
        switch (loadDataType)
        {
            case LOAD_DATA_TYPE.SpeechTopics:
                PopulateSpeechTopicsISO(textList, loadDataType);
                break;
            case LOAD_DATA_TYPE.SpeechTables:
                PopulateSpeechTablesISO(textList, loadDataType);
                break;
            case LOAD_DATA_TYPE.TeamReactionTables:
                PopulateTeamReactionTablesISO(textList, loadDataType);
                break;
            case LOAD_DATA_TYPE.ComparisonTables:
                PopulateComparisonTables(textList, loadDataType);
                break;
            default:
                Debug.LogError("LOAD_TEXT_TYPE unidentifiable!");
                break;
        }
    }

    private string GetAssociatedFile(LOAD_DATA_TYPE loadTextType, string ISOCode)
    {
        switch (loadTextType)
        {
            case LOAD_DATA_TYPE.SpeechTopics:
                return "SpeechTopics_ISO_3166-2.CSV";
            case LOAD_DATA_TYPE.SpeechTables:
                return "SpeechTable_" + ISOCode + ".CSV";
            case LOAD_DATA_TYPE.TeamReactionTables:
                return "ReactionTable_" + ISOCode + ".CSV";
            case LOAD_DATA_TYPE.ComparisonTables:
                return "ComparisonTable_DE.CSV";
            default:
                return "";
        }
    }

    /// <summary>
    /// True once the language is already flagged, so it stays flagged for all later rows. Also true
    /// when the cell repeats the language code or is empty or whitespace; IsNullOrWhiteSpace
    /// already covers IsNullOrEmpty.
    /// </summary>
    private bool IsTopicIncomplete(HalftimeSpeechDataHolder.ISO ISO, string isoText)
    {
        return (ISO.IsIncomplete || string.Equals(ISO.Code, isoText.ToUpper()) || string.IsNullOrEmpty(isoText) || string.IsNullOrWhiteSpace(isoText));
    }

    private bool IsTextInvalid(string text)
    {
        return (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text));
    }

    /// <summary>
    /// Topics layout: a header row with an ignored first cell, then one language code per column;
    /// each later row is one topic with one text per language. Example: header ";de;gb" and row
    /// "x;Hallo;Hello" give DE topic 1 "Hallo" and GB topic 1 "Hello". Every row needs a cell for
    /// every header column, or indexing the split throws.
    /// </summary>
    private void PopulateSpeechTopicsISO(List<string> textList, LOAD_DATA_TYPE loadedData, char separator = ';')
    {
        string[] splittedLine = textList[0].Split(separator);
        // Clearing keeps a reload from duplicating languages.
        ISOs.Clear();
        for(int j = 1; j < splittedLine.Length; j++)
        {
            ISOs.Add(new HalftimeSpeechDataHolder.ISO(splittedLine[j].ToUpper()));
        }

        for(int columnIndex = 1; columnIndex < ISOs.Count + 1; columnIndex++)
        {
            HalftimeSpeechDataHolder.ISO ISO = ISOs[columnIndex - 1];
            for (int rowIndex = 1; rowIndex < textList.Count; rowIndex++)
            {
                splittedLine = textList[rowIndex].Split(separator);
                // Once a language is flagged, its remaining rows are skipped, so its topic list
                // keeps only the rows before the first bad cell.
                ISO.IsIncomplete = IsTopicIncomplete(ISO, splittedLine[columnIndex]);
                if(!ISO.IsIncomplete)
                {
                    ISO.SpeechTopics.Add(new HalftimeSpeechDataHolder.SpeechTopic());
                    // The topic id is the file row number, so while the language is complete, list
                    // position equals id minus one, which GetSpeechTopic relies on.
                    ISO.SpeechTopics[ISO.SpeechTopics.Count - 1].SpeechTopicId = rowIndex;
                    ISO.SpeechTopics[ISO.SpeechTopics.Count - 1].Text = splittedLine[columnIndex];
                }
                else
                {
                    Debug.LogWarning($"columnIndex = {columnIndex}  ||  splittedLine[columnIndex] = {splittedLine[columnIndex]}");
                    Debug.LogWarning($"PopulateSpeechTopics() -> current ISO ({ISO}) Is Incomplete!");
                }
            }
        }
        // Set here because the ISOs now exist; it is null if the current language has no column.
        UpdateCurrentISO();
        RaiseLoadDataState(loadedData);
    }

    private void PopulateSpeechTablesISO(List<string> textList, LOAD_DATA_TYPE loadedData, char separator = ';')
    {
        string tempISOCode = CurrentLanguage2ISO();
        // Rows go to the current language's ISO even when the file came from a fallback language;
        // that ISO must exist from the topics step, or the first access through it throws.
        HalftimeSpeechDataHolder.ISO targetISO = ISOs.Find(x => string.Equals(x.Code, tempISOCode));

        for (int rowIndex = 1; rowIndex < textList.Count; rowIndex++)
        {
            string[] splittedLine = textList[rowIndex].Split(separator);
            // The topic id is the first cell's text before its first colon, with letters and
            // spaces removed, e.g. "Topic 3: intro" becomes "3". A cell without a colon makes
            // Substring throw.
            if (int.TryParse(Regex.Replace(splittedLine[0].Substring(0, splittedLine[0].IndexOf(':')), "[A-Za-z ]", ""), out int speechTopicId))
            {
                HalftimeSpeechDataHolder.SpeechTable speechTable = targetISO.SpeechTables.Find(x => x.SpeechTopicId == speechTopicId);
                if (speechTable == null)
                {
                    targetISO.SpeechTables.Add(new HalftimeSpeechDataHolder.SpeechTable());
                    targetISO.SpeechTables[targetISO.SpeechTables.Count - 1].SpeechTopicId = speechTopicId;
                    targetISO.SpeechTables[targetISO.SpeechTables.Count - 1].Speeches = new List<string>();
                }
                // Appends to the most recently added table, so all rows of one topic must be
                // consecutive in the file.
                targetISO.SpeechTables[targetISO.SpeechTables.Count - 1].Speeches.Add(splittedLine[1]);
                // Empty speech text is still stored, but it flags the whole language, which
                // WriteSpeechDataHolder later drops.
                if (!targetISO.IsIncomplete)
                {
                    List<HalftimeSpeechDataHolder.SpeechTable> sT = targetISO.SpeechTables;
                    int lastSpeechTable = sT.Count - 1;
                    List<string> speeches = sT[lastSpeechTable].Speeches;
                    if (IsTextInvalid(speeches[speeches.Count - 1]))
                    {
                        targetISO.IsIncomplete = true;
                        Debug.LogWarning("PopulateSpeechTables() Speech Is Incomplete!");
                    }
                }
            }
            else
            {
                Debug.LogError("PopulateSpeechTables() Parsing of SpeechTopicId failed! Wrong format in source file?");
                // Stops reading at the first id that can't be parsed; tables built so far are kept
                // and still initialized below.
                break;
            }
        }

        // Each table starts with all indices unused, so the first draw can pick any speech.
        foreach (HalftimeSpeechDataHolder.SpeechTable speechTable in targetISO.SpeechTables)
        {
            speechTable.UnusedIndices = new List<int>();
            RefreshSpeechesFromOriginalPool(speechTable);
        }
        RaiseLoadDataState(loadedData);
    }

    /// <summary>
    /// Reaction rows hold the id cell with a colon, a direct-speech flag, the text and the
    /// motivation effect as an integer, in that order; rows with fewer than four cells make
    /// indexing throw.
    /// </summary>
    private void PopulateTeamReactionTablesISO(List<string> textList, LOAD_DATA_TYPE loadedData, char separator = ';')
    {
        HalftimeSpeechDataHolder.TeamReactionTable teamReactionTable = null;

        HalftimeSpeechDataHolder.ISO targetISO = ISOs.Find(x => string.Equals(x.Code, CurrentLanguage2ISO()));


        for (int rowIndex = 1; rowIndex < textList.Count; rowIndex++)
        {
            string[] splittedLine = textList[rowIndex].Split(separator);
            if (int.TryParse(Regex.Replace(splittedLine[0].Substring(0, splittedLine[0].IndexOf(':')), "[A-Za-z ]", ""), out int reactionTopicId))
            {
                // The found table itself receives the row, so here a topic's rows need not be
                // consecutive.
                teamReactionTable = targetISO.TeamReactionTables.Find(x => x.ReactionTopicId == reactionTopicId);
                if (teamReactionTable == null)
                {
                    teamReactionTable = new HalftimeSpeechDataHolder.TeamReactionTable();
                    targetISO.TeamReactionTables.Add(teamReactionTable);
                    teamReactionTable.ReactionTopicId = reactionTopicId;
                    teamReactionTable.TeamReactions = new List<HalftimeSpeechDataHolder.TeamReaction>();
                }
                teamReactionTable.TeamReactions.Add(new HalftimeSpeechDataHolder.TeamReaction());

                if (int.TryParse(splittedLine[1], out int isDirectSpeech))
                {
                    // Only 1 means direct speech and any other integer means false; a flag that
                    // can't be parsed leaves the new reaction's default.
                    teamReactionTable.TeamReactions[teamReactionTable.TeamReactions.Count - 1].IsDirectSpeech = (isDirectSpeech == 1 ? true : false);
                }
                else
                    Debug.LogError("PopulateTeamReactionTables() TryParse IsDirectSpeech failed!");

                teamReactionTable.TeamReactions[teamReactionTable.TeamReactions.Count - 1].Text = splittedLine[2];
                if (!targetISO.IsIncomplete)
                {
                    List<HalftimeSpeechDataHolder.TeamReaction> tRs = teamReactionTable.TeamReactions;
                    int tRsCount = tRs.Count - 1;
                    if (IsTextInvalid(tRs[tRsCount].Text))
                    {
                        targetISO.IsIncomplete = true;
                        Debug.LogWarning("PopulateTeamReactionTables() TeamReaction Is Incomplete!");
                    }
                }
                // An effect that can't be parsed is logged and the default kept; the row stays in
                // the table.
                if (int.TryParse(splittedLine[3], out int effectOnMotivation))
                {
                    teamReactionTable.TeamReactions[teamReactionTable.TeamReactions.Count - 1].EffectOnMotivation = effectOnMotivation;
                }
                else
                    Debug.LogError("PopulateTeamReactionTables() TryParse EffectOnMotivation failed!");
            }
            else
            {
                Debug.LogError("PopulateReactionCollections() Parsing of ReactionTopicId failed! Wrong format in source file?");
                break;
            }
        }

        foreach (HalftimeSpeechDataHolder.TeamReactionTable teamReaction in targetISO.TeamReactionTables)
        {
            teamReaction.UnusedIndices = new List<int>();
            RefreshTeamReactionsFromOriginalPool(teamReaction);
        }
        RaiseLoadDataState(loadedData);
    }

    /// <summary>
    /// The comparison file is a series of nine-line blocks: a header line, one line that is not
    /// read, then seven lines of reaction references. Example: the block starting at row 9 has its
    /// header at row 9, and rows 11 to 17 fill ReactionIdReferences[0] to [6] through (row % 9) -
    /// 2.
    /// </summary>
    private void PopulateComparisonTables(List<string> textList, LOAD_DATA_TYPE loadedData, char separator = ';')
    {
        HalftimeSpeechDataHolder.ComparisonTable comparisonTable = null;

        int linesPerSpeechTopic = 9;
        // Changes the LOG default color for every later LOG call as a side effect.
        LOG.DefaultColor = LOG.COLOR.lime;
        for (int rowIndex = 0; rowIndex < textList.Count; rowIndex++)
        {
            if (rowIndex % linesPerSpeechTopic == 0)
            {
                comparisonTable = new HalftimeSpeechDataHolder.ComparisonTable();
                comparisonTables.Add(comparisonTable);
                // The id sits between the first character and the first colon, e.g. "X12:..."
                // gives 12.
                if (int.TryParse(textList[rowIndex].Substring(1, textList[rowIndex].IndexOf(':') - 1), out int speechTopicId))
                {
                    comparisonTable.SpeechTopicId = speechTopicId;
                    comparisonTable.ReactionIdReferences = new int[7][];
                    // Blocks alternate: those starting at a multiple of 18 (first, third, ...) are
                    // important matches, the others are not.
                    comparisonTable.IsImportantMatch = rowIndex % (linesPerSpeechTopic * 2) == 0 ? true : false;
                    // Skips the header and the next line, so this same pass already handles the
                    // block's first reference line; the loop increment then covers offsets 3 to 8.
                    rowIndex += 2;
                }
                else
                {
                    Debug.LogError("PopulateComparisonTables() Parsing of SpeechTopic-Id failed!");
                    break;
                }
            }
            // Drops everything up to the first separator, strips every R and splits, e.g.
            // "x;R3;R7" gives [3, 7]. int.Parse throws on any cell that is not an integer after
            // stripping, including an empty trailing cell.
            string[] splittedLine = textList[rowIndex].Substring(textList[rowIndex].IndexOf(separator) + 1).Replace("R", "").Split(separator);
            comparisonTable.ReactionIdReferences[(rowIndex % linesPerSpeechTopic) - 2] = splittedLine.Select(int.Parse).ToArray();
        }
        // Raised even when parsing stopped early, so the count still reaches the total.
        RaiseLoadDataState(loadedData);
    }
    #endregion

    #region Dictionary Lookups

    /// <summary>
    /// Null when the current language has no ISO entry; GetSpeechTopic retries this when it finds
    /// currentISO null.
    /// </summary>
    private void UpdateCurrentISO()
    {
        currentISO = ISOs.Find(x => string.Equals(x.Code, CurrentLanguage2ISO()));
    }

    private HalftimeSpeechDataHolder.ISO ISOCode2ISO(string ISOCode)
    {
        return ISOs.Find(x => string.Equals(x.Code, ISOCode));
    }
    #endregion

    #region Data Loaded? API
    /// <summary>
    /// Sets the count to the full total instead of incrementing, so LoadDataCompleted is true no
    /// matter how many steps reported before.
    /// </summary>
    private void SetLoadDataStateComplete()
    {
        loadedDataCount = Enum.GetValues(typeof(LOAD_DATA_TYPE)).Length;
        onDataLoaded?.Invoke(LOAD_DATA_TYPE.SpeechTopics);
    }

    private void RaiseLoadDataState(LOAD_DATA_TYPE loadedDataType)
    {
        loadedDataCount++;
        onDataLoaded?.Invoke(loadedDataType);
    }

    /// <summary>
    /// Exact equality, not at-least: a count that passes the total reads as not completed.
    /// </summary>
    public bool LoadDataCompleted()
    {
        return (loadedDataCount == Enum.GetValues(typeof(LOAD_DATA_TYPE)).Length);
    }
    #endregion

    #region Switch Data with Singleton
    /// <summary>
    /// Runs only while the holder is uninitialized, so the first caller's data stays until a new
    /// holder replaces it. Incomplete languages are also removed from this model's own list, not
    /// just from the copy.
    /// </summary>
    public void WriteSpeechDataHolder()
    {
        if (!HalftimeSpeechDataHolder.instance.Initialized)
        {
            ISOs.RemoveAll(x => x.IsIncomplete);
            HalftimeSpeechDataHolder.instance.ISOData = new List<HalftimeSpeechDataHolder.ISO>(ISOs);
            HalftimeSpeechDataHolder.instance.ComparisonTables = new List<HalftimeSpeechDataHolder.ComparisonTable>(comparisonTables);
            HalftimeSpeechDataHolder.instance.CurrentISO = currentISO;
            HalftimeSpeechDataHolder.instance.Initialized = true;
        }
    }

    /// <summary>
    /// Each pass assigns the same fresh copy, so the result equals a single copy; with empty
    /// ISOData the current list stays as it is. Afterwards it picks currentISO and reports every
    /// step done at once.
    /// </summary>
    private void ReadSpeechDataHolder()
    {
        for (int i = 0; i < HalftimeSpeechDataHolder.instance.ISOData.Count; i++)
        {
            ISOs = new List<HalftimeSpeechDataHolder.ISO>(HalftimeSpeechDataHolder.instance.ISOData);
        }
        comparisonTables = new List<HalftimeSpeechDataHolder.ComparisonTable>(HalftimeSpeechDataHolder.instance.ComparisonTables);
        UpdateCurrentISO();
        SetLoadDataStateComplete();
    }
    #endregion

    #region Getter Methods
    /// <summary>
    /// Looks the index up in the current language, then moves along the fallback chain on any
    /// exception. Example: index 5 missing in GB retries DE, and DE's empty fallback ends with an
    /// empty string. A fallback never changes currentISO itself.
    /// </summary>
    public string GetSpeechTopic(int topicIndex)
    {
        string speechTopic = "";
        if (currentISO == null)
        {
            UpdateCurrentISO();
        }
        HalftimeSpeechDataHolder.ISO targetISO = currentISO;

        bool condition = false;
        while (!condition)
        {
            try
            {
                speechTopic = targetISO.SpeechTopics[topicIndex].Text;
                if (targetISO != currentISO)
                    Debug.Log("ISO fallback from " + currentISO.Code + " to " + targetISO.Code + " was successful!");
                condition = true;
            }
            catch
            {
                Debug.LogWarning($"Attempt to get SpeechTopic with index {topicIndex} for ISO {targetISO.Code} failed. Text for ISO not found.");
                string fallback = GetFallbackISOCode(targetISO.Code);
                if (!(fallback == ""))
                    targetISO = ISOCode2ISO(fallback);
                else
                {
                    Debug.LogWarning("Getting fallback text failed!");
                    condition = true;
                }
            }
        }
        return speechTopic;
    }

    private HalftimeSpeechDataHolder.SpeechTable GetSpeechTable(int topicIndex)
    {
        // Topic ids are one-based, so index 2 looks up id 3; returns null when no table has that
        // id.
        return currentISO.SpeechTables.Find(x => x.SpeechTopicId == (topicIndex + 1));
    }

    private HalftimeSpeechDataHolder.TeamReactionTable GetTeamReactionTable(int topicIndex)
    {
        return currentISO.TeamReactionTables.Find(x => x.ReactionTopicId == (topicIndex + 1));
    }

    /// <summary>
    /// Draws a random speech that is still unused; the table must exist and hold at least one
    /// speech, otherwise the lookup or the index access throws.
    /// </summary>
    public string GetManagerSpeech(int speechTopicIndex)
    {
        HalftimeSpeechDataHolder.SpeechTable speechTable = GetSpeechTable(speechTopicIndex);

        return FetchManagerSpeech(speechTable, RandomListIndex(speechTable.UnusedIndices));
    }

    /// <summary>
    /// speechIndex is a position in UnusedIndices, not in Speeches. Example: speeches [a,b,c] with
    /// unused [0,1,2]; position 1 returns b and leaves [0,2]; after all three are drawn the list
    /// refills to [0,1,2], so no speech repeats within a cycle.
    /// </summary>
    private string FetchManagerSpeech(HalftimeSpeechDataHolder.SpeechTable speechTable, int speechIndex)
    {
        string topicSpeech = speechTable.Speeches[speechTable.UnusedIndices[speechIndex]];
        speechTable.UnusedIndices.RemoveAt(speechIndex);
        RefreshSpeechesFromOriginalPool(speechTable);
        return topicSpeech;
    }

    /// <summary>
    /// force discards the rest of the current cycle; without it, the refill happens only once the
    /// list is empty, and an empty Speeches list leaves it empty.
    /// </summary>
    public void RefreshSpeechesFromOriginalPool(HalftimeSpeechDataHolder.SpeechTable speechTable, bool force = false)
    {
        if (force)
            speechTable.UnusedIndices.Clear();

        if (speechTable.UnusedIndices.Count == 0)
        {
            speechTable.UnusedIndices.AddRange(Enumerable.Range(0, speechTable.Speeches.Count));
            speechTable.UnusedIndices.Sort();
        }
    }

    /// <summary>
    /// Same no-repeat draw as GetManagerSpeech, on the current language's reaction table with id
    /// equal to the index plus one.
    /// </summary>
    public HalftimeSpeechDataHolder.TeamReaction GetTeamReaction(int reactionTopicIndex)
    {
        HalftimeSpeechDataHolder.TeamReactionTable teamReactionTable = GetTeamReactionTable(reactionTopicIndex);

        return FetchTeamReaction(teamReactionTable, RandomListIndex(teamReactionTable.UnusedIndices));
    }

    private HalftimeSpeechDataHolder.TeamReaction FetchTeamReaction(HalftimeSpeechDataHolder.TeamReactionTable teamReactionTable, int reactionIndex)
    {
        HalftimeSpeechDataHolder.TeamReaction teamReaction = teamReactionTable.TeamReactions[teamReactionTable.UnusedIndices[reactionIndex]];
        teamReactionTable.UnusedIndices.RemoveAt(reactionIndex);
        RefreshTeamReactionsFromOriginalPool(teamReactionTable);
        return teamReaction;
    }

    /// <summary>
    /// Mirrors RefreshSpeechesFromOriginalPool for reaction tables.
    /// </summary>
    public void RefreshTeamReactionsFromOriginalPool(HalftimeSpeechDataHolder.TeamReactionTable teamReactionTable, bool force = false)
    {
        if (force)
            teamReactionTable.UnusedIndices.Clear();

        if (teamReactionTable.UnusedIndices.Count == 0)
        {
            teamReactionTable.UnusedIndices.AddRange(Enumerable.Range(0, teamReactionTable.TeamReactions.Count));
            teamReactionTable.UnusedIndices.Sort();
        }
    }

    /// <summary>
    /// Returns a value in [0, list.Count); for an empty list Next(0, 0) returns 0. A new Random is
    /// built on every call.
    /// </summary>
    private int RandomListIndex<T>(List<T> list)
    {
        var random = new System.Random();
        return random.Next(0, list.Count);
    }
    #endregion
}
