/*
 * Moves this object every frame to follow the mouse, shifted right and down by half the cursor
 * texture's height and projected into the world through the main camera.
 */
using UnityEngine;

public class MouseCursor : MonoBehaviour
{
    public Camera MainCamera;
    public Canvas MainCanvas;
    public Texture2D cursorImage;
    public Vector2 Hotspot;
    public CursorMode cursorMode;
    private float cursorImageOffset;
    private void Start()
    {
        // Half the texture height, so a 64 pixel tall image gives a 32 pixel offset on both axes.
        cursorImageOffset = cursorImage.height * .5f;
    }

    private void Update()
    {
        Vector3 mp = new Vector3(Input.mousePosition.x + cursorImageOffset, Input.mousePosition.y - cursorImageOffset, MainCanvas.planeDistance * 10); //The Z axis is distance from camera;
        transform.position = MainCamera.ScreenToWorldPoint(mp);
    }
}
