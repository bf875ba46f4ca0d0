using StateMachines;
using UnityEngine;

/// <summary>
/// Registers itself with the stadium processor for its lifetime. Stadium states use its anchor and
/// views, and the tickets prefab and reference.
/// </summary>
public class StadiumGUI : MonoBehaviour
{
    /// <summary>
    /// Anchor für ein Context Window im StadiumView
    /// </summary>
    public Transform AnchorStadiumContextWindow;

    /// <summary>
    /// ref for the statistics_view
    /// </summary>

    public GameObject StadiumOverview;

    /// <summary>
    /// Prefab for the ticket view
    /// </summary>

    public GameObject TicketsPrefab;

    /// <summary>
    /// Tickets -Ref
    /// </summary>
    public GameObject TicketsRef;

    /// <summary>
    /// ref for the ClubGrounds_View
    /// </summary>
    public GameObject ClubGroundsView;

    /// <summary>
    /// Clears the processor's reference before CheckGUIRef, so the check sees the stadium view as
    /// gone.
    /// </summary>
    private void OnDestroy()
    {
        SMUtils.Select<StadiumGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }

    /// <summary>
    /// On Awake attach the instance of this to the StadiumStateProcessor - object
    /// </summary>
    private void Awake()
    {
        SMUtils.Select<StadiumGUIProcessor>().Owner.GUIRef = this;
    }

    void Start()
    {
    }

}
