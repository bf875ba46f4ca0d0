/*
 * Holds one inbox notification: its texts, its title and an optional button whose click action
 * depends on the button type. The constructor copies NotificationData into the base inbox fields.
 * For training performance notifications it also snapshots this week's and last week's values of
 * the user's kickers into parallel lists. SaveToSaveString and LoadFromSaveString write and read
 * the same field order. The button action is a delegate and is never written, so loading rebuilds
 * it from the saved type number through ButtonTypeSwitch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using StateMachines;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Inbox
{
    public class NotificationContainer : InboxDataContainer
    {
        /// <summary>
        /// Supplies the title keys and stores the texts, button type, button text and button
        /// action; LoadFromSaveString and ButtonTypeSwitch write into it.
        /// </summary>
        public NotificationData Data;

        //Training Performance Statistics
        public List<int> kickerIDs = new List<int>();
        /// <summary>
        /// The eight value lists run parallel to kickerIDs: index i in each belongs to
        /// kickerIDs[i]. The plain lists hold the kicker's value when the notification was built,
        /// and the Last lists hold the value recorded for last week.
        /// </summary>
        public List<int> motivationList = new List<int>();
        public List<int> motivationListLast = new List<int>();
        public List<int> formList = new List<int>();
        public List<int> formListLast = new List<int>();
        public List<int> staminaList = new List<int>();
        public List<int> staminaListLast = new List<int>();
        public List<int> freshnessList = new List<int>();
        public List<int> freshnessListLast = new List<int>();

        /// <summary>
        /// The data's button action is left as it was unless the button type is
        /// TrainingPerformance.
        /// </summary>
        public NotificationContainer(NotificationData data, CoreSystem.InboxCategory inboxCategory, long dayDate, int orderID, int userID, InboxMessageType currentNotificationType = InboxMessageType.None, string newSerializedMessage = "") : base()
        {
            this.Data = data;
            this.displayLocaKey = data.TitleKey;
            this.DynamicTitle = data.OverrideTitle;
            this.InboxType = 8;
            this.currentNotifaction = currentNotificationType;
            this.InboxCategory = inboxCategory;
            this.DayID = dayDate;
            this.OrderID = orderID;

            UserID = userID;
            SerializedMessage = newSerializedMessage;

            if (Data.ButtonType == NotificationButtonType.TrainingPerformance)
            {
                foreach (Kicker k in GameManager.Instance.GetClubOfCurrentUser().Kickers)
                {
                    TrainingStatisticData dataStatistic = GameManager.Instance.TrainingMgr2.StatisticData;
                    // Kickers without a last-week entry are skipped entirely, so all nine lists
                    // stay equal in length but may be shorter than the club's kicker list.
                    if (dataStatistic.LastWeeksKickerValues.ContainsKey(k))
                    {
                        kickerIDs.Add(k.ID);
                        motivationList.Add(k.Motivation);
                        formList.Add(k.Form);
                        staminaList.Add(k.Stamina);
                        freshnessList.Add(k.Freshness);
                        motivationListLast.Add(dataStatistic.LastWeeksKickerValues[k].Motivation);
                        formListLast.Add(dataStatistic.LastWeeksKickerValues[k].Form);
                        staminaListLast.Add(dataStatistic.LastWeeksKickerValues[k].Stamina);
                        freshnessListLast.Add(dataStatistic.LastWeeksKickerValues[k].Freshness);
                    }
                }

                // The lambda reads the list fields when it is clicked, not when it is built, so it
                // shows whatever lists the container holds at that moment, including lists
                // replaced by loading.
                Data.ButtonAction = () =>
                {
                    GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingPerformancePopUp).GetComponent<TrainingPerformancePopup>().InitializePerformance(kickerIDs, motivationList, motivationListLast, formList, formListLast, staminaList, staminaListLast, freshnessList, freshnessListLast);
                };
            }
        }

        /// <summary>
        /// Reads in exactly the order SaveToSaveString writes: three texts, the title, the button
        /// type number, the nine lists only for type 3, then the button text. Any change to one
        /// method must be mirrored in the other.
        /// </summary>
        protected override bool LoadFromSaveString(ISaveStringReader blobReader)
        {
            Data.OpeningText = blobReader.ReadString();
            Data.ContentText = blobReader.ReadString();
            Data.EndText = blobReader.ReadString();
            Data.OverrideTitle = blobReader.ReadString();
            // SaveToSaveString stores an empty title as this word, so it is turned back into an
            // empty title here.
            if (Data.OverrideTitle == "nothing")
                Data.OverrideTitle = "";

            int savedType = blobReader.ReadInt();
            Data.ButtonType = (NotificationButtonType)savedType;

            // 3 is the numeric value of TrainingPerformance; the save contains the lists only for
            // that type.
            if(savedType == 3)
            {
                //load performance stats:
                kickerIDs = blobReader.ReadIntList();
                motivationList = blobReader.ReadIntList();
                motivationListLast = blobReader.ReadIntList();
                formList = blobReader.ReadIntList();
                formListLast = blobReader.ReadIntList();
                staminaList = blobReader.ReadIntList();
                staminaListLast = blobReader.ReadIntList();
                freshnessList = blobReader.ReadIntList();
                freshnessListLast = blobReader.ReadIntList();
            }

            // Rebuilds the click action, which is not saved, from the saved enum number.
            ButtonTypeSwitch(savedType);

            Data.ButtonText = blobReader.ReadString();
            return true;
        }

        private void ButtonTypeSwitch(int buttonInt)
        {
            switch (buttonInt)
            {
                case 1://Sponsor
                    Data.ButtonAction = () =>
                    {
                        Action switchAction = () =>
                        {
                            // When the weekly schedule is open, its office button is invoked
                            // before the switch to the sponsors state.
                            if (GUIManager.Instance.WeeklySchedule != null && GUIManager.Instance.WeeklySchedule.gameObject.activeInHierarchy)
                                SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnWeekCycleGoToOffice.onClick.Invoke();

                            SMUtils.ReverseSwitchToState<FinancesGUIProcessor>(SMUtils.Select<FinancesGUIProcessor>(), StateMachines.GameMenuStates.FinancesViewStates.ShowSponsors.Instance, StateIDs.Sponsors);
                        };
                        // The switch action is registered for the finances view before that view's
                        // navigation button is invoked, and the popup is despawned last.
                        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.FinancesView, switchAction);
                        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.FinancesView].onClick.Invoke();
                        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                    };
                    break;
                case 2://Psychologist
                    Data.ButtonAction = () =>
                    {
                        Action switchActionToTraining = () =>
                        {
                            if (GUIManager.Instance.WeeklySchedule != null && GUIManager.Instance.WeeklySchedule.gameObject.activeInHierarchy)
                                SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnWeekCycleGoToOffice.onClick.Invoke();

                            // Two steps in order: the team view switches to its training state,
                            // then the training view's nested menu switches to the statistics
                            // state.
                            SMUtils.ReverseSwitchToState<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>(), StateMachines.GameMenuStates.TeamViewStates.ShowTraining.Instance, StateIDs.Training);

                            SMUtils.ReverseNestedSwitchToState<TrainingGUIProcessor>(SMUtils.Select<TrainingGUIProcessor>(), StateMachines.GameMenuStates.TeamViewStates.TrainingStates.ShowTrainingStatistics.Instance, StateIDs.TrainingStatistics, SMUtils.Select<TrainingGUIProcessor>().Owner.GUIRef.NestedSubMenuControl);
                        };
                        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TeamView, switchActionToTraining);
                        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TeamView].onClick.Invoke();
                        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                    };
                    break;
                case 3://Training Performance Statistics
                    Data.ButtonAction = () =>
                    {
                        GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingPerformancePopUp).GetComponent<TrainingPerformancePopup>().InitializePerformance(kickerIDs, motivationList, motivationListLast, formList, formListLast, staminaList, staminaListLast, freshnessList, freshnessListLast);
                    };
                    break;
                default:
                    // Type 0 and any number without a case get no button action.
                    Data.ButtonAction = null;
                    break;
            }
        }

        protected override void SaveToSaveString(ISaveStringWriter blobWriter)
        {
            blobWriter.WriteString(Data.OpeningText);
            blobWriter.WriteString(Data.ContentText);
            blobWriter.WriteString(Data.EndText);
            // An empty title is written as a fixed word that LoadFromSaveString turns back into
            // empty.
            blobWriter.WriteString(Data.OverrideTitle == "" ? "nothing" : Data.OverrideTitle);
            blobWriter.WriteInt((int)Data.ButtonType);

            // Lists are written only for TrainingPerformance, matching the type 3 check in
            // LoadFromSaveString.
            if (Data.ButtonType == NotificationButtonType.TrainingPerformance)
            {
                blobWriter.WriteIntList(kickerIDs);
                blobWriter.WriteIntList(motivationList);
                blobWriter.WriteIntList(motivationListLast);
                blobWriter.WriteIntList(formList);
                blobWriter.WriteIntList(formListLast);
                blobWriter.WriteIntList(staminaList);
                blobWriter.WriteIntList(staminaListLast);
                blobWriter.WriteIntList(freshnessList);
                blobWriter.WriteIntList(freshnessListLast);
            }

            // An empty button text is written as a fixed placeholder text, and loading reads that
            // text back unchanged.
            blobWriter.WriteString(Data.ButtonText == "" ? "You shouldnt be able to see this" : Data.ButtonText);
        }

        /// <summary>
        /// These numbers are written to saves and matched by number in LoadFromSaveString and
        /// ButtonTypeSwitch, so they must not change.
        /// </summary>
        public enum NotificationButtonType
        {
            None = 0,
            Sponsor = 1,
            SportPsychology = 2,
            TrainingPerformance = 3
        }
    }
}
