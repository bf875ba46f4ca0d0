/*
 * Maps a league difference from -7 to +7 onto a visitor bonus stored in a list of 15 entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LeagueDifferenceBonusFactorContainer.asset", menuName = ("Anstoss/Tickets/new LeagueDifferenceBonusFactorContainer"))]
public class LeagueDifferenceBonusFactorContainer : ScriptableObject
{
    [Header("Bonuses are sorted by -7 Difference to +7 Difference")]
    public List<int> BonusVisitors;

    public int GetBonus(int leagueDifference)
    {
        // Shifts the difference by 7 into an index from 0 to 14. For example, -7 reads index 0 and
        // +3 reads index 10. Anything outside that range, or a shorter list, throws.
        return BonusVisitors[leagueDifference + 7];
    }

}
