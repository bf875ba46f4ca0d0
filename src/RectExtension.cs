/*
 * Cuts a strip from one side of a Rect, with amount as the fraction of width or height kept.
 */
using UnityEngine;
using UnityEngine.UI;

public static class RectExtension
{
    public static Rect GetPartOfRect(this Rect rect, Direction4 whichPart, float amount)
    {
        rect.Set(rect.xMin, rect.yMin, rect.xMax - rect.xMin, rect.yMax - rect.yMin);   
        switch (whichPart)
        {
            case Direction4.Up:
                // Example: y 0, height 100 and amount 0.25 give y 75 and height 25, the strip at
                // the high-y end.
                return new Rect(rect.x, rect.y + (rect.height * (1-amount)), rect.width, rect.height * amount);
            case Direction4.Down:
                return new Rect(rect.x, rect.y, rect.width, rect.height * amount);
            case Direction4.Left:
                return new Rect(rect.x, rect.y, rect.width * amount, rect.height);
            case Direction4.Right:
                return new Rect(rect.x + (rect.width * (1-amount)), rect.y, rect.width * amount, rect.height);
            default:
                return rect;
        }

    }
    
}
