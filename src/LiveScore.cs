/*
 * Keeps running chance and goal counts for both sides of a match; ResetStuff sets all four to
 * zero.
 */
using UnityEngine;

public class LiveScore : MonoBehaviour
{

    [Header("Chances")]
    public int HomeChance;
    public int AwayChance;

    [Header("Goals")]
    public int HomeGoal;
    public int AwayGoal;

    public void ResetStuff()
    {
        HomeChance = 0; 
        AwayChance = 0;
        HomeGoal = 0;
        AwayGoal = 0;
    }
}
