/*
 * Finds the first of the ruleset's unavailable-time constraints whose period intersects the given
 * period and returns it through the out parameter; with no match it yields null and false.
 */
namespace Competitions
{
    public static class DayConstraintHelper
    {
        public static bool IsConstrained(ICompetitionRuleset ruleset, TimePeriod period, out ITimeConstraint constraint)
        {
            foreach (ITimeConstraint tryConstraint in ruleset.GetUnavailableTime())
            {
                if (tryConstraint.UnavailablePeriod.Intersects(period))
                {
                    constraint = tryConstraint;
                    return true;
                }
            }

            constraint = null;
            return false;
        }
    }
}
