/*
 * A designer asset of integer focus weights that all default to 100 and are grouped by the
 * prefixes b_, c_ and s_. Only b_negotiation is limited to 1–100 in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Focus.asset", menuName = "Anstoss/Trainer/Focus")]
public class Focus : ScriptableObject
{
    [Range(1, 100)] public int     b_negotiation = 100;
    public int                     b_buildingTime = 100;
    public int                     b_buildingBonus = 100;
    public int                     c_reputation = 100;
    public int                     c_speaches = 100;
    public int                     c_fans = 100;
    public int                     s_scouting = 100;
    public int                     s_youth = 100;
    public int                     s_fans = 100;
}
