/*
 * Popup whose InitializeGUI only logs, and whose close button, wired in Start, asks the assigned
 * Manager to despawn the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompactSquadViewPopUp : MonoBehaviour, IPopUp
{
    [SerializeField] private Button closeButton;

    public PopUpManager Manager { get; set; }

    void IPopUp.InitializeGUI()
    {
        Debug.Log("Compact Squad View Popup Initialized.");
    }

    // Start is called before the first frame update
    void Start()
    {
        closeButton.onClick.AddListener(() => 
        {
            Manager.DespawnPopUp();
        });
    }
}
