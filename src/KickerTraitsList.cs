/*
 * Wraps trait assets for runtime use and keeps all trait assets in one list. A KickerTraitObject
 * couples one KickerTraitSO with a good-or-bad flag. Its icon, name key and description key pick
 * the good or bad variant from the asset, and the localized strings follow from those keys.
 * KickerTraitsList finds trait assets by ID or by list index, and KickerTraitSO holds each trait's
 * sprites, keys and ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class KickerTraitObject
{
    /// <summary>
    /// Every forwarding property reads this asset, and only the factory method sets it.
    /// </summary>
    private KickerTraitSO traitScriptableObject;

    public Sprite BadIcon => traitScriptableObject.BadIcon;

    public string DescriptionLocaKey
    {
        get
        {
            if (IsGoodTrait)
            {
                return TraitGoodDescriptionLocaKey;
            }
            else
            {
                return TraitBadDescriptionLocaKey;
            }
        }
    }

    public Sprite GoodIcon => traitScriptableObject.GoodIcon;

    public Sprite Icon
    {
        get
        {
            if (IsGoodTrait)
            {
                return GoodIcon;
            }
            else
            {
                return BadIcon;
            }
        }
    }

    /// <summary>
    /// Setting this switches Icon, NameLocaKey, DescriptionLocaKey and the localized texts built on
    /// them between the good and bad variants.
    /// </summary>
    public bool IsGoodTrait { get; set; }

    public string LocalizedDescription => SettingsService.GetLocalizedPhrase(DescriptionLocaKey);

    public string LocalizedName => SettingsService.GetLocalizedWord(NameLocaKey);

    public string LocalizedToolTipString => LocalizedName + "\n\n" + LocalizedDescription;

    public string NameLocaKey
    {
        get
        {
            if (IsGoodTrait)
            {
                return TraitGoodLocaKey;
            }
            else
            {
                return TraitBadLocaKey;
            }
        }
    }

    public string TraitBadLocaKey => traitScriptableObject.TraitBadLocaKey;

    public string TraitGoodLocaKey => traitScriptableObject.TraitGoodLocaKey;

    public string TraitBadDescriptionLocaKey => traitScriptableObject.TraitBadDescriptionLocaKey;

    public string TraitGoodDescriptionLocaKey => traitScriptableObject.TraitGoodDescriptionLocaKey;

    public Enums.Training.TrainingEnums.KickerTraits TraitID => traitScriptableObject.TraitID;

    /// <summary>
    /// Private, so instances come only from FromKickerTraitObject.
    /// </summary>
    private KickerTraitObject()
    {
    }

    public static KickerTraitObject FromKickerTraitObject(KickerTraitSO traitScriptableObject, bool isGoodTrait) => new KickerTraitObject()
    {
        traitScriptableObject = traitScriptableObject,
        IsGoodTrait = isGoodTrait
    };
}

[CreateAssetMenu(fileName = "KickerTraitsList", menuName = "Anstoss/Kicker/Kicker Traits List")]
public class KickerTraitsList : ScriptableObject
{
    [Header("List of all existing kicker traits")]
    public List<KickerTraitSO> TraitsList;

    /// <summary>
    /// A linear scan that returns the first asset with this ID, or null when none matches.
    /// </summary>
    public KickerTraitSO GetTrait(Enums.Training.TrainingEnums.KickerTraits traitID)
    {
        foreach (KickerTraitSO trait in TraitsList)
        {
            if (trait.TraitID == traitID)
            {
                return trait;
            }
        }

        return null;
    }

    /// <summary>
    /// Plain list indexing, so an index outside the list throws.
    /// </summary>
    public KickerTraitSO GetTrait(int index) => TraitsList[index];
}

/// <summary>
/// Marks the trait asset type as user data that MoonSharp Lua scripts can access.
/// </summary>
[MoonSharp.Interpreter.MoonSharpUserData]
[CreateAssetMenu(fileName = "KickerTraitObject", menuName = "Anstoss/Kicker/Kicker Trait Object")]
public class KickerTraitSO : ScriptableObject
{
    public Sprite BadIcon;

    public Sprite GoodIcon;
    public string TraitBadDescriptionLocaKey;
    public string TraitBadLocaKey;

    public string TraitGoodDescriptionLocaKey;
    public string TraitGoodLocaKey;
    public Enums.Training.TrainingEnums.KickerTraits TraitID;
}
