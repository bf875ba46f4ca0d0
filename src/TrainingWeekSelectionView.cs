/*
 * Builds a clickable list of the training manager's editable weeks and routes clicks to whichever
 * long-term or short-term training view it was given. InitializeGUI must run first: it stores the
 * view references, caches the training manager, destroys earlier option objects and spawns one
 * option per editable week. Each option carries its week for drag and drop, and its child buttons
 * open a week popup that receives both views and this selector.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrainingWeekSelectionView : MonoBehaviour
{
    [SerializeField]
    private RectTransform Anchor;

    [SerializeField]
    private GameObject WeekPrefab;

    private List<GameObject> WeekOptions = new List<GameObject>();

    private LongTermTrainingView LongTermTrainingReference;
    private ShortTermTrainingView ShortTermTrainingReference;

    private TrainingManager2 trainingManager;

    /// <summary>
    /// option is passed straight to the plan's GetTrainingWeek, so it is a plan week index, not a
    /// position in WeekOptions; trainingManager is set only by InitializeGUI.
    /// </summary>
    public string GetNameOfOption(int option)
    {
        return trainingManager.CurrentTrainingPlan.GetTrainingWeek(option).name;
    }

    public void InitializeGUI(LongTermTrainingView LongTerm = null, ShortTermTrainingView ShortTerm = null)
    {
        LongTermTrainingReference = LongTerm;
        ShortTermTrainingReference = ShortTerm;

        trainingManager = GameManager.Instance.TrainingMgr2;

        // The list is cleared after destroying, so it holds no references to destroyed objects
        // before the new options are added.
        ClearWeekOptionsGameObjects();
        WeekOptions.Clear();


        for (int i = 0; i < trainingManager.EditableWeeks.Count; i++)
        {
            SpawnWeekPrefab(trainingManager.EditableWeeks[i]);
        }
    }

    private void ClearWeekOptionsGameObjects()
    {
        foreach (var weekOption in WeekOptions)
        {
            Destroy(weekOption);
        }
    }

    private void SpawnWeekPrefab(TrainingWeek trainingWeek)
    {
        var currentWeek = GUIUtilities.SpawnGUI(WeekPrefab, true, Anchor);
        currentWeek.GetComponentInChildren<TextMeshProUGUI>().text = trainingWeek.GetWeekName();

        if (currentWeek.GetComponent<TrainingPlanRow>())
            currentWeek.GetComponent<TrainingPlanRow>().AssignedTrainingWeek = trainingWeek;

        currentWeek.GetComponent<Button>().onClick.RemoveAllListeners();

        // A listener is added only when the matching view is non-null; with both views given, one
        // click runs both handlers.
        if (LongTermTrainingReference != null)
            currentWeek.GetComponent<Button>().onClick.AddListener(() =>
            {
                LongTermTrainingReference.SetTrainingWeekForPlan(trainingWeek);
            });

        if (ShortTermTrainingReference != null)
            currentWeek.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The plan changes only when a different week is picked, and the view is then
                // refreshed from the plan's stored short-term week.
                if (trainingManager.CurrentTrainingPlan.ShortTermTrainingWeek != trainingWeek)
                {
                    trainingManager.CurrentTrainingPlan.SetShortTermWeek(trainingWeek);
                    trainingManager.CurrentTrainingPlan.ShortTermWasModifiedByUser = true;
                    ShortTermTrainingReference.SetTrainingWeekForCurrentWeek(trainingManager.CurrentTrainingPlan.ShortTermTrainingWeek);
                }
            });


        // Only direct children are visited. trainingWeek is captured per spawn, so every option's
        // buttons open the popup for their own week.
        foreach (Transform child in currentWeek.transform)
        {
            if (child.GetComponent<Button>())
            {
                child.GetComponent<Button>().onClick.RemoveAllListeners();
                child.GetComponent<Button>().onClick.AddListener(() =>
                {
                    GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
                    {
                        var popUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.TrainingWeekPopUp).GetComponent<TrainingWeekPopUp>();
                        popUp.name = ">WEEKSETTING>REDBUTTON>WEEKSLOTVIEW";
                        popUp.SetWeekOfWeekPlanSettingView(trainingWeek);
                        popUp.LongTermReference = LongTermTrainingReference;
                        popUp.ShortTermReference = ShortTermTrainingReference;
                        popUp.TrainingWeekSelectionView = this;
                    });

                });
            }
        }

        WeekOptions.Add(currentWeek);
    }
}
