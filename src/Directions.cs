/// <summary>
/// The four directions.
/// </summary>
public enum Direction4
{
    /// <summary>
    /// Members take the values 0 to 3 in this order, so reordering changes any stored or cast
    /// value.
    /// </summary>
    Up,
    Down,
    Left,
    Right
}

/// <summary>
/// Orientation of a list.
/// </summary>
public enum ListDirection
{
    HORIZONTAL,
    VERTICAL
}
