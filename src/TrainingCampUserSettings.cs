/*
 * Stores a user's training camp choices, keeping the selected camp only as its ID beside the
 * duration and the food, freedom and control options.
 */
using Enums.Training;

public class TrainingCampUserSettings
{
    public bool CampWasSelected = false;

    public TrainingCamp SelectedTrainingCamp
    {
        // Each read looks the ID up in the camp list, so an ID that no camp has yields null.
        get { return GameManager.Instance.TrainingCampMgr.GetCampByID(SelectedTrainingCampID); }
        set { SelectedTrainingCampID = value.CampID; }
    }
    public TrainingEnums.TrainingCamps SelectedTrainingCampID = TrainingEnums.TrainingCamps.INVALID;
    public int Duration = 5;
    public TrainingCampManager.CampFoodStates FoodType = TrainingCampManager.CampFoodStates.Normal;
    public TrainingCampManager.CampFreedomStates FreedomType = TrainingCampManager.CampFreedomStates.Normal;
    public TrainingCampManager.CampControlStates ControlType = TrainingCampManager.CampControlStates.Normal;
}
