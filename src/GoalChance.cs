/*
 * One goal chance: the side that had it, the second it happened, and whether it was scored.
 */
using UnityEngine;

public class GoalChance 
{
    public bool IsByHomeTeam;
    public bool IsGoal;

    public int TimeOfOccurenceInSeconds;

    public GoalChance(bool isHomeTeam, int timing, bool isGoal = false)
    {
        IsByHomeTeam = isHomeTeam;
        IsGoal = isGoal;
        TimeOfOccurenceInSeconds = timing;
    }
}
