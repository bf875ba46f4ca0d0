/*
 * Asset that defines one play style's defaults: its ID, one default choice for each offensive and
 * defensive phase setting, and attack side entries that can each be switched on or off.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayStyleSetting", menuName = "Anstoss/Tactics/Play Style Setting Object")]
public class PlayStyleSetting : ScriptableObject
{
    public Enums.Tactics.PlayStyle.ID PlayStyleType;
    public Enums.Tactics.PlayStyle.OffensiveTurnUp DefaultOffensiveTurnUpTactic;
    public Enums.Tactics.PlayStyle.OffensiveOpponentHalf DefaultOffensiveOpponentHalfTactic;
    public Enums.Tactics.PlayStyle.OffensiveOwnHalf DefaultOffensiveOwnHalfTactic;
    public Enums.Tactics.PlayStyle.DefensiveTurnUp DefaultDefensiveTurnUpTactic;
    public Enums.Tactics.PlayStyle.DefensivePressing DefaultDefensivePressingTactic;
    /// <summary>
    /// Starts with three entries, each with a label, a side and an active flag.
    /// </summary>
    public DefaultAttackSides[] DefaultAttackSide = new DefaultAttackSides[3];

    [System.Serializable]
    public struct DefaultAttackSides
    {
        public string name;
        public Enums.Tactics.PlayStyle.AttackSides Attackside;
        public bool Active;
    }
}
