namespace Competitions
{
    /// <summary>
    /// A holder class to make it convenient to pass around competition matches and their corresponding results. This
    /// class by itself does not provide any guarantees that the contained value are consistent in any way.
    ///
    /// More specifically, there is no check that the competitors and the date in the result is the same as in the
    /// scheduled match. However, the match result has this information, so whether or not the match result provided
    /// match the match itself can be checked directly.
    /// </summary>
    public class MatchAndResult
    {
        /// <summary>
        /// Both values are stored as given. Null is not rejected.
        /// </summary>
        public MatchAndResult(IScheduledMatch match, IMatchResult result)
        {
            Match = match;
            Result = result;
        }

        public IScheduledMatch Match { get; }
        public IMatchResult Result { get; }

        public override string ToString()
        {
            return $"{nameof(MatchAndResult)}: {nameof(Match)}={Match}, {nameof(Result)}={Result}";
        }
    }
}
