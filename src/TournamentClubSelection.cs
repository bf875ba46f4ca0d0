/*
 * Keeps the ordered list of up to eight clubs picked for a tournament, with the owner club added
 * first by Init and protected from removal. Each add or remove creates or destroys a row and then
 * renumbers all rows from 1. Removing a row raises ClubRemoved with its club so listeners can
 * release it. CheckNotValidClubs tints and flags rows against a club list supplied by the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentClubSelection : MonoBehaviour
{
    public delegate void TournamentHandler(object source, TournamentEventArgs args);
    [SerializeField] private TournamentClubElement _prefab;
    [SerializeField] private Transform _anchor;
    [SerializeField] private DataTable _dataTable;
    [SerializeField] private Color _dyeingColor = Color.white;
    [SerializeField] private List<TournamentClubElement> _elements = new List<TournamentClubElement>();
    private Club _ownerClub;
    public List<TournamentClubElement> TournamentClubElements => _elements;

    public event TournamentHandler ClubRemoved;

    public void Init(Club ownerClub)
    {
        _elements = new List<TournamentClubElement>();
        _ownerClub = ownerClub;
        AddClub(ownerClub);
    }

    public int GetListCount()
    {
        return _elements.Count;
    }

    public void AddClub(Club club)
    {
        // More than 7 rows means the cap of eight is reached, so a ninth add is ignored.
        if (_elements.Count > 7) return;
        // Find returns the row or null, tested through Unity's object truth check, so a club
        // already listed is not added twice.
        if (_elements.Find(x => x.TargetClub == club)) return;
        CreateClub(club);
        UpdateOrder();
    }

    public void RemoveClub(TournamentClubElement element)
    {
        // The owner's row cannot be removed, so it stays first.
        if (element.TargetClub == _ownerClub) return;
        // The row leaves the list before renumbering so the numbers stay consecutive.
        _elements.Remove(element);
        OnClubRemoved(element.TargetClub);
        Destroy(element.gameObject);
        UpdateOrder();
    }

    public void CheckNotValidClubs(List<Club> notValidClubs)
    {
        foreach (var item in _elements)
        {
            if (notValidClubs.Find(x => x == item.TargetClub) != null)
            {
                item.Dyeing(_dyeingColor);
                item.SetValid(false);
            }
            else
            {
                item.Dyeing(new Color(255, 255, 255, 255));
                item.SetValid(true);
            }
        }
    }

    public void DeactivateClubSelection()
    {
        foreach (var element in _elements)
        {
            element.DeactivateRemoveButton();
        }
    }

    private void UpdateOrder()
    {
        for (int i = 0; i < _elements.Count; i++)
        {
            // Numbers are 1-based: the row at position 2 shows 3.
            _elements[i].OrderNumbers(i + 1);
        }
    }

    private void CreateClub(Club club)
    {
        TournamentClubElement element = Instantiate(_prefab, _anchor);
        // The lambda captures this row, so its remove button removes exactly this row.
        element.Init(club, () => RemoveClub(element));
        _elements.Add(element);
        _dataTable.ScaleScrollTable(null, 0f, RectTransform.Axis.Vertical);
    }

    protected virtual void OnClubRemoved(Club club)
    {
        if (ClubRemoved != null)
        {
            TournamentEventArgs args = new TournamentEventArgs();
            args.Club = club;
            ClubRemoved(this, args);
        }
    }
}
