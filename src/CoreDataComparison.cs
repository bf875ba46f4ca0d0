/// <summary>
/// Class with only an empty parameterless constructor and no members.
/// </summary>
public class CoreDataComparison
{
    public CoreDataComparison()
    {
    }
}
