/// <summary>
/// Gives a CalDate its index from the game calendar.
/// </summary>
public static class CalDateExtension
{

    public static int GetID(this CalDate calDate)
    {
        return GameManager.Instance.Calendar.ComputeIndex(calDate);
    }
}
