/*
 * Fills a container with icons for the skills a staff member has. Each icon is cloned from a
 * hidden template, and its sprite and localized tooltip come from the skill's ID and localization
 * key.
 */
using UnityEngine;

public class CellComponentSkills : MonoBehaviour {
    public GameObject SkillTemplate;
    public Transform  SkillContainer;
    public Color      PositiveColor;

    /// <summary>
    /// Hides the template so only the activated clones appear as skills.
    /// </summary>
    void Awake() {
        this.SkillTemplate.SetActive(false);
    }

    public void SetSkillsForStaff(Staff st) {
        // A null skill list draws nothing, and the loop draws only the skills that HasSkill
        // confirms for this staff member.
        if (st.GetSkills() != null) {
            foreach (StaffSkillObject skillObj in st.GetSkills()) {
                if (st.HasSkill(skillObj.SkillID)) {
                    GameObject skillIcon = Instantiate(SkillTemplate, SkillContainer);
                    skillIcon.gameObject.SetActive(true);
                    skillIcon.GetComponentInChildren<SkillIcon>().InitStaffSkillIcon(SettingsService.Instance.StaffPicUtils.GetSkillSprite(st.Occupation, skillObj.SkillID));
                    skillIcon.GetComponentInChildren<UIHoverToolTip>().UpdateToolTipText(SettingsService.GetLocalizedWord(skillObj.SkillLocaKey));
                }
            }
        }
    }
}
