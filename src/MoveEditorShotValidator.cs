/*
 * Tracks whether the pointer is over this element. On enter and exit it recolors the
 * ball-controlling kicker's arrow, but only if that kicker exists and is selected. IsShotValid
 * reports the hover flag.
 */
using MoveEditor;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoveEditorShotValidator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField]
	private MoveEditorManager mgr;
	
	private bool validShot = false;

	public void OnPointerEnter(PointerEventData eventData)
	{
		if(mgr.BallControllingKicker != null && mgr.BallControllingKicker.IsSelected)
			mgr.BallControllingKicker.SetPassColor(mgr.BallControllingKicker.ShotColor);
		// Set even when no kicker controls the ball.
		validShot = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if(mgr.BallControllingKicker != null && mgr.BallControllingKicker.IsSelected)
			mgr.BallControllingKicker.SetPassColor(mgr.BallControllingKicker.DefaultArrowColor);
		validShot = false;
	}

	public bool IsShotValid()
	{
		return validShot;
	}
}
