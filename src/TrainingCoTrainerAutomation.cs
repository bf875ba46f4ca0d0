/*
 * Builds an automated training week from the user's automation settings. The day and unit counts
 * are checked first, and any failure returns the untouched empty week. It then places each
 * aspect's default unit in its configured slot and spreads the remaining units over the week's
 * days with AssignUnitsToSlotsInDays. Last, it picks a personal training kicker from a dropdown
 * index with GetPersonalTrainingKicker and can copy that kicker into the current or the next week
 * of the user's plan.
 */
using System.Collections.Generic;
using System.Linq;
using static TrainingIDSystem;

public class TrainingCoTrainerAutomation
{

    public TrainingWeek GenerateAutomatedWeek(TrainingAutomationSettings userSettings, bool immediate = false, bool updateLongTermPersonalTrainingKicker = true, bool isU23 = false)
    {
        //TrainingWeek that will be returned after generation.
        var resultTw = GameManager.Instance.TrainingMgr2.CurrentTrainingPlan.GetEmptyTrainingWeek();

        TrainingManager2 trainingManager = GameManager.Instance.TrainingMgr2;
        // isU23 only chooses which plan receives the kicker update. The returned week always
        // starts as an empty week taken from the senior CurrentTrainingPlan.
        TrainingPlan userTrainingPlan = isU23 ? trainingManager.CurrentTrainingPlanU23 : trainingManager.CurrentTrainingPlan;
        TrainingConfigs configs = GameDesignData.Training;
        //Catch error cases which should never happen anyway.

        // Wrong dayValue
        if (userSettings.DayValue > configs.MaxAutomatedTrainingDays)
        {
            // Every validation failure still returns a week object, never null, so callers can use
            // the result without a null check.
            UnityEngine.Debug.LogError("Day Amount exceeds max days defined in GDD (6)! Generated empty week!");
            return resultTw;
        }

        //Wrong unitValue
        if (userSettings.UnitValue > configs.MaxAutomatedTrainingUnitsSixDays)
        {
            UnityEngine.Debug.LogError("Unit Amount exceeds max units defined in GDD (15)! Generated empty week!");
            return resultTw;
        }

        // The five aspect counts must fit within UnitValue. For example, with UnitValue 10, counts
        // of 3+3+2+2+2 = 12 are rejected, while 3+3+2+1+1 = 10 pass.
        if (userSettings.ConditionValue + userSettings.TechniqueValue + userSettings.PlaystyleValue + userSettings.PlayformValue + userSettings.RegenerationValue > userSettings.UnitValue)
        {
            UnityEngine.Debug.LogError("Sum of all units exceeds passed unitAmount! unitAmount must always be >= sum of all units! Should be handled through UI (Sliders in LongTermView)");
            return resultTw;
        }

        //Now start generating the week.      
        if (userSettings.ConditionValue > 0)
        {
            var conditionSetting = configs.AutomationSettings.GetDefaultSettings(TrainingAspects.Condition);
            // A default unit is placed only if its slot is still Free. Placement runs in the order
            // condition, playform, playstyles, regeneration, so when two defaults share a slot the
            // earlier aspect keeps it. Technique has no default placement.
            if(resultTw.GetTrainingDay(conditionSetting.Day).TrainingUnits[conditionSetting.Slot].Unit.UnitType ==  TrainingUnits.Free)
            {
                resultTw.SetUnitInDay(conditionSetting.Day, conditionSetting.Slot, conditionSetting.Unit);
            }            
        }

        if (userSettings.PlayformValue > 0)
        {
            var playformSetting = configs.AutomationSettings.GetDefaultSettings(TrainingAspects.Playform);
            if (resultTw.GetTrainingDay(playformSetting.Day).TrainingUnits[playformSetting.Slot].Unit.UnitType == TrainingUnits.Free)
            {
                resultTw.SetUnitInDay(playformSetting.Day, playformSetting.Slot, playformSetting.Unit);
            }    
        }

        if (userSettings.PlaystyleValue > 0)
        {
            var playstylesSetting = configs.AutomationSettings.GetDefaultSettings(TrainingAspects.Playstyles);
            if (resultTw.GetTrainingDay(playstylesSetting.Day).TrainingUnits[playstylesSetting.Slot].Unit.UnitType == TrainingUnits.Free)
            {
                resultTw.SetUnitInDay(playstylesSetting.Day, playstylesSetting.Slot, playstylesSetting.Unit);
            }
        }

        if (userSettings.RegenerationValue > 0)
        {
            var regenerationSetting = configs.AutomationSettings.GetDefaultSettings(TrainingAspects.Regeneration);
            if (resultTw.GetTrainingDay(regenerationSetting.Day).TrainingUnits[regenerationSetting.Slot].Unit.UnitType == TrainingUnits.Free)
            {
                resultTw.SetUnitInDay(regenerationSetting.Day, regenerationSetting.Slot, regenerationSetting.Unit);
            }
        }

        if (userSettings.ConditionValue > 0)
        {            
            // The count is reduced by one to allow for the default unit above. A ConditionValue of
            // 3 therefore asks for 2 more units from the ordered list.
            AssignUnitsToSlotsInDays(resultTw, configs.AutomationSettings.GetOrderedListOfUnits(TrainingAspects.Condition), userSettings.DayValue, userSettings.ConditionValue - 1);
        }

        if (userSettings.TechniqueValue > 0)
        {            
            // Technique passes its full value because no default unit was placed for it.
            AssignUnitsToSlotsInDays(resultTw, configs.AutomationSettings.GetOrderedListOfUnits(TrainingAspects.Technique), userSettings.DayValue, userSettings.TechniqueValue);
        }

        if (userSettings.PlayformValue > 0)
        {
            AssignUnitsToSlotsInDays(resultTw, configs.AutomationSettings.GetOrderedListOfUnits(TrainingAspects.Playform), userSettings.DayValue, userSettings.PlayformValue - 1);
        }

        if (userSettings.PlaystyleValue > 0)
        {
            AssignUnitsToSlotsInDays(resultTw, configs.AutomationSettings.GetOrderedListOfUnits(TrainingAspects.Playstyles), userSettings.DayValue, userSettings.PlaystyleValue - 1);
        }

        if (userSettings.RegenerationValue > 0)
        {
            AssignUnitsToSlotsInDays(resultTw, configs.AutomationSettings.GetOrderedListOfUnits(TrainingAspects.Regeneration), userSettings.DayValue, userSettings.RegenerationValue - 1);
        }

        resultTw.CustomWeekName = "AutomatedWeek";
        // The kicker may be null, for example when every kicker is injured or no kicker fits the
        // chosen position.
        resultTw.SetKickerInSpecialTraining(GetPersonalTrainingKicker(userSettings.PersonalTrainingOption));

        // In case an immediate change is done, we should also update the current state of the training plan.
        if (updateLongTermPersonalTrainingKicker && immediate)
        {                        
            // An immediate change writes the kicker into the current week even when it is null,
            // which clears that week's kicker. Otherwise only a non-null kicker is written, and it
            // goes to the next game week (current ID + 1).
            userTrainingPlan.GetCurrentTrainingWeek().SetKickerInSpecialTraining(resultTw.GetKickerInSpecialTraining());
        }
        else if (updateLongTermPersonalTrainingKicker && resultTw.GetKickerInSpecialTraining() != null)
        {            
            userTrainingPlan.GetTrainingWeek(trainingManager.GetCurrentGameWeekID() + 1).SetKickerInSpecialTraining(resultTw.GetKickerInSpecialTraining());
        }

        return resultTw;
    }

    /// <summary>
    /// unitList is read in order by a running index, so it needs at least unitAmount entries.
    /// </summary>
    private void AssignUnitsToSlotsInDays(TrainingWeek week, List<TrainingUnit> unitList, int dayAmount, int unitAmount)
    {
        int currentUnitSlot = 0;
        int currentUnitIndex = 0;

        //Avoid game freezes due to slot 30 iterations. Shouldn't happen though due to the previous checks
        int malfunctionAvoidance = 0;

        // The fill goes slot by slot: slot 0 across all allowed days, then slot 1, then slot 2.
        // For example, with dayAmount 3, unitAmount 5 and every slot Free, slot 0 on Monday,
        // Tuesday and Wednesday gets units 0 to 2, and slot 1 on Monday and Tuesday gets units 3
        // and 4.
        while (currentUnitIndex < unitAmount && currentUnitSlot < 3)
        {
            // j starts at 1 and is cast to DayOfWeek, where Sunday is 0, so Sunday is never
            // filled. Day j is used only while j <= dayAmount.
            for (int j = 1; j < week.Days.Count; j++)
            {
                if (currentUnitIndex >= unitAmount)
                {
                    break;
                }

                // Occupied slots are skipped without using up a unit, so the next Free slot
                // receives the same unit.
                if (j <= dayAmount && week.GetTrainingDay((System.DayOfWeek)j).TrainingUnits[currentUnitSlot].Unit.UnitType == TrainingUnits.Free)
                {
                    week.SetUnitInDay((System.DayOfWeek)j, currentUnitSlot, unitList[currentUnitIndex].UnitType);
                    currentUnitIndex++;
                }
            }

            currentUnitSlot++;

            if(++malfunctionAvoidance > 30)
            {
                UnityEngine.Debug.LogException(
                    new System.StackOverflowException("Aborted Unit Assignment Loop. Over 30 iterations. Shouldn't happen and shouldn't be possible!")
                );
                return;
            }
        }
        
    }

    public Kicker GetPersonalTrainingKicker(int automationDropdownValue)
    {
        // Kickers are sorted by ascending Form and injured ones are removed. If none remain, the
        // method returns null before the switch, even for the options that keep the current week's
        // kicker.
        var kickerByLowestForm = GameManager.Instance.GetClubOfCurrentUser().Kickers.OrderBy(k => k.Form).ToList();
        kickerByLowestForm.RemoveAll(k => k.Injured);

        if (kickerByLowestForm.Count <= 0)
        {
            return null;
        }

        switch (automationDropdownValue)
        {
            case 0: //Keep this week's kicker
                // Takes the kicker from the senior plan's current week without checking for
                // injury.
                return GameManager.Instance.TrainingMgr2.CurrentTrainingPlan.GetCurrentTrainingWeek().GetKickerInSpecialTraining();

            case 1: //Weakest kicker
                return kickerByLowestForm[0];

            case 2: //Weakest field kicker
                // Field kickers come from the selected lineup and are not filtered for injury.
                // Null entries are dropped and the rest are sorted by Form, so the first one is
                // the weakest.
                var allFieldKickers = GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp.GetAllFieldKickers().Select(x => x.Key)
                    .Where(x => x != null).OrderBy(mk => mk.Form).ToList();
                return allFieldKickers[0];

            case 3: //Weakest defender
                foreach (Kicker k in kickerByLowestForm)
                {
                    // Goalkeepers count as defenders here. Because the list is already sorted by
                    // Form, the first match is the weakest.
                    if (k.Position == Kicker.Positions.Goalkeeper || k.Position == Kicker.Positions.Defense)
                    {
                        return k;
                    }
                }
                return null;

            case 4: //Weakest midfielder
                foreach (Kicker k in kickerByLowestForm)
                {
                    if (k.Position == Kicker.Positions.Midfield)
                    {
                        return k;
                    }
                }
                return null;

            case 5: //Weakest forward
                foreach (Kicker k in kickerByLowestForm)
                {
                    if (k.Position == Kicker.Positions.Forward)
                    {
                        return k;
                    }
                }
                return null;

            default:
                // Any unknown index behaves like option 0.
                return GameManager.Instance.TrainingMgr2.CurrentTrainingPlan.GetCurrentTrainingWeek().GetKickerInSpecialTraining();
        }
    }
}
