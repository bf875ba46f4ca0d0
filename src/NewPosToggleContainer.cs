using UnityEngine.UI;

/// <summary>
/// Links a position to its toggle.
/// </summary>
[System.Serializable]
public struct NewPosToggleContainer
{
    /// <summary>
    /// Pairs one position value with the toggle that represents it.
    /// </summary>
    public Kicker.NewPositions NewPos;
    public Toggle toggle;
}
