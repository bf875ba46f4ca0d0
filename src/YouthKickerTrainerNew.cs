/*
 * Advances a youth kicker's training through random rolls. The weekly pass makes three rolls
 * scaled by a per-squad base chance, and each success adds one point to YouthTraining. At 100
 * points the kicker gains strength and an inbox message is posted, and there are small chances to
 * learn a main or side position. The monthly pass rolls out of 200 to add or remove skills and
 * traits. Youth trainer skills, the user's training focus and the academy and mentoring seats
 * multiply those odds. The user is captured once in the constructor, so all messages and settings
 * come from that user.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class YouthKickerTrainerNew
{
    private YouthKickerManager youthManager;
    User curUser;
    /// <summary>
    /// Percent chances indexed by the squad type's integer value; index 0 gives 100, and the
    /// fallback index 2 gives 75.
    /// </summary>
    List<int> basicChance = new List<int> { 100, 85, 75, 70, 60, 55, 50 };

    public YouthKickerTrainerNew(YouthKickerManager youthManager)
    {
        this.youthManager = youthManager;
        // The current user is read only here, so later changes of the current user do not reach an
        // existing trainer.
        curUser = GameManager.Instance.GetCurrentUser();
    }

    public void TrainKickerWeekly(Kicker kicker)
    {
        // A kicker with no squad type is treated as index 2, which gives a 75% base chance and a
        // 3% main-position chance below.
        int ykIndex = kicker.TryGetSquadType(out Club.SquadType squad) ? (int)squad : 2;
        int count = 0;

        // Random.Range with ints excludes the maximum, so the roll is 0 to 99; at index 0 this
        // first point is always awarded.
        if (UnityEngine.Random.Range(0, 100) < basicChance[ykIndex])
            count++;

        int trainingIntestity = CalculateTrainingIntesity(kicker);
        // Intensity is scaled by the base chance with integer division; for example, intensity 24
        // at base 75 gives 24*75/100 = 18, an 18% chance.
        if (UnityEngine.Random.Range(0, 100) < trainingIntestity * basicChance[ykIndex] / 100)
            count++;

        int trainingPerformance = CalculateTrainingPerformance(kicker);
        if (UnityEngine.Random.Range(0, 100) < trainingPerformance * basicChance[ykIndex] / 100)
            count++;

        // Each week adds 0 to 3 points.
        kicker.YouthTraining += count;

        if (kicker.YouthTraining >= 100)
        {
            // Subtracting instead of resetting keeps the overflow: 99 + 3 = 102 leaves 2 points
            // after the +8 strength.
            kicker.YouthTraining -= 100;
            kicker.Strength += 8;

            string mesBody1 = "{19}{#phr_SalutationM}{$ }{$" + curUser.currentClub.Coach.LastName + ",}{<br>}";
            string mesBody2 = "{19}{#phr_YouthKickerImprovementNotificationContent|" + kicker.FirstName + " " + kicker.LastName + "|" + StrengthSystemExtension.GetDisplayValue(kicker, CoreSystem.StrengthTypes.DefaultStrength) + "}{<br>}";
            string mesBody3 = "{19}{#wrds_ClosingFormula}{<br>}{#wrds_YouthDepartment}";

            Inbox.NotificationContainer mes = null;

            // The same date timestamp and current day index count are passed to both the inner
            // notification data and the container.
            CalDate tempDate = new CalDate(GameManager.Instance.Calendar.GetCurrentDate());
            mes = new Inbox.NotificationContainer(
                    new Inbox.NotificationData(
                    "YouthKickerUpgraded",
                    mesBody1, "", mesBody3,
                    tempDate.GetTimeStamp(),
                    GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(curUser), 0,
                    curUser.userID,
                    null, "", "", null,
                    Inbox.NotificationContainer.NotificationButtonType.None),
                    CoreSystem.InboxCategory.Other,
                    tempDate.GetTimeStamp(),
                    GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(curUser),
                    curUser.userID,
                    Inbox.InboxDataContainer.InboxMessageType.None,
                    mesBody2
            );

            GameManager.Instance.InboxMgr.AddInboxData(mes, curUser);
        }

        // The main-position chance is ykIndex + 1 percent, for example 3% at index 2. It applies
        // only when a training position is set that differs from the current main position.
        if (UnityEngine.Random.Range(0, 100) < ykIndex + 1)
            if (kicker.trainingPosition != Kicker.NewPositions.None && kicker.trainingPosition != kicker.newPosition)
            {
                kicker.LearnNewMainPosition(kicker.trainingPosition, kicker.newPosition);

                string mesBody1 = "{19}{#phr_SalutationM}{$ }{$" + curUser.currentClub.Coach.LastName + ",}{<br>}";
                string mesBody2 = "{19}{#phr_YouthKickerNewPositionNotificationContent|" + kicker.FirstName + " " + kicker.LastName + "|" + youthManager.InWhichYouthIsTheKicker(kicker) + "|#wrds_" + Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition) + "}{<br>}";
                string mesBody3 = "{19}{#wrds_ClosingFormula}{<br>}{#wrds_YouthDepartment}";

                Inbox.NotificationContainer mes = null;

                CalDate tempDate = new CalDate(GameManager.Instance.Calendar.GetCurrentDate());
                mes = new Inbox.NotificationContainer(
                        new Inbox.NotificationData(
                        "YouthKickerNewMainPosition",
                        mesBody1, "", mesBody3,
                        tempDate.GetTimeStamp(),
                        GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(curUser), 0,
                        curUser.userID,
                        null, "", "", null,
                        Inbox.NotificationContainer.NotificationButtonType.None),
                        CoreSystem.InboxCategory.Other,
                        tempDate.GetTimeStamp(),
                        GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(curUser),
                        curUser.userID,
                        Inbox.InboxDataContainer.InboxMessageType.None,
                        mesBody2
                );

                GameManager.Instance.InboxMgr.AddInboxData(mes, curUser);
            }

        // The 1% side-position roll is independent of squad type and of the main-position roll.
        if (UnityEngine.Random.Range(0, 100) < 1)
        {
            kicker.LearnNewSidePosition();
            Debug.Log("Youth Kicker " + kicker.GetFullFormattedName() + "learned a new side position");
        }

    }

    public void TrainKickerMonthly(Kicker kicker)
    {
        int ykIndex = kicker.TryGetSquadType(out Club.SquadType squad) ? (int)squad : 2;

        // Skills 
        StaffManager staffMgr = GameManager.Instance.StaffMgr;

        // Each of the three conditions below doubles the factors, so each can reach 8, an 8/200 =
        // 4% monthly chance.
        int addFactor = 1;
        int removeFactor = 1;

        if (staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer).Count > 0)
        {
            // Only the first listed youth trainer's skills count.
            Staff staff = staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer)[0];

            if (staff.HasSkill(StaffSkillIDs.SkillID.YouthTrainer_Expertise))
                addFactor *= 2;

            if (staff.HasSkill(StaffSkillIDs.SkillID.YouthTrainer_FootballSkills))
                removeFactor *= 2;
        }

        if (curUser.userSettings.SelectedYouthTrainingFocus == Enums.Tactics.YouthTrainingFocus.IndividualStrength)
        {
            addFactor *= 2;
            removeFactor *= 2;
        }

        if (youthManager.IsAssignedToAcademySeat(kicker))
        {
            addFactor *= 2;
            removeFactor *= 2;
        }

        // && binds tighter than ||, so this means merits < Talent, or Talent 1 with fewer than 2
        // merits; a talent-1 kicker can therefore reach 2 merits.
        if (kicker.Skills.GetAllMerits().Count < kicker.Talent || kicker.Talent == 1 && kicker.Skills.GetAllMerits().Count < 2)
            if (UnityEngine.Random.Range(0, 200) < addFactor)
            {
                KickerGeneratorHelper.AddNewPositiveSkill(kicker);
                Debug.Log("Added new skill for " + kicker.GetFullFormattedName() + " in youth " + ykIndex);
            }

        // The flaw-removal roll does not depend on the merit limit above.
        if (UnityEngine.Random.Range(0, 200) < removeFactor)
        {
            KickerGeneratorHelper.RemoveNewNegativeSkill(kicker);
            Debug.Log("Removed flaw for " + kicker.GetFullFormattedName() + " in youth " + ykIndex);
        }

        // Traits
        addFactor = 1;
        // Here removeFactor drives the chance of gaining a negative trait, and it is halved
        // instead of doubled. Integer division goes 4 → 2 → 1 → 0, so all three conditions
        // together stop negative traits entirely.
        removeFactor = 4;

        if (staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer).Count > 0)
        {
            Staff staff = staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer)[0];

            if (staff.HasSkill(StaffSkillIDs.SkillID.YouthTrainer_SocialCompetence))
                addFactor *= 2;

            if (staff.HasSkill(StaffSkillIDs.SkillID.YouthTrainer_Commitment))
                removeFactor /= 2;
        }

        if (curUser.userSettings.SelectedYouthTrainingFocus == Enums.Tactics.YouthTrainingFocus.CharacterTraining)
        {
            addFactor *= 2;
            removeFactor /= 2;
        }

        if (youthManager.IsAssignedToMentoringSeat(kicker))
        {
            addFactor *= 2;
            removeFactor /= 2;
        }

        // The else pairs with the inner null check. Without a mentor a random positive trait is
        // added; with one, the trait is drawn from the mentor's own traits.
        if (UnityEngine.Random.Range(0, 200) < addFactor)
            if (kicker.selectedMentor == null)
                KickerGeneratorHelper.AddNewPositvieTrait(kicker);
            else
            {
                KickerTraitObject[] traits = kicker.selectedMentor.Traits.ToArray();
                KickerGeneratorHelper.AddPositvieTraitFromList(kicker, traits, true);
            }

        if (UnityEngine.Random.Range(0, 200) < removeFactor)
            KickerGeneratorHelper.AddNewNegativeTrait(kicker);
    }

    /// <summary>
    /// Sums flat bonuses. For example, Balanced focus (5) plus an academy seat (5) plus a trainer
    /// of talent 3 (6) plus academy stage 2 (8) gives 24.
    /// </summary>
    int CalculateTrainingIntesity(Kicker kicker)
    {
        int bonus = 0;

        if (curUser.userSettings.SelectedYouthTrainingFocus == Enums.Tactics.YouthTrainingFocus.Balanced)
            bonus += 5;

        else if (curUser.userSettings.SelectedYouthTrainingFocus == Enums.Tactics.YouthTrainingFocus.PlayingStrength)
            bonus += 10;

        if (youthManager.IsAssignedToAcademySeat(kicker))
            bonus += 5;

        if (youthManager.IsAssignedToMentoringSeat(kicker))
            bonus += 5;

        StaffManager staffMgr = GameManager.Instance.StaffMgr;
        staffMgr.CheckForStaffMember(StaffConfigs.StaffType.YouthTrainer);

        if (staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer).Count > 0)
        {
            Staff staff = staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer)[0];

            bonus += (staff.Talent * 2);

            if (staff.HasSkill(StaffSkillIDs.SkillID.YouthTrainer_Organisation))
                bonus += 10;
        }

        bonus += GetYouthStageIntensity();

        return bonus;
    }

    /// <summary>
    /// Maps the youth academy building stage to an intensity bonus: 0→0, 1→5, 2→8, 3→10. Any other
    /// stage adds nothing.
    /// </summary>
    int GetYouthStageIntensity()
    {
        Club userClub = GameManager.Instance.GetClubOfCurrentUser();
        int youthStage = userClub.Stadium.Buildings[StadiumSpace.Stadium.BuildingID.YouthAcademy].CurrentStage;

        switch (youthStage)
        {
            case 0:
                return 0;
            case 1:
                return 5;
            case 2:
                return 8;
            case 3:
                return 10;
            default:
                return 0;
        }
    }


    /// <summary>
    /// Talent times 10 plus twice the youth budget value. For example, talent 3 and budget 10 give
    /// 50, which at base 75 is a 37% chance.
    /// </summary>
    int CalculateTrainingPerformance(Kicker kicker)
    {
        int performance = 0;

        performance += kicker.Talent * 10;

        performance += youthManager.youthBudgetValue * 2;

        return performance;
    }
}
