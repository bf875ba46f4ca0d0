/*
 * Snaps a horizontally scrolled container to the item nearest snapPosition once the user stops
 * dragging, and can fade the view in on first settling. Setup must run before snapping works,
 * because it stores the items, sizes the distance array and derives stepSize and offSet. Each
 * frame while not dragging, Update finds the nearest item, computes a target x for the container
 * that is clamped so content does not scroll past its end, and eases toward it. The fade starts
 * once the container is within 10 units of that target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SnapScroll : MonoBehaviour, IEndDragHandler, IBeginDragHandler
{
    [SerializeField]
    private RectTransform scrollRectContainer;
    [SerializeField]
    private CanvasGroup canvasgroup;

    [SerializeField]
    private RectTransform snapPosition;
    [SerializeField]
    private float stepSize;
    [SerializeField]
    private float offSet;
    public List<GameObject> SnapableObjects { get; private set; }

    private float[] distancesBetweenSnapPositionAndObjects;
    private bool dragging;
    private float minDistance;
    private int currentSnapedObjectIndex;
    private float newPositionX;

    public bool ShouldFadeIn = true;

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {        
        dragging = false;
    }

    public void Setup(List<GameObject> SnapableObjects, float StepSize = 0, bool shouldFadeIn = true)
    {
        this.SnapableObjects = SnapableObjects;
        ShouldFadeIn = shouldFadeIn;
        distancesBetweenSnapPositionAndObjects = new float[this.SnapableObjects.Count];

        // A step of zero is taken from the first two items' spacing; for example, items at x=0 and
        // x=300 give a step of 300. With one item or none, the step stays 0.
        if (StepSize == 0 && this.SnapableObjects.Count > 1)
        {
            stepSize = Mathf.Abs(this.SnapableObjects[0].GetComponent<RectTransform>().anchoredPosition.x - this.SnapableObjects[1].GetComponent<RectTransform>().anchoredPosition.x);
        }
        else
        {
            stepSize = StepSize;
        }
        minDistance = stepSize;

        if (SnapableObjects.Count > 0)
        {
            // Half the first item's width, for example 100 for a 200-wide item, is added to every
            // target position.
            offSet = SnapableObjects[0].GetComponent<RectTransform>().rect.width / 2;
        }

        CheckDistances();
        SnapToNearest();

        if (!ShouldFadeIn)
        {
            canvasgroup.alpha = 1;
        }
    }

    private void LerpToObject(float positionX)
	{
        // Each frame covers 5·deltaTime of the remaining gap, so the container approaches the
        // target gradually and never jumps.
        float newX = Mathf.Lerp(scrollRectContainer.anchoredPosition.x, positionX, Time.deltaTime * 5);
        Vector2 newPosition = new Vector2(newX, scrollRectContainer.anchoredPosition.y);
        scrollRectContainer.anchoredPosition = newPosition;
	}

    private void CheckDistances()
    {
        // Starting at one step means only an item closer than one step can become current;
        // otherwise the previous index is kept.
        minDistance = stepSize;

		for (int i = 0; i < SnapableObjects.Count && i < distancesBetweenSnapPositionAndObjects.Length; i++)
		{
            distancesBetweenSnapPositionAndObjects[i] = Mathf.Abs(snapPosition.transform.position.x - SnapableObjects[i].transform.position.x);

            if (distancesBetweenSnapPositionAndObjects[i] < minDistance)
			{
                minDistance = distancesBetweenSnapPositionAndObjects[i];
                currentSnapedObjectIndex = i;
			}
		}
	}

    private void SnapToNearest()
    {
        // Index 2 with step 300 and offset 100 gives a target of -500.
        newPositionX = currentSnapedObjectIndex * -stepSize + offSet;

        // Steps the index back while the target would pass the content's end. With 5 items, step
        // 300, offset 100 and a parent width of 800, the limit is 800, so index 4 (1100) falls
        // back to index 3 (800).
        while(Mathf.Abs(newPositionX) > SnapableObjects.Count * stepSize + offSet -  scrollRectContainer.transform.parent.GetComponent<RectTransform>().rect.width && currentSnapedObjectIndex > 0)
        {
            currentSnapedObjectIndex--;
            newPositionX = currentSnapedObjectIndex * -stepSize + offSet;
        }

        LerpToObject(newPositionX);
    }

    private void Update()
    {
        // Snapping keeps running until the container is within 0.001 of the target, and waits
        // while the user drags.
        if(!dragging && Mathf.Abs(newPositionX - scrollRectContainer.anchoredPosition.x) > 0.001f)
        {
            CheckDistances();
            SnapToNearest();
        }

        if (ShouldFadeIn && Mathf.Abs(newPositionX - scrollRectContainer.anchoredPosition.x) < 10)
        {
            // Clearing ShouldFadeIn right after starting the coroutine means the fade begins only
            // once.
            this.StartCoroutine<int>(GUIUtilities.FadeCanvasGroup(0f, 1f, canvasgroup, 0.3f));
            ShouldFadeIn = false;
        }
    }
}
