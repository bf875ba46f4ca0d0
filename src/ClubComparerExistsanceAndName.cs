/*
 * Orders clubs by name with string CompareTo; null clubs sort after all others and two nulls
 * compare as equal.
 */
using System.Collections.Generic;
using System;


public class ClubComparerExistsanceAndName : IComparer<Club>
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

        return x.Name.CompareTo(y.Name);
    }
    #endregion
}
