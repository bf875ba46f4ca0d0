/*
 * Asset holding an integer array of comparer and strength values.
 */
using UnityEngine;

public class TrainingCampStrengthBonus : ScriptableObject
{
    public int[] ComparerStrengthPair;
}
