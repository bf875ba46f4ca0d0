/*
 * Calendar entry for a national cup match day. Init finds the user club's pairing for the date's
 * match day and shows both logos, or fades them out when there is no complete pairing. Outside
 * preview mode, LinkToWindow drives the statistics menu to the national cup view: it queues two
 * state switches on the statistics button and then clicks that button in code.
 */
using UnityEngine;
using System.Linq;
using StateMachines;

public class CalendarEventNatCupMatch : MonoBehaviour, ICalendarEventInit, ICalendarAnimation, ICalendarEventLinker
{
    /// <summary>
    /// The alpha of these images works as their visibility switch.
    /// </summary>
    [SerializeField] private UnityEngine.UI.Image _awayClubLogo;
    [SerializeField] private UnityEngine.UI.Image _homeClubLogo;

    public bool AllowAnimation()
    {
        return true;
    }

    public void Init(CalDate caldate, CompetitionManager competitonManager)
    {
        Club maClub = competitonManager.UserClub;

        // SingleOrDefault gives null when the user club has no pairing that day, and throws if the
        // club appears in more than one pairing.
        LeaguesV2.IMatch gameInNatCup = competitonManager.TheNatCup.GetAllPairings()[competitonManager.GetMatchDay(caldate)].SingleOrDefault(s => s.HomeClub == maClub || s.AwayClub == maClub);
        if (gameInNatCup != null && gameInNatCup.HomeClub != null && gameInNatCup.AwayClub != null)
        {
            // Alpha goes to 1 while the RGB tint is kept, undoing the 0 that the else branch sets.
            _awayClubLogo.color = new Color(_awayClubLogo.color.r, _awayClubLogo.color.g, _awayClubLogo.color.b, 1);
            _homeClubLogo.color = new Color(_homeClubLogo.color.r, _homeClubLogo.color.g, _homeClubLogo.color.b, 1);
            Club opponent = (gameInNatCup.HomeClub == maClub) ? gameInNatCup.AwayClub : gameInNatCup.HomeClub;
            // Each logo follows its club's role. For example, with the user club at home, the home
            // image gets the user's logo and the away image gets the opponent's.
            if (gameInNatCup.HomeClub == maClub)
            {
                _homeClubLogo.overrideSprite = maClub.TeamLogo;
                _awayClubLogo.overrideSprite = opponent.TeamLogo;
            }
            else
            {
                _awayClubLogo.overrideSprite = maClub.TeamLogo;
                _homeClubLogo.overrideSprite = opponent.TeamLogo;
            }
        } else
        {
            _awayClubLogo.color = new Color(_awayClubLogo.color.r, _awayClubLogo.color.g, _awayClubLogo.color.b, 0);
            _homeClubLogo.color = new Color(_homeClubLogo.color.r, _homeClubLogo.color.g, _homeClubLogo.color.b, 0);
        }
    }

    public void LinkToWindow()
    {
        // In preview mode, tapping the entry navigates nowhere.
        if (!SettingsService.IsPreviewModeOn)
        {
            GameGUI gameGUI = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef;

            //routing schwarz magie

            var postRouteClCup = new System.Action(() =>
            {
                SMUtils.ReverseSwitchToState(
                SMUtils.Select<StatisticsGUIProcessor>(),
                StateMachines.GameMenuStates.StatisticsStates.ShowCupCompetitions.Instance,
                StateIDs.CupCompetitions);
            });

            var postRouteClCupMatch = new System.Action(() =>
            {
                SMUtils.ReverseNestedSwitchToState(
                    SMUtils.Select<CupCompGUIProcessor>(),
                    StateMachines.GameMenuStates.StatisticsStates.CupCompetitionStates.ShowNatCup.Instance,
                    StateIDs.StatsNatCup,
                    SMUtils.Select<CupCompGUIProcessor>().Owner.GUIRef.NestedSubMenuControl);
            });

            // The outer cup-competitions switch is queued before the nested national cup switch
            // into the cup sub-menu.
            gameGUI.EnqBtnAction(SMID.StatisticsView, postRouteClCup);
            gameGUI.EnqBtnAction(SMID.StatisticsView, postRouteClCupMatch);

            gameGUI.NavigationControl.Navigation[SMID.StatisticsView].onClick.Invoke();
        }
    }
}
