using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// collect the clubs that take part in a special cup.
/// </summary>
public class CalculateTargetClubsForCup : MonoBehaviour
{

    #region Members
      
    private Dictionary<RulesStore.LeagueID, List<Club>> _leagueCalculation;

    bool _calculated;

    [SerializeField] ECupType _targetCupType;

    /// <summary>
    /// Selects which cup's entrants are listed. Only AM and Nat are filled in; Cl and EU produce no
    /// tables.
    /// </summary>
    public enum ECupType
    {
        AM,
        Nat,
        Cl,
        EU
    }

    #endregion

    #region Functions

    /// <summary>
    /// function that starts calculation, if it did not finish beforehand.
    /// </summary>
    public void OnEnable()
    {
        if (_calculated)
        {
            return;
        }
        else
        {
            // Init resets the dictionary and sets the flag before the clubs are added.
            Init();
            switch (_targetCupType)
            {
                case ECupType.AM:
                    SetDictionary(GameManager.Instance.CompetitionMgr.theAMCup.Group);
                    break;
                case ECupType.Nat:
                    SetDictionary(GameManager.Instance.CompetitionMgr.TheNatCup.Group);
                    break;
                case ECupType.Cl:
                    break;
                case ECupType.EU:
                    break;
                default:
                    break;
            }

            // Runs even for Cl and EU, which then passes an empty dictionary and builds no tables.
            CreatePrefabsWithDictionary();
        }
    }

    /// <summary>
    /// Initializes members.
    /// </summary>
    private void Init()
    {
        _calculated = true;
        _leagueCalculation = new Dictionary<RulesStore.LeagueID, List<Club>>();
    }

    /// <summary>
    /// set up dictionary that helps to create the tables
    /// </summary>
    private void SetDictionary(List<Club> clubs)
    {
        foreach (var item in clubs)
        {
            SaveClubInDictionary(item);
        }
    }

    /// <summary>
    /// save clubs in independence of their current leagues
    /// </summary>
    private void SaveClubInDictionary(Club item)
    {
        //search: which league?
        RulesStore.LeagueID league = item.CurrentLeague.Type;

        if (_leagueCalculation.ContainsKey(league))
        {
            _leagueCalculation[league].Add(item);
        }
        else
        {
            _leagueCalculation.Add(league, new List<Club>() { item });
        }
    }

    private void CreatePrefabsWithDictionary()
    {
        // Table building is optional. Without an ICreateTablesQuali on this object the grouping is
        // computed but not shown.
        ICreateTablesQuali createTables = GetComponent<ICreateTablesQuali>();
        if (createTables != null)
        {
            createTables.CreateTables(_leagueCalculation);
        }
    }

    #endregion
}
