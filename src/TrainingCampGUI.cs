/// <summary>
/// Links itself into TrainingCampGUIProcessor's owner on Awake and clears that link on destroy.
/// </summary>
public class TrainingCampGUI : UnityEngine.MonoBehaviour
{
    void Awake()
    {
        SMUtils.Select<TrainingCampGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<TrainingCampGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
