/*
 * Shows either one kicker skill or a "+N" count of further skills in a comparison view.
 * InitKickerSkillIcon shows the icon, hides the count, resets the frame to white and tints the
 * cell by merit or flaw. InitAdditionalSkillsIcon does the reverse: it hides the icon, shows the
 * count and uses the additional-skill frame color. Because each mode switches both objects, a
 * reused cell shows only the mode set last.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkillIconEnemyComparision : MonoBehaviour
{
    [SerializeField]
    private Sprite _defaultIconSprite;

    [SerializeField]
    private Image _iconImage;
    [SerializeField]
    private Image _frameImage;
    [SerializeField]
    private UIHoverToolTip _hoverToolTip;
    [SerializeField]
    private CellComponentText _additionalSkillsCount;
    [SerializeField]
    private Color _skillIconMeritColor;
    [SerializeField]
    private Color _skillIconFlawColor;

    [SerializeField]
    private Color _additionalSkillFrameColor;

    /// <summary>
    /// skillID indexes the configured skill list directly, and a skill without a sprite gets the
    /// default one.
    /// </summary>
    public void InitKickerSkillIcon(int skillID, string toolTiptext, bool merit)
    {
        var skillObj = GameDesignData.KickerAttributes.Config.SkillList.SkillList[skillID];

        _additionalSkillsCount.gameObject.SetActive(false);
        _iconImage.gameObject.SetActive(true);

        if (skillObj.skillSprite != null)
        {
            _iconImage.overrideSprite = skillObj.skillSprite;
        }
        else
        {
            _iconImage.overrideSprite = _defaultIconSprite;
        }
        _hoverToolTip.UpdateToolTipText(toolTiptext);
        _frameImage.color = Color.white;

        TintSkillIcon(merit);
    }

    public void InitStaffSkillIcon(Sprite staffIconSprite)
    {
        _iconImage.overrideSprite = staffIconSprite;
    }

    public void InitAdditionalSkillsIcon(int count, string toolTiptext)
    {
        _additionalSkillsCount.gameObject.SetActive(true);
        _iconImage.gameObject.SetActive(false);

        // A count of 3 shows as "+3".
        _additionalSkillsCount.ComponentText.text = "+" + count.ToString();
        _hoverToolTip.UpdateToolTipText(toolTiptext);
        _frameImage.color = _additionalSkillFrameColor;
    }

    public void TintSkillIcon(bool merit)
    {
        // The tint goes on the Image of this GameObject itself, not on _iconImage or the frame.
        if (merit)
        {
            GetComponent<Image>().color = _skillIconMeritColor;
        }
        else
        {
            GetComponent<Image>().color = _skillIconFlawColor;
        }
    }

    public string GetToolTipText()
    {
        return _hoverToolTip.GetToolTipText();
    }
}
