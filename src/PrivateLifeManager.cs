/*
 * Keeps the private-life asset catalogue in static state and loads it in three steps.
 * ReadAssetDataFromDB builds one AssetData per database record, LoadAllImagesFromDB turns each
 * record's image bytes into a sprite, and a semicolon-separated CSV from StreamingAssets adds a
 * localized name and description per language to each asset. The order matters because the later
 * steps index into assetDataList as filled by the first. Completion is reported through the
 * onDataLoaded delegate rather than an awaitable task. LivingExpenses, built up as assets are
 * created, feeds the monthly balance update, and ownership changes are written both to AssetData
 * and to the database record with the same id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using System.IO;
using static PrivateLifeManager;
using UnityEngine.Events;
using Newtonsoft.Json;
public static class PrivateLifeManager
{
    /// <summary>
    /// Filled in creation order by CreateAsset; the CSV and image loaders map row or record
    /// positions onto indexes in this list, and the load path never clears it, so repeated loads
    /// append.
    /// </summary>
    public static List<AssetData> assetDataList = new List<AssetData>();
    /// <summary>
    /// Number of assets created so far; the next asset's id is CreatedCount + 1, so ids start at 1.
    /// </summary>
    public static int CreatedCount = 0;
    /// <summary>
    /// Monthly cost subtracted in EndOfMonthCalculations; CreateAsset adds the maintenance cost of
    /// each asset owned at creation.
    /// </summary>
    public static decimal LivingExpenses = 0;
    public static decimal TotalAssetsValue = 0;
    public static bool AllImagesLoadedFromDB = false;
    public static decimal YearlySalary = 0;
    public static decimal MonthlySalary = 0;
    public static List<bool> AssetsOwnershipPlayer;
    /// <summary>
    /// Holds the image bytes of the last row passed to Load; each call overwrites it.
    /// </summary>
    public static byte[] AssetSprite;

    #region manager methods

    public delegate void OnDataLoaded();
    /// <summary>
    /// Subscribers are called with no arguments; with no subscriber the invocation is skipped
    /// through the null-conditional call.
    /// </summary>
    public static OnDataLoaded onDataLoaded;
    /// <summary>
    /// Set to ISOs.Count once the CSV is parsed, or raised by one per RaiseLoadDataState call.
    /// </summary>
    private static int loadedDataCount = 0;

    /// <summary>
    /// Wraps the public initialized field, so both names refer to the same flag.
    /// </summary>
    public static bool Initialized
    {
        get { return initialized; }
        set { initialized = value; }
    }

    public static ISO currentISO
    {
        get { return _currentISO; }
        set { _currentISO = value; }
    }

    public static List<ISO> ISOData
    {
        get { return ISOs; }
        set { ISOs = value; }
    }

    public static bool initialized = false;
    private static ISO _currentISO;
    private static List<ISO> ISOs = new List<ISO>();


    static void Awake()
    {
    }

    /// <summary>
    /// Lädt Daten asynchron
    /// </summary>
    public static async void LoadDataAsync()
    {
        // Assets must exist before images and localized texts are attached, since both later steps
        // index into assetDataList. Being async void, this method cannot be awaited and its
        // exceptions do not reach the caller, so onDataLoaded, raised at the end, is the
        // completion signal.
        ReadAssetDataFromDB();
        LoadAllImagesFromDB();
        //LOAD CSV FILES
        await LoadTextAndPopulateAssociatedList();
        SetLoadDataStateComplete();
    }

    /// <summary>
    /// Lädt Text und bevölkert die zugehörige Liste
    /// </summary>
    private static async Task LoadTextAndPopulateAssociatedList()
    {
        // Resolved under StreamingAssets/PrivateLife by GetFilePath and read line by line as
        // UTF-8; a missing file makes the FileStream constructor throw.
        var file = "PrivateLifeAssetsLocalization.csv";

        var lines = new List<string>();
        FileOptions options = FileOptions.Asynchronous | FileOptions.SequentialScan;
        var bufferSize = 4096;
        using (FileStream stream = new FileStream(GetFilePath(file), FileMode.Open, FileAccess.Read, FileShare.Read,
                   bufferSize, options: options))
        {
            using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
            {
                string line = null;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    lines.Add(line);
                }
            }
        }

        // Parsing starts only after the whole file is buffered, since the header row must be read
        // before any data row.
        PopulateAssetNameAndDescriptionISO(lines);
    }

    /// <summary>
    /// Gibt ein iso-language-webstandard als Text für das gerade verwandte Sprach-Asset in der DB zurück
    /// </summary>
    public static string CurrentLanguage2ISO()
    {
        // Maps the active language to the code that UpdateCurrentISO compares with ISO.Code, e.g.
        // German gives "DE"; any other language gives "XX".
        switch (SettingsService.Localization.CurrentLanguage)
        {
            case LocalizationManager.Languages.German:
                return "DE";
            case LocalizationManager.Languages.English:
                return "GB";
            default:
                return "XX";
        }
    }

    /// <summary>
    /// Gibt den momentanen Lokalisationsindex als int zurück
    /// </summary>
    public static int CurrentLanguageISOIndex()
    {
        // German gives 0 and English 1, any other language -1; these match positions in assetName
        // and assetDescription only when the CSV lists German columns before English ones.
        switch (SettingsService.Localization.CurrentLanguage)
        {
        case LocalizationManager.Languages.German:
            return 0;
        case LocalizationManager.Languages.English:
            return 1;
        default:
            return -1;
        }
    }

    /// <summary>
    /// True when the ISO is flagged incomplete or its Code equals isoText in upper case; isoText
    /// must not be null because ToUpper is called on it.
    /// </summary>
    private static bool IsStringNull(ISO ISO, string isoText) => ISO.IsIncomplete || string.Equals(ISO.Code, isoText.ToUpper());
    private static bool IsTextInvalid(string text) => string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text);
    
    /// <summary>
    /// Picks the first ISO whose Code exactly equals CurrentLanguage2ISO(); List.Find yields null
    /// when none matches.
    /// </summary>
    private static void UpdateCurrentISO() =>
        currentISO = ISOs.Find(x => string.Equals(x.Code, CurrentLanguage2ISO()));
    
    /// <summary>
    /// Bevölkert eine Liste (ISOs), die Informationen über assetNames, ihre assetDescription und den jeweiligen
    /// Sprachstandard, der für die entsprechende Lokalisation nötig ist (csv).
    /// </summary>
    private static void PopulateAssetNameAndDescriptionISO(List<string> textList, char separator = ';')
    {
        // Holds the suffix of the previous header column, so consecutive columns sharing a suffix
        // create only one ISO.
        var splitString = "";
        var rowText = textList[0].Split(separator);
        var headerText = textList[0].Split(separator);

        // ISOs is rebuilt from scratch on every parse.
        ISOs.Clear();
        
        // Column 0 is skipped and columns without an underscore are ignored. For a header such as
        // ID;Name_DE;Desc_DE;Name_GB;Desc_GB the suffixes are DE, DE, GB, GB, giving two ISOs with
        // codes NAME_DE and NAME_GB; a suffix that reappears after a different one adds another
        // ISO.
        for (var i = 1; i < headerText.Length; i++)
        {
            var headerID = headerText[i].ToUpper();
            var assetName = "";
            if (!headerID.Contains("_")) continue;

            assetName = headerID.Split("_")[1];
            if (splitString != assetName)
                ISOs.Add(new ISO(headerText[i].ToUpper()));

            splitString = assetName;
        }

        // Language j reads its name from column 2j-1 and its description from column 2j, so j = 1
        // uses columns 1 and 2 and j = 2 uses columns 3 and 4; each language's two columns must
        // sit side by side, right after column 0.
        for (var j = 1; j < ISOs.Count + 1; j++)
        {
            var iso = ISOs[j - 1];

            // Data row i + 1 belongs to assetDataList[i]; rows beyond the asset count are skipped,
            // and a row with fewer than 2j + 1 columns throws IndexOutOfRangeException.
            for (var i = 0; i < textList.Count - 1; i++)
            {
                rowText = textList[i + 1].Split(separator);

                if (i >= assetDataList.Count) continue;

                assetDataList[i].assetName.Add(rowText[(j * 2) - 1]);
                assetDataList[i].assetDescription.Add(rowText[(j * 2)]);
            }
        }
    }

    /// <summary>
    /// Marks loading as finished by setting the counter to the number of languages found, then
    /// notifies subscribers.
    /// </summary>
    private static void SetLoadDataStateComplete()
    {
        loadedDataCount = ISOs.Count;
        onDataLoaded?.Invoke();
    }

    /// <summary>
    /// Counts one more finished load step and notifies subscribers.
    /// </summary>
    private static void RaiseLoadDataState()
    {
        loadedDataCount++;

        onDataLoaded?.Invoke();
    }

    #endregion
    
    #region new methods 3d inventory

    /// <summary>
    /// Create an asset by id issued per list length, your are responsible for ids
    /// </summary>
    public static void CreateAsset(int Id, InventoryCategory category, bool playerOwnsAsset, Sprite sprite,
        decimal cost, decimal maintenanceCost, decimal sellValue)
    {
        // With an empty list and ReadAssetDataFromDB creating records 1..n in order, each asset's
        // id equals its record index, which the ownership methods use to address the database
        // record.
        assetDataList.Add(new AssetData(CreatedCount + 1, playerOwnsAsset, sprite, cost, sellValue,
            maintenanceCost, category));
         // Only assets owned at creation add to LivingExpenses here; later ownership changes are
         // applied by PrivateMattersController.GainAssetOwnership and LoseAssetOwnership.
         if (playerOwnsAsset)
            LivingExpenses += maintenanceCost;
        CreatedCount++;
    }
    #endregion
    
    #region private life update
    public static void ReadAssetDataFromDB()
    {
        int privateLifeAssetsCount = GameManager.Instance.Data.PrivateLifeAssets.Count;
        InventoryCategory category = InventoryCategory.properties;
        
        // Records are read at indexes 1 through Count, so the asset for record i lands at list
        // position i - 1.
        for (int i = 1; i < privateLifeAssetsCount + 1; i++)
        {
            var assetCategory = GameManager.Instance.Data.PrivateLifeAssets[i].category;
            var playerOwned = Convert.ToBoolean(GameManager.Instance.Data.PrivateLifeAssets[i].playerOwnsAsset);
            // Left null here; LoadAllImagesFromDB assigns the sprite afterwards.
            Sprite sprite = null;
            var cost = Convert.ToDecimal(GameManager.Instance.Data.PrivateLifeAssets[i].cost);
            var maintenanceCost = Convert.ToDecimal(GameManager.Instance.Data.PrivateLifeAssets[i].maintenanceCost);
            var sellValue = Convert.ToDecimal(GameManager.Instance.Data.PrivateLifeAssets[i].sellValue);

            // Categories 1 to 4 map to properties, vehicles, luxuryGoods and holidays. For 0 only
            // an error is logged, and other values match no branch, so category keeps its value
            // from the previous record, or properties for the first one.
            if (assetCategory == 0)
            {
                LOG.PrintSingle($"ERROR no Category found for private asset {GameManager.Instance.Data.PrivateLifeAssets[i].assetName}", LOG.COLOR.red, "#PrivateLife");

            }else if (assetCategory == 1)
            {
                category = InventoryCategory.properties;
            }else if (assetCategory == 2)
            {
                category = InventoryCategory.vehicles;
            }else if (assetCategory == 3)
            {
                category = InventoryCategory.luxuryGoods;
            }else if (assetCategory == 4)
            {
                category = InventoryCategory.holidays;
            }
            
            PrivateLifeManager.CreateAsset(i, category, playerOwned, sprite, cost, maintenanceCost, sellValue);

        }
    }



    public static void LoadAllImagesFromDB()
    {
        int privateAssetCount = assetDataList.Count;


        // List position i corresponds to record i + 1, mirroring the 1-based loop in
        // ReadAssetDataFromDB.
        for(int i= 0; i < privateAssetCount; i++)
        {
            var imageBytes = GameManager.Instance.Data.PrivateLifeAssets[i + 1].assetImage;
            // LoadImage replaces this starting size with the decoded image's own dimensions, so
            // the sprite rectangle covers the whole picture, with a centered pivot.
            Texture2D tex = new Texture2D(512, 390);
            tex.LoadImage(imageBytes);
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            assetDataList[i].sprite = sprite;
            
        }
        AllImagesLoadedFromDB = true;
    }

    public static void EndOfMonthCalculations()
    {
        var gameManager = GameManager.Instance;
        // Adds one month's net income, a twelfth of the contract salary minus LivingExpenses. A
        // salary of 120000 with 2500 living expenses raises the balance by 10000 - 2500 = 7500;
        // the change can be negative.
        gameManager.GetCoachOfCurrentUser().AccountBalance += gameManager.GetCoachOfCurrentUser().CurrentContract.Salary / 12.0m - LivingExpenses;

    }
    
    /// <summary>
    /// Updates both the in-memory AssetData and the database record addressed by the asset's id,
    /// keeping them in step.
    /// </summary>
    public static void GainOwnershipOfAsset(PrivateAssetHolder assetHolder)
    {
        assetHolder.assetData.playerOwnsAsset = true;
        GameManager.Instance.Data.PrivateLifeAssets[assetHolder.assetData.id].playerOwnsAsset = true;

    }
    public static void LoseOwnershipOfAsset(PrivateAssetHolder assetHolder)
    {
        assetHolder.assetData.playerOwnsAsset = false;
        GameManager.Instance.Data.PrivateLifeAssets[assetHolder.assetData.id].playerOwnsAsset = false;
    }


    #endregion

    #region database load
    /// <summary>
    /// Reads one row's asset columns into locals; only the image bytes are kept, in AssetSprite. It
    /// returns true whenever no conversion throws, and the column names must match exactly,
    /// including SellValiue; the byte[] cast throws if the column holds DBNull.
    /// </summary>
    public static bool Load(System.Data.DataRow dataRow, CoreData coreData)
    {
        int AssetID = Convert.ToInt32(dataRow["AssetID"]);

        string AssetName = dataRow["AssetName"].ToString();
        string Description = dataRow["Description"].ToString();

        bool PlayerOwnAsset = Convert.ToBoolean(dataRow["PlayerOwned"]);
        int assetCategory = Convert.ToInt32(dataRow["Category"]);


        decimal cost = Convert.ToDecimal(dataRow["Cost"]);
        decimal MaintenanceCostPerMonth = Convert.ToDecimal(dataRow["MaintenanceCost"]);
        decimal SellValiue = Convert.ToDecimal(dataRow["SellValiue"]);

        AssetSprite = (byte[])dataRow["AssetSprite"];


        return true;
    }

    #endregion

    /// <summary>
    /// Gibt den assetspezifischen Asset-Pfad zurück
    /// </summary>
    /// <param name="file"></param>
    /// <param name="escapeSequenceExclusive"></param>
    /// <returns></returns>
    public static string GetFilePath(string file, bool escapeSequenceExclusive = false)
    {
        // Returns the empty string for a null file; otherwise the file under
        // StreamingAssets/PrivateLife, for either value of escapeSequenceExclusive.
        var result = "";
        if (file != null)
        {
            result = escapeSequenceExclusive
                ? Path.Combine(Application.streamingAssetsPath, "PrivateLife", file)
                : Path.Combine(Application.streamingAssetsPath, "PrivateLife", file);
        }

        return result;
    }

    /// <summary>
    /// One language found in the CSV header; Code is the upper-cased header of that language's
    /// first column, and IsIncomplete starts false.
    /// </summary>
    [Serializable] public class ISO
    {
        public string Code { get; set; }
        public List<string> AssetNames { get; set; }
        public List<string> AssetDescriptions { get; set; }
        public bool IsIncomplete { get; set; }

        public ISO(string code)
        {
            Code = code;
            AssetNames = new List<string>();
            AssetDescriptions = new List<string>();
        }
    }

    /// <summary>
    /// Runtime state of one catalogue asset; assetName and assetDescription hold one entry per
    /// language, in the order the language columns appear in the CSV.
    /// </summary>
    public class AssetData
    {
        public int id;
        public bool playerOwnsAsset;
        public decimal cost;
        public decimal sellValue;
        public decimal maintenanceCost;
        public InventoryCategory category; //3d gui
        public Sprite sprite; //3d gui

        public List<string> assetName = new List<string>(); //3d new method
        public List<string> assetDescription = new List<string>(); //3d new method

        public AssetData(int id, bool playerOwnsAsset, Sprite sprite, decimal cost,
            decimal sellValue, decimal maintenanceCost, InventoryCategory category)
        {
            this.id = id;
            this.playerOwnsAsset = playerOwnsAsset;
            this.sprite = sprite;
            this.cost = cost;
            this.sellValue = sellValue;
            this.maintenanceCost = maintenanceCost;
            this.category = category;
        }
    }

    public enum Effect
    {
        PlayerReputation,
        GeneralReputation,
        MentalConstitution,
        MentalChangeDurationInWeeks,
        LanguageEnglish,
        LanguageSpanish,
        LanguageItalian
    }

    public enum InventoryCategory
    {
        properties,
        vehicles,
        luxuryGoods,
        holidays
    }
}
