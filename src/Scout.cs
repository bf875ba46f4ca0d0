/// <summary>
/// A Staff subtype that adds only an Occupied flag; both constructors pass their arguments
/// unchanged to the matching Staff base constructor.
/// </summary>
public class Scout : Staff {

    public bool Occupied;

    public Scout(StaffConfigs.StaffType scoutStaffType, string firstName, string lastName, int faceID, Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus, int newID = 0)
        : base(scoutStaffType, firstName, lastName, faceID, nativeCountry, age, talent, salary, contractEnd, newBonus, newID) { }

    public Scout(StaffCreationData cData) : base(cData) { }

}
