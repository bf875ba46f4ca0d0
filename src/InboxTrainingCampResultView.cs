/*
 * Shows a training camp result from the inbox by spawning the ResultPopUp prefab under this object
 * and initializing it with the result container. ConvertInboxData must run before SetUpGUI, and
 * each SetUpGUI call spawns a fresh instance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Inbox;


public class InboxTrainingCampResultView : InboxEntryView
{
    #region Inspector

    [SerializeField]
    GameObject ResultPopUp;
    #endregion

    TrainingCampResultContainer resultData;
    TrainingCampResultPopUp ResultInstance;
    
    public override void ConvertInboxData(InboxDataContainer data)
    {
        resultData = data as TrainingCampResultContainer;
    }

    public override void SetUpGUI()
    {
        ResultInstance = GUIUtilities.SpawnGUI(ResultPopUp, true, transform).GetComponent<TrainingCampResultPopUp>();
        ResultInstance.InitializeInboxGUI(resultData);
        
    }

    public override void UpdateGUI()
    {
    }

    public override void ClearData()
    {
    }
}
