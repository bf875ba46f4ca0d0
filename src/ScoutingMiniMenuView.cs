using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references for the menu that sends a scout to a region, with a slider for
/// choosing the duration.
/// </summary>
public class ScoutingMiniMenuView : MonoBehaviour {

    public Transform MenuAnchor;

    public DataTable Table;
    public Transform TableAnchor;
    public GameObject TableRowPrefab;

    public Transform SettingsMenu;

    public TextMeshProUGUI TxtRegion;
    public TextMeshProUGUI TxtDuration;
    public Slider DurationSlider;

    public Button BtnSend;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
