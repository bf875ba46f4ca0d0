/*
 * Registers this menu object as the finance processor owner's GUIRef when it wakes, then clears
 * that reference on destroy and asks SMControl to recheck GUI references.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class FinancesGUI : MonoBehaviour
{
    public Transform CWAnchor;
    public GameObject CWOverview;
    public GameObject CWAccount;
    public GameObject CWCredits;
    public GameObject CWSponsors;
    public GameObject CWMerchandising;

    void OnDestroy()
    {
        SMUtils.Select<FinancesGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }

    void Awake()
    {
        SMUtils.Select<FinancesGUIProcessor>().Owner.GUIRef = this;
    }
}
