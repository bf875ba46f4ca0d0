/*
 * PremiumBonus draws a random float between its integer bounds; PremiumValue stores money values
 * for a league.
 */
using System.Collections.Generic;
using UnityEngine;

public class PremiumBonus : ScriptableObject{
    [SerializeField] private int min;
    [SerializeField] private int max;

    public float GetValue(){
        // Float Random.Range includes both ends, e.g. min 2 and max 5 give any value from 2 to 5.
        return Random.Range((float)min, (float)max);
    }
}
public class PremiumValue : ScriptableObject{
    public int League;
    [Header("1: Draw, 2: Win, 3: Win2g, 4:Win3g")]
    public List<float> MoneyValue;
}
