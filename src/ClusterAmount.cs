/// <summary>
/// Relative frequency with which kickers of a position cluster are generated.
/// </summary>
[System.Serializable]
public struct ClusterAmount
{
    public string Name;
    public Kicker.Positions Cluster;
    /// <summary>
    /// Weight against the other entries: 1 and 3 give one quarter and three quarters.
    /// </summary>
    public int RelativeFrequency;
}
