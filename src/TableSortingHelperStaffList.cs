/*
 * Keeps a raw staff list and a sorted view of it, driven by clickable legend markers that act as
 * column headers. SetRawStaffList supplies the source list. Each marker click cycles its arrow
 * from Neutral to Descending to Ascending and back to Neutral, and resets every other marker to
 * Neutral. After each click, SortedStaffList is recomputed through StaffOrderer and ListUpdater is
 * invoked so the view can redraw. GetSortedKickerList offers a separate selector-based sort of the
 * raw list that leaves SortedStaffList untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ListOrderers;

public class TableSortingHelperStaffList : MonoBehaviour
{
    [SerializeField]
    List<StaffListLegendMarker> Legend = new List<StaffListLegendMarker>();

    public delegate void ListUpdate();

    /// <summary>
    /// Callback invoked after a marker click changes SortedStaffList. It may be null, which is why
    /// it is invoked with ?.
    /// </summary>
    public ListUpdate ListUpdater;

    List<Staff> RawStaffList;

    List<Staff> SortedStaffList;

    private void Start()
    {
        SetupLegend();
    }

    public void SetRawStaffList(List<Staff> staffList)
    {
        RawStaffList = staffList;
    }

    /// <summary>
    /// An empty sorted list is replaced by RawStaffList itself, so the caller then gets the same
    /// list object as the raw one.
    /// </summary>
    public List<Staff> GetSortedStaffList()
    {
        if (SortedStaffList.Count == 0)
        {
            SortedStaffList = RawStaffList;
        }
        return SortedStaffList;
    }
    
    public void SetSortedStaffList(List<Staff> staffList)
    {
        SortedStaffList = staffList;
    }

    /// <summary>
    /// Inactive markers are skipped. Each active marker gets hover callbacks through its button's
    /// UIHover and one click listener, which is its customAction when set and otherwise the
    /// arrow-cycle sort.
    /// </summary>
    public void SetupLegend()
    {
        foreach (var l in Legend)
        {
            if (l.gameObject.activeSelf == false)
            {
                continue;
            }
            if (l.LegendButton == null)
            {
                Debug.Log("no Button:" + l.GetOrderAttribute());
            }
            if (l.LegendButton.transform.GetComponent<UIHover>() == null)
            {
                Debug.Log("There is no UIHover attached to " + l.LegendButton.gameObject.name);
            }
            // The lambdas capture l. Because foreach gives each iteration its own variable in C#,
            // each button toggles its own marker.
            l.LegendButton.transform.GetComponent<UIHover>().EnterAction = () => { l.ToggleHoverEffect(true); };
            l.LegendButton.transform.GetComponent<UIHover>().ExitAction = () => { l.ToggleHoverEffect(false); };
            if (l.customAction == null)
            {
                l.LegendButton.onClick.AddListener(() => { SetArrowDisplayAndUpdateLists(l); });
            }
            else
            {
                l.LegendButton.onClick.AddListener(() => { l.customAction(); });
            }
        }
    }

    /// <summary>
    /// Walks the whole legend: the target's arrow moves forward one step and every other marker is
    /// forced to Neutral, so only one column shows a sort arrow. With updateSortedKickerList false,
    /// only the arrows change, and SortedStaffList and ListUpdater are left alone.
    /// </summary>
    public void SetArrowDisplayAndUpdateLists(StaffListLegendMarker target, bool updateSortedKickerList = true)
    {
        for (int i = 0; i < Legend.Count; i++)
        {
            if (Legend[i] == target)
            {
                switch (Legend[i].status)
                {
                    case StaffListLegendMarker.ArrowStatus.Neutral:
                        Legend[i].ToggleOrder(StaffListLegendMarker.ArrowStatus.Descending);
                        if (updateSortedKickerList)
                        {
                            // The Descending and Ascending steps make the same call. Direction
                            // comes from target.descendingOrder, which is read after ToggleOrder
                            // has run.
                            SortedStaffList =
                                StaffOrderer.GetOrderedStaffList(RawStaffList, target.GetOrderAttribute(),
                                    target.descendingOrder);
                            ListUpdater?.Invoke();
                        }
                        break;
                    case StaffListLegendMarker.ArrowStatus.Descending:
                        Legend[i].ToggleOrder(StaffListLegendMarker.ArrowStatus.Ascending);
                        if (updateSortedKickerList)
                        {
                            SortedStaffList =
                                StaffOrderer.GetOrderedStaffList(RawStaffList, target.GetOrderAttribute(),
                                    target.descendingOrder);
                            ListUpdater?.Invoke();
                        }
                        break;
                    case StaffListLegendMarker.ArrowStatus.Ascending:
                        Legend[i].ToggleOrder(StaffListLegendMarker.ArrowStatus.Neutral);
                        if (updateSortedKickerList)
                        {
                            // Going back to Neutral restores the raw order by pointing at the
                            // RawStaffList reference.
                            SortedStaffList = RawStaffList;
                            ListUpdater?.Invoke();
                        }
                        break;
                    // Any other status also resets to Neutral and the raw list.
                    default:
                        Legend[i].ToggleOrder(StaffListLegendMarker.ArrowStatus.Neutral);
                        if (updateSortedKickerList)
                        {
                            SortedStaffList = RawStaffList;
                            ListUpdater?.Invoke();
                        }
                        break;
                }
            }
            else
            {
                Legend[i].ToggleOrder(StaffListLegendMarker.ArrowStatus.Neutral);
            }
        }
    }

    /// <summary>
    /// Descending passes true and Ascending passes false to SmartOrder. Any other
    /// LegendMarkerKickers status returns RawStaffList itself, unsorted. The result is only
    /// returned, not stored.
    /// </summary>
    public List<Staff> GetSortedKickerList<T>(Func<Staff, T> selector, LegendMarkerKickers.ArrowStatus status)
    {
        switch (status)
        {
            case LegendMarkerKickers.ArrowStatus.Descending:
                return StaffOrderer.SmartOrder(RawStaffList, selector, true);
            case LegendMarkerKickers.ArrowStatus.Ascending:
                return StaffOrderer.SmartOrder(RawStaffList, selector, false);
            default:
                return RawStaffList;
        }
    }

    public List<StaffListLegendMarker> GetMarkers() => Legend;
}
