/*
 * Debounces activity: each UpdateTracker call starts or restarts a countdown, and DeselectAction
 * fires when it runs out with no newer calls.
 */
using System.Collections;
using UnityEngine;

public class UIActivityTracker
{
    public float activityCooldown;

    public float currentCooldown;

    public Coroutine inactivityTimer;

    public delegate void OnFilterDeselect();

    public OnFilterDeselect DeselectAction;

    public UIActivityTracker(float cooldown = 0.5f)
    {
        activityCooldown = cooldown;
    }

    /// <summary>
    /// Counts down by frame time. inactivityTimer is cleared before DeselectAction runs, so a call
    /// made from inside the action starts a fresh timer.
    /// </summary>
    public IEnumerator InactivityTracker()
    {
        currentCooldown = activityCooldown;
        while (currentCooldown > 0)
        {
            currentCooldown -= Time.deltaTime;
            yield return null;
        }
        currentCooldown = 0;
        inactivityTimer = null;
        DeselectAction();
    }

    public void UpdateTracker(MonoBehaviour parent, OnFilterDeselect updateMethod)
    {
        if (inactivityTimer == null)
        {
            inactivityTimer = parent.StartCoroutine(InactivityTracker());
            // Removing before adding keeps updateMethod subscribed only once across restarts.
            DeselectAction -= updateMethod;
            DeselectAction += updateMethod;
        }
        else
        {
            // While a timer is running, new activity restarts the countdown at its full length.
            currentCooldown = activityCooldown;
        }
    }
}
