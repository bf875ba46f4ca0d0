/*
 * Calendar entry for a second relegation match day. It finds the user club's pairing for the
 * date's match day and puts the user's logo on the left when at home or on the right when away.
 * The other side gets the opponent's logo, or the unknown-club placeholder when there is no
 * opponent. With no pairing at all, both images and both placeholders are hidden.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CalendarEventRelegationTwo : MonoBehaviour, ICalendarAnimation, ICalendarEventInit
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
        int theMatchDay = competitonManager.GetMatchDay(caldate);

        Debug.LogWarning("Use of deprecated CompetitonManager dict (competitonManager.AllPairingsUserLeague) in 'CalendarEventRelegationTwo.cs'");
        // A match day of -1 or below gets an empty Match with a null home club, which leads to the
        // hide-everything branch. Otherwise, Single throws unless exactly one pairing contains the
        // user club.
        LeaguesV2.IMatch gameUserLeague = (theMatchDay > -1) ? competitonManager.AllPairingsUserLeague[theMatchDay].Single(s => s.HomeClub == maClub || s.AwayClub == maClub) : new LeaguesV2.Match(null, null, 0, null);

        // The opponent is null when there is no home club, or when the user club is at home and
        // the away club is null.
        var opponent = gameUserLeague.HomeClub != null ? (gameUserLeague.HomeClub == maClub) ? gameUserLeague.AwayClub : gameUserLeague.HomeClub : null;

        if (gameUserLeague.HomeClub != null)
        {

            if (gameUserLeague.HomeClub == maClub)
            {   //Wir sind home
                lClubImage.overrideSprite = maClub.TeamLogo;
                if (opponent == null)
                {
                    rClubImage.overrideSprite = null;
                    rightUnknownClub.SetActive(true);
                }
                else
                {
                    rClubImage.overrideSprite = opponent.TeamLogo;
                    rightUnknownClub.SetActive(false);
                }
            }
            else
            {//Wir sind Away
                rClubImage.overrideSprite = maClub.TeamLogo;
                if (opponent == null)
                {
                    lClubImage.overrideSprite = null;
                    leftUnknownClub.SetActive(true);
                }
                else
                {
                    lClubImage.overrideSprite = opponent.TeamLogo;
                    leftUnknownClub.SetActive(false);
                }
            }
        }
        else
        { //Wir haben kein Match
            rClubImage.gameObject.SetActive(false);
            rightUnknownClub.SetActive(false);
            lClubImage.gameObject.SetActive(false);
            leftUnknownClub.SetActive(false);
        }
        calDate = caldate;
    }
}
