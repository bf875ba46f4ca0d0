/*
 * Lets a UI element be dragged out of its layout and dropped back at a new position or into
 * another parent. On begin drag, a placeholder with the same preferred size takes the element's
 * slot. The element then moves up to its grandparent and stops blocking raycasts, so drop zones
 * underneath receive pointer events. During the drag, drop zones may change placeHolderParent and
 * parentToReturnTo. On end, the element joins parentToReturnTo at the placeholder's sibling index.
 * The element needs LayoutElement and CanvasGroup components.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [HideInInspector]
    public Transform parentToReturnTo = null;
    [HideInInspector]
    public Transform placeHolderParent = null;

    private GameObject placeHolder = null;

    public void OnBeginDrag(PointerEventData eventData)
    {
        placeHolder = new GameObject();
        placeHolder.transform.SetParent(this.transform.parent);
        LayoutElement le = placeHolder.AddComponent<LayoutElement>();
        le.preferredWidth = this.GetComponent<LayoutElement>().preferredWidth;
        le.preferredHeight = this.GetComponent<LayoutElement>().preferredHeight;
        le.flexibleWidth = 0;
        le.flexibleHeight = 0;
        placeHolder.transform.SetSiblingIndex(this.transform.GetSiblingIndex());

        parentToReturnTo = this.transform.parent;
        placeHolderParent = parentToReturnTo;
        this.transform.SetParent(this.transform.parent.parent);

        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only the pointer's vertical position is followed: the screen point is converted with x 0
        // and depth 50, and then local x and z are reset to 0.
        this.transform.position = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(0.0f, eventData.position.y, 50.0f));
        this.transform.localPosition = new Vector3(0.0f, this.transform.localPosition.y, 0.0f);

        if (placeHolder.transform.parent != placeHolderParent)
        {
            placeHolder.transform.SetParent(placeHolderParent);
        }

        // The placeholder goes before the first child lying below the dragged element, or to the
        // end if there is none. The index drops by one when the placeholder already sits earlier,
        // because moving it shifts later children up. Example: placeholder at 1 and element above
        // child 3 give index 2.
        int newSiblingIndex = placeHolderParent.childCount;

        for(int i=0; i<placeHolderParent.childCount; i++)
        {
            if (this.transform.position.y > placeHolderParent.GetChild(i).position.y)
            {
                newSiblingIndex = i;

                if (placeHolder.transform.GetSiblingIndex() < newSiblingIndex)
                {
                    newSiblingIndex--;
                }

                break;

            }
        }

        placeHolder.transform.SetSiblingIndex(newSiblingIndex);
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        this.transform.SetParent(parentToReturnTo);
        this.transform.SetSiblingIndex(placeHolder.transform.GetSiblingIndex());
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        // DestroyImmediate removes the placeholder within this frame, so it leaves the layout at
        // once.
        DestroyImmediate(placeHolder);
    }

}
