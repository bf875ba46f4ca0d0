/*
 * Links this view component to the achievements processor's state machine while the view exists.
 * Awake stores the machine and registers the view as GUIRef. OnDestroy clears that reference and
 * then calls CheckGUIRef.
 */
using StateMachines;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class AchievementsGUI : MonoBehaviour
{
    public Transform Anchor;
    public GameObject TrainerAchievements;
    public GameObject UserComparison;
    public GameObject SeasonalRecords;
    public GameObject Highscore;

    public SubSubMenuButtonControl NestedSubMenuControl;

    private StateMachine<AchievementsGUIProcessor> stateMachine;

    private void Awake()
    {
        stateMachine = SMUtils.Select<AchievementsGUIProcessor>();
        stateMachine.Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<AchievementsGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
