
/// <summary>
/// Holds a match-day number, whether it is done, and its calendar date, which stays null unless the
/// three-argument constructor is used.
/// </summary>
public class MatchDay
{
    public int Day;
    public bool Done;
    public CalDate Date;

    public MatchDay()
    {
        Day = 0;
        Done = false;
        Date = null;
    }

    public MatchDay(int day, bool done)
    {
        Day = day;
        Done = done;
        Date = null;
    }

    public MatchDay(int day, bool done, CalDate date)
    {
        Day = day;
        Done = done;
        Date = date;
    }
}
