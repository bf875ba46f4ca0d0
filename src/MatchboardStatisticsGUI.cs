/*
 * Switches the match statistics board between a team view and per-kicker panels picked by tab
 * buttons, and refreshes the visible view once per match minute. Awake fetches the match engine
 * processor, whose CurrentMinute drives Update. Init gathers every panel, wires the buttons and
 * the toggle, and shows the start panel. Both activation paths hide all panels first, so only one
 * panel is visible at a time. OnEnd stores the current view as the start panel for the next Init,
 * then hides everything.
 */
using System.Collections.Generic;
using UnityEngine;



   

public class MatchboardStatisticsGUI : MonoBehaviour
{
    [HideInInspector]
    public bool IsTeamStatistic;
    public GameObject ButtonsParent;
    public MatchboardStatisticsToggleButton ToggleButton;
    public MatchboardStatisticsTeamView TeamView;
    [Header("Start Panel")]
    public GameObject startActivPanel;
    public MatchboardStatisticsButton curPlayerActivPanel;

    [Header("DebugInformation")]
    public List<GameObject> Panels;
    public List<MatchboardStatisticsButton> buttons;
    

    /// <summary>
    /// Starting at -1 makes the first Update at minute 0 still trigger a refresh.
    /// </summary>
    private int _lastUpdateMinute = -1; //inital/pre-match

    private void OnValidate()
    {
        if (ButtonsParent != null)
        {
            buttons = new List<MatchboardStatisticsButton>(ButtonsParent.GetComponentsInChildren<MatchboardStatisticsButton>());
        }
    }

    private void Update()
    {
        // From minute 90 on, Update returns early and the views keep their last content.
        if (mep.CurrentMinute >= 90) //default match length - more a hotfix for updating statistc correctly when match is over
            return;
        
        
        //update every minute enough
        if (_lastUpdateMinute < mep.CurrentMinute)
        {
            _lastUpdateMinute = mep.CurrentMinute;
            if (IsTeamStatistic)
            {
                RefreshTeamView();
                return;
            }
            //update all kicker views if active one is a kicker
            IMatchboardItem item = curPlayerActivPanel.PlayerStatisticsPanel.GetComponent<IMatchboardItem>();
            if (item != null)
            {
                item.UpdateKickers();
            }

        }
    }
    
    MatchEngineProcessor mep;

    internal void Init()
    {
        // The list is rebuilt on each Init. The team view comes first, then the panel of each
        // button that has one; DeactivatePanels hides exactly this list.
        Panels = new List<GameObject>();
        Panels.Add(TeamView.gameObject);
        foreach (MatchboardStatisticsButton but in buttons)
        {
            if(but.PlayerStatisticsPanel!=null)
                Panels.Add(but.PlayerStatisticsPanel);

            but.Init(this);
        }
        //init toggle button before player /team activation
        IsTeamStatistic = startActivPanel.GetComponent<MatchboardStatisticsTeamView>() != null;
        ToggleButton.Init(this, IsTeamStatistic);
        
        //init player and team statistics panels
        if (startActivPanel.GetComponent<MatchboardStatisticsTeamView>() != null)
        {
            ActivateTeamPanel();
        }
        else
        {
            // In player mode the start panel must carry a MatchboardStatisticsButton.
            curPlayerActivPanel = startActivPanel.GetComponent<MatchboardStatisticsButton>();
            ActivatePanel(curPlayerActivPanel);
        }


    }

    //call on match was over
    public void OnEnd()
    {
        // Storing the button's GameObject in player mode lets Init later read the
        // MatchboardStatisticsButton back from startActivPanel.
        startActivPanel = IsTeamStatistic ? TeamView.gameObject : curPlayerActivPanel.gameObject;
        DeactivatePanels();
    }
    
    private void Start()
    {
        
    }

    private void RefreshTeamView()
    {
        TeamView.ActivateTeamView();
    }

    public void ToggleButtonPressed()
    {
        IsTeamStatistic = !IsTeamStatistic;

        if (IsTeamStatistic)
        {
            foreach (MatchboardStatisticsButton but in buttons)
            {
                // The team panel is activated inside the loop over the buttons while every tab
                // button is hidden.
                but.gameObject.SetActive(false);
                ActivateTeamPanel();
            }
        }
        else //player statistic
        {
            foreach (MatchboardStatisticsButton but in buttons)
            {
                but.gameObject.SetActive(true);
            }
            // Returning to player mode reopens the last chosen kicker panel.
            ActivatePanel(curPlayerActivPanel);
        }
    }

    private void ActivateTeamPanel()
    {
        DeactivatePanels();
        TeamView.gameObject.SetActive(true);
        TeamView.ActivateTeamView();
    }

    public void ActivatePanel(MatchboardStatisticsButton button)
    {
        DeactivatePanels();
        // Remembered so that toggling back and the per-minute update target this panel.
        curPlayerActivPanel = button;

        SetActiveButton(curPlayerActivPanel);

        // In team mode only the selection and the button highlight change, and the kicker panel
        // stays hidden.
        if (!IsTeamStatistic && button.PlayerStatisticsPanel != null)
        {
            button.PlayerStatisticsPanel.SetActive(true);
            IMatchboardItem item = button.PlayerStatisticsPanel.GetComponent<IMatchboardItem>();
            if (item != null)
            {
                item.CalculateGUI();
            }
        }
    }

    private void DeactivatePanels()
    {
        foreach (var panel in Panels)
        {
            panel.SetActive(false);
        }
    }

    public void SetActiveButton(MatchboardStatisticsButton activeButton)
    {
        foreach (MatchboardStatisticsButton but in buttons)
        {
            if (but.buttonScript != null)
            {
                // Every button's script is told which button is active.
                but.buttonScript.AskForActiveButton(activeButton.MyButton);
            }
        }
    }

    private void Awake()
    {
      mep =  SMUtils.Select<MatchEngineProcessor>().Owner;
    }
}
