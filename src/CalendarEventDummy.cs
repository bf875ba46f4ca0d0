/*
 * Shows the date's event name, localized as a word through SettingsService, in the text field when
 * initialized.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CalendarEventDummy : MonoBehaviour, ICalendarEventInit
{
	[SerializeField] private TextMeshProUGUI _text;

	public void Init(CalDate caldate, CompetitionManager competitonManager)
	{
		_text.text = SettingsService.GetLocalizedText(caldate.Event.ToString(), LocalizationManager.Category.Words);
	}
}
