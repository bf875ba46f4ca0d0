using UnityEngine;

[CreateAssetMenu(fileName = "FanReputationCategory", menuName = "Anstoss/Kicker/Fan Reputation Category Object")]
public class KickerFanReputationCategory : ScriptableObject
{
    /// <summary>
    /// Category name of the category
    /// </summary>
    public string CategoryLocaKey;

    /// <summary>
    /// Specifies the likelyhood of a group given their number in the
    /// overall group count. Sum of all values must be 1.
    /// </summary>
    public float   categoryLikelihood;
}
