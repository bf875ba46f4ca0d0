/*
 * Loads translation tables for one language from JSON files in StreamingAssets and answers lookups
 * by key and category. ChangeLanguage sets the current thread culture and rebuilds
 * LocalizationDictionary. It holds one inner dictionary per category listed by GameDesignData,
 * plus Words and Phrases entries merged in from a matching _GameEvents file, after which key
 * prefixes are stripped. isReady is cleared before loading and set afterwards, even when the main
 * file is missing. Every lookup reads LocalizationDictionary and throws for a category it does not
 * hold, so a language must be loaded first.
 */
using MoonSharp.Interpreter;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

[MoonSharpUserData]
public class LocalizationManager
{
    /// <summary>
    /// Names are compared through ToString with the LocalizationCategory names from GameDesignData
    /// and with the JSON section names; None is skipped when loading.
    /// </summary>
    public enum Category
    {
        None,
        Words,
        Phrases,
        Countries,
        Tokens
    }

    /// <summary>
    /// Keys of the Words category that the code names with nameof.
    /// </summary>
    public enum Words
    {
        Completed,
        SeasonalObjective
    }

    /// <summary>
    /// Keys of the Tokens category that the code names with nameof.
    /// </summary>
    public enum Tokens
    {
        ExperiencePoints
    }

    /// <summary>
    /// The numeric value indexes Locales and FileNames, so a new language needs an entry at the
    /// same position in both arrays.
    /// </summary>
    public enum Languages
    {
        NotSet,
        German,
        English
    }

    /// <summary>
    /// Also used by SettingsService to read config.json.
    /// </summary>
    public static Encoding encoding = Encoding.GetEncoding("utf-8");
    private List<LocalizationCategory> compareList;
    private Dictionary<string, Dictionary<string, string>> LocalizationDictionary;
    private bool isReady;
    /// <summary>
    /// Counts keys that had a prefix removed; only the string overload of ChangeLanguage resets it.
    /// </summary>
    private int cleanedIdsCount = 0;
    private string missingLocalizationText = "Localized Text not found";
    private readonly string[] Locales = { "NO", "de-DE", "en-US" };

    private readonly string[] FileNames = { "NO", "loca_de.json", "loca_en.json" };
    public Languages CurrentLanguage;

    public LocalizationManager()
    {
        this.compareList = GameDesignData.Localization.Categories();

    }

    /// <summary>
    /// Stores the enum name in PlayerPrefs under "language". Unlike the string overload, it does
    /// not reset cleanedIdsCount or write through AppSettings.
    /// </summary>
    public void ChangeLanguage(Languages lang)
    {
        PlayerPrefs.SetString("language", lang.ToString());
        this.isReady = false;
        CurrentLanguage = lang;
        // The culture is switched before loading, so it changes even if the localization file
        // turns out to be missing.
        ChangeCultureInfo(Locales[(int)lang]);
        LoadLocalizedText(FileNames[(int)lang]);
    }
    /// <summary>
    /// Returns fixed indices for German and English, and 0 for NotSet.
    /// </summary>
    public int GetCountryIndexByLanguage(Languages setLanguage)
    {
        switch (setLanguage)
        {
            case Languages.German:
                return 21;
            case Languages.English:
                return 14;
            default:
                return 0;

        }

    }


    public void ChangeLanguage(string lang)
    {
        

        // Parsing is case-sensitive, so "German" works but "german" throws ArgumentException
        // before any state changes.
        Languages langEnum = (LocalizationManager.Languages)Enum.Parse(typeof(LocalizationManager.Languages), lang, false);
        this.isReady = false;
        cleanedIdsCount = 0;

        CurrentLanguage = langEnum;

        SettingsService.AppSettings.SetLanguage(lang);
        ChangeCultureInfo(Locales[(int)langEnum]);
        LoadLocalizedText(FileNames[(int)langEnum]);
    }

    private void ChangeCultureInfo(string langString)
    {
        // https://docs.microsoft.com/en-us/previous-versions/windows/silverlight/dotnet-windows-silverlight/system.globalization.cultureinfo.currentculture?redirectedfrom=MSDN#system-globalization-cultureinfo-currentculture
        // Avoid using the following properties to get or set the culture of the current thread.
        //Instead, the following methods should be used: 
        SettingsService.Instance.CurrentCultureInfo =
            Thread.CurrentThread.CurrentCulture = new CultureInfo(langString);
    }



    private void LoadLocalizedText(string fileName)
    {
        // The dictionary is replaced before the file check. When the file is missing it stays
        // empty, and every later lookup throws through GetCategoryDictionary.
        this.LocalizationDictionary = new Dictionary<string, Dictionary<string, string>>();

        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);


        if (File.Exists(filePath))
        {
            JObject dataAsJson = JObject.Parse(File.ReadAllText(filePath, encoding));

            // Every non-None category from compareList must exist as a section in the JSON. A
            // missing section makes the indexer return null and ToObject fail, and a repeated
            // category name makes Add throw.
            foreach (var category in this.compareList)
            {
                if (category.name == Category.None.ToString())
                    continue;
                
                var diccCategory = dataAsJson[category.name].ToObject<Dictionary<string,string>>();

                this.LocalizationDictionary.Add(category.name, diccCategory);
            }

            // Event entries are added into the already loaded category dictionaries. A key that
            // already exists in the main file makes Add throw. This works only because
            // LoadEventLocaFile returns nothing beyond Words and Phrases.
            var eventData = LoadEventLocaFile(filePath);
            foreach (var category in eventData)
            {
                foreach (var keyval in category.Value)
                {
                    this.LocalizationDictionary[category.Key].Add(keyval.Key, keyval.Value);
                }
            }

            // THESE SHOULD NEVER BE VISIBLE IN THE UI
            this.LocalizationDictionary = CleanUpLocalizationIds(this.LocalizationDictionary);
        }
        else
        {
            Debug.LogError("Cannot find localize file"); 
        }
        this.isReady = true;
    }

    /// <summary>
    /// Removes tok_, ctr_, wrds_ and phr_ from the keys of Tokens, Countries, Words and Phrases.
    /// Any other category is passed through unchanged. For example, "wrds_Completed" becomes
    /// "Completed", which is how Words.Completed is found with nameof. Two keys that become equal,
    /// such as "wrds_Ok" and "Ok", make Add throw.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> CleanUpLocalizationIds(Dictionary<string, Dictionary<string, string>> locadictionary)
    {
        Dictionary<string, Dictionary<string, string>> tempDictionary = new Dictionary<string, Dictionary<string, string>>();
        foreach (var catDict in locadictionary)
        {
            tempDictionary.Add(catDict.Key, new Dictionary<string, string>());
            // TOKEN LOCA
            if (catDict.Key == Category.Tokens.ToString())
            {
                foreach (var locaset in catDict.Value)
                {
                    tempDictionary[catDict.Key].Add(GetCleanID("tok_", locaset) ,locaset.Value);
                }
                continue;
            }
            // COUTRY LOCA
            if (catDict.Key == Category.Countries.ToString())
            {
                foreach (var locaset in catDict.Value)
                {
                    tempDictionary[catDict.Key].Add(GetCleanID("ctr_", locaset), locaset.Value);
                }
                continue;
            }
            // WORDS LOCA
            if (catDict.Key == Category.Words.ToString())
            {
                foreach (var locaset in catDict.Value)
                {
                    tempDictionary[catDict.Key].Add(GetCleanID("wrds_", locaset), locaset.Value);
                }
                continue;
            }


            // PHRASES LOCA
            if (catDict.Key == Category.Phrases.ToString())
            {
                foreach (var locaset in catDict.Value)
                {
                    tempDictionary[catDict.Key].Add(GetCleanID("phr_", locaset), locaset.Value);
                }
                continue;
            }
            tempDictionary[catDict.Key] = catDict.Value;

        }
        return tempDictionary;
    }

    /// <summary>
    /// The match ignores case and may sit anywhere in the key, and only its first occurrence is cut
    /// out: "WRDS_Title" gives "Title", and "a_wrds_b" gives "a_b". A key without the prefix is
    /// returned as it is.
    /// </summary>
    string GetCleanID(string prefixToRemove, KeyValuePair<string, string> LocaSet)
    {
        var indexOfID = LocaSet.Key.IndexOf(prefixToRemove, StringComparison.OrdinalIgnoreCase);
        if (indexOfID >= 0) this.cleanedIdsCount++;
        return indexOfID >= 0 ? LocaSet.Key.Remove(indexOfID, prefixToRemove.Length) : LocaSet.Key;
    }

    /// <summary>
    /// Any failure, including a dictionary that was never loaded, is rethrown as a plain Exception
    /// naming the category and carrying the original exception text.
    /// </summary>
    public Dictionary<string, string> GetCategoryDictionary(string category)
    {
        try
        {
            return this.LocalizationDictionary[category];
        }
        catch (Exception all)
        {
            throw new Exception(String.Format("Category: {0} missing. {1}", category, all));
        }
    }

    /// <summary>
    /// This is a convenience class if you are looking for key-value pairs in given categories.
    /// it returns dictionaries. The rest is taken over from the old localization system
    /// Returns the value associated with the specific key for the corresponding category. 
    /// (e.g. key = Title_NewGame, category = Words, value = "New Game")
    /// </summary>
    public string GetLocalizedValue(string key, Category category)
    {
        // if localization keys should be displayed
        if (SettingsService.Instance.showLocaKeys)
        {
            // Key display mode joins key and category with no separator, for example
            // "CompletedWords". For an enum name the Replace changes nothing.
            return key + category.ToString().Replace("(LocalizationCategory)", "");
        }
        //else
        return GetLocalizedValue(key, category.ToString());
    }

    /// <summary>
    /// For keys whose category the caller does not name: the first category holding the key wins,
    /// in the order of Category (Words before Phrases). A key found nowhere gives the missing-text
    /// placeholder of Words.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        // Enum.GetValues yields None, Words, Phrases, Countries, Tokens in value order. None is
        // never loaded, so in practice Words is checked first.
        foreach (Category category in Enum.GetValues(typeof(Category)))
        {
            Dictionary<string, string> entries;
            if (this.LocalizationDictionary.TryGetValue(category.ToString(), out entries) && entries.ContainsKey(key))
            {
                return GetLocalizedValue(key, category);
            }
        }
        // A key found in no category gives the Words missing-text placeholder, or the key itself
        // in key display mode.
        return GetLocalizedValue(key, Category.Words);
    }

    /// <summary>
    /// Do not use directly. use the "Category" parameter!
    /// </summary>
    public string GetLocalizedValue(string key, string category)
    {
        string localizedValue = null;

        // A missing key gives text such as Localized Text not found: "Title". A missing category
        // throws instead. This overload never checks showLocaKeys.
        if (GetCategoryDictionary(category).TryGetValue(key, out localizedValue))
        {
            return localizedValue;
        }
        else
        {
            return this.missingLocalizationText + ": \"" + key + "\"";
        }
    }
    public bool TryGetLocalizedValue(string key, Category category, out string value)
    {
        // Shares the category rule: it returns false for a missing key but throws for a missing
        // category.
        return GetCategoryDictionary(category.ToString()).TryGetValue(key, out value);        
    }

    public void InitialLanguage()
    {
        if (CurrentLanguage == Languages.NotSet)
        {
            // Only the exact name "de-DE" selects German, so a UI culture of "de-AT" falls back to
            // English.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "de-DE")
                this.CurrentLanguage = Languages.German;
            else
                this.CurrentLanguage = Languages.English;
        }

    }


    public bool GetIsReady()
    {
        return this.isReady;
    }

    void Awake()
    {
        InitialLanguage();
        this.ChangeLanguage(this.CurrentLanguage);
    }

    Dictionary<string, Dictionary<string, string>> LoadEventLocaFile(string fileName)
    {
        // Derives the event file from the given name, for example loca_de.json becomes
        // loca_de_GameEvents.json. It reads only the Words and Phrases sections. A missing file
        // returns an empty dictionary, so nothing is merged.
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName.Replace(".json", "_GameEvents.json"));

        Dictionary<string, Dictionary<string, string>> tempDictionary = new Dictionary<string, Dictionary<string, string>>();

        if (File.Exists(filePath))
        {
            JObject dataAsJson = JObject.Parse(File.ReadAllText(filePath, encoding));

            foreach (var category in this.compareList)
            {
                if (category.name != Category.Words.ToString() && category.name != Category.Phrases.ToString())
                    continue;

                var diccCategory = dataAsJson[category.name].ToObject<Dictionary<string, string>>();

                tempDictionary.Add(category.name, diccCategory);
            }
        }
        else
        {
            Debug.LogError($"Failed to load EventLoca {filePath}. For now, it needs to be created manually. DE and EN should be available. This error should only pop up if additional languages besides EN/DE were downloaded and no EventLoca was created. Example: 'loca_de_GameEvents'");
        }

        return tempDictionary;
    }
}
