/*
 * Registers this club view with the ClubGUIProcessor owner on Awake. On OnDestroy it clears that
 * reference and then calls CheckGUIRef; the fields hold the anchor and the club sub-views.
 */
using UnityEngine;

public class ClubGUI : MonoBehaviour
{
    public Transform ClubAnchor;
    public GameObject ClubManagementView;
    public GameObject CWLicensesView;
    public GameObject CWReputationView;
    public GameObject CWStaffView;
    public GameObject ClubStatistics;
    public GameObject HistoryClub;

    private void Awake()
    {
        SMUtils.Select<ClubGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<ClubGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
