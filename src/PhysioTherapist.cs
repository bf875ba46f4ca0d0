/*
 * Defines the physiotherapist staff kind, a Staff subclass whose constructors add no state and
 * only pass their arguments to the base.
 */
using CoreSystem;

/// <summary>
/// The PhysioTherapist follows and processes the Doctor's report.
/// </summary>
public class PhysioTherapist : Staff
{
    /// <summary>
    /// Fixes the occupation to StaffType.PhysioTherapist.
    /// </summary>
    public PhysioTherapist(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.PhysioTherapist, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
    }

    public PhysioTherapist(StaffCreationData cData) : base(cData)
    {
    }
}
