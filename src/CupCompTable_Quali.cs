using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class CupCompTable_Quali : MonoBehaviour
{
    /// <summary>
    /// Prefab for a single club description
    /// </summary>
    [SerializeField] CWCupComClubDescription _clubDescriptionPrefab;

    /// <summary>
    /// anchor for instatiation
    /// </summary>
    [SerializeField] Transform _anchorClubDescription;

    /// <summary>
    /// for localisation
    /// </summary>
    [SerializeField] TextMeshProUGUI _headline;

    /// <summary>
    /// Fill the table
    /// </summary>
    public void Init(List<Club> clubs, RulesStore.LeagueID leagueTyp)
    {
        // The league ID name with its first letter capitalised is used as the localisation key, so
        // renaming an ID needs a matching Words entry.
        this._headline.text = SettingsService.GetLocalizedText(GUIUtilities.FirstLetterToUpper(leagueTyp.ToString()), LocalizationManager.Category.Words);

        foreach (var item in clubs)
        {
            CWCupComClubDescription details = Instantiate(_clubDescriptionPrefab, _anchorClubDescription);
            details.Init(item);
        }
    }
}
