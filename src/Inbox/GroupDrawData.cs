/*
 * Holds the clubs drawn into groups as an inbox item. GroupDrawData pairs a group title with its
 * clubs and the inbox keys. GroupDrawContainer keeps an ordered list of club groups that callers
 * append to and read by index. The container does not override the save-string hooks, so Save
 * writes no group data to the database.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Inbox
{
    public struct GroupDrawData : IInboxContainer, IInboxData
    {
        public string GroupTitle;
        public List<Club> GroupList;
        public int UserID { readonly get; set; }
        public long DayID { readonly get; set; }
        public int OrderID { readonly get; set; }
        public int ContentOrderID { readonly get; set; }
        public GroupDrawData(string groupTitle, List<Club> groupParticipents, long dayID, int orderID, int contentOrderID, int userID)
        {
            this.GroupTitle = groupTitle;
            this.GroupList = groupParticipents;
            this.DayID = dayID;
            this.OrderID = orderID;
            this.ContentOrderID = contentOrderID;
            this.UserID = userID;
        }
    }
    public class GroupDrawContainer : InboxDataContainer
    {
        /// <summary>
        /// Each inner list is one group's clubs, kept in the order AddGroup was called.
        /// </summary>
        private List<List<Club>> groupsList;

        public GroupDrawContainer(long dayDate, int orderID, int userID, string locaKey)
        {
            groupsList = new List<List<Club>>();
            this.displayLocaKey = locaKey;
            // The enum member is cast to int, which gives 5 from the member order.
            // InboxDataContainer.Load has no case for 5, so a loaded row of this type stays a
            // plain InboxDataContainer.
            this.InboxType = (int)InboxMessageType.FinalDrawWmCup;
            this.DayID = dayDate;
            this.OrderID = orderID;
            this.UserID = userID;
        }
        public void AddGroup(List<Club> group)
        {
            groupsList.Add(group);
        }
        public List<Club> GetGroup(int index)
        {
            // An index outside 0..GetGroupCount()-1 throws ArgumentOutOfRangeException.
            return groupsList[index];
        }
        public int GetGroupCount()
        {
            return groupsList.Count;
        }

        public List<List<Club>> GetAllParticipents()
        {
            // This returns the internal list itself, not a copy, so changes the caller makes are
            // seen by the container.
            return groupsList;
        }
    }

}
