/// <summary>
/// Scouting assignment data: scout, area and duration. CombineData fills each unset field of the
/// first set from the second. A scout ID below zero, a null area or a duration of None counts as
/// unset. For example, A(-1, area X, None) combined with B(7, null, d) gives (7, X, d).
/// </summary>
public class DraggableScoutingData : DraggableData, IDraggableDataCombiner
{
	public int ScoutID;
	public ScoutingArea Area;
	public ScoutingView.ScoutingDuration Duration;

    public DraggableScoutingData(int scoutID, ScoutingArea area, ScoutingView.ScoutingDuration duration)
    {
        ScoutID = scoutID;
        Area = area;
        Duration = duration;
    }

    public DraggableData CombineData(DraggableData dataSetA, DraggableData dataSetB)
	{
		DraggableScoutingData castedDataSetA = dataSetA as DraggableScoutingData;
        DraggableScoutingData castedDataSetB = dataSetB as DraggableScoutingData;

        return new DraggableScoutingData(
			castedDataSetA.ScoutID < 0 ? castedDataSetB.ScoutID : castedDataSetA.ScoutID,
			castedDataSetA.Area is null ? castedDataSetB.Area : castedDataSetA.Area,
			castedDataSetA.Duration is ScoutingView.ScoutingDuration.None ? castedDataSetB.Duration : castedDataSetA.Duration
			) ; 
	}
}
