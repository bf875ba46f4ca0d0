/*
 * Scrolls a table while its button is held down. Pointer down and pointer up switch isScrolling,
 * and each FixedUpdate step moves the table's local y position by a fraction of its height.
 * InitializeScrollHandler must run first to supply the table, the scrollbar and the direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class ScrollHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	[Range(0, 1), SerializeField]
	float scrollDistance = 1;

	RectTransform tableObject;
	Scrollbar bar;

	bool isScrolling = false;

	bool isUpButton = false;

	/// <summary>
	/// An up button moves the table by a negative y step, a down button by a positive one.
	/// </summary>
	int Direction => isUpButton ? -1 : 1;

	//scrollbutton needs to be held
	public void OnPointerDown(PointerEventData eventData)
	{
		isScrolling = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isScrolling = false;
	}

	public void InitializeScrollHandler(RectTransform table, Scrollbar scrollBar, bool upButton)
	{
		tableObject = table;
		bar = scrollBar;
		isUpButton = upButton;
	}

	void Start()
	{

	}

	void FixedUpdate()
	{
		if (isScrolling)
		{
			MoveTable();
		}
	}

	void MoveTable()
	{
		void Scroll()
		{
			var pos = tableObject.localPosition;
			// scrollDistance is treated as a percentage of the table height. Example: with
			// scrollDistance 1 and a table 500 units tall, each step moves y by 500 × 0.01 = 5
			// units.
			var newPos = new Vector3(pos.x, pos.y + (tableObject.rect.height * (scrollDistance / 100)) * Direction, pos.z);
			tableObject.localPosition = newPos;
		}

		// Movement stops at the scrollbar's ends: down only while value is above 0, up only while
		// value is below 1.
		if (Direction == 1 && bar.value > 0)
		{
			Scroll();
		}
		else if (Direction == -1 && bar.value < 1)
		{
			Scroll();
		}
	}
}
