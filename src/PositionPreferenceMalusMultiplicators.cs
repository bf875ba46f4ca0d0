/*
 * Holds a float multiplier for each position preference case, edited in the inspector as one
 * asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Position Preference Malus Multiplicators", menuName = "Anstoss/LineUp/PositionPreferenceMalusMultiplicator")]
public class PositionPreferenceMalusMultiplicators : ScriptableObject
{
    public float OnMainPosition;

    public float OnSecondPosition;

    public float AllrounderTalent;

    public float SpecialistTalent;

    public float OnMainCluster;

    public float OnUnfamiliarPosition;
    public float OnGoalkeeperPosition;
}
