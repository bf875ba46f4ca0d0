/*
 * Shows a list of data items in a scroll view that is built by FastScrollViewList from the
 * container, mask, entry size, UI factory, direction and spacing. SetData turns off any
 * VerticalLayoutGroup, disposes the previous view and builds a new one. A coroutine then toggles
 * the ScrollRect across several frames before marking the table initialized. Until that point,
 * ReorderItemsByPos does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScrollTable : MonoBehaviour
{

    [SerializeField]
    private UnityEngine.RectTransform container;

    [SerializeField]
    private ListDirection direction;

    [SerializeField]
    private Mask mask;

    private AFastScrollViewList scrollView;

    public ScrollRect r;

    [SerializeField]
    private float spacing;

    bool initialized;

    public void SetData<UI, Data>(Func<UI> uiFactory, List<Data> data, Vector2 entrySize) where UI : MonoBehaviour, DataUI<Data>
    {
        // Exceptions are logged and not rethrown. initialized stays false after a failure, so
        // reorder calls are ignored.
        try
        {
            initialized = false;
            DisableLayoutIfNeeded();
            InitScrollView(uiFactory, data, entrySize);
            StartCoroutine(WaitAndEnable());
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }


    void InitScrollView<UI, Data>(Func<UI> uiFactory, List<Data> data, Vector2 entrySize) where UI : MonoBehaviour, DataUI<Data>
    {
        // The old view is disposed before it is replaced; on the first call it is null and is
        // skipped.
        scrollView?.Dispose();

        var s = new FastScrollViewList<UI, Data>();
        s.Init(container, mask, entrySize, uiFactory, direction, spacing, data);

        this.scrollView = s;
    }


    void DisableLayoutIfNeeded()
    {
        var layout = container.GetComponent<VerticalLayoutGroup>();
        if (layout != null)
        {
            layout.enabled = false;
        }
    }

    /// <summary>
    /// The ScrollRect is turned off and on twice, one frame apart, and only then is the table
    /// marked ready.
    /// </summary>
    IEnumerator WaitAndEnable()
    {
        r.enabled = false;
        yield return null;
        r.enabled = true;

        yield return null;
        r.enabled = false;
        yield return null;
        r.enabled = true;
        
        initialized = true;
    }

    public void ReorderItemsByPos(float normPos)
    {
        if(initialized)
            scrollView?.ReorderItemsByPos(normPos);
    }
}
