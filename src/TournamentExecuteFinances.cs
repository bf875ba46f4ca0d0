/*
 * Links the prize display to the player's finances. Init sets the prize pool to eight times the
 * tournament money. SetClubs shows the winners and books a gain for the current user's club when
 * it is among them, dated with the stored calendar date's time stamp.
 */
using System.Collections.Generic;
using UnityEngine;


public class TournamentExecuteFinances : MonoBehaviour
{
    [SerializeField]
    private GUITournamentExecuteFinances _gui;
    [SerializeField]
    private List<TournamentFinancesDistribution> distribution = new List<TournamentFinancesDistribution>();

    CalDate _calDate;

    public void Init(TournamentData data, CalDate caldate)
    {
        _gui.Init(data.Money*8, distribution);
        _calDate = caldate;
    }

    public void SetClubs(List<Club> winners)
    {
        _gui.SetClubs(winners);
        foreach (var v in winners)
        {
            if (v == GameManager.Instance.GetClubOfCurrentUser())
            {
                GameManager.Instance.Finances.ExecuteGain((LocalizableWordWithParameter)"TournamentWinner", _gui.GetPrice(GameManager.Instance.GetClubOfCurrentUser()), FinanceManager.BookingType.Other, _calDate.GetTimeStamp());
            }
        }


    }
}
