/*
 * Extension form of Kicker.NewPositionToPosition for NewPositions values.
 */
using UnityEngine;

public static class KickerExtensions
{
    public static Kicker.Positions ToPosition(this Kicker.NewPositions newPosition)
    {
        return Kicker.NewPositionToPosition(newPosition);
    }
}
