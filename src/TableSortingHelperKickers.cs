/*
 * Holds the Kicker rows of one table as a raw list and a sorted view, and turns its column headers
 * into sort toggles. Start wires hover and click handlers in SetupLegend. Each click advances the
 * clicked column from neutral to descending to ascending and back, resets the other columns,
 * rebuilds the sorted list and fires ListUpdater. Callers load rows with SetRawKickerList, may
 * narrow them with FilterRawList, and read rows with GetSortedKickerList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ListOrderers;
using static ListOrderers.Kickers;
using System;

public class TableSortingHelperKickers : MonoBehaviour
{
	[SerializeField]
	List<LegendMarkerKickers> Legend = new List<LegendMarkerKickers>();

	private List<Kicker> RawKickerList;
	private List<Kicker> SortedKickerList;

	public delegate void ListUpdate();

	public ListUpdate ListUpdater;

	private void Awake()
	{
		// With these empty lists, FilterRawList and GetSortedKickerList work before any data is
		// set.
		RawKickerList = new List<Kicker>();
		SortedKickerList = new List<Kicker>();
	}

	private void Start()
	{
		SetupLegend();
	}

	/// <summary>
	/// Passing nullSortedList true drops an earlier sort, so the next GetSortedKickerList returns
	/// the new raw list. Otherwise a previously sorted list keeps being returned.
	/// </summary>
	public void SetRawKickerList(List<Kicker> kList, bool nullSortedList = false)
	{
		RawKickerList = kList;

		if (nullSortedList)
		{
			SortedKickerList = null;
		}
	}

	/// <summary>
	/// Removes, in place, every kicker the predicate rejects. This changes the list the caller
	/// passed to SetRawKickerList, and also the sorted view whenever that view refers to the raw
	/// list.
	/// </summary>
	public void FilterRawList(Predicate<Kicker> predicate)
	{
		for (int i = 0; i < RawKickerList.Count; i++)
		{
			if (!predicate(RawKickerList[i]))
			{
				// i-- makes the loop check again the index that the next item has shifted into.
				// Example: for [a, b, c] with a and b rejected, removing a at i=0 gives [b, c], i
				// goes back to 0, b is removed, and c is kept.
				RawKickerList.RemoveAt(i--);
			}
		}
	}


	public List<Kicker> GetSortedKickerList()
	{
		// A null or empty sorted list falls back to the raw list. This is also what makes a
		// nullSortedList reset take effect.
		IfthenElse.If(SortedKickerList == null || SortedKickerList.Count == 0).Then(() => SortedKickerList = RawKickerList);
		return SortedKickerList;
	}
	public void SetSortedKickerList(List<Kicker> kList)
	{
		SortedKickerList = kList;
	}

	public void SetupLegend()
	{
		foreach (var l in Legend)
		{
			// Inactive headers are skipped entirely.
			if (l.gameObject.activeSelf)
			{
				// Both checks only log and do not stop the wiring below.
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
				// The customAction null check runs once, here. The Else listener calls
				// customAction each time it is clicked.
				IfthenElse.If(l.customAction == null).Then(() => l.LegendButton.onClick.AddListener(() => SetArrowDisplayAndUpdateLists(l)))
					.Else(() => l.LegendButton.onClick.AddListener(() => l.customAction()));
			}
		}
	}

	public void InvokeClickOnLegendAtPosition(int pos)
	{
		// Fires the listeners of the header at pos as if it were clicked. pos must be a valid
		// index into Legend, which SortingCriteria.ToInt is meant to give.
		Legend[pos].LegendButton.onClick.Invoke();
	}

	/// <summary>
	/// Cycles target from Neutral to Descending to Ascending and back to Neutral, and forces every
	/// other header to Neutral. updateSortedKickerList false changes only the arrows.
	/// </summary>
	public void SetArrowDisplayAndUpdateLists(LegendMarkerKickers target, bool updateSortedKickerList = true)
	{

		for (int i = 0; i < Legend.Count; i++)
		{
			if (Legend[i] == target)
			{
				switch (Legend[i].status)
				{
					case (LegendMarkerKickers.ArrowStatus.Neutral):
						Legend[i].ToggleOrder(LegendMarkerKickers.ArrowStatus.Descending);
						if (updateSortedKickerList)
						{
							// ToggleOrder above has just set descendingOrder, so this call sorts
							// descending, and the next case sorts ascending.
							SortedKickerList = Kickers.GetOrderedList(RawKickerList, target.GetOrderAttribute(), target.descendingOrder);
							ListUpdater?.Invoke();
						}
						break;
					case (LegendMarkerKickers.ArrowStatus.Descending):
						Legend[i].ToggleOrder(LegendMarkerKickers.ArrowStatus.Ascending);
						if (updateSortedKickerList)
						{
							SortedKickerList = Kickers.GetOrderedList(RawKickerList, target.GetOrderAttribute(), target.descendingOrder);
							ListUpdater?.Invoke();
						}
						break;
					case (LegendMarkerKickers.ArrowStatus.Ascending):
						Legend[i].ToggleOrder(LegendMarkerKickers.ArrowStatus.Neutral);
						if (updateSortedKickerList)
						{
							// Neutral hands back the raw list itself, so later FilterRawList calls
							// also change what is shown.
							SortedKickerList = RawKickerList;
							ListUpdater?.Invoke();
						}
						break;
					default:
						// A status of None also resets to Neutral.
						Legend[i].ToggleOrder(LegendMarkerKickers.ArrowStatus.Neutral);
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
				Legend[i].ToggleOrder(LegendMarkerKickers.ArrowStatus.Neutral);
			}
		}
	}


	/// <summary>
	/// Orders the raw list by any key using Kickers.SmartOrder. Descending passes true, Ascending
	/// passes false, and any other status returns the raw list. The stored sorted list stays as it
	/// is.
	/// </summary>
	public List<Kicker> GetSortedKickerList<T>(Func<Kicker, T> selector, LegendMarkerKickers.ArrowStatus status)
	{
		switch (status)
		{
			case (LegendMarkerKickers.ArrowStatus.Descending):

				return Kickers.SmartOrder(RawKickerList, selector, true);
			case (LegendMarkerKickers.ArrowStatus.Ascending):
				return Kickers.SmartOrder(RawKickerList, selector, false);
			default:
				return RawKickerList;
		}
	}

	public List<LegendMarkerKickers> GetMarkers()
	{
		return Legend;
	}

	/// <summary>
	/// Columns of the kicker reward table, in the order of its legend markers, so that ToInt gives
	/// a marker's index in GetMarkers. The reward columns follow each other, TotalRewards last.
	/// </summary>
	public enum SortingCriteria
	{
		Position,
		Name,
		ParticipationRewards,
		PointRewards,
		GoalRewards,
		ChampionshipRewards,
		International,
		LeagueStay,
		TotalRewards
	}
}

public static class SortingCriteriaExtension
{
	/// <summary>
	/// Returns the enum's underlying value, which follows declaration order: Position is 0, Name is
	/// 1, and so on up to TotalRewards at 8.
	/// </summary>
	public static int ToInt(this TableSortingHelperKickers.SortingCriteria criterion)
	{
		return (int)criterion;
	}
}
