/*
 * Builds the four-row prize table. Init shows the pool and creates one row per place with its
 * share from the distribution list, SetClubs later fills the rows in list order, and GetPrice
 * reads back a club's prize.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class GUITournamentExecuteFinances : MonoBehaviour
{
    private List<GUITournamentExecueFinancesElement> _elemens = new List<GUITournamentExecueFinancesElement>();

    [SerializeField]
    private GUITournamentExecueFinancesElement _prefab;

    [SerializeField]
    private Transform _anchor;

    [SerializeField]
    private TextMeshProUGUI _pricePool;
    public void SetClubs(List<Club> clubs)
    {
        // The club at index a goes to row a, so list order decides placing, and the list may hold
        // no more clubs than Init created rows.
        for(int a = 0; a < clubs.Count; a++)
        {
            _elemens[a].SetClub(clubs[a]);
        }
    }

    public void Init(decimal pricepool, List<TournamentFinancesDistribution> distribution)
    {
        _pricePool.text = GUIUtilities.ConvertDecimalToString(pricepool, 0);
        // Exactly four rows are made, so distribution must hold at least four entries.
        for (int a = 0; a < 4; a++)
        {
            var prizeRow = Instantiate(_prefab, _anchor);
            prizeRow.Init(a);
            prizeRow.SetPrice((decimal)distribution[a].GetValue((float)pricepool));
            _elemens.Add(prizeRow);
        }
    }

    public decimal GetPrice(Club club)
    {
        var prizeRow = _elemens.Find(x => x.Club == club);
        // A club found in no row yields a prize of zero.
        decimal money = new decimal();
        if(prizeRow)
        {
            money = prizeRow.WinningPrice;
        }
       
        return money;
    }
 
}
