/*
 * Singleton bridge for Spain whose only change is building a SpanishLeagueSystem once all three
 * leagues are set.
 */
namespace Competitions
{
	public class SpanishLeagueSystemBridge : LeagueSystemBridge
	{
		private SpanishLeagueSystemBridge() : base(Country.NAME_ID.Spanien) { }

		public static SpanishLeagueSystemBridge Instance { get; } = new SpanishLeagueSystemBridge();

		protected override void TryInstantiateLeagueSystem()
		{
			if (league1 != null && league2 != null && league3 != null)
			{
				leagueSystem = new SpanishLeagueSystem(GameManager.Instance.Calendar, league1, league2, league3);
			}
		}
	}
}
