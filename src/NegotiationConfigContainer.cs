/*
 * Gathers references to the nine negotiation config assets so that a single asset gives access to
 * all of them; it has no logic, and any slot left unassigned in the editor stays null.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NegotiationConfigContainer", menuName = "Anstoss/Negotiations/NegotiationContainer")]
public class NegotiationConfigContainer : ScriptableObject
{
    public KickerNegotiationWillingnessConfig KickerNegotiationWillingness;

    public KickerTransactionValueConfig KickerTransactionValues;

    public KickerTransferCostModifierConfig KickerTransferCostModifiers;

    public NegotiationConfig NegotiationConfig;

    public ClubNegotiationConfig ClubNegotiationConfig;

    public StaffNegotiationConfig StaffNegotiationConfig;

    public SmallSponsorNegotiationConfig SmallSponsorConfig;

    public BigSponsorNegotiationConfig BigSponsorConfig;

    public ClubCoachNegotiationConfig CoachNegotiationConfig;
}
