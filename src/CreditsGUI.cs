/*
 * Scrolls a credits list automatically and lets the user interrupt it by dragging or scrolling.
 * The coroutine handle scroll holds the latest step of a chain. AutoScroll waits, moves the
 * content up past the mirror of its start height, waits again, snaps back, and hands over to
 * RestartAutoScroll, which starts AutoScroll a frame later. Table callbacks stop the chain and,
 * when restartScrolling is set, rebuild it once input ends. CloseAction must be set before Start,
 * because Start decides whether the back button is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CreditsGUI : MonoBehaviour
{
    public Button ButtonBack;

    public RectTransform Content;

    public DataTable Table;

    public bool restartScrolling = true;

    public float speed = 50f;

    /// <summary>
    /// Seconds to wait before scrolling starts, and again before snapping back to the top.
    /// </summary>
    public float
        ScrollDelay = 5f;

    /// <summary>
    /// Largest per-frame movement, in local units, that TrackMovement treats as the content having
    /// come to rest after a drag.
    /// </summary>
    public float
        ElasticityDeadzone = 1f;

    private float
        startPosition;

    private Coroutine scroll;

    public System.Action CloseAction;

    public void Start ()
    {
        SetUpGUI();
    }

    public void Update()
    {
        // The keyboard close check is ignored when no CloseAction was given.
        if(KeyBoardChecks.CloseMenu() && CloseAction!=null)
        {
            CloseAction.Invoke();
        }
    }

    private void SetUpGUI()
    {
        if (CloseAction == null)
        {
            // Hides the button's parent container, not just the button, when there is nothing to
            // close to.
            ButtonBack.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            ButtonBack.onClick.AddListener(() =>
            {
                CloseAction.Invoke();
            });
        }
        // Recorded before the first scroll; AutoScroll stops once y rises past the negated value
        // and snaps back to this height.
        this.startPosition = Content.localPosition.y;
        this.scroll = StartCoroutine(AutoScroll());

        Table.onBeginDrag = () =>
        {
            StopAutoScrolling();
        };


        if (restartScrolling)
        {
            Table.onScroll = () =>
            {
                StopAutoScrolling();
                this.scroll = StartCoroutine(RestartAutoScroll());
            };

            // After a drag the ScrollRect may keep gliding, so auto-scroll resumes only once
            // TrackMovement sees it settle.
            Table.onEndDrag = () =>
            {
                this.scroll = StartCoroutine(TrackMovement());
            };
        }
        else
        {
            Table.onScroll = () =>
            {
                StopAutoScrolling();
            };
        }
    }

    private void StopAutoScrolling()
    {
        // Stops the step whose handle was stored last; each step stores the handle of the step it
        // starts.
        StopCoroutine(scroll);
    }

    IEnumerator TrackMovement()
    {
        Vector3 currentPosition = Vector3.zero;

        // Starts from zero, so the first test compares the origin with the content. Each later
        // pass compares the position recorded at one frame end with the next one. Example: with a
        // deadzone of 1, a drift of 0.5 units between frames ends the loop.
        while (Vector3.Distance(currentPosition, Content.localPosition) > this.ElasticityDeadzone)
        {
            yield return new WaitForEndOfFrame();
            currentPosition = Content.localPosition;
            yield return new WaitForEndOfFrame();
        }
        this.scroll = StartCoroutine(RestartAutoScroll());
    }

    IEnumerator RestartAutoScroll()
    {
        yield return null;
        this.scroll = StartCoroutine(AutoScroll());
    }

    IEnumerator AutoScroll()
    {
        yield return new WaitForSeconds(ScrollDelay);

        // Cancels leftover ScrollRect inertia so it does not fight the manual position changes
        // below.
        Table.scrollRect.StopMovement();

        // Moves speed/10 units per frame, not per second. With speed 50 and a start y of -400, the
        // content climbs 5 units a frame until y passes 400.
        while (Content.localPosition.y <= startPosition * -1)
        {
            Content.localPosition = new Vector2(Content.localPosition.x, Content.localPosition.y + speed / 10);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(ScrollDelay);

        // After the second delay the content jumps back to the recorded start, and the cycle
        // repeats.
        Content.localPosition = new Vector2(Content.localPosition.x, startPosition);

        this.scroll = StartCoroutine(RestartAutoScroll());
    }
}
