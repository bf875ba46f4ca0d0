/*
 * Connects the tournament setup screen: the spawner's club buttons, the selection list, the
 * seed-capital input and the finance display communicate only through the events handled here.
 * Init subscribes first and then initialises the parts, so the seed capital the spawner raises
 * during its own Init reaches the input and the finances. Saved data for the given date, if there
 * is any, is replayed and leaves the selection locked. IsValid controls the continue button: eight
 * clubs, none flagged invalid, and a seed capital the player can afford.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentController : MonoBehaviour
{
    [SerializeField] private TournamentClubSelection _selectionController;
    [SerializeField] private TournamentTeamSpawner _spawner;
    [SerializeField] private TournamentFinances _finances;
    [SerializeField] private TournamentFinancesInput _financesInput;
    private TournamentData _data;
    private Button _continueButton;

    public void Init(Club ownerClub, decimal playerCredit, TournamentManager tournamentManager, CalDate calDate)
    {
        // These subscriptions must come before the Init calls because _spawner.Init raises
        // SeedCapitalInit while it runs.
        _selectionController.ClubRemoved += OnClubRemoved;
        _spawner.TeamButtonPressed += OnTeamButtonPressed;
        _financesInput.FinancesInputFinished += OnFinancesInputChanged;
        _spawner.SeedCapitalInit += OnSetSeedCapital;
        _selectionController.Init(ownerClub);
        // This resets the capital to zero, so it runs before _spawner.Init, whose event then sets
        // the real value.
        _finances.Init(playerCredit);
        _spawner.Init(ownerClub);
        LoadData(tournamentManager, calDate);
    }

    internal void CheckInteractable(Button continueButton)
    {
        // Stores the button that OnTeamButtonPressed enables or disables; it must be set before
        // the first team press.
        _continueButton = continueButton;
    }

    public TournamentData GetSaveData()
    {   
        List<Club> clubs = new List<Club>();
        // Clubs are saved in row order, with the owner first.
        foreach (var item in _selectionController.TournamentClubElements)
            clubs.Add(item.TargetClub);
        TournamentData target = new TournamentData
        {
            Clubs = clubs, 
            Money = _finances.GetTournamentInitialCapital(),
            RejectClubs = _spawner.SaveData()
        };
        return target;
    }

    public bool IsValid()
    {
        List<TournamentClubElement> selectedClubs = _selectionController.TournamentClubElements;
        // Eight is the owner plus seven picks, the same cap that AddClub enforces.
        if (selectedClubs.Count == 8) 
        {
            foreach (var club in selectedClubs)
            {
                if (club.IsValid == false)
                {
                    return false;
                }
            }
            
            if (_finances.IsValid == false)
            {
                return false;
            }
            
            return true;
        }
        else
        {
            return false;
        }
    }

    private void LoadData(TournamentManager tournamentManager, CalDate calDate)
    {
        TournamentData data = tournamentManager.GetTorunamentData(calDate);
        if(data != null)
        {
            InitLoadData(data);
        }
    }

    private void InitLoadData(TournamentData data)
    {
        _finances.LoadData(data);
        _financesInput.LoadData(data);
        foreach (var club in data.Clubs)
            _selectionController.AddClub(club);
        _spawner.LoadData(data);
        // Loaded selections are read-only: their remove buttons are turned off.
        _selectionController.DeactivateClubSelection();
    }

    private void OnSetSeedCapital(object source, decimal newValue)
    {
        _financesInput.Init(newValue);
        _finances.CalculateFinances(newValue);
    }

    private void OnFinancesInputChanged(object source, decimal newValue)
    {
        // The spawner needs the new capital before its picked clubs are checked against their
        // leagues' ranges.
        _spawner.SetFinancesInput(newValue);
        List<Club> notValidClubs = _spawner.GetNotValidClubs();
        _selectionController.CheckNotValidClubs(notValidClubs);
        _finances.CalculateFinances(newValue);
    }

    private void OnTeamButtonPressed(object source, TournamentEventArgs args)
    {
        // With eight rows already, the press is ignored and the spawner does not record it.
        if (_selectionController.GetListCount() > 7)
        {
            return;
        }

        // This records the entry stored by the press before the row is added here.
        _spawner.SavedPressedClub();
        _selectionController.AddClub(args.Club);
        if (IsValid())  
        {
            _continueButton.interactable = true;
        }
        else
        {
            _continueButton.interactable = false;
        }
    }

    private void OnClubRemoved(object source, TournamentEventArgs e)
    {
        // Releases the club in the spawner so its entry can be picked again.
        _spawner.SetTeamDefaultColor(e.Club);
    }
}
