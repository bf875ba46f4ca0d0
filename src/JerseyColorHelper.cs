using UnityEngine;

/// <summary>
/// Parses a colour stored as text at fixed positions in the string.
/// </summary>
public class JerseyColorHelper
{
    public JerseyColorHelper()
    {
    }

    /// <summary>
    /// Reads four 5-character numbers starting at offsets 5, 12, 19 and 26, so the input must be at
    /// least 31 characters; parsing follows the current culture.
    /// </summary>
    public static Color ToColor(string fromDB)
    {
        float r = System.Convert.ToSingle(fromDB.ToString().Substring(5, 5));
        float g = System.Convert.ToSingle(fromDB.ToString().Substring(12, 5));
        float b = System.Convert.ToSingle(fromDB.ToString().Substring(19, 5));
        float a = System.Convert.ToSingle(fromDB.ToString().Substring(26, 5));
        return new Color(r, g, b, a);
    }
}
