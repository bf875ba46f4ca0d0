/*
 * Picks a random weather type for a month from seven per-month probability arrays, one per
 * WeatherType. GetWeatherForMonth draws a single value and compares it with running sums of the
 * arrays in enum order. It returns the first type whose sum exceeds the draw.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WeatherProbabilities", menuName = "Anstoss/Weather/WeatherProbabilities")]
public class WeatherProbabilities : ScriptableObject
{
    public enum WeatherType
    {
        Hot,
        Bright,
        Clear,
        Cloudy,
        Rain,
        Sleet,
        Snow
    }

    public float[] HotProbabilitiesPerMonth;
    public float[] BrigthProbabilitiesPerMonth;
    public float[] ClearProbabilitiesPerMonth;
    public float[] CloudyProbabilitiesPerMonth;
    public float[] RainProbabilitiesPerMonth;
    public float[] SleetProbabilitiesPerMonth;
    public float[] SnowProbabilitiesPerMonth;


    //returns the weather for the given month
    //
    //param 'month': January = 1 ... December = 12
    public WeatherType GetWeatherForMonth(int month)
    {
        // Converts the 1-based month into an array index, so each array needs twelve entries.
        // Passing 0 or 13 indexes out of range and throws.
        month--;

        // The float overload of Random.Range can return both 0 and 1, so a draw of exactly 1 falls
        // through to Snow when the other sums stay at or below 1.
        float randomValue = Random.Range(0f, 1f);

        if (randomValue < HotProbabilitiesPerMonth[month])
        {
            return WeatherType.Hot;
        }

        else if (randomValue < HotProbabilitiesPerMonth[month] + BrigthProbabilitiesPerMonth[month])
        {
            return WeatherType.Bright;
        }

        else if (randomValue < HotProbabilitiesPerMonth[month] + BrigthProbabilitiesPerMonth[month] + ClearProbabilitiesPerMonth[month])
        {
            return WeatherType.Clear;
        }

        else if (randomValue < HotProbabilitiesPerMonth[month] + BrigthProbabilitiesPerMonth[month] + ClearProbabilitiesPerMonth[month] + CloudyProbabilitiesPerMonth[month])
        {
            return WeatherType.Cloudy;
        }

        else if (randomValue < HotProbabilitiesPerMonth[month] + BrigthProbabilitiesPerMonth[month] + ClearProbabilitiesPerMonth[month] + CloudyProbabilitiesPerMonth[month] + RainProbabilitiesPerMonth[month])
        {
            return WeatherType.Rain;
        }

        else if (randomValue < HotProbabilitiesPerMonth[month] + BrigthProbabilitiesPerMonth[month] + ClearProbabilitiesPerMonth[month] + CloudyProbabilitiesPerMonth[month] + RainProbabilitiesPerMonth[month] + SleetProbabilitiesPerMonth[month])
        {
            return WeatherType.Sleet;
        }

        else
        {
            // SnowProbabilitiesPerMonth is never read here. Snow takes whatever share the other
            // six values leave below 1.
            return WeatherType.Snow;
        }
    }
}
