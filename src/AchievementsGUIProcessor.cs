/*
 * Owner side of the achievements state machine: it exposes itself as Value, reports its own type
 * and holds the current view in GUIRef.
 */
using System;
using UnityEngine;

public class AchievementsGUIProcessor : MonoBehaviour, IStateMachineOwner<AchievementsGUIProcessor>
{
    public AchievementsGUI GUIRef;

    public StateMachines.StateMachine<AchievementsGUIProcessor> stateMachine { get; set; }
    public AchievementsGUIProcessor Value => this;
    public Type Type() { return typeof(AchievementsGUIProcessor); }
}
