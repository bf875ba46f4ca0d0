/*
 * Turns public match-event counters (fouls, yellow cards, yellow-red cards, red cards, injuries)
 * into strings on Unity UI Text elements. The script only reads the counter fields and never
 * changes them, so whatever sets them must do so before CallSetterFunctions runs. That call fills
 * four groups of labels in turn: overall totals, one sum per team-strength bucket, the two-way
 * split inside each bucket, and per-phase counts with their share of the overall total. Every call
 * overwrites all labels from the current values, and every Text slot must be assigned in the
 * Inspector, since an empty slot throws when its text is set.
 */
using UnityEngine;
using UnityEngine.UI;
public class FoulsCardsInjuriesCanvasScript : MonoBehaviour
{
    /// <summary>
    /// Overall per-type totals, shown directly in the first panel and reused as the denominators
    /// for every phase share.
    /// </summary>
    public int TotalFouls;
    public int TotalYellowCards;
    public int TotalYellowRedCards;
    public int TotalRedCards;
    public int TotalInjuries;
    /// <summary>
    /// Slot order is fouls, yellow cards, yellow-red cards, red cards, injuries, the same order the
    /// phase arrays and the switch in SetPhaseDistributionOfActions use.
    /// </summary>
    public Text[] TotalsOfFoulsCardsInjuries = new Text[5];
    /// <summary>
    /// Slot 0 gets the home-strong sum, slot 1 the equal-strength sum and slot 2 the away-strong
    /// sum.
    /// </summary>
    public Text[] TotalTeamStrengthBasedActions = new Text[3];
    /// <summary>
    /// Ten slots hold five action types times two entries: even slots show element [0] of a count
    /// array and odd slots show element [1], so slots 0 and 1 are fouls and slots 8 and 9 are
    /// injuries.
    /// </summary>
    public Text[] HomeStrongHomeAwayActions = new Text[10];
    public Text[] EqualStrongHomeAwayActions = new Text[10];
    public Text[] AwayStrongHomeAwayActions = new Text[10];

    /// <summary>
    /// The loops take their length from these Text arrays, so no phase Text array may be longer
    /// than its five-element count array, or the count lookup throws.
    /// </summary>
    public Text[] PhaseOneActions = new Text[5];
    public Text[] PhaseTwoActions = new Text[5];
    public Text[] PhaseThreeActions = new Text[5];
    public Text[] PhaseFourActions = new Text[5];
    public Text[] PhaseFiveActions = new Text[5];
    public Text[] PhaseSixActions = new Text[5];
    public Text[] PhaseSevenActions = new Text[5];
    public Text[] PhaseEightActions = new Text[5];
    /// <summary>
    /// Each of these pairs is read only as element [0] and element [1], summed per strength bucket
    /// and shown separately in the split panels.
    /// </summary>
    public int[] TotalHomeStrongFouls = new int[2];
    public int[] TotalEqualStrengthFouls = new int[2];
    public int[] TotalAwayStrongFouls = new int[2];
    public int[] TotalHomeStrongYellowCards = new int[2];
    public int[] TotalEqualStrengthYellowCards = new int[2];
    public int[] TotalAwayStrongYellowCards = new int[2];
    public int[] TotalHomeStrongYellowRedCards = new int[2];
    public int[] TotalEqualStrengthYellowRedCards = new int[2];
    public int[] TotalAwayStrongYellowRedCards = new int[2];
    public int[] TotalHomeStrongRedCards = new int[2];
    public int[] TotalEqualStrengthRedCards = new int[2];
    public int[] TotalAwayStrongRedCards = new int[2];
    public int[] TotalHomeStrongInjuries = new int[2];
    public int[] TotalEqualStrengthInjuries = new int[2];
    public int[] TotalAwayStrongInjuries = new int[2];

    /// <summary>
    /// Per-phase counts use the same index order as the totals: 0 fouls, 1 yellow, 2 yellow-red, 3
    /// red, 4 injuries.
    /// </summary>
    public int[] PhaseOneActionCounts = new int[5];
    public int[] PhaseTwoActionCounts = new int[5];
    public int[] PhaseThreeActionCounts = new int[5];
    public int[] PhaseFourActionCounts = new int[5];
    public int[] PhaseFiveActionCounts = new int[5];
    public int[] PhaseSixActionCounts = new int[5];
    public int[] PhaseSevenActionCounts = new int[5];
    public int[] PhaseEightActionCounts = new int[5];
    public void InitiateUI()
    {

    }
    /// <summary>
    /// The four setters read only fields and do not depend on each other's output, but an exception
    /// in one, such as from an unassigned Text, stops the ones after it, leaving their labels
    /// stale.
    /// </summary>
    public void CallSetterFunctions()
    {
        SetTotalsOfFoulsCardsAndInjuries();
        SetTotalActionsPerTeamStrength();
        SetStrenghtDependendActionDistribution();
        SetPhaseDistributionOfActions();
    }
    void SetTotalsOfFoulsCardsAndInjuries()
    {
        // Plain integer-to-string writes; a zero count shows as "0".
        TotalsOfFoulsCardsInjuries[0].text = TotalFouls.ToString();
        TotalsOfFoulsCardsInjuries[1].text = TotalYellowCards.ToString();
        TotalsOfFoulsCardsInjuries[2].text = TotalYellowRedCards.ToString();
        TotalsOfFoulsCardsInjuries[3].text = TotalRedCards.ToString();
        TotalsOfFoulsCardsInjuries[4].text = TotalInjuries.ToString();
    }
    void SetTotalActionsPerTeamStrength()
    {
        // Each label is the sum of all ten values for one bucket. For example, home-strong fouls
        // {3, 2} and yellow cards {1, 0} with everything else zero give "6".
        TotalTeamStrengthBasedActions[0].text = (TotalHomeStrongFouls[0] + TotalHomeStrongFouls[1] + TotalHomeStrongYellowCards[0] + TotalHomeStrongYellowCards[1] + TotalHomeStrongYellowRedCards[0] + TotalHomeStrongYellowRedCards[1] + TotalHomeStrongRedCards[0] + TotalHomeStrongRedCards[1] + TotalHomeStrongInjuries[0] + TotalHomeStrongInjuries[1]).ToString();
        // Same ten-term sum for the equal-strength bucket.
        TotalTeamStrengthBasedActions[1].text = (TotalEqualStrengthFouls[0] + TotalEqualStrengthFouls[1] + TotalEqualStrengthYellowCards[0] + TotalEqualStrengthYellowCards[1] + TotalEqualStrengthYellowRedCards[0] + TotalEqualStrengthYellowRedCards[1] + TotalEqualStrengthRedCards[0] + TotalEqualStrengthRedCards[1] + TotalEqualStrengthInjuries[0] + TotalEqualStrengthInjuries[1]).ToString();
        // Same ten-term sum for the away-strong bucket.
        TotalTeamStrengthBasedActions[2].text = (TotalAwayStrongFouls[0] + TotalAwayStrongFouls[1] + TotalAwayStrongYellowCards[0] + TotalAwayStrongYellowCards[1] + TotalAwayStrongYellowRedCards[0] + TotalAwayStrongYellowRedCards[1] + TotalAwayStrongRedCards[0] + TotalAwayStrongRedCards[1] + TotalAwayStrongInjuries[0] + TotalAwayStrongInjuries[1]).ToString();
    }
    void SetStrenghtDependendActionDistribution()
    {
        // Unlike SetTotalActionsPerTeamStrength, this shows each element on its own. The pair
        // layout (type index times two, plus the element) must match how the Text slots are
        // ordered in the Inspector.
        HomeStrongHomeAwayActions[0].text = TotalHomeStrongFouls[0].ToString();
        HomeStrongHomeAwayActions[1].text = TotalHomeStrongFouls[1].ToString();
        HomeStrongHomeAwayActions[2].text = TotalHomeStrongYellowCards[0].ToString();
        HomeStrongHomeAwayActions[3].text = TotalHomeStrongYellowCards[1].ToString();
        HomeStrongHomeAwayActions[4].text = TotalHomeStrongYellowRedCards[0].ToString();
        HomeStrongHomeAwayActions[5].text = TotalHomeStrongYellowRedCards[1].ToString();
        HomeStrongHomeAwayActions[6].text = TotalHomeStrongRedCards[0].ToString();
        HomeStrongHomeAwayActions[7].text = TotalHomeStrongRedCards[1].ToString();
        HomeStrongHomeAwayActions[8].text = TotalHomeStrongInjuries[0].ToString();
        HomeStrongHomeAwayActions[9].text = TotalHomeStrongInjuries[1].ToString();

        // The equal-strength panel uses the identical even/odd layout.
        EqualStrongHomeAwayActions[0].text = TotalEqualStrengthFouls[0].ToString();
        EqualStrongHomeAwayActions[1].text = TotalEqualStrengthFouls[1].ToString();
        EqualStrongHomeAwayActions[2].text = TotalEqualStrengthYellowCards[0].ToString();
        EqualStrongHomeAwayActions[3].text = TotalEqualStrengthYellowCards[1].ToString();
        EqualStrongHomeAwayActions[4].text = TotalEqualStrengthYellowRedCards[0].ToString();
        EqualStrongHomeAwayActions[5].text = TotalEqualStrengthYellowRedCards[1].ToString();
        EqualStrongHomeAwayActions[6].text = TotalEqualStrengthRedCards[0].ToString();
        EqualStrongHomeAwayActions[7].text = TotalEqualStrengthRedCards[1].ToString();
        EqualStrongHomeAwayActions[8].text = TotalEqualStrengthInjuries[0].ToString();
        EqualStrongHomeAwayActions[9].text = TotalEqualStrengthInjuries[1].ToString();

        // The away-strong panel uses the identical even/odd layout.
        AwayStrongHomeAwayActions[0].text = TotalAwayStrongFouls[0].ToString();
        AwayStrongHomeAwayActions[1].text = TotalAwayStrongFouls[1].ToString();
        AwayStrongHomeAwayActions[2].text = TotalAwayStrongYellowCards[0].ToString();
        AwayStrongHomeAwayActions[3].text = TotalAwayStrongYellowCards[1].ToString();
        AwayStrongHomeAwayActions[4].text = TotalAwayStrongYellowRedCards[0].ToString();
        AwayStrongHomeAwayActions[5].text = TotalAwayStrongYellowRedCards[1].ToString();
        AwayStrongHomeAwayActions[6].text = TotalAwayStrongRedCards[0].ToString();
        AwayStrongHomeAwayActions[7].text = TotalAwayStrongRedCards[1].ToString();
        AwayStrongHomeAwayActions[8].text = TotalAwayStrongInjuries[0].ToString();
        AwayStrongHomeAwayActions[9].text = TotalAwayStrongInjuries[1].ToString();
    }
    void SetPhaseDistributionOfActions()
    {
        // Reset to empty at the top of each iteration so one row's string never carries into the
        // next.
        string textStr;
        // Declared as float so that count divided by total is floating-point division; with two
        // ints, 3 / 12 would truncate to 0.
        float totalActions;

        // One row per action type. The same loop body appears for each of the eight phases,
        // differing only in which Text and count arrays it uses.
        for(int i = 0; i < PhaseOneActions.Length; i++)
        {
            textStr = "";
            // Picks the overall total that matches row i, so each phase count is measured against
            // the total of its own action type.
            switch(i)
            {
                case 0:
                    totalActions = TotalFouls;
                    break;
                case 1:
                    totalActions = TotalYellowCards;
                    break;
                case 2:
                    totalActions = TotalYellowRedCards;
                    break;
                case 3:
                    totalActions = TotalRedCards;
                    break;
                case 4:
                    totalActions = TotalInjuries;
                    break;
                // Only reached if a Text array has more than five slots; it yields a share of 0,
                // although the count lookup for such an index would already exceed the count
                // array.
                default:
                    totalActions = 0;
                    break;
            }
            // Shows "count || share", with the share to two decimals in the current culture's
            // number format. For example, 3 fouls in this phase out of TotalFouls 12 gives "3 ||
            // 0.25". A zero total gives a share of 0 to avoid dividing by zero, so 2 with a total
            // of 0 shows "2 || 0.00".
            textStr += PhaseOneActionCounts[i].ToString() + " || " + (totalActions == 0 ? 0f : PhaseOneActionCounts[i] / totalActions).ToString("F2");
            PhaseOneActions[i].text = textStr;
        }

        // Phase two repeats the phase-one steps against PhaseTwoActionCounts.
        for (int i = 0; i < PhaseTwoActions.Length; i++)
        {
            textStr = "";
            switch (i)
            {
                case 0:
                    totalActions = TotalFouls;
                    break;
                case 1:
                    totalActions = TotalYellowCards;
                    break;
                case 2:
                    totalActions = TotalYellowRedCards;
                    break;
                case 3:
                    totalActions = TotalRedCards;
                    break;
                case 4:
                    totalActions = TotalInjuries;
                    break;
                default:
                    totalActions = 0;
                    break;
            }
            // The share is this phase's count over the whole-match total, so values across the
            // eight phases only add up to 1.00 if the phase counts together equal the totals.
            textStr += PhaseTwoActionCounts[i].ToString() + " || " + (totalActions == 0 ? 0f : PhaseTwoActionCounts[i] / totalActions).ToString("F2");
            PhaseTwoActions[i].text = textStr;
        }

        // Phase three, same mapping and format.
        for (int i = 0; i < PhaseThreeActions.Length; i++)
        {
            textStr = "";
            switch (i)
            {
                case 0:
                    totalActions = TotalFouls;
                    break;
                case 1:
                    totalActions = TotalYellowCards;
                    break;
                case 2:
                    totalActions = TotalYellowRedCards;
                    break;
                case 3:
                    totalActions = TotalRedCards;
                    break;
                case 4:
                    totalActions = TotalInjuries;
                    break;
                default:
                    totalActions = 0;
                    break;
            }
            textStr += PhaseThreeActionCounts[i].ToString() + " || " + (totalActions == 0 ? 0f : PhaseThreeActionCounts[i] / totalActions).ToString("F2");
            PhaseThreeActions[i].text = textStr;
        }

        // Phase four, same mapping and format.
        for (int i = 0; i < PhaseFourActions.Length; i++)
        {
            textStr = "";
            switch (i)
            {
                case 0:
                    totalActions = TotalFouls;
                    break;
                case 1:
                    totalActions = TotalYellowCards;
                    break;
                case 2:
                    totalActions = TotalYellowRedCards;
                    break;
                case 3:
                    totalActions = TotalRedCards;
                    break;
                case 4:
                    totalActions = TotalInjuries;
                    break;
                default:
                    totalActions = 0;
                    break;
            }
            textStr += PhaseFourActionCounts[i].ToString() + " || " + (totalActions == 0 ? 0f : PhaseFourActionCounts[i] / totalActions).ToString("F2");
            PhaseFourActions[i].text = textStr;
        }

        // Phase five, same mapping and format.
        for (int i = 0; i < PhaseFiveActions.Length; i++)
        {
            textStr = "";
            switch (i)
            {
                case 0:
                    totalActions = TotalFouls;
                    break;
                case 1:
                    totalActions = TotalYellowCards;
                    break;
                case 2:
                    totalActions = TotalYellowRedCards;
                    break;
                case 3:
                    totalActions = TotalRedCards;
                    break;
                case 4:
                    totalActions = TotalInjuries;
                    break;
                default:
                    totalActions = 0;
                    break;
            }
            textStr += PhaseFiveActionCounts[i].ToString() + " || " + (totalActions == 0 ? 0f : PhaseFiveActionCounts[i] / totalActions).ToString("F2");
            PhaseFiveActions[i].text = textStr;
        }

        // Phase six, same mapping and format.
        for (int i = 0; i < PhaseSixActions.Length; i++)
        {
            textStr = "";
            switch (i)
            {
                case 0:
                    totalActions = TotalFouls;
                    break;
                case 1:
                    totalActions = TotalYellowCards;
                    break;
                case 2:
                    totalActions = TotalYellowRedCards;
                    break;
                case 3:
                    totalActions = TotalRedCards;
                    break;
                case 4:
                    totalActions = TotalInjuries;
                    break;
                default:
                    totalActions = 0;
                    break;
            }
            textStr += PhaseSixActionCounts[i].ToString() + " || " + (totalActions == 0 ? 0f : PhaseSixActionCounts[i] / totalActions).ToString("F2");
            PhaseSixActions[i].text = textStr;
        }

        // Phase seven, same mapping and format.
        for (int i = 0; i < PhaseSevenActions.Length; i++)
        {
            textStr = "";
            switch (i)
            {
                case 0:
                    totalActions = TotalFouls;
                    break;
                case 1:
                    totalActions = TotalYellowCards;
                    break;
                case 2:
                    totalActions = TotalYellowRedCards;
                    break;
                case 3:
                    totalActions = TotalRedCards;
                    break;
                case 4:
                    totalActions = TotalInjuries;
                    break;
                default:
                    totalActions = 0;
                    break;
            }
            textStr += PhaseSevenActionCounts[i].ToString() + " || " + (totalActions == 0 ? 0f : PhaseSevenActionCounts[i] / totalActions).ToString("F2");
            PhaseSevenActions[i].text = textStr;
        }
        // Phase eight, the last row set, with the same mapping and format. Adding a phase means
        // adding another Text array, another count array and another copy of this loop.
        for (int i = 0; i < PhaseEightActions.Length; i++)
        {
            textStr = "";
            switch (i)
            {
                case 0:
                    totalActions = TotalFouls;
                    break;
                case 1:
                    totalActions = TotalYellowCards;
                    break;
                case 2:
                    totalActions = TotalYellowRedCards;
                    break;
                case 3:
                    totalActions = TotalRedCards;
                    break;
                case 4:
                    totalActions = TotalInjuries;
                    break;
                default:
                    totalActions = 0;
                    break;
            }
            // Counts of 5 yellow cards in this phase with TotalYellowCards 8 give "5 || 0.63",
            // because F2 rounds 0.625 for display.
            textStr += PhaseEightActionCounts[i].ToString() + " || " + (totalActions == 0 ? 0f : PhaseEightActionCounts[i] / totalActions).ToString("F2");
            PhaseEightActions[i].text = textStr;
        }
    }
    
}
