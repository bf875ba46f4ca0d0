/*
 * Shows the league table at the end of a match day by spawning its GUI, writing a header with
 * league, country and match day number, then initialising the table view and the pairings view.
 * One lazily created instance is reused through Instance. EnterState stores the spawned GameObject
 * in localGORef, and ExitState destroys it, so the two must run in that order.
 */
using System;
using LeaguesV2;

using UnityEngine;

namespace StateMachines.GameMenuStates.MatchDayStates.EndScreenStates
{
    public class MDES_ShowLeagueTable : State<MatchDayEndScreensGUIProcessor>
    {
        private static MDES_ShowLeagueTable
            _instance;

        private MatchDayEndScreensGUIProcessor
            _Owner;

        private GameObject
            localGORef;

        /// <summary>
        /// The getter returns MDESLeagueTable whatever the setter has written to the base property.
        /// </summary>
        public override StateIDs ID
        {
            get
            {
                return StateIDs.MDESLeagueTable;
            }
            set
            {
                base.ID = value;
            }
        }

        private MDES_ShowLeagueTable()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Created on first access; the private constructor stores itself only while no instance
        /// exists yet.
        /// </summary>
        public static MDES_ShowLeagueTable Instance
        {
            get
            {
                if (_instance == null)
                {
                    new MDES_ShowLeagueTable();
                }
                return _instance;
            }
        }

        public override void EnterState(MatchDayEndScreensGUIProcessor _owner)
        {
            _Owner = _owner;

            // localGORef is set first because InitHeader, the table Init and InitPairings all
            // search its children for their components.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.MDESLeagueTable, true, _Owner.GUIRef.Anchor);
            InitHeader();
            localGORef.GetComponentInChildren<CWLeagueTableView>().Init();
            InitPairings();
        }

        private void InitHeader()
        {
            var pairingsHeader = localGORef.GetComponentInChildren<PairingsLib>().Header;
            var currentLeague = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague;
            var leagueName = SettingsService.GetLocalizedWord(currentLeague.Type.GetLocalizationKey());
            var matchDay = SettingsService.GetLocalizedWord("MatchDayInOverview");
            // The localized template's XXX placeholder becomes the last match day count, e.g. a
            // count of 12 turns 'Matchday XXX' into 'Matchday 12'.
            matchDay = matchDay.Replace("XXX", currentLeague.GetLastMatchDayCount().ToString());
            pairingsHeader.text = leagueName + ", " + SettingsService.GetLocalizedCountryByID(currentLeague.CountryID) +
                                  ": " + matchDay;
        }

        private void InitPairings()
        {
            var pairings = localGORef.GetComponentInChildren<CWMatchDayView>();
            var club = GameManager.Instance.GetClubOfCurrentUser();

            pairings.Init(GameManager.Instance.Data.Countries, club);
            // Uses the same match day number the header shows.
            pairings.SetMatchDay(club.CurrentLeague.GetLastMatchDayCount());
        }

        public override void ExitState(MatchDayEndScreensGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
