namespace Inbox
{
    /// <summary>
    /// An inbox entry as the inbox files and sorts it: the user it belongs to, the day it arrived and
    /// its place among that day's entries.
    /// </summary>
    public interface IInboxContainer
    {
        int UserID { get; set; }
        long DayID { get; set; }
        int OrderID { get; set; }
    }
}
