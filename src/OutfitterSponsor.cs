/// <summary>
/// Derived Sponsor class for Outfitter of the club
/// As you can see all classes which derive from sponsor have an empy <see cref="Sponsortype"/>
/// in menu, thats why these classes where implemented at first place, 
/// so they will appear as a ClubSponsor in the Finance panel
/// </summary>
public class OutfitterSponsor : Sponsor
{
    /// <summary>
    /// Parameterless constructor. Sponsortype is left as the base class sets it.
    /// </summary>
    public OutfitterSponsor() : base()
    { }

    public OutfitterSponsor(SponsorTemplate template, SponsorContract contract) : base(template, contract)
    {
        // Tags the sponsor as Outfitter so it is grouped by that type.
        this.Sponsortype = SponsorType.Outfitter;
    }

}
