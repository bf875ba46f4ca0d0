/*
 * Training unit that targets one club skill, with a default gain chance of 0.2 and a default loss
 * chance of 0.05.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TrainingUnit", menuName = "Anstoss/Training/TrainingUnits/Club Skill Training Unit")]
public class TrainingUnit_Clubskill : TrainingUnit
{
    [Space]
    public Clubs.Skills.ID ClubSkillType;

    [Tooltip("Chance to gain a point")]
    public float ClubSkillChance = 0.2f;

    [Tooltip("Chance to lose a point")]
    public float ClubSkillChanceLoss = 0.05f;
}
