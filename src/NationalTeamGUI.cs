/*
 * Hands this view to the NationalTeamGUIProcessor owner as its GUIRef on Awake, clears it on
 * destroy and then has SMControl recheck references.
 */
using UnityEngine;
using StateMachines;

public class NationalTeamGUI : MonoBehaviour
{
    public GameObject OverviewPrefab;
    public GameObject SquadPrefab;
    public GameObject CompetitionsPrefab;
    public GameObject StatisticsPrefab;

    public Transform Anchor;

    private void Awake()
    {
        SMUtils.Select<NationalTeamGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<NationalTeamGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }


}
