/*
 * A tab button that, after Init, asks the statistics GUI to show the panel linked to it when
 * clicked. In the editor, OnValidate fills MyButton from the same GameObject when it is empty.
 */
using UnityEngine;



   using UnityEngine.UI;

public class MatchboardStatisticsButton : MonoBehaviour
{
    public Button MyButton;
    public GameObject PlayerStatisticsPanel;
    public ButtonScript_Redesign buttonScript;

    private MatchboardStatisticsGUI mainGUI;

    private void OnValidate()
    {
        if(MyButton==null)
        { MyButton = GetComponent<UnityEngine.UI.Button>(); };

    }


    public void Init(MatchboardStatisticsGUI mainGUI)
    {
        this.mainGUI = mainGUI;
        // Removing listeners first keeps repeated Init calls from stacking several click handlers.
        MyButton.onClick.RemoveAllListeners();
        MyButton.onClick.AddListener(() => { ButtonPressed(); });
    }

    private void ButtonPressed()
    {
        mainGUI.ActivatePanel(this);
    }
}
