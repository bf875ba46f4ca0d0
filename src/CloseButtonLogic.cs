using UnityEngine;
using UnityEngine.UI;

public class CloseButtonLogic : MonoBehaviour 
{

    /// <summary>
    /// if true, a logic that closes the parent gameobject is assigned to the close button of ther GUI
    /// </summary>
    public bool SetupOwnLogic = false;

    [SerializeField]
    private Button CloseButton;
    // Use this for initialization
    void Awake () 
    {
        // Read only in Awake, so changing SetupOwnLogic later has no effect. GUIManager.Instance
        // is read at click time, so the order of Awake calls does not matter.
        if (SetupOwnLogic)
        {
            CloseButton.onClick.AddListener(delegate { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
        }
    }
    private void Start()
    {
     
    }

    // Update is called once per frame
    void Update () {
		
	}
}
