namespace Inbox
{
    /// <summary>
    /// One content entry inside an inbox message; ContentOrderID is its place within that message.
    /// </summary>
    public interface IInboxData
    {
        int ContentOrderID { get; set; }
    }
}
