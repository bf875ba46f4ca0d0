/*
 * Represents one week slot, WeekID, of the current training plan; it accepts dropped training
 * weeks and lets the user pick a kicker for special training. A drop selects this row in the
 * long-term view and assigns the week the dragged row carries. Assigning writes the week into the
 * plan, rebuilds the kicker dropdown, syncs its selection, and refreshes the weekly freshness and
 * stamina averages.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TrainingWeekTableRow : MonoBehaviour, IDropHandler
{
    public int WeekID;
    private TrainingManager2 trainingManager;

    public Image CellBackground;

    public TrainingWeek AssignedTrainingWeek { get; private set; }

    public CellComponentText Week;
    public CellComponentText WeekDescription;
    public CM_DropDown PersonalTrainingDropdown;
    public CellComponentText Stamina;
    public CellComponentText Freshness;
    public CellComponentText GamesThisWeek;

    [HideInInspector]
    public LongTermTrainingView TrainingViewRef;

    public Color RowSelectedColor;

    [HideInInspector]
    public Color defaultRowColor;

    public bool IsDropZone = true;

    /// <summary>
    /// The manager is cached in Awake so it is available to drops and assignments made before
    /// Start.
    /// </summary>
    private void Awake()
    {
        trainingManager = GameManager.Instance.TrainingMgr2;
    }

    private void Start()
    {
        // The starting background color is kept as the deselected color, so
        // MarkRowAsSelected(false) relies on Start having run.
        defaultRowColor = CellBackground.color;
    }

    public void MarkRowAsSelected(bool isSelected)
    {
        if (isSelected)
        {
            CellBackground.color = RowSelectedColor;
        }
        else
        {
            CellBackground.color = defaultRowColor;
        }
    }

    /// <summary>
    /// The row is selected even when the dropped object is not a TrainingPlanRow; a week is
    /// assigned only when it is one.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (IsDropZone)
        {
            TrainingViewRef.SetSelectedRow(this);
            if (eventData.pointerDrag.GetComponent<TrainingPlanRow>() != null)
            {
                AssignTrainingWeek(eventData.pointerDrag.GetComponent<TrainingPlanRow>().AssignedTrainingWeek);
            }
        }
    }

    public void AssignTrainingWeek(TrainingWeek tw = null)
    {
        AssignedTrainingWeek = tw;

        SetupPersonalTrainingDropDown();

        // A null week or one with the None ID puts a freshly created empty TrainingWeek into the
        // plan, while AssignedTrainingWeek still keeps the passed value.
        if (tw != null && tw.TrainingWeekID != TrainingIDSystem.TrainingWeeks.None)
        {
            trainingManager.CurrentTrainingPlan.SetTrainingWeek(WeekID, tw);
            WeekDescription.SetText(tw.GetWeekName());
            SetSelectedKickerInDropdown();
        }
        else
        {
            trainingManager.CurrentTrainingPlan.SetTrainingWeek(WeekID, ScriptableObject.CreateInstance<TrainingWeek>());
            WeekDescription.SetText("");
        }
        Freshness.SetText(trainingManager.StatisticData.GetWeeklyAverageFreshnessString(WeekID));
        Stamina.SetText(trainingManager.StatisticData.GetWeeklyAverageStaminaString(WeekID));
    }

    private void Update()
    {
        GetComponent<Button>().interactable = !PersonalTrainingDropdown.IsExpanded;
    }

    /// <summary>
    /// Option 0 is the " - " entry for no kicker, and option i maps to club kicker i - 1, so
    /// choosing option 3 puts Kickers[2] into special training. The listener writes to whatever
    /// week the plan holds at WeekID when the value changes, and then resets the view's rules
    /// dropdown to 0. The dropdown is enabled whenever AssignedTrainingWeek is non-null, including
    /// a None week.
    /// </summary>
    private void SetupPersonalTrainingDropDown()
    {
        PersonalTrainingDropdown.interactable = AssignedTrainingWeek != null;

        var weekKickerOptions = new List<TMP_Dropdown.OptionData>();
        weekKickerOptions.Add(new TMP_Dropdown.OptionData(" - "));

        foreach (var kicker in GameManager.Instance.GetClubOfCurrentUser().Kickers)
        {
            weekKickerOptions.Add(new TMP_Dropdown.OptionData(kicker.GetFullFormattedName()));
        }

        PersonalTrainingDropdown.ClearOptions();
        PersonalTrainingDropdown.AddOptions(weekKickerOptions);
        PersonalTrainingDropdown.value = 0;
        PersonalTrainingDropdown.onValueChanged.AddListener((int i) =>
        {
            if (i > 0)
            {
                trainingManager.CurrentTrainingPlan.GetTrainingWeek(WeekID).SetKickerInSpecialTraining(GameManager.Instance.GetClubOfCurrentUser().Kickers[i - 1]);
            }
            else
            {
                trainingManager.CurrentTrainingPlan.GetTrainingWeek(WeekID).SetKickerInSpecialTraining(null);
            }

            TrainingViewRef.PersonalTrainingRulesDropdown.value = 0;
        });
    }

    /// <summary>
    /// Expects AssignedTrainingWeek to be non-null, as AssignTrainingWeek calls it only then.
    /// Options are matched by display name without stopping at the first hit, so with duplicate
    /// names the last match wins. SetValueWithoutNotify keeps the change listener from firing and
    /// rewriting the plan.
    /// </summary>
    public void SetSelectedKickerInDropdown()
    {
        if (AssignedTrainingWeek.GetKickerInSpecialTraining() != null && GameManager.Instance.GetClubOfCurrentUser().Kickers.Contains(AssignedTrainingWeek.GetKickerInSpecialTraining()))
        {
            string kickerOptionName = AssignedTrainingWeek.GetKickerInSpecialTraining().GetFullFormattedName();
            for (int i = 0; i < PersonalTrainingDropdown.options.Count; i++)
            {
                if (PersonalTrainingDropdown.options[i].text == kickerOptionName)
                {
                    PersonalTrainingDropdown.SetValueWithoutNotify(i);
                }
            }
        }
        else
        {
            PersonalTrainingDropdown.SetValueWithoutNotify(0);
        }
    }
}
