using CoreSystem;

/// <summary>
/// An object used to store data for generating staff members. Used when loading an old save game.
/// </summary>
public class StaffCreationData
{
    /// <summary>
    /// Has no ID field, so staff built from it keep ID 0 until one is assigned.
    /// </summary>
    public StaffConfigs.StaffType sType;
    public string firstName;
    public string lastName;
    public int faceID;
    public int age;
    public int talent;
    public int salary;
    public int bonus;
    public Country nativeCountry;
    public CalDate contractEndDate;

    /// <summary>
    /// Fields are set one by one after construction; any field left unset stays null or 0.
    /// </summary>
    public StaffCreationData() { }
}
