public static class MouseButtonControl
{
    /// <summary>
    /// Starts at -1 before any mouse button has been recorded.
    /// </summary>
    public static int lastMouseButton = -1;

    /// <summary>
    /// Values of lastMouseButton, numbered as Unity numbers the mouse buttons.
    /// </summary>
    public enum MouseButton
    {
        LEFT = 0,
        RIGHT = 1
    }
}
