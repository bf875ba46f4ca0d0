/*
 * Calendar marker with no setup or link step that always allows animation.
 */
using UnityEngine;

public class CalendarEventFinalDrawEmCup : MonoBehaviour, ICalendarAnimation
{
    public bool AllowAnimation()
    {
        return true;
    }
}
