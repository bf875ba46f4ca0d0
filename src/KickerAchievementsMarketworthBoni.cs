using UnityEngine;

[CreateAssetMenu(fileName = "new KickerAchievementsMarketworthBoni", menuName = "Anstoss/Kicker/KickerAchievements Marketworth Boni")]
public class KickerAchievementsMarketworthBoni : ScriptableObject
{
    //League Statistics
    public int AllMatchesBonus;
    /// <summary>
    /// Each league stat bonus drops by its modifier per league index, so with bonus 100 and
    /// modifier 10 a match at index 2 earns 80.
    /// </summary>
    public int AllMatchesLeagueModifier;
    public int AllAssistsBonus;
    public int AllAssistsModifier;
    public int AllGoalsBonus;
    public int AllGoalsModifier;
    /// <summary>
    /// Substitution values are subtracted from the market worth, so a larger value costs more.
    /// </summary>
    public int AllInSubstitutionBonus;
    public int AllInSubstitutionModifier;
    public int AllOutSubstitutionBonus;
    public int AllOutSubstitutionModifier;

    //DFB Statistics
    public int DFBMatchesBonus;

    //UEFA Statistics
    public int UEFAMatchesBonus;

    //CL Statistics
    public int CLMatchesBonus;

    //DFB Statistics
    public int DFBAssistsBonus;

    //UEFA Statistics
    public int UEFAAssistsBonus;

    //CL Statistics
    public int CLAssistsBonus;

    //DFB Statistics
    public int DFBGoalsBonus;

    //UEFA Statistics
    public int UEFAGoalsBonus;

    //CL Statistics
    public int CLGoalsBonus;

    //DFB Statistics
    public int DFBInSubstitutionBonus;

    //UEFA Statistics
    public int UEFAInSubstitutionBonus;

    //CL Statistics
    public int CLInSubstitutionBonus;

    //DFB Statistics
    public int DFBOutSubstitutionBonus;

    //UEFA Statistics
    public int UEFAOutSubstitutionBonus;

    //CL Statistics
    public int CLOutSubstitutionBonus;
}
