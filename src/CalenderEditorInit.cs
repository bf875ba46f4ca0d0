/*
 * In the editor, keeps the assigned settings asset holding one container per Season enum value,
 * each tagged with its value in enum order.
 */
using System;
using UnityEngine;

public class CalenderEditorInit : MonoBehaviour
{
    public CalendarEventsSettings Settings;

    private void OnValidate()
    {
        if (!Settings || Settings.CalendarEventInformation.Count == Enum.GetValues(typeof(EventDefinitions.Season)).Length)
            return;
        // A count mismatch replaces the whole list, which discards any data already entered per
        // season.
        Settings.CalendarEventInformation = new();
        for (var count = 0; count < Enum.GetValues(typeof(EventDefinitions.Season)).Length; ++count)
        {
            var container = new CalendarEventsSettings.Container();
            container.EventType = (EventDefinitions.Season) Enum.GetValues(typeof(EventDefinitions.Season)).GetValue(count);
            Settings.CalendarEventInformation.Add(container);
        }
    }
}
