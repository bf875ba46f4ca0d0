/*
 * Switches the stadium planner between three panels (buildings, blocks, interior) through a set of
 * UI toggles. Awake maps each state to its panel. Start reads the last state stored on the
 * ShowStadium singleton, wires the toggles and switches that toggle on, so its listener calls
 * ActivateState. ActivateState hides the current panel, shows the new one and writes the state
 * back to ShowStadium.
 */
using System.Collections.Generic;
using StateMachines.GameMenuStates;
using UnityEngine;
using UnityEngine.UI;

public class PlannerStateControl : MonoBehaviour
{
    public enum PlannerStates
    {
        Buildings=0,
        Blocks=1,
        Interior=2
    }

    public PlannerStates CurrentState;

    [SerializeField] private GameObject buildingsPlanner;
    [SerializeField] private GameObject blocksPlanner;
    [SerializeField] private GameObject interiorPlanner;
    [SerializeField] private List<Toggle> buttonList;
    private Dictionary<PlannerStates,Toggle> buttonDict;
    private Dictionary<PlannerStates,GameObject> StateToObject;

    /// <summary>
    /// Goes through the toggle rather than ActivateState, so its listener does the switch and the
    /// toggle and panel stay in step.
    /// </summary>
    public void ActivateStateByID(PlannerStates state)
    {
        buttonDict[state].isOn = true;
    }

    public void ActivateState(PlannerStates newState)
    {
        // Choosing the current state again does nothing, so a panel is never hidden and shown
        // again.
        if (newState!= CurrentState)
        {
            StateToObject[CurrentState].SetActive(false);
            StateToObject[newState].SetActive(true);
            CurrentState = newState;
            // Saved so the next Start reopens the same panel.
            ShowStadium.Instance.LastState = CurrentState;

        }
    }
    
    void Awake()
    {
        StateToObject = new Dictionary<PlannerStates, GameObject>();
        StateToObject.Add(PlannerStates.Blocks,blocksPlanner);
        StateToObject.Add(PlannerStates.Buildings,buildingsPlanner);
        StateToObject.Add(PlannerStates.Interior,interiorPlanner);
    }

    private void InitButtons()
    {
        buttonDict = new Dictionary<PlannerStates, Toggle>();
        for (int i = 0; i < buttonList.Count; i++)
        {
            // The list index is cast to the enum, so buttonList must follow the enum order (index
            // 1 is the Blocks toggle). With fewer than three toggles, the lookups below throw
            // KeyNotFoundException.
            buttonDict.Add((PlannerStates)i, buttonList[i]);
        }
        
        // Only a toggle turning on acts; the off event from the toggle that was deselected is
        // ignored.
        buttonDict[PlannerStates.Buildings].onValueChanged.AddListener((bool x) =>
        {
            if (x)
            {
                ActivateState(PlannerStates.Buildings);
            }
            
        });
        
        buttonDict[PlannerStates.Interior].onValueChanged.AddListener((bool x) =>
        {
            if (x)
            {
                ActivateState(PlannerStates.Interior);
            }
            
        });
        
        buttonDict[PlannerStates.Blocks].onValueChanged.AddListener((bool x) =>
        {
            if (x)
            {
                ActivateState(PlannerStates.Blocks);
            }
            
        });
    }

    // Start is called before the first frame update
    void Start()
    {
        var state = ShowStadium.Instance.LastState;
        
        // Must run before the next line, which needs buttonDict. StateToObject is already filled
        // in Awake.
        InitButtons();
        buttonDict[state].isOn = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
}
