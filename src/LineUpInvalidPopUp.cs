/*
 * Pop-up exposing accept and decline buttons, with an empty GUI setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineUpInvalidPopUp : MonoBehaviour, IPopUp
{
    public PopUpManager Manager { get; set; }

    public Button BtnAccept;
    public Button BtnDecline;

    public void InitializeGUI()
    {
    }
}
