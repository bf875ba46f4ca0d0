using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Container for easier editing of Construction Assets
/// </summary>
public class BlockSettingContainer : ScriptableObject
{
    /// <summary>
    /// Only groups block assets so they can be edited together.
    /// </summary>
    public List<BlockSettingData> BlockSetting = new List<BlockSettingData>();
}
