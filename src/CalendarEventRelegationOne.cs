/*
 * Calendar entry for a relegation match day. Init searches the user league's relegation matches on
 * that date for one involving the user club, then shows its home logo on the left and its away
 * logo on the right.
 */
using UnityEngine.UI;
using UnityEngine;

public class CalendarEventRelegationOne : MonoBehaviour, ICalendarAnimation, ICalendarEventInit
{
    public Image lClubImage;
    public GameObject leftUnknownClub;
    public GameObject rightUnknownClub;
    public Image rClubImage;

    private CalDate calDate;

    public bool AllowAnimation()
    {
        return true;
    }

    public void Init(CalDate caldate, CompetitionManager competitonManager)
    {
        Club maClub = competitonManager.UserClub;
        var matches = maClub.CurrentLeague.GetRelegationMatchesOnMatchDay(caldate.ToDateTime());

        LeaguesV2.IMatch match = null;

        // If several matches involve the user club, the last one wins. With none, both sides show
        // the unknown-club placeholder.
        foreach (var m in matches) {
            if (m.HomeClub == maClub || m.AwayClub == maClub)
                match = m;
        }

        var lClub = match != null ? match.HomeClub : null;
        var rClub = match != null ? match.AwayClub : null;

        lClubImage.overrideSprite = lClub?.TeamLogo;
        leftUnknownClub.SetActive(lClub == null);

        rClubImage.overrideSprite = rClub?.TeamLogo;
        rightUnknownClub.SetActive(rClub == null);

        calDate = caldate;
    }
}
