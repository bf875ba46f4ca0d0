/*
 * Keeps the camera's viewport at the configured width-to-height ratio every frame. When the window
 * is narrower than the target, it shrinks the height of the rect captured at Start and centers it
 * vertically; otherwise it shrinks the width and centers it horizontally.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FixedAspectRatio : MonoBehaviour
{
    [SerializeField]
    private float _aspectWidth = 16;

    [SerializeField]
    private float _aspectHeight = 9;

    private Camera _camera;
    private Rect _originalRect;

    private void Start()
    {
        _camera = GetComponent<Camera>();
        // Every adjustment scales this starting rect, so repeated frames do not shrink the
        // viewport further each time.
        _originalRect = _camera.rect;
    }

    private void Update()
    {
        AdjustAspectRatio();
    }

    private void AdjustAspectRatio()
    {
        // Current aspect ratio for the game
        float targetAspectRatio = _aspectWidth / _aspectHeight;
        float windowAspectRatio = (float)Screen.width / (float)Screen.height;
        float scaleheight = windowAspectRatio / targetAspectRatio;
        // Example: a 16:9 target (1.778) in a 4:3 window (1.333) gives 0.75, so the height becomes
        // 75 percent with y at 0.125 for an original y of 0.
        if (scaleheight < 1.0f)
        {
            Rect rect = _originalRect;
            rect.height = _originalRect.height * scaleheight;
            rect.y = (1.0f - scaleheight) / 2.0f + _originalRect.y * scaleheight;
            _camera.rect = rect;
        }
        else
        { // add pillarbox
            float scalewidth = 1.0f / scaleheight;
            Rect rect = _originalRect;
            rect.width = _originalRect.width * scalewidth;
            rect.x = (1.0f - scalewidth) / 2.0f + _originalRect.x * scalewidth;
            _camera.rect = rect;
        }
    }
}
