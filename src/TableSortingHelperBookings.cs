/*
 * Keeps an unsorted and a sorted list of Booking rows for one table. It wires the table's column
 * headers so that each click cycles that column through descending, ascending and unsorted order.
 * Start calls SetupLegend to attach hover and click handlers. Callers supply rows with
 * SetRawBookingList, read them with GetSortedBookingList and subscribe to ListUpdater, which fires
 * after each re-sort. Only one column sorts at a time, because a click resets every other header
 * to neutral.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ListOrderers;
using System;

public class TableSortingHelperBookings : MonoBehaviour
{
	[SerializeField]
	List<LegendMarkerBookings> Legend = new List<LegendMarkerBookings>();

	/// <summary>
	/// The raw list is stored as given. The sorted list either refers to that same list or holds
	/// what Bookings.GetOrderedStaffList returned.
	/// </summary>
	private List<Booking> RawBookingsList;
	private List<Booking> SortedBookingsList;

	public delegate void ListUpdate();

	/// <summary>
	/// Fired after a click changes the sorted list, so a view can redraw. It may be null.
	/// </summary>
	public ListUpdate ListUpdater;

	private void Start()
	{
		SetupLegend();
	}

	public void SetRawBookingList(List<Booking> bookingList)
	{
		RawBookingsList = bookingList;
	}

	public List<Booking> GetSortedBookingList()
	{
		// A null or empty sorted list falls back to the raw list, so before any sort, or after a
		// sort that gave no rows, the raw order is returned.
		IfthenElse.If(SortedBookingsList == null || SortedBookingsList.Count == 0).Then(() => SortedBookingsList = RawBookingsList);
		return SortedBookingsList;
	}
	public void SetSortedBookingList(List<Booking> bookingList)
	{
		SortedBookingsList = bookingList;
	}

	public void SetupLegend()
	{
		foreach (var l in Legend)
		{
			// Inactive headers get no hover or click handlers.
			if (l.gameObject.activeSelf)
			{
				// These checks only log; they do not skip the header.
				if (l.LegendButton == null)
				{
					Debug.Log($"no Button:{l.GetOrderAttribute().ToString()}");
				}
				if (l.LegendButton.transform.GetComponent<UIHover>() == null)
				{
					Debug.Log($"There is no UIHover attached to {l.LegendButton.gameObject.name}");
				}
				l.LegendButton.transform.GetComponent<UIHover>().EnterAction = () => l.ToggleHoverEffect(true);
				l.LegendButton.transform.GetComponent<UIHover>().ExitAction = () => l.ToggleHoverEffect(false);
				// The customAction null check happens once, here, and picks which listener to add.
				// The Else listener reads customAction again each time it is clicked.
				IfthenElse.If(l.customAction == null).Then(() => l.LegendButton.onClick.AddListener(() => SetArrowDisplayAndUpdateLists(l)))
					.Else(() => l.LegendButton.onClick.AddListener(() => l.customAction()));
			}
		}
	}

	/// <summary>
	/// Advances target from Neutral to Descending, then to Ascending, then back to Neutral, and
	/// sets every other header to Neutral. With updateSortedBookingsList false, only the arrows
	/// change.
	/// </summary>
	public void SetArrowDisplayAndUpdateLists(LegendMarkerBookings target, bool updateSortedBookingsList = true)
	{

		for (int i = 0; i < Legend.Count; i++)
		{
			if (Legend[i] == target)
			{
				switch (Legend[i].status)
				{
					case (LegendMarkerBookings.ArrowStatus.Neutral):
						Legend[i].ToggleOrder(LegendMarkerBookings.ArrowStatus.Descending);
						if (updateSortedBookingsList)
						{
							// The ToggleOrder call just above set target.descendingOrder, so it is
							// true here and false in the Ascending step below.
							SortedBookingsList = Bookings.GetOrderedStaffList(RawBookingsList, target.GetOrderAttribute(), target.descendingOrder);
							ListUpdater?.Invoke();
						}
						break;
					case (LegendMarkerBookings.ArrowStatus.Descending):
						Legend[i].ToggleOrder(LegendMarkerBookings.ArrowStatus.Ascending);
						if (updateSortedBookingsList)
						{
							SortedBookingsList = Bookings.GetOrderedStaffList(RawBookingsList, target.GetOrderAttribute(), target.descendingOrder);
							ListUpdater?.Invoke();
						}
						break;
					case (LegendMarkerBookings.ArrowStatus.Ascending):
						Legend[i].ToggleOrder(LegendMarkerBookings.ArrowStatus.Neutral);
						if (updateSortedBookingsList)
						{
							// Going back to neutral restores the raw order by sharing the raw list
							// itself.
							SortedBookingsList = RawBookingsList;
							ListUpdater?.Invoke();
						}
						break;
					default:
						// A status of None is treated like Ascending and returns to Neutral.
						Legend[i].ToggleOrder(LegendMarkerBookings.ArrowStatus.Neutral);
						if (updateSortedBookingsList)
						{
							SortedBookingsList = RawBookingsList;
							ListUpdater?.Invoke();
						}
						break;
				}
			}
			else
			{
				Legend[i].ToggleOrder(LegendMarkerBookings.ArrowStatus.Neutral);
			}
		}
	}


	/// <summary>
	/// Sorts the raw list by any key rather than by a header's attribute. Descending and Ascending
	/// call Bookings.SmartOrder, and any other status returns the raw list. SortedBookingsList is
	/// left unchanged.
	/// </summary>
	public List<Booking> GetSortedKickerList<T>(Func<Booking, T> selector, LegendMarkerBookings.ArrowStatus status)
	{
		switch (status)
		{
			case (LegendMarkerBookings.ArrowStatus.Descending):
				return Bookings.SmartOrder(RawBookingsList, selector, true);
			case (LegendMarkerBookings.ArrowStatus.Ascending):
				return Bookings.SmartOrder(RawBookingsList, selector, false);
			default:
				return RawBookingsList;
		}
	}

	public List<LegendMarkerBookings> GetMarkers()
	{
		return Legend;
	}
}
