namespace GameEvents.GameEventEnums
{
    /// <summary>
    /// The category of a GameEventType, taken from its number range (EnumHelper.GetCategory).
    /// </summary>
    public enum GameEventCategory
    {
        TrainingCamp,
        Kicker,
        Training,
        MatchDay
    }
}
