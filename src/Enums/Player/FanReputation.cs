namespace Enums.Player
{
    /// <summary>
    /// How the fans see a kicker. A kicker's FanReputationSOID indexes the fan reputation
    /// categories in this order.
    /// </summary>
    public enum FanReputation
    {
        Negative,
        Neutral,
        Positive
    }
}
