/*
 * Holds the inspector references of one club offer panel, which GUIClubOffer.InitGUI fills for a
 * single offer; MyClub records the offered club so the accept handler can read it back.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUIClubOfferReferences : MonoBehaviour
{
    private Club myClub;
    [Header("MyClub")]
    public Image MyClubIcon;
    public Image ManagerIcon;
    public TextMeshProUGUI ManagerName;

    [Header("OfferClub")]
    public List<Image> OfferClubIcon;
    public TextMeshProUGUI OfferClubName;
    public TextMeshProUGUI OfferClubLiga;

    public TextMeshProUGUI BankBalance;

    public TextMeshProUGUI Credit;
    public TextMeshProUGUI StadionSize;

    [Header("MidPanel")]
    public TextMeshProUGUI OfferClubInformationNextSeason;
    public TextMeshProUGUI OfferClubInformationNatCup;
    [Header("Counted victory ")]
    public TextMeshProUGUI CounterChampionship;
    public TextMeshProUGUI CounterCLCup;
    public TextMeshProUGUI CounterEUCup;
    public TextMeshProUGUI CounterNatCup;
    public TextMeshProUGUI CounterAMCup;

    [Header("KickerPanel")]
    public Transform[] Panels;

    public Club MyClub
    {
        get
        {
            return myClub;
        }
        set
        {
            myClub = value;
        }
    }


    /// <summary>
    /// Kicker rows per transform in Panels and the total row limit; InitGUI moves to the next
    /// transform after PlayerRowCapacity rows and stops at MaxPlayerNumbers.
    /// </summary>
    public int PlayerRowCapacity = 9;
    public int MaxPlayerNumbers = 20;
}
