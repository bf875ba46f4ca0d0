/*
 * Drives the friendly match opponent picker: a league dropdown for the user's nation, one
 * FriendlyMatchElement per club in the chosen league, and the home or away placement of the user
 * and the chosen opponent. Init wires the GUI and builds the dropdown, which spawns the elements
 * through UpdateLeagueDD and CreateLeaguePrefabs, then ends in the home layout. Elements call back
 * into ClubButtonPressed, which stores the opponent in _enemyClub and replays the current home or
 * away handler. Those handlers set _homeClub and _awayClub, refresh the club texts and sheet
 * links, and push the location to every element so their fees switch. LoadData restores a saved
 * match on top of this state, so Init must run first.
 */
using LeaguesV2;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

public class FriendlyMatchCalculater : MonoBehaviour
{
    Club _curClub;
    Club _enemyClub;
    ILeague _curLeague;
    Country _curCountry;

    CM_DropDown _leagueDD;
    FriendlyMatchElement _prefab;
    Transform _elementHolder;

    CompetitionManager _competitionManager;
    Club _awayClub;
    Club _homeClub;
    List<FriendlyMatchElement> _spawnedObjs = new List<FriendlyMatchElement>();
    GUIFriendlyMatch _gui;
    public Club AwayClub { get { return _awayClub; } }
    public Club HomeClub { get { return _homeClub; } }
    public GUIFriendlyMatch HomeGUI { get { return _gui; } }
    public void Init(CalDate day, Club curClub,
        GUIFriendlyMatch gui,
        CompetitionManager manager)
    {
        // _gui is set before the dropdown is built because the spawned elements read
        // HomeGUI.IsHome during their own Init.
        _competitionManager = manager;
        _gui = gui;
        _leagueDD = _gui.LeagueDD;
        _prefab = _gui.Prefab;
        _elementHolder = _gui.ElementHolder;
        _curClub = curClub;
        _curCountry = curClub.Nation;

        SetUpLeagueDropdown(_curCountry);
        gui.AwayButton.onClick.AddListener(delegate
        {
            AwayButtonClicked();
        });
        gui.HomeButton.onClick.AddListener(delegate
        {
            HomeButtonClicked();
        });
        // No opponent exists yet, so the away slot shows the placeholder text and gets no sheet
        // link.
        HomeButtonClicked();
    }

    /// <summary>
    /// A match counts as valid only once an opponent has been chosen through ClubButtonPressed or
    /// LoadData.
    /// </summary>
    public bool IsValid()
    {
        if (_enemyClub != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// each created FriendlyMatchElement template can trigger this method
    /// </summary>
    public void ClubButtonPressed(Club club)
    {
        _enemyClub = club;
        // Every other element returns to its normal color, while the newly chosen club and the
        // user's own club are left as they are.
        foreach (var item in _spawnedObjs)
        {
            if (item.Club != club && item.Club != _curClub)
            {
                item.SetNormalColor();
            }

        }
        // Replaying the active side refreshes the texts, the sheet links and _homeClub/_awayClub
        // for the new opponent without switching sides.
        if (_gui.IsHome == true)
        {
            HomeButtonClicked();
        }
        else
        {
            AwayButtonClicked();
        }
    }

    /// <summary>
    /// the user wants to play home
    /// </summary>
    void HomeButtonClicked()
    {
        _gui.SetSettingButtons(true);
        _gui.Home.SetClubText(_curClub);
        _gui.Away.SetClubText(_enemyClub);

        SetClubSpecSheetLink(_curClub, _gui.Home.GetComponent<Button>());
        SetClubSpecSheetLink(_enemyClub, _gui.Away.GetComponent<Button>());

        _awayClub = _enemyClub;
        _homeClub = _curClub;
        SetLocation(true);
    }
    /// <summary>
    /// the user wants to play away
    /// </summary>
    private void AwayButtonClicked()
    {
        _gui.SetSettingButtons(false);
        _gui.Home.SetClubText(_enemyClub);
        _gui.Away.SetClubText(_curClub);

        SetClubSpecSheetLink(_enemyClub, _gui.Away.GetComponent<Button>());
        SetClubSpecSheetLink(_curClub, _gui.Home.GetComponent<Button>());

        _awayClub = _curClub;
        _homeClub = _enemyClub;
        SetLocation(false);
    }

    void SetClubSpecSheetLink(Club club, Button triggerButton)
    {
        // Listeners are cleared first so repeated home/away switches do not stack handlers, and a
        // null club leaves the button with none.
        triggerButton.onClick.RemoveAllListeners();
        if (club != null)
        {
            GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(club, triggerButton);
        }
    }

    /// <summary>
    /// updates the fees of the spawned prefabs if the user plays home/away
    /// </summary>
    void SetLocation(bool home)
    {
        foreach (var item in _spawnedObjs)
        {
            item.SetLocation(home);
        }
    }

    /// <summary>
    /// set up the dropdownmenu
    /// </summary>
    void SetUpLeagueDropdown(Country country)
    {
        // Options and listeners are cleared before rebuilding so a second setup does not duplicate
        // entries or callbacks.
        InitDropDown(_leagueDD);
        List<TMP_Dropdown.OptionData> leagueList = new List<TMP_Dropdown.OptionData>();
        // Stays at option 0 when the club's current league is not among the country's leagues.
        int curSelLeague = 0;
        string name = SettingsService.GetLocalizedText("NationalLeague", LocalizationManager.Category.Words);
        for (int i = 0; i < country.leagues.Length; i++)
        {
            // Null leagues are skipped, so option positions can drift from array indices after a
            // null slot, and UpdateLeagueDD maps the option position back to the non-null league
            // at that position.
            if (country.leagues[i] != null)
            {
                leagueList.Add(new TMP_Dropdown.OptionData(((int)country.leagues[i].Type).ToString() + ". " + name));
                if (country.leagues[i] == _curClub.CurrentLeague)
                {
                    curSelLeague = leagueList.Count - 1;
                }
            }
        }
        _leagueDD.AddOptions(leagueList);
        // The value is set while the dropdown has no listeners, so the first league load happens
        // only through the explicit call below.
        _leagueDD.value = curSelLeague;
        _leagueDD.onValueChanged.AddListener(delegate (int value)
        {
            UpdateLeagueDD(value);
        });
        UpdateLeagueDD(curSelLeague);
    }

    public void LoadData(FriendlyMatchManager.FriendlyMatchConfig config)
    {
        _awayClub = config.AwayTeam;
        _gui.Away.SetClubText(_awayClub);
        _homeClub = config.HomeTeam;
        _gui.Home.SetClubText(_homeClub);
        // Loaded matches are read-only: every element's button is disabled, and only the
        // participant that is not the user's own club is highlighted.
        foreach (var item in _spawnedObjs)
        {
            item.Button.interactable = false;
            if (item.Club == _awayClub)
            {
                if (_curClub != _awayClub)
                {
                    item.SetSelectedColor();
                }
            }
            else if (item.Club == _homeClub)
            {
                if (_curClub != _homeClub)
                {
                    item.SetSelectedColor();
                }
            }
        }
        // The user's side decides the handler. If the user is the away team, for example, the home
        // team becomes the opponent and AwayButtonClicked puts it in the home slot.
        if (_awayClub == _curClub)
        {
            _enemyClub = _homeClub;
            AwayButtonClicked();
        }
        else
        {
            _enemyClub = _awayClub;
            HomeButtonClicked();
        }
    }

    /// <summary>
    /// the user selects a specific league from the dropdown menu
    /// </summary>
    /// <param name="value"></param>
    private void UpdateLeagueDD(int value)
    {
        // Any change of selection replaces all spawned elements with the clubs of the new league.
        _curLeague = _curCountry.leagues.Where(l => l != null).ElementAt(value);
        CreateLeaguePrefabs();
    }

    private bool CheckAllowedTeamSelection()
    {
        // A rule entry for the user's league can ban the selected league, and without an entry or
        // a ban play is allowed. The result applies to every element of that league.
        RulesStore.LeagueID myLeagueID = _curClub.CurrentLeague.GetLeagueID();
        FriendlyMatchTeamSelectionSetting data = _gui.TeamSelectionSettings;
        if (data.TeamSettings == null)
        {
            Debug.LogWarning("TeamSetting is null. Please add to FriendlyMatchCalculator a TeamSetting");
        }
        FriendlyMatchTeamSelectionSetting.FriendlyMatchHelper result = data.TeamSettings.Find(x =>
        {
            return x._myLeagueId == myLeagueID;
        });
        if (result != null)
        {
            RulesStore.LeagueID currentLeagueId = _curLeague.GetLeagueID();
            if (result._bannedIds.Contains(currentLeagueId))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// spawns for each team of the selected league a prefab
    /// </summary>
    void CreateLeaguePrefabs()
    {
        CleanObjsList();
        bool allowedToPlay = CheckAllowedTeamSelection();

        // Both fee tables are keyed by league ID. Each club's fee is found by a linear search and
        // stays 0 when the club has no pair.
        List<KeyValuePair<Club, decimal>> home = _competitionManager.TournamentFeeConfig.GetAllFeesForHome(_curCountry.leagues)[_curLeague.GetLeagueID()];
        List<KeyValuePair<Club, decimal>> away = _competitionManager.TournamentFeeConfig.GetAllFeesForAway(_curCountry.leagues)[_curLeague.GetLeagueID()];
        foreach (Club item in _curLeague.Group)
        {
            GameObject elementObject = Instantiate(_prefab.gameObject, _elementHolder);
            decimal costHome = default;
            foreach (var pair in home)
            {
                if (pair.Key == item)
                {
                    costHome = pair.Value;
                    break;
                }
            }
            decimal costAway = default;
            foreach (var pair in away)
            {
                if (pair.Key == item)
                {
                    costAway = pair.Value;
                    break;
                }
            }
            float power = ClubHelper.GetTopStrengthOfClub(item, CoreSystem.StrengthTypes.DefaultStrength);
            FriendlyMatchElement element = elementObject.GetComponent<FriendlyMatchElement>();
            element.Init(item, power, costHome, costAway, allowedToPlay, this);
            // The current opponent stays highlighted across league switches, and the user's own
            // club keeps the colors its element set in Init.
            if (item == _enemyClub)
            {
                element.SetSelectedColor();
            }
            else if (item != _curClub)
            {
                element.SetNormalColor();
            }
            _spawnedObjs.Add(element);
        }
    }

    /// <summary>
    /// need to remove the old objects
    /// </summary>
    void CleanObjsList()
    {
        // Old rows are dropped by replacing the list, so later loops never see the destroyed
        // elements.
        for (int i = _spawnedObjs.Count - 1; i >= 0; i--)
        {
            Destroy(_spawnedObjs[i].gameObject);
        }
        _spawnedObjs = new List<FriendlyMatchElement>();
    }


    void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
        dropDown.onValueChanged.RemoveAllListeners();
    }
}
