/*
 * Converts between RectTransforms and world-space rectangles: one helper reads a world rect from
 * the corners, and the other two place a RectTransform over a world rect by resizing its offsets
 * or by changing its scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Rect = UnityEngine.Rect;

public static class RectTransformExtension
{
    public static Rect GetWorldRect(this RectTransform rt)
    {
        var r = rt.rect;
        // Only two opposite corners are used, so the result fits an unrotated transform.
        var bl = rt.TransformPoint(r.min);
        var tr = rt.TransformPoint(r.max);
        return new Rect(bl, tr - bl);
    }

    public static void FitIntoRectWithoutScaling(this RectTransform rectTransform, Rect worldSpaceRect)
    {
        // Dividing by lossy scale turns world sizes into local offsets; at lossy scale 0.5 a world
        // width of 10 becomes offsets of -10 and 10.
        Vector2 scaleFactor = new Vector2(1f/rectTransform.lossyScale.x, 
            1f/rectTransform.lossyScale.y);
        rectTransform.offsetMin = (worldSpaceRect.min - worldSpaceRect.center) * scaleFactor;
        rectTransform.offsetMax = (worldSpaceRect.max - worldSpaceRect.center) * scaleFactor;
        rectTransform.pivot = .5f * Vector2.one;
        rectTransform.position = (Vector3)worldSpaceRect.center;
        rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, 0);
        
    }

    public static void FitIntoRectWithScaling(this RectTransform rectTransform, Rect worldSpaceRect)
    {
        float originalZScale = rectTransform.localScale.z;
        // Vector2.one widens to z 0, so z scale is briefly zero until originalZScale restores it.
        rectTransform.localScale = Vector2.one; //reseting scale 
        var r0 = rectTransform.GetWorldRect();
        // Example: an unscaled world width of 200 and a target width of 100 give x scale 0.5.
        var s = new Vector2(worldSpaceRect.width / r0.width, worldSpaceRect.height / r0.height);
        rectTransform.localScale = new Vector3(rectTransform.localScale.x * s.x, rectTransform.localScale.y * s.y, originalZScale);
        // Shifts by the gap between the target center and the scaled rect's current world center.
        rectTransform.position = (Vector3)(worldSpaceRect.center + (Vector2)rectTransform.position - rectTransform.GetWorldRect().center);
        rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y, 0);

    }
}
