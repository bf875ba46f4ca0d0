/*
 * Sizes and positions the content object of a ScrollRect table, snaps the view to a row, clears
 * rows, and passes pointer drag and scroll events on to optional callbacks. Awake fills in the
 * ScrollRect and the content object from this GameObject when they were not assigned in the
 * Inspector. When no table is passed, the other methods fall back to that content object.
 * ScaleScrollTable reads the rows' current sizes, so it must run after the rows are laid out.
 * SnapTo forces a canvas update before it reads the layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DataTable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
    /// <summary>
    /// The content object whose children are the table rows. ScaleScrollTable, ResetScrollTable and
    /// ClearTableCells use it when no other table is passed.
    /// </summary>
    public GameObject ScrollTable;

    public ScrollRect scrollRect;

    /// <summary>
    /// Each callback is invoked with no arguments by the matching event handler at the end of the
    /// class, and is skipped when null.
    /// </summary>
    public Action onBeginDrag;
    public Action onDrag;
    public Action onEndDrag;
    public Action onScroll;

    void Awake()
    {
        // Values assigned in the Inspector are kept, and only missing ones are looked up through
        // this GameObject's ScrollRect.
        if (scrollRect == null)  scrollRect = this.transform.GetComponent<ScrollRect>();
        if (ScrollTable == null) ScrollTable = this.transform.GetComponent<ScrollRect>().content.gameObject;
    }

    /// <summary>
    /// scales the scrollTable content to fit the objects within. You need to call this function after you 
    /// have layed out your datatable
    /// </summary>
    /// <param name="scrollTable">Scroll table.</param>
    public void ScaleScrollTable(GameObject scrollTable = null, float SpecificSize = 0.0f,
                                 RectTransform.Axis orientation = RectTransform.Axis.Vertical,
                                 bool variableSizes = false, bool onlyActiveObjects = false)
    {
        if (scrollTable == null)
        {
            scrollTable = ScrollTable;
        }

        // This local ScrollRect shadows the field, so only a ScrollRect on this GameObject counts
        // here. When there is none, the size below is applied along the orientation argument
        // instead of the ScrollRect's vertical flag.
        ScrollRect scrollRect = this.transform.GetComponent<ScrollRect>();
        HorizontalLayoutGroup horLayout = null; VerticalLayoutGroup vertLayout = null;
        if (scrollTable.GetComponent<HorizontalLayoutGroup>() != null) horLayout = scrollTable.GetComponent<HorizontalLayoutGroup>();
        if (scrollTable.GetComponent<VerticalLayoutGroup>() != null) vertLayout = scrollTable.GetComponent<VerticalLayoutGroup>();

        // SpecificSize starts from the passed value and grows by each counted child's height
        // (width for a horizontal axis), plus one spacing per child for each layout group present.
        // Example: three rows 40 high, vertical spacing 5 and top padding 10 give 3*(40+5) + 10 +
        // 5 = 150.
        if (variableSizes)
        {
            // sum up the individual sizes 
            for (int i = 0; i < scrollTable.transform.childCount; i++)
            {
                // With onlyActiveObjects false every child counts; with it true, only children
                // active in the hierarchy count.
                if (((scrollTable.transform.GetChild(i).gameObject.activeInHierarchy) && (onlyActiveObjects)) ||
                    (!onlyActiveObjects))
                {
                    SpecificSize += orientation ==
                        RectTransform.Axis.Vertical ? scrollTable.transform.GetChild(i).GetComponent<RectTransform>().sizeDelta.y :
                                                scrollTable.transform.GetChild(i).GetComponent<RectTransform>().sizeDelta.x;
                    if (horLayout != null) SpecificSize += horLayout.spacing;

                    if (vertLayout != null) SpecificSize += vertLayout.spacing;
                }

            }

            // if there is padding the first element gets the spacing and padding added, so add
            // all the paddings that are > 0
            if (horLayout != null && horLayout.padding.left > 0)
            {
                SpecificSize += horLayout.padding.left + horLayout.spacing;
            }

            if (vertLayout != null && vertLayout.padding.top > 0)
            {
                SpecificSize += vertLayout.padding.top + vertLayout.spacing;
            }
        }

        // A positive size, passed in or summed above, is applied directly. The axis comes from the
        // ScrollRect's vertical flag, or from orientation when there is no ScrollRect.
        if (SpecificSize > 0.0f)
        {
            RectTransform content = scrollTable.GetComponent<RectTransform>();

            if (scrollRect == null)
            {
                if (orientation == RectTransform.Axis.Vertical)
                {
                    content.sizeDelta = new Vector2(content.sizeDelta.x, SpecificSize);
                }
                else
                {
                    content.sizeDelta = new Vector2(SpecificSize, content.sizeDelta.y);
                }
            }
            else
            {
                if (scrollRect.vertical)
                {
                    content.sizeDelta = new Vector2(content.sizeDelta.x, SpecificSize);
                }
                else
                {
                    content.sizeDelta = new Vector2(SpecificSize, content.sizeDelta.y);
                }
            }
        }
        else
        {
            // do it manually
            if (scrollTable.transform.childCount > 0)
            {
                // Reached with at least one child and no positive size. Every counted row is
                // assumed to be as big as the first child, so an empty table is left unchanged.
                RectTransform content = scrollTable.GetComponent<RectTransform>();
                int spacingSum = 0; int count = 0;
                for (int i=0; i<scrollTable.transform.childCount; i++)
                {
                    if (((scrollTable.transform.GetChild(i).gameObject.activeInHierarchy) && (onlyActiveObjects)) ||
                    ( !onlyActiveObjects))
                    {
                        count++;
                    }
                }

                // Example: 4 counted rows 30 high, spacing 2.6 truncated to 2, and top and bottom
                // padding of 5 give 4*30 + 4*2 + 5 + 5 = 138. Both branches run when the
                // ScrollRect scrolls both ways and both layout groups are present.
                if (scrollRect.vertical && vertLayout != null)
                {
                    spacingSum =  count * (int)vertLayout.spacing;
                    content.sizeDelta = new Vector2(content.sizeDelta.x, 0.0f);
                    float size = scrollTable.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y;
                    content.sizeDelta = new Vector2(content.sizeDelta.x, count * size + spacingSum + vertLayout.padding.top + vertLayout.padding.bottom);
                }
                if (scrollRect.horizontal && horLayout != null)
                {
                    spacingSum = count * (int)horLayout.spacing;
                    content.sizeDelta = new Vector2(0, content.sizeDelta.y);
                    float size = scrollTable.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.x;
                    content.sizeDelta = new Vector2(count * size + spacingSum + horLayout.padding.left + horLayout.padding.right, content.sizeDelta.y);
                }
            }
        }
    }

    /// <summary>
    /// resets the scrolltable to be 0/0 in size and position
    /// </summary>
    /// <param name="scrollTable">Scroll table.</param>
    public void ResetScrollTable(GameObject scrollTable = null)
    {
        if (scrollTable == null)
        {
            scrollTable = ScrollTable;
        }

        // Moves the content back to its parent's origin and zeroes sizeDelta, so its size falls
        // back to the area spanned by its anchors.
        RectTransform content = scrollTable.GetComponent<RectTransform>();
        content.localPosition = new Vector2(0, 0);
        content.sizeDelta = new Vector2(0, 0);
    }

    /// <summary>
    /// snaps the table to a rect transform
    /// </summary>
    public void SnapTo(RectTransform target)
    {
        // Forcing the canvas update first makes the sizes read below current.
        Canvas.ForceUpdateCanvases();

        // Every sibling is assumed to be as tall as the target. childIndex becomes the target's
        // offset from the top of the list, and targetScreenSpace is half of this object's height.
        float cellSize = target.sizeDelta.y;
        int childElements = target.parent.childCount;
        float targetScreenSpace = (this.GetComponent<RectTransform>().sizeDelta.y / 2f);
        float childIndex = 0;
        for (int i = 0; i < childElements; i++)
        {
            if (target.parent.GetChild(i) == target)
            {
                break;
            }
            childIndex += cellSize;
        }

        // The view goes to the bottom when less than half a view of rows lies from the target to
        // the list's end, to the top when the target is within half a view of the start, and
        // otherwise to a proportional position. Example: 20 rows of 30 and target index 10 give
        // childIndex 300; with a 200 high view the half is 100, neither case applies, and 1 -
        // 300/600 = 0.5.
        if ((childElements * cellSize - childIndex) < targetScreenSpace)
        {
            scrollRect.verticalNormalizedPosition = 0;
        }
        else if (childIndex < targetScreenSpace)
        {
            scrollRect.verticalNormalizedPosition = 1;
        }
        else scrollRect.verticalNormalizedPosition = 1 - (childIndex / (childElements * cellSize));
    }

    /// <summary>
    /// clears the table
    /// </summary>
    public void ClearTableCells()
    {
        // The children are collected first because DetachChildren empties the transform, after
        // which they can no longer be reached by index. They are then handed to Pool.Destroy from
        // last to first.
        List<GameObject> childObjects = new List<GameObject>();
        for (int i = 0; i < this.ScrollTable.transform.childCount; i++)
        {
            childObjects.Add(this.ScrollTable.transform.GetChild(i).gameObject);
        }

        this.ScrollTable.transform.DetachChildren();
        for (int i = childObjects.Count - 1; i >= 0; i--)
        {
            Pool.Destroy(childObjects[i]);
        }

        childObjects.Clear();
    }

    /// <summary>
    /// Each handler ignores the event data and only invokes its callback when one is set.
    /// </summary>
    public void OnScroll(PointerEventData eventData)
    {
        if (onScroll != null) onScroll();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null) onEndDrag();
    }
}
