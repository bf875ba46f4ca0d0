/*
 * Records one foul: the side that committed it, any card given, and whether it injured someone.
 */
using UnityEngine;

public class Foul
{
    public bool IsCommittedByHomeTeam;
    public bool IsYellowCard;
    public bool IsYellowRedCard;
    public bool IsRedCard;
    public bool IsCausingInjury;

    /// <summary>
    /// Only the side is required; omitted flags default to false, meaning no card and no injury.
    /// </summary>
    public Foul(bool isCommittedByHomeTeam, bool isYellowCard = false,
                bool isYellowRedCard = false, bool isRedCard = false, 
                bool isCausingInjury = false)
    {
        IsCommittedByHomeTeam = isCommittedByHomeTeam;
        IsYellowCard = isYellowCard;
        IsYellowRedCard = isYellowRedCard;
        IsRedCard = isRedCard;
        IsCausingInjury = isCausingInjury;
    }
}
