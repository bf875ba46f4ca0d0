/*
 * Shows which clubs were promoted from and relegated out of the given nation's leagues, in two
 * panels switched by toggles. Promotions come from leagues 1 to 3 and relegations from leagues 0
 * to 2. Each league's clubs fill the grid row at the matching index, with one cell per club
 * coloured for promotion or relegation.
 */
using System.Collections.Generic;
using LeaguesV2;
using UnityEngine;
using UnityEngine.UI;

public class SeasonWinnersAndLosersGUI : MonoBehaviour
{
    [SerializeField] private GameObject _cellTemplate;

    private CompetitionManager _competitionManager;

    [SerializeField] private List<SeasonWinnersAndLosersLeagueRowLib> _gridLoserList;

    [SerializeField] private List<SeasonWinnersAndLosersLeagueRowLib> _gridWinnerList;

    [SerializeField] private GameObject _loserPanel;

    private Dictionary<ILeague, List<Club>> _losersPerLeague;

    [SerializeField] private Toggle _loserToggle;

    [SerializeField] private GameObject _winnerPanel;

    private Dictionary<ILeague, List<Club>> _winnersPerLeague;

    [SerializeField] private Toggle _winnerToggle;

    public void InitializeGUI(Country nation)
    {
        _winnersPerLeague = new Dictionary<ILeague, List<Club>>();
        _losersPerLeague = new Dictionary<ILeague, List<Club>>();
        _competitionManager = GameManager.Instance.CompetitionMgr;

        InitializeNavigation();
        // The nation needs at least four leagues, and each grid list needs three rows. Adding the
        // same league twice to one dictionary throws.
        AddClubsToDict(nation.leagues[1], true);
        AddClubsToDict(nation.leagues[2], true);
        AddClubsToDict(nation.leagues[3], true);

        AddClubsToDict(nation.leagues[0], false);
        AddClubsToDict(nation.leagues[1], false);
        AddClubsToDict(nation.leagues[2], false);

        // Winner row i shows league i + 1. For example, i = 0 fills the first winner row from
        // leagues[1], while loser row 0 below uses leagues[0].
        for (var i = 0; i < _winnersPerLeague.Count; i++)
        {
            InitializeLeague(nation.leagues[i + 1], _gridWinnerList[i], _winnersPerLeague[nation.leagues[i + 1]]);
        }

        for (var i = 0; i < _losersPerLeague.Count; i++)
        {
            InitializeLeague(nation.leagues[i], _gridLoserList[i], _losersPerLeague[nation.leagues[i]]);
        }
    }

    private void AddClubsToDict(ILeague league, bool winner)
    {
        if (winner)
        {
            _winnersPerLeague.Add(league, league.GetPromotions());
        }
        else
        {
            _losersPerLeague.Add(league, league.GetDemotions());
        }
    }

    private void InitializeLeague(ILeague league, SeasonWinnersAndLosersLeagueRowLib leagueRow, List<Club> clubs)
    {
        // Uses the league name when it is set, and otherwise the localized word for its league ID.
        leagueRow.LeagueTitle.text = league.Name != string.Empty
            ? league.Name
            : SettingsService.GetLocalizedWord(league.GetLeagueID().GetLocalizationKey());
        foreach (var club in clubs)
        {
            var cell = Instantiate(_cellTemplate, leagueRow.Grid).GetComponent<SeasonWinnersAndLosersCellLib>();
            cell.Clublogo.overrideSprite = club.TeamLogo;
            cell.Name.text = club.Name;
            // The cell colour depends only on whether this row is in the winner grid list.
            cell.Background.color = _gridWinnerList.Contains(leagueRow)
                ? GameDesignData.Colors.GuiBase.Promotion
                : GameDesignData.Colors.GuiBase.Relegation;

            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(club, cell.Button);
        }
    }

    private void InitializeNavigation()
    {
        // Both toggles call TogglePanels whatever their new value is.
        _winnerToggle.onValueChanged.AddListener(a => { TogglePanels(); });
        _loserToggle.onValueChanged.AddListener(a => { TogglePanels(); });
    }

    private void TogglePanels()
    {
        // If both toggles are on, the loser check runs second and wins. If neither is on, the
        // panels stay as they were.
        if (_winnerToggle.isOn)
        {
            _winnerPanel.SetActive(true);
            _loserPanel.SetActive(false);
        }

        if (_loserToggle.isOn)
        {
            _winnerPanel.SetActive(false);
            _loserPanel.SetActive(true);
        }
    }
}
