/*
 * Defines a sponsor inbox entry. SponsorData carries a sponsor type plus the day, order, content
 * order and user IDs. SponsorContainer is the inbox item with InboxType 7 and a caller-given
 * localization key; its type starts at None because the constructor takes no type.
 */
using static RulesStore;

namespace Inbox
{
    public struct SponsorData: IInboxContainer
    {

        public int UserID { get; set; }
        public long DayID { get; set; }
        public int OrderID { get; set; }
        public int ContentOrderID { get; set; }
        public Sponsor.SponsorType Type { get; set; }

   
        public SponsorData(Sponsor.SponsorType type,  long dayID, int orderID, int contentOrderID, int userID)
        {
            Type = type;
            DayID = dayID;
            OrderID = orderID;
            ContentOrderID = contentOrderID;
            UserID = userID;
        }
    }

    public class SponsorContainer : InboxDataContainer
    {
        public Sponsor.SponsorType Type { get; set; }

        public SponsorContainer(long dayDate, int orderID, int userID, string locaKey) : base()
        {
            Type = Sponsor.SponsorType.None;
            displayLocaKey = locaKey;
            InboxType = 7;
            DayID = dayDate;
            OrderID = orderID;
            UserID = userID;
        }
    }
}
