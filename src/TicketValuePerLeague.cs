/*
 * Asset that holds one league's ticket values as one entry per seat type.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TicketValuesPerLeague.asset", menuName = ("Anstoss/Tickets/new TicketValuesPerLeague"))]
public class TicketValuePerLeague : ScriptableObject
{
    [Header("TicketValues for every seat type for one League")]
    public List<TicketValuePerSeatType> TicketValuesPerType;
}
