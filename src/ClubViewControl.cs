/*
 * Switches the club screen among four child views: club data, squad, overview and history. Awake
 * maps each state to its view object and registers a state-ID-to-action table with the
 * SubSubMenuButtonControl on the same object. Each action in that table calls ActivateState. Start
 * marks the first button as active and fires its click, so the matching view is shown at startup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StateMachines;

public class ClubViewControl : MonoBehaviour
{
    public enum ClubViewStates
    {
        Club = 0,
        Squad = 1,
        Overview = 2,
        History = 3
    }

    /// <summary>
    /// Defaults to Club (0), so ActivateState(Club) does nothing until another state has been
    /// activated.
    /// </summary>
    private ClubViewStates currentState;
    [SerializeField] private GameObject ClubView;
    [SerializeField] private GameObject SquadView;
    [SerializeField] private GameObject Overview;
    [SerializeField] private GameObject History;

    /// <summary>
    /// Filled in Awake with all four enum values. ActivateState throws for a state missing from it,
    /// so it cannot run before Awake.
    /// </summary>
    private Dictionary<ClubViewStates, GameObject> StateToobjectDict;

    private SubSubMenuButtonControl control;

    public void ActivateState(ClubViewControl.ClubViewStates newState)
    {
        // Activating the state that is already current changes nothing. Otherwise the old view is
        // hidden before the new one is shown.
        if (newState != currentState)
        {
            StateToobjectDict[currentState].SetActive(false);
            StateToobjectDict[newState].SetActive(true);
            currentState = newState;
        }
    }

    private void Awake()
    {
        StateToobjectDict = new Dictionary<ClubViewStates, GameObject>();
        StateToobjectDict.Add(ClubViewStates.Club, ClubView);
        StateToobjectDict.Add(ClubViewStates.Squad, this.SquadView);
        StateToobjectDict.Add(ClubViewStates.Overview, Overview);
        StateToobjectDict.Add(ClubViewStates.History, History);
        
        control = this.GetComponent<SubSubMenuButtonControl>();
        // Each state ID maps to a call of ActivateState for one view.
        control.StateMachineFreeSetupSubNavigationWindow(SetUpClubViewPopUp());
    }

    private Dictionary<StateIDs, Action> SetUpClubViewPopUp()
    {
        return new Dictionary<StateIDs, Action>
        {
            {
                StateIDs.ClubOverview,
                () =>
                {
                    ActivateState(ClubViewStates.Overview);
                }
            },
            {
                StateIDs.ClubData,
                () =>
                {
                    ActivateState(ClubViewStates.Club);
                }
            },
            {
                StateIDs.ClubSquad,
                () =>
                {
                    ActivateState(ClubViewStates.Squad);
                }
            },
            {
                StateIDs.ClubHistory,
                () =>
                {
                    ActivateState(ClubViewStates.History);
                }
            }
        };
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after Awake, so control is already set. ButtonList needs at least one entry
        // here.
        control.SetActiveButton(control.ButtonList[0].GetComponent<Button>());
        control.ButtonList[0].GetComponent<Button>().onClick.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
