/*
 * Configuration asset for kicker attributes, with static rules that turn those attributes into
 * strength. Actual strength combines base strength, form and motivation. The position modifier
 * then scales it by how well the kicker fits the position, and GetStrengthByType chooses between
 * raw, actual and position-adjusted strength. UpdateKickerStrengthLevelUp uses the boundary and
 * likelihood fields to randomly raise or lower strength for the current user's club kickers and
 * its U23 kickers. It records their old values and either queues a level-up popup or resets form
 * averages.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[CreateAssetMenu(fileName = "KickerAttributesConfig", menuName = "Anstoss/Kicker/KickerAttributes Config")]
public class KickerAttributesConfig : ScriptableObject
{
    /// <summary>
    /// Imitation of a dictionary
    /// Number of Elements must be Max(enums)+1
    /// Consecutive boundaries A and B. A is inclusive number, B not! Operator<=A && Operator<B
    /// </summary>
    [HideInInspector]
    public KeyValuePair<int, string>[] HappinessBoundaries = new KeyValuePair<int, string>[4];
    
    public KeyValuePair<int, string>[] TalentDescriptionBoundaries = new KeyValuePair<int, string>[4];
    
    public KeyValuePair<int, string>[] PositionModiferBoundaries = new KeyValuePair<int, string>[4];

    [Header("Kicker Attribute Boundaries"), Space(5)]
    [HideInInspector]
    public int[] StrengthBoundaries;
    [HideInInspector]
    public int[] ActualStrengthBoundaries;
    [HideInInspector]
    public int[] TrainingBoundaries;
    [HideInInspector]
    public int[] StaminaBoundaries;
    [HideInInspector]
    public int[] FreshnessBoundaries;
    [HideInInspector]
    public int[] MotivationBoundaries;
    [HideInInspector]
    public int[] FormBoundaries;
    [HideInInspector]
    public int[] TalentBoundaries;
    [HideInInspector]
    public int[] AgeBoundaries;
    [HideInInspector]
    public int[] MarketworthBoundaries;
    /// <summary>
    /// Inclusive minimum and maximum of the random training bonus added on a strength change; the
    /// +1 used with the int Random.Range makes the maximum reachable.
    /// </summary>
    [HideInInspector]
    public int[] TrainingRandomAdditionalAmount = new int[2];
    [HideInInspector]
    public int EffectiveMotivationLimit;
    [HideInInspector]
    public int FootCategoryCount;

    [Header("Kicker Category Definitions"), Space(5)]
    [HideInInspector]
    public KickerFanReputationCategories FanReputationCategories;

    [Header("Kicker Skills and Traits"), Space(5)]
    public KickerSkillsList SkillList;
    public KickerTraitsList TraitsList;


    [HideInInspector]
    public int[] MeritMaxCountBoundaries;
    [HideInInspector]
    public int[] FlawMaxCountBoundaries;

    [HideInInspector]
    public MeritLoss[] MeritLossLevels;

    [HideInInspector]
    public float MeritLossTrainingProgressReduction;
    [HideInInspector]
    public float SkillTrainFlawReductionModifier;
   
    [Header("Kicker LevelUp"), Space(5)]
    [HideInInspector]
    public float LevelUpLikelihood;
    [HideInInspector]
    public int LevelDownUpperLimit;


    public static float CalculateActualStrength(Kicker kicker)
    {
        if (kicker != null)
        {
            return CalculateActualStrength(kicker.Strength, kicker.Form, kicker.Motivation);
        }
        return 0.0f;
    }

    private static float CalculateActualStrength(int strength, int form, int motivation)
    {
        // Form is mapped linearly onto 0 to 16: (form+10)*5 is clamped to 18..82, then 18 is
        // subtracted and the result divided by 4. Example: form 0 gives (50-18)/4 = 8; form at or
        // below -6.4 gives 0, and at or above 6.4 gives 16.
        float slope_strength = (Mathf.Clamp((form+10) * 5f, 18f, 82f)-18f)/4f; // from 0 to 16
        float offset_strength = strength - 8; //from -7 to +7

        float strength_sum = slope_strength + offset_strength; // from -7 to 23
        int m;
        // Motivation above 110 is mirrored downward (m = 220 - motivation), so 130 counts as 90.
        // Example: strength 10, form 0 and motivation 120 give (8+2)*1.00 = 10.
        if(motivation > 110) m = motivation - (motivation-110)*2;
        else m = motivation;

        // Motivation acts as a percentage factor, so a negative strength sum stays negative.
        return strength_sum * ((float)m * 0.01f);
    }

    /// <summary>
    /// Determines the multiplicator that penalises playing a kicker on a position other than his own.
    /// </summary>
    /// <param name="kicker"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public static float DeterminePositionPreferenceMultiplicator(Kicker kicker, Kicker.NewPositions position)
    {
        // A null kicker gets a neutral factor of 1.
        if (kicker == null) return 1;

        // Checks run in order: exact position, then the allrounder or specialist trait, which
        // takes precedence over the cluster check, then same cluster, then a swap between two
        // non-goalkeeper positions. The remaining case, where either side is the goalkeeper
        // position, gets the goalkeeper multiplier.
        if (kicker.newPosition == position)
        {
            return GameDesignData.PositionPreferenceMalusMultiplicators.OnMainPosition;
        }

        if (kicker.GetTrait(Enums.Training.TrainingEnums.KickerTraits.AllrounderOrSpecialist) != null)
        {
            if (kicker.GetTrait(Enums.Training.TrainingEnums.KickerTraits.AllrounderOrSpecialist).IsGoodTrait)
            {
                return GameDesignData.PositionPreferenceMalusMultiplicators.AllrounderTalent;
            }
            else
            {
                return GameDesignData.PositionPreferenceMalusMultiplicators.SpecialistTalent;
            }
        }
        else if(kicker.Position == Kicker.GetCluster(position))
        {
            return GameDesignData.PositionPreferenceMalusMultiplicators.OnMainCluster;
        }
        else if (kicker.newPosition != Kicker.NewPositions.GK && position != Kicker.NewPositions.GK)
        {
            return GameDesignData.PositionPreferenceMalusMultiplicators.OnUnfamiliarPosition;
        }
        else
        {
            return GameDesignData.PositionPreferenceMalusMultiplicators.OnGoalkeeperPosition;
        }
    }
    public static float CalculateActualStrengthWithPositionModifier(Kicker kicker, Kicker.NewPositions position)
    {
        // With a null kicker the modifier is 1 and the actual strength is 0, so the result is 0.
        var positionModifier = DeterminePositionPreferenceMultiplicator(kicker, position);
        return CalculateActualStrength(kicker) * positionModifier;
    }

    public static float GetStrengthByType(Kicker kicker, CoreSystem.StrengthTypes strengthType, Kicker.NewPositions position = Kicker.NewPositions.None)
    {
        switch (strengthType)
        {
            case CoreSystem.StrengthTypes.DefaultStrength:
                return kicker.Strength;
            case CoreSystem.StrengthTypes.ActualStrength:
                // Reads the kicker's ActualStrength property instead of calling
                // CalculateActualStrength here.
                return kicker.ActualStrength;
            case CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier:
                // The default position None is rejected for this type, so callers must pass the
                // position the kicker plays.
                if (position == Kicker.NewPositions.None) throw new SystemException("ActualStrengthWithPositionModifier needs a position on which the kicker is used at. Use Overload function with position parameter. If Kicker is used at bench use StrengthType.ActualStrength");
                return CalculateActualStrengthWithPositionModifier(kicker, position);
            default:
                // Any other strength type yields 0.
                return 0f;
        }
    }


    /// <summary>
    /// Strength and training before a level change, stored per kicker ID in
    /// UpdateKickerStrengthLevelUp.
    /// </summary>
    public struct LevelUpData
    {
        public int oldStrength;
        public int oldTraining;
    }

    [Serializable]
    public struct MeritLoss
    {
        public int MeritCount;
        public float MeritLossLiklihood;
    }

    public void UpdateKickerStrengthLevelUp()
    {
        List<Kicker> kickersLevelUpList = new List<Kicker>();
        Dictionary<int, LevelUpData> oldLevelData = new Dictionary<int, LevelUpData>();

        Club userClub = GameManager.Instance.GetClubOfCurrentUser();

        List<Kicker> kickerList = userClub.Kickers;
        foreach (Kicker kicker in kickerList)
        {
            int formAverage = kicker.GetFormAverageOf52Weeks();
            Debug.Log("Kicker: + " + kicker.GetFullFormattedName() + " form average: " + formAverage + "Strength " + kicker.Strength + " | " + StrengthBoundaries[0] + " | " + StrengthBoundaries[1]);
            // Kickers outside the range from StrengthBoundaries[0] up to but excluding
            // StrengthBoundaries[1] stay unchanged; those below the lower bound are logged as
            // errors.
            if (kicker.Strength >= StrengthBoundaries[0] && kicker.Strength < StrengthBoundaries[1])
            {
                // The chance grows with the absolute form average, so strongly negative form
                // triggers a change as often as strongly positive form. Example: an average of 4
                // with LevelUpLikelihood 0.05 gives 0.2.
                float liklihood = (Mathf.Abs(formAverage) * LevelUpLikelihood);
                if (UnityEngine.Random.value <= liklihood)
                {
                    Debug.Log("Kicker Strength before level up: " + kicker.Strength);
                    int levelDirection = 0;
                    // The direction starts at +1 and is adjusted by talent below.
                    levelDirection = 1;
                    LevelUpData _levelUp;
                    _levelUp.oldStrength = 0; _levelUp.oldTraining = 0;
                    //LEVELUP:
                    //kicker.Strength----1--->upperStrength
                    //levelDownUpperLimit -----(Talent)------+-1--->newLeveldowner
                    //Level down can be done if KickersTalent is lower than levelDownUpperLimit. will never reach upperStrength/

                    if (formAverage >= 0)
                    {
                        // Zero or positive form raises strength by 1 + Talent; for example, Talent
                        // 2 gives +3.
                        levelDirection += kicker.Talent;
                    }
                    else if (LevelDownUpperLimit > kicker.Talent)
                    {
                        // Negative form gives 1 - (LevelDownUpperLimit - Talent). Example: limit 3
                        // and Talent 1 give -1; Talent 2 gives 0, so nothing changes.
                        levelDirection -= (LevelDownUpperLimit) - kicker.Talent;
                    }
                    else
                    {
                        Debug.LogError("Error: Tried to level down kicker strength, but level down upper limit(" + LevelDownUpperLimit + ") is smaller than kicker talent(" + kicker.Talent + ") value! This should not happen!");
                        // Clears the recorded old values and leaves this squad's loop; the U23
                        // loop below still runs.
                        oldLevelData.Clear();
                        break;
                    }
                    // A zero step skips the kicker, so it is neither changed nor recorded.
                    if (Math.Abs(levelDirection) > 0)
                    {
                        _levelUp.oldStrength = kicker.Strength;
                        _levelUp.oldTraining = kicker.Training;
                        kicker.Strength += levelDirection;
                        if (levelDirection > 0)
                        {
                            // Sets training to |d|*100 plus the random bonus, because adding 100 -
                            // Training cancels the current value. Example: d = 2, Training 40 and
                            // bonus 5 give 205.
                            kicker.Training += 100 - kicker.Training + (Math.Abs(levelDirection) - 1) * 100 + UnityEngine.Random.Range(TrainingRandomAdditionalAmount[0], TrainingRandomAdditionalAmount[1] + 1);
                        }
                        else
                        {
                            // Sets training to -((|d|-1)*100 + bonus); for d = -1 and bonus 5,
                            // training becomes -5.
                            kicker.Training -= (kicker.Training + ((Math.Abs(levelDirection) - 1) * 100) + UnityEngine.Random.Range(TrainingRandomAdditionalAmount[0], TrainingRandomAdditionalAmount[1] + 1));
                        }
                        Debug.Log("KickerAttributesConfig: Adding Kicker to LevelUp.");
                        kickersLevelUpList.Add(kicker);
                        // Dictionary.Add throws if this kicker ID was already recorded in the same
                        // run.
                        oldLevelData.Add(kicker.ID, _levelUp);
                    }
                }
            }
            else if (kicker.Strength < StrengthBoundaries[0])
            {
                Debug.LogError("Error: Kicker with strength 0 found! Value: " + kicker.Strength);
            }
        }

        // Applies the same rules as the loop above to the U23 squad, collecting results into the
        // same list and dictionary.
        List<Kicker> kickerU23List = userClub.GetKickers(Club.SquadType.U23);
        foreach (Kicker kicker in kickerU23List)
        {
            int formAverage = kicker.GetFormAverageOf52Weeks();
            Debug.Log("Kicker: + " + kicker.GetFullFormattedName() + " form average: " + formAverage + "Strength " + kicker.Strength + " | " + StrengthBoundaries[0] + " | " + StrengthBoundaries[1]);
            if (kicker.Strength >= StrengthBoundaries[0] && kicker.Strength < StrengthBoundaries[1])
            {
                float liklihood = (Mathf.Abs(formAverage) * LevelUpLikelihood);
                if (UnityEngine.Random.value <= liklihood)
                {
                    Debug.Log("Kicker Strength before level up: " + kicker.Strength);
                    int levelDirection = 0;
                    levelDirection = 1;
                    LevelUpData _levelUp;
                    _levelUp.oldStrength = 0; _levelUp.oldTraining = 0;
                    //LEVELUP:
                    //kicker.Strength----1--->upperStrength
                    //levelDownUpperLimit -----(Talent)------+-1--->newLeveldowner
                    //Level down can be done if KickersTalent is lower than levelDownUpperLimit. will never reach upperStrength/

                    if (formAverage >= 0)
                    {
                        levelDirection += kicker.Talent;
                    }
                    else if (LevelDownUpperLimit > kicker.Talent)
                    {
                        levelDirection -= (LevelDownUpperLimit) - kicker.Talent;
                    }
                    else
                    {
                        Debug.LogError("Error: Tried to level down kicker strength, but level down upper limit(" + LevelDownUpperLimit + ") is smaller than kicker talent(" + kicker.Talent + ") value! This should not happen!");
                        oldLevelData.Clear();
                        break;
                    }
                    if (Math.Abs(levelDirection) > 0)
                    {
                        _levelUp.oldStrength = kicker.Strength;
                        _levelUp.oldTraining = kicker.Training;
                        kicker.Strength += levelDirection;
                        if (levelDirection > 0)
                        {
                            kicker.Training += 100 - kicker.Training + (Math.Abs(levelDirection) - 1) * 100 + UnityEngine.Random.Range(TrainingRandomAdditionalAmount[0], TrainingRandomAdditionalAmount[1] + 1);
                        }
                        else
                        {
                            kicker.Training -= (kicker.Training + ((Math.Abs(levelDirection) - 1) * 100) + UnityEngine.Random.Range(TrainingRandomAdditionalAmount[0], TrainingRandomAdditionalAmount[1] + 1));
                        }
                        Debug.Log("KickerAttributesConfig: Adding Kicker to LevelUp.");
                        kickersLevelUpList.Add(kicker);
                        oldLevelData.Add(kicker.ID, _levelUp);
                    }
                }
            }
            else if (kicker.Strength < StrengthBoundaries[0])
            {
                Debug.LogError("Error: Kicker with strength 0 found! Value: " + kicker.Strength);
            }
        }

        // Any recorded change queues the level-up popup; form averages are reset here only when
        // nothing changed.
        if (oldLevelData.Count > 0)
        {
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                Debug.Log("KickerAttributesConfig: Spawning Kicker Level Up Popup.");
                var popUpObdj = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.KickerLevelUPopUp);
                var popup = popUpObdj.GetComponent<KickerRevaluationPopUp>();
            });
        }
        else
        {
            Debug.Log("KickerAttributesConfig: NO KICKER FOUND WHO WAS WORTHY OF LEVELUP");
            GameManager.Instance.SeasonMgr.ResetKickerFormAverageOnSeasonEnd();
        }
    }
}
