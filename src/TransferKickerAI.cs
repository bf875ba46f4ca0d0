using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Acceptance chances and wage or compensation demands, looked up by transfer reason.
/// </summary>
[CreateAssetMenu(fileName = "TransferKickerAI", menuName = "Anstoss/TransferMarket/TransferKickerAI")]
public class TransferKickerAI : ScriptableObject
{
    public enum Reason
    {
        None = 0,
        Age = 1,
        Morale = 2,
        Relegation = 3,
        LeagueStronger = 4,
        LeagueWeaker = 5,
    }

    //represents the acceptance-chance for each kind of transfer
    [SerializeField]
    List<TransferKickerAISetting> AIValues = new List<TransferKickerAISetting>();

    //the divisor to calculate the player demand
    public int DemandFactor;

    //internal buffer
    Dictionary<Reason, TransferKickerAISetting> AIValLib =
        new Dictionary<Reason, TransferKickerAISetting>();

    /// <summary>
    /// The lookup is filled on first use. If AIValues is empty it stays empty and is rebuilt on
    /// every call.
    /// </summary>
    private void CheckLibrary()
    {
        if (AIValLib.Count == 0)
        {
            InitializeLibrary();
        }
    }
    void InitializeLibrary()
    {
        for (int i = 0; i < AIValues.Count; i++)
        {
            // Two settings with the same Category make Add throw ArgumentException.
            AIValLib.Add(AIValues[i].Category, AIValues[i]);
        }
    }

    public TransferKickerAISetting GetAIDemandValues(Reason category)
    {
        CheckLibrary();
            
        // A reason with no configured setting throws KeyNotFoundException, here and in every
        // lookup below.
        return AIValLib[category];
    }

    public float GetBaseAcceptanceChance(Reason category)
    {
        CheckLibrary();

        return AIValLib[category].AcceptChance;
    }

    /// <summary>
    /// The demand modifiers are in percent:
    /// e.g. Player Factor: 115 means 115% (over market worth)
    /// 
    /// Formula: AcceptanceChane + remaining chance * amount user has paid  
    /// </summary>
    public float GetAcceptanceChanceWithUserInput(Reason category, decimal marketWorth, decimal userInput)
    {
        CheckLibrary();

        // Example: demand 1,150,000 and an offer of 575,000 give a player factor of 50. With base
        // chance 40 the result is 40 + 0.6 * 50 = 70.
        float kickerDemand = (float)GetKickerDemand(category, marketWorth);
        // The clamp caps offers above the demand at 100, so the result stays between baseChance
        // and 100.
        float playerFactor = Mathf.Clamp(100.0f / kickerDemand * (float)userInput, 0.0f,100.0f);
        int baseChance = AIValLib[category].AcceptChance;

        //base chance + remaining percantage x factor to clamp between 0-100
        return baseChance + (100 - baseChance) / 100f * playerFactor;
    }

    /// <summary>
    /// Gets the actual money amount (kicker demand renewal) or money compensation (free transfer)
    /// </summary>
    public decimal GetKickerDemand(Reason category, decimal marketWorth)
    {
        CheckLibrary();

        // Modifier describes by how many percent the demand compared to the market worth is increased
        return marketWorth / DemandFactor * AIValLib[category].PlayerFactor;
    }
}

/// <summary>
/// One acceptance and demand entry; both values are whole percentages.
/// </summary>
[System.Serializable]
public struct TransferKickerAISetting
{
    public TransferKickerAI.Reason Category;
    public int AcceptChance;
    public int PlayerFactor;

    public TransferKickerAISetting(TransferKickerAI.Reason category, int acceptChance, int playerFactor)
    {
        Category = category;
        AcceptChance = acceptChance;
        PlayerFactor = playerFactor;
    }
}
