/*
 * Holds the line-up prefabs and anchor; Awake registers itself as GUIRef on the LineUpGUIProcessor
 * owner, and OnDestroy clears it before CheckGUIRef runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineUpGUIv2 : MonoBehaviour
{
    public GameObject LineUpSquadPrefab;
    public GameObject LineUpEnemyPrefab;
    public GameObject LineUpMedicalPrefab;

    public Transform Anchor;

    public SubSubMenuButtonControl NestedSubMenuControl;

    private void Awake()
    {
        SMUtils.Select<LineUpGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<LineUpGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
