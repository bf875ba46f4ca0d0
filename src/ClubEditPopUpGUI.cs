/*
 * Club edit popup: Cancel and Apply both close it through the global popup manager, so Apply
 * currently behaves exactly like Cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ClubEditPopUpGUI : MonoBehaviour, IPopUp
{
    public PopUpManager Manager { get; set; }

    public Button Cancel;
    public Button Apply;

    public void InitializeGUI()
    {
        
    }
    // Use this for initialization
    void Start ()
    {
        Cancel.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });

        Apply.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
