using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Horizontal bar of crumbs; changing the current crumb slides the content by the widths of the
/// crumbs passed.
/// </summary>
public class TransferClubBreadcrumb : MonoBehaviour
{
    [SerializeField]
    private GameObject TextPrefab;
    [SerializeField]
    private Transform Content;

    public List<CellComponentText> Crumbs = new List<CellComponentText>();

    private int currentCrumb = 0;
    private Coroutine moveCoroutine;
    private float moveTargetX;

    /// <summary>
    /// Adds a new element to the breadcrumb
    /// </summary>
    /// <param name="text">The text displayed in the new crumb. Note: Will not be localized!</param>
    /// <param name="showNewCrumb">This must be true if the new crumb should be immediately brought back to view. This should not be true if multiple new crumbs are added at once!</param>
    public void AddCrumb(string text, bool showNewCrumb = false, float xScale = 300, float yScale = 30)
    {
        CellComponentText crumb = GUIUtilities.SpawnGUI(TextPrefab, true, Content).GetComponent<CellComponentText>();
        crumb.ScaleTextComponent(new Vector2(xScale, yScale));
        crumb.SetText(text);
        Crumbs.Add(crumb);
        ScaleContent();
        if (showNewCrumb)
        {
            ShowCrumb(Crumbs.Count - 1);
        }
    }

    public void SetCurrentCrumbText(string text)
    {
        SetCrumbText(text, currentCrumb);
    }

    public void SetCrumbText(string text, int id)
    {
        Crumbs[id].SetText(text);
    }

    public void DeleteAllCrumbs()
    {
        ShowCrumb(0);
        foreach (CellComponentText c in Crumbs)
        {
            // Crumbs are removed after the content has been moved back to the first crumb.
            Pool.Destroy(c.gameObject);
        }
        Crumbs.Clear();
        ScaleContent();

    }

    public void ShowNextCrumb()
    {
        ShowCrumb(currentCrumb + 1);
    }

    public void ShowPreviousCrumb()
    {
        ShowCrumb(currentCrumb - 1);
    }

    /// <summary>
    /// Ids are not bounds checked, so moving past the first or last crumb throws on the list index.
    /// </summary>
    public void ShowCrumb(int id)
    {
        Debug.Log("CurrentCrumb: " + currentCrumb + " | id: " + id);
        RectTransform rt = Content.GetComponent<RectTransform>();
        float startX = moveCoroutine != null ? moveTargetX : rt.localPosition.x;
        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
        }
        float deltaMove = 0;
        //Move left
        if (id > currentCrumb)
        {
            // Going from crumb 0 to 2 moves left by the widths of crumbs 1 and 2.
            for (int i = id; i > currentCrumb; i--)
            {
                deltaMove += Crumbs[i].GetComponent<RectTransform>().sizeDelta.x;
            }
            // The offset comes from the target of any move still running, which is stopped first.
            moveTargetX = startX - deltaMove;
            moveCoroutine = StartCoroutine(MoveToPosition(moveTargetX, 0.5f));
        }
        //Move Right
        else
        {
            for (int i = id + 1; i <= currentCrumb; i++)
            {
                deltaMove += Crumbs[i].GetComponent<RectTransform>().sizeDelta.x;
            }
            moveTargetX = startX + deltaMove;
            moveCoroutine = StartCoroutine(MoveToPosition(moveTargetX, 0.5f));

        }
        // Updated at once, before the slide finishes.
        currentCrumb = id;

    }

    private void ScaleContent()
    {
        float totalSizeX = 0;
        for (int i = 0; i < Crumbs.Count; i++)
        {
            totalSizeX += Crumbs[i].GetComponent<RectTransform>().sizeDelta.x;
        }
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(totalSizeX, Content.GetComponent<RectTransform>().sizeDelta.y);
    }

    private IEnumerator MoveToPosition(float targetDistance, float duration)
    {
        float time = 0;
        Vector3 startPosition = Content.localPosition;
        Vector3 targetPos = new Vector3(targetDistance, Content.localPosition.y, Content.localPosition.z);
        // The last step can overshoot the duration; Lerp clamps time / duration to 1, so it ends
        // on the target.
        while (time < duration)
        {
            time += Time.deltaTime;
            Content.localPosition = Vector3.Lerp(startPosition, targetPos, time / duration);
            yield return new WaitForEndOfFrame();
        }
        moveCoroutine = null;
    }
}
