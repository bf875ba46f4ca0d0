using UnityEngine;
using TMPro;

/// <summary>
/// Calendar widget for the day a tournament is played. It shows the prize money of the tournament
/// set up earlier in the same month, or the localized word "Tournament" when no setup is found.
/// </summary>
public class CalendarEventTournamentExecute : MonoBehaviour, ICalendarAnimation, ICalendarEventLinker, ICalendarEventInit
{
    CalDate _calDate;
    CompetitionManager _competitionManager;

    TournamentData _data;

    [SerializeField]
    private TextMeshProUGUI _text;

    public bool AllowAnimation()
    {
        return true;
    }

    public void Init(CalDate caldate, CompetitionManager competitonManager)
    {
        _calDate = caldate;
        _competitionManager = competitonManager;
        SetData();

        if(_data != null)
        {
            // The shown amount is Money times 8, so a Money of 1250 displays as 10000. The preview
            // widget uses the same factor, which keeps the two days showing the same figure.
            _text.text = (_data.Money * 8).ToString();
        } else
        {
            _text.text = SettingsService.GetLocalizedText("Tournament", LocalizationManager.Category.Words);
        }

    }
    public void LinkToWindow()
    {
        SetData();
    }

    private void SetData()
    {
        // Hack for finding out the tournament that is after (currently at _caldate) arrived
        // because we don't want to change/create seriaization logic (and risk bugs) for the existing competition and calendar system
        foreach (CalDate c in GameManager.Instance.Calendar.Dates)        
            if (c.GetMonth() == _calDate.GetMonth() && c.Event == EventDefinitions.Season.TournamentSetup)             
                _data = _competitionManager.TournamentManager.GetTorunamentData(c);
    }
}
