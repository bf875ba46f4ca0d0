/*
 * Repeats a Button's click while it is held down, if KeepInvokingWhenHeld is set. Pressing starts
 * InvokeTimer, which waits TimeBeforeInvoke seconds and then starts StartInvoke. Releasing clears
 * isBeingHeld and stops both coroutines. StartInvoke clicks once right away, then keeps clicking
 * on a shrinking interval, skipping clicks while the button is not interactable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SpinBoxButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Button thisButton;

    public float TimeBeforeInvoke = 1;

    public float InitialInvokeIntervalInSeconds = 1;
    public int InvokeIntervalRampUpSpeed = 2; //Intervals per ramping up speed

    public float InvokeIntervalSpeedChange = 0.15f;
    public int MaxSpeedChanges = 3;

    private bool isBeingHeld;
    public bool KeepInvokingWhenHeld;

    [Space]
    public bool UltraSpeed;
    public int UltraSpeedAfterIntervals = 60;

    private void Start()
    {
        thisButton = GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (KeepInvokingWhenHeld)
        {
            isBeingHeld = true;
            StartCoroutine(InvokeTimer());
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (KeepInvokingWhenHeld)
        {
            isBeingHeld = false;
            StopAllCoroutines();
        }
    }

    IEnumerator InvokeTimer()
    {
        float timer = 0;
        bool timerReachedTime = false;

        while (isBeingHeld && !timerReachedTime)
        {
            timer += Time.deltaTime;

            if(timer >= TimeBeforeInvoke)
            {
                timerReachedTime = true;
                StartCoroutine(StartInvoke());
            }

            yield return null;
        }
        yield return null;
    }

    IEnumerator StartInvoke()
    {
        if (thisButton.IsInteractable())
            thisButton.onClick.Invoke(); //First invoke, since the button has already been held for 'TimeBeforeInvoke'.

        float timer = 0;
        float intervalTime = InitialInvokeIntervalInSeconds;
        int intervalCount = 0;
        int speedChanges = 0;

        while (isBeingHeld)
        {
            timer += Time.deltaTime;

            if(timer >= intervalTime && thisButton.IsInteractable())
            {
                thisButton.onClick.Invoke();
                
                intervalCount++;
                // Resetting the timer to 0 drops any leftover time, so at most one click happens
                // per frame.
                timer = 0;
            }

            // With the defaults, the interval starts at 1 s and drops by 0.15 s after every 2
            // clicks, to 0.85, 0.7 and 0.55 s. It then stays there unless UltraSpeed applies.
            if(speedChanges < MaxSpeedChanges && intervalCount >= InvokeIntervalRampUpSpeed)
            {
                speedChanges++;
                intervalCount = 0;

                intervalTime -= InvokeIntervalSpeedChange;
            }

            // intervalCount restarts at every speed change, so with the defaults the 0.05 s
            // interval begins only after all three changes and 60 more clicks.
            if(UltraSpeed && intervalCount >= UltraSpeedAfterIntervals)
                intervalTime = 0.05f;

            yield return null;
        }

        yield return null;
    }
}
