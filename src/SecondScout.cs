using CoreSystem;

/// <summary>
/// Second scouts go to matches to check for kickers and their skills.
/// </summary>
public class SecondScout : Scout
{
    /// <summary>
    /// Creates a new 2nd Scout with a given firstname, lastname, faceID, and age.
    /// </summary>
    /// <param name="age">An int from 1 to 5.</param>
    /// <param name="firstName">First name of the 2nd Scout</param>
    /// <param name="lastName">Last name of the 2nd Scout</param>
    public SecondScout(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.Scout, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
        // A new scout always starts unassigned.
        Occupied = false;
    }

    /// <summary>
    /// Creates a 2ndScout From a given StaffCreationData object.
    /// </summary>
    public SecondScout(StaffCreationData cData) : base(cData)
    {
        // Scouts built from creation data also start unassigned.
        Occupied = false;
    }
}
