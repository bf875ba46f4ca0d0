public static class MouseButtonControl
{
    /// <summary>
    /// Starts at -1 before any mouse button has been recorded.
    /// </summary>
    public static int lastMouseButton = -1;
}
