/*
 * Defines the psychologist staff kind as a Staff subclass with no fields of its own; both
 * constructors just forward to the base.
 */
using CoreSystem;

/// <summary>
/// Psychologist looks at bust
/// </summary>
public class Psychologist : Staff
{
    public Psychologist(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.Psychologist, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
    }

    public Psychologist(StaffCreationData cData) : base(cData)
    {
    }
}
