/*
 * Inspector holder for five localization categories, exposed one at a time through Verify-checked
 * properties and all together through Categories().
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationConfigs : MonoBehaviour
{
    #region Lokalisierungskategorien
    [Header("LocalizationCategories")]
    [SerializeField]
    private LocalizationCategory locaCategoryNone;
    [SerializeField]
    private LocalizationCategory locaCategoryWords;
    [SerializeField]
    private LocalizationCategory locaCategoryPhrases;
    [SerializeField]
    private LocalizationCategory locaCategoryCountries;
    [SerializeField]
    private LocalizationCategory locaCategoryTokens;

    /// <summary>
    /// Each getter passes its field and the field's name to Verify before returning it.
    /// </summary>
    public LocalizationCategory LocaCategoryNone { get { return locaCategoryNone.Verify("locaCategoryNone"); } }
    public LocalizationCategory LocaCategoryWords { get { return locaCategoryWords.Verify("locaCategoryWords"); } }
    public LocalizationCategory LocaCategoryPhrases { get { return locaCategoryPhrases.Verify("locaCategoryPhrases"); } }
    public LocalizationCategory LocaCategoryCountries { get { return locaCategoryCountries.Verify("locaCategoryCountries"); } }

    public LocalizationCategory LocaCategoryTokens { get { return locaCategoryTokens.Verify("locaCategoryTokens"); } }

    /// <summary>
    /// Builds a new list on each call from the raw fields, bypassing Verify, in the fixed order
    /// None, Words, Phrases, Countries, Tokens. The list holds whatever the fields contain,
    /// including unassigned ones.
    /// </summary>
    public List<LocalizationCategory> Categories()
    {
        return new List<LocalizationCategory>()
        {
            locaCategoryNone,
            locaCategoryWords,
            locaCategoryPhrases,
            locaCategoryCountries,
            locaCategoryTokens,
        };
    }

    #endregion
}
