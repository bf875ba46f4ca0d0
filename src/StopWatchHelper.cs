using System;
using System.Diagnostics;


public class StopWatchHelper
{
    Stopwatch stopwatch;

    /// <summary>
    /// Starting again without ending keeps the same watch running and adds to its accumulated time.
    /// </summary>
    public void StartStopwatch()
    {
        if (stopwatch == null)
        {
            stopwatch = new Stopwatch();
        }
            stopwatch.Start();
    }

    /// <summary>
    /// Throws if the watch was never started or has already been ended.
    /// </summary>
    public double GetTotalMiliSeconds()
    {
        return stopwatch.Elapsed.TotalMilliseconds;
    }

    /// <summary>
    /// Stops the watch, returns the time and discards it, so the next start measures from zero.
    /// </summary>
    public double ReturnTotalMiliseconds()
    {
        stopwatch.Stop();

        // Get the elapsed time as a TimeSpan value.
        TimeSpan ts = stopwatch.Elapsed;
        stopwatch.Reset();
        stopwatch = null;
        return ts.TotalMilliseconds;
    }

    /// <summary>
    /// Returns an empty string when the watch is not running, instead of throwing.
    /// </summary>
    public string EndStopwatch(string debstring)
    {
        if (stopwatch != null)
        {
            stopwatch.Stop();

            // Get the elapsed time as a TimeSpan value.
            TimeSpan ts = stopwatch.Elapsed;

            // Format and display the TimeSpan value.
            string elapsedTime = String.Format(" {0:00}:{1:00}:{2:00}.{3:00}",
            ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);


            stopwatch.Reset();
            stopwatch = null;
            return (debstring + elapsedTime + " Total Miliseconds: " + ts.TotalMilliseconds + Environment.NewLine);
        }
        else return "";
    }

    /// <summary>
    /// Unlike EndStopwatch, this throws if the watch was never started.
    /// </summary>
    public void EndStopwatchDebugLog(string debstring)
    {

        stopwatch.Stop();

        // Get the elapsed time as a TimeSpan value.
        TimeSpan ts = stopwatch.Elapsed;

        // Format and display the TimeSpan value.
        string elapsedTime = String.Format(" {0:00}:{1:00}:{2:00}.{3:00}",
        ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
        UnityEngine.Debug.Log(debstring + elapsedTime + " Total Miliseconds: " + ts.TotalMilliseconds);

        stopwatch.Reset();
        stopwatch = null;
    }
}
