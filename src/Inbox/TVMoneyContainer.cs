/*
 * Gathers one day's TV money payouts into a single inbox entry with InboxType 4. Each AddEntry
 * records a club, its ranking, league and amount, stamped with the container's day, order and user
 * IDs. Entries keep insertion order and are read by index through GetEntryCount and GetEntry.
 */
using System.Collections.Generic;
using static RulesStore;

namespace Inbox
{
    public struct TVMoneyData : IInboxContainer
    {
        /// <summary>
        /// Kept as decimal, so amounts are held exactly rather than as binary floating point.
        /// </summary>
        public decimal MoneyValue;
        public int ClubID;
        public RulesStore.LeagueID LeagueID;
        public int Ranking;
        public int UserID { get; set; }
        public long DayID { get; set; }
        public int OrderID { get; set; }
        public int ContentOrderID { get; set; }

        public TVMoneyData(int clubID, int ranking, decimal money, RulesStore.LeagueID leagueID, long dayID, int orderID, int contentOrderID, int userID)
        {
            MoneyValue = money;
            ClubID = clubID;
            Ranking = ranking;
            LeagueID = leagueID;
            DayID = dayID;
            OrderID = orderID;
            ContentOrderID = contentOrderID;
            UserID = userID;
        }
    }

    public class TVMoneyContainer : InboxDataContainer
    {
        private List<TVMoneyData> DayEntries;

        public TVMoneyContainer(long dayDate, int orderID, int userID) : base()
        {
            DayEntries = new List<TVMoneyData>();
            displayLocaKey = "TVMoney";
            InboxType = 4;
            DayID = dayDate;
            OrderID = orderID;
            UserID = userID;
        }

        /// <summary>
        /// Only contentOrderID varies per entry; the day, order and user IDs always come from the
        /// container.
        /// </summary>
        public void AddEntry(int clubID, int ranking, decimal money,RulesStore.LeagueID lID, int contentOrderID)
        {
            DayEntries.Add(new TVMoneyData(clubID, ranking, money, lID, DayID, OrderID, contentOrderID, UserID));
        }

        public TVMoneyData GetEntry(int index)
        {
            return DayEntries[index];
        }

        public int GetEntryCount()
        {
            return DayEntries.Count;
        }
    }
}
