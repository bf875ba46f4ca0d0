/*
 * Asset holding a min and max waiting time for each week-routine speed. GetCurrentMin and
 * GetCurrentMax read the TurnProcessor's weekroutineSpeed on every call and map 0 to slow, 1 to
 * normal, 2 to fast and 3 to fastest. Any other value falls back to normal.
 */
using UnityEngine;

/// <summary>
/// CreateAssetMenu lets this config be created as an asset from the editor's Create menu.
/// </summary>
[CreateAssetMenu(fileName ="WeekRoutineWaitingTimesConfig", menuName = "Anstoss/Ticker/WeekRoutineWaitingTimes Config")]
public class WeekRoutineWaitingTimes : ScriptableObject
{
    [Header("Slow")]
    public float MinSlow;
    public float MaxSlow;

    [Header("Fastest")]
    public float MinFastest;
    public float MaxFastest;

    [Header("Fast")]
    public float MinFast;
    public float MaxFast;

    [Header("Normal")]
    public float MinNormal;
    public float MaxNormal;



    public float GetCurrentMin()
    {

        int weekroutineSpeed = SMUtils.Select<TurnProcessor>().Owner.weekroutineSpeed;
        // For example, speed 2 returns MinFast and speed 7 returns MinNormal; the Header order in
        // the Inspector does not follow the speed numbers.
        switch (weekroutineSpeed)
        {
            case 0:
                return MinSlow;
            case 1:
                return MinNormal;
            case 2:
                return MinFast;
            case 3:
                return MinFastest;
            default:
                return MinNormal;
        }
    }
    public float GetCurrentMax()
    {
        int weekroutineSpeed = SMUtils.Select<TurnProcessor>().Owner.weekroutineSpeed;
        switch (weekroutineSpeed)
        {
            case 0:
                return MaxSlow;
            case 1:
                return MaxNormal;
            case 2:
                return MaxFast;
            case 3:
                return MaxFastest;
            default:
                return MaxNormal;
        }
    }

}
