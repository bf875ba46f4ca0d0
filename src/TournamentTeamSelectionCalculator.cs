/*
 * Randomly accepts a club: value divided by max is passed to the curve, so 60 over 80 gives 0.75,
 * and the check succeeds when a random draw is at or below the curve's result.
 */
using UnityEngine;

public class TournamentTeamSelectionCalculator : MonoBehaviour
{
    [SerializeField] private AnimationCurve _curve;


    public bool Calculate(float max, float value)
    {
        float input = (100 / max * value) / 100;
        float result = _curve.Evaluate(input);
        if (UnityEngine.Random.value <= result)
        {
            return true;
        }
        return false;
    }
}
