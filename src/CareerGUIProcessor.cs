/*
 * Owner of the career state machine; it holds the menu prefab, the current view, a finances
 * background and the achievements processor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CareerGUIProcessor : MonoBehaviour, IStateMachineOwner<CareerGUIProcessor>
{
    public GameObject CareerMenuPrefab;
    public CareerGUI GUIRef;
    public GameObject FinancesBG;
    public AchievementsGUIProcessor trainerAchievProc;

    public StateMachines.StateMachine<CareerGUIProcessor> stateMachine { get; set; }
    public CareerGUIProcessor Value => this;
    public Type Type() { return typeof(CareerGUIProcessor); }

    void Awake()
    {
    }

    /// <summary>
    /// Creates a state machine for the achievements processor and adds it to the given dictionary
    /// under SMID.AchievementsView.
    /// </summary>
    public void AddMachines(Dictionary<SMID, IStateMachine> machines) {
        SMUtils.CreateAndAddStateMachine(machines, trainerAchievProc, SMID.AchievementsView);
    }
}
