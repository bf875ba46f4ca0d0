/*
 * Drives one skill icon. It picks a sprite for a kicker skill from the skill list by ID, falling
 * back to a default sprite when the skill has none, and pushes text to the hover tooltip. Other
 * methods set the background tint, swap in a staff sprite or expose the sprite used for additional
 * skills.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIcon : MonoBehaviour
{
    [SerializeField]
    private Sprite _defaultIconSprite;
    [SerializeField]
    private Sprite _additionalSkillIcon;


    [SerializeField]
    private Image _backgroundImage;
    [SerializeField]
    private Image _iconImage; 

    [SerializeField]
    private UIHoverToolTip _hoverToolTip;

    /// <summary>
    /// skillID is used directly as an index into the configured skill list, so it must be within
    /// that list's range. overrideSprite is set, which leaves the Image's own sprite in place.
    /// </summary>
    public void InitKickerSkillIcon(int skillID, string toolTiptext, Color iconColor)
    {
        KickerSkillObject skillObj = GameDesignData.KickerAttributes.Config.SkillList.SkillList[skillID];
        if (skillObj.skillSprite != null)
        {
            _iconImage.overrideSprite = skillObj.skillSprite;
        }
        else 
        {
            _iconImage.overrideSprite = _defaultIconSprite;
        }
        _hoverToolTip.UpdateToolTipText(toolTiptext);
        _iconImage.color = iconColor;
    }

    /// <summary>
    /// Works like the overload above but leaves the icon color untouched.
    /// </summary>
    public void InitKickerSkillIcon(int skillID, string toolTiptext)
    {
        KickerSkillObject skillObj = GameDesignData.KickerAttributes.Config.SkillList.SkillList[skillID];
        if (skillObj.skillSprite != null)
        {
            _iconImage.overrideSprite = skillObj.skillSprite;
        }
        else
        {
            _iconImage.overrideSprite = _defaultIconSprite;
        }
        _hoverToolTip.UpdateToolTipText(toolTiptext);
    }
    
    public void SetTooltipText(string text) 
    {
        _hoverToolTip.UpdateToolTipText(text);   
    }

    public void SetBackgroundColor(Color col)
    {
        _backgroundImage.color = col;
    }

    /// <summary>
    /// Only the sprite changes; the tooltip and colors keep their previous values.
    /// </summary>
    public void InitStaffSkillIcon(Sprite staffIconSprite)
    {
        _iconImage.overrideSprite = staffIconSprite;
    }

    public Sprite GetAdditionalSkillIconSprite() 
    {
        return _additionalSkillIcon;
    }
}	
