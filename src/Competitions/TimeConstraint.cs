/*
 * Holds one unavailable time period, which can be changed after construction.
 */
namespace Competitions
{
	public class TimeConstraint : ITimeConstraint
	{
		public TimeConstraint(TimePeriod unavailableTime)
		{
			UnavailablePeriod = unavailableTime;
		}

		public TimePeriod UnavailablePeriod { get; set; }
	}
}
