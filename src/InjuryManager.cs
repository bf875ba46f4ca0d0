using System;
using System.Collections.Generic;
using System.Linq;
using Enums;
using Enums.Medicine;
using Enums.Training;
using static EventDefinitions;
using Language.Name;
using UnityEngine;
using UnityEngine.Events;
using Utils.CodeUtils.Language_Extensions;
using Utils.ExtensionMethods;
using Debug = UnityEngine.Debug;

/// <summary>
/// Tracks injured and build-up kickers by ID, sets durations, and raises events that create notices
/// and pop-ups.
/// </summary>
public class InjuryManager
{
    #region Events and Static Access

    /// <summary>
    /// Stored on GameManager, so it can be null until Instantiate runs.
    /// </summary>
    public static InjuryManager Instance
    {
        get { return GameManager.Instance.InjuryMgr; }
    }

    /// <summary>
    /// KickerID and Injury
    /// </summary>
    public Dictionary<int, Injury> InjuredKickers = new Dictionary<int, Injury>();

    /// <summary>
    /// KickerID and Injury
    /// </summary>
    public Dictionary<int, Injury> BuildUpKickers = new Dictionary<int, Injury>();

    public List<MedicalNotification> NotificationList = new List<MedicalNotification>();

    /// <summary>
    /// Kicker and Injury
    /// </summary>
    public UnityEvent<Kicker, Injury> OnKickerInjured;

    /// <summary>
    /// Kicker and Injury
    /// </summary>
    public UnityEvent<Kicker, Injury> OnKickerHealed;

    public UnityEvent<Kicker> OnKickerStartedBuildUp;
    public UnityEvent<Kicker> OnKickerBecameInvalid;
    
    private MedicalConfigs medicalConfigs;
    private CalendarManager calendarManager;
    private StaffManager staffManager;
    private StadiumManager stadiumManager;
    #endregion

    #region Public Methods
    private InjuryManager()
    {
    }

    /// <summary>
    /// Create an InjuryManager Instance
    /// </summary>
    /// <returns></returns>
    public static InjuryManager Instantiate()
    {
        if(Instance == null) {
            GameManager.Instance.InjuryMgr = new InjuryManager();
        }

        // Runs on every call, so calling Instantiate again recreates all four events and drops
        // listeners added elsewhere.
        Instance.Initialize();

        return Instance;
    }

    /// <summary>
    /// Initialization method for InjuryManager class.
    /// </summary>
    private void Initialize()
    {
        medicalConfigs = GameDesignData.Medicine;

        OnKickerInjured = new UnityEvent<Kicker, Injury>();
        OnKickerHealed = new UnityEvent<Kicker, Injury>();
        OnKickerStartedBuildUp = new UnityEvent<Kicker>();
        OnKickerBecameInvalid = new UnityEvent<Kicker>();

        // Notice listeners are added before pop-up listeners, so the notice is recorded before the
        // pop-up is spawned.
        SetupNotificationListeners();

        OnKickerInjured.AddListener((k, i) => { 
            SpawnMessagePopUp(k, i, Enums.Medicine.MessageType.Injured);
        });
        OnKickerStartedBuildUp.AddListener(k => {
            SpawnMessagePopUp(k, null, Enums.Medicine.MessageType.BuildUp);
        });
        OnKickerHealed.AddListener((k, i) => { 
            SpawnMessagePopUp(k, i, Enums.Medicine.MessageType.Healed);
        });
        OnKickerBecameInvalid.AddListener(k => { Debug.LogWarning(k.GetFullFormattedName(true) + " became an invalid! Has invalid handling been implemented yet?"); });
    }

    /// <summary>
    /// This is called from GameManager on Turn_Starting event
    /// </summary>
    public void OnTurnStart()
    {
        // Build-up intensity is reapplied each turn, overriding any change made to these kickers
        // since the last turn.
        foreach(int id in BuildUpKickers.Keys) {
            GameManager.Instance.TrainingMgr2.SetTrainingIntensityForKicker(id, TrainingEnums.TrainingIntensities.BuildUp);
        }
    }

    /// <summary>
    /// This is called from GameManager on Turn_Ending Event
    /// </summary>
    public void OnTurnEnd()
    {
        // iterate over the injuredKickers' injuries
        // if the injury end date is reached
        // remove the kicker, archive the injury, call OnHealed( k )
        if(InjuredKickers != null && InjuredKickers.Count > 0) {
            // Iterates backwards by index because RemoveInjuryFromKicker removes entries while the
            // loop is running; ElementAt makes each step linear in size.
            for(int i = InjuredKickers.Count - 1; i >= 0; i--) {
                KeyValuePair<int, Injury> kv = InjuredKickers.ElementAt(i);
                if(GameManager.Instance.Calendar.GetCurrentDate() >= kv.Value.EndDate) {
                    // Invalidity is rolled only once, when the end date is reached.
                    RemoveInjuryFromKicker(kv.Key, InvalidityCheck(kv.Value));
                }
            }
        }

        if(BuildUpKickers != null && BuildUpKickers.Count > 0) {
            for(int i = BuildUpKickers.Count - 1; i >= 0; i--) {
                KeyValuePair<int, Injury> kv = BuildUpKickers.ElementAt(i);
                if(GameManager.Instance.Calendar.GetCurrentDate() >= kv.Value.EndDateIncludingBuildUp) {
                    kv.Value.IsArchived = true;
                    GameManager.Instance.Data.Kickers[kv.Key].InBuildUp = false;
                    GameManager.Instance.TrainingMgr2.SetTrainingIntensityForKicker(kv.Key, TrainingEnums.TrainingIntensities.Normal);
                    // Build-up ends without any event, so no notice or pop-up is created for the
                    // return to normal training.
                    BuildUpKickers.Remove(kv.Key);
                }
            }
        }
    }

    /// <summary>
    /// returns a Dictionary with all injured kickers
    /// </summary>
    /// <returns></returns>
    public Dictionary<Kicker, Injury> GetAllInjuredKickers()
    {
        // Throws if an ID in InjuredKickers is no longer present in Data.Kickers.
        return InjuredKickers.ToDictionary(x => GameManager.Instance.Data.Kickers[x.Key], x => x.Value);
    }

    /// <summary>
    /// Returns a Dictionary with all injured Kickers
    /// </summary>
    /// <returns></returns>
    public Dictionary<Kicker, Injury> GetAllInjuredKickers(Club kickerClub)
    {
        return InjuredKickers.Where(x => GameManager.Instance.Data.Kickers[x.Key].CurrentClub == kickerClub).ToDictionary(x => GameManager.Instance.Data.Kickers[x.Key], x => x.Value);
    }

    public Dictionary<Kicker, Injury> GetAllInjuredKickers(Kicker kicker)
    {
        return GetAllInjuredKickers(kicker.CurrentClub);
    }

    /// <summary>
    /// Returns a Dictionary of all injured Kickers of the User's Club
    /// </summary>
    /// <returns></returns>
    public Dictionary<Kicker, Injury> GetAllInjuredUserKickers()
    {
        return GetAllInjuredKickers(GameManager.Instance.GetClubOfCurrentUser());
    }

    /// <summary>
    /// Give a Kicker a specific injury.<br/>
    /// Nothing will happen if the Kicker already has an Injury.
    /// </summary>
    /// <param name="targetKicker">kicker that gets the injury</param>
    /// <param name="injury">type of injury as Injury instance</param>
    /// <param name="cause">cause of injury</param>
    /// <returns></returns>
    public Injury AddSpecificInjuryToKicker(Kicker targetKicker, Injury injury, InjuryCause cause, bool invokeInjuryEvent = true)
    {
        // A kicker who is already injured keeps the existing injury; the new one is ignored and
        // the old one is returned.
        if(targetKicker == null) {
            return null;
        }
        if(targetKicker.Injury != null) {
            return targetKicker.Injury;
        }
        if(!UpdateReferences()) {
            Debug.LogException(new System.NullReferenceException("Stadium-, Staff-, CalendarManager or UserClub is/are NULL!"));
            return null;
        }
        // A preset StartDate keeps its EndDate as given; only an undated injury gets today's date
        // and a rolled duration.
        if(injury.StartDate == (CalDate)null)
        {
            injury.StartDate = calendarManager.GetCurrentDate();
            injury.EndDate = CalculateInjuryEndDate(injury);
        }

        injury.InjuryCause = cause;
        targetKicker.Injury = injury;

        if(targetKicker.CurrentClub == GameManager.Instance.GetClubOfCurrentUser()) {
            // Only the user's lineup is updated; AI clubs keep injured kickers in their lineups.
            targetKicker.CurrentClub.Coach.PlayStyle.SelectedLineUp.RemoveKicker(targetKicker);
        }

        // The indexer overwrites rather than throws if the ID is already present.
        InjuredKickers[targetKicker.ID] = injury;

        if(invokeInjuryEvent)
            OnKickerInjured.Invoke(targetKicker, injury);

        return injury;
    }

    /// <summary>
    /// Apply a specific injury to the target kicker
    /// </summary>
    /// <param name="targetKicker">kicker that should receive the injury</param>
    /// <param name="injury">Injury as InjuryID</param>
    /// <param name="cause">cause of injury</param>
    /// <returns></returns>
    public Injury AddSpecificInjuryToKicker(Kicker targetKicker, Enums.Medicine.InjuryID injury, InjuryCause cause, bool invokeInjuryEvent = true)
    {
        return AddSpecificInjuryToKicker(targetKicker, medicalConfigs.GetInjuryByType(injury), cause, invokeInjuryEvent);
    }

    /// <summary>
    /// Add a random Injury to targetKicker. Cause and StartDate can be forced through parameters.
    /// </summary>
    /// <param name="targetKicker">kicker that receives the injury</param>
    /// <param name="cause">Cause of injury</param>
    /// <param name="matchInjury">limit initial pool to injuries with 'MatchInjury' == true <br/> => either all or no match injuries are selected</param>
    /// <param name="randomStartDate">true: A random StartDate is set for the injury</param>
    /// <param name="invokeInjuryEvend">true: invokes Kicker InjuryEvent</param>
    /// <returns>Instance of applied injury</returns>
    public Injury AddRandomInjuryToKicker(Kicker targetKicker, InjuryCause? cause = null, bool matchInjury = false, bool randomStartDate = false, bool invokeInjuryEvend = true)
    {
        List<Injury> injuryPool = medicalConfigs.GetInjuryList(matchInjury);

        // Throws if the pool is empty; Range's upper bound is exclusive, so every index is valid.
        Injury wantedInjury = injuryPool[UnityEngine.Random.Range(0, injuryPool.Count)];
        if(randomStartDate) {
            if(!UpdateReferences()) {
                Debug.LogException(new System.NullReferenceException("Stadium-, Staff-, CalendarManager or UserClub is/are NULL!"));
                return null;
            }
            // A random start date falls 1 to 355 days after today, because the int upper bound of
            // Range is exclusive.
            wantedInjury.StartDate = new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddDays(UnityEngine.Random.Range(1, 356)), EventDefinitions.Season.None);
            wantedInjury.EndDate = CalculateInjuryEndDate(wantedInjury);
        }
        // A random cause uses enum values 0, 1 and 2 only.
        cause = cause ?? (InjuryCause)UnityEngine.Random.Range(0, 3);

        return AddSpecificInjuryToKicker(targetKicker, wantedInjury, cause.Value, invokeInjuryEvend);
    }

    /// <summary>
    /// Add a random injury based on <see cref="SeverityProbabilities"/> probabilities. Each probability has to be between 0 and 1.<br/>
    /// Optional Match Injury flag adds an additional layer calculation to either stay in Match Injuries or exclude them
    /// </summary>
    /// <param name="targetKicker">Kicker that should receive the injury</param>
    /// <param name="probabilities">Probabilities</param>
    /// <param name="cause">injury cause</param>
    /// <param name="matchInjury">forces all injuries to be Match Injuries</param>
    /// <returns>Instance of applied injury</returns>
    public Injury AddWeightedInjuryToKicker(Kicker targetKicker, SeverityProbabilities probabilities, InjuryCause cause, bool matchInjury = false, bool invokeInjuryEvent = true)
    {
        if(targetKicker == null) {
            return null;
        }
        // Checks Injured here, while the other overload checks Injury != null.
        if(targetKicker.Injured) {
            return targetKicker.Injury;
        }

        List<InjurySeverity> tickets = ProbabilitiesToTickets(probabilities);

        // Each ticket is one percentage point; e.g. Group1 0.3 and Group2 0.7 gives 30 tickets for
        // severity 1 and 70 for severity 2. If all probabilities are zero there are no tickets and
        // this throws.
        InjurySeverity wantedSeverity = tickets[UnityEngine.Random.Range(0, tickets.Count)];
        // Throws if no injury matches the drawn severity.
        List<Injury> injuryPool = medicalConfigs.GetInjuriesBySeverity(wantedSeverity, matchInjury, false);
        Injury wantedInjury = injuryPool[UnityEngine.Random.Range(0, injuryPool.Count)];

        return AddSpecificInjuryToKicker(targetKicker, wantedInjury, cause, invokeInjuryEvent);
    }

    /// <summary>
    /// Remove an injury from a kicker.
    /// </summary>
    /// <param name="targetKicker">Kicker that the injury gets removed from</param>
    /// <param name="makeInvalid">true: invokes the OnInvalid event instead of OnHealed. Default is OnHealed event is invoked.</param>
    /// <param name="skipBuildUp">true: calculates severity to decide if Kicker gets a Build-Up state after healing</param>
    public void RemoveInjuryFromKicker(Kicker targetKicker, bool makeInvalid = false, bool skipBuildUp = false)
    {
        // Only kickers whose Injury is set can be removed; InjuredKickers is not cleaned up on
        // this path.
        if(targetKicker.Injury == null) {
            Debug.LogWarning("Kicker Injury was not set up properly. Injury added outside of InjuryManager? Injury:" + (targetKicker.Injury == null ? "null" : targetKicker.Injury.LocalizedInjuryName) + " | Injured? " + targetKicker.Injured.ToString());
            return;
        }
        if(!makeInvalid) {
            // if severity is at least severe then give build up
            if(targetKicker.Injury.Severity > InjurySeverity.Medium && !skipBuildUp) //critical, severe or broken
            {
                targetKicker.InBuildUp = true;
                BuildUpKickers[targetKicker.ID] = targetKicker.Injury;
                GameManager.Instance.TrainingMgr2.SetTrainingIntensityForKicker(targetKicker.ID, TrainingEnums.TrainingIntensities.BuildUp);
                OnKickerStartedBuildUp.Invoke( targetKicker );
            } 
            else {
                OnKickerHealed.Invoke( targetKicker, targetKicker.Injury );
            }
        } 
        else {
            OnKickerBecameInvalid.Invoke(targetKicker);
        }

        // History keeps at most 50 entries, dropping the oldest first.
        targetKicker.InjuryHistory.Add(targetKicker.Injury);
        if(targetKicker.InjuryHistory.Count > 50) {
            targetKicker.InjuryHistory.RemoveAt(0);
        }

        // An injury in build-up stays unarchived until OnTurnEnd archives it at
        // EndDateIncludingBuildUp.
        targetKicker.Injury.IsArchived = !targetKicker.InBuildUp;
        targetKicker.Injury = null;
        targetKicker.Invalid = makeInvalid;

        if(InjuredKickers.ContainsKey(targetKicker.ID)) {
            InjuredKickers.Remove(targetKicker.ID);
        }
    }

    /// <summary>
    /// Wrapper method that calls RemoveInjuryFromKicker( Kicker ) method.
    /// </summary>
    /// <param name="targetKickerID"></param>
    /// <param name="makeInvalid">true: invokes the OnInvalid event instead of OnHealed. Default is OnHealed event is invoked.</param>
    /// <param name="skipBuildUp">true: calculates severity to decide if Kicker gets a Build-Up state after healing</param>
    public void RemoveInjuryFromKicker(int targetKickerID, bool makeInvalid = false, bool skipBuildUp = false)
    {
        RemoveInjuryFromKicker(GameManager.Instance.Data.Kickers[targetKickerID], makeInvalid, skipBuildUp);
    }

    /// <summary>
    /// true: Kicker should be invalid
    /// </summary>
    /// <param name="inj">Injury to check for chance of Invalidity</param>
    /// <returns></returns>
    public bool InvalidityCheck(Injury inj)
    {
        if(inj.ChanceOfInvalidity <= 0) {
            return false;
        }

        // Range(0f, 1f) can return 1, so a chance of 1 or more always succeeds.
        return UnityEngine.Random.Range(0f, 1f) < inj.ChanceOfInvalidity;
    }

    public Tuple<string, string> GetLocalizedEventMessage(Kicker targetKicker, Injury injury, Enums.Medicine.MessageType mType)
    {
        string titleST;
        string messageST;

        switch(mType) {
            case Enums.Medicine.MessageType.Injured:
                titleST = "Injury_InjuryTitle";
                messageST = "Injury_InjuryMessage";
                break;
            case Enums.Medicine.MessageType.Healed:
                titleST = "Injury_HealTitle";
                messageST = "Injury_HealMessage";
                break;
            case Enums.Medicine.MessageType.BuildUp:
                titleST = "Injury_BuildUpTitle";
                messageST = "Injury_BuildUpMessage";
                break;
            case Enums.Medicine.MessageType.Invalid:
                Debug.LogError("Invalidity messages not in loca! Nothing in GDD");
                return new Tuple<string, string>("Not Implemented", "Invalidity messages not in loca! Nothing in GDD");
            default:
                titleST = "Injury_InjuryTitle";
                messageST = "Injury_InjuryMessage";
                break;
        }

        string title = SettingsService.GetLocalizedText(titleST, LocalizationManager.Category.Phrases);
        // Picks variant 1, 2 or 3 of the message key, e.g. "Injury_HealMessage2".
        int v = UnityEngine.Random.Range(1, 4);
        string message = SettingsService.GetLocalizedText(messageST + v, LocalizationManager.Category.Phrases)
            .Replace("XXX", targetKicker.GetFullFormattedName(false))
            .Replace("YYY", injury == null ? "" : injury.LocalizedInjuryName);

        return new Tuple<string, string>(title, message);
    }

    /// <summary>
    /// Callers never pass cause, so the default Training lets every event produce a pop-up.
    /// </summary>
    public void SpawnMessagePopUp(Kicker targetKicker, Injury injury, Enums.Medicine.MessageType mType, InjuryCause cause = InjuryCause.Training)
    {
        if(cause != InjuryCause.Training) {
            Debug.LogError("PopUp for 'Match' and 'Other' not implemented. Design only describes Training PopUp.");
            return;
        }

        Tuple<string, string> messages = GetLocalizedEventMessage(targetKicker, injury, mType);

        GUIManager.Instance.PopUpMgr.SpawnWarningWindowInfo(messages.Item1, messages.Item2, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn, null);
    }
    #endregion

    #region Loading
    /// <summary>
    /// Kickers not present in Data.Kickers are skipped. A running injury is set on the kicker, an
    /// expired one with build-up time left goes into build-up, and the rest are archived.
    /// </summary>
    public void AddDeserializedInjuryToKicker(int id, Injury inj)
    {
        Kicker k = GameManager.Instance.Data.Kickers.ContainsKey(id) ? GameManager.Instance.Data.Kickers[id] : null;
        if(k == null) {
            return;
        }

        if(inj.RemainingDurationInDays > 0) {
            k.Injury = inj;
        }
        else if(inj.RemainingDurationInDaysIncludingBuildUp > 0) {
            k.InBuildUp = true;
            BuildUpKickers[id] = inj;
        }
        else if(!inj.IsArchived) {
            inj.IsArchived = true; //fix for older saves
        }

        k.InjuryHistory.Add(inj);

        // Only a running injury is tracked as injured; a build-up injury is kept out of
        // InjuredKickers.
        if(!inj.IsArchived && !k.InBuildUp) {
            InjuredKickers[id] = inj;
        }
    }
    #endregion

    #region Private Methods
    public Injury CreateInjury(InjuryID type, CalDate startDate, CalDate endDate, InjuryCause cause)
    {
        // The same Injury instance is changed if GetInjuryByType returns a shared object, so its
        // dates would also change elsewhere.
        Injury i = GameDesignData.Medicine.GetInjuryByType(type);

        i.StartDate = startDate;
        i.EndDate = endDate;

        i.InjuryCause = cause;

        return i;
    }

    public Injury CreateInjury(int typeID, long startDate, long endDate, int causeID)
    {
        Injury i = GameDesignData.Medicine.GetInjuryByType((InjuryID)typeID);

        i.StartDate = new CalDate(startDate, EventDefinitions.Season.None);
        i.EndDate = new CalDate(endDate, EventDefinitions.Season.None);

        i.InjuryCause = (InjuryCause)causeID;
        return i;
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Fetches managers lazily and caches them once found; returns false while any of them is still
    /// missing.
    /// </summary>
    private bool UpdateReferences()
    {
        if(stadiumManager == null) {
            stadiumManager = GameManager.Instance.StadiumMgr;
        }
        if(staffManager == null) {
            staffManager = GameManager.Instance.StaffMgr;
        }
        if(calendarManager == null) {
            calendarManager = GameManager.Instance.Calendar;
        }
        return stadiumManager != null && staffManager != null && calendarManager != null;
    }

    private void SetupNotificationListeners()
    {
        OnKickerInjured.AddListener((k, i) => { AddNotification(Enums.Medicine.MessageType.Injured, k, i.StartDate, i.InjuryID, i.InjuryCause); });
        OnKickerHealed.AddListener((k, i) => { AddNotification(Enums.Medicine.MessageType.Healed, k, GameManager.Instance.Calendar.GetCurrentDate(), i.InjuryID, i.InjuryCause); });
        OnKickerStartedBuildUp.AddListener(k => { AddNotification(Enums.Medicine.MessageType.BuildUp, k, GameManager.Instance.Calendar.GetCurrentDate()); });
    }

    private MedicalNotification AddNotification(Enums.Medicine.MessageType type, Kicker k, CalDate notificationDate, InjuryID? i = null, InjuryCause? cause = null)
    {
        // Notices are only kept for the user's club; other clubs get an unstored empty notice.
        if(k.CurrentClub != GameManager.Instance.GetClubOfCurrentUser())
            return new MedicalNotification();
        if(type == Enums.Medicine.MessageType.Injured) {
            if(!i.HasValue || !cause.HasValue) {
                Debug.LogException(new System.NullReferenceException("Notification of type 'MessageType.Injured' requires an InjuryID and Cause. BOTH cannot be NULL in this case! Message Type: " + type.ToString() + " | InjuryID: " + i.ToString() + " | " + (cause == null ? "NULL" : cause.ToString())));
                return new MedicalNotification();
            }
        }
        MedicalNotification notification = new MedicalNotification()
        {
            NotificationType = type,
            NotificationDate = notificationDate,
            KickerID = k.ID,
            InjuryID = i,
            InjuryCause = cause
        };
        NotificationList.Add(notification);
        // The list keeps at most 50 notices, dropping the oldest first.
        if(NotificationList.Count > 50) {
            NotificationList.RemoveAt(0);
        }
        return notification;
    }

    /// <summary>
    /// Converts each probability to x amount of tickets. Total ticket amount is 100. Injuries are added by drawing a single ticket.
    /// </summary>
    /// <param name="probabilities"></param>
    /// <returns></returns>
    private List<InjurySeverity> ProbabilitiesToTickets(SeverityProbabilities probabilities)
    {
        List<InjurySeverity> tickets = new List<InjurySeverity>();

        float[] probabilitiesAsArray = new float[] {	probabilities.Group1,
                                                        probabilities.Group2,
                                                        probabilities.Group3,
                                                        probabilities.Group4,
                                                        probabilities.Group5,
                                                        probabilities.Group6,
                                                        probabilities.Group7,
                                                        probabilities.Group8
                                                    };

        for(int i = 0; i < probabilitiesAsArray.Length; i++) {
            if(probabilitiesAsArray[i] > 1) {
                Debug.LogWarning("Probabilities should be in a 0-1 Range! If this was not an error (Chance = 1.2f == 120%), please modify this check to include higher ranges.");
            }
            int v = Mathf.RoundToInt(probabilitiesAsArray[i] * 100);
            for(int p = 0; p < v; p++) {
                tickets.Add((InjurySeverity)(i + 1));
            }
        }

        tickets = tickets.Shuffle().ToList();

        return tickets;
    }

    private CalDate CalculateInjuryEndDate(Injury inj)
    {
        // Max is inclusive. Example: 20 days, a doctor bonus of 0.25 takes 5 off (15), then a
        // hospital bonus of 0.2 takes 3 off (12).
        int durationInDays = UnityEngine.Random.Range(inj.MinDurationInDays, inj.MaxDurationInDays + 1);
        durationInDays -= Mathf.RoundToInt((durationInDays * GetStaffDurationModifier(inj.Category)));
        // The building reduction is applied to the already reduced value, so the two bonuses
        // compound rather than add.
        durationInDays -= Mathf.RoundToInt((durationInDays * GetBuildingModifier()));

        return new CalDate(inj.StartDate.AddDays(durationInDays), EventDefinitions.Season.None);
    }

    private float GetStaffDurationModifier(InjuryCategory injCat)
    {
        // Without any doctor no reduction applies. With several matching doctors only the first
        // one's first modifier counts; modifiers are not added together.
        if(!staffManager.CheckForStaffMember(StaffConfigs.StaffType.Doctor, -1)) {
            return 0f;
        }
        else {
            float durationBonus = 0f;
            List<Staff> doctorsList = new List<Staff>();
            doctorsList = staffManager.GetStaffMembers(StaffConfigs.StaffType.Doctor);
            switch(injCat) {
                case InjuryCategory.General: {
                    foreach(Staff d in doctorsList) {
                        if(d.HasSkill(StaffSkillIDs.SkillID.Doctor_Specialist_GeneralMedicine)) {
                            durationBonus = d.GetSkillModifiers(StaffSkillIDs.SkillID.Doctor_Specialist_GeneralMedicine)[0];
                            break;
                        }
                    }
                    break;
                }
                case InjuryCategory.Tendon: {
                    foreach(Staff d in doctorsList) {
                        if(d.HasSkill(StaffSkillIDs.SkillID.Doctor_Specialist_Tendons)) {
                            durationBonus = d.GetSkillModifiers(StaffSkillIDs.SkillID.Doctor_Specialist_Tendons)[0];
                            break;
                        }
                    }
                    break;
                }
                case InjuryCategory.Muscle: {
                    foreach(Staff d in doctorsList) {
                        if(d.HasSkill(StaffSkillIDs.SkillID.Doctor_Specialist_Muscles)) {
                            durationBonus = d.GetSkillModifiers(StaffSkillIDs.SkillID.Doctor_Specialist_Muscles)[0];
                            break;
                        }
                    }
                    break;
                }
                case InjuryCategory.Bone: {
                    foreach(Staff d in doctorsList) {
                        if(d.HasSkill(StaffSkillIDs.SkillID.Doctor_Specialist_Bones)) {
                            durationBonus = d.GetSkillModifiers(StaffSkillIDs.SkillID.Doctor_Specialist_Bones)[0];
                            break;
                        }
                    }
                    break;
                }
                default: {
                    durationBonus = 0f;
                    break;
                }
            }
            return durationBonus;
        }
    }

    private float GetBuildingModifier()
    {
        // Uses the user's stadium even when the injured kicker plays for another club.
        return stadiumManager.UserStadium.GetCurrentHospitalStage().InjuryDurationReductionBonus;
    }
    #endregion

    #region Helper Classes and Data Containing Objects
    public struct SeverityProbabilities
    {
        public float Group1;
        public float Group2;
        public float Group3;
        public float Group4;
        public float Group5;
        public float Group6;
        public float Group7;
        public float Group8;
    }
    #endregion
}
