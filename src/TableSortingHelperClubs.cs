/*
 * Keeps an unsorted and a sorted list of Club rows and turns the table's column headers into sort
 * toggles. Each click cycles the clicked column through descending, ascending and unsorted order
 * and resets the other headers. Awake creates empty lists, Start wires the headers through
 * SetupLegend, callers feed data with SetRawKickerList, and ListUpdater fires after each re-sort
 * so a view can redraw from GetSortedKickerList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ListOrderers;
using static ListOrderers.Kickers;
using System;

public class TableSortingHelperClubs : MonoBehaviour
{
	[SerializeField]
	List<LegendMarkerClubs> Legend = new List<LegendMarkerClubs>();

	private List<Club> RawKickerList;
	private List<Club> SortedKickerList;

	public delegate void ListUpdate();

	public ListUpdate ListUpdater;

	private void Awake()
	{
		// Starting with empty lists means reads before SetRawKickerList return an empty list
		// rather than null.
		RawKickerList = new List<Club>();
		SortedKickerList = new List<Club>();
	}

	private void Start()
	{
		SetupLegend();
	}

	public void SetRawKickerList(List<Club> kList)
	{
		RawKickerList = kList;
	}

	public List<Club> GetSortedKickerList()
	{
		// An empty or null sorted list is replaced by the raw list, so an unsorted table, or a
		// sort that produced no rows, shows the raw order.
		IfthenElse.If(SortedKickerList == null || SortedKickerList.Count == 0).Then(() => SortedKickerList = RawKickerList);
		return SortedKickerList;
	}
	public void SetSortedKickerList(List<Club> kList)
	{
		SortedKickerList = kList;
	}

	public void SetupLegend()
	{
		foreach (var l in Legend)
		{
			// Only active headers are wired.
			if (l.gameObject.activeSelf)
			{
				// Missing components are only logged, and the lines below still use them.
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
				// Whether a header sorts or runs its customAction is decided at this point. A
				// customAction assigned later is not picked up by a header that was wired to sort.
				IfthenElse.If(l.customAction == null).Then(() => l.LegendButton.onClick.AddListener(() => SetArrowDisplayAndUpdateLists(l)))
					.Else(() => l.LegendButton.onClick.AddListener(() => l.customAction()));

			}
		}
	}

	/// <summary>
	/// Runs the listeners on the header at index pos as if it had been clicked. An index outside
	/// Legend throws ArgumentOutOfRangeException, and an inactive header has no listeners from
	/// SetupLegend.
	/// </summary>
	public void InvokeClickOnLegendAtPosition(int pos)
	{
		Legend[pos].LegendButton.onClick.Invoke();
	}

	/// <summary>
	/// Moves target one step through Neutral, Descending, Ascending and back to Neutral, and puts
	/// every other header in Neutral. If updateSortedKickerList is false, only the arrows change
	/// and ListUpdater does not fire.
	/// </summary>
	public void SetArrowDisplayAndUpdateLists(LegendMarkerClubs target, bool updateSortedKickerList = true)
	{

		for (int i = 0; i < Legend.Count; i++)
		{
			if (Legend[i] == target)
			{
				switch (Legend[i].status)
				{
					case (LegendMarkerClubs.ArrowStatus.Neutral):
						Legend[i].ToggleOrder(LegendMarkerClubs.ArrowStatus.Descending);
						if (updateSortedKickerList)
						{
							// target.descendingOrder has just been set by ToggleOrder, so
							// Club.GetOrderedList sorts descending here and ascending in the next
							// case.
							SortedKickerList = Club.GetOrderedList(RawKickerList, target.GetOrderAttribute(), target.descendingOrder);
							ListUpdater?.Invoke();
						}
						break;
					case (LegendMarkerClubs.ArrowStatus.Descending):
						Legend[i].ToggleOrder(LegendMarkerClubs.ArrowStatus.Ascending);
						if (updateSortedKickerList)
						{
							SortedKickerList = Club.GetOrderedList(RawKickerList, target.GetOrderAttribute(), target.descendingOrder);
							ListUpdater?.Invoke();
						}
						break;
					case (LegendMarkerClubs.ArrowStatus.Ascending):
						Legend[i].ToggleOrder(LegendMarkerClubs.ArrowStatus.Neutral);
						if (updateSortedKickerList)
						{
							// The neutral state shows the raw list itself rather than a copy.
							SortedKickerList = RawKickerList;
							ListUpdater?.Invoke();
						}
						break;
					default:
						// A status of None also ends in Neutral.
						Legend[i].ToggleOrder(LegendMarkerClubs.ArrowStatus.Neutral);
						if (updateSortedKickerList)
						{
							SortedKickerList = RawKickerList;
							ListUpdater?.Invoke();
						}
						break;
				}
			}
			else
			{
				Legend[i].ToggleOrder(LegendMarkerClubs.ArrowStatus.Neutral);
			}
		}
	}


	/// <summary>
	/// Orders the raw list by a caller-given key. The status is typed as
	/// LegendMarkerKickers.ArrowStatus. Descending and Ascending go to Club.SmartOrder, any other
	/// value returns the raw list, and the stored sorted list is not changed.
	/// </summary>
	public List<Club> GetSortedKickerList<T>(Func<Club, T> selector, LegendMarkerKickers.ArrowStatus status)
	{
		switch (status)
		{
			case (LegendMarkerKickers.ArrowStatus.Descending):
				return Club.SmartOrder(RawKickerList, selector, true);
			case (LegendMarkerKickers.ArrowStatus.Ascending):
				return Club.SmartOrder(RawKickerList, selector, false);
			default:
				return RawKickerList;
		}
	}

	public List<LegendMarkerClubs> GetMarkers()
	{
		return Legend;
	}
}
