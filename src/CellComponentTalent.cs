/*
 * Shows a talent rating as a row of star images with a localized tooltip. Awake reads the talent
 * bounds from GameDesignData. SetTalent then clamps the rating, enables the stars up to that
 * count, and picks a description key by the same count.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CellComponentTalent : MonoBehaviour {
    [SerializeField]
    private List<Image> Stars = new List<Image>();

    [SerializeField]
    private Color NonActiveStarColor;

    /// <summary>
    /// Indexed by the clamped talent minus one, with index 5 used for legendary, so at least six
    /// entries are needed when legendary is used.
    /// </summary>
    public List<string> talentDescriptionLocaKeys = new List<string>();
    public UIHoverToolTip TalentToolTip;
    
    private int _minTalent;
    private int _maxTalent;
    
    /// <summary>
    /// SetTalent relies on _minTalent being read here, so it should not be called before Awake.
    /// </summary>
    void Awake(){
        _minTalent = GameDesignData.KickerAttributes.Config.TalentBoundaries[0];
        _maxTalent = GameDesignData.KickerAttributes.Config.TalentBoundaries[1];
    }

    public void SetTalent(int talent, bool legendary = false){
        // With five stars and a minimum of 1, a talent of 7 clamps to 5 and a talent of 0 clamps
        // to 1.
        var talentClamp = Mathf.Clamp(talent,_minTalent,Stars.Count);
        if (legendary){
            foreach (var star in Stars){
                star.enabled = true;
            }
        }
        else{
            for (int i = 0; i < Stars.Count; i++){
                // Enables the stars whose index is below the count. A clamped talent of 3 lights
                // stars 0, 1 and 2 and hides the rest.
                Stars[i].enabled = i < talentClamp;
            }
        }
        
        // Legendary ignores the rating and always reads key 5. Otherwise a clamped talent of 3
        // reads key 2, so this lookup needs a clamped talent of at least 1.
        TalentToolTip.UpdateToolTipText( legendary
            ? SettingsService.GetLocalizedText(talentDescriptionLocaKeys[5], LocalizationManager.Category.Words)
            : SettingsService.GetLocalizedText(talentDescriptionLocaKeys[talentClamp-1], LocalizationManager.Category.Words));
    }
}
