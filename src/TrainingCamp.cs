/*
 * Content entry for one training camp, holding its ID, country, localization keys, price,
 * condition and focus aspect. The Localized properties resolve their keys through SettingsService
 * on each read. The condition key is built from the CampCondition enum name.
 * SpecialEventProbability is computed on each read from the camp ID and the duration in the
 * training camp manager's user settings. It is 0 while the manager has no current camp.
 */
using Enums.Training;
using FenteRex.SOPackages;
using UnityEngine;

public class TrainingCamp : Content
{
    public TrainingEnums.TrainingCamps CampID;

    public int CountryID;
    public string CampCountry;

    [Space]
    public string CampLocaKey;
    public string CampDescriptionLocaKey;
    public string CampSpecialityLocaKey;
    public string CampSpecialEventLocaKey;

    [Space]
    public int Price;

    public TrainingCampContainer.CampCondition CampCondition;

    public TrainingIDSystem.TrainingAspects CampFocus;

    public string LocalizedCampName
    {
        get
        {
            return SettingsService.GetLocalizedWord(CampLocaKey);
        }
    }

    public string LocalizedDescription
    {
        get
        {
            return SettingsService.GetLocalizedPhrase(CampDescriptionLocaKey);
        }
    }

    public string LocalizedSpeciality
    {
        get
        {
            return SettingsService.GetLocalizedWord(CampSpecialityLocaKey);
        }
    }

    public string LocalizedCampFocus
    {
        get
        {
            return SettingsService.GetLocalizedWord(CampFocus.GetLocalizationKey());
        }
    }

    public string LocalizedCampCondition
    {
        get
        {
            return SettingsService.GetLocalizedWord(GetCampConditionLocalizationKey());
        }
    }

    public float SpecialEventProbability
    {
        get
        {
            return CalculateSpecialEventProbability();
        }
    }

    /// <summary>
    /// Returns 0 while no camp is current, before reading the duration setting.
    /// </summary>
    float CalculateSpecialEventProbability()
    {
        if (GameManager.Instance.TrainingCampMgr.CurrentCamp == null)
            return 0;

        // The duration setting is treated as a week count.
        int weeks = GameManager.Instance.TrainingCampMgr.TrainingCampUserSettings.Duration;
        float Probability;

        switch (CampID)
        {
            case TrainingEnums.TrainingCamps.Davos:
                // Five-percent-per-week camps: 3 weeks gives 15 / 100f = 0.15; the ten-percent
                // camps give 0.3 for the same duration.
                Probability = (weeks * 5) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Andes:
                Probability = (weeks * 10) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Netherlands:
                // Camps with a fixed value return 1 whatever the duration.
                Probability = 1;
                break;
            case TrainingEnums.TrainingCamps.RioDeJaneiro:
                Probability = (weeks * 5) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Lhasa:
                Probability = 1;
                break;
            case TrainingEnums.TrainingCamps.Orlando:
                Probability = (weeks * 5) / 100f;
                break;
            case TrainingEnums.TrainingCamps.BocaChica:
                Probability = 1;
                break;
            case TrainingEnums.TrainingCamps.Marbella:
                Probability = (weeks * 5) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Belek:
                Probability = (weeks * 10) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Doha:
                Probability = 1;
                break;
            case TrainingEnums.TrainingCamps.Nuuk:
                Probability = (weeks * 10) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Johannesburg:
                Probability = (weeks * 5) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Christchurch:
                Probability = (weeks * 10) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Jakutsk:
                Probability = (weeks * 10) / 100f;
                break;
            case TrainingEnums.TrainingCamps.Atlantis:
                Probability = 1;
                break;
            // Camp IDs not listed here get probability 0.
            default:
                Probability = 0;
                break;
        }

        return Probability;
    }

    /// <summary>
    /// For example, CampCondition.Good yields "TrainingCamp_Condition_Good".
    /// </summary>
    string GetCampConditionLocalizationKey()
    {
        return "TrainingCamp_Condition_" + CampCondition.ToString();
    }
}
