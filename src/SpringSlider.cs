/*
 * A Slider that starts at BaseValue and snaps back to it when the pointer is released, which also
 * clears the update flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpringSlider : Slider
{

	public float BaseValue;

	public bool update;

	public void Start()
	{
		value = BaseValue;
	}


	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		// The reset comes before the base release handling.
		value = BaseValue;
		update = false;
		base.OnPointerUp(eventData);
	}

	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);
	}
}
