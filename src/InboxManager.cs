/*
 * Builds the current user's inbox messages and files them in a map from a day timestamp to the
 * list of messages filed on that day. Each Add method assembles a salutation, a body and a closing
 * from brace-wrapped segments such as {#...}, {$...} and {<br>}, wraps them in a
 * NotificationContainer and files it through AddInboxData. Before filing, each method reads
 * GetInboxDataCurrentDayIndexCount, so today's message count becomes the position of the new
 * message. OnTurnStart prunes whole days according to the user's mail deletion setting. Some
 * messages carry button callbacks that drive the GUI state machines, and the expiring-contract
 * message can replace itself once a follow-up popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using System.Collections;
using CoreSystem;
using Inbox;
using static Inbox.InboxDataContainer;
using StateMachines;

// Part of GameManager

public class InboxManager {
  /// <summary>
  /// Local variables named data inside the Add methods shadow this field, so within those methods
  /// the name data refers to the message being built, not to this CoreData.
  /// </summary>
  private CoreData data;
  /// <summary>
  /// The calendar whose current date picks the day counted by GetInboxDataCurrentDayIndexCount; the
  /// other methods reach the calendar through GameManager.Instance.Calendar instead.
  /// </summary>
  private CalendarManager calMgr;
  /// <summary>
  /// Stores both dependencies. calMgr must be set before GetInboxDataCurrentDayIndexCount is
  /// called, because every Add method calls that counter while it builds a message.
  /// </summary>
  public InboxManager(CoreData _data, CalendarManager _calMgr)
  {
    calMgr = _calMgr;
    data = _data;
  }

  /// <summary>
  /// Files a message under its own DayID and creates that day's list the first time the day is
  /// used, so messages keep their insertion order within a day. Duplicates are not checked: adding
  /// the same container twice stores it twice, and removing it later with List.Remove takes out
  /// only the first occurrence.
  /// </summary>
  public void AddInboxData(InboxDataContainer inboxData, User currentUser)
  {
    if (!currentUser.InboxItems.ContainsKey(inboxData.DayID))
    {
      currentUser.InboxItems.Add(inboxData.DayID, new List<InboxDataContainer>());
    }
    currentUser.InboxItems[inboxData.DayID].Add(inboxData);
  }

  /// <summary>
  /// Returns the number of messages filed under today's timestamp, or 0 when today has no entry
  /// yet. Callers read it before they add, so the value is the zero-based position of the next
  /// message. With two messages already filed today, the next one gets 2, and after it is filed the
  /// count reads 3.
  /// </summary>
  public int GetInboxDataCurrentDayIndexCount(User currentUser)
  {
    if (!currentUser.InboxItems.ContainsKey(calMgr.GetCurrentDate().GetTimeStamp()))
    {
      return 0;
    }
    else
    {
      return currentUser.InboxItems[calMgr.GetCurrentDate().GetTimeStamp()].Count;
    }    
  }

  /// <summary>
  /// Deletes whole days of mail that fall before a cutoff taken from the user's settings. With
  /// Never the method returns at once. With Monthly the cutoff is one month before the current
  /// date, and with any other setting it is seven days before.
  /// </summary>
  public void OnTurnStart (User currentUser)
  {
    if (currentUser.userSettings.mailDeletionType == DeleteMailAutomatically.Never)
    {
      return;
    }

    // Keys are collected first and removed after the loop, because removing entries from
    // InboxItems while enumerating it would invalidate the enumerator.
    List<long> inboxItemDates = new List<long>();

    foreach (KeyValuePair<long, List<InboxDataContainer>> inboxItem in currentUser.InboxItems)
    {
      // Each key is turned back into a CalDate with Season.None and compared with a cutoff that is
      // rebuilt on each pass from GameManager.Instance.Calendar. The comparison is strict, so a
      // day exactly at the cutoff stays: with weekly deletion on the 15th the cutoff is the 8th,
      // the 7th is removed and the 8th is kept.
      if (new CalDate(inboxItem.Key, EventDefinitions.Season.None) < (currentUser.userSettings.mailDeletionType == DeleteMailAutomatically.Monthly ? new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddMonth(-1), EventDefinitions.Season.None) : new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddDays(-7), EventDefinitions.Season.None)))
      {
        inboxItemDates.Add(inboxItem.Key);
      }
    }

    // Each collected day is removed together with all of its messages; a day is never thinned out
    // message by message.
    for (int deleteIndex = 0; deleteIndex < inboxItemDates.Count; deleteIndex++)
    {
      currentUser.InboxItems.Remove(inboxItemDates[deleteIndex]);
    }

  }

  /// <summary>
  /// Builds the weekly training report. For morale, form, stamina and freshness in that order, the
  /// change since last week becomes one paragraph of the body. A popup button and, when a
  /// co-trainer exists, a co-trainer signature are attached, and the message is filed under Team
  /// for today.
  /// </summary>
  public void AddTrainingPerformanceNotificationToInbox(TrainingStatisticData statisticData)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    // Each string part of this message starts with the same {7} tag; every Add method below
    // likewise uses one tag for its salutation, body and closing.
    string salutationContent = "{7}" + "{#wrds_Hello}{$ }{$" + userOfGame.currentClub.Coach.FirstName + ",}{<br>}";
    string content = "{7}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContent}";
    string improvementWordKey = "";
    string improvementColor = "";
    // A positive change picks the improved key and a hex color tag, and a negative change picks
    // the worsen key and red. A change of zero leaves both variables as they were, because the
    // no-change phrase below does not use them.
    int updateValue = statisticData.GetMotivationUpdateSinceLastWeek();
    if (updateValue > 0)
    {
      improvementWordKey = "#wrds_Improved";
      improvementColor = "<color=#49A542>";
    }
    else if (updateValue < 0)
    {
      improvementWordKey = "#wrds_Worsen";
      improvementColor = "<color=red>";
    }
    if (updateValue != 0)
    {
      // Only the absolute value is printed inside the color tag, so the direction comes from the
      // word key. A morale change of -3 appears as 3 in red followed by #wrds_Worsen, and +2
      // appears as 2 in the hex color followed by #wrds_Improved.
      content += "{<br>}" + "{<br>}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContentValue|#wrds_Morale| " + improvementColor + (Mathf.Abs(updateValue)).ToString() + "</color> |" + improvementWordKey + "}";
    }
    else
    {
      // A change of exactly zero uses the separate no-change phrase, which takes only the stat key
      // as its argument.
      content += "{<br>}" + "{<br>}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContentValueNoChange|#wrds_Morale}";
    }
    
    // improvementWordKey and improvementColor keep their values from the morale block. They are
    // reassigned whenever the new value is nonzero, and only that case reads them, so an earlier
    // stat's word or color never reaches this paragraph.
    updateValue = statisticData.GetFormUpdateSinceLastWeek();
    if (updateValue > 0)
    {
      improvementWordKey = "#wrds_Improved";
      improvementColor = "<color=#49A542>";
    }
    else if (updateValue < 0)
    {
      improvementWordKey = "#wrds_Worsen";
      improvementColor = "<color=red>";
    }
    if (updateValue != 0)
    {     
      content += "{<br>}" + "{<br>}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContentValue|#wrds_Form|" + improvementColor + " " + (Mathf.Abs(updateValue)).ToString() + "</color> |" + improvementWordKey + "}";
    }
    else
    {      
      content += "{<br>}" + "{<br>}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContentValueNoChange|#wrds_Form}";
    }

    // Stamina follows the same three-way choice. Each stat paragraph starts with two line-break
    // segments, which keeps the paragraphs apart in the body.
    updateValue = statisticData.GetStaminaUpdateSinceLastWeek();
    if (updateValue > 0)
    {
      improvementWordKey = "#wrds_Improved";
      improvementColor = "<color=#49A542>";
    }
    else if (updateValue < 0)
    {
      improvementWordKey = "#wrds_Worsen";
      improvementColor = "<color=red>";
    }
    if (updateValue != 0)
    {
      content += "{<br>}" + "{<br>}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContentValue|#wrds_Stamina| " + improvementColor + (Mathf.Abs(updateValue)).ToString() + "</color> |" + improvementWordKey + "}";
    }
    else
    {      
      content += "{<br>}" + "{<br>}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContentValueNoChange|#wrds_Stamina}";
    }

    // Freshness follows the same pattern as the stats before it. To add another stat, repeat the
    // read, the sign test and the two appends.
    updateValue = statisticData.GetFreshnessUpdateSinceLastWeek();
    if (updateValue > 0)
    {
      improvementWordKey = "#wrds_Improved";
      improvementColor = "<color=#49A542>";
    }
    else if (updateValue < 0)
    {
      improvementWordKey = "#wrds_Worsen";
      improvementColor = "<color=red>";
    }
    if (updateValue != 0)
    {      
      content += "{<br>}" + "{<br>}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContentValue|#wrds_Freshness|" + improvementColor + (Mathf.Abs(updateValue)).ToString() + "</color> |" + improvementWordKey + "}";
    }
    else
    {      
      content += "{<br>}" + "{<br>}" + "{#phr_TrainingPerformanceOfTheWeekNotificationContentValueNoChange|#wrds_Freshness}";
    }

    string salutationClosingContent = "";
    
    // The callback spawns the training performance popup and is passed into the notification
    // together with actionButtonText as its button label key.
    UnityEngine.Events.UnityAction callback = null;
    string actionButtonText = "wrds_ShowTrainingPerformanceOfTheWeek";
    callback = () => { GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingPerformancePopUp); };

    // FirstOrDefault yields null when no co-trainer is on staff, and the cast of null succeeds. In
    // that case the closing stays an empty string and the message is still filed.
    CoTrainer coCoach = (CoTrainer)GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.CoTrainer).FirstOrDefault();
    if (coCoach != null)
    {
      salutationClosingContent = "{7}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{$" + coCoach.FirstName + " " + coCoach.LastName + "}" + "{<br>}" + "{#wrds_CoTrainer}";
    }

    // The current week number of the season, passed to the notification as a string.
    string weekNumberKey = GameManager.Instance.Calendar.GetWeekNumberOfSeason().ToString();

    // The day count is read twice, once for the inner NotificationData and once for the container.
    // Both reads happen before AddInboxData runs, so both receive the same index.
    InboxDataContainer data = new NotificationContainer(new NotificationData("TrainingPerformanceOfTheWeek", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, callback, actionButtonText, weekNumberKey, null, NotificationContainer.NotificationButtonType.TrainingPerformance), InboxCategory.Team, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);

    InboxMessageSerializeObject serializeObj = new InboxMessageSerializeObject();

    serializeObj.MessageType = 3;
  }

  /// <summary>
  /// Files the weekly sport psychologist report under Team with message type
  /// SportPsychologicalReport. The caller supplies the body text, and the message's button takes
  /// the user to the training statistics.
  /// </summary>
  public void AddSportPsychologicalReportNotificationToInbox(string psychologicalContent)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    
    // When it runs, the callback queues a navigation action for the TeamView entry, clicks that
    // entry's navigation button, and then despawns the current popup.
    UnityEngine.Events.UnityAction callback = new UnityEngine.Events.UnityAction(() =>
    {
      System.Action action = () =>
      {
        // If the weekly schedule exists and is active in the hierarchy, its go-to-office button is
        // clicked before any team view state is switched.
        if (GUIManager.Instance.WeeklySchedule != null && GUIManager.Instance.WeeklySchedule.gameObject.activeInHierarchy)
        {
          SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnWeekCycleGoToOffice.onClick.Invoke();
        }

        // The team view is switched to its training state first, and then the nested switch
        // selects training statistics through the training processor's nested submenu control.
        SMUtils.ReverseSwitchToState<TeamGUIProcessor>(SMUtils.Select<TeamGUIProcessor>(),
          StateMachines.GameMenuStates.TeamViewStates.ShowTraining.Instance,
          StateIDs.Training);

        //decide the default training catogory for trainingview
        SMUtils.ReverseNestedSwitchToState<TrainingGUIProcessor>(SMUtils.Select<TrainingGUIProcessor>(),
        StateMachines.GameMenuStates.TeamViewStates.TrainingStates.ShowTrainingStatistics.Instance,
        StateIDs.TrainingStatistics,
        SMUtils.Select<TrainingGUIProcessor>().Owner.GUIRef.NestedSubMenuControl);
      };

      // The action is queued for TeamView before that navigation button is clicked, and the popup
      // is despawned last.
      SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.TeamView, action);
      SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.TeamView].onClick.Invoke();
      GUIManager.Instance.PopUpMgr.DespawnPopUp();
    });


    // The first psychologist is taken by index, so at least one psychologist must be on staff.
    // Unlike the co-trainer lookup in the training report, there is no null fallback here.
    Psychologist psychologist = (Psychologist)GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Psychologist)[0];
    // Title: Report from the sport psychologist
    string salutationContent = "{6}" + "{#wrds_Hello}{$ " + userOfGame.currentClub.Coach.FirstName + ",}" + "{<br>}";    
    string content = "{6}" + psychologicalContent;
    string salutationClosingContent = "{6}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{$" + psychologist.FirstName + " " + psychologist.LastName + "}" + "{<br>}" + "{#wrds_Psychologist}";
    // The week shown is one past the current season week and has a leading space: in week 4 the
    // key is " 5".
    string weekNumberKey = " " + (GameManager.Instance.Calendar.GetWeekNumberOfSeason()+1).ToString();
    string actionButtonText = "wrds_SwitchToTrainingstatistics";
    
    InboxDataContainer data = new NotificationContainer(new NotificationData("SportPsychologyReportOfTheWeek", salutationContent,"", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, callback, actionButtonText, weekNumberKey, null, NotificationContainer.NotificationButtonType.SportPsychology), InboxCategory.Team, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.SportPsychologicalReport, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Announces a training camp under the TrainingCamp category. The number of days and the camp
  /// name are the phrase arguments, the closing is made only of fixed key segments, and the message
  /// has no button.
  /// </summary>
  public void AddTrainingCampStartNotificationToInbox(int days, string name)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{17}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";

    // days is written as a decimal string and name is inserted as given, in that order, after the
    // phrase key.
    string content = "{17}" + "{#phr_TrainingsCampWelcomeContent|" + days.ToString() +"|" + name + "}" + "{<br>}";
    content += "{17}" + "{#phr_TrainingsCampWelcomeContent2}";
    string salutationClosingContent = "{17}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_TravelAgencyGosh}";

    InboxDataContainer data = new NotificationContainer(new NotificationData("TrainingsCampWelcomeTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.TrainingCamp, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// The end-of-camp counterpart, with its own title and phrase keys and the same two arguments.
  /// </summary>
  public void AddTrainingCampEndNotificationToInbox(int days, string name)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{17}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content = "{17}" + "{#phr_TrainingsCampEndContent|" + days.ToString() + "|" + name + "}" + "{<br>}";
    content += "{17}" + "{#phr_TrainingsCampEndContent2}";
    string salutationClosingContent = "{17}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_TravelAgencyGosh}";

    InboxDataContainer data = new NotificationContainer(new NotificationData("ReturnFromCampTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.TrainingCamp, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Produces the same title, category, salutation, body and closing as
  /// AddTrainingCampStartNotificationToInbox for the same arguments.
  /// </summary>
  public void AddTrainingCampStartNotificationToInbox2(int days, string name)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{17}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";

    string content = "{17}" + "{#phr_TrainingsCampWelcomeContent|" + days.ToString() + "|" + name + "}" + "{<br>}";
    content += "{17}" + "{#phr_TrainingsCampWelcomeContent2}";
    string salutationClosingContent = "{17}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_TravelAgencyGosh}";

    InboxDataContainer data = new NotificationContainer(new NotificationData("TrainingsCampWelcomeTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.TrainingCamp, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Produces the same title, category, salutation, body and closing as
  /// AddTrainingCampEndNotificationToInbox for the same arguments.
  /// </summary>
  public void AddTrainingCampEndNotificationToInbox2(int days, string name)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{17}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content = "{17}" + "{#phr_TrainingsCampEndContent|" + days.ToString() + "|" + name + "}" + "{<br>}";
    content += "{17}" + "{#phr_TrainingsCampEndContent2}";
    string salutationClosingContent = "{17}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_TravelAgencyGosh}";

    InboxDataContainer data = new NotificationContainer(new NotificationData("ReturnFromCampTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.TrainingCamp, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Files a knockout draw. Each pairing is added to a KoDrawContainer and serialized as one
  /// segment holding the home club ID, the home league type as an int, the away club ID and the
  /// away league type. For example, home club 12 in league type 1 against away club 30 in type 2
  /// gives {$12,1,30,2}.
  /// </summary>
  public void AddKoDrawToInbox(List<IMatch> pairings, string locaKey)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    KoDrawContainer inboxContainer = new KoDrawContainer(GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, locaKey);
    string serializedCompetitions = "";
    foreach (IMatch pair in pairings)
    {
      inboxContainer.AddPair(pair);
      // CurrentLeague.Type is read for both clubs, so each club in a pairing needs a current
      // league.
      serializedCompetitions += "{$" + pair.HomeClub.ID.ToString() + "," + ((int)pair.HomeClub.CurrentLeague.Type).ToString() + "," + pair.AwayClub.ID.ToString() + "," + ((int)pair.AwayClub.CurrentLeague.Type).ToString() + "}";
    }
    // The concatenated string is stored on the draw container and also becomes the body of the
    // notification filed below; an empty pairing list gives an empty body.
    inboxContainer.SerializedMessage = serializedCompetitions;
    // This notification has no salutation and no closing, and it is filed under the TrainingCamp
    // category.
    InboxDataContainer data = new NotificationContainer(new NotificationData("FinalDrawNatCup", "", "", "", GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.TrainingCamp, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, serializedCompetitions);

    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Tells the user a new sponsor offer is available under Finances. Its button runs the same
  /// queue, click and despawn sequence as the psychology report, but targets the sponsors page of
  /// the finances view.
  /// </summary>
  public void AddNewSponsorOfferNotificationToInbox()
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{1}" + "{#wrds_Hello}{$ }{$" + userOfGame.currentClub.Coach.FirstName + ",}{<br>}";
    string content = "{1}" + "{#phr_NewSponsorOfferNotification}";
    string salutationClosingContent = "{1}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_MarketingDepartment}";

    UnityEngine.Events.UnityAction callback = new UnityEngine.Events.UnityAction(() =>
    {
      System.Action action = () =>
      {
        // As in the psychology report, an open weekly schedule is left through its go-to-office
        // button before the finances state is switched.
        if (GUIManager.Instance.WeeklySchedule != null && GUIManager.Instance.WeeklySchedule.gameObject.activeInHierarchy)
        {
          SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnWeekCycleGoToOffice.onClick.Invoke();
        }

        SMUtils.ReverseSwitchToState<FinancesGUIProcessor>(SMUtils.Select<FinancesGUIProcessor>(),
          StateMachines.GameMenuStates.FinancesViewStates.ShowSponsors.Instance,
          StateIDs.Sponsors);
      };

      // The action is queued for FinancesView before that navigation button is clicked, and the
      // popup is despawned afterwards.
      SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.EnqBtnAction(SMID.FinancesView, action);
      SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.NavigationControl.Navigation[SMID.FinancesView].onClick.Invoke();
      GUIManager.Instance.PopUpMgr.DespawnPopUp();
    });

    string actionButtonText = "wrds_SwitchToSponsorOffers";

    InboxDataContainer newSponsorOfferData = new NotificationContainer(new NotificationData("NewSponsorOfferTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, callback, actionButtonText, "", null, NotificationContainer.NotificationButtonType.Sponsor), InboxCategory.Finances, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(newSponsorOfferData, userOfGame);
  }

  /// <summary>
  /// Confirms a signed sponsorship under Finances. StadiumName and Perimeter sponsors use the
  /// ContractFor phrase, and every other type uses the ContractAs phrase.
  /// </summary>
  public void AddSponsorAcceptedNotificationToInbox(Sponsor.SponsorType type, string sponsorName, CalDate startDate, int durationInYears)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{1}" + "{#wrds_Hello}{$ }{$" + userOfGame.currentClub.Coach.FirstName + ",}{<br>}";
    string content = "";
    switch (type)
    {
      case Sponsor.SponsorType.StadiumName:
        {
          // The arguments are, in order: the sponsor name, the type's localization key with a
          // #wrds_ prefix, the start date in the short "d" format, and the duration in years.
          content = "{1}" + "{#phr_NewSponsorContractForNotification|"
            + sponsorName + "|#wrds_"
            + LocalizationEnumExtensions.GetLocalizationKey(type) + "|"
            + startDate.ToString("d") + "|"
            + durationInYears.ToString() + "}";
          break;
        }
      case Sponsor.SponsorType.Perimeter:
        {
          content = "{1}" + "{#phr_NewSponsorContractForNotification|"
            + sponsorName + "|#wrds_"
            + LocalizationEnumExtensions.GetLocalizationKey(type) + "|"
            + startDate.ToString("d") + "|"
            + durationInYears.ToString() + "}";
          break;
        }
      default:
        {
          // Any sponsor type not listed above falls here and uses the ContractAs phrase with the
          // same argument layout.
          content = "{1}" + "{#phr_NewSponsorContractAsNotification|"
            + sponsorName + "|#wrds_"
            + LocalizationEnumExtensions.GetLocalizationKey(type) + "|"
            + startDate.ToString("d") + "|"
            + durationInYears.ToString()  + "}";
          break;
        }
    }
    
    string salutationClosingContent = "{1}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_MarketingDepartment}";

    InboxDataContainer newSponsorOfferData = new NotificationContainer(new NotificationData("NewSponsorshipSignedTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.Finances, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(newSponsorOfferData, userOfGame);
  }

  /// <summary>
  /// Reports an expired sponsorship under Finances and splits sponsor types the same way as the
  /// signed message: StadiumName and Perimeter use the For phrase, and all others use the As
  /// phrase.
  /// </summary>
  public void AddSponsorExpiredNotificationToInbox(Sponsor.SponsorType type,string sponsorName, CalDate expiringDate)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{1}" + "{#wrds_Hello}{$ }{$" + userOfGame.currentClub.Coach.FirstName + ",}{<br>}";
    string content = "";
    switch (type)
    {
      case Sponsor.SponsorType.StadiumName:
        {
          // Inside the third argument, a <br> comes right before the expiry date, which is written
          // in the short "d" format.
          content = "{1}" + "{#phr_ExpiredSponsorForNotification|"
            + sponsorName + "|#wrds_"
            + LocalizationEnumExtensions.GetLocalizationKey(type) + "|<br>"
            + expiringDate.ToString("d") + "}";
          break;
        }
      case Sponsor.SponsorType.Perimeter:
        {
          content = "{1}" + "{#phr_ExpiredSponsorForNotification|"
            + sponsorName + "|#wrds_"
            + LocalizationEnumExtensions.GetLocalizationKey(type) + "|<br>"
            + expiringDate.ToString("d") + "}";
          break;
        }
      default:
        {
          content = "{1}" + "{#phr_ExpiredSponsorAsNotification|"
            + sponsorName + "|#wrds_"
            + LocalizationEnumExtensions.GetLocalizationKey(type) + "|<br>"
            + expiringDate.ToString("d") + "}";
          break;
        }
    }
    string salutationClosingContent = "{1}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_MarketingDepartment}";

    InboxDataContainer newSponsorOfferData = new NotificationContainer(new NotificationData("SponsorshipExpiredTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.Finances, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(newSponsorOfferData, userOfGame);
  }

  /// <summary>
  /// Warns that a kicker's contract is running out. If a renegotiation date is already scheduled,
  /// the date is added to the text and the message has no button. Otherwise the button lets the
  /// user schedule a date.
  /// </summary>
  public void AddExpiringContractNotificationToInbox(Kicker kicker)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string actionButtonText = "";
    string salutationContent      = "{16}" + "{#wrds_Hello}{$ " +  userOfGame.currentClub.Coach.FirstName + "}" + "{<br>}";
    string content                = "{16}" + "{#phr_ContractExpiringNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>}" + "{<br>}";
    string salutationClosingContent = "{16}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_HRDepartment}";

    UnityEngine.Events.UnityAction callback = null;
    NotificationContainer data = null;
    // The close callback sets up the spec sheet button for this one kicker; each kicker notice
    // below attaches the same close callback.
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    // The scheduling state is read once here, while the message is built. The callback below reads
    // it again when clicked, because a date may have been scheduled since the message was filed.
    if (GameManager.Instance.NegotiationMgr.CheckIfKickerIsAlreadyScheduled(kicker.ID))
    {
      content += "{#phr_NegotiationDateNotification|" + GameManager.Instance.NegotiationMgr.GetKickerNegotiationScheduledDate(kicker.ID).ToString("d") + "}";
    }
    else
    {
      // At click time, the current popup is despawned only if the kicker is still unscheduled. A
      // popup showing the negotiation scheduler is then pushed, and UpdateInboxAfterScheduler is
      // started on the GameManager instance so that this message is rebuilt after the scheduler
      // closes.
      callback = new UnityEngine.Events.UnityAction(() =>
      {
        if (!GameManager.Instance.NegotiationMgr.CheckIfKickerIsAlreadyScheduled(kicker.ID))
        {
          GUIManager.Instance.PopUpMgr.DespawnPopUp();
        }

        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
          UnityEngine.GameObject scheduler = GameManager.Instance.NegotiationMgr.ShowNegotiationScheduler(kicker);
          // The lambda captures the variable data itself, so when it runs it sees the container
          // assigned further down, not the null data holds at this point.
          MonoBehaviorExtensions.StartCoroutine<int>(GameManager.Instance, UpdateInboxAfterScheduler(scheduler, kicker, data));
        });
      });

      actionButtonText = "wrds_ScheduleDateForRenegotiation";
    }

    string weeknoKey = ""; 

    // On the scheduled path, callback is still null and actionButtonText is empty, so no action
    // button label is set.
    var notifiactionData = new NotificationData("ReminderContractNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, callback, actionButtonText, weeknoKey, closeCallback);

    data = new NotificationContainer(notifiactionData, InboxCategory.Team, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  public void AddExpiringLendKickerNotificationToInbox(Kicker kicker)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string actionButtonText       = "";
    string salutationContent      = "{16}" + "{#wrds_Hello}{$ " + userOfGame.currentClub.Coach.FirstName + "}" + "{<br>}";
    string content                = "{16}" + "{#phr_LoanExpiringNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>}" + "{<br>}";
    string salutationClosingContent = "{16}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_HRDepartment}";

    UnityEngine.Events.UnityAction callback = null;
    NotificationContainer data           = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    // A current contract with a transfer sum of 0, or no current contract at all, is handled as
    // having no purchase option. The previous contract's transfer sum is then shown without cents,
    // so GetPreviousContract must return a contract on this path.
    if ((kicker.GetCurrentContract()?.TransferSum ?? 0) == 0)
    {
      content += "{#phr_PurchaseAmountNotification|" + GUIUtilities.ConvertDecimalToStringNoCents(kicker.GetPreviousContract().TransferSum) + "}";
    }
    else
    {
      callback = new UnityEngine.Events.UnityAction(() =>
      {
        
      });

      // The button label carries the current contract's transfer sum, formatted without cents.
      actionButtonText = "{16}" + "{#wrds_UsePurchaseOption|" + GUIUtilities.ConvertDecimalToStringNoCents(kicker.GetCurrentContract()?.TransferSum ?? 0) + "}";
    }

    string weeknoKey = ""; 

    data = new NotificationContainer(new NotificationData("ReminderExpiringLoanNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, callback, actionButtonText, weeknoKey, closeCallback), InboxCategory.Team, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Tells the user that a kicker has come back from lastClub, filed under Transfermarket with the
  /// spec sheet close callback and no action button.
  /// </summary>
  public void AddBorrowedKickerReturnsNotification(Kicker kicker, Club lastClub)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent        = "{16}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    // lastClub must not be null, because its Name is read directly.
    string content                  = "{16}" + "{#phr_BorrowedKickerReturnsNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + lastClub.Name.ToString() + "}" + "{<br>}";
    string salutationClosingContent = "{16}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data           = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText       = "";
    data = new NotificationContainer(new NotificationData("BorrowedKickerReturnsNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, actionButtonText, "", closeCallback), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Files the loan-end notice naming the kicker and formerClub, with the same shape as the return
  /// notice.
  /// </summary>
  public void AddLoanKickerLeavesNotification(Kicker kicker, Club formerClub)
  {    
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent      = "{16}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content                = "{16}" + "{#phr_LoanEndNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + formerClub.Name.ToString() + "}" + "{<br>}";
    string salutationClosingContent = "{16}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data           = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText       = "";
    data = new NotificationContainer(new NotificationData("LoanEndNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, actionButtonText, "", closeCallback), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Tells the user that a kicker was sold to newClub. A second paragraph gives purchaseOption,
  /// formatted without cents.
  /// </summary>
  public void AddSoldBorrowedKickerNotification(Kicker kicker, Club newClub, decimal purchaseOption)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{16}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content = "{16}" + "{#phr_SoldBorrowedKickerNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + newClub.Name.ToString() + "}" + "{<br>}";
    content += "{#phr_BorrowedKickerReturnsNotificationContent2|" + GUIUtilities.ConvertDecimalToStringNoCents(purchaseOption) + "}";
    string salutationClosingContent = "{16}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText = "";
    data = new NotificationContainer(new NotificationData("SoldBorrowedKickerNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, actionButtonText, "", closeCallback), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Tells the user that a loaned kicker was bought from formerClub, with the purchase option
  /// amount added the same way.
  /// </summary>
  public void AddBoughtLoanKickerNotification(Kicker kicker, Club formerClub, decimal purchaseOption)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent      = "{16}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content                = "{16}" + "{#phr_BoughtLoanKickerNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + formerClub.Name.ToString() + "}" + "{<br>}";
    content += "{#phr_BorrowedKickerReturnsNotificationContent2|" + GUIUtilities.ConvertDecimalToStringNoCents(purchaseOption) + "}";
    string salutationClosingContent = "{16}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data           = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText       = "";
    data = new NotificationContainer(new NotificationData("BoughtLoanKickerNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, actionButtonText, "", closeCallback), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Tells the user that a kicker left for newClub, with the fee shown as a transfer fee when
  /// option is Purchase and as a lease sum for any other option.
  /// </summary>
  public void AddSuccessfulKickerTransferLeaseLeavingNotification(Kicker kicker, Club newClub, Kicker.TransferOption option, decimal cost)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{9}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content = "{9}" + "{#phr_TransferLeavingNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + newClub.Name.ToString() + "}" + "{<br>}" + "{<br>}";
    if (option == Kicker.TransferOption.Purchase)
    {
      // The phrase segment opened here is closed by the cost field appended below. For a purchase,
      // the tail reads {#phr_TransferAcquisitionNotificationContent4|#wrds_Transferfee|cost},
      // where cost is formatted without cents.
      content += "{#phr_TransferAcquisitionNotificationContent4|#wrds_Transferfee";
    }
    else
    {
      content += "{#phr_TransferAcquisitionNotificationContent4|#wrds_LeaseSum";
    }

    content += "|" + GUIUtilities.ConvertDecimalToStringNoCents(cost) + "}";

    string salutationClosingContent = "{9}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText = "";
    data = new NotificationContainer(new NotificationData("TransferLeavingNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, "", actionButtonText, closeCallback), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Announces an acquisition in three parts: the kicker and the club he comes from, a fixed second
  /// phrase, and the contract end date with the option's localization key. The fee line built the
  /// same way as in the leaving notice follows.
  /// </summary>
  public void AddSuccessfulKickerLeaseTransferAcquisitionNotification(Kicker kicker, Club lastClub, CalDate contractEndDate, Kicker.TransferOption option, decimal cost)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{9}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content = "{9}" + "{#phr_TransferAcquisitionNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + lastClub.Name.ToString() + "}" + "{<br>}" + "{<br>}";
    content += "{#phr_TransferAcquisitionNotificationContent2}" + "{<br>}";
    content += "{#phr_TransferAcquisitionNotificationContent3|" + contractEndDate.ToString("d") + "|#wrds_"
                  + LocalizationEnumExtensions.GetLocalizationKey(option) + "}" + "{<br>}";

    if (option == Kicker.TransferOption.Purchase)
    {
      content += "{#phr_TransferAcquisitionNotificationContent4|#wrds_Transferfee";
    }
    else
    {
      content += "{#phr_TransferAcquisitionNotificationContent4|#wrds_LeaseSum";
    }

    content += "|" + GUIUtilities.ConvertDecimalToStringNoCents(cost) + "}";

    string salutationClosingContent = "{9}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data           = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText       = "";
    data = new NotificationContainer(new NotificationData("TransferAcquisitionNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, actionButtonText, "", closeCallback), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  public void AddKickerContractExpiredNotification(Kicker kicker)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent        = "{16}"    + "{#wrds_Hello}{$ " + userOfGame.currentClub.Coach.FirstName + "}" + "{<br>}";
    // The end date comes from the current contract; without one, a default CalDate is formatted in
    // its place.
    string content                  = "{16}"    + "{#phr_KickerContractExpiredNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + (kicker.GetCurrentContract()?.GetEndDate().ToString("d") ?? new CalDate().ToString("d")) + "}" + "{<br>}";
    string salutationClosingContent = "{16}"    + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_HRDepartment}";

    NotificationContainer data           = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText       = "";
    data = new NotificationContainer(new NotificationData("ContractEnd", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, actionButtonText, "", closeCallback), InboxCategory.Team, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Replaces a loan-expiry message after a purchase. The old container is removed from its own
  /// day's list, and a fresh one built from the kicker's new state is filed under today. The
  /// container's DayID must still be a key in InboxItems, for example not already pruned by
  /// OnTurnStart.
  /// </summary>
  public void UpdateInboxAfterPurchase(Kicker kicker, NotificationContainer data)
  {
    GameManager.Instance.GetCurrentUser().InboxItems[data.DayID].Remove(data);
    AddExpiringLendKickerNotificationToInbox(kicker);
    // The weekly schedule's inbox list is refreshed only when the schedule exists and is active in
    // the hierarchy.
    if (GUIManager.Instance.WeeklySchedule != null && GUIManager.Instance.WeeklySchedule.gameObject.activeInHierarchy)
    {
      GUIManager.Instance.WeeklySchedule.UpdateInboxItems();
    }

    // The ticker's inbox is refreshed only when the home state machine is currently in the Ticker
    // state.
    if (SMUtils.Select<HomeGUIProcessor>().currentState.ID == StateIDs.Ticker)
    {
      StateMachines.GameMenuStates.HomeStates.ShowTicker.Instance.tickerRef.GetComponent<TickerView>().Inbox.UpdateInboxItems();
    }
    Debug.Log("Updating Inbox Item after deleting Item");

  }

  //Additional Kicker Notifications
  public void ShowExpiringContractWarningForKicker(Kicker kicker)
  {
    Debug.Log("<color=red> TransferContractHandler: Contracts running out: " + kicker.GetFullFormattedName() + "</color>");

    // Unlike the Add methods, nothing is filed in the inbox. A decision window is pushed, and its
    // text is the localized ContractRunoutBuyCheck phrase with XXX replaced by the kicker's
    // formatted name.
    GUIManager.Instance.PopUpMgr.PushPopUp(() =>
    {
      string warningTxt = SettingsService.Localization.GetLocalizedValue("ContractRunoutBuyCheck", LocalizationManager.Category.Phrases);
      warningTxt = warningTxt.Replace("XXX", kicker.GetFullFormattedName());
      GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.Localization.GetLocalizedValue("TransferDecision", LocalizationManager.Category.Words), warningTxt, () => {
        // Accepting sets up a buy negotiation for the current user's club, with this kicker and
        // today's timestamp, and then starts negotiations. Declining returns without doing
        // anything. The window is passed the ActThenDespawn call order.
        GameManager.Instance.NegotiationMgr.SetupKickerBuyNegotiation(GameManager.Instance.GetClubOfCurrentUser(), null,
              kicker, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), false, true, false
        );
        GameManager.Instance.NegotiationMgr.StartNegotiations();
      }, () => {
        return;
      }, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
    });
  }


  /// <summary>
  /// Tells the user that a kicker's contract was terminated, filed under Team with the spec sheet
  /// close callback and no action button.
  /// </summary>
  public void AddKickerWasDismissedNotification(Kicker kicker)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{18}" + "{#wrds_Hello}{$ }{$" + userOfGame.currentClub.Coach.FirstName + ",}" + "{<br>}";
    string content = "{18}"
      + "{#phr_KickerTerminationNotificationContent|<link='2'>"
      + kicker.FirstName
      + " "
      + kicker.LastName
      + "</link>}"
      + "{<br>}";
    string salutationClosingContent = "{18}"
      + "{#wrds_ClosingFormula}"
      + "{<br>}"
      + "{#wrds_HRDepartment}";

    NotificationContainer data = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText = "";
    data = new NotificationContainer(new NotificationData("ContractTermination", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, actionButtonText, "", closeCallback), InboxCategory.Team, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Confirms a loan of Amount, formatted without cents, under Finances. The DayID comes from
  /// currentDate, but the index still counts today's messages on the calendar, so the index matches
  /// that day only when currentDate is the calendar's current date.
  /// </summary>
  public void AddLoanApprovalNotificationToInbox(decimal Amount, CalDate currentDate)
  {
    User userOfGame                 = GameManager.Instance.GetCurrentUser();
    string salutationContent        = "{13}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content                  = "{13}" + "{#phr_LoanApproval|" + GUIUtilities.ConvertDecimalToStringNoCents(Amount) + "}" + "{<br>}";
    string salutationClosingContent = "{13}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_BankName}";

    NotificationContainer data      = new NotificationContainer(new NotificationData("LoanApproval", salutationContent, "", salutationClosingContent, currentDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.Finances, currentDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Confirms a pay-off of Amount under Finances. It takes the DayID from currentDate and the index
  /// from today's calendar count, just like the loan approval.
  /// </summary>
  public void AddPayOffNotificationToInbox(decimal Amount, CalDate currentDate)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{13}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content = "{13}" + "{#phr_PayOffNotification|" + GUIUtilities.ConvertDecimalToStringNoCents(Amount) + "}" + "{<br>}";
    string salutationClosingContent = "{13}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_BankName}";

    NotificationContainer data = new NotificationContainer(new NotificationData("PayOffTitle", salutationContent, "", salutationClosingContent, currentDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.Finances, currentDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Confirms a contract extension and shows the new end date, or a default CalDate when the kicker
  /// has no current contract. callback is null and the label is empty, so only the close callback
  /// is attached.
  /// </summary>
  public void AddSuccessfulRenegotiationNotificationToInbox(Kicker kicker)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent        = "{11}" + "{#wrds_Hello}{$ " + userOfGame.currentClub.Coach.FirstName + "}" + "{<br>}";
    string content                  = "{11}" + "{#phr_SuccessfulRenegotiationNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + (kicker.GetCurrentContract()?.GetEndDate().ToString("d") ?? new CalDate().ToString("d")) + "}";
    string salutationClosingContent = "{11}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_HRDepartment}";

    string actionButtonText       = "";

    UnityEngine.Events.UnityAction callback = null;
    NotificationContainer data           = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    data = new NotificationContainer(new NotificationData("ContractExtension", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, callback, actionButtonText, "", closeCallback), InboxCategory.Team, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Tells the user that a kicker left for newClub, with the same fee choice as the lease-leaving
  /// notice. It uses the {8} tag and a single line break before the fee line.
  /// </summary>
  public void AddSuccessfulKickerTransferLeavingNotification(Kicker kicker, Club newClub, Kicker.TransferOption option, decimal cost)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    NotificationContainer data = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string salutationContent = "{8}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content = "{8}" + "{#phr_TransferLeavingNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + newClub.Name.ToString() + "}" + "{<br>}";

    if (option == Kicker.TransferOption.Purchase)
    {
      content += "{#phr_TransferAcquisitionNotificationContent4|#wrds_Transferfee";
    }
    else
    {
      content += "{#phr_TransferAcquisitionNotificationContent4|#wrds_LeaseSum";
    }

    content += "|" + GUIUtilities.ConvertDecimalToStringNoCents(cost) + "}";

    string salutationClosingContent = "{8}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    string actionButtonText = "";
    data = new NotificationContainer(new NotificationData("TransferLeavingNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, "", actionButtonText, closeCallback), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Announces an acquisition with the same three-part body as the lease acquisition notice, but it
  /// also accepts a null lastClub.
  /// </summary>
  public void AddSuccessfulKickerTransferAcquisitionNotification(Kicker kicker, Club lastClub, CalDate contractEndDate, Kicker.TransferOption option, decimal cost)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{11}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    // A null lastClub is written as "-" in place of the club name.
    string lastClubName = lastClub != null ? lastClub.Name : "-";
    string content = "{11}" + "{#phr_TransferAcquisitionNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|" + lastClubName + "}" + "{<br>}" + "{<br>}";
    content += "{#phr_TransferAcquisitionNotificationContent2}" + "{<br>}";
    content += "{#phr_TransferAcquisitionNotificationContent3|" + contractEndDate.ToString("d") + "|#wrds_"
                  + LocalizationEnumExtensions.GetLocalizationKey(option) + "}" + "{<br>}";

    if (option == Kicker.TransferOption.Purchase)
    {
      content += "{#phr_TransferAcquisitionNotificationContent4|#wrds_Transferfee";
    }
    else
    {
      content += "{#phr_TransferAcquisitionNotificationContent4|#wrds_LeaseSum";
    }

    content += "|" + GUIUtilities.ConvertDecimalToStringNoCents(cost) + "}";

    string salutationClosingContent = "{11}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data           = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    string actionButtonText       = "";
    data = new NotificationContainer(new NotificationData("TransferAcquisitionNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, actionButtonText, "", closeCallback), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Announces that the transfer market has closed, under Transfermarket, dated with the calendar's
  /// current day.
  /// </summary>
  public void AddTransfermarketClosedNotification()
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent        = "{15}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content                  = "{15}" + "{#phr_TransfermarketClosedNotificationContent}" + "{<br>}";
    string salutationClosingContent = "{15}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data      = new NotificationContainer(new NotificationData("TransfermarketClosedNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.Transfermarket, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Announces that the transfer market closes soon. The message is filed under currentDate's
  /// timestamp, while the index still comes from today's calendar count.
  /// </summary>
  public void AddTransfermarketClosesIn5DaysNotification(CalDate currentDate)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent        = "{15}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content                  = "{15}" + "{#phr_TransfermarketClosesNotificationContent}" + "{<br>}";
    string salutationClosingContent = "{15}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data      = new NotificationContainer(new NotificationData("TransfermarketClosesNotificationTitle", salutationContent, "", salutationClosingContent, currentDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.Transfermarket, currentDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Announces that the transfer market opens. It is dated with currentDate, and its index comes
  /// from today's calendar count.
  /// </summary>
  public void AddTransfermarketOpensNotification(CalDate currentDate)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent        = "{15}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content                  = "{15}" + "{#phr_TransfermarketOpensNotificationContent}" + "{<br>}";
    string salutationClosingContent = "{15}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_LeagueAssociation}";

    NotificationContainer data      = new NotificationContainer(new NotificationData("TransfermarketOpens", salutationContent, "", salutationClosingContent, currentDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID), InboxCategory.Transfermarket, currentDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Confirms a scouting mission booking under Scouting. The body lists the booking data: target
  /// country, duration in days and traveling expenses without cents, followed by the camp's second
  /// phrase. The closing uses the same closing keys as the training camp notices.
  /// </summary>
  public void AddScoutMissionStartetNotification(ScoutMission mission, Scout scout)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{14}" + "{#phr_SalutationM}{$ " + userOfGame.currentClub.Coach.LastName + "}" + "{<br>}";
    string content = "{14}" + "{#phr_ScoutingBookingNotificationContent|" + scout.FirstName + " " + scout.LastName + "}" + "{<br>}";
    content += "{#wrds_BookingData}{$:}" + "{<br>}" + "{<br>}";
    content += "{#wrds_Country}{$ }";
    // A TargetCountryID of 0 or more is written as a {§id} segment, and any negative ID is shown
    // with the Global key instead.
    if (mission.TargetCountryID >= 0)
    {
      content += "{§" + mission.TargetCountryID.ToString() + "}" + "{<br>}";
    }
    else
    {
      content += "{#wrds_Global}" + "{<br>}";
    }
    content += "{#wrds_Duration}{$: " + mission.DurationInDays.ToString() + " }{#wrds_Days}{<br>}";
    content += "{#wrds_TravelingExpenses}{$: " + GUIUtilities.ConvertDecimalToStringNoCents(mission.Cost) + "}" + "{<br>}" + "{<br>}";
    content += "{#phr_TrainingsCampWelcomeContent2}";
    string salutationClosingContent = "{14}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{#wrds_TravelAgencyGosh}";

    NotificationContainer data      = null;
    // The scout's name, with a leading space, is passed as the third string argument after the
    // null callback, and the button type is None.
    string actionButtonText         = " " + scout.FirstName + " " + scout.LastName;
    data = new NotificationContainer(new NotificationData("ScoutingBookingNotificationTitle", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, "", actionButtonText, null, NotificationContainer.NotificationButtonType.None), InboxCategory.Scouting, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Reports a finished kicker scouting under Scouting. The body gives the kicker's name and the
  /// localization key of kicker.newPosition with a #wrds_ prefix, and the closing is signed with
  /// the scout's name.
  /// </summary>
  public void AddScoutingKickerCompleteNotification(Scout scout, Kicker kicker)
  {
    User userOfGame = GameManager.Instance.GetCurrentUser();
    string salutationContent = "{14}" + "{#wrds_Hello}{$ " + userOfGame.currentClub.Coach.FirstName + "}" + "{<br>}";
    string content = "{14}" + "{#phr_ScoutingKickerCompleteNotificationContent|<link='2'>" + kicker.FirstName + " " + kicker.LastName + "</link>|#wrds_"
                  + LocalizationEnumExtensions.GetLocalizationKey(kicker.newPosition) + "}";
    string salutationClosingContent = "{14}" + "{#wrds_ClosingFormula}" + "{<br>}" + "{$" + scout.FirstName + " " + scout.LastName + "}" + "{<br>}" + "{#wrds_Scout}";

    NotificationContainer data = null;
    UnityEngine.Events.UnityAction closeCallback = new UnityEngine.Events.UnityAction(() =>
    {
      GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { kicker });
    });

    // The kicker's name, with ": " in front, goes in as the third string argument, the same slot
    // the booking notice uses for the scout's name.
    string actionButtonText = ": " + kicker.FirstName + " " + kicker.LastName;
    data = new NotificationContainer(new NotificationData("Scouting", salutationContent, "", salutationClosingContent, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), 0, GameManager.Instance.GetCurrentUser().userID, null, "", actionButtonText, closeCallback), InboxCategory.Scouting, GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(userOfGame), GameManager.Instance.GetCurrentUser().userID, InboxMessageType.None, content);
    GameManager.Instance.InboxMgr.AddInboxData(data, userOfGame);
  }

  /// <summary>
  /// Coroutine started by the expiring-contract button. WaitUntil checks once per frame until the
  /// scheduler popup reference compares equal to null, which with Unity's object equality also
  /// holds once that object is destroyed. The message is then rebuilt: it comes back without a
  /// button if a date was scheduled, and with the button again otherwise.
  /// </summary>
  public IEnumerator UpdateInboxAfterScheduler(GameObject schedulerPopup, Kicker kicker, NotificationContainer data)
  {

    yield return new WaitUntil(() => schedulerPopup == null);
    // The DayID of data must still be a key in InboxItems when the popup closes. The replacement
    // is filed under today's date, which can differ from the original day.
    GameManager.Instance.GetCurrentUser().InboxItems[data.DayID].Remove(data);
    AddExpiringContractNotificationToInbox(kicker);
    if (GUIManager.Instance.WeeklySchedule != null && GUIManager.Instance.WeeklySchedule.gameObject.activeInHierarchy)
    {
      GUIManager.Instance.WeeklySchedule.UpdateInboxItems();
    }

    // As after a purchase, the ticker's inbox is refreshed only when the home state machine is in
    // the Ticker state.
    if (SMUtils.Select<HomeGUIProcessor>().currentState.ID == StateIDs.Ticker)
    {
      StateMachines.GameMenuStates.HomeStates.ShowTicker.Instance.tickerRef.GetComponent<TickerView>().Inbox.UpdateInboxItems();
    }
    Debug.Log("Updating Inbox Item after deleting Item");
  }
}
