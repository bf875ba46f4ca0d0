/*
 * Records one day's training camp outcomes as a single inbox entry with InboxType 3. Each AddEntry
 * stores one kicker's before and after values as a CampResultData, stamped with the container's
 * day, order and user IDs. Entries are read back by index through GetEntryCount and GetEntry.
 */
using System.Collections.Generic;

namespace Inbox
{
    public struct CampResultData : IInboxContainer
    {
        public int KickerID;
        public KickerTrainingData StartValues;
        public KickerTrainingData EndValues;

        public struct KickerTrainingData
        {
            public int Strength;
            public int Motivation;
            public int Training;
            public int Freshness;
            public int Endurance;

            public KickerTrainingData(int str, int motivation, int training, int freshness, int stamina)
            {
                Strength = str;
                Motivation = motivation;
                Training = training;
                Freshness = freshness;
                Endurance = stamina;
            }
        }
        public int UserID { get; set; }
        public long DayID { get; set; }
        public int OrderID { get; set; }
        public int ContentOrderID { get; set; }

        /// <summary>
        /// Takes each value as a start/end pair and splits the pairs into two snapshots. The morale
        /// arguments fill Motivation, and the stamina arguments fill Endurance. For example,
        /// startStr 40 and endStr 45 give StartValues.Strength 40 and EndValues.Strength 45.
        /// </summary>
        public CampResultData(int kickerID, int startStr, int endStr, int startMorale, int endMorale, int startTraining, int endTraining, int startFreshness, int endFreshness, int startStamina, int endStamina, long dayID, int orderID, int contentOrderID, int userID)
        {
            KickerID = kickerID;
            StartValues = new KickerTrainingData(startStr, startMorale, startTraining, startFreshness, startStamina);
            EndValues = new KickerTrainingData(endStr, endMorale, endTraining, endFreshness, endStamina);
            DayID = dayID;
            OrderID = orderID;
            ContentOrderID = contentOrderID;
            UserID = userID;
        }
    }

    public class TrainingCampResultContainer : InboxDataContainer
    {
        private List<CampResultData> DayEntries;

        public TrainingCampResultContainer(long dayDate, int orderID, int userID) : base()
        {
            DayEntries = new List<CampResultData>();
            displayLocaKey = "TrainingCampResults";
            InboxType = 3;
            DayID = dayDate;
            OrderID = orderID;
            UserID = userID;
        }

        /// <summary>
        /// Arguments pass to CampResultData's constructor in the same order, pair by pair; swapping
        /// a start and an end argument silently swaps the two snapshots.
        /// </summary>
        public void AddEntry(int kickerID, int startStr, int endStr, int startMorale, int endMorale, int startTraining, int endTraining, int startFreshness, int endFreshness, int startStamina, int endStamina, int contentOrderID)
        {
            DayEntries.Add(new CampResultData(kickerID, startStr, endStr, startMorale, endMorale, startTraining, endTraining, startFreshness, endFreshness, startStamina, endStamina, DayID, OrderID, contentOrderID, UserID));
        }

        public CampResultData GetEntry(int index)
        {
            return DayEntries[index];
        }

        public int GetEntryCount()
        {
            return DayEntries.Count;
        }
    }
}
