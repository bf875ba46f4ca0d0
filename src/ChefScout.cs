using CoreSystem;

/// <summary>
/// Chefscouts look for leagues and recruit scouts (who then look for kickers for the club)
/// </summary>
public class ChefScout : Scout
{
    /// <summary>
    /// Creates a new Chef-Scout with a given firstname, lastname, faceID, and age.
    /// </summary>
    /// <param name="age">An int from 1 to 5.</param>
    /// <param name="firstName">First name of the Chef Scout</param>
    /// <param name="lastName">Last name of the Chef Scout</param>
    public ChefScout(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.Chefscout, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
        // A new chef scout always starts unassigned.
        Occupied = false;
    }

    /// <summary>
    /// Creates a ChefScout from a given StaffCreationData object.
    /// </summary>
    public ChefScout(StaffCreationData cData) : base(cData)
    {
        // Staff built from creation data also starts unassigned.
        Occupied = false;
    }
}
