/// <summary>
/// One club's contract offer to a coach: salary and its ceiling, four bonuses, a season goal,
/// duration and club option.
/// </summary>
public class ClubOffer
{
    public decimal YearlySalary;
    public decimal MaxPossibleYearlySalary;
    public decimal PointsBonus;
    public decimal CupRoundBonus;
    public decimal TitleOrPromotionBonus;
    public SeasonLeagueQuest SeasonGoal;
    public decimal SeasonGoalBonus;
    public int Duration;
    public int OptionForClub;
}
