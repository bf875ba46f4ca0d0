/*
 * Defines the goalkeeper trainer staff kind, a Staff subclass with two constructors that only pass
 * their arguments to the base.
 */
using CoreSystem;

/// <summary>
/// Train the goalkeepers.
/// </summary>
public class GoalkeeperTrainer : Staff
{
    public GoalkeeperTrainer(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.GoalkeeperTrainer, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
    }

    /// <summary>
    /// The occupation comes from the creation data here, not from a fixed type.
    /// </summary>
    public GoalkeeperTrainer(StaffCreationData cData) : base(cData)
    {
    }
}
