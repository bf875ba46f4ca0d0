/*
 * Runs the user club's daily training cycle and answers training queries for the interface.
 * Initialize must run first: it builds the calculators, loads or defaults the main and U23 plans
 * and the editable week set, and fills kicker intensities and injury chances. OnTurnEnd trains
 * each main-squad and U23 kicker, rolls training injuries against the day's plan, gains club skill
 * points from both plans, may start a training event and runs AI training. On Saturdays it also
 * records the week's unit counts. OnTurnStart clears per-turn kicker snapshots. On Sundays it
 * resets and regenerates the short-term weeks and applies skill loss. The tactic progress getters
 * average club skill progress.
 */
using Enums.Medicine;
using Enums.Tactics.PlayStyle;
using Enums.Training;
using GameEvents;
using GameEvents.GameEventEnums;
using Inbox;
using Newtonsoft.Json;
using static StaffConfigs;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils;
using GameEventEnums = GameEvents.GameEventEnums;

/// <summary>
/// Until Initialize has set the initialized flag, OnTurnStart and OnTurnEnd log an exception and
/// return without training anyone.
/// </summary>
public class TrainingManager2 : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Filled from design data in Initialize; GetMatchKickerTrainingBonus turns a match rating into
    /// a multiplier through it.
    /// </summary>
    public MatchTrainingRatingBonus        MatchTrainingRating;
    /// <summary>
    /// Refers to the TrainingStatisticData held in game data, so weekly records written here are
    /// part of that data, not a private copy.
    /// </summary>
    public TrainingStatisticData           StatisticData;
    /// <summary>
    /// Filled during OnTurnEnd only when user training debugging is on, shown once after both
    /// squads are trained, then cleared so the next turn starts a fresh header.
    /// </summary>
    private List<string>                   debugStrings;
    private GameManager                    gm;
    /// <summary>
    /// Set as the last step of Initialize; the turn methods check it before doing any training.
    /// </summary>
    private bool                           initialized;
    /// <summary>
    /// Eight group chances copied from TrainingInfluences in Initialize and passed to the injury
    /// manager for every training injury.
    /// </summary>
    private InjuryManager.SeverityProbabilities injuryProbabilities;

    public TrainingAITrainingHandler   AITrainingHandler { get; private set; }

    public TrainingAttributeCalculator AttributeTraining { get; private set; }

    public TrainingCoTrainerAutomation Automation        { get; private set; }

    public TrainingClubSkillCalculator ClubSkillTraining { get; private set; }

    /// <summary>
    /// Comes from the save when loading succeeds, otherwise from the default week list; the U23
    /// plan below is always rebuilt from defaults.
    /// </summary>
    public TrainingPlan                CurrentTrainingPlan    { get; set; }
    public TrainingPlan                CurrentTrainingPlanU23 { get; set; }

    public TrainingSidePositionCalculator SidePositionTraining { get; private set; }

    public TrainingSkillCalculator     SkillTraining           { get; private set; }

    public TrainingCampManager         TrainingCampManager     { get; private set; }

    /// <summary>
    /// A live view of the game data dictionary keyed by kicker ID, so writes here change saved game
    /// data directly.
    /// </summary>
    public Dictionary<int, TrainingEnums.TrainingIntensities> TrainingIntensityPerKicker => GameManager.Instance.Data.TrainingIntensityPerKicker;

    /// <summary>
    /// Looked up again on every access, so a change of current user or club is seen at once.
    /// </summary>
    private Club UserClub => GameManager.Instance.GetClubOfCurrentUser();


    /// <summary>
    /// Counts the units of the main plan in the current season week. Every unit type in
    /// TrainingIDSystem.units starts at zero, so types absent from the week still report 0.
    /// Example: a week holding two Regeneration units and one Free unit yields Regeneration 2, Free
    /// 1 and 0 for the rest. OnTurnEnd passes this result to StartNewWeek each Saturday.
    /// </summary>
    public Dictionary<TrainingIDSystem.TrainingUnits, int> ComputeCountOfCompleteUnitsOfLastWeek()
    {
        int lastWeekID = GetCurrentGameWeekID();
        var output = new System.Text.StringBuilder();
        output.AppendLine($"Last Week: ID is {lastWeekID}");

        Dictionary<TrainingIDSystem.TrainingUnits, int> unitsWeek = new Dictionary<TrainingIDSystem.TrainingUnits, int>();

        // Seeding is required because the loop below uses +=, which needs the key; a unit type
        // missing from this list would throw there.
        foreach (TrainingIDSystem.TrainingUnits unit in TrainingIDSystem.units)
        {
            unitsWeek.Add(unit, 0);
        }

        foreach(TrainingUnit trainingUnit in CurrentTrainingPlan.GetAllTrainingUnitsFromWeek(lastWeekID))
        {
            unitsWeek[trainingUnit.UnitType] += 1;
        }

        foreach (var item in unitsWeek)
        {
            output.AppendLine($"{item.Key} : {item.Value}");
        }


        return unitsWeek;
    }

    public void CreateAndSetAutomatedWeek(TrainingAutomationSettings settings, bool immediate = false)
    {
        CurrentTrainingPlan.SetShortTermWeek(Automation.GenerateAutomatedWeek(settings, immediate, true, false));
    }


    public void CreateAndSetAutomatedWeekU23(TrainingAutomationSettings settings, bool immediate = false)
    {
        CurrentTrainingPlanU23.SetShortTermWeek(Automation.GenerateAutomatedWeek(settings, immediate, true, true));
    }

    /// <summary>
    /// Reads the stored per-week counts, where list index 0 holds week 1, so the current week ID
    /// must lie between 1 and the stored count. Example: week 5 reads index 4.
    /// </summary>
    public Dictionary<TrainingIDSystem.TrainingUnits, int> GetCountOfCompletedUnitsOfLastWeek()
    {
        int lastWeekID = GetCurrentGameWeekID();
        UnityEngine.Debug.Log("CURRENT GAME WEEK: " + lastWeekID.ToString() + "COUNT OF DICT: " + StatisticData.WeeklyTrainingUnitsCurrentSeason.Count.ToString());

        if (StatisticData.WeeklyTrainingUnitsCurrentSeason.Count > 0)
        {
            // The stored dictionary itself is returned, so callers that change it change the
            // statistics.
            return StatisticData.WeeklyTrainingUnitsCurrentSeason[lastWeekID - 1];
        }
        else
        {
            // With no stored weeks, the shared zero-filled dictionary is returned, not a copy.
            return emptyUnitsForWeek;
        }
    }

    /// <summary>
    /// Adds the per-week counts across the season by unit type. Example: week 1 has Free 2 and week
    /// 2 has Free 1, so the result has Free 3. Types that occur in no stored week are absent from
    /// the result, unlike the empty case, which lists every unit ID at zero.
    /// </summary>
    public Dictionary<TrainingIDSystem.TrainingUnits, int> GetCountOfCompletedUnitsOfSeason()
    {
        Dictionary<TrainingIDSystem.TrainingUnits, int> output = new Dictionary<TrainingIDSystem.TrainingUnits, int>();
        if (StatisticData.WeeklyTrainingUnitsCurrentSeason.Count > 0)
        {
            foreach (var weekUnits in StatisticData.WeeklyTrainingUnitsCurrentSeason)
            {
                foreach (var item in weekUnits)
                {
                    if (output.ContainsKey(item.Key))
                    {
                        output[item.Key] += item.Value;
                    }
                    else
                    {
                        output[item.Key] = item.Value;
                    }
                }
            }
        }
        else
        {
            return emptyUnitsForWeek;
        }

        return output;
    }

    /// <summary>
    /// Week number within the season taken from the calendar; the weekly statistics and skill-loss
    /// checks depend on it.
    /// </summary>
    public int GetCurrentGameWeekID()
    {
        return GameManager.Instance.Calendar.GetWeekNumberOfSeason();
    }

    /// <summary>
    /// Averages the progress of the club skills that back the selected pressing tactic; a tactic
    /// not listed returns 0.
    /// </summary>
    public float GetDefensivePressingTrainingProgress(PlayStyle playStyle)
    {
        float progress = 0f;
        switch (playStyle.SelectedDefensivePressingTactic)
        {
            case Enums.Tactics.PlayStyle.DefensivePressing.AttackPressing:
                float attackPressing = UserClub.ClubSkills[Clubs.Skills.ID.Pressing].Progress;
                float defenseOfOffense = UserClub.ClubSkills[Clubs.Skills.ID.DefenseOfOffense].Progress;
                progress = (attackPressing + defenseOfOffense) * 0.5f;
                break;
            case Enums.Tactics.PlayStyle.DefensivePressing.MiddlefieldPressing:
                float middlefieldPressing = UserClub.ClubSkills[Clubs.Skills.ID.Pressing].Progress;
                defenseOfOffense = UserClub.ClubSkills[Clubs.Skills.ID.DefenseOfOffense].Progress;
                float defensiveFormation = UserClub.ClubSkills[Clubs.Skills.ID.DefensiveFormation].Progress;
                // Multiplies by 0.33, not divides by 3, so three skills at progress 1.0 give 0.99,
                // not 1.0.
                progress = (middlefieldPressing + defenseOfOffense + defensiveFormation) * 0.33f;
                break;
            case Enums.Tactics.PlayStyle.DefensivePressing.DefensivePressing:
                float defensivePressing = UserClub.ClubSkills[Clubs.Skills.ID.Pressing].Progress;
                defensiveFormation = UserClub.ClubSkills[Clubs.Skills.ID.DefensiveFormation].Progress;
                progress = (defensivePressing + defensiveFormation) * 0.5f;
                break;
        }

        return progress;
    }

    /// <summary>
    /// Each turn-up tactic maps to one club skill; any other selection returns 0.
    /// </summary>
    public float GetDefensiveTurnUpTrainingProgress(PlayStyle playStyle)
    {
        float progress = 0f;
        switch (playStyle.SelectedDefensiveTurnUpTactic)
        {
            case Enums.Tactics.PlayStyle.DefensiveTurnUp.CounterPressing:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.PressingAgainst].Progress;
                break;

            case Enums.Tactics.PlayStyle.DefensiveTurnUp.PullBack:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.FallBack].Progress;
                break;
        }

        return progress;
    }

    /// <summary>
    /// Multiplies the rating bonus by a fifth of the kicker's talent and truncates toward zero.
    /// Example: talent 5 gives 1.0; a rating bonus of 1.5 gives 1.5, returned as 1.
    /// </summary>
    public int GetMatchKickerTrainingBonus(int kickerTalent, float currentRating)
    {
        float ratingBonus = MatchTrainingRating.GetRatingBonus(currentRating);
        float attributeIncrease = kickerTalent * 0.2f;

        return (int)(ratingBonus * attributeIncrease);
    }

    /// <summary>
    /// Flanks averages two skills; the other listed tactics read one skill each; an unlisted tactic
    /// returns 0.
    /// </summary>
    public float GetOffensiveOpponentHalfTrainingProgress(PlayStyle playStyle)
    {
        float progress = 0f;

        switch (playStyle.SelectedOffensiveOpponentHalfTactic)
        {
            case Enums.Tactics.PlayStyle.OffensiveOpponentHalf.Dribblings:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.Dribbling].Progress;
                break;

            case Enums.Tactics.PlayStyle.OffensiveOpponentHalf.ShortPasses:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.Pass].Progress;
                break;

            case Enums.Tactics.PlayStyle.OffensiveOpponentHalf.Flanks:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.Flanking].Progress + UserClub.ClubSkills[Clubs.Skills.ID.Header].Progress;
                progress *= 0.5f;
                break;

            case Enums.Tactics.PlayStyle.OffensiveOpponentHalf.AlwaysShoot:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.Shots].Progress;
                break;
        }

        return progress;
    }

    /// <summary>
    /// Reads one club skill for each own-half tactic; an unlisted tactic returns 0.
    /// </summary>
    public float GetOffensiveOwnHalfTrainingProgress(PlayStyle playStyle)
    {
        float progress = 0f;

        switch (playStyle.SelectedOffensiveOwnHalfTactic)
        {
            case Enums.Tactics.PlayStyle.OffensiveOwnHalf.SlowBuildUp:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.Running].Progress;
                break;

            case Enums.Tactics.PlayStyle.OffensiveOwnHalf.KeepThePaceDown:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.BallTechnique].Progress;
                break;

            case Enums.Tactics.PlayStyle.OffensiveOwnHalf.VerticalPlaying:

                progress = UserClub.ClubSkills[Clubs.Skills.ID.Flanking].Progress;
                break;
            case Enums.Tactics.PlayStyle.OffensiveOwnHalf.SecureOwnHalf:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.Shots].Progress;
                break;
        }

        return progress;
    }

    /// <summary>
    /// Direct attacks averages two skills, ball circulation reads one, and other selections return
    /// 0.
    /// </summary>
    public float GetOffensiveTurnUpTrainingProgress(PlayStyle playStyle)
    {
        float progress = 0f;

        switch (playStyle.SelectedOffensiveTurnUpTactic)
        {
            case Enums.Tactics.PlayStyle.OffensiveTurnUp.DirectAttack:
                float directAttacks = UserClub.ClubSkills[Clubs.Skills.ID.DirectAttacks].Progress;
                float wingPlay = UserClub.ClubSkills[Clubs.Skills.ID.WingPlay].Progress;
                progress = (directAttacks + wingPlay) * 0.5f;
                break;

            case Enums.Tactics.PlayStyle.OffensiveTurnUp.BallCirculation:
                progress = UserClub.ClubSkills[Clubs.Skills.ID.SavePlaymakingInDefense].Progress;
                break;
        }

        return progress;
    }

    /// <summary>
    /// Builds a new TrainingUnitData carrying only the type on each call, so the unit is not taken
    /// from any plan.
    /// </summary>
    public TrainingUnit GetUnitByType(TrainingIDSystem.TrainingUnits unitType)
    {
        TrainingUnitData trainingUnitData = new()
        {
            _unitType = unitType
        };

        return trainingUnitData.Unit;
    }

    /// <summary>
    /// Order matters: gm must be set before anything reads game data, and the intensity setup and
    /// StatisticData come after plan loading. The initialized flag is set last, so a throw partway
    /// through leaves the turn methods blocked.
    /// </summary>
    public void Initialize()
    {
        this.gm = GameManager.Instance;

        // Fills the shared zero dictionary that both count getters return when no weekly data
        // exists.
        foreach (var unit in TrainingIDSystem.UnitIDs)
        {
            emptyUnitsForWeek[unit] = 0;
        }

        AttributeTraining = new TrainingAttributeCalculator(gm, GameDesignData.TrainingInfluences);
        SkillTraining     = new TrainingSkillCalculator();
        ClubSkillTraining = new TrainingClubSkillCalculator();
        SidePositionTraining = new TrainingSidePositionCalculator();
        Automation        = new TrainingCoTrainerAutomation();
        AITrainingHandler = new TrainingAITrainingHandler();

        TrainingCampManager = gm.TrainingCampMgr;

        MatchTrainingRating = GameDesignData.Training.MatchTrainingRatingBoni;

        UserSettings usSettings = gm.GetCurrentUser().userSettings;
        // When loading reports failure, the main plan falls back to the default week list.
        if (!gm.TrainingSerialization.LoadTrainingPlanBasedOnSaveGame())
        {
            CurrentTrainingPlan = new TrainingPlan(GameDesignData.Training.DefaultFiftyTwoTrainingWeekList.WeekList);
        }
        // The U23 plan is not taken from the save and always starts from defaults.
        CurrentTrainingPlanU23 = new TrainingPlan(GameDesignData.Training.DefaultFiftyTwoTrainingWeekList.WeekList);

        // The week set named in the user settings is tried first; on failure the editable weeks
        // are replaced by copies of the defaults.
        if (!gm.TrainingSerialization.LoadTrainingWeekSet(usSettings.LastUsedWeekSetName))
        {
            SetEditableWeeksToDefault();
        }

        // The main squad's automation flag decides here for both squads; the U23 settings' own
        // flag is not checked.
        if (usSettings.TrainingAutomationSettings.AutomationEnabled)
        {
            CreateAndSetAutomatedWeek(usSettings.TrainingAutomationSettings);
            CreateAndSetAutomatedWeekU23(usSettings.U23TrainingAutomationSettings);
        }

        // Adds Hard for kickers missing from the intensity dictionary; it needs gm, which is set
        // above.
        SetupTrainingIntensitiesDictionary(TrainingIntensityPerKicker);

        StatisticData = this.gm.Data.TrainingStatisticData;

        TrainingInfluences ti = GameDesignData.TrainingInfluences;
        injuryProbabilities = new InjuryManager.SeverityProbabilities
        {
            Group1 = ti.Group1InjuryChance,
            Group2 = ti.Group2InjuryChance,
            Group3 = ti.Group3InjuryChance,
            Group4 = ti.Group4InjuryChance,
            Group5 = ti.Group5InjuryChance,
            Group6 = ti.Group6InjuryChance,
            Group7 = ti.Group7InjuryChance,
            Group8 = ti.Group8InjuryChance
        };

        initialized = true;

    }

    public bool IsTodayTrainingDay(TrainingPlan trainingPlan)
    {
        // A week with no days counts as no training. Otherwise today counts only if at least one
        // unit is not Free, Regeneration, Punishment, Matchplan or SocialEngagement.
        if (trainingPlan.GetActualTrainingWeekForUse().Days.Count == 0)
        {
            return false;
        }

        // Returns on the first unit that qualifies; a day with no units falls through to false.
        foreach (TrainingUnitData tud in trainingPlan.GetActualTrainingWeekForUse().GetCurrentTrainingDay().TrainingUnits)
        {
            var unit = tud.Unit;
            if (unit.UnitType != TrainingIDSystem.TrainingUnits.Free && unit.UnitType != TrainingIDSystem.TrainingUnits.Regeneration
                && unit.UnitType != TrainingIDSystem.TrainingUnits.Punishment && unit.UnitType != TrainingIDSystem.TrainingUnits.Matchplan && unit.UnitType != TrainingIDSystem.TrainingUnits.SocialEngagement)
            {
                return true;
            }
        }

        return false;
    }

    public void OnTurnEnd()
    {
        // This Sunday snapshot runs before the initialized check below, so it relies on
        // StatisticData already being set.
        if (this.gm.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday)
        {
            StatisticData.SaveCurrentKickerValues();
        }

        if (!initialized)
        {
            UnityEngine.Debug.LogException(new UnityEngine.UnassignedReferenceException("Training Manager was not Initialized properly! OnTurnEnd for Training did not proceed!"), this);
            return;
        }
        Club userClub = this.gm.GetClubOfCurrentUser();
        // The attribute calculator gets the club, weekday, both current weeks and the camp before
        // any TrainKicker call, which depends on them.
        AttributeTraining.UpdateUserClubID(userClub);
        AttributeTraining.UpdateCurrentDay(this.gm.Calendar.GetCurrentDate().GetDayOfWeek());
        AttributeTraining.UpdateClubRelatedVariables(userClub, CurrentTrainingPlan.GetActualTrainingWeekForUse(), CurrentTrainingPlanU23.GetActualTrainingWeekForUse(), TrainingCampManager.CurrentCamp);

        SkillTraining.UpdateKickerSkillTrainingProgress(null);
        // Computed once for the turn; each kicker's membership is passed as a flag to TrainKicker.
        List<Kicker> topEleven = ClubHelper.GetTopEleven(userClub);
        foreach (Kicker kicker in userClub.Kickers)
        {
            var trainingResult = AttributeTraining.TrainKicker(kicker, topEleven.Contains(kicker));
            // A roll is drawn for every kicker, even when training injuries are turned off. An
            // injury needs roll < chance. Example: chance 0.02 and roll 0.015 injure; roll 0.03
            // does not. The main plan decides whether today counts as training.
            float injuryRollResult = UnityEngine.Random.Range(0f, 1f);
            if (!SettingsService.Instance.DisableTrainingInjuries
                && !kicker.Injured
                && injuryRollResult < GameDesignData.TrainingInfluences.InjuryChanceDuringTraining
                && IsTodayTrainingDay(CurrentTrainingPlan))
            {
                Injury injury = GameManager.Instance.InjuryMgr.AddWeightedInjuryToKicker(kicker, injuryProbabilities, InjuryCause.Training);
                UnityEngine.Debug.LogWarning($"Training Injury | {kicker.GetFullFormattedName()} | {injury.LocalizedInjuryName} || Chance: {GameDesignData.TrainingInfluences.InjuryChanceDuringTraining * 100f}% | Rolled: {injuryRollResult * 100f}%");
            }

            if (SettingsService.Instance.DebugUserTraining)
            {
                // The header is added when the list is null or was cleared after the last display.
                if (debugStrings == null || debugStrings.Count <= 0)
                {
                    debugStrings = new List<string>() { $"User Kickers ({gm.Calendar.GetCurrentDate().GetDayOfWeek()})" };
                }

                debugStrings.Add($"{kicker.GetFullFormattedName()}: \t\t\t\t Stam: {kicker.Stamina} ({trainingResult.StaminaGain}) \t\t\t\t Fresh: {kicker.Freshness} ({trainingResult.FreshnessGain}) \t\t\t\t Mot: {kicker.Motivation} ({trainingResult.MotivationGain}) \t\t\t\t Status: {kicker.KickerStatus}");
                debugStrings.Add("");
            }
        }

        // The U23 squad is trained with the third flag set, and its injury check uses the U23
        // plan's day.
        foreach (Kicker kicker in userClub.GetKickers(Club.SquadType.U23))
        {
            var trainingResult = AttributeTraining.TrainKicker(kicker, topEleven.Contains(kicker), true);
            float injuryRollResult = UnityEngine.Random.Range(0f, 1f);
            if (!SettingsService.Instance.DisableTrainingInjuries
                && !kicker.Injured
                && injuryRollResult < GameDesignData.TrainingInfluences.InjuryChanceDuringTraining
                && IsTodayTrainingDay(CurrentTrainingPlanU23))
            {
                Injury injury = GameManager.Instance.InjuryMgr.AddWeightedInjuryToKicker(kicker, injuryProbabilities, InjuryCause.Training);
                UnityEngine.Debug.LogWarning($"Training Injury | {kicker.GetFullFormattedName()} | {injury.LocalizedInjuryName} || Chance: {GameDesignData.TrainingInfluences.InjuryChanceDuringTraining * 100f}% | Rolled: {injuryRollResult * 100f}%");
            }

            if (SettingsService.Instance.DebugUserTraining)
            {
                if (debugStrings == null || debugStrings.Count <= 0)
                {
                    debugStrings = new List<string>() { $"User Kickers ({gm.Calendar.GetCurrentDate().GetDayOfWeek()})" };
                }

                debugStrings.Add($"{kicker.GetFullFormattedName()}: \t\t\t\t Stam: {kicker.Stamina} ({trainingResult.StaminaGain}) \t\t\t\t Fresh: {kicker.Freshness} ({trainingResult.FreshnessGain}) \t\t\t\t Mot: {kicker.Motivation} ({trainingResult.MotivationGain}) \t\t\t\t Status: {kicker.KickerStatus}");
                debugStrings.Add("");
            }
        }

        // After display the list is emptied but kept, so the next turn's header check sees Count
        // 0.
        if (debugStrings != null)
        {
            DeveloperDebugViews.ShowDebugDisplay(debugStrings, this);

            debugStrings.Clear();
        }
        //Club Training
        ClubSkillTraining.TryGainSkillPoints(userClub, CurrentTrainingPlan);
        // Both plans feed skill points into the same club.
        ClubSkillTraining.TryGainSkillPoints(userClub, CurrentTrainingPlanU23);

        // Usually does nothing, because it returns early unless a 5 percent roll passes.
        HandleTrainingEvents();


        if (!SettingsService.Instance.DeactivateAITraining)
        {
            AITrainingHandler.CreateAIWeek();
            AITrainingHandler.OnTurnEnd();
        }

        // Saturday closes the week: the current week's unit counts go to the statistics, and a
        // psychologist report goes to the inbox only while such a staff member is employed.
        if (this.gm.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Saturday)
        {
            StatisticData.StartNewWeek(ComputeCountOfCompleteUnitsOfLastWeek());

            if (GameManager.Instance.StaffMgr.CheckForStaffMember(StaffType.Psychologist))
            {
                GameManager.Instance.InboxMgr.AddSportPsychologicalReportNotificationToInbox(GetSportPsychologicalContent());
            }
        }

    }

    /// <summary>
    /// Besides the guard, the steps run in order: camp update, snapshot clearing, Sunday plan reset
    /// and skill loss, youth training, AI turn start, then statistics. The Sunday inbox report
    /// comes after StatisticData.OnTurnStart.
    /// </summary>
    public void OnTurnStart()
    {
        if (!initialized)
        {
            UnityEngine.Debug.LogException(new UnityEngine.UnassignedReferenceException("Training Manager was not Initialized properly! OnTurnStart for Training did not proceed!"), this);
            return;
        }

        TrainingCampManager.OnTurnStart();

        // Snapshots from SaveKickerDataBeforeTraining last only until the next turn start.
        if (TempTrainingData.Count > 0)
        {
            TempTrainingData.Clear();
        }

        if (gm.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday)
        {
            // Both short-term weeks are reset first. The main one is then replaced only when
            // automation is on, while the U23 automated week is generated whatever its settings
            // say.
            CurrentTrainingPlan.SetShortTermWeekToCurrentWeek();
            CurrentTrainingPlanU23.SetShortTermWeekToCurrentWeek();

            if (gm.GetCurrentUser().userSettings.TrainingAutomationSettings.AutomationEnabled)
            {
                CreateAndSetAutomatedWeek(gm.GetCurrentUser().userSettings.TrainingAutomationSettings);
            }

            CreateAndSetAutomatedWeekU23(gm.GetCurrentUser().userSettings.U23TrainingAutomationSettings);

            // In week 0 no skill loss is applied.
            if (GetCurrentGameWeekID() > 0)
            {
                SkillTraining.UpdateKickerSkillLoss(null);
                ClubSkillTraining.TryLoseSkillPoints(gm.GetClubOfCurrentUser());
            }

            // Youth kickers train with true each Sunday and with false on the last day of each
            // month; both calls run when that day is a Sunday.
            gm.GetClubOfCurrentUser().GetYouthKickerManager().TrainYouthKickers(true);
        }

        if (DateTimeHelper.IsLastDayOfMonth(gm.Calendar.Today))
        {
            gm.GetClubOfCurrentUser().GetYouthKickerManager().TrainYouthKickers(false);
        }

        AITrainingHandler.OnTurnStart();

        if (SettingsService.Instance.DailySidePositionTraining)
        {
            // Uses the kicker at list index 5, so the user club needs at least six kickers when
            // this setting is on.
            SidePositionTraining.DEBUG_TrainKicker(gm.GetClubOfCurrentUser().Kickers[5], 2000, 1);
        }

        StatisticData.OnTurnStart();

        if (gm.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday)
        { 
            GameManager.Instance.InboxMgr.AddTrainingPerformanceNotificationToInbox(StatisticData);
        }

    }

    /// <summary>
    /// Stores stamina, freshness, motivation, strength and training for each kicker by ID. A
    /// repeated ID overwrites the earlier entry, null entries are logged and skipped, and
    /// everything is cleared at the next OnTurnStart.
    /// </summary>
    public void SaveKickerDataBeforeTraining(List<Kicker> targetTeam)
    {
        for (int i = 0; i < targetTeam.Count; i++)
        {
            if (targetTeam[i] == null)
            {
                UnityEngine.Debug.Log("There is a null Kicker in Lineup...");
                continue;
            }

            CampResultData.KickerTrainingData ktd = new()
            {
                Endurance = targetTeam[i].Stamina,
                Freshness = targetTeam[i].Freshness,
                Motivation = targetTeam[i].Motivation,
                Strength = targetTeam[i].Strength,
                Training = targetTeam[i].Training
            };

            if (TempTrainingData.ContainsKey(targetTeam[i].ID))
            {
                TempTrainingData[targetTeam[i].ID] = ktd;
            }
            else
            {
                TempTrainingData.Add(targetTeam[i].ID, ktd);
            }
        }

        UnityEngine.Debug.Log("<color=magenta> Added Kickers to OldData List </color>");
    }

    /// <summary>
    /// Replaces every entry whose week ID matches; with no match nothing is added.
    /// </summary>
    public void SetEditableWeek(TrainingIDSystem.TrainingWeeks weekID, TrainingWeek week)
    {
        for (int i = 0; i < EditableWeeks.Count; i++)
        {
            if (EditableWeeks[i].TrainingWeekID == weekID)
            {
                EditableWeeks[i] = week;
            }
        }
    }

    /// <summary>
    /// Instantiate clones each default asset, so later edits to editable weeks leave the design
    /// data untouched.
    /// </summary>
    public void SetEditableWeeksToDefault()
    {
        EditableWeeks.Clear();

        GameDesignData.Training.AllDefaultTrainingWeeks.ForEach(defWeek => EditableWeeks.Add(UnityEngine.Object.Instantiate(defWeek)));
    }

    /// <summary>
    /// Adds each match kicker's bonus to Training and checks for a strength step; matchAbortedState
    /// decides whether anyone is trained.
    /// </summary>
    public void TrainMatchKickers(MatchClubCache targetTeam, Club userClub, KeyValuePair<bool, int> matchAbortedState)
    {
        if (ShouldMatchKickersBeTrained(matchAbortedState))
        {
            foreach (MatchKickerCache kickerCache in targetTeam.MatchKickers.Values)
            {
                int trainingBonusStars = GetMatchKickerTrainingBonus(kickerCache.Kicker.Talent, kickerCache.currentRating);
                kickerCache.Kicker.Training += trainingBonusStars;
                CheckForKickerStrengthUpdate(kickerCache.Kicker);
            }
        }
    }
    
    /// <summary>
    /// At 100 or more, Strength rises by one and Training returns to 0, dropping any excess.
    /// Example: 98 plus 5 gives 103, so Strength goes up by 1 and Training becomes 0.
    /// </summary>
    private void CheckForKickerStrengthUpdate(Kicker kicker)
    {
        if (kicker.Training >= 100)
        {
            kicker.Strength += 1;
            kicker.Training = 0;
        }
    }

    /// <summary>
    /// Counts good and bad influences, leaving Injured and HomeSick out of both, and divides each
    /// count by the main squad size. A share above 0.3 becomes index 3; otherwise it is scaled by
    /// 10 and truncated. Example: 25 kickers with 4 good give 0.16, so index 1; 8 bad give 0.32, so
    /// index 3.
    /// </summary>
    private string GetSportPsychologicalContent()
    {
        float goodCondition = 0f;
        float badCondition = 0f;

        foreach (var kv in StatisticData.CurrentWeekTrainingInfluencePerKicker)
        {
            if (kv.Value == TrainingInfluences.Type.Fit || kv.Value == TrainingInfluences.Type.GoodMood || kv.Value == TrainingInfluences.Type.Motivated || kv.Value == TrainingInfluences.Type.Rested || kv.Value == TrainingInfluences.Type.WillPlay)
            {
                goodCondition++;
            }
            else if (kv.Value != TrainingInfluences.Type.Injured && kv.Value != TrainingInfluences.Type.HomeSick)
            {
                badCondition++;
            }
        }

        var percentGood = goodCondition / GameManager.Instance.GetClubOfCurrentUser().Kickers.Count;
        percentGood = percentGood > 0.3f ? 3 : percentGood * 10; //if more than 30% are in good condition this will always return 3(good)

        var percentBad = badCondition / GameManager.Instance.GetClubOfCurrentUser().Kickers.Count;
        percentBad = percentBad > 0.3f ? 3 : percentBad * 10; //if more than 30% are in bad condition this will always return 3(bad)

        var contentKeys =  new List<List<string>>{
                        //bad < 10%                          bad < 20%                        bad < 30%                       bad 30%-100%
            new(){ "#phr_SportPsychologyReportContent1010", "#phr_SportPsychologyReportContent1020", "#phr_SportPsychologyReportContent1030", "#phr_SportPsychologyReportContent10Over30" },//good < 10%
            new(){ "#phr_SportPsychologyReportContent2010", "#phr_SportPsychologyReportContent2020", "#phr_SportPsychologyReportContent2030", "#phr_SportPsychologyReportContent20Over30" },//good < 20%
            new(){ "#phr_SportPsychologyReportContent3010", "#phr_SportPsychologyReportContent3020", "#phr_SportPsychologyReportContent3030", "#phr_SportPsychologyReportContent30Over30" },//good < 30%
            new(){ "#phr_SportPsychologyReportContentOver3010", "#phr_SportPsychologyReportContentOver3020", "#phr_SportPsychologyReportContentOver3030", "#phr_SportPsychologyReportContentOver30Over30" }//good 30%-100%
        };

        var recommendationKeys = new List<string>();
        recommendationKeys.Add("#wrds_NoActionRequired");
        recommendationKeys.Add("#wrds_KeepWatching");
        recommendationKeys.Add("#wrds_ActionsRequired");
        recommendationKeys.Add("#wrds_ActionsUrgentlyRequired");

        // The row comes from the good share and the column from the bad share, both 0 to 3,
        // matching the 4 by 4 table above.
        var content = contentKeys[(int)percentGood][(int)percentBad];
        // The recommendation depends only on the bad share. It reuses the same 0 to 3 index as the
        // content column, so recommendationKeys must keep exactly four entries in rising order of urgency.
        var recommendation = recommendationKeys[(int)percentBad];

        // Joins brace-wrapped segments: the content key, a line break, the recommendation label, a
        // separator and the recommendation key.
        var message = "{" + content + "}{" + "<br>" + "}{" + "#wrds_Recommendation"+ "}{" + "$: "+ "}{" + recommendation + "}";

        return message;
    }

    private void HandleTrainingEvents()
    {
        if (GameManager.Instance.GetClubOfCurrentUser() == null)
        {
            return;
        }

        // Example: Random.value 0.03 continues, while 0.06 returns at once.
        if (UnityEngine.Random.value > 0.05f) return;

        // The shuffle changes which event type gets the first chance, and processing stops at the
        // first event that starts.
        var validEvents = GameEventEnums.EnumHelper.GetEventTypesByCategory(GameEventEnums.GameEventCategory.Training).Shuffle().ToList();
        var kickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;

        foreach (var evtType in validEvents)
        {
            var traitInfo = GameEventEnums.EnumHelper.GetRequiredTrait(evtType);

            // An event with no trait requirement gets a single roll.
            if (!traitInfo.HasValue)
            {
                if (GameEventScheduler.StartEvent_RNG(evtType.GetProbability(), evtType)) return;
                continue;
            }
            var (requiredTrait, negation) = traitInfo.Value;

            // With a trait requirement, each uninjured kicker who matches it adds one roll, so
            // more matching kickers mean more chances.
            foreach (var kicker in kickers)
            {
                if (kicker.Injured) continue;

                if (!kicker.HasTrait(requiredTrait, negation)) continue;

                if (GameEventScheduler.StartEvent_RNG(evtType.GetProbability(), evtType)) return;
            }
        }
    }

    /// <summary>
    /// Bounds are strict: a kicker with exactly 30 or 70 minutes matches none of the played-time
    /// presets. When MatchKicker or its Stats is null, the kicker counts only for NotPlayed.
    /// Injured kickers are never changed.
    /// </summary>
    public void SetTrainingIntensityForAllKickersByPlaytime(TrainingEnums.TrainingIntensityPresets intensityPreset, TrainingEnums.TrainingIntensities intensity)
    {
        foreach (var kicker in this.gm.GetClubOfCurrentUser().Kickers)
        {
            bool teamCondition = false;
            if (kicker.MatchKicker != null && kicker.MatchKicker.Stats != null)
            {
                teamCondition = intensityPreset switch
                {
                    TrainingEnums.TrainingIntensityPresets.Over70Minutes => kicker.MatchKicker.playedTime > 70,
                    TrainingEnums.TrainingIntensityPresets.Under30Minutes => kicker.MatchKicker.playedTime > 0 && kicker.MatchKicker.playedTime < 30,
                    TrainingEnums.TrainingIntensityPresets.In30To70MinuteRange => kicker.MatchKicker.playedTime > 30 && kicker.MatchKicker.playedTime < 70,
                    TrainingEnums.TrainingIntensityPresets.NotPlayed => kicker.MatchKicker.playedTime <= 0,
                    _ => false,
                };

            }
            else if (intensityPreset == TrainingEnums.TrainingIntensityPresets.NotPlayed)
            {
                // If match kicker is null, the player has not played
                teamCondition = true;
            }

            if (teamCondition && !kicker.Injured)
            {
                SetTrainingIntensityForKicker(kicker, intensity);
            }
        }
    }

    /// <summary>
    /// A kicker missing from the dictionary is logged and not added, so the intensity stays unset.
    /// </summary>
    public void SetTrainingIntensityForKicker(Kicker k, TrainingEnums.TrainingIntensities intensity)
    {
        if (TrainingIntensityPerKicker.ContainsKey(k.ID))
        {
            TrainingIntensityPerKicker[k.ID] = intensity;
        }
        else
        {
            UnityEngine.Debug.LogError("Can't set Intensity for kicker. Kicker not in TrainingManager2 'TrainingIntensityPerKicker' Dictionary. Not updated after Transfer?");
        }
    }

    /// <summary>
    /// Resolves the ID through the game data kicker lookup and forwards to the Kicker overload.
    /// </summary>
    public void SetTrainingIntensityForKicker(int kickerID, TrainingEnums.TrainingIntensities intensity)
    {
        SetTrainingIntensityForKicker(gm.Data.Kickers[kickerID], intensity);
    }

    private void SetupTrainingIntensitiesDictionary(Dictionary<int, TrainingEnums.TrainingIntensities> trainingIntensityDict)
    {
        // Only when the dictionary has fewer entries than known kickers are missing kickers set to
        // Hard. Intensities that already exist are kept.
        if (trainingIntensityDict != null && trainingIntensityDict.Count < gm.Data.Kickers.Count)
        {
            foreach (var kickerCarrierKVP in gm.Data.Kickers)
            {
                // Writes through the property, which is the same dictionary passed in from
                // Initialize. Example: 300 kickers and 298 entries add the two missing IDs.
                if (!TrainingIntensityPerKicker.ContainsKey(kickerCarrierKVP.Key))
                    TrainingIntensityPerKicker[kickerCarrierKVP.Key] = TrainingEnums.TrainingIntensities.Hard;
            }
        }
    }

    /// <summary>
    /// True when Key is true and Value is positive, or when Key is false and Value is negative; a
    /// Value of 0 always gives false.
    /// </summary>
    private bool ShouldMatchKickersBeTrained(KeyValuePair<bool, int> matchAbortedState)
    {
        if (matchAbortedState.Key)
        {
            if (matchAbortedState.Value > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (matchAbortedState.Value < 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Serialized with the manager; SetEditableWeeksToDefault replaces its whole contents, and
    /// SetEditableWeek swaps entries by week ID.
    /// </summary>
    [JsonProperty]
    public List<TrainingWeek> EditableWeeks = new();

    /// <summary>
    /// Per-turn snapshots keyed by kicker ID, filled by SaveKickerDataBeforeTraining and cleared by
    /// OnTurnStart.
    /// </summary>
    [JsonProperty]
    public Dictionary<int, CampResultData.KickerTrainingData> TempTrainingData = new();

    /// <summary>
    /// Filled with zero for every unit ID in Initialize and returned as-is by both count getters
    /// when no weekly data exists, so it is empty before Initialize.
    /// </summary>
    private Dictionary<TrainingIDSystem.TrainingUnits, int> emptyUnitsForWeek = new();


}
