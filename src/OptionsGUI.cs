/*
 * Registers itself as the OptionsGUIProcessor owner's GUIRef while alive, clearing it on destroy
 * before SMControl rechecks references; holds the three submenu prefabs.
 */
using StateMachines;
using UnityEngine;

public class OptionsGUI : MonoBehaviour
{
    //Prefabs for the submenu

    public GameObject SettingsPrefab;

    public GameObject SaveGamePrefab;

    public GameObject CreditsPrefab;

    private void Awake()
    {
        SMUtils.Select<OptionsGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<OptionsGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }

}
