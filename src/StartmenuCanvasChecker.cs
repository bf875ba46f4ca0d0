/*
 * After TriggerCanvasChecker, counts down CheckAfterFollowingTime seconds in Update, then makes
 * MainCanvasGroup block raycasts again and stops; triggering again restarts the countdown.
 */
using UnityEngine;

public class StartmenuCanvasChecker : MonoBehaviour
{
    public CanvasGroup MainCanvasGroup;

    public float CheckAfterFollowingTime; // must be positiv
    public bool isTriggered;

    [SerializeField]
    private float timer;

    #region main Logic

    public void TriggerCanvasChecker()
    {
        timer = CheckAfterFollowingTime;
        isTriggered = true;
    }

    void Update()
    {
        if (isTriggered)
        {
            timer -= Time.deltaTime;
            // The test is strictly below zero, so a time of 0 fires on the first frame with a
            // positive deltaTime.
            if (timer < 0)
            {
                if (!MainCanvasGroup.blocksRaycasts)
                {
                    MainCanvasGroup.blocksRaycasts = true;
                }

                isTriggered = false;
            }
        }
    }
    #endregion
}
