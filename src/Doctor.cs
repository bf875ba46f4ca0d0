using CoreSystem;

/// <summary>
/// Doctors do a comprehensive leg and health examination.
/// </summary>
public class Doctor : Staff
{
    /// <summary>
    /// Doctor has no fields beyond Staff; only the staff type differs.
    /// </summary>
    public Doctor(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.Doctor, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
    }

    /// <summary>
    /// The type comes from cData.sType, not from this class.
    /// </summary>
    public Doctor(StaffCreationData cData) : base(cData)
    {
    }
}
