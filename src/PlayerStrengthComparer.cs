/*
 * Orders kickers by ascending Strength: 1 when the first is stronger, -1 when weaker, 0 on ties.
 */
using System.Collections.Generic;

public class PlayerStrengthComparer : IComparer<Kicker>
{
    public int Compare(Kicker firstKicker, Kicker secondKicker)
    {
        if (firstKicker.Strength > secondKicker.Strength)
        {
            return 1;
        }
        else if (secondKicker.Strength > firstKicker.Strength)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}
