/*
 * Defines the sales manager staff kind, a Staff subclass that adds no state; its first constructor
 * tags the member with StaffType.SalesManager.
 */
using CoreSystem;

/// <summary>
/// Manages your sales team.
/// </summary>
public class SalesManager : Staff
{
    public SalesManager(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.SalesManager, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
    }

    public SalesManager(StaffCreationData cData) : base(cData)
    {
    }
}
