/*
 * Saves, loads, lists and deletes training week sets and training plans as JSON files, and records
 * the last used name in the current user's settings. Week sets live under
 * StreamingAssets/Training/WeekSets and plans under Training/Plans, while one loader reads plans
 * from the save-game folder under the persistent data path. Loading replaces the training
 * manager's EditableWeeks or CurrentTrainingPlan with the deserialized object, and saving writes
 * those same properties.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class TrainingSerialization : MonoBehaviour
{

    /// <summary>
    /// Fetched from GameManager on first use and cached; a null cache is fetched again.
    /// </summary>
    TrainingManager2 _trMgr;
    TrainingManager2 trainingManager
    {
        get
        {
            if (_trMgr == null)
            {
                _trMgr = GameManager.Instance.TrainingMgr2;
            }
            return _trMgr;
        }
        set
        {
            _trMgr = value;
        }
    }

    UserSettings _usSet;
    private UserSettings userSettings
    {
        get
        {
            // Fetched again whenever the current user's settings object differs from the cached
            // one, so after a user switch, names are recorded on the new user's settings.
            if(_usSet == null || _usSet != GameManager.Instance.GetCurrentUser().userSettings)
            {
                _usSet = GameManager.Instance.GetCurrentUser().userSettings;
            }
            return _usSet;
        }
        set
        {
            _usSet = value;
        }
    }

    #region SAVE/LOAD TrainingWeekSet

    public List<string> GetAvailableTrainingWeekSetNames()
    {
        string path = Application.streamingAssetsPath + "/Training/WeekSets";
        List<string> foundPlanNames = new List<string>();
        DirectoryInfo d = new DirectoryInfo(path);
        // GetFiles throws if the folder is missing; a file "Plan1.json" is listed as "Plan1", and
        // TrainingWeeksOriginal is left out.
        foreach (var file in d.GetFiles("*.json"))
        {
            if (Path.GetFileNameWithoutExtension(file.Name) != "TrainingWeeksOriginal")
            {
                foundPlanNames.Add(Path.GetFileNameWithoutExtension(file.Name));
            }
        }
        return foundPlanNames;
    }

    public List<string> GetAvailableTrainingPlanNames()
    {
        string path = Application.streamingAssetsPath + "/Training/Plans";
        List<string> foundPlanNames = new List<string>();
        DirectoryInfo d = new DirectoryInfo(path);
        foreach (var file in d.GetFiles("*.json"))
        {
            // Same listing as for week sets, but over the Plans folder and excluding
            // TrainingPlanOriginal.
            if (Path.GetFileNameWithoutExtension(file.Name) != "TrainingPlanOriginal")
            {
                foundPlanNames.Add(Path.GetFileNameWithoutExtension(file.Name));
            }
        }
        return foundPlanNames;
    }

    public void SaveTrainingWeekSet(string fileName)
    {
        // The name is recorded before the extension is added, so settings hold "Plan1" rather than
        // "Plan1.json".
        userSettings.LastUsedWeekSetName = fileName;
        fileName += ".json";
        string path = Path.Combine(Application.streamingAssetsPath, "Training", "WeekSets", fileName);

        Debug.Log("TrainingSerialization: SAVING FILE AS: " + path);
        // Indented output, null members omitted and enums written by name; StreamWriter overwrites
        // an existing file of that name.
        JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings()
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore
        });
        serializer.Converters.Add(new StringEnumConverter());
        using (StreamWriter sw = new StreamWriter(path))
        using (JsonWriter writer = new JsonTextWriter(sw))
        {
            serializer.Serialize(writer, trainingManager.EditableWeeks);
        }
    }

    public bool LoadTrainingWeekSet(string fileName)
    {
        // The name is recorded before the existence check, so it changes even when the method
        // returns false.
        userSettings.LastUsedWeekSetName = fileName;
        fileName += ".json";
        string path = Path.Combine(Application.streamingAssetsPath, "Training", "WeekSets", fileName);
        if (File.Exists(path))
        {
            string jsonString = File.ReadAllText(path, encoding);
            // No StringEnumConverter is added here; Newtonsoft's default reading accepts enums
            // written by name as well as by number.
            List<TrainingWeek> tws = JsonConvert.DeserializeObject<List<TrainingWeek>>(jsonString);
            trainingManager.EditableWeeks = tws;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void DeleteTrainingWeekSet(string fileName)
    {
        fileName += ".json";
        string path = Path.Combine(Application.streamingAssetsPath, "Training", "WeekSets", fileName);
        // File.Delete raises no error when the file is absent, but does when the folder is
        // missing.
        File.Delete(path);
    }
    #endregion

    #region SAVE/LOAD TrainingPlan

    public bool LoadTrainingPlan(string fileName)
    {
        userSettings.LastUsedPlanName = fileName;
        fileName += ".json";
        string path = Path.Combine(Application.streamingAssetsPath, "Training", "Plans", fileName);
        if (File.Exists(path))
        {
            string jsonString = File.ReadAllText(path, encoding);
            // Deserializing goes through TrainingPlan's constructor, which reads the current week
            // from GameManager.
            TrainingPlan tw = JsonConvert.DeserializeObject<TrainingPlan>(jsonString);
            trainingManager.CurrentTrainingPlan = tw;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool LoadTrainingPlanBasedOnSaveGame()
    {
        // Reads from the save-game folder under the persistent data path, not StreamingAssets;
        // with a null or empty LastUsedPlanName the check short-circuits and false is returned.
        string path = Application.persistentDataPath + "/SaveGames/";
        path += GameManager.Instance.GetCurrentUser().userSettings.LastUsedPlanName + ".json";

        if (!string.IsNullOrEmpty(GameManager.Instance.GetCurrentUser().userSettings.LastUsedPlanName) && File.Exists(path))
        {
            string jsonString = File.ReadAllText(path, encoding);
            TrainingPlan tp = JsonConvert.DeserializeObject<TrainingPlan>(jsonString);
            trainingManager.CurrentTrainingPlan = tp;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SaveTrainingPlan(string fileName)
    {
        userSettings.LastUsedPlanName = fileName;
        fileName += ".json";
        string path = Path.Combine(Application.streamingAssetsPath, "Training", "Plans", fileName);

        Debug.Log("TrainingSerialization: SAVING FILE AS: " + path);
        JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings()
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore
        });
        serializer.Converters.Add(new StringEnumConverter());
        using (StreamWriter sw = new StreamWriter(path))
        using (JsonWriter writer = new JsonTextWriter(sw))
        {
            serializer.Serialize(writer, trainingManager.CurrentTrainingPlan);
        }
    }

    /// <summary>
    /// path is the target folder; the file is fileName plus .json inside it.
    /// </summary>
    public void SaveTrainingPlanAtPath(string fileName, string path)
    {
        userSettings.LastUsedPlanName = fileName;
        fileName += ".json";
        string fullpath = Path.Combine(path, fileName);

        Debug.Log("TrainingSerialization: SAVING FILE AS: " + fullpath);
        JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings()
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore
        });
        serializer.Converters.Add(new StringEnumConverter());
        using (StreamWriter sw = new StreamWriter(fullpath))
        using (JsonWriter writer = new JsonTextWriter(sw))
        {
            serializer.Serialize(writer, trainingManager.CurrentTrainingPlan);
        }
    }

    public void DeleteTrainingPlan(string fileName)
    {
        fileName += ".json";
        string path = Path.Combine(Application.streamingAssetsPath, "Training", "Plans", fileName);
        File.Delete(path);
    }

    /// <summary>
    /// Expects a full path including extension, unlike the other delete methods; a missing file is
    /// logged instead of raising an error.
    /// </summary>
    public void DeleteTrainingPlanAtPath(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        else
        {
            Debug.LogError("File does not exist: " + path);
        }
    }
    #endregion

    /// <summary>
    /// Used for every read; writes use StreamWriter's default encoding, which is also UTF-8.
    /// </summary>
    public static System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("utf-8");
}
