/*
 * A kicker row with name, position, strength, age and nation labels; clicking it asks the popup
 * manager to push and show the kicker edit popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KickerListCellGUI : MonoBehaviour {

    public TextMeshProUGUI Name;
    public TextMeshProUGUI Position;
    public TextMeshProUGUI Strength;
    public TextMeshProUGUI Age;
    public TextMeshProUGUI Nation;

    public Button Button;

	// Use this for initialization
	void Start ()
    {
        Button.onClick.AddListener(() =>
        {
            // The manager gets a factory, so the popup is spawned only when the manager invokes
            // it.
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() => 
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.KickerEditPopUp) );
        });
    }
	
	// Update is called once per frame
	void Update () {
        
	}
}
