/*
 * Holds the statistics anchor and five sub-views; Awake registers itself as GUIRef on the
 * StatisticsGUIProcessor owner, and OnDestroy clears it before CheckGUIRef runs.
 */
using UnityEngine;

public class StatisticsGUI : MonoBehaviour
{
    public Transform StatisticsAnchor;

    public GameObject CWLeaguesView;
    public GameObject CWRankingsView;
    public GameObject CWCupCompView;
    public GameObject CWRecordsView;
    public GameObject CWHistoryView;

    void Awake()
    {
        SMUtils.Select<StatisticsGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<StatisticsGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
