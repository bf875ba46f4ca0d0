/*
 * An asset, created from the editor menu, that holds a plain list of float probabilities for
 * training.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ProbabilityList", menuName = "Anstoss/Training/ProbabilityList")]
public class ProbabilityContainerNew : ScriptableObject
{
    public List<float> Probabilities;
}
