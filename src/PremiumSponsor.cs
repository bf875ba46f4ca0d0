/// <summary>
/// Sponsor variant whose constructor tags it with the Premium type.
/// </summary>
public class PremiumSponsor : Sponsor
{

    public PremiumSponsor() { }

    public PremiumSponsor(SponsorTemplate template, SponsorContract contract): base(template, contract)
    {
        Sponsortype = Sponsor.SponsorType.Premium;
    }
}
