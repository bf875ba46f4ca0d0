/*
 * Holds two Inspector-set integer limits for substitutions.
 */
using UnityEngine;

public class SubstitutionConfig : MonoBehaviour
{
    public int MaxSubstitutions;
    public int MaxSubstitutionPhases;
}
