/*
 * Gives each grid cell a Guid, created on Awake unless one is already set. It also supplies an
 * equality comparer that treats cells with the same gridcellID as equal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridCell : MonoBehaviour
{
    public Guid gridcellID;
    public Dictionary<MatchKickerCache, List<GridCell>>[] KickerListForTackles;

    public Kicker.NewPositions CellGroup;
    public void Awake()
    {
        if(gridcellID == Guid.Empty)
        {
            gridcellID = Guid.NewGuid();
        }
    }

    public class EqualityComparer : IEqualityComparer<GridCell>
    {
        public bool Equals(GridCell x, GridCell y)
        {
            return x.gridcellID == y.gridcellID;
        }

        public int GetHashCode(GridCell obj)
        {
            return (FNVConstants.OffsetBasis ^ obj.GetHashCode()) * FNVConstants.Prime;
        }
    }
}
