/*
 * Holds knockout-draw pairings as an inbox item. KoDrawData pairs two clubs with the inbox keys,
 * and KoDrawContainer keeps an ordered list of match pairings that callers append to and read as a
 * whole. The container has no save-string override, so its pairings are not written to the
 * database.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
namespace Inbox
{
    public struct KoDrawData : IInboxContainer, IInboxData
    {
        /// <summary>
        /// Key and Value hold the two clubs of one pairing.
        /// </summary>
        public KeyValuePair<Club, Club> Pair;
        public int UserID { readonly get; set; }
        public long DayID { readonly get; set; }
        public int OrderID { readonly get; set; }
        public int ContentOrderID { readonly get; set; }
        public KoDrawData(KeyValuePair<Club, Club> pair, long dayID, int orderID, int contentOrderID, int userID)
        {
            this.Pair = pair;
            this.DayID = dayID;
            this.OrderID = orderID;
            this.ContentOrderID = contentOrderID;
            this.UserID = userID;
        }
    }

    public class KoDrawContainer : InboxDataContainer
    {
        private List<LeaguesV2.IMatch> pairings;


        public KoDrawContainer(long dayDate, int orderID, int userID, string locaKey)
        {
            pairings = new List<LeaguesV2.IMatch>();
            this.displayLocaKey = locaKey;
            // InboxDataContainer.Load has no case for type 6, so a loaded row of this type stays a
            // plain InboxDataContainer.
            this.InboxType = 6;
            this.DayID = dayDate;
            this.OrderID = orderID;
            this.UserID = userID;
        }
        public void AddPair(LeaguesV2.IMatch pair)
        {
            pairings.Add(pair);
        }

        public int GetPairsCount()
        {
            return pairings.Count;
        }

        public List<LeaguesV2.IMatch> GetAllPairings()
        {

            // This returns the internal list itself, so changes the caller makes alter the
            // container's pairings.
            return pairings;
        }
    }
}
