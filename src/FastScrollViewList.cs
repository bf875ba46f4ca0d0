using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// alternative fast version for the standard scrollview that is only able to scroll the list with equal size items (no dynamic length)
/// </summary>
public class FastScrollViewList<UI, Data> : AFastScrollViewList where UI : MonoBehaviour, DataUI<Data>
{
    #region PrivateVariables
    /// <summary>
    /// The list is shared with the caller, not copied, so later changes to it show up on the next
    /// reorder; positions past the count set in Init are never laid out.
    /// </summary>
    private List<Data> entries = new List<Data>();

    /// <summary>
    /// Maps a pooled item's instance id to the entry index it currently shows; it is written but
    /// never read here.
    /// </summary>
    private Dictionary<int, int> itemDict = new Dictionary<int, int>();
    private List<RectTransform> listItemRect = new List<RectTransform>();
    private List<UI> listItems = new List<UI>();

    private RectTransform container;
    /// <summary>
    /// Extra pooled items beyond the visible count, so rows scrolled slightly off screen are
    /// already in place.
    /// </summary>
    private int numBuffer = 2;

    private float containerHalfSize;
    private ListDirection direction;
    private int numItems;
    private int numVisible;

    private Vector3 offsetVec;
    private float prefabSize;
    private Vector3 startPos;
    #endregion

    /// <summary>
    /// The content is the data list; numItems is only the pool size, capped at numVisible plus
    /// numBuffer.
    /// </summary>
    private int EntryCount
    {
        get
        {
            return entries.Count;
        }
    }
    /// <summary>
    /// dispose this instance
    /// </summary>
    public override void Dispose()
    {
        foreach (UI item in listItems)
        {
            GameObject.Destroy(item.gameObject);
        }
        listItems.Clear();
    }

    /// <summary>
    /// init of the fast scrollview
    /// </summary>
    /// <param name="container">container holding the prefabs</param>
    /// <param name="mask">mask of the viewport</param>
    /// <param name="prefabScale">size of the used prefab</param>
    /// <param name="uiFactory">factory of the used ui element</param>
    /// <param name="direction">direction of the fast scrollview list</param>
    /// <param name="spacing">space between prefabs</param>
    /// <param name="entries">prefab data</param>
    public void Init(RectTransform container, Mask mask, Vector2 prefabScale, Func<UI> uiFactory, ListDirection direction, float spacing, List<Data> entries)
    {
        this.container = container;
        this.direction = direction;
        this.entries = entries;

        this.container.anchoredPosition3D = new Vector3(0, 0, 0);
        RectTransform maskRect = mask.GetComponent<RectTransform>();

        //the size of an item including the spacing
        prefabSize = ((direction == ListDirection.HORIZONTAL) ? prefabScale.x : prefabScale.y) + spacing;
        //the size of the container allow all data entries to fit
        this.container.sizeDelta = (direction == ListDirection.HORIZONTAL) ? new Vector2(prefabSize * EntryCount, prefabScale.y) : new Vector2(prefabScale.x, prefabSize * EntryCount);

        // The container pivot is assumed centred, so half its size is the distance from the centre
        // to the first edge.
        containerHalfSize = (direction == ListDirection.HORIZONTAL) ? this.container.rect.size.x * 0.5f : this.container.rect.size.y * 0.5f;

        //how many items are completly visibles in the mask?
        numVisible = Mathf.CeilToInt(((direction == ListDirection.HORIZONTAL) ? maskRect.rect.size.x : maskRect.rect.size.y) / prefabSize);
        // Vertical lists grow downward, so anchored y decreases with each index.
        offsetVec = (direction == ListDirection.HORIZONTAL) ? Vector3.right : Vector3.down;

        //because our container is has the pivot in the center (in this case) we calculate the starting position
        startPos = this.container.anchoredPosition3D - offsetVec * containerHalfSize + offsetVec * (((direction == ListDirection.HORIZONTAL) ? prefabScale.x : prefabScale.y) * 0.5f);
        InitializeList(uiFactory);

        // Shift the container so its first edge lines up with the mask edge instead of its centre.
        this.container.anchoredPosition3D += offsetVec * (containerHalfSize - (((direction == ListDirection.HORIZONTAL) ? maskRect.rect.size.x : maskRect.rect.size.y) * 0.5f));
    }
    /// <summary>
    /// used for the scrolling to a new position, prefabs outside of the viewport get moved through the list
    /// </summary>
    /// <param name="normPos">current scrollview position</param>
    public override void ReorderItemsByPos(float normPos)
    {
        // An empty entry list gives zero pooled items; returning here also avoids the modulo by
        // zero below.
        if (numItems == 0)
        {
            return;
        }

        if (direction == ListDirection.VERTICAL)
        {
            normPos = 1 - normPos;//for some reason the vertical list has a inverse Lerp pos compared to the horizontal
        }
        //where should the list start
        int entryIndex = Mathf.CeilToInt(normPos * (EntryCount - numVisible));

        //where should it start and how many items get hidden left or down
        int entriesToEntryIndex = Mathf.Max(0, entryIndex - numBuffer);

        //first move the items that are out of the viewport
        //where should the array start to loop again?
        int remainderToStart = entriesToEntryIndex % numItems;
        // Assumes entriesToEntryIndex + numItems <= EntryCount; a pool larger than the visible
        // span near the end would index past the data.
        int index = entriesToEntryIndex;

        for (int i = remainderToStart; i < numItems; i++)
        {
            MoveItemByIndex(listItemRect[i], index);
            listItems[i].SetData(entries[index]);
            index++;
        }
        for (int i = 0; i < remainderToStart; i++)
        {
            MoveItemByIndex(listItemRect[i], index);
            listItems[i].SetData(entries[index]);
            index++;
        }
    }

    /// <summary>
    /// init the current list
    /// </summary>
    private void InitializeList(Func<UI> uiFactory)
    {
        //how many items should be created
        numItems = Mathf.Min(EntryCount, numVisible + numBuffer);

        for (int i = 0; i < numItems; i++)
        {
            //generate an item
            UI item = uiFactory();
            RectTransform rectTrans = item.GetComponent<RectTransform>();

            //set the position and store the values
            rectTrans.anchoredPosition3D = startPos + (i * prefabSize * offsetVec);
            listItemRect.Add(rectTrans);
            // Throws if the same RectTransform is added twice, so every factory call must return a
            // new object.
            itemDict.Add(rectTrans.GetInstanceID(), i);
            item.gameObject.SetActive(true);
            listItems.Add(item);
            item.SetData(entries[i]);
        }
    }

    /// <summary>
    /// move prefabs through the scrollview list
    /// </summary>
    private void MoveItemByIndex(RectTransform item, int index)
    {
        int id = item.GetInstanceID();
        itemDict[id] = index;
        item.anchoredPosition3D = startPos + (index * prefabSize * offsetVec);
    }
}
