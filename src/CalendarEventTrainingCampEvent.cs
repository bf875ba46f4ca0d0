/*
 * Calendar entry for a training camp that never animates. Linking pushes a callback onto the
 * pop-up stack; the callback spawns the training camp booking view and presets its date from the
 * enclosing calendar window element.
 */
using UnityEngine;

public class CalendarEventTrainingCampEvent : MonoBehaviour, ICalendarAnimation, ICalendarEventLinker
{
    public bool AllowAnimation() => false;

    public void LinkToWindow()
    {
        // push Trainings pop up to the stack
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            var view = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingCampBooking)
                .GetComponent<CWTrainingCampView>();
            view.SelectedDate = base.gameObject.GetComponentInParent<CalendarWindowElement>().CalDate;
        });

    }
}
