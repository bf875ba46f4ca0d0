/*
 * Training unit with team mood and teamwork chances, both 1 by default.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TrainingUnit", menuName = "Anstoss/Training/TrainingUnits/TeamWork-Mood Training Unit")]
public class TrainingUnit_TeamWorkMood : TrainingUnit
{
    [Space]
    public float TeamMoodChance = 1f;

    public float TeamWorkChance = 1f;
}
