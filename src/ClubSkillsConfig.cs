/*
 * Holds per-skill configs plus boundary arrays for training progress, team trust, mood, will to
 * win and respect; each array starts with two elements.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ClubSkillsConfig", menuName = "Anstoss/Training/ClubSkills Config")]
public class ClubSkillsConfig : ScriptableObject
{
    public List<ClubSkillConfig> ClubSkills;

    public float[] TrainingProgressBoundaries = new float[2];
    public int[] TeamTrustBoundaries = new int[2];
    public int[] MoodBoundaries = new int[2];
    public int[] WillToWinBoundaries = new int[2];
    public int[] RespectBoundaries = new int[2];
}
