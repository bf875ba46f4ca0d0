/*
 * Holds three percentage modifiers, one each for camps of seven, fourteen and twenty-one days.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CampDurationModifier", menuName = "Anstoss/Training/Camp/CampDurationModifier")]
public class CampDurationModifier : ScriptableObject
{
    [Header("Modifier in %")]
    public int SevenDayModifier;
    public int FourteenDayModifier;
    public int TwentyoneDayModifier;
}
