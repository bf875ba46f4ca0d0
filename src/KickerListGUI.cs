using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for stats tables that list kickers; subclasses sort and spawn one row per kicker.
/// </summary>
public abstract class KickerListGUI : ListGUI
{
    #region Lists

    // Raw unsorted list of kickers in the league
    protected List<Kicker> RawKickerList;

    // Cached sorted list of kickers in the league
    protected List<Kicker> SortedKickerList;
    #endregion

    #region Spawn Methods
    /// <summary>
    /// index is the row position in the table.
    /// </summary>
    protected abstract void SpawnRow(Kicker kicker, int index);
    #endregion

    protected KickerListGUI() : base()
    {
    }
}
