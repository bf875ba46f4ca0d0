/*
 * Writes the engine's score from MatchStats.Goals onto the scoreboard as "first : second", for
 * example "2 : 1", then moves the live feed machine straight on to UpdateLeagueTable.
 */
using static EventDefinitions;

namespace StateMachines.MatchViewStates
{
    public class UpdateScoreBoard : State<MatchLiveFeedGUIProcessor>
    {
        /// <summary>
        /// Lazily created single instance; the private constructor registers only the first object
        /// built.
        /// </summary>
        private static UpdateScoreBoard _instance;

        private MatchLiveFeedGUIProcessor _Owner;
        private UpdateScoreBoard()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static UpdateScoreBoard Instance
        {
            get
            {
                if (_instance == null)
                {
                    new UpdateScoreBoard();
                }

                return _instance;
            }
        }

        public override void EnterState(MatchLiveFeedGUIProcessor _owner)
        {
            _Owner = _owner;
            var matchEngineOwner = SMUtils.Select<MatchEngineProcessor>().Owner;
            _Owner.GUIRef.ScoreBoardGUI.MatchScore.text = matchEngineOwner.LiveMatchDataHandler.MatchStats.Goals[0].ToString() + " : " + matchEngineOwner.LiveMatchDataHandler.MatchStats.Goals[1].ToString(); 
            _owner.stateMachine.ChangeState(UpdateLeagueTable.Instance);
        }

        public override void ExitState(MatchLiveFeedGUIProcessor _owner)
        {

        }
    }
}
