/*
 * A sponsor negotiation type that adds nothing to Negotiation.
 */
using UnityEngine;
using static MELVIREN.Negotiations.NegotiationData;

namespace MELVIREN.Negotiations
{
    public class ClubSponsorNegotiation : Negotiation
    {
    }
}
