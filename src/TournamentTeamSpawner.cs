/*
 * Builds the list of clubs the player can invite from one league of the owner's country, and keeps
 * each entry's tint and clickability in step with the seed capital, the picked clubs and the
 * rejected clubs. Init fills the league dropdown, which spawns the owner's league. It then sets
 * the seed capital to the midpoint of that league's range and raises SeedCapitalInit. Finally it
 * rolls each spawned club against the owner's strength and marks the failures as rejected. A
 * button press stores the pressed entry and raises TeamButtonPressed, and SavedPressedClub later
 * records it. CheckClubsInteractable recomputes every entry's state after each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;

public class TournamentTeamSpawner : MonoBehaviour
{
    public delegate void TournamentHandler(object source, TournamentEventArgs args);
    public delegate void TournamentInitHandler(object source, decimal args);
    public event TournamentHandler TeamButtonPressed;
    public event TournamentInitHandler SeedCapitalInit;
    [SerializeField] private Color _dyiengColor = Color.white;
    [SerializeField] private Color _playerColor = Color.white;
    [SerializeField] private TournamentTeamSelectionCalculator _calculator;
    [SerializeField] private TournamentConditionsSettings _conditionsSettings;
    [SerializeField] private CM_DropDown _leagueDD;
    [SerializeField] private TournamentTeamElement _prefab;
    [SerializeField] private Transform _anchor; 
    [SerializeField] private DataTable _dataTable;
    private Color _defaultColor;
    private Country _curCountry;
    private Club _ownerClub;
    private LeaguesV2.ILeague _curLeague;
    /// <summary>
    /// Entries for the league shown now; the list is replaced whenever the dropdown changes league.
    /// </summary>
    private List<TournamentTeamElement> _spawnedObjs = new List<TournamentTeamElement>();
    /// <summary>
    /// Picked clubs, stored as clubs rather than entries, so a pick survives a league switch.
    /// </summary>
    private List<Club> _selectedClubs;
    private TournamentTeamElement _curPressedElement;
    private List<TournamentTeamElement> _rejectClubs = new List<TournamentTeamElement>();
    private decimal _seedCapital;
    /// <summary>
    /// Once LoadData sets this, every later CheckClubsInteractable disables all entries.
    /// </summary>
    private bool _isLoading;
    [SerializeField] private Color DebugColor = Color.white;

    public List<Club> GetNotValidClubs()
    {
        List<Club> notValidClubs = new List<Club>();
        foreach (Club c in _selectedClubs)
        {
            // Each picked club is checked against the range of its own current league, not the
            // league shown.
            if (CheckClubValid(c) == false)
            {
                notValidClubs.Add(c);
            }
        }
        return notValidClubs;
    }

    public void Init(Club ownerClub)
    {
        _defaultColor = new Color(255, 255, 255, 255);
        _selectedClubs = new List<Club>();
        _ownerClub = ownerClub;
        _curCountry = ownerClub.Nation;
        // This sets _curLeague and spawns its entries, which the seed-capital lookup below depends
        // on.
        SetUpLeagueDropdown(_curCountry);
        SetDefaultSeedCapital();
        _rejectClubs = new List<TournamentTeamElement>();
        foreach (TournamentTeamElement item in _spawnedObjs)
        {
            // The club's strength is the maximum and the owner's is the value, so a club of 80
            // against an owner of 60 passes 0.75 to the curve.
            if (_calculator.Calculate(Utils.ClubHelper.GetTopStrengthOfClub(item.CurClub, CoreSystem.StrengthTypes.DefaultStrength), Utils.ClubHelper.GetTopStrengthOfClub(_ownerClub, CoreSystem.StrengthTypes.DefaultStrength)) == false)
            {
                item.Dyeing(DebugColor, false);
                _rejectClubs.Add(item);
            }
        }
    }

    public void SetFinancesInput(decimal newValue)
    {
        _seedCapital = newValue;
        CheckClubsInteractable();
    }

    public List<Club> SaveData()
    {
        List<Club> clubs = new List<Club>();
        foreach (TournamentTeamElement element in _rejectClubs)
        {
            clubs.Add(element.CurClub);
        }
        return clubs;
    }

    public void SavedPressedClub()
    {
        // Needs an earlier ButtonPressed; clearing the field afterwards means each press is
        // recorded once.
        _selectedClubs.Add(_curPressedElement.CurClub);
        _curPressedElement.Dyeing(_dyiengColor, false);
        _curPressedElement = null;
    }

    public void LoadData(TournamentData data)
    {
        _isLoading = true;
        LoadRejectClubs(data.RejectClubs);
        foreach (var item in data.Clubs)
        {
            _selectedClubs.Add(item);
            // Saved clubs include the owner, which DyiengClub tints with the player color.
            DyiengClub(item);
        }
    }

    public void SetTeamDefaultColor(Club club)
    {
        // A club that is not in the list is ignored, but the recheck still runs.
        if (_selectedClubs.Contains(club))
        {
            _selectedClubs.Remove(club);
        }
        CheckClubsInteractable();
    }

    private bool CheckClubValid(Club club)
    {
        // The first settings entry for the club's league decides; a league with no entry makes the
        // club invalid.
        TournamentConditionsSettings.Container checkValueContainer = _conditionsSettings.Lists.Find(x => x.LeagueID == club.CurrentLeague.Type);
        if (checkValueContainer != null)
        {
            if (CheckMinMaxSeedCapital(checkValueContainer)) return true;
            return false;
        }
        return false;   
    }

    private void LoadRejectClubs(List<Club> rejectClubs)
    {
        // Entries rejected by Init's roll are restored before the saved rejections replace them.
        foreach (var element in _rejectClubs)
        {
            element.Dyeing(_defaultColor, true);
        }
        _rejectClubs = new List<TournamentTeamElement>();
        // Only saved clubs that have an entry in the shown league are marked again.
        foreach (var club in rejectClubs)
        {
            foreach (var element in _spawnedObjs)
            {
                if (club == element.CurClub)
                {
                    element.Dyeing(DebugColor, false);
                    _rejectClubs.Add(element);
                }
            }
        }
    }

    private void DyiengClub(Club club)
    {
        foreach (var item in _spawnedObjs)
        {
            if (item.CurClub == club && club == _ownerClub)
            {
                item.Dyeing(_playerColor, false);
            }
            else if (item.CurClub == club)
            {
                item.Dyeing(_dyiengColor, false);
            }
        }
    }

    private void SetDefaultSeedCapital()
    {
        // Expects a settings entry for the shown league; Find returns null when there is none.
        TournamentConditionsSettings.Container checkValueContainer = _conditionsSettings.Lists.Find(x => x.LeagueID == _curLeague.Type);
        // Integer division: Min 1000 and Max 2001 give 1500.
        _seedCapital = (decimal)((checkValueContainer.Min+checkValueContainer.Max)/2);
        OnSeedCapitalInit();
        CheckClubsInteractable();
    }

    protected virtual void OnSeedCapitalInit()
    {
        if(SeedCapitalInit != null) 
        {
            SeedCapitalInit(this, _seedCapital);
        }
    }

    private bool CheckMinMaxSeedCapital(TournamentConditionsSettings.Container element)
    {
        // Both bounds are inclusive, so with 1000 to 2000 both 1000 and 2000 pass.
        if(_seedCapital >= element.Min && _seedCapital <= element.Max) 
            return true;
        return false;
    }

    private void CreateLeaguePrefabs()
    {   
        // Old entries are destroyed first so that only one league's entries exist.
        CleanObjsList();

        foreach (var club in _curLeague.Group)
        {
            var prefab = Instantiate(_prefab.gameObject, _anchor);
            TournamentTeamElement teamElement = prefab.GetComponent<TournamentTeamElement>();
            teamElement.Init(club, () => ButtonPressed(teamElement));
            // A rejected club that is spawned again has its new entry swapped into _rejectClubs,
            // so the rejection survives league switches.
            int rejectIndex = _rejectClubs.FindIndex(x => x.CurClub == club);
            if (rejectIndex >= 0)
            {
                _rejectClubs[rejectIndex] = teamElement;
            }
            // These tints are provisional; CheckClubsInteractable at the end sets the final state.
            if (club == _ownerClub)
            {
                teamElement.Dyeing(_playerColor, true);
            }
            if (_selectedClubs.Contains(club))
            {
                teamElement.Dyeing(_dyiengColor, true);
            }   
            
            _spawnedObjs.Add(teamElement);
        }
        _dataTable.ScaleScrollTable(null, 0f, RectTransform.Axis.Vertical);
        CheckClubsInteractable();
    }

    private void ButtonPressed(TournamentTeamElement teamElement)
    {
        // Kept for SavedPressedClub, which the controller calls only when it accepts the pick.
        _curPressedElement = teamElement;
        OnTeamButtonPressed(teamElement);
    }

    protected virtual void OnTeamButtonPressed(TournamentTeamElement teamElement)
    {
        if (TeamButtonPressed != null)
        {
            TournamentEventArgs args = new TournamentEventArgs();
            args.Club = teamElement.CurClub;
            args.Gage = teamElement.Gage;
            TeamButtonPressed(this, args);
        }
    }

    /// <summary>
    /// Builds one option per non-null league; UpdateLeagueDD maps an option position back to the
    /// non-null league at that position.
    /// </summary>
    private void SetUpLeagueDropdown(Country country)
    {
        InitDropDown(_leagueDD);
        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
        int index = 0;
        string National = SettingsService.GetLocalizedText("NationalLeague", LocalizationManager.Category.Words);
        for (int i = 0; i < country.leagues.Length; ++i)
        {   
            if(country.leagues[i] != null)
            {
                options.Add(new TMP_Dropdown.OptionData($"{(int)country.leagues[i].Type}. {National}"));
                if (country.leagues[i] == _ownerClub.CurrentLeague)
                {
                    // Falls back to the first option when the owner's league is not listed.
                    index = options.Count - 1;
                }
            }
        }
        _leagueDD.AddOptions(options);
        _leagueDD.value = index;
        // The listener is attached after the value is set; the direct call below loads the
        // starting league.
        _leagueDD.onValueChanged.AddListener((int x) => UpdateLeagueDD(x));
        UpdateLeagueDD(index);   
    }

    private void CleanObjsList()
    {
        for (int i = _spawnedObjs.Count -1; i >= 0; i--)
        {
            Destroy(_spawnedObjs[i].gameObject);
        }
        _spawnedObjs = new List<TournamentTeamElement>();
    }

    private void UpdateLeagueDD(int value)
    {
        // Positions count only non-null leagues, as the options do, so with leagues [A, null, B]
        // position 1 selects B.
        _curLeague = _curCountry.leagues.Where(l => l != null).ElementAt(value);
        CreateLeaguePrefabs();
    }

    private void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
        // Drops listeners from an earlier setup so that a league change does not fire twice.
        dropDown.onValueChanged?.RemoveAllListeners();
    }

    private void CheckClubsInteractable()
    {
        TournamentConditionsSettings.Container checkValueContainer = _conditionsSettings.Lists.Find(x => x.LeagueID == _curLeague.Type);
        // When the seed capital is out of range, every entry, including the owner's, gets the
        // player color and is disabled.
        if (CheckMinMaxSeedCapital(checkValueContainer) == false)
        {
            foreach (var element in _spawnedObjs)
            {
                element.Dyeing(_playerColor, false);
            }
        }
        else
        {
            foreach (var element in _spawnedObjs)
            {
                // The owner wins first, then rejected, then picked, then free entries; picked
                // entries are tinted but stay clickable.
                if (element.CurClub == _ownerClub)
                {
                    element.Dyeing(_playerColor, false);
                }
                else if (_rejectClubs.Contains(element))
                {
                    element.Dyeing(DebugColor, false);
                }
                else if (_selectedClubs.Find(y => y == element.CurClub) != null)
                { 
                    element.Dyeing(_dyiengColor, true);
                }
                else
                {
                    element.Dyeing(_defaultColor, true);
                }
            }
        }
        if (_isLoading)
        {
            foreach (var element in _spawnedObjs) element.DeactivateButtons();
        }
    }
}
