/// <summary>
/// Extension methods for Direction4. Left and Right count as horizontal and Up and Down as
/// vertical. GetInverse maps each of these four to its opposite and throws an Exception naming the
/// value for any other Direction4.
/// </summary>
public static class Direction4Extensions
{
    public static bool IsHorizontal(this Direction4 dir)
    {
        return (dir == Direction4.Left || dir == Direction4.Right);
    }

    public static bool IsVertical(this Direction4 dir)
    {
        return (dir == Direction4.Up || dir == Direction4.Down);
    }

    public static Direction4 GetInverse(this Direction4 dir)
    {
        switch (dir)
        {
            case Direction4.Up:
                return Direction4.Down;

            case Direction4.Down:
                return Direction4.Up;

            case Direction4.Left:
                return Direction4.Right;

            case Direction4.Right:
                return Direction4.Left;

            default:
                throw new System.Exception(string.Format("{0} has no inverse direction", dir));
        }
    }
}
