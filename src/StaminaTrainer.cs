using UnityEngine;
/// <summary>
/// Represents a Staff member, that is focused on Stamina training
/// </summary>
public class StaminaTrainer : Staff
{
    #region CONSTRUCTORS
    /// <summary>
    /// Constructor
    /// </summary>
    public StaminaTrainer(string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0) : base(StaffConfigs.StaffType.StaminaTrainer, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID)
    {
        // Empty for now, might be used to expand Staff Types further
    }
    /// <summary>
    /// Passes creation data to Staff unchanged; the occupation comes from cData rather than being
    /// fixed to StaminaTrainer.
    /// </summary>
    public StaminaTrainer(StaffCreationData cData) : base(cData)
    {

    }

    #endregion
}
