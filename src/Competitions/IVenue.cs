namespace Competitions
{
    /// <summary>
    /// The place where a competitor plays its home matches. A venue is known only by equality:
    /// a competitor owns the venues that equal its own (see ICompetitor.OwnsVenue).
    /// </summary>
    public interface IVenue
    {
    }
}
