/*
 * Calendar entry for a friendly match. Init looks up the friendly configuration stored under the
 * date, shows the home and away logos, and shows the localized "FriendlyMatch" word.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CalendarEventFriendlyMatch : MonoBehaviour, ICalendarEventInit, ICalendarAnimation
{
    private CalDate _calDate;

    [SerializeField] private Image _leftIcon;
    [SerializeField] private Image _rightIcon;
    [SerializeField] private TextMeshProUGUI _text;

    public bool AllowAnimation() {
        return true;
    }

    public void Init(CalDate calDate, CompetitionManager competitonManager)
    {
        _calDate = calDate;
        // Without a configuration for this date, only a warning is logged and the icons and text
        // are left untouched.
        if (!competitonManager.FriendlyMatchManager.Configurations.ContainsKey(_calDate))
        {
            Debug.LogWarning("CalDate has not a config for FriendlyGame");
            return;
        }

        var config = competitonManager.FriendlyMatchManager.Configurations[_calDate];
        _leftIcon.sprite = config.HomeTeam.TeamLogo;
        _rightIcon.sprite = config.AwayTeam.TeamLogo;

        _text.text = SettingsService.GetLocalizedText("FriendlyMatch", LocalizationManager.Category.Words);
    }
}
