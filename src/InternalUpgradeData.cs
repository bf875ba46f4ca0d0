/*
 * Describes one internal upgrade by its name, cost, build duration and ticket price bonus.
 */
using UnityEngine;

public class InternalUpgradeData : ScriptableObject
{
    public string Name;
    public int Cost;
    public int ConstructionDuration;
    //Visitor Anpassung Ticket Preis
    public float TicketPriceBonus;
}
