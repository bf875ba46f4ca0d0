/*
 * Asset that holds a list of internal upgrade definitions.
 */
using System.Collections.Generic;
using UnityEngine;

public class InternalUpgradeContainer : ScriptableObject
{
    public List<InternalUpgradeData> Upgrades = new List<InternalUpgradeData>();
}
