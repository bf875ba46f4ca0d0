/*
 * One prize row in the tournament payout table. It shows a place, a prize amount and, once known,
 * the club that earned it, and keeps the amount and club so callers can look the prize up by club.
 */
using TMPro;
using UnityEngine;


public class GUITournamentExecueFinancesElement : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _ranking;

    [SerializeField]
    private TextMeshProUGUI _priceMoney;

    [SerializeField]
    private TextMeshProUGUI _clubName;

    private decimal _winningPrice;
    public decimal WinningPrice { get { return _winningPrice; } }

    private Club _club;
    public Club Club { get { return _club; } }

    public void Init(int ranking)
    {
        // The ranking arrives zero-based, so index 0 is shown as place 1.
        _ranking.text = (ranking + 1).ToString();
        _clubName.text = "";
    }

    public void SetClub(Club club)
    {
        _club = club;
        _clubName.text = club.Name;
    }

    public void SetPrice(decimal v) 
    { 
        _winningPrice = v;
        _priceMoney.text = GUIUtilities.ConvertDecimalToString(v, 0);
    }

}
