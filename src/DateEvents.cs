/// <summary>
/// Month and day numbers of fixed dates of the season calendar, for building a CalDate.
/// </summary>
public static class DateEvents
{
    public const int DAY_1 = 1;
    public const int MONTH_DEC = 12;
}
