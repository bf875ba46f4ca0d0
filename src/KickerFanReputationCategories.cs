/*
 * ScriptableObject holding the list of fan reputation category assets.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "KickerFanReputationCategories", menuName = "Anstoss/Kicker/Fan ReputationCategories")]
public class KickerFanReputationCategories : ScriptableObject
{   
    [Header("List of all existing kicker injury proneness categories")]
    public List<KickerFanReputationCategory> FanReputationCategories;
}
