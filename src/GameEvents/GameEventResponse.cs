namespace GameEvents
{
    /// <summary>
    ///     The response to a GameEventAction: a description (LOCALIZATION KEY with optional localization parameters)
    ///     and the consequences, as parallel arrays of localization keys and their parameters (see GameEventActionBuilder.BuildConsequences).
    /// </summary>
    public struct GameEventResponse
    {
        public (string locaKey, string[] localizationParameters) description;
        public (string[] consLocaKeys, string[][] consLocaParams) consequences;
    }
}
