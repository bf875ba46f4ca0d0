/*
 * Orders clubs by the ID of their current league, ascending; null clubs sort after every club and
 * two nulls rank equal.
 */
using System.Collections.Generic;
using System;


public class ClubComparerExistanceAndLeague : IComparer<Club>
{
    #region IComparer implementation
    public int Compare(Club x, Club y)
    {
        if(x == null && y == null)
            return 0;

        if(x == null)
            return 1;

        if(y == null)
            return -1;

        return x.CurrentLeague.GetLeagueID().CompareTo(y.CurrentLeague.GetLeagueID());
    }
    #endregion
}
