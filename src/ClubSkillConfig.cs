using UnityEngine;


/// <summary>
/// Configuration asset for a club skill.
/// </summary>
[CreateAssetMenu(fileName = "ClubSkillConfig", menuName = "Anstoss/Training/ClubSkill Config")]
public class ClubSkillConfig : ScriptableObject
{
    /// <summary>
    /// id of the club skill
    /// </summary>
    public Clubs.Skills.ID ID;

	/// <summary>
	/// the training unit of the skill.
	/// </summary>
	public TrainingIDSystem.TrainingUnits TrainingID;

    /// <summary>
    /// Modifier applied to the value for display in the GUI.
    /// </summary>
    public int GUIValueModifier;

}
