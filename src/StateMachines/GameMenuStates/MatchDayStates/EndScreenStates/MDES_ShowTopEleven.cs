/*
 * Shows the best-rated players of the day at the end of a match day. On entry it spawns the GUI
 * and takes TopKickerOfTheDayGUI from its root. It passes the GUI the players who took part in the
 * day's non-aborted matches of whichever competition today's calendar event names, then writes the
 * header. The spawned object is destroyed on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace StateMachines.GameMenuStates.MatchDayStates.EndScreenStates
{
    public class MDES_ShowTopEleven : State<MatchDayEndScreensGUIProcessor>
    {
        private static MDES_ShowTopEleven
            _instance;

        private MatchDayEndScreensGUIProcessor
            _Owner;

        private GameObject
            localGORef;

        private TopKickerOfTheDayGUI
            topKickerGUI;

        public override StateIDs ID
        {
            get
            {
                return StateIDs.MDESTopEleven;
            }
            set
            {
                base.ID = value;
            }
        }

        private MDES_ShowTopEleven()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static MDES_ShowTopEleven Instance
        {
            get
            {
                if (_instance == null)
                {
                    new MDES_ShowTopEleven();
                }
                return _instance;
            }
        }

        public override void EnterState(MatchDayEndScreensGUIProcessor _owner)
        {
            _Owner = _owner;

            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.MDESTopEleven, true, _Owner.GUIRef.Anchor);
            // GetComponent searches only the spawned root, so the component must sit there.
            topKickerGUI = localGORef.GetComponent<TopKickerOfTheDayGUI>();
            // The calendar's current date decides which competition's results are read.
            topKickerGUI.InitGUI(GetGradedKickerListByCompetition(GameManager.Instance.Calendar.GetCurrentDate(), GameManager.Instance.GetClubOfCurrentUser()));
            InitHeader();
        }

        public override void ExitState(MatchDayEndScreensGUIProcessor _owner)
        {
            GUIUtilities.DestroyGUI(localGORef);
        }

        /// <summary>
        /// Keeps players rated above 0, orders them by rating with the lowest first and ties going
        /// to more goals, then groups them by current position. Grouping keeps that order inside
        /// each list, and each key is the group's own position.
        /// </summary>
        private Dictionary<Kicker.NewPositions, List<MatchKickerCache>> GetBestKickersPerPosition()
        {
            return GetGradedKickerListByCompetition(GameManager.Instance.Calendar.GetCurrentDate(),
                    GameManager.Instance.GetClubOfCurrentUser())
                .Where(o => o.currentRating > 0f)
                .OrderBy(o => o.currentRating)
                .ThenByDescending(o => o.Goals)
                .GroupBy(o => o.Kicker.MatchKicker.CurrentPosition)
                .ToDictionary(g => g.First().Kicker.MatchKicker.CurrentPosition, g => g.ToList());
        }

        private void InitHeader()
        {
            // The header always names the user's current league, even when the players come from a
            // cup match day.
            var currentLeague = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague;
            var leagueName = SettingsService.GetLocalizedWord(currentLeague.Type.GetLocalizationKey());

            var matchDay = SettingsService.GetLocalizedWord("TopElevenOfTheXMatchDay");
            matchDay = matchDay.Replace("XXX", currentLeague.GetLastMatchDayCount().ToString());

            topKickerGUI.HeaderText.text = leagueName + ", " + SettingsService.GetLocalizedCountryByID(currentLeague.CountryID) +
                                           ": " + matchDay;
        }

        /// <summary>
        /// Picks the result source from today's event: a league, AM cup or national cup match day.
        /// Any other event returns an empty list.
        /// </summary>
        private List<MatchKickerCache> GetGradedKickerListByCompetition(CalDate currentDate, Club userClub)
        {
            var resultList = new List<MatchKickerCache>();

            if (currentDate.Event == EventDefinitions.Season.MatchLeague)
            {
                GatherKickers(userClub.CurrentLeague.GetCurrentMatchDayResults(), ref resultList);
            }
            else if (currentDate.Event == EventDefinitions.Season.MatchAmCup)
            {
                GatherKickers(userClub.CurrentAMCup.GetCurrentMatchDayResults(), ref resultList);
            }
            else if (currentDate.Event == EventDefinitions.Season.MatchNatCup)
            {
                GatherKickers(userClub.CurrentNatCup.GetCurrentMatchDayResults(), ref resultList);
            }

            return resultList;
        }

        /// <summary>
        /// Appends to ResultList in place and skips every match whose MatchAbort.Key is true.
        /// </summary>
        private void GatherKickers(List<MatchData> matchData, ref List<MatchKickerCache> ResultList)
        {
            foreach (var match in matchData)
            {
                if (match.MatchAbort.Key == false)
                {
                    // Both teams of each match are scanned, so the list mixes players from both
                    // sides.
                    foreach (var team in match.MatchTeams)
                    {
                        foreach (var kicker in team.MatchKickers.Values)
                        {
                            // Only players who took part, hold a position on the field (not None,
                            // as on the bench) and have a rating above zero are included.
                            if (kicker.Participated == 1 && kicker.CurrentPosition != Kicker.NewPositions.None &&
                                kicker.currentRating > 0)
                            {
                                string msg;
                                bool participated;
                                float permanentRating;

                                kicker.Kicker.Statistics.GetSeasonalCombinedAverageRating(out msg, out permanentRating, out participated);
                                Debug.Log("Participated: " + participated + " Name: " + kicker.Kicker.FirstName +" "+ kicker.Stats.Goals + " " + kicker.Kicker.Statistics.GetGoals());
                                Debug.Log("Participated: " + kicker.Kicker.FirstName + " " + kicker.Stats.AverageGrade + " vs " + permanentRating);

                                // Adds one entry for each qualifying player in each match.
                                ResultList.Add(kicker);
                            }
                        }
                    }
                }
            }
        }
    }
}
