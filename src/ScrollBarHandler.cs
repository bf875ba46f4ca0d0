/*
 * On Start, finds the Scrollbar on this object and passes it, together with the table
 * RectTransform, to the up and down ScrollHandler buttons, telling each one its direction.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScrollBarHandler : MonoBehaviour
{
	[SerializeField]
	RectTransform tableObject;
	[SerializeField]
	ScrollHandler upHandler;
	[SerializeField]
	ScrollHandler downHandler;

	Scrollbar scrollBar;

	void Start()
	{
		scrollBar = this.transform.GetComponent<Scrollbar>();
		// A missing Scrollbar is only logged, and the handlers are still initialized.
		if (scrollBar == null)
		{
			Debug.LogError($"Expected Scrollbar on Object {this.transform.name} not found.");
		}

		upHandler.InitializeScrollHandler(tableObject, scrollBar, true);
		downHandler.InitializeScrollHandler(tableObject, scrollBar, false);
	}

	void Update()
	{

	}
}
