/*
 * Asset of cup reputation bonuses. Three editor-set winner bonuses are chosen by an integer cup
 * type, and a fixed 8 by 8 table holds decimal bonuses keyed by an integer pair. GetCupWinnerBonus
 * converts the chosen float to decimal. GetReputationCupDictionary hands out the table itself for
 * callers to look up.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="new ReputationCupConfig",menuName = "Anstoss/Reputation/CupConfigFile")]
public class ReputationCupConfig : ScriptableObject
{
    [Header("CL,EU and National Cup Winner Bonus")]
    [SerializeField]
    private float CLWinBonus;
    [SerializeField]
    private float EUWinBonus;
    [SerializeField]
    private float natCupWinBonus;


    /// <summary>
    /// Keyed by KeyValuePair&lt;int,int&gt;, whose struct equality matches any new pair with the
    /// same two numbers, so a lookup with new KeyValuePair&lt;int,int&gt;(3,2) finds 0.16. All 64
    /// pairs from (1,1) to (8,8) are present, and any other pair throws KeyNotFoundException on the
    /// indexer. Within a row the bonus never grows as the second number rises, and within a column
    /// it never shrinks as the first number rises. Unity does not serialize Dictionary fields, so
    /// these values come only from this initializer and must be changed here.
    /// </summary>
    [Header("Cup League Difference Bonuses")]
    [SerializeField]
    private Dictionary<KeyValuePair<int,int> ,decimal> CupReputationBonus 
        = new Dictionary<KeyValuePair<int,int>, decimal>() {
            {new KeyValuePair<int,int>(1,1), 0.10m },
            {new KeyValuePair<int,int>(1,2), 0.08m },
            {new KeyValuePair<int,int>(1,3), 0.06m },
            {new KeyValuePair<int,int>(1,4), 0.04m },
            {new KeyValuePair<int,int>(1,5), 0.03m },
            {new KeyValuePair<int,int>(1,6), 0.02m },
            {new KeyValuePair<int,int>(1,7), 0.01m },
            {new KeyValuePair<int,int>(1,8), 0.01m },

            {new KeyValuePair<int,int>(2,1), 0.16m },
            {new KeyValuePair<int,int>(2,2), 0.08m },
            {new KeyValuePair<int,int>(2,3), 0.06m },
            {new KeyValuePair<int,int>(2,4), 0.04m },
            {new KeyValuePair<int,int>(2,5), 0.03m },
            {new KeyValuePair<int,int>(2,6), 0.02m },
            {new KeyValuePair<int,int>(2,7), 0.01m },
            {new KeyValuePair<int,int>(2,8), 0.01m },

            {new KeyValuePair<int,int>(3,1), 0.2m },
            {new KeyValuePair<int,int>(3,2), 0.16m },
            {new KeyValuePair<int,int>(3,3), 0.10m },
            {new KeyValuePair<int,int>(3,4), 0.04m },
            {new KeyValuePair<int,int>(3,5), 0.03m },
            {new KeyValuePair<int,int>(3,6), 0.02m },
            {new KeyValuePair<int,int>(3,7), 0.01m },
            {new KeyValuePair<int,int>(3,8), 0.01m },

            {new KeyValuePair<int,int>(4,1), 0.2m },
            {new KeyValuePair<int,int>(4,2), 0.16m },
            {new KeyValuePair<int,int>(4,3), 0.10m },
            {new KeyValuePair<int,int>(4,4), 0.04m },
            {new KeyValuePair<int,int>(4,5), 0.03m },
            {new KeyValuePair<int,int>(4,6), 0.02m },
            {new KeyValuePair<int,int>(4,7), 0.01m },
            {new KeyValuePair<int,int>(4,8), 0.01m },

            {new KeyValuePair<int,int>(5,1), 0.22m },
            {new KeyValuePair<int,int>(5,2), 0.16m },
            {new KeyValuePair<int,int>(5,3), 0.10m },
            {new KeyValuePair<int,int>(5,4), 0.06m },
            {new KeyValuePair<int,int>(5,5), 0.03m },
            {new KeyValuePair<int,int>(5,6), 0.02m },
            {new KeyValuePair<int,int>(5,7), 0.01m },
            {new KeyValuePair<int,int>(5,8), 0.01m },

            {new KeyValuePair<int,int>(6,1), 0.24m },
            {new KeyValuePair<int,int>(6,2), 0.20m },
            {new KeyValuePair<int,int>(6,3), 0.16m },
            {new KeyValuePair<int,int>(6,4), 0.12m },
            {new KeyValuePair<int,int>(6,5), 0.06m },
            {new KeyValuePair<int,int>(6,6), 0.02m },
            {new KeyValuePair<int,int>(6,7), 0.01m },
            {new KeyValuePair<int,int>(6,8), 0.01m },


            {new KeyValuePair<int,int>(7,1), 0.26m },
            {new KeyValuePair<int,int>(7,2), 0.20m },
            {new KeyValuePair<int,int>(7,3), 0.16m },
            {new KeyValuePair<int,int>(7,4), 0.12m },
            {new KeyValuePair<int,int>(7,5), 0.06m },
            {new KeyValuePair<int,int>(7,6), 0.03m },
            {new KeyValuePair<int,int>(7,7), 0.02m },
            {new KeyValuePair<int,int>(7,8), 0.01m },

            {new KeyValuePair<int,int>(8,1), 0.28m },
            {new KeyValuePair<int,int>(8,2), 0.20m },
            {new KeyValuePair<int,int>(8,3), 0.16m },
            {new KeyValuePair<int,int>(8,4), 0.12m },
            {new KeyValuePair<int,int>(8,5), 0.06m },
            {new KeyValuePair<int,int>(8,6), 0.04m },
            {new KeyValuePair<int,int>(8,7), 0.02m },
            {new KeyValuePair<int,int>(8,8), 0.01m }

    };

    /// <summary>
    /// Returns the field itself, not a copy, so a change made through the result alters the table
    /// that every caller of this instance sees.
    /// </summary>
    public Dictionary<KeyValuePair<int, int>, decimal> GetReputationCupDictionary()
    {
        return CupReputationBonus;
    }

    /// <summary>
    /// Maps 0 to the national cup bonus, 1 to EUWinBonus and 2 to CLWinBonus. The float-to-decimal
    /// cast keeps about seven significant digits. Any other value logs a message and returns 0.
    /// </summary>
    public decimal GetCupWinnerBonus(int CupType)
    {
        switch (CupType)
        {
            case 0:
                return (decimal)natCupWinBonus;
            case 1:
                return (decimal)EUWinBonus;
            case 2:
                return (decimal)CLWinBonus;
            default:
                Debug.Log("Should not Happen.");
                break;
        }
        return 0;
    }

}
