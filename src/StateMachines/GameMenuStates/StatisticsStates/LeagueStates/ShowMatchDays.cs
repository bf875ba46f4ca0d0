/*
 * League statistics state for fixtures: it spawns CWMatchDayView and initialises it with the
 * game's countries and the user's club. It then jumps to a match day if one was requested through
 * SetMatchDay beforehand.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates.StatisticsStates.LeagueStates
{
    public class ShowMatchDays : State<LeagueStatsGUIProcessor>
    {
        private static ShowMatchDays _instance;
        LeagueStatsGUIProcessor _Owner; // Reference to the StateMachine
        private GameObject localGORef;
        CWMatchDayView _matchDayView;
        /// <summary>
        /// -1 means no match day was requested; a set value stays on the singleton and is applied
        /// again on every later entry until SetMatchDay changes it.
        /// </summary>
        public int _matchDay = -1;
        public override StateIDs ID
        {
            get
            {
                return StateIDs.StatsFixture;
            }
            set
            {
                base.ID = value;
            }
        }

        /// <summary>
        /// Component of the view spawned by the latest EnterState.
        /// </summary>
        public CWMatchDayView MatchDayView { get => _matchDayView; }

        public void SetMatchDay(int matchDay)
        {
            _matchDay = matchDay;
        }
        private ShowMatchDays()
        {
            if (_instance != null) return;
            _instance = this;
        }
        public static ShowMatchDays Instance
        {
            get
            {
                if (_instance == null)
                    new ShowMatchDays();

                return _instance;
            }
        }

        public override void EnterState(LeagueStatsGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.CWMatchDayView, true, _Owner.GUIRef.LeagueAnchor);
            _matchDayView = localGORef.GetComponent<CWMatchDayView>();
            _matchDayView.Init(GameManager.Instance.Data.Countries, GameManager.Instance.GetClubOfCurrentUser());

            // The requested day is applied only after Init, so it acts on an initialised view.
            if(_matchDay != -1)
            {
                _matchDayView.SetMatchDay(_matchDay);
            }
        }
        public override void ExitState(LeagueStatsGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }


    }
}
