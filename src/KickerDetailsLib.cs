/*
 * Fills one kicker detail row. It colors the number and background by position cluster and writes
 * the number, name, side positions, position, age, strengths, form, motivation, freshness and
 * stamina. Injured kickers are shown as inactive. CreateSkillIcons rebuilds the skill icons, and
 * the portrait and optional talent cell are set up at the end.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KickerDetailsLib : MonoBehaviour
{
    public GameObject JerseyNumber;
    public GameObject Name;
    public GameObject Status;
    public GameObject IsOnPosition;
    public GameObject Position;
    public GameObject SidePosition;
    public GameObject Age;
    public GameObject Strength;
    public GameObject Form;
    public GameObject Motivation;
    public GameObject TrueStrength;
    public GameObject PositionRing;
    public GameObject Talent;
    public Image NumberBackground;
    public Image NumberBackgroundLight;
    public Image TrueStrengthRing;
    public Image Background;
    public Image StatusBackground;
    public Image StatusIcon;
    public Image IsOnPositionRing;
    public Image RecolorBG;
    public Image Portrait;
    public TextMeshProUGUI StaminaText;
    public TextMeshProUGUI FreshnessText;
    public Transform SkillContainer;
    public GameObject SkillIconPrefab;

    List<GameObject> skillIcons = new List<GameObject>();

    public void Init(Kicker kicker, int index)
    {
        NumberBackground.color = Background.color = GUIUtilities.GetColorPositionClusterSpecific(kicker.Position);
        NumberBackgroundLight.color = GUIUtilities.GetLightColorPositionClusterSpecific(kicker.Position);

        JerseyNumber.GetComponentInChildren<TextMeshProUGUI>().text = kicker.SquadNumber.ToString();
        // Writes the first initial plus the last name; an empty FirstName makes the index throw.
        Name.GetComponentInChildren<TextMeshProUGUI>().text = $"{kicker.FirstName[0]}. {kicker.LastName}";
        // Each of the two side positions shows as a localized token, or "-" when it is None.
        SidePosition.GetComponent<TextMeshProUGUI>().text = (kicker.GetSidePositions().Item1 != Kicker.NewPositions.None ? SettingsService.GetLocalizedToken(kicker.GetSidePositions().Item1.GetLocalizationKey()) : "-") + " / " +
                                                            (kicker.GetSidePositions().Item2 != Kicker.NewPositions.None ? SettingsService.GetLocalizedToken(kicker.GetSidePositions().Item2.GetLocalizationKey()) : "-");
        // MarkAsInactive is only reached for injured kickers, so its argument is always true here.
        if (kicker.Injured)
        {
            MarkAsInactive(kicker.Injured);
        }
        Position.GetComponentInChildren<TextMeshProUGUI>().text = SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey());
        Age.GetComponentInChildren<TextMeshProUGUI>().text = kicker.Age.ToString();
        Strength.GetComponentInChildren<TextMeshProUGUI>().text = kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        // Non-negative form gets a plus sign: 0 shows "+0", 3 shows "+3" and -2 shows "-2".
        Form.GetComponentInChildren<TextMeshProUGUI>().text = kicker.Form >= 0 ? "+" + kicker.Form.ToString() : kicker.Form.ToString();
        Motivation.GetComponentInChildren<TextMeshProUGUI>().text = kicker.Motivation.ToString();
        TrueStrength.GetComponentInChildren<TextMeshProUGUI>().text = kicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength);
        FreshnessText.text = kicker.Freshness.ToString();
        StaminaText.text = kicker.Stamina.ToString();
        CreateSkillIcons(kicker);
        CreatePortrait(kicker);
        // Unity's bool conversion is false for an unassigned field, so rows without a talent cell
        // skip this.
        if(Talent)
        {
            Talent.GetComponent<CellComponentTalent>().SetTalent(kicker.Talent, kicker.IsLegendary);
        }
    }

    private void MarkAsInactive(bool isInjury)
    {
        PositionRing.SetActive(false);
        Status.SetActive(isInjury);

        // Every active child text except one whose own GameObject is JerseyNumber turns DarkRed.
        foreach (var component in GetComponentsInChildren<TextMeshProUGUI>())
        {
            if (component.gameObject != JerseyNumber)
            {
                component.color = GameDesignData.Colors.GuiBase.DarkRed;
            }
        }

        TrueStrengthRing.enabled = false;
    }

    /// <summary>
    /// Clears the previously spawned icons and then spawns one icon per merit or flaw in skill
    /// order, a merit before a flaw at the same index, up to 50 entries; later entries only extend
    /// toolTipText.
    /// </summary>
    public void CreateSkillIcons(Kicker k)
    {
        int counter = 0;
        string toolTipText = "";
        GameObject skillGO = null;
        foreach (GameObject i in skillIcons) //clear all icons
        {
            // Destroy takes effect at the end of the frame, but the list is cleared right away, so
            // a repeated call does not stack icons.
            Destroy(i);
        }
        skillIcons.Clear();
        for (int i = 0; i < GameDesignData.KickerAttributes.Config.SkillList.SkillList.Count; ++i)
        {
            if (k.HasMerit(i))
            {
                if (counter < 50)
                {
                    skillGO = GUIUtilities.SpawnGUI(SkillIconPrefab, true, SkillContainer);
                    // Icons are activated explicitly after spawning, unlike on the enemy analysis
                    // card.
                    skillGO.SetActive(true);
                    SkillIconEnemyComparision skillIconScript = skillGO.gameObject.GetComponent<SkillIconEnemyComparision>();
                    skillIcons.Add(skillGO);

                    string toolTip = "<b>" + SettingsService.GetLocalizedWord("GoodAt") + "</b> " + GameDesignData.KickerAttributes.Config.SkillList.SkillList[i].LocalizedToolTipString;
                    skillIconScript.InitKickerSkillIcon(i, toolTip,true);
                }
                else
                {
                    toolTipText += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkGreen) + ">" + SettingsService.GetLocalizedText(GameDesignData.KickerAttributes.Config.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>" + System.Environment.NewLine;
                }
                counter++;
            }
            if (k.HasFlaw(i))
            {
                if (counter < 50)
                {
                    skillGO = GUIUtilities.SpawnGUI(SkillIconPrefab, true, SkillContainer);
                    skillGO.SetActive(true);

                    SkillIconEnemyComparision skillIconScript = skillGO.gameObject.GetComponent<SkillIconEnemyComparision>();
                    skillIcons.Add(skillGO);

                    string toolTip = "<b>" + SettingsService.GetLocalizedWord("BadAt") + "</b> " + GameDesignData.KickerAttributes.Config.SkillList.SkillList[i].LocalizedToolTipString;
                    skillIconScript.InitKickerSkillIcon(i, toolTip, false);
                }
                else
                {
                    toolTipText += "<color=#" + ColorUtility.ToHtmlStringRGB(GameDesignData.Colors.GuiBase.DarkRed) + ">" + SettingsService.GetLocalizedText(GameDesignData.KickerAttributes.Config.SkillList.SkillList[i].SkillLocaKey, LocalizationManager.Category.Words) + "</color>" + System.Environment.NewLine;
                }
                counter++;
            }
        }
    }

    public void CreatePortrait(Kicker k)
    {
        // The portrait is generated in the small size and placed under the Portrait image's
        // transform.
        PortraitGenerator.instance.CreatePortrait(k, Portrait.transform, PortraitGenerator.PortraitSize.Small);
    }
}
