/*
 * ScriptableObject pairing a day count with a short, medium or long skill duration category.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KickerSkillDurationObject", menuName = "Anstoss/Kicker/Kicker Duration Object ")]
public class KickerSkillDurationObject : ScriptableObject
{
    public enum TrainingSkillDuration { shortTerm = 0, mediumTerm = 1, longTerm = 2};
    public int Days;
    public TrainingSkillDuration Duration;
}
