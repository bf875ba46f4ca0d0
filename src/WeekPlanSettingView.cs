/*
 * Shows a grid of training slots for one training week: each day container gets three unit buttons
 * whose labels, backgrounds and interactivity come from the week's day and slot data.
 * SetTrainingWeek must be called before InitializeGUI. InitializeGUI builds the buttons on its
 * first call and afterwards only rebinds and refreshes them through the button-to-[day, slot] map.
 * Clicking a slot records it as the current selection and opens a unit selection popup that
 * receives the day, slot, current unit and this view.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeekPlanSettingView : MonoBehaviour
{
    #region UnitContainers
    [SerializeField]
    private Transform[] UnitContainers;
    #endregion UnitContainers

    #region TrainingUnitPrefab

    [SerializeField]
    private GameObject TrainingUnitPrefab;

    #endregion TrainingUnitPrefab

    /// <summary>
    /// maps GameObjects to a day and slot ID
    /// </summary>
    private Dictionary<GameObject, int[]> unitPerDayButtons = new Dictionary<GameObject, int[]>();

    #region Training Week

    [SerializeField]
    private TrainingWeek selectedTrainingWeek;

    #endregion Training Week

    #region currentSlotManager

    /// <summary>
    /// -1 means no slot has been clicked yet; a click sets both IDs before the popup opens.
    /// </summary>
    private int currentSelectedDayID = -1; 
    
    private int currentSelectedSlotID = -1; 

    #endregion currentSlotManager

    private bool initialized = false;
    public PopUpManager Manager { get; set; }

    private bool wasTriggeredByShortTerm;
    public bool WasTriggeredByShortTerm() { return wasTriggeredByShortTerm; }

    #region GetterSetter

    public void SetTrainingWeek(TrainingWeek week)
    {
        selectedTrainingWeek = week;
    }

    public TrainingWeek GetTrainingWeek()
    {
        return selectedTrainingWeek;
    }

    #endregion GetterSetter

    #region Main Functionality

    /// <param name="day">day is corresponding with the Enum DayOfWeek from .NET where Sunday = 0.</param>
    /// <param name="slot">intraday AM(0), MID (1) or PM(2)</param>
    private void DisplayTrainingUnitSelection(int day, int slot)
    {
        Debug.LogWarning("Click! " + day + "slot: " + slot);
        // The popup is built inside a callback handed to the pop-up manager, and the unit is read
        // from selectedTrainingWeek when that callback runs; slot must be below the day's unit
        // count.
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            var popUpGO = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingUnitSelectionPopUp);
            var popUp = popUpGO.GetComponent<TrainingUnitSelectionPopUp>();

            popUp.selectedUnit = selectedTrainingWeek.GetTrainingDay(day).TrainingUnits[slot].Unit;

            popUp.DayID = day;
            popUp.SlotID = slot;
            popUp.WeekPlanView = this;
        });
    }

    #endregion Main Functionality

    public void InitializeGUI(bool WasTriggeredByShortTerm = false)
    {
        // The flag is stored before building or updating because both read it to lock slots.
        wasTriggeredByShortTerm = WasTriggeredByShortTerm;

        if (!initialized)
        {
            BuildWeekSlots();
            initialized = true;
        }
        else
        {
            UpdateWeekSlots();
        }
    }

    private void UpdateWeekSlots()
    {
        // dayID and slotID are declared inside the loop body, so each listener captures its own
        // pair.
        foreach (var appointment in unitPerDayButtons)
        {
            int dayID = appointment.Value[0];
            int slotID = appointment.Value[1];

            appointment.Key.GetComponent<Button>().onClick.RemoveAllListeners();
            appointment.Key.GetComponent<Button>().onClick.AddListener(() =>
            {
                currentSelectedDayID = dayID;
                currentSelectedSlotID = slotID;
                DisplayTrainingUnitSelection(dayID, slotID);
            });

            appointment.Key.GetComponent<Button>().interactable = (selectedTrainingWeek.GetTrainingDay((DayOfWeek)dayID).IsCustomizable);
            appointment.Key.transform.Find("Background").gameObject.SetActive(selectedTrainingWeek.GetTrainingDay((DayOfWeek)dayID).TrainingUnits[slotID]._unitType != TrainingIDSystem.TrainingUnits.Free);

            // When opened from the short-term view, days earlier in the week than today's
            // DayOfWeek stay locked. On a Wednesday (3), days 0 to 2 are disabled, since DayOfWeek
            // numbering starts at Sunday.
            if (wasTriggeredByShortTerm)
            {
                if(dayID < (int) GameManager.Instance.Calendar.GetCurrentDateAsDateTime().DayOfWeek
                    || !selectedTrainingWeek.GetTrainingDay((DayOfWeek) dayID).IsCustomizable)
                    appointment.Key.GetComponent<Button>().interactable = false;
            }
                

            appointment.Key.GetComponentInChildren<TextMeshProUGUI>().text = SettingsService.GetLocalizedWord(selectedTrainingWeek.GetTrainingDay((DayOfWeek)dayID).TrainingUnits[slotID].Unit.UnitNameLocaKey);
        }
    }

    private void BuildWeekSlots()
    {
        // The container index doubles as the DayOfWeek value, so containers must be ordered from
        // Sunday; each day gets exactly three slots, matching the AM, MID and PM slot IDs.
        for (int dayCounter = 0; dayCounter < UnitContainers.Length; dayCounter++)
        {
            for (int unitCounter = 0; unitCounter < 3; unitCounter++)
            {
                var weekDay = GUIUtilities.SpawnGUI(TrainingUnitPrefab, true, UnitContainers[dayCounter]);
                // Copies are needed because C# for-loop variables are shared by every closure.
                // Without them, each button would see the values after the loops end: dayCounter
                // equal to UnitContainers.Length and unitCounter equal to 3.
                var _dayCounter = dayCounter;
                var _unitCounter = unitCounter;
                weekDay.GetComponent<Button>().onClick.AddListener(() =>
                {
                    currentSelectedDayID = _dayCounter;
                    currentSelectedSlotID = _unitCounter;
                    DisplayTrainingUnitSelection(_dayCounter, _unitCounter);

                });
                
                weekDay.GetComponent<Button>().interactable = (selectedTrainingWeek.GetTrainingDay((DayOfWeek)dayCounter).IsCustomizable);
                // The background is shown only for slots whose unit type is not Free.
                weekDay.transform.Find("Background").gameObject.SetActive(selectedTrainingWeek.GetTrainingDay((DayOfWeek)dayCounter).TrainingUnits[unitCounter]._unitType != TrainingIDSystem.TrainingUnits.Free);
                
                if (wasTriggeredByShortTerm)
                {
                    if(dayCounter < (int) GameManager.Instance.Calendar.GetCurrentDateAsDateTime().DayOfWeek
                       || !selectedTrainingWeek.GetTrainingDay((DayOfWeek) dayCounter).IsCustomizable)
                        weekDay.GetComponent<Button>().interactable = false;
                }

                weekDay.GetComponentInChildren<TextMeshProUGUI>().text = SettingsService.GetLocalizedWord(selectedTrainingWeek.GetTrainingDay((DayOfWeek)dayCounter).TrainingUnits[unitCounter].Unit.UnitNameLocaKey);
                // Records the button's day and slot so later InitializeGUI calls can refresh it
                // without spawning it again.
                unitPerDayButtons[weekDay] = new int[2] { dayCounter, unitCounter };
            }
        }
    }
}
