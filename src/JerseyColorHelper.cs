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
    /// least 31 characters; parsing uses the invariant culture.
    /// </summary>
    public static Color ToColor(string fromDB)
    {
        float r = System.Convert.ToSingle(fromDB.ToString().Substring(5, 5), System.Globalization.CultureInfo.InvariantCulture);
        float g = System.Convert.ToSingle(fromDB.ToString().Substring(12, 5), System.Globalization.CultureInfo.InvariantCulture);
        float b = System.Convert.ToSingle(fromDB.ToString().Substring(19, 5), System.Globalization.CultureInfo.InvariantCulture);
        float a = System.Convert.ToSingle(fromDB.ToString().Substring(26, 5), System.Globalization.CultureInfo.InvariantCulture);
        return new Color(r, g, b, a);
    }
}
