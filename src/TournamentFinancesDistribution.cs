/*
 * Asset giving one placement's percentage of the prize pool; GetValue cuts the result to an int,
 * so 25 percent of 1234 is 308.5 and returns 308.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TournamentDistribution", menuName = "Anstoss/Tournament/TournamentDistribution")]
public class TournamentFinancesDistribution : ScriptableObject
{
    public enum Place { First, Second, Third, Fourth };
    public Place Placement;
    public float Percent;

    public float GetValue(float maximum)
    {
        return GetPercentValue(Percent, maximum);
    }

    public int GetPercentValue(float percent, float maximum)
    {
        return (int)(maximum / 100 * percent);
    }
}
