/*
 * Base asset for a training unit: its type, localization keys, and stamina and freshness chances.
 */
using Newtonsoft.Json;
using UnityEngine;

[CreateAssetMenu(fileName = "TrainingUnit", menuName = "Anstoss/Training/TrainingUnits/Basic Training Unit")]
public class TrainingUnit : ScriptableObject
{
    public TrainingIDSystem.TrainingUnits UnitType;

    public string UnitNameLocaKey;
    public string UnitDescriptionLocaKey;

    [Space]
    [Tooltip("Chance to lose/gain a point")]
    public float StaminaChance;

    /// <summary>
    /// Derived from UnitType on each read rather than stored.
    /// </summary>
    public TrainingIDSystem.TrainingAspects UnitCategory
    {
        get
        {
            return TrainingIDSystem.GetAspectByUnit(UnitType);
        }
    }

    /// <summary>
    /// Defaults to -0.5 unless set in the inspector.
    /// </summary>
    [Tooltip("Chance to lose/gain a point")]
    public float FreshnessChance = -0.5f;
}
