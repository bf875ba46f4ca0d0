/*
 * Base inbox item shared by all message kinds. It stores the keys (ID, user, day, order, type,
 * category), the display fields and the opened flag. Load copies a database row into these fields,
 * then chooses a concrete subclass by InboxType, fills it from the ExtraData blob through
 * LoadFromSaveString, and exposes it as RealContainer. Save gives the item a random ID not used
 * elsewhere in the user's inbox if it has none, writes the columns in a fixed parameter order, and
 * stores whatever the virtual SaveToSaveString produces as the blob. TitleKey and GetLocaCategory
 * turn stored localization keys into display text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Inbox
{
    [Serializable]
    public class InboxDataContainer : IInboxContainer, ISaveGame
    {
        public int ID;
        public InboxMessageType currentNotifaction;
        public CoreSystem.InboxCategory InboxCategory;
        [field: SerializeField]
        public int UserID { get; set; }
        [field: SerializeField]
        public long DayID { get; set; }
        [field: SerializeField]
        public int OrderID { get; set; }
        [field: SerializeField]
        public int InboxType { get; set; }
        public string displayLocaKey ;
        public string DynamicTitle;
        /// <summary>
        /// The title is computed again on every read from displayLocaKey; nothing is cached.
        /// </summary>
        public string TitleKey { get => checkTitleKey(); }

        public string checkTitleKey()
        {

            // An empty key gives an empty title. A key containing both '#' and '_' is treated as a
            // serialized package and decoded with a default InboxMessageSerializeObject (message
            // type 0). Any other key is looked up as a plain localized word.
            if (displayLocaKey != "")
            {
                if (displayLocaKey.Contains('#') && displayLocaKey.Contains('_'))
                {
                    InboxMessageSerializeObject serializeObject = default(InboxMessageSerializeObject);
                    return serializeObject.DeserializePackagePart(displayLocaKey);
                }
                else
                {
                    return SettingsService.GetLocalizedWord(displayLocaKey);
                }
            }
            return "";
        }
        [field: SerializeField]
        public bool WasOpenend { get; set; }
        public string ExtraData;
        private string serializedMessage;
        public string SerializedMessage { get => serializedMessage; set => serializedMessage = value; }
        protected SaveStringReader reader;
        /// <summary>
        /// For types 2 and 8 Load sets this to a freshly built subclass; otherwise it points back
        /// to this object.
        /// </summary>
        public InboxDataContainer RealContainer;
        public InboxDataContainer()
        {

        }

        public void SetUniqueID()
        {
            bool done = false;
            int count = 0;
            // Each attempt draws a random ID, then scans every container of every day in the
            // current user's inbox. Any other container (compared by reference, so this one is
            // skipped) with the same ID forces another draw.
            while (!done)
            {
                if (count > 9999)
                {
                    Debug.LogError("ID IS NOT UNIQUE");
                    return;
                }
                done = true;
                ID = DorlaRen.Math.MathExtension.RandomNumber(1, 99999);
                foreach (KeyValuePair<long, List<InboxDataContainer>> entry in GameManager.Instance.GetCurrentUser().InboxItems)
                {
                    foreach (InboxDataContainer container in entry.Value)
                    {
                        if (container != this)
                        {
                            if (container.ID == ID)
                            {
                                done = false;
                            }

                        }
                    }
                }
            }
        }

        public bool Load(DataRow dataRow, CoreData tempCoreData)
        {

             // The column names read here correspond one to one with the values Save writes
             // through parameters 0 to 10.
             ID = Convert.ToInt32(dataRow["ID"]);
             UserID = Convert.ToInt32(dataRow["UserID"]);
             DayID = Convert.ToInt64(dataRow["DayID"]);
             OrderID = Convert.ToInt32(dataRow["OrderID"]);
             InboxType = Convert.ToInt32(dataRow["InboxType"]);
             InboxCategory = (CoreSystem.InboxCategory)Convert.ToInt32(dataRow["InboxCategory"]);
             displayLocaKey = Convert.ToString(dataRow["DisplayLocaKey"]);
             DynamicTitle = Convert.ToString(dataRow["DynamicTitle"]);
             WasOpenend = Convert.ToBoolean(dataRow["WasOpened"]);
             serializedMessage = Convert.ToString(dataRow["SerializedMessage"]);

            bool result=false;
            ExtraData = Convert.ToString(dataRow["ExtraData"]);
            InboxDataContainer tempContainer=null;
            // Only types 2 and 8 have their ExtraData parsed into a subclass; any other value
            // falls to the default branch.
            switch (InboxType)  
            {
                case 2:
                    // The row's day, order and user are passed to the constructor, so the entries
                    // read from ExtraData carry those same keys.
                    tempContainer = new DailyTransfersContainer(DayID,OrderID,UserID );
                    using (reader = new SaveStringReader(ExtraData)) {
                        result = tempContainer.LoadFromSaveString(reader);
                    }
                    // The fields passed to the constructor, the message, ID, category and
                    // DynamicTitle are copied over to RealContainer.
                    tempContainer.serializedMessage = serializedMessage;
                    tempContainer.ID = ID;
                    tempContainer.InboxCategory = InboxCategory;
                    tempContainer.DynamicTitle = DynamicTitle;
                    RealContainer = tempContainer;
                    break;
                case 8:
                    // The notification is rebuilt with displayLocaKey as its title key, empty
                    // texts and content order 1. Its own LoadFromSaveString then reads whatever
                    // else is stored in ExtraData.
                    tempContainer = new NotificationContainer(new NotificationData(displayLocaKey,  "", "","", DayID, OrderID,1, UserID), InboxCategory, DayID, OrderID, UserID, InboxMessageType.None, serializedMessage);
                    using (reader = new SaveStringReader(ExtraData))
                    {
                        result = tempContainer.LoadFromSaveString(reader);
                    }
                    RealContainer = tempContainer;
                    break;
                default:
                    // In the default case this object is its own RealContainer, and ExtraData
                    // stays an unparsed string.
                    RealContainer = this;
                    RealContainer.serializedMessage = serializedMessage;
                    result = true;
                    break;
            }
            // The opened flag is applied after the switch, so it reaches RealContainer in every
            // branch.
            RealContainer.WasOpenend = WasOpenend;
            return result;
        }

        /// <summary>
        /// The parameters list must hold at least 11 names, in the order ID, UserID, DayID,
        /// OrderID, InboxType, InboxCategory, DisplayLocaKey, DynamicTitle, WasOpened, ExtraData,
        /// SerializedMessage. This matches the columns Load reads.
        /// </summary>
        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
            // An ID of 0 means none has been assigned yet, so one is drawn before the row is
            // written.
            if (ID == 0)
            {
                this.SetUniqueID();
            }
           
            DBBase.SetParameterValue(parameters[0], ID);
            DBBase.SetParameterValue(parameters[1], UserID);
            DBBase.SetParameterValue(parameters[2], DayID);
            DBBase.SetParameterValue(parameters[3], OrderID);
            DBBase.SetParameterValue(parameters[4], InboxType);
            DBBase.SetParameterValue(parameters[5], InboxCategory);
            DBBase.SetParameterValue(parameters[6], displayLocaKey);
            DBBase.SetParameterValue(parameters[7], DynamicTitle);
            DBBase.SetParameterValue(parameters[8], WasOpenend);
            // Subclasses that override SaveToSaveString put their data into the blob here; the
            // base class writes nothing into it.
            using (SaveStringWriter stringWriter = new SaveStringWriter()) {
                this.SaveToSaveString(stringWriter);
                DBBase.SetParameterValue(parameters[9], stringWriter.GetString());
            }
            DBBase.SetParameterValue(parameters[10], SerializedMessage);
            // The command runs once per Save call, after all 11 parameters are set.
            dbcmd.ExecuteNonQuery();
        }


        /// <summary>
        /// Default hooks for types without extra data: loading reads nothing and reports success,
        /// and saving adds nothing.
        /// </summary>
        protected virtual bool LoadFromSaveString(ISaveStringReader blobReader)
        {
            return true;

        }
        protected virtual void SaveToSaveString(ISaveStringWriter blobWriter)
        {
        }


        /// <summary>
        /// The prefix is everything up to and including the first '_'. For example, "phr_welcome"
        /// gives "phr_" and maps to Phrases. A key without '_', or with a prefix other than wrds_,
        /// phr_ or ctr_, is logged and yields None.
        /// </summary>
        public static LocalizationManager.Category GetLocaCategory(string keyWithPrefix)
        {
            LocalizationManager.Category locaCategory = LocalizationManager.Category.None;

            int indexOf = keyWithPrefix.IndexOf('_');
            if (indexOf < 0)
            {
                LOG.PrintSingle("keyWithPrefix =  " + keyWithPrefix, LOG.COLOR.red, "#NOTF");
                LOG.PrintSingle("No '_' found ", LOG.COLOR.red, "#NOTF");
                return LocalizationManager.Category.None;
            }
            string prefix = keyWithPrefix.Substring(0, indexOf + 1);
            switch (prefix)
            {
                case "wrds_":
                    locaCategory = LocalizationManager.Category.Words;
                    break;
                case "phr_":
                    locaCategory = LocalizationManager.Category.Phrases;
                    break;
                case "ctr_":
                    locaCategory = LocalizationManager.Category.Countries;
                    break;
                default:
                    LOG.PrintSingle("cant use prefix " + prefix, LOG.COLOR.red, "#NOTF");
                    break;

            }
            return locaCategory;

        }
        /// <summary>
        /// The members take implicit values from 0 in order (for example DailyTransferList is 3 and
        /// FinalDrawWmCup is 5). InboxType and the serialized message type store these as ints, so
        /// inserting or reordering members changes the meaning of stored values.
        /// </summary>
        public enum InboxMessageType
        {
            None,
            NewSponsorOfferTitle,
            TVMoney,
            DailyTransferList,
            TrainingCampResults,
            FinalDrawWmCup,
            SportPsychologicalReport,
            TrainingPerformanceOfTheWeek,
            ClubKickerNegotiation,
            KickerLeaseNegotiation,
            KickerLeaseWithBuyNegotiation,
            KickerPurchaseNegotiation,
            KickerToProfessionalNegotiation,
            FinanceManager,
            ScoutingMissionHandler,
            TransferSystem,
            TransferContractHandler,
            TurnEventManager,
            KickerDataView,
            YouthKickerManager,
            YouthKickerTrainerNew,
            AmateurRules,
            SuccessfulKickerTransferLeaving,
            SuccessfulKickerTransferAcquisition,
            TransfermarketClosed,
            TransfermarketClosesIn5Days,
            TransfermarketOpens,
            SuccessfulRenegotiation,
            LoanApproval,
            PayOff,
            ScoutMissionStartet,
            ScoutingKickerComplete,
            ExpiringContract,
            ExpiringLendKicker,
            BorrowedKickerReturns,
            LoanKickerLeaves,
            SoldBorrowedKicker,
            BoughtLoanKicker,
            KickerContractExpired,
            TrainingCampStart,
            TrainingCampEnd,
            NewSponsorOffer,
            SponsorAccepted,
            SponsorExpired,
            KickerWasDismissed,
            NewU23KickerMessage,
            FillUpYouth,
            TrainKickerWeekly,
        }
    }


}
