using CoreSystem;

/// <summary>
///  Gathers marketing opportunites from your fanbase and markets your club and merchandising and operates at stadion- and supermarkets (and popup stores).
/// </summary>
public class SalesTeam : Staff
{
    /// <summary>
    /// No extra state beyond Staff; the type is SalesTeam.
    /// </summary>
    public SalesTeam(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.SalesTeam, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
    }

    /// <summary>
    /// The occupation comes from cData.sType.
    /// </summary>
    public SalesTeam(StaffCreationData cData) : base(cData)
    {
    }
}
