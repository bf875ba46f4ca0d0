/*
 * Maps a league table position to promotion, a playoff, relegation or none, using per-league slot
 * counts read from JSON files in the streaming-assets Competition folder. The first call loads and
 * caches the data for that league's country, or the default file. Later calls for other countries
 * read their file again each time and fall back to the default file. When neither file exists on
 * the first call, defaults are generated from the country's leagues and written as the default
 * file.
 */
using LeaguesV2;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CountryPromotionAndRelegationInfo
{
    public int CountryID { get; set; }
    /// <summary>
    /// Slot counts keyed by league; GetQualification indexes this directly, so a league missing
    /// from it throws.
    /// </summary>
    public Dictionary<RulesStore.LeagueID, QualificationCounts> PromotionAndRelegationPerLeague;

    public CountryPromotionAndRelegationInfo()
    {
        PromotionAndRelegationPerLeague = new Dictionary<RulesStore.LeagueID, QualificationCounts>();
    }

    public Qualification GetQualification(RulesStore.LeagueID leagueID, int position)
    {
        // League size comes from the live game data, not from the file, so the counts apply to
        // however many clubs the league holds.
        ILeague[] leagues = GameManager.Instance.Data.Countries[CountryID].leagues;
        int indexOfTargetLeague = leagues.FindIndex(l => l.GetLeagueID() == leagueID);
        int leagueSize = leagues[indexOfTargetLeague].Group.Count;
        Qualification toReturn = Qualification.None;
        if(RangeHelper.WithinLimits(position, 0, leagueSize - 1))
        {
            QualificationCounts counts = PromotionAndRelegationPerLeague[leagueID];
            // Positions are 0-based and checked from the top, promotion first. With 18 clubs and
            // counts 2, 1, 1, 3, positions 0–1 are Promotion, 2 is PromotionPlayOff, 15–17 are
            // Relegation (from 18 − 3) and 14 is RelegationPlayOff (from 18 − 3 − 1); positions
            // 3–13, and any the range check rejects, stay None.
            if (position < counts.PromotionCount)
            {
                toReturn = Qualification.Promotion;
            }
            else if(position < counts.PromotionPlayoffCount + counts.PromotionCount)
            {
                toReturn = Qualification.PromotionPlayOff;
            }
            else if(position >= leagueSize - counts.RelegationCount)
            {
                toReturn = Qualification.Relegation;
            }
            else if(position >= leagueSize - counts.RelegationCount - counts.RelegationPlayoffCount)
            {
                toReturn = Qualification.RelegationPlayOff;
            }
        }

        return toReturn;
    }

    public struct QualificationCounts
    {
        public RulesStore.LeagueID LeagueID;
        public int PromotionCount;
        public int PromotionPlayoffCount;
        public int RelegationPlayoffCount;
        public int RelegationCount;

        public QualificationCounts(RulesStore.LeagueID leagueID, int promotionCount, int promotionPlayoffCount, int relegationPlayoffCount, int relegationCount)
        {
            this.LeagueID = leagueID;
            PromotionCount = promotionCount;
            PromotionPlayoffCount = promotionPlayoffCount;
            RelegationPlayoffCount = relegationPlayoffCount;
            RelegationCount = relegationCount;
        }
    }
}

public static class PromotionAndRelegationGetter
{
    /// <summary>
    /// Only one country is cached; _isInitialized just tests whether it is set.
    /// </summary>
    static CountryPromotionAndRelegationInfo _countryPromotionAndRelegationInfo;
    static bool _isInitialized => _countryPromotionAndRelegationInfo != null;
    static string _directoryPath = Application.streamingAssetsPath + "/Competition/";
    private static System.Text.Encoding _encoding = System.Text.Encoding.GetEncoding("utf-8");

    public static Qualification GetQualification(ILeague league, int position)
    {
        if (!_isInitialized) Initialize(league.CountryID);

        CountryPromotionAndRelegationInfo concretePromotionAndRelegationInfo;
        // Only the cached country is served from memory; any other country is deserialized on
        // every call.
        if (league.CountryID == _countryPromotionAndRelegationInfo.CountryID)
        {
            concretePromotionAndRelegationInfo = _countryPromotionAndRelegationInfo;
        }
        else concretePromotionAndRelegationInfo = TryDeserialize(GetFilePath(league.CountryID));

        if (concretePromotionAndRelegationInfo == null)
        {
            concretePromotionAndRelegationInfo = TryDeserialize(GetDefaultFilePath());
            // The default data is relabelled with the league's country, so its GetQualification
            // looks up that country's leagues.
            concretePromotionAndRelegationInfo.CountryID = league.CountryID;
        }

        return concretePromotionAndRelegationInfo.GetQualification(league.GetLeagueID(), position);
    }

    private static void Initialize(int countryID)
    {
        // Tries the country file first, then the default file, and generates and saves default
        // data only when both are missing.
        _countryPromotionAndRelegationInfo = TryDeserialize(GetFilePath(countryID));

        if (_countryPromotionAndRelegationInfo == null)
        {
            _countryPromotionAndRelegationInfo = TryDeserialize(GetDefaultFilePath());
        }

        if (_countryPromotionAndRelegationInfo == null)
        {
            Debug.Log("XKR: There is neither a Promotion/Relegation data file for the Country " + GameManager.Instance.Data.Countries[countryID].Name
                    + ", nor default data. Creating a new default file. Location: \"" + GetDefaultFilePath() + "\"");

            InitializeDefault(countryID);
            CreateFileAndSerialize(GetDefaultFilePath());
        }
    }

    private static string GetDefaultFilePath()
    {
        return _directoryPath + "PromotionRelegation_default.json";
    }

    private static string GetFilePath(int countryID)
    {
        // File names use the country's Name, e.g. a country named X reads
        // PromotionRelegation_X.json.
        return _directoryPath + "PromotionRelegation_" + GameManager.Instance.Data.Countries[countryID].Name + ".json";
    }

    private static CountryPromotionAndRelegationInfo TryDeserialize(string filePath)
    {
        if (File.Exists(filePath))
        {
            // A missing file gives null instead of an exception; an existing file is parsed as
            // UTF-8 JSON.
            return JsonConvert.DeserializeObject<CountryPromotionAndRelegationInfo>(File.ReadAllText(filePath, _encoding));
        }
        return null;
    }

    private static void InitializeDefault(int countryID)
    {
        _countryPromotionAndRelegationInfo = new CountryPromotionAndRelegationInfo();
        _countryPromotionAndRelegationInfo.CountryID = countryID;

        foreach (League league in GameManager.Instance.Data.Countries[countryID].leagues)
        {
            CountryPromotionAndRelegationInfo.QualificationCounts counts = new CountryPromotionAndRelegationInfo.QualificationCounts();
            counts.LeagueID = league.GetLeagueID();
            // Generated defaults give one promotion slot and one promotion-playoff slot to every
            // league except FirstLeague, and one relegation slot and one relegation-playoff slot
            // to every league except EighthLeague.
            counts.PromotionCount = league.GetLeagueID() == RulesStore.LeagueID.FirstLeague ? 0 : 1;
            counts.PromotionPlayoffCount = league.GetLeagueID() == RulesStore.LeagueID.FirstLeague ? 0 : 1;
            counts.RelegationPlayoffCount = league.GetLeagueID() == RulesStore.LeagueID.EighthLeague ? 0 : 1;
            counts.RelegationCount = league.GetLeagueID() == RulesStore.LeagueID.EighthLeague ? 0 : 1;
            _countryPromotionAndRelegationInfo.PromotionAndRelegationPerLeague.Add(league.GetLeagueID(), counts);
        }
    }

    private static void CreateFileAndSerialize(string filePath)
    {
        JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings()
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore,
        });

        // Enums such as LeagueID are written by name, and null values are left out of the indented
        // JSON.
        serializer.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter());

        using (StreamWriter sw = new StreamWriter(filePath))
        using (JsonWriter writer = new JsonTextWriter(sw))
        {
            serializer.Serialize(writer, _countryPromotionAndRelegationInfo);
        }
    }
}
