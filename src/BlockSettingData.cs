/*
 * Editable data for one block: name, cost, construction duration, ticket-price bonus.
 */
using UnityEngine;

public class BlockSettingData : ScriptableObject
{
    public string Name;
    public int Cost;
    public int ConstructionDuration;
    public float TicketPriceBonus;


}
