/*
 * Collects one day's scouting reports into a single inbox entry. Each AddEntry call stores a
 * ScoutingData that copies the container's day, order and user IDs and adds the kicker, scout,
 * area and a per-entry content order. Readers walk the entries with GetEntryCount and GetEntry,
 * which indexes the list directly, so an index outside 0 to count-1 throws.
 */
using System.Collections.Generic;

namespace Inbox
{
    public struct ScoutingData : IInboxContainer
    {
        public int KickerID;
        public int ScoutID;
        public ScoutingArea.Area Area;
        public int UserID { get; set; }
        public long DayID { get; set; }
        public int OrderID { get; set; }
        public int ContentOrderID { get; set; }

        public ScoutingData(int kickerID, int scoutID, ScoutingArea.Area area, long dayID, int orderID, int contentOrderID, int userID)
        {
            KickerID = kickerID;
            ScoutID = scoutID;
            Area = area;
            DayID = dayID;
            OrderID = orderID;
            ContentOrderID = contentOrderID;
            UserID = userID;
        }
    }

    public class ScoutingContainer : InboxDataContainer
    {
        /// <summary>
        /// Entries keep insertion order, and this class has no way to remove them.
        /// </summary>
        private List<ScoutingData> DayEntries;

        public ScoutingContainer(long dayDate, int orderID, int userID) : base()
        {
            DayEntries = new List<ScoutingData>();
            displayLocaKey = "ScoutingUpdates";
            InboxType = 1;
            DayID = dayDate;
            OrderID = orderID;
            UserID = userID;
        }

        public void AddEntry(int kickerID, int scoutID, int contentOrderID, ScoutingArea.Area area = ScoutingArea.Area.None)
        {
            DayEntries.Add(new ScoutingData(kickerID, scoutID, area, DayID, OrderID, contentOrderID, UserID));
        }

        public ScoutingData GetEntry(int index)
        {
            return DayEntries[index];
        }

        public int GetEntryCount()
        {
            return DayEntries.Count;
        }
    }
}
