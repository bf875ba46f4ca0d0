using UnityEngine;
using UnityEngine.UI;

public class TacticBoard_ModeNavigation : MonoBehaviour
{
    public Toggle TacticToggle;
    public Toggle HeatMapToggle;

    public GameObject TacticGUI;
    public GameObject HeatMapGUI;

    // Start is called before the first frame update
    void Start()
    {
       // The toggles switch their panels on and off, which runs the OnEnable and OnDisable of each
       // mode.
       TacticToggle.onValueChanged.AddListener((bool _) => TacticGUI.SetActive(TacticToggle.isOn));

       HeatMapToggle.onValueChanged.AddListener((bool _ ) =>HeatMapGUI.SetActive(HeatMapToggle.isOn));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
