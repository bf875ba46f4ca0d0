/// <summary>
/// Checks a value against an inclusive range: 5 in 1..5 is true.
/// </summary>
public class RangeHelper
{
    public static bool WithinLimits(int value, int lowerLimit, int upperLimit)
    {
        return value >= lowerLimit && value <= upperLimit;
    }
}
