/*
 * Calls Init on the assigned StringPages at Start, doing nothing when none is assigned.
 */
using UnityEngine;
using Assets.Utilities;

public class GUIStringPages: MonoBehaviour
{
	public GUISelectorString StringPages;

	private void Start()
	{
		if(StringPages != null) {
			StringPages.Init();
		}
	}
}
