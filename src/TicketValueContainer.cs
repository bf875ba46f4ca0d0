/*
 * Asset that holds the ticket value assets for each league in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TicketValueContainer.asset", menuName = ("Anstoss/Tickets/new TicketValuesContainer"))]


public class TicketValueContainer : ScriptableObject
{
    /// <summary>
    /// Index is the Number of the League
    /// </summary>
    [Header("TicketValues for all Leagues 1 to 8")]
    [SerializeField]
    private List<TicketValuePerLeague> TicketValueList;

    public List<TicketValuePerLeague> GetTicketValues()
    {
        // Returns the serialized list itself, so any change a caller makes alters the asset's own
        // list.
        return TicketValueList;
    }
}
