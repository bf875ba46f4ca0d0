/*
 * Holds the fixed settings of one league: its identity, display name, counts of direct promotion
 * and demotion places, its primary and secondary match-day periods, and its winter break. Because
 * it is a readonly struct with readonly fields, a value cannot change after construction.
 */
namespace Competitions
{
    public readonly struct LeagueConfigData
    {
        public readonly LeagueID id;
        public readonly string name;
        public readonly int directPromotionPlaces;
        public readonly int directDemotionPlaces;
        public readonly MatchDayPeriod primaryMatchDayPeriod;
        public readonly MatchDayPeriod secondaryMatchDayPeriod;
        public readonly WinterBreak winterBreak;

        public LeagueConfigData(int id,
            string name,
            int directPromotionPlaces,
            int directDemotionPlaces,
            MatchDayPeriod primaryMatchDayPeriod,
            MatchDayPeriod secondaryMatchDayPeriod,
            WinterBreak winterBreak)
        {
            // The raw int is wrapped in a LeagueID here.
            this.id = new LeagueID(id);
            this.name = name;
            this.directDemotionPlaces = directDemotionPlaces;
            this.directPromotionPlaces = directPromotionPlaces;
            this.primaryMatchDayPeriod = primaryMatchDayPeriod;
            this.secondaryMatchDayPeriod = secondaryMatchDayPeriod;
            this.winterBreak = winterBreak;
        }
    }
}
