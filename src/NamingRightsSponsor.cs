/// <summary>
/// Derived Sponsor class for the stadium naming rights sponsor of the club
/// As you can see all classes which derive from sponsor have an empy <see cref="Sponsortype"/>
/// in menu, thats why these classes where implemented at first place, 
/// so they will appear as a ClubSponsor in the Finance panel
/// </summary>
public class NamingRightsSponsor : Sponsor
{
    /// <summary>
    /// Parameterless constructor. Sponsortype is left as the base class sets it.
    /// </summary>
    public NamingRightsSponsor() : base()
    { }

    public NamingRightsSponsor(SponsorTemplate template, SponsorContract contract) : base(template, contract)
    {
        // Tags the sponsor as StadiumName so it is grouped by that type.
        this.Sponsortype = SponsorType.StadiumName;
    }

}
