/*
 * After a trigger, counts down the configured delay and then turns raycast blocking back on for
 * the canvas group. Triggering again before it fires restarts the countdown.
 */
using UnityEngine;

public class GameFrameCanvasChecker : MonoBehaviour
{
    public CanvasGroup TheCanvasGroup;
    public float CheckAfterFollowingTime;
    public bool isTriggered;
    [SerializeField] private float timer;

    public void TriggerCanvasChecker()
    {
        timer = CheckAfterFollowingTime;
        isTriggered = true;
    }

    private void Update()
    {
        if (isTriggered)
        {
            timer -= Time.deltaTime;

            // The test is strictly below zero, so a delay of 0 fires on the first Update after the
            // trigger.
            if (timer < 0)
            {
                if (TheCanvasGroup.blocksRaycasts == false)
                {
                    TheCanvasGroup.blocksRaycasts = true;
                }

                isTriggered = false;
            }
        }
    }

}
