/*
 * Exposes one inspector-assigned week routine timing asset, passed through Verify with its field
 * name on each read.
 */
using UnityEngine;

public class AnimationConfigs : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private WeekRoutineWaitingTimes weekRoutineWaitingTimes;

	#endregion

	#region Properties

	public WeekRoutineWaitingTimes WeekRoutineWaitingTimes { get { return weekRoutineWaitingTimes.Verify("weekRoutineWaitingTimes"); } }

	#endregion
}
