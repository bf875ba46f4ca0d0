/*
 * Controls one clickable column header of a staff list. It rotates an arrow image to show neutral,
 * descending or ascending order and stores that state in status. GetOrderAttribute exposes the
 * column's OrderAttribute. Callers read status, pass the next state to ToggleOrder, and show or
 * hide HoverEffect through ToggleHoverEffect.
 */
using UnityEngine;
using UnityEngine.UI;
using static ListOrderers.StaffOrderer;
using System;

public class StaffListLegendMarker : MonoBehaviour
{
	public Button LegendButton;
	[HideInInspector]
	public bool descendingOrder = false;
	[SerializeField]
	GameObject HoverEffect;
	[SerializeField]
	OrderAttribute OrderAttribute;
	public enum ArrowStatus
	{
		None,
		Neutral,
		Descending,
		Ascending,
	}

	[HideInInspector]
	public ArrowStatus status = ArrowStatus.Neutral;
	[SerializeField]
	RectTransform ArrowImg;

	/// <summary>
	/// Stored here for callers to read; this class never invokes it.
	/// </summary>
	public System.Action customAction;

	/// <summary>
	/// Passing None (the default) leaves the arrow and status alone and only returns
	/// descendingOrder, which only Descending makes true.
	/// </summary>
	public bool ToggleOrder(ArrowStatus stat = ArrowStatus.None)
	{
		// The arrow keeps its world position and is rotated in world space: neutral -90°,
		// descending 0°, ascending 180° about z.
		switch (stat)
		{
			case (ArrowStatus.Neutral):
				ArrowImg.SetPositionAndRotation(ArrowImg.position, Quaternion.Euler(new Vector3(0, 0, -90)));
				descendingOrder = false;
				break;
			case (ArrowStatus.Descending):
				ArrowImg.SetPositionAndRotation(ArrowImg.position, Quaternion.Euler(Vector3.zero));
				descendingOrder = true;
				break;
			case (ArrowStatus.Ascending):
				ArrowImg.SetPositionAndRotation(ArrowImg.position, Quaternion.Euler(new Vector3(0, 0, 180)));
				descendingOrder = false;
				break;
			default:
				break;
		}
		if (!(stat is ArrowStatus.None))
		{
			status = stat;
		}
		return descendingOrder;
	}

	public void ToggleHoverEffect(bool status)
	{
		HoverEffect.SetActive(status);
	}

	public OrderAttribute GetOrderAttribute()
	{
		return OrderAttribute;
	}
}
