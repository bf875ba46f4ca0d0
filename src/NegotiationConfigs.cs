/*
 * Loads the negotiation mood and UI configs from JSON files under StreamingAssets when the
 * component wakes. It computes a kicker's starting mood toward a club as a base value plus
 * table-driven modifiers, clamped to configured bounds. Mood numbers and mood states are then
 * mapped to localization keys, resolved to text through SettingsService, and to face sprites from
 * the inspector-assigned MorphFaces list. The query methods read the deserialized configs, so they
 * rely on DeserializeData having run, as Awake does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Scene component holding both mood config objects and the face sprite sets; every query method
/// below reads these fields.
/// </summary>
public class NegotiationConfigs : MonoBehaviour
{
    public Negotiation_TransferKickerPurchaseLease_MoodConfigs MoodConfigs_PurchaseLease;
    public Negotiation_UIData_MoodConfigs MoodConfigs_UIData;

    public List<MorphFaceSet> MorphFaces;

    /// <summary>
    /// Loading here means callers that run after Awake see the JSON file contents in place of
    /// whatever the inspector held.
    /// </summary>
    private void Awake()
    {
        DeserializeData();
    }

    /// <summary>
    /// Each call replaces both config objects with freshly deserialized ones and throws if either
    /// file is missing.
    /// </summary>
    public void DeserializeData()
    {
        MoodConfigs_PurchaseLease = NegotiationConfigsDeserializer.DeserializeNegotiationJSON<Negotiation_TransferKickerPurchaseLease_MoodConfigs>("NegotiationMoodConfigs");
        MoodConfigs_UIData = NegotiationConfigsDeserializer.DeserializeNegotiationJSON<Negotiation_UIData_MoodConfigs>("NegotiationUIDataMoodConfigs");
    }

    /// <summary>
    /// Adds the summed table modifiers to the base InitialMood and clamps into [InitialMinMood,
    /// InitialMaxMood]. For example, a base of 50 with modifiers totalling +35 gives 85, which a
    /// max of 80 clamps to 80.
    /// </summary>
    public int CalculateInitialMood(Kicker kickerBeingNegotiatedWith, Club clubThatsNegotiatingWithKicker, bool isLease = false)
    {
        var mood = MoodConfigs_PurchaseLease.InitialMood
                   + MoodConfigs_PurchaseLease.CalculateMoodModifier(kickerBeingNegotiatedWith, clubThatsNegotiatingWithKicker, isLease);
        var clampedMood = Mathf.Clamp(mood, MoodConfigs_PurchaseLease.InitialMinMood, MoodConfigs_PurchaseLease.InitialMaxMood);
        
        return clampedMood;
    }

    /// <summary>
    /// Turns the mood number into a band through the UI config and returns the localized intro
    /// phrase for that band, taken from the lease or the purchase list.
    /// </summary>
    public string GetInitialFeedbackString(Enums.Negotiation.UI.NegotiationType negotiationType, int initialMood, bool isLease = false)
    {
        var localizationKey = MoodConfigs_UIData.GetIntroFeedbackLocaKey(negotiationType, initialMood, isLease);
        // Keys are looked up in the Phrases category of the localization data.
        var localizationString = SettingsService.GetLocalizedText(localizationKey, LocalizationManager.Category.Phrases);

        return localizationString;
    }

    public string GetFeedbackString(Enums.Negotiation.UI.NegotiationType negotiationType, 
        Enums.Negotiation.Mood.MoodState currentMood)
    {
        // Only manager negotiations get a variant suffix; other types use the key as stored.
        var locaKeyAppendix = string.Empty;
        
        if (negotiationType == Enums.Negotiation.UI.NegotiationType.Manager)
        {
            // The int overload of Random.Range excludes the upper bound, so the suffix is _1, _2
            // or _3. A stored key Mood_Happy becomes, for example, Mood_Happy_2, so the phrase
            // data needs all three variants.
            locaKeyAppendix = string.Format("_{0}", UnityEngine.Random.Range(1, 4));
        }
        
        var locaKey = MoodConfigs_UIData.GetMoodUIData_Feedback(negotiationType, currentMood).MoodLocaKey + locaKeyAppendix;
        var localizationString = SettingsService.GetLocalizedText(locaKey, LocalizationManager.Category.Phrases);

        return localizationString;
    }

    public string GetOutroString(Enums.Negotiation.UI.NegotiationType negotiationType, bool success)
    {
        var localizationKey = MoodConfigs_UIData.GetOutroLocaKey(negotiationType, success);
        var localizationString = SettingsService.GetLocalizedText(localizationKey, LocalizationManager.Category.Phrases);
        
        return localizationString;
    }

    /// <summary>
    /// Filters MorphFaces by face type first, then by gender only when more than one set shares
    /// that type; a single matching set is used whatever its gender.
    /// </summary>
    public Sprite GetMorphFace(Enums.Negotiation.UI.MorphFaceType morphFace, Enums.Negotiation.UI.MorphFaceGender gender,
        Enums.Negotiation.UI.MorphFaceExpression expression)
    {
        var morphFaceSets = new List<MorphFaceSet>();
        Sprite faceToProvide = null;
        
        foreach (var faceSet in MorphFaces)
        {
            if (faceSet.FaceType == morphFace)
            {
                morphFaceSets.Add(faceSet);
            }
        }

        // When several sets match the type, the first one with the requested gender wins. If none
        // has it, an exception is logged rather than thrown, and null is returned.
        if (morphFaceSets.Count > 1)
        {
            foreach (var faceSet in morphFaceSets)
            {
                if (faceSet.Gender == gender)
                {
                    faceToProvide = GetFaceExpression(faceSet, expression);
                    break;
                }
            }

            if (faceToProvide == null)
            {
                Debug.LogException(
                    new NullReferenceException("MorphFace Gender not found. Are you sure Gender ID is set properly in GameDesignData > Negotiation > MorphFaces?"));
            }
        }
        else
        {
            faceToProvide = GetFaceExpression(morphFaceSets[0], expression);
        }
            
        return faceToProvide;
    }

    /// <summary>
    /// Collapses mood states onto three face expressions and delegates to the expression overload.
    /// Happy and Interested smile, Neutral through Negative look neutral, Dismissive through Angry
    /// look angry, and any other state looks neutral.
    /// </summary>
    public Sprite GetMorphFace(Enums.Negotiation.UI.MorphFaceType morphFace, Enums.Negotiation.UI.MorphFaceGender gender,
        Enums.Negotiation.Mood.MoodState currentMood)
    {
        Enums.Negotiation.UI.MorphFaceExpression currentFaceExpression;
        
        switch (currentMood)
        {
            case Enums.Negotiation.Mood.MoodState.Happy:
            case Enums.Negotiation.Mood.MoodState.Interested:
                currentFaceExpression = Enums.Negotiation.UI.MorphFaceExpression.Happy;
            break;
            
            case Enums.Negotiation.Mood.MoodState.Neutral:
            case Enums.Negotiation.Mood.MoodState.SlightlyNegative:
            case Enums.Negotiation.Mood.MoodState.Negative:
                currentFaceExpression = Enums.Negotiation.UI.MorphFaceExpression.Neutral;
                break;
            
            case Enums.Negotiation.Mood.MoodState.Dismissive:
            case Enums.Negotiation.Mood.MoodState.Annoyed:
            case Enums.Negotiation.Mood.MoodState.Angry:
                currentFaceExpression = Enums.Negotiation.UI.MorphFaceExpression.Angry;
                break;

            default:
                currentFaceExpression = Enums.Negotiation.UI.MorphFaceExpression.Neutral;
                break;
        }

        return GetMorphFace(morphFace, gender, currentFaceExpression);
    }

    /// <summary>
    /// An expression not listed falls back to the neutral face.
    /// </summary>
    private Sprite GetFaceExpression(MorphFaceSet faceSet, Enums.Negotiation.UI.MorphFaceExpression expression)
    {
        switch (expression)
        {
            case Enums.Negotiation.UI.MorphFaceExpression.Happy: return faceSet.HappyFace;
            case Enums.Negotiation.UI.MorphFaceExpression.Neutral: return faceSet.NeutralFace;
            case Enums.Negotiation.UI.MorphFaceExpression.Angry: return faceSet.AngryFace;
            default: return faceSet.NeutralFace;
        }
    }

    [Serializable]
    public struct MorphFaceSet
    {
        [SerializeField]
        private string Name;

        public Enums.Negotiation.UI.MorphFaceType FaceType;
        public Enums.Negotiation.UI.MorphFaceGender Gender;

        public Sprite HappyFace;
        public Sprite NeutralFace;
        public Sprite AngryFace;
    }

    public int MinKickerCount = 18;
    public int MaxKickerCount = 35;
}

/// <summary>
/// Reads a JSON file from the NegotiationConfigs folder under StreamingAssets and deserializes it
/// into T.
/// </summary>
public static class NegotiationConfigsDeserializer
{
    /// <summary>
    /// Built once from Application.dataPath when the type is initialized, so the folder is resolved
    /// relative to the game's data directory.
    /// </summary>
    private static readonly string defaultPath = Application.dataPath + "/StreamingAssets/NegotiationConfigs/";
    
    public static T DeserializeNegotiationJSON<T>(string fileName)
    {
        var path = defaultPath + fileName;

        // The test is a case-sensitive substring check, so a bare name such as
        // NegotiationMoodConfigs becomes NegotiationMoodConfigs.json.
        if (path.Contains(".json") == false)
        {
            path += ".json";
        }
        
        if (System.IO.File.Exists(path))
        {
            // TypeNameHandling.Auto lets the JSON carry $type entries, which pick the concrete
            // type wherever it differs from the declared one.
            return JsonConvert
                .DeserializeObject<T>(System.IO.File.ReadAllText(path), new JsonSerializerSettings
                    {TypeNameHandling = TypeNameHandling.Auto});
        }
        else
        {
            // A missing file throws rather than returning a default T, so callers such as
            // DeserializeData stop at the bad path.
            throw new NullReferenceException($"{path} could not be found! Missing? Wrong File Name? Wrong Path?");
        }
    }
}

/// <summary>
/// Initial-mood data for purchase and lease negotiations: a base mood with clamp bounds, and four
/// modifier tables. In each table the row is chosen by one enum and the column, an index into
/// Values, by another.
/// </summary>
[Serializable]
public class Negotiation_TransferKickerPurchaseLease_MoodConfigs
{
    public int InitialMood;

    public int InitialMinMood;
    public int InitialMaxMood;
    
    /// <summary>
    /// Private but marked for both Unity and Json.NET serialization, so the JSON can fill the table
    /// while outside code only reads it through the getters below.
    /// </summary>
    [SerializeField][JsonProperty]
    private List<MoodModifier> MoodModifiers_Country = new List<MoodModifier>();
    
    [SerializeField][JsonProperty]
    private List<MoodModifier> MoodModifiers_ClubPosition = new List<MoodModifier>();
    
    [SerializeField][JsonProperty]
    private List<MoodModifier> MoodModifiers_KickerPosition = new List<MoodModifier>();
    
    [SerializeField][JsonProperty]
    private List<MoodModifier> MoodModifiers_CharacterTraits = new List<MoodModifier>();

    #region Public: Get a MoodModifier (the ones above)

    /// <summary>
    /// The row is the country perspective and the column is the trait availability. Any row or
    /// column outside the loaded table yields 0, so a short table simply adds nothing.
    /// </summary>
    public int GetMoodModifierValue(Enums.Negotiation.Mood.Country_Perspective perspective,
        Enums.Negotiation.Mood.Country_KickerTraitAvailability hasTrait)
    {
        if (MoodModifiers_Country.Count - 1 < (int)perspective ||
            MoodModifiers_Country[(int) perspective].Values.Count - 1 < (int) hasTrait)
        {
            return 0;
        }
        
        return MoodModifiers_Country[(int) perspective].Values[(int) hasTrait];
    }

    /// <summary>
    /// The row is the raw value of the kicker's club position. The other club's position is
    /// remapped to a column before the read: Worst to 0, Best to 2 and anything else to 1.
    /// </summary>
    public int GetMoodModifierValue(Enums.Negotiation.Mood.Club_LeaguePosition kickerClubPositionInLeague, 
        Enums.Negotiation.Mood.Club_LeaguePosition otherClubPositionInLeague)
    {
        if (MoodModifiers_ClubPosition.Count - 1 < ((int) kickerClubPositionInLeague) - 1 ||
            MoodModifiers_ClubPosition[(int) kickerClubPositionInLeague].Values.Count - 1 < (int) otherClubPositionInLeague)
        {
            return 0;
        }
        
        var otherPos = (Enums.Negotiation.Mood.Club_LeaguePosition) (otherClubPositionInLeague == Enums.Negotiation.Mood.Club_LeaguePosition.WorstInLeague ? 0 : (otherClubPositionInLeague == Enums.Negotiation.Mood.Club_LeaguePosition.BestInLeague ? 2 : 1));
        return MoodModifiers_ClubPosition[(int) kickerClubPositionInLeague].Values[(int) otherPos];
    }

    /// <summary>
    /// The row is the kicker's rank band in its current club and the column is the band it would
    /// take in the new club; out-of-range indices yield 0.
    /// </summary>
    public int GetMoodModifierValue(Enums.Negotiation.Mood.Kicker_Position currentKickerPositionInClub,
        Enums.Negotiation.Mood.Kicker_Position wouldBePositionInNewClub)
    {
        if (MoodModifiers_KickerPosition.Count - 1 < (int) currentKickerPositionInClub ||
            MoodModifiers_KickerPosition[(int) currentKickerPositionInClub].Values.Count - 1 < (int) wouldBePositionInNewClub)
        {
            return 0;
        }
        
        return MoodModifiers_KickerPosition[(int) currentKickerPositionInClub].Values[(int) wouldBePositionInNewClub];
    }

    /// <summary>
    /// Traits are a single-row table. The bound checks the values of row 0, and the read always uses
    /// row 0.
    /// </summary>
    public int GetMoodModifierValue(Enums.Negotiation.Mood.KickerTraitAvailability hasTrait)
    {
        if (MoodModifiers_CharacterTraits.Count == 0 ||
            MoodModifiers_CharacterTraits[0].Values.Count - 1 < (int) hasTrait)
        {
            return 0;
        }
        
        return MoodModifiers_CharacterTraits[0].Values[(int) hasTrait];
    }

    /// <summary>
    /// Unlike the value lookups above, these getters index without a bounds check, so an enum value
    /// past the loaded rows throws ArgumentOutOfRangeException.
    /// </summary>
    public MoodModifier GetMoodModifier(Enums.Negotiation.Mood.Country_Perspective perspective)
    {
        return MoodModifiers_Country[(int) perspective];
    }

    public MoodModifier GetMoodModifier(Enums.Negotiation.Mood.Club_LeaguePosition kickerClubPositionInLeague)
    {
        return MoodModifiers_ClubPosition[(int) kickerClubPositionInLeague];
    }
    
    public MoodModifier GetMoodModifier(Enums.Negotiation.Mood.Kicker_Position currentKickerPositionInClub)
    {
        return MoodModifiers_KickerPosition[(int) currentKickerPositionInClub];
    }

    public MoodModifier GetCharacterTraitMoodModifier()
    {
        return MoodModifiers_CharacterTraits[0];
    }

    #endregion Public: Get a MoodModifier (the ones above)
    
    /// <summary>
    /// One table row; Values holds the mood deltas, read by column index.
    /// </summary>
    [Serializable]
    public struct MoodModifier
    {
        public string Name;
        public int ID;
        [TextArea]
        public string Description;
        public List<int> Values;
    }
    
    #region Moodmodifier from GameConfigs

    /// <summary>
    /// Sums the country, league-position, league-strength and trait terms, and adds the squad-rank
    /// term only for leases. Most terms are 0 for a kicker without a club, but the league-strength
    /// term still has a value for such kickers.
    /// </summary>
    public int CalculateMoodModifier(Kicker k, Club toClub, bool isLease = false)
    {
        return 
            GetCountryPerspectiveMoodModifier(k, toClub) +
            GetClubLeaguePositonModifier(k, toClub) +
            GetKickerLeagueChangeModifier(k, toClub) +
            GetCharacterTraitModifier(k) + 
            (isLease? GetKickerPositionModifier(k, toClub) : 0);
    }
    
    private int GetCountryPerspectiveMoodModifier(Kicker k, Club toClub)
    {
        // A kicker with no CurrentClub gets no country modifier.
        var haveLeftClub = k.CurrentClub != null;

        if (haveLeftClub == false)
        {
            return 0;
        }
        
        // True when the current and target clubs share a nation ID, which selects row 1; different
        // nations select row 0.
        var traveler = k.CurrentClub.Nation.ID == toClub.Nation.ID;

        var trait = k.GetTrait(Enums.Training.TrainingEnums.KickerTraits.CountryLoyalistOrTraveler);

        var moodModifierValueParamater1 =
            (Enums.Negotiation.Mood.Country_Perspective) (traveler == false ? 0 : 1);
        // Column 0 when the kicker lacks the CountryLoyalistOrTraveler trait, 1 when it is a good
        // trait and 2 when it is not.
        var moodModifierValueParamater2 =
            (Enums.Negotiation.Mood.Country_KickerTraitAvailability) (trait == null ? 0 : (trait.IsGoodTrait ? 1: 2));

        return GetMoodModifierValue(moodModifierValueParamater1, moodModifierValueParamater2 );
    }

    private int GetClubLeaguePositonModifier(Kicker k, Club toClub)
    {
        if (k.CurrentClub == null)
        {
            return 0;
        }

        return GetMoodModifierValue(GetLeaguePositionEnum(k.CurrentClub), GetLeaguePositionEnum(toClub));
    }

    /// <summary>
    /// Splits the league into thirds by placement, treating a lower placement number as better. For
    /// 18 clubs the cut-offs are RoundToInt(5.99994) = 6 and RoundToInt(11.99988) = 12, so
    /// placements 1–6 are Best, 7–12 Average and 13 onward Worst.
    /// </summary>
    private Enums.Negotiation.Mood.Club_LeaguePosition GetLeaguePositionEnum(Club club)
    {
        var clubLeaguePositionInt = club.Squads[Club.SquadType.Professional].CurrentPlacementInLeague;
        var leagueDividedBy3 = Mathf.RoundToInt(club.CurrentLeague.Group.Count * 0.33333f);
        var leagueMultipliedBy2 = Mathf.RoundToInt(club.CurrentLeague.Group.Count * 0.66666f);

        if (clubLeaguePositionInt <= leagueDividedBy3)
        {
            return Enums.Negotiation.Mood.Club_LeaguePosition.BestInLeague; 
        }
        else if (clubLeaguePositionInt > leagueDividedBy3 && clubLeaguePositionInt <= leagueMultipliedBy2)
        {
            return Enums.Negotiation.Mood.Club_LeaguePosition.AverageInLeague;  
        }
        else
        {
            return Enums.Negotiation.Mood.Club_LeaguePosition.WorstInLeague;
        }
    }

    private int GetKickerPositionModifier(Kicker k, Club toClub)
    {
        if (k.CurrentClub == null)
        {
            return 0;
        }
        
        // IndexOf gives the kicker's 0-based index in its club's ordered roster, or -1 if the list
        // does not contain it, which falls into the TopEleven band.
        var kickerPositionInCurrentClub = Utils.ClubHelper.GetKickersOrderedByStrength(k.CurrentClub, CoreSystem.StrengthTypes.DefaultStrength, true).IndexOf(k);
        var clubKickers = Utils.ClubHelper.GetKickersOrderedByStrength(toClub, CoreSystem.StrengthTypes.DefaultStrength, true);

        // Defaults to the roster count, a slot after every listed kicker, used when k is not
        // stronger than any of them.
        var offerPositionInClubRoster = clubKickers.Count;
        
        // The offered slot is the index of the first listed kicker whose Strength is below k's.
        foreach (var kicker in clubKickers)
        {
            if (k.Strength > kicker.Strength)
            {
                offerPositionInClubRoster = clubKickers.IndexOf(kicker);
                break;
            }
        }

        var positionInCurrentClubEnum = GetKickerPositionEnum(kickerPositionInCurrentClub);
        var offerPositionInClubRosterEnum = GetKickerPositionEnum(offerPositionInClubRoster);

        return GetMoodModifierValue(positionInCurrentClubEnum, offerPositionInClubRosterEnum);
    }

    /// <summary>
    /// Bands a 0-based index: 11 or lower is TopEleven, 12–20 is TopTwenty and 21 and up is
    /// TwentyOneAndAbove. For example, index 15 gives TopTwenty.
    /// </summary>
    private Enums.Negotiation.Mood.Kicker_Position GetKickerPositionEnum(int kickerPosition)
    {
        if (kickerPosition <= 11)
        {
            return Enums.Negotiation.Mood.Kicker_Position.TopEleven;
        }
        else if (kickerPosition > 11 && kickerPosition <= 20)
        {
            return Enums.Negotiation.Mood.Kicker_Position.TopTwenty;
        }
        else
        {
            return Enums.Negotiation.Mood.Kicker_Position.TwentyOneAndAbove;
        }
    }

    /// <summary>
    /// Returns a difference in league strength, so a move to a stronger league raises the mood and
    /// a move to a weaker one lowers it.
    /// </summary>
    private int GetKickerLeagueChangeModifier(Kicker k, Club toCLub)
    {
        var currentLeagueId = k.CurrentClub != null ? (int) k.CurrentClub.CurrentLeague.GetLeagueID() : -1;
        var toClubLeaugeId = (int) toCLub.CurrentLeague.GetLeagueID();

        if (k.CurrentClub != null && currentLeagueId != toClubLeaugeId)
        {
            // Each average uses every club's best professional line-up strength and is truncated
            // to int. A from-league average of 70.8 becomes 70 and a to-league average of 75.2
            // becomes 75, giving +5.
            var fromClubLeaugeAvg = (int) k.CurrentClub.CurrentLeague.Group.Average(c =>
                c.GetBestLineUpStrength(Club.SquadType.Professional));
            var toClubLeaugeAvg = (int) toCLub.CurrentLeague.Group.Average(c => c.GetBestLineUpStrength(Club.SquadType.Professional));

            return toClubLeaugeAvg - fromClubLeaugeAvg;
        }
        else if (k.CurrentClub == null)
        {
            // A kicker without a club is compared with the target league's average directly: an
            // average of 75 against a strength of 68 gives +7.
            var toClubLeaugeAvg =
                (int) toCLub.CurrentLeague.Group.Average(c => c.GetBestLineUpStrength(Club.SquadType.Professional));

            return toClubLeaugeAvg - k.Strength;
        }
        else
        {
            return 0;
        }
    }
    
    private int GetCharacterTraitModifier(Kicker k)
    {
        var trait = k.GetTrait(Enums.Training.TrainingEnums.KickerTraits.LoyalistOrMercenary);
        // Column 0 for a good LoyalistOrMercenary trait and 1 for a bad one. No trait returns 0
        // below, before the -1 value is ever used as an index.
        var moodModifierValueParamater =
            (Enums.Negotiation.Mood.KickerTraitAvailability) (trait == null ? -1 : (trait.IsGoodTrait ? 0 : 1));

        if (trait == null)
        {
            return 0;
        }
        
        return GetMoodModifierValue(moodModifierValueParamater);
    }

    #endregion
}

#region Negotiation UI Data Configs

/// <summary>
/// Localization keys per negotiation type, with MoodUIDataList indexed by the NegotiationType's int
/// value. Each entry holds intro keys indexed by initial-mood band, feedback keys indexed by
/// MoodState, and a pair of outro keys.
/// </summary>
[Serializable]
public class Negotiation_UIData_MoodConfigs
{
    [SerializeField][JsonProperty]
    private List<MoodUIData> MoodUIDataList = new List<MoodUIData>();

    [Serializable]
    public struct MoodUIData
    {
        public string Name;
        public List<string> FeedbackIntroLocaKeys_Purchase;
        public List<string> FeedbackIntroLocaKeys_Lease;
        public List<MoodUIData_Feedback> FeedbackData;
        public MoodUIData_Outro OutroData;
    }

    [Serializable]
    public struct MoodUIData_Feedback
    {
        public string Name;
        public int ID;
        public string MoodLocaKey;
    }

    [Serializable]
    public struct MoodUIData_Outro
    {
        public string Name;
        public string OutroSuccessLocaKey;
        public string OutroFailureLocaKey;
    }

    public MoodUIData GetMoodUIData(Enums.Negotiation.UI.NegotiationType negotiationType)
    {
        if (MoodUIDataList.Contains(MoodUIDataList[(int) negotiationType]) == false)
        {
            return MoodUIDataList[0];
        }
        
        return MoodUIDataList[(int) negotiationType];
    }

    /// <summary>
    /// Throws when the list is null or empty, so an unloaded config fails with a clear message;
    /// otherwise the feedback entry is picked by the MoodState's int value.
    /// </summary>
    public MoodUIData_Feedback GetMoodUIData_Feedback(Enums.Negotiation.UI.NegotiationType negotiationType, 
        Enums.Negotiation.Mood.MoodState moodType)
    {
        if (MoodUIDataList == null || MoodUIDataList.Count <= 0)
        {
                throw new NullReferenceException("UI Data List Count is 0! Has the data been deserialized properly?");
        }

        return GetMoodUIData(negotiationType).FeedbackData[(int) moodType];
    }

    public MoodUIData_Outro GetMoodUIData_Outro(Enums.Negotiation.UI.NegotiationType negotiationType)
    {
        if (MoodUIDataList == null || MoodUIDataList.Count <= 0)
        {
            throw new NullReferenceException("UI Data List Count is 0! Has the data been deserialized properly?");
        }

         return GetMoodUIData(negotiationType).OutroData;
    }

    /// <summary>
    /// Picks the success or the failure key from the same outro entry.
    /// </summary>
    public string GetOutroLocaKey(Enums.Negotiation.UI.NegotiationType negotiationType, bool success)
    {
        return success ? GetMoodUIData_Outro(negotiationType).OutroSuccessLocaKey : GetMoodUIData_Outro(negotiationType).OutroFailureLocaKey;
    }

    /// <summary>
    /// An initial-mood band past the end of the selected list falls back to entry 0, so a shorter
    /// list still yields a key.
    /// </summary>
    public string GetIntroFeedbackLocaKey(Enums.Negotiation.UI.NegotiationType negotiationType, int initialMood, bool isLease = false)
    {
        var moodStateListEntry = (int)GetInitialMoodState(initialMood);

        if (isLease)
        {
            
            if (GetMoodUIData(negotiationType).FeedbackIntroLocaKeys_Lease.Count - 1 < moodStateListEntry)
            {
                moodStateListEntry = 0;
            }
            
            return GetMoodUIData(negotiationType).FeedbackIntroLocaKeys_Lease[moodStateListEntry];
        }
        else
        {
            if (GetMoodUIData(negotiationType).FeedbackIntroLocaKeys_Purchase.Count - 1 < moodStateListEntry)
            {
                moodStateListEntry = 0;
            }
            
            return GetMoodUIData(negotiationType).FeedbackIntroLocaKeys_Purchase[moodStateListEntry];
        }

    }

    /// <summary>
    /// Bands the mood number: above 80 is Euphoric, 61–80 Benevolent, 41–60 Interested, 21–40
    /// Uninterested, and 20 or below Dismissive. For example, 85 gives Euphoric and 40 gives
    /// Uninterested; the caller then uses the band's int value as a list index.
    /// </summary>
    private Enums.Negotiation.Mood.InitialMoodState GetInitialMoodState(int initialMood)
    {
        var initialMoodState = Enums.Negotiation.Mood.InitialMoodState.Benevolent;
        
        if(initialMood > 80)
        {
            initialMoodState = Enums.Negotiation.Mood.InitialMoodState.Euphoric;
        }
        else if(initialMood <= 80 && initialMood > 60)
        {
            initialMoodState = Enums.Negotiation.Mood.InitialMoodState.Benevolent;
        }
        else if(initialMood <= 60 && initialMood > 40)
        {
            initialMoodState = Enums.Negotiation.Mood.InitialMoodState.Interested;
        }
        else if(initialMood <= 40 && initialMood > 20)
        {
            initialMoodState = Enums.Negotiation.Mood.InitialMoodState.Uninterested;
        }
        else if(initialMood <= 20)
        {
            initialMoodState = Enums.Negotiation.Mood.InitialMoodState.Dismissive;
        }

        return initialMoodState;
    }
}

#endregion
