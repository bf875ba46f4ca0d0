/*
 * Holds the four training prefabs and anchor; Awake registers itself as GUIRef on the
 * TrainingGUIProcessor owner, and OnDestroy clears it before CheckGUIRef runs.
 */
using UnityEngine;

public class TrainingGUI : MonoBehaviour
{
    public GameObject TrainingLongTermPrefab;
    public GameObject TrainingShortTermPrefab;
    public GameObject TrainingIndividualPrefab;
    public GameObject TrainingStatisticsPrefab;

    public Transform Anchor;

    public SubSubMenuButtonControl NestedSubMenuControl;

    private void Awake()
    {
        SMUtils.Select<TrainingGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<TrainingGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
