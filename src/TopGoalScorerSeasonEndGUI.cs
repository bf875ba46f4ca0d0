/*
 * Builds the season-end top scorer screen for the current user's nation. For each league grid it
 * sets the title and instantiates one row per top scorer, up to three. Scorers are found by taking
 * each club's best three by goals, pooling them and keeping the league's best three.
 */
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using UnityEngine;

public class TopGoalScorerSeasonEndGUI : MonoBehaviour
{
    [SerializeField] GameObject _cellTemplate;

    [SerializeField] List<SeasonWinnersAndLosersLeagueRowLib> _gridWinnerList;
  


    public void InitializeGUI()
    {
        var currentNation = GameManager.Instance.GetClubOfCurrentUser().Nation;
        // Grid i shows league i of the nation, so the nation needs at least as many leagues as
        // there are grids.
        for (int i = 0; i < _gridWinnerList.Count; i++)
        {
            // A blank league name falls back to the localized word for the league ID.
            _gridWinnerList[i].LeagueTitle.text = currentNation.leagues[i].Name != string.Empty ? currentNation.leagues[i].Name :
                                                                                          SettingsService.GetLocalizedWord(currentNation.leagues[i].GetLeagueID().GetLocalizationKey());
            List<Kicker> kickerList = GetTopScorerOfLeague(currentNation.leagues[i]);
            foreach (var kicker in kickerList)
            {
                var gridComp = GameObject.Instantiate(_cellTemplate, _gridWinnerList[i].Grid).GetComponent<TopGoalScorerRowLib>();
                PortraitGenerator.instance.CreatePortrait(kicker, gridComp.Face, PortraitGenerator.PortraitSize.Small);
                gridComp.KickerName.SetText(kicker.GetFullFormattedName());
                gridComp.Background.color = GUIUtilities.GetColorPositionClusterSpecific(kicker.Position);
                gridComp.Clublogo.overrideSprite = kicker.CurrentClub.TeamLogo;
                gridComp.ClubName.text = kicker.CurrentClub.Name;
                gridComp.GoalScore.text = kicker.Statistics.GetGoals() + " " + SettingsService.GetLocalizedWord("Goals");
                // This is the kicker's position, 0 to 2, in the trimmed list and is passed with
                // that list to the spec sheet button setup.
                int kickerIndex = kickerList.IndexOf(kicker);
                GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kickerList,kickerIndex, gridComp.KickerButton);
                GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(kicker.CurrentClub, gridComp.ClubButton);
                gridComp.ClubBackground.color = GameDesignData.Colors.GuiBase.Promotion;
            }
        }

    }


    private List<Kicker> GetTopScorerOfLeague(ILeague league)
    {
        List<Kicker> kickerList = new List<Kicker>();

        foreach (var club in league.Group)
        {
            kickerList.AddRange(GetTopScorersOfClub(club));
        }

        // Trimming each club to three first does not change the league's top three goal totals,
        // since anyone cut had three club-mates with at least as many goals.
        kickerList = kickerList.OrderByDescending(x => x.Statistics.GetGoals()).ToList();
        // RemoveRange keeps only the first three, e.g. with 7 entries it drops indices 3 to 6.
        if (kickerList.Count > 3)
            kickerList.RemoveRange(3, kickerList.Count - 3);
        return kickerList;
    }

    private List<Kicker> GetTopScorersOfClub(Club club)
    {
        List<Kicker> kickerList = new List<Kicker>(club.Kickers);

        kickerList = kickerList.OrderByDescending(x => x.Statistics.GetGoals()).ToList();
        if (kickerList.Count > 3)
            kickerList.RemoveRange(3, kickerList.Count - 3);

        return kickerList;
    }
}
