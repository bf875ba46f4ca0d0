/*
 * Owner of the club state machine: it exposes itself as Value, reports its own type and holds the
 * menu prefab, the current ClubGUI and a club management view.
 */
using System;
using UnityEngine;

public class ClubGUIProcessor : MonoBehaviour, IStateMachineOwner<ClubGUIProcessor>
{
    public GameObject ClubMenuPrefab;
    public ClubGUI GUIRef;
    public CWClubManagementView ClubManagementRef;

    public StateMachines.StateMachine<ClubGUIProcessor> stateMachine { get; set; }
    public ClubGUIProcessor Value => this;
    public Type Type() { return typeof(ClubGUIProcessor); }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
