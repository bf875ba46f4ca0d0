/*
 * Loads JSON configuration from folders under the StreamingAssets directory. MonoClassForHandling
 * initializes its serialized MatchEngineProbabilityConfigs in Awake. Four static helpers each read
 * one file from their own subfolder and deserialize it with Newtonsoft.Json into the requested
 * type.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.IO;

public class MonoClassForHandling : MonoBehaviour
{
    public MatchEngineProbabilityConfigs ProbabilityConfigs;

    private void Awake()
    {
        ProbabilityConfigs.InitializeConfigs();
    }

    void Start()
    {
    }
}

public static class ProbabilityConfigSerializationHelper
{
    /// <summary>
    /// fileName is appended to the folder path as is, so it must include its extension;
    /// File.ReadAllText throws when the file is missing. TypeNameHandling.Auto lets a $type entry
    /// in the JSON select a subclass where the declared type is a base class, and only this helper
    /// sets it.
    /// </summary>
    public static T DeserializeData<T>(string fileName)
    {
        string jsonString = File.ReadAllText(Application.dataPath + "/StreamingAssets/MatchEngineConfigs/" + fileName);

        return JsonConvert.DeserializeObject<T>(jsonString, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
    }
}

public static class JsonQuestDeserializationHelper
{
    public static T DeserializeData<T>(string fileName)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(Application.dataPath + "/StreamingAssets/QuestConfigs/" + fileName));
    }
}

public static class JsonClubNegotiationsDeserializationHelper
{
    public static T DeserializeData<T>(string fileName)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(Application.dataPath + "/StreamingAssets/ClubNegotiationConfigs/" + fileName));
    }
}

public static class JsonLeagueDataDeserializationHelper
{
    public static T DeserializeData<T>(string fileName)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(Application.dataPath + "/StreamingAssets/LeagueDataConfigs/" + fileName));
    }
}
