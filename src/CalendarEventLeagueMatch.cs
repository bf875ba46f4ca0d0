/*
 * Calendar entry for a league match that shows the home and away logos of the user club's match on
 * the date. Linking does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CalendarEventLeagueMatch : MonoBehaviour, ICalendarEventInit, ICalendarAnimation, ICalendarEventLinker
{
    [SerializeField] private Image _awayClubLogo;
    [SerializeField] private Image _homeClubLogo;
    [SerializeField] private TextMeshProUGUI _text;

    public bool AllowAnimation()
    {
        return true;
    }

    public void Init(CalDate caldate, CompetitionManager competitonManager)
    {
        Club maClub = competitonManager.UserClub;
        LeaguesV2.IMatch gameInLeague = maClub.CurrentLeague.GetMatchOnDay(maClub, caldate);
        // On a day without a league match, the logos keep whatever sprites they already had.
        if (gameInLeague != null)
        {
            _homeClubLogo.overrideSprite = gameInLeague.HomeClub.TeamLogo;
            _awayClubLogo.overrideSprite = gameInLeague.AwayClub.TeamLogo;
        }

       
    }


    public void LinkToWindow()
    {
    }
}
