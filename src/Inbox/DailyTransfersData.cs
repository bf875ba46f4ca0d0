/*
 * Holds a daily transfer list as an inbox item: each entry is a kicker ID, a contract ID and a
 * content order, stamped with the container's day, order and user keys. Callers add entries one by
 * one and read them back by index. When saved, the entries are written as three parallel int lists
 * through the save-string hooks of InboxDataContainer, and loading reads them back in the same
 * order. InboxType 2 is the value InboxDataContainer.Load switches on to rebuild this container
 * from a database row.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
namespace Inbox
{

    /// <summary>
    /// One transfer-list row. The key properties come from IInboxData, while KickerID and
    /// ContractID carry the row's own payload.
    /// </summary>
    public struct DailyTransfersData : IInboxContainer,IInboxData
    {
        public int KickerID;
        public int ContractID;
        public int UserID { readonly get; set; }
        public long DayID { readonly get; set; }
        public int OrderID { readonly get; set; }
        public int ContentOrderID { readonly get; set; }
        public DailyTransfersData(int kickerID, int contractID, long dayID, int orderID, int contentOrderID, int userID)
        {
            this.KickerID = kickerID;
            this.ContractID = contractID;
            this.DayID = dayID;
            this.OrderID = orderID;
            this.ContentOrderID = contentOrderID;
            this.UserID = userID;
        }
    }

    public class DailyTransfersContainer : InboxDataContainer
    {
        /// <summary>
        /// dayEntries is the authoritative content. The three int lists below are only buffers:
        /// they are filled from dayEntries on save and read into dayEntries on load.
        /// </summary>
        private List<DailyTransfersData> dayEntries { get; set; }
        private List<int> kickerIDs = new List<int>();
        private List<int> contractIDs = new List<int>(); 
        private List<int> contentOrderIDs = new List<int>();

        public DailyTransfersContainer(long dayDate,int orderID, int userID)
        {
            dayEntries = new List<DailyTransfersData>();
            this.displayLocaKey = "DailyTransferlist";
            this.InboxType = 2;
            this.DayID = dayDate;
            this.OrderID = orderID;
            this.UserID = userID;
        }
        public void AddEntry(int kickerID, int contractID, int contentOrderID)
        {
            // The container's DayID, OrderID and UserID are copied into the struct when the entry
            // is added, so changing them later does not touch entries already stored.
            dayEntries.Add(new DailyTransfersData(kickerID, contractID, DayID, OrderID, contentOrderID, UserID));
        }
        public DailyTransfersData GetEntry(int index)
        {
            // An index outside 0..GetEntryCount()-1 makes the List indexer throw
            // ArgumentOutOfRangeException.
            return dayEntries[index];
        }
        public int GetEntryCount()
        {
            return dayEntries.Count;
        }
        protected override bool LoadFromSaveString(ISaveStringReader blobReader)
        {
            // The read order (kickers, contracts, content orders) must match the write order in
            // SaveToSaveString, or the values end up in the wrong fields.
            this.kickerIDs = blobReader.ReadIntList();
            this.contractIDs = blobReader.ReadIntList();
            this.contentOrderIDs = blobReader.ReadIntList();
            // The loop runs over the kicker list and uses the same index in the other two lists,
            // so they must be at least as long. For example, 3 kicker IDs with only 2 contract IDs
            // throws at i = 2. Entries are appended to whatever dayEntries already holds.
            for (int i = 0; i < kickerIDs.Count; i++)
            {
                dayEntries.Add(new DailyTransfersData(kickerIDs[i], contractIDs[i], DayID, OrderID, contentOrderIDs[i], UserID));
            }

            // Success is reported whenever the three reads and the loop complete without throwing.
            return true;
        }

        protected override void SaveToSaveString(ISaveStringWriter blobWriter)
        {
            // The lists are rebuilt from all current entries on every save.
            this.kickerIDs.Clear();
            this.contractIDs.Clear();
            this.contentOrderIDs.Clear();
            foreach (DailyTransfersData dayEntry in dayEntries)
            {
                this.kickerIDs.Add(dayEntry.KickerID);
                this.contractIDs.Add(dayEntry.ContractID);
                this.contentOrderIDs.Add(dayEntry.ContentOrderID);
            }

            // Entry i of each written list belongs to the same DailyTransfersData, which keeps the
            // lists index-aligned for LoadFromSaveString.
            blobWriter.WriteIntList(kickerIDs);
            blobWriter.WriteIntList(contractIDs);
            blobWriter.WriteIntList(contentOrderIDs);
        }
    }
}
