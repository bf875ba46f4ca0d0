/*
 * Runs weekly training for every club except the current user's, and can record debug snapshots of
 * the results. CreateAIWeek builds one automated training week from fixed settings on Sundays, or
 * on its first call of a week if none exists yet. OnTurnEnd applies that one week to every AI
 * club's skill points, kicker skill progress and club variables, then trains each kicker. On
 * Sundays after the first game week, OnTurnStart applies skill loss. When the AI training debug
 * setting is on, a baseline is stored under week -1, and each Sunday's snapshot is compared with
 * the previous week's to show gains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static TrainingInfluences;

public class TrainingAITrainingHandler
{
    /// <summary>
    /// Snapshot of one kicker for one week. Each Gain field is the difference from the previous
    /// week's snapshot at the same list index, or 0 when that week has no snapshot.
    /// </summary>
    private struct DEBUG_KickerTrainingData
    {
        public string KickerName;

        public int Stamina;
        public int StaminaGain;

        public int Freshness;
        public int FreshnessGain;

        public int Motivation;
        public int MotivationGain;

        public TrainingInfluences.Type Status;
        public List<KickerSkills.SkillType> Skills;
    }

    /// <summary>
    /// Snapshot of one club for one week. PreviousClubSkillProgress is the previous week's
    /// dictionary, or the current one when there is none, so every difference comes out as zero.
    /// </summary>
    private struct DEBUG_ClubTrainingData
    {
        public string ClubName;

        public int Mood;
        public int MoodGain;

        public int Trust;
        public int TrustGain;

        public Dictionary<Clubs.Skills.ID, float> CurrentClubSkillProgress;
        public Dictionary<Clubs.Skills.ID, float> PreviousClubSkillProgress;
    }

    /// <summary>
    /// One week shared by all AI clubs and replaced by CreateAIWeek; OnTurnEnd uses whatever week
    /// was built last.
    /// </summary>
    private TrainingWeek aiTrainingWeek;
    private TrainingAutomationSettings aiAutomationSettings;

    private TrainingManager2 tm;

    /// <summary>
    /// Keyed by game week ID, with -1 holding the constructor's baseline. Each list follows the
    /// order of the cached kickerList and clubList, so index i means the same kicker or club in
    /// every week.
    /// </summary>
    private Dictionary<int, List<DEBUG_KickerTrainingData>> debug_weeklyKickerData = new Dictionary<int, List<DEBUG_KickerTrainingData>>();
    private Dictionary<int, List<DEBUG_ClubTrainingData>> debug_weeklyClubData = new Dictionary<int, List<DEBUG_ClubTrainingData>>();

    /// <summary>
    /// Filled once, so a kicker or club added to the data later never appears in the snapshots.
    /// </summary>
    private List<Kicker> kickerList;
    private List<Club> clubList;

    public TrainingAITrainingHandler()
    {
        tm = GameManager.Instance.TrainingMgr2;

        if (SettingsService.Instance.DebugAITraining)
        {
            // The week -1 baseline lets week 0 report real gains instead of zeros.
            UpdateDebugData_Clubs(-1);
            UpdateDebugData_Kickers(-1);
        }
    }

    public void OnTurnStart()
    {
        if (GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday)
        {
            foreach (Club club in GameManager.Instance.Data.Clubs.Values)
            {
                //if not current user team
                if (GameManager.Instance.GetClubOfCurrentUser() != club)
                {
                    // Skill loss is skipped while the game week ID is 0 or less.
                    if (tm.GetCurrentGameWeekID() > 0)
                    {
                        tm.SkillTraining.UpdateKickerSkillLoss(club);
                        tm.ClubSkillTraining.TryLoseSkillPoints(club);
                    }
                }
            }

            if (SettingsService.Instance.DebugAITraining)
            {
                // Runs after the loss steps, so the snapshot includes them.
                ShowDebugWindow();
            }
        }
    }

    /// <summary>
    /// On a Sunday, or when createImmediate is true, the week is rebuilt. On other days it is built
    /// only if none exists. For example, a first call on a Wednesday recurses once with true, which
    /// takes the first branch, and later Wednesday calls do nothing.
    /// </summary>
    public void CreateAIWeek(bool createImmediate = false)
    {
        //if its the start of a new week, generate the automation on sunday
        if (GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() == DayOfWeek.Sunday || createImmediate)
        {
            aiAutomationSettings = CreateRandomAutomationSettings();
            aiTrainingWeek = tm.Automation.GenerateAutomatedWeek(aiAutomationSettings, false, false, false);
        }
        //this fixes an issue with calendar tasks happening before OnWeekStart
        //basically create the ai automation the first time a calendar task runs
        else if(aiTrainingWeek == null && GameManager.Instance.Calendar.GetCurrentDate().GetDayOfWeek() != DayOfWeek.Sunday)
        {
            CreateAIWeek(true);
        }
    }

    public void OnTurnEnd()
    {
        // Clubs are matched by ID here, while OnTurnStart compares the club objects themselves.
        int currentUserClubID = GameManager.Instance.GetClubOfCurrentUser().ID;

        foreach (Club club in GameManager.Instance.Data.Clubs.Values)
        {
            if (currentUserClubID != club.ID)
            {
                //Complete the training units
                tm.ClubSkillTraining.TryGainSkillPoints(club, aiTrainingWeek);
                // Kicker skill progress depends only on the club; the steps before and after it
                // also take the shared week.
                tm.SkillTraining.UpdateKickerSkillTrainingProgress(club);
                tm.AttributeTraining.UpdateClubRelatedVariables(club, aiTrainingWeek);

                //do a training session for the club
                int kickerCount = club.Kickers.Count;
                // This local list hides the cached field of the same name. The count is read once
                // before the loop.
                List<Kicker> kickerList = club.Kickers;

                //make the kickers train
                for (int i = 0; i < kickerCount; i++)
                {
                    Kicker kicker = kickerList[i];
                    tm.AttributeTraining.TrainKicker(kicker, false);
                }
            }
        }
    }


    /// <summary>
    /// Returns the same fixed values on every call, so every AI club gets an identical week.
    /// </summary>
    private TrainingAutomationSettings CreateRandomAutomationSettings()
    {
        TrainingAutomationSettings settings = new TrainingAutomationSettings()
        {
            AutomationEnabled = true,
            DayValue = (int)DayOfWeek.Friday,
            UnitValue = 10,
            PersonalTrainingOption = 1,
            ConditionValue = 2,
            TechniqueValue = 2,
            PlayformValue = 2,
            PlaystyleValue = 2,
            RegenerationValue = 2
        };

        return settings;
    }

    private void ShowDebugWindow()
    {
        // Each gain is taken against the snapshot stored under the week ID minus one; if that key
        // is missing, the gains are zero.
        UpdateDebugData_Clubs(tm.GetCurrentGameWeekID());
        UpdateDebugData_Kickers(tm.GetCurrentGameWeekID());

        List<string> trainingUnits = new List<string>();
        trainingUnits.Add("Generated Training Week (AI Only)");
        foreach (TrainingUnit unit in aiTrainingWeek.GetAllTrainingUnitsInWeek())
        {
            trainingUnits.Add(unit.UnitType.ToString());
        }
        DeveloperDebugViews.ShowDebugDisplay(trainingUnits, tm);

        trainingUnits.Clear();

        trainingUnits.Add("Week: " + tm.GetCurrentGameWeekID().ToString() + " Attributes (AI Only, First 100 kickers in DB)");
        // Reads the first 100 entries of this week's kicker snapshot, in cached list order.
        for (int i = 0; i < 100; i++)
        {
            DEBUG_KickerTrainingData kickerTrainingData = debug_weeklyKickerData[tm.GetCurrentGameWeekID()][i];

            trainingUnits.Add("Kicker " + (i).ToString() + ": "
            + "\t\t\t\t Fresh: " + kickerTrainingData.Freshness.ToString() + " (" + kickerTrainingData.FreshnessGain.ToString() + ")"
            + " \t\t\t\t Stam: " + kickerTrainingData.Stamina.ToString() + " (" + kickerTrainingData.StaminaGain.ToString() + ")"
            + " \t\t\t\t Motivation: " + kickerTrainingData.Motivation.ToString() + " (" + kickerTrainingData.MotivationGain.ToString() + ")");

            trainingUnits.Add("");
        }
        DeveloperDebugViews.ShowDebugDisplay(trainingUnits, this);

        trainingUnits.Clear();

        trainingUnits.Add("Week: " + tm.GetCurrentGameWeekID().ToString() + " ClubSkills (AI Only, First 100 Clubs in DB)");
        // Reads the first ten entries of this week's club snapshot.
        for (int i = 0; i < 10; i++)
        {
            DEBUG_ClubTrainingData clubTrainingData = debug_weeklyClubData[tm.GetCurrentGameWeekID()][i];

            trainingUnits.Add("Club " + clubTrainingData.ClubName + ": "
            + "Mood: " + clubTrainingData.Mood.ToString() + " (" + clubTrainingData.MoodGain.ToString() + ")" + " \t "
            + "Trust: " + clubTrainingData.Trust.ToString() + " (" + clubTrainingData.TrustGain.ToString() + ")");

            foreach (KeyValuePair<Clubs.Skills.ID, float> clubSkill in clubTrainingData.CurrentClubSkillProgress)
            {
                //As we are showing skill progress (0 - 1 as 0 - 100%), convert back into a skill level (1-5)
                float skillProgressDifference = clubSkill.Value - clubTrainingData.PreviousClubSkillProgress[clubSkill.Key];
                // Unity rich-text colour tags mark the sign of the change: green for gain, red for
                // loss, white for none.
                string colorCode = skillProgressDifference > 0 ? "<color=green>" : skillProgressDifference < 0 ? "<color=red>" : "<color=white>";

                // Both the value and the change are scaled by 5. For example, progress 0.6 shows
                // as 3, and a change of 0.2 shows as 1.
                trainingUnits.Add(colorCode + clubSkill.Key.ToString() + ": "
                + (clubSkill.Value * 5f).ToString() + " (" + (skillProgressDifference * 5f).ToString() + ")</color>");
            }

            trainingUnits.Add("");
        }
        DeveloperDebugViews.ShowDebugDisplay(trainingUnits, this);
    }

    private void UpdateDebugData_Kickers(int weekID)
    {
        List<DEBUG_KickerTrainingData> debugData = new List<DEBUG_KickerTrainingData>();

        // Cached on the first call, so later weeks index the kickers in the same order as the
        // baseline.
        if (kickerList == null)
        {
            kickerList = GameManager.Instance.Data.Kickers.Values.ToList();
        }

        for (int i = 0; i < kickerList.Count; i++)
        {
            Kicker kicker = kickerList[i];
            // Only the skill types are recorded, not their levels.
            List<KickerSkills.SkillType> skills = new List<KickerSkills.SkillType>();

            foreach (KickerSkillObject skill in kicker.Skills.GetAllSkills())
            {
                skills.Add(skill.skillType);
            }

            // Gains subtract the previous week's entry at the same index i. For example, stamina
            // 70 now against 64 last week gives StaminaGain 6.
            DEBUG_KickerTrainingData debugKickerData = new DEBUG_KickerTrainingData()
            {
                KickerName = kicker.GetFullFormattedName(),
                Stamina = kicker.Stamina,
                StaminaGain = debug_weeklyKickerData.ContainsKey(weekID - 1) ? kicker.Stamina - debug_weeklyKickerData[weekID - 1][i].Stamina : 0,
                Freshness = kicker.Freshness,
                FreshnessGain = debug_weeklyKickerData.ContainsKey(weekID - 1) ? kicker.Freshness - debug_weeklyKickerData[weekID - 1][i].Freshness : 0,
                Motivation = kicker.Motivation,
                MotivationGain = debug_weeklyKickerData.ContainsKey(weekID - 1) ? kicker.Motivation - debug_weeklyKickerData[weekID - 1][i].Motivation : 0,
                Status = kicker.KickerStatus,
                Skills = skills,
            };

            debugData.Add(debugKickerData);
        }

        // Calling this twice for the same week replaces the earlier snapshot.
        debug_weeklyKickerData[weekID] = debugData;
    }

    private void UpdateDebugData_Clubs(int weekID)
    {
        List<DEBUG_ClubTrainingData> debugData = new List<DEBUG_ClubTrainingData>();

        if (clubList == null)
        {
            clubList = GameManager.Instance.Data.Clubs.Values.ToList();
        }

        // Loops over the live club count but indexes into the cached clubList.
        for (int i = 0; i < GameManager.Instance.Data.Clubs.Count; i++)
        {
            Club club = clubList[i];
            // The float progress values are copied into a new dictionary, so later training does
            // not change this snapshot. That is what lets the next week use this dictionary as its
            // previous progress.
            Dictionary<Clubs.Skills.ID, float> clubSkillsProgress = new Dictionary<Clubs.Skills.ID, float>();

            //gather all the club skill data
            foreach (KeyValuePair<Clubs.Skills.ID, ClubSkill> clubSkill in club.ClubSkills)
            {
                clubSkillsProgress.Add(clubSkill.Key, clubSkill.Value.Progress);
            }

            //collect club debug data
            DEBUG_ClubTrainingData debugClubData = new DEBUG_ClubTrainingData()
            {
                ClubName = club.Name,
                Mood = club.Mood,
                MoodGain = debug_weeklyClubData.ContainsKey(weekID - 1) ? club.Mood - debug_weeklyClubData[weekID - 1][i].Mood : 0,
                Trust = club.TeamTrust,
                TrustGain = debug_weeklyClubData.ContainsKey(weekID - 1) ? club.TeamTrust - debug_weeklyClubData[weekID - 1][i].Trust : 0,
                CurrentClubSkillProgress = clubSkillsProgress,
                PreviousClubSkillProgress = debug_weeklyClubData.ContainsKey(weekID - 1) ? debug_weeklyClubData[weekID - 1][i].CurrentClubSkillProgress : clubSkillsProgress,
            };

            debugData.Add(debugClubData);
        }

        // Calling this twice for the same week replaces the earlier snapshot.
        debug_weeklyClubData[weekID] = debugData;
    }

}
