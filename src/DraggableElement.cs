/*
 * Lets a UI element be dragged, then either dropped onto a DraggableElementDropZone or sent back
 * to where it started. InitializeDraggableElement must run before any drag, because
 * ReparentToBaseparent and ResetElement rely on the transforms it stores. During a drag the
 * element moves under BaseParent and stops taking raycasts, so drop zones underneath receive
 * pointer events and can register themselves through SetDropZone. When the drag ends, a missing
 * zone sends the element back to its origin. A set zone merges the scouting data and locks the
 * element until ResetElement.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class DraggableElement : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	/// <summary>
	/// Container the element moves under while it is being dragged.
	/// </summary>
	private Transform BaseParent;
	/// <summary>
	/// Parent at initialization; ResetElement puts the element back here.
	/// </summary>
	private Transform origin;
	private DraggableElementDropZone dropZone;
	public Action OnBeginDragAction;
	public Action OnResetAction;
	public Action<DraggableData> OnDropAction;
	private LayoutElement layoutElement;
	Camera cam;

	public bool isDraggable = true;
	private DraggableData DataPackage;

	public void InitializeDraggableElement(Transform baseParent, Camera UICamera = null, DraggableData dataPackage = null) 
	{
		BaseParent = baseParent;
		origin = this.transform.parent;
		cam = UICamera;
		// A null package keeps whatever DataPackage already holds, for example one set through
		// SetDataPackage.
		if (dataPackage is not null) {
			DataPackage = dataPackage;
		}
		if (transform.GetComponent<LayoutElement>() != null)
		{
			layoutElement = transform.GetComponent<LayoutElement>();
		}
	}

	public void OnBeginDrag(PointerEventData eventData) 
	{		
		if(isDraggable)
		{
			ReparentToBaseparent();
			// The element's own images would otherwise catch the pointer raycast, so zones below
			// would never get OnPointerEnter or OnDrop.
			ToggleRaycastTargets(false);
			// Clears any zone left over from an earlier drag, so only a zone entered during this
			// drag counts.
			ResetDropZone();
			OnBeginDragAction?.Invoke();
		}
	}

	public void OnDrag(PointerEventData eventData) {
		if (isDraggable) {
			// Without a camera the element does not follow the pointer. When a camera is set,
			// that camera is used for the conversion.
			if(cam != null)
			{
				Vector3 pos = Input.mousePosition;
				// ScreenToWorldPoint uses z as the distance in front of the camera, so the element
				// sits 100 units deep while it is dragged.
				pos.z = 100.0f;
				transform.position = cam.ScreenToWorldPoint(pos);
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData) {
		if(isDraggable)
		{
			// Unity's event system sends OnDrop to the zone before OnEndDrag here, so the zone has
			// already reparented the element while isDraggable was still true.
			if (dropZone == null)
			{
				ResetElement();
			}
			else
			{
				DropHandling();
			}
		}

		// The play-style switch below runs even when the element is not draggable, and is skipped
		// only for objects whose name contains this text.
		if (name.Contains("ScoutIconBg"))
        {
			return;
        }

        if (GameManager.Instance != null && GameManager.Instance.GetCurrentUser() != null)
        {
            // Only a change to Individual resets the formation to index 0; users already on
            // Individual keep theirs.
            if (GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle != Enums.Tactics.PlayStyle.ID.Individual)
            {
				GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle = Enums.Tactics.PlayStyle.ID.Individual;
				GameManager.Instance.GetCurrentUser().userSettings.GetSelectedPlayStyle().SetFormation(0);

				LOG.PrintSingle($"DraggableElement.cs , Playstyle = {GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle}", LOG.COLOR.white, "#LOG");
			}
        }
	}

	private void DropHandling()
	{
		SetLayoutIgnoreStatus(false);
		DraggableScoutingData DraggableScoutingData = DataPackage as DraggableScoutingData;
		DraggableScoutingData DropZoneDataPackage = dropZone.DataPackage as DraggableScoutingData;

		// Data is combined and reported only when both the element and the zone carry scouting
		// data; otherwise the element is still placed and locked.
		if (DraggableScoutingData is not null && DropZoneDataPackage is not null)
		{
			DataPackage = DraggableScoutingData.CombineData(DraggableScoutingData, DropZoneDataPackage);
			OnDropAction?.Invoke(DataPackage);
		}
		// After this, OnBeginDrag, OnDrag and OnEndDrag skip their drag steps until ResetElement
		// makes the element draggable again.
		isDraggable = false;
		RectTransform rect = transform.GetComponent<RectTransform>();
		// Moves the element back onto its new parent's plane after the drag held it at camera
		// depth 100.
		rect.position = new Vector3(rect.position.x, rect.position.y, rect.parent.position.z);
	}

	public void ResetElement() {
		SetLayoutIgnoreStatus(false);
		transform.SetParent(origin);
		// Position is reset as well, because the element stays wherever the pointer left it when
		// it was reparented during the drag.
		transform.position = origin.position;
		isDraggable = true;
		ToggleRaycastTargets(true);
		OnResetAction?.Invoke();
	}

	public void DestroyElement()
	{
		Destroy(transform.gameObject);
	}

	public void ToggleRaycastTargets(bool status)
	{
		Image[] images =  transform.GetComponentsInChildren<Image>();
		foreach(Image image in images)
		{
			image.raycastTarget = status;
		}
	}

	public void SetDropZone(DraggableElementDropZone dropzone) {
		dropZone = dropzone;
	}

	public void ResetDropZone()
	{
		dropZone = null;
	}

	public void SetLayoutIgnoreStatus(bool status)
	{
		if (layoutElement != null)
		{
			layoutElement.ignoreLayout = status;
		}
	}

	public void ReparentToBaseparent() {
		transform.SetParent(BaseParent.transform);
	}

	private void Start() {
	}

	private void Update() {
	}

	public DraggableData GetDataPackage()
	{
		return DataPackage;
	}

	public void SetDataPackage(DraggableData package)
	{
		DataPackage = package;
	}
}
