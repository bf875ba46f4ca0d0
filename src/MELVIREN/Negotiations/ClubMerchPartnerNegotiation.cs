
/*
 * A negotiation type for merch partners that adds nothing to Negotiation.
 */
namespace MELVIREN.Negotiations
{
    public class ClubMerchPartnerNegotiation : Negotiation
    {
    }
}
