/*
 * Switches a finance sub-menu between a seasons overview and a twelve-month overview. Awake maps
 * the two states to their objects. It also fetches the DetailedGraphMonthOverview component from
 * the month object. Then it registers a state-ID-to-action table with the SubSubMenuButtonControl
 * on the same object. Start marks the first button as active and invokes its click.
 */
using StateMachines;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DetailedSubMenuViewControl : MonoBehaviour
{
    public enum DetailedSubMenuViewStates
    {
        Season,
        Month
    }
    /// <summary>
    /// Defaults to Season, the first enum value, so activating Season first does nothing.
    /// </summary>
    private DetailedSubMenuViewStates currentState;
    [SerializeField] private GameObject SeasonsOverview;
    [SerializeField] private GameObject MonthOverview;
    private Dictionary<DetailedSubMenuViewStates, GameObject> _stateToobjectDict;

    private SubSubMenuButtonControl _control;

    private DetailedGraphMonthOverview _detailedGraphMonthOverview;

    public void ActivateState(DetailedSubMenuViewControl.DetailedSubMenuViewStates newState)
    {
        // The current view is hidden before the new one is shown, and a repeated state is ignored.
        if (newState != currentState)
        {
            _stateToobjectDict[currentState].SetActive(false);
            _stateToobjectDict[newState].SetActive(true);
            currentState = newState;
        }
    }

    private void Awake()
    {
        _detailedGraphMonthOverview = MonthOverview.GetComponent<DetailedGraphMonthOverview>();
        
        _stateToobjectDict = new Dictionary<DetailedSubMenuViewStates, GameObject>();
        _stateToobjectDict.Add(DetailedSubMenuViewStates.Season, SeasonsOverview);
        _stateToobjectDict.Add(DetailedSubMenuViewStates.Month, MonthOverview);

        _control = this.GetComponent<SubSubMenuButtonControl>();
        // FinanceSeasonsOverview and Finance12MonthsOverview each map to a call of ActivateState.
        _control.StateMachineFreeSetupSubNavigationWindow(SetUpDetailedSubMenuViewPopUp());
    }

    private Dictionary<StateIDs, Action> SetUpDetailedSubMenuViewPopUp()
    {
        return new Dictionary<StateIDs, Action>
        {
            {
                StateIDs.FinanceSeasonsOverview,
                () =>
                {
                    ActivateState(DetailedSubMenuViewStates.Season);
                }
            },
            {
                StateIDs.Finance12MonthsOverview,
                () =>
                {
                    ActivateState(DetailedSubMenuViewStates.Month);
                }
            }
        };
    }

    // Start is called before the first frame update
    void Start()
    {
        // Relies on Awake having set _control and on ButtonList having at least one entry.
        _control.SetActiveButton(_control.ButtonList[0].GetComponent<Button>());
        _control.ButtonList[0].GetComponent<Button>().onClick.Invoke();
    }
}
