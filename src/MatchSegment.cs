using UnityEngine;
using Enums.MatchEngine;

[System.Serializable]
public class MatchSegment
{
    //The ID of the Segment
    public int ID;
    //Represents GameHalf
    public MatchHalf Half;
    public string Name;
    //First Minute of a Match Segment
    public int StartTimeValue;
    //Chance of a goal beeing scored in this segment over all matches (percentage 0.0 - 1.0)
    public float ChancePercentage;
    //Last Minute of a Match Segment
    public int EndTimeValue;
}
