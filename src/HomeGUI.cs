using StateMachines;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HomeGUI : MonoBehaviour
{
    /// <summary>
    /// Ticker that is used to display various messages
    /// </summary>
    public GameObject Ticker;

    /// <summary>
    /// GameObject for the MyPageView
    /// </summary>
    public GameObject MyPageView;

    /// <summary>
    /// GameObject for the Calendar
    /// </summary>
    public GameObject Calendar;

    /// <summary>
    /// Registers this view with its processor as soon as the view exists, so the processor's states
    /// can reach the Ticker, MyPageView and Calendar through GUIRef.
    /// </summary>
    private void Awake()
    {
        SMUtils.Select<HomeGUIProcessor>().Owner.GUIRef = this;
    }

    /// <summary>
    /// Clears the processor's reference before the check runs, so CheckGUIRef sees this view as
    /// gone.
    /// </summary>
    private void OnDestroy()
    {
        SMUtils.Select<HomeGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }


}
