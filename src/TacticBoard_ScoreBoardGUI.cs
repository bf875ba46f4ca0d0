/*
 * Fills the match scoreboard for a home and an away club with names, logos, league placement and
 * background colors that tell the current user's side from the opponent's. The names and logos are
 * also wired as buttons that open the matching club's spec sheet.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TacticBoard_ScoreBoardGUI : MonoBehaviour
{
    public TextMeshProUGUI MatchClubAName;
    public TextMeshProUGUI MatchClubBName;
    public TextMeshProUGUI MatchScore;
    public TextMeshProUGUI MatchTime;
    public TextMeshProUGUI MatchClubALeague;
    public TextMeshProUGUI MatchClubBLeague;
    public Image MatchClubALogo;
    public Image MatchClubBLogo;
    public Image MatchClubABackground;
    public Image MatchClubBBackground;
    private Club _userClub;

    public void InitializeScoreBoard(Club home, Club away)
    {
        // The user's club is looked up on the first call only and reused afterwards.
        if (_userClub == null)
        {
            _userClub = GameManager.Instance.GetClubOfCurrentUser();
        }

        
        // The color argument depends only on whether the side is the user's club, compared by
        // reference with the cached club.
        MatchClubABackground.color = home == _userClub? GUIUtilities.GetEnemyOrUserColor(false) : GUIUtilities.GetEnemyOrUserColor(true);
        MatchClubBBackground.color = away == _userClub ? GUIUtilities.GetEnemyOrUserColor(false) : GUIUtilities.GetEnemyOrUserColor(true);
        
        MatchClubAName.text = home.Name;
        MatchClubBName.text = away.Name;
     
        MatchDayData mdd = GameManager.Instance.MatchMgr.MatchDayData;
        // On days that are not league match days, the placement comes from the live league table.
        // On league match days it comes from ConstantLeagueStats, which must contain both clubs.
        // Both branches build text like "<league>, 3. <Place>".
        if (GameManager.Instance.Calendar.GetCurrentDate().Event != EventDefinitions.Season.MatchLeague)
        {
            MatchClubALeague.text = SettingsService.GetLocalizedText(home.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " + home.CurrentLeague.GetPositionOfClub(home).ToString() + ". " + SettingsService.GetLocalizedWord("Place");
            MatchClubBLeague.text = SettingsService.GetLocalizedText(away.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " + away.CurrentLeague.GetPositionOfClub(away).ToString() + ". " + SettingsService.GetLocalizedWord("Place");

        }
        else
        {
            MatchClubALeague.text = SettingsService.GetLocalizedText(home.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " + mdd.ConstantLeagueStats[home].ToString() + ". " + SettingsService.GetLocalizedWord("Place");
            MatchClubBLeague.text = SettingsService.GetLocalizedText(away.CurrentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words) + ", " + mdd.ConstantLeagueStats[away].ToString() + ". " + SettingsService.GetLocalizedWord("Place");

        }
        
        MatchClubALogo.overrideSprite = home.TeamLogo;
        MatchClubBLogo.overrideSprite = away.TeamLogo;

        MatchClubBName.text = away.Name;
        MatchClubAName.text = home.Name;
        
        // Each name and logo object needs a Button component for the spec sheet link.
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(away, MatchClubBName.GetComponent<Button>());
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(home, MatchClubAName.GetComponent<Button>());
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(home, MatchClubALogo.GetComponent<Button>());
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(away, MatchClubBLogo.GetComponent<Button>());

    }



}
