namespace Career.Quest
{
    /// <summary>
    /// The quests that the season-end checks look up by ID (OnSeasonEndQuestCompletioner): quest 1 of
    /// a content type is its season objective.
    /// </summary>
    public static class QuestData
    {
        public static class QuestID
        {
            public const SeasonLeagueQuestIDs SL_Quest1 = SeasonLeagueQuestIDs.SeasonObjective;
            public const SeasonNationalCupQuestIDs SN_Quest1 = SeasonNationalCupQuestIDs.SeasonObjective;
            public const SeasonInternationalQuestIDs SI_Quest1 = SeasonInternationalQuestIDs.SeasonObjective;
            public const ClubAndFinancesQuestIDs CF_Quest1 = ClubAndFinancesQuestIDs.Bilance;
            public const SquadAndYouthQuestIDs SY_Quest1 = SquadAndYouthQuestIDs.Squad;
        }
    }
}
