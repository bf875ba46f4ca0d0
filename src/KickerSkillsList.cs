/*
 * Defines skill assets that pair an ID, icon, type, duration and localization keys, plus a list
 * asset that holds them all.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "KickerSkillObject", menuName = "Anstoss/Kicker/Kicker Skill Object")]
public class KickerSkillObject : ScriptableObject
{
    public int skillID;

    public Sprite skillSprite;

    public KickerSkills.SkillType skillType;
    public string SkillLocaKey;
    public string DescriptionLocaKey;

    public KickerSkillDurationObject TrainingSkillDuration;

    /// <summary>
    /// Each localized property looks up its text on every access; the tooltip is the name, a blank
    /// line and the description.
    /// </summary>
    public string LocalizedSkillName => SettingsService.GetLocalizedWord(SkillLocaKey);
    public string LocalizedDescription => SettingsService.GetLocalizedPhrase(DescriptionLocaKey);
    public string LocalizedToolTipString => LocalizedSkillName + "\n\n" + LocalizedDescription;
}

[CreateAssetMenu(fileName = "KickerSkillsList", menuName = "Anstoss/Kicker/Kicker Skills List")]
public class KickerSkillsList : ScriptableObject
{
    [Header("List of all existing kicker skills")]
    public List<KickerSkillObject> SkillList;
}
