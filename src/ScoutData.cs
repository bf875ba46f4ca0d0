/*
 * Keeps scouting missions in two maps: running missions with one mission per int key, and finished
 * missions with a list per int key.
 */
using System.Collections.Generic;

public class ScoutData
{
    public Dictionary<int, ScoutMission> RunningMissions;
    public Dictionary<int, List<ScoutMission>> FinishedMissions;

    public ScoutData()
    {
        FinishedMissions = new Dictionary<int, List<ScoutMission>>();
        RunningMissions = new Dictionary<int, ScoutMission>();
    }
}
