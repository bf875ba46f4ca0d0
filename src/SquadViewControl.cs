using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This SquadViewControl-Script stores the fitting displays to a selection-index and activates/deaktivates these for the
/// respective scene.
/// </summary>
public class SquadViewControl : MonoBehaviour
{

    // This enum defines the different kinds of displays in this scene. As it is public, it is accasible for all scripts using this script.
    public enum SquadViewStates
    {
        Performance,
        Premium,
        Marketworth,
        Contracts,
        LentKickers
    }

    /// <summary>
    /// Starts as Performance, the enum default, so the first ActivateState to Performance does
    /// nothing and never hides or shows that view itself.
    /// </summary>
    private SquadViewStates currentState;


    //Those are the views to display for each selectable action in the SquadView
    [SerializeField]
    GameObject PerformanceView;
    [SerializeField]
    GameObject PremiumView;
    [SerializeField]
    GameObject MarketworthView;
    [SerializeField]
    GameObject ContractsView;
    [SerializeField]
    GameObject LentKickersView;
    SubSubMenuButtonControl control;

    Dictionary<SquadViewStates, GameObject> StateToObjectDict;

    // We need 2 is states to activate the next one and deactivate the current one
    public void ActivateState(SquadViewStates newState)
    {
        // Switching to the state already shown is a no-op, so repeated clicks on the same tab
        // leave the views alone.
        if (newState != currentState)
        {
            StateToObjectDict[currentState].SetActive(false);
            StateToObjectDict[newState].SetActive(true);
            currentState = newState;
        }
    }

    // Define here what the properties of the SquadViewStates are (which state has which game object)
    private void Awake()
    {
        // Every enum value needs an entry here, or ActivateState throws KeyNotFoundException when
        // switching to or from it.
        StateToObjectDict = new Dictionary<SquadViewStates, GameObject>();
        StateToObjectDict.Add(SquadViewStates.Performance, PerformanceView);
        StateToObjectDict.Add(SquadViewStates.Premium, PremiumView);
        StateToObjectDict.Add(SquadViewStates.Marketworth, MarketworthView);
        StateToObjectDict.Add(SquadViewStates.LentKickers, LentKickersView);
        StateToObjectDict.Add(SquadViewStates.Contracts, ContractsView);
        // Needs a SubSubMenuButtonControl on the same GameObject; without one the next line
        // throws.
        control = GetComponent<SubSubMenuButtonControl>();
        control.StateMachineFreeSetupSubNavigationWindow(SetUpSquadViewPopUp());
    }

    //Define here what each LayerItem should do when activated
    private Dictionary<StateIDs, Action> SetUpSquadViewPopUp()
    {
        // Maps each sub-navigation item to the squad view it shows; ActivateState does the actual
        // hide and show.
        Dictionary<StateIDs, Action> SquadViewStateToAction = new Dictionary<StateIDs, Action>();
        SquadViewStateToAction.Add(StateIDs.SquadPerformance,
            () => {
			ActivateState(SquadViewStates.Performance);
			}
			);

		SquadViewStateToAction.Add(StateIDs.SquadPremiums,
            () => {
			ActivateState(SquadViewStates.Premium);
			}
			);

		SquadViewStateToAction.Add(StateIDs.SquadMarketWorth,
            () => {
			ActivateState(SquadViewStates.Marketworth);
			}
			);

		SquadViewStateToAction.Add(StateIDs.SquadContractData,
            () => {
			ActivateState(SquadViewStates.Contracts);
			}
			);

		SquadViewStateToAction.Add(StateIDs.SquadLentKickers,
            () => {
			ActivateState(SquadViewStates.LentKickers);
			}
			);

		return SquadViewStateToAction;
	}

	void Start ()
	{
		// Assumes ButtonList has at least one entry; invoking its click selects the first tab,
		// which runs the action registered for it in Awake.
		control.SetActiveButton(control.ButtonList[0].GetComponent<Button>());
        control.ButtonList[0].GetComponent<Button>().onClick.Invoke();
    }

	void Update ()
	{
    	
	}
}
