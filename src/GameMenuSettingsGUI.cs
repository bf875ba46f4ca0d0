/*
 * Links this settings window to the GameMenuSettingsGUIProcessor owner on Awake and unlinks it on
 * destroy, followed by an SMControl reference check; the public fields carry the header text and
 * settings prefabs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using StateMachines;

public class GameMenuSettingsGUI : MonoBehaviour
{

    public TextMeshProUGUI WindowHeaderText;

    public GameObject GameMenuGameSettingsPrefab;

    public GameObject GameMenuGeneralSettingsPrefab;

    public SubSubMenuButtonControl NestedSubMenuControl;

    private void Awake()
    {
        SMUtils.Select<GameMenuSettingsGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<GameMenuSettingsGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }

    // nothing can happen here atm. 
    public void ReloadHeaderText()
    {

    }
}
