/*
 * Switches the tooltip's pivot to the top-right corner once its world X is positive, so the box
 * extends left and down from that point.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TooltipBox : MonoBehaviour
{
    private RectTransform thisTransform;
    private Vector2 pivotRight = new Vector2(1, 1);

    void Awake()
    {
        thisTransform = GetComponent<RectTransform>();
    }

    public void AdjustPivot(){
        if(thisTransform.position.x > 0){
            thisTransform.pivot = pivotRight;
        }
    }
}
