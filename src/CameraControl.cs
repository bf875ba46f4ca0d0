using UnityEngine;

/// <summary>
/// Sits on the main camera. It switches the blur camera, which draws the blurred backdrop behind
/// menus and pop-ups, and sets how the main camera clears its picture.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public Camera BlurCamera;

    /// <summary>
    /// Activates the blur camera's object; GUIUtilities.Blur then turns its blur effect on.
    /// </summary>
    public void EnableBlur()
    {
        BlurCamera.gameObject.SetActive(true);
    }

    public void DisableBlur()
    {
        BlurCamera.gameObject.SetActive(false);
    }

    public void ChangeMainCameraClearFlag(CameraClearFlags clearFlag)
    {
        GetComponent<Camera>().clearFlags = clearFlag;
    }
}
