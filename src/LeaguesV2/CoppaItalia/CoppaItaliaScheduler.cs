/*
 * Draws the whole Coppa Italia schedule in one pass: seven rounds with fixed match counts, of
 * which only rounds 1, 2 and 4 receive clubs. Clubs in the group are sorted by league ID and table
 * position into shuffled pots. There is a home and an away pot for round 1, a home and an away pot
 * for round 2, and a single home pot for round 4. SetCupPairings then asks GetClubsForRound for
 * each slot, which takes the club at the slot's index in each pot. The _squad field is scratch
 * space reused by the three pot builders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static EventDefinitions;

namespace LeaguesV2.CoppaItalia
{
    public class CoppaItaliaScheduler : CompetitionSchedulerBase
    {
        private ICompetitionBase _competition;
        private Squad _squad;
        /// <summary>
        /// Round number to match count; 43 matches are created in all.
        /// </summary>
        private Dictionary<int, int> _matchesPerCupRound = new Dictionary<int, int>()
        {
            {1, 4 },{2, 16 },{3, 8 },{4,8 },{5,4 },{6,2 },{7,1}
        };
        public CoppaItaliaScheduler(ICompetitionBase competition)
        {
            _competition = competition;
        }
        public override Dictionary<int, List<IMatch>> GetPairingsPerDay()
        {
            return SetCupPairings(_competition.Group, _competition);
        }

        /// <summary>
        /// Each value equals the round number whose pots it names.
        /// </summary>
        private enum CupRoundPoolType
        {
            PreRound = 1,
            RoundOne = 2,
            RoundOfSixteen = 4,

        }

        /// <summary>
        /// Round 1 indexes both pots directly, so each needs at least 4 clubs or it throws. Round 2
        /// leaves a side null once the index passes that pot's size. Round 4 sets only the home
        /// side, and rounds 3, 5, 6 and 7 stay empty.
        /// </summary>
        private (Club, Club) GetClubsForRound(int round, int match, Dictionary<CupRoundPoolType, List<List<Club>>> pots)
        {
            var clubsInMatchUp = (Item1: (Club)null, Item2: (Club)null);

            if (round == 1)
            {
                clubsInMatchUp.Item1 = pots[CupRoundPoolType.PreRound][0][match];
                clubsInMatchUp.Item2 = pots[CupRoundPoolType.PreRound][1][match];
            }
            else if (round == 2)
            {
                // Example: with 16 home and 4 away clubs, round 2 matches 0 to 3 get both clubs
                // and matches 4 to 15 get a home club only.
                if (match < pots[CupRoundPoolType.RoundOne][0].Count)
                {
                    clubsInMatchUp.Item1 = pots[CupRoundPoolType.RoundOne][0][match];
                }
                if (match < pots[CupRoundPoolType.RoundOne][1].Count)
                {
                    clubsInMatchUp.Item2 = pots[CupRoundPoolType.RoundOne][1][match];
                }
            }
            else if (round == 4)
            {
                if (match < pots[CupRoundPoolType.RoundOfSixteen][0].Count)
                {
                    clubsInMatchUp.Item1 = pots[CupRoundPoolType.RoundOfSixteen][0][match];
                }
            }
            return clubsInMatchUp;
        }

        private Dictionary<int, List<IMatch>> SetCupPairings(List<Club> Group, ICompetitionBase competition)
        {
            Dictionary<int, List<IMatch>> cupRounds = new Dictionary<int, List<IMatch>>();
            int maximumCupRounds = 7;
            Dictionary<CupRoundPoolType, List<List<Club>>> pots = new();
            // Each builder checks every club's professional squad. A league 89 club placed below
            // fourth, or a club in any other league, fits no pot and is not drawn.
            pots.Add(CupRoundPoolType.PreRound, SetupPreRoundPots(Group));
            pots.Add(CupRoundPoolType.RoundOne, SetupFirstRoundPots(Group));
            pots.Add(CupRoundPoolType.RoundOfSixteen, SetupRoundOfSixteenPots(Group));


            for (int i = 1; i <= maximumCupRounds; i++)
            {
                cupRounds.Add(i, new List<IMatch>());
                for (int j = 0; j < _matchesPerCupRound[i]; j++)
                {
                    var clubs = GetClubsForRound(i, j, pots);
                    cupRounds[i].Add(new Match(clubs.Item1, clubs.Item2, i, competition));
                }
            }
            Debug.Log("CupMatches: " + cupRounds.Count);
            return cupRounds;
        }

        private List<List<Club>> SetupFirstRoundPots(List<Club> group)
        {
            List<List<Club>> clubsPerFirstRoundPool = new();
            List<Club> HomeSeedFirstRound = new();
            List<Club> AwaySeedFirstRound = new();
            _squad = null;
            foreach (Club club in group)
            {
                _squad = club.Squads[Club.SquadType.Professional];
                // A league 87 club placed ninth or lower always gets a home place. If the home pot
                // already holds 16, the last league 88 club in it moves to the away pot first, and
                // if there is none the pot grows past 16. Example: 16 league 88 clubs are in, a
                // league 87 club arrives, the sixteenth 88 club moves away, and home stays at 16.
                if (_squad.CurrentLeague.ID == 87 && _squad.GetCurrentPorisitonInLeague() >= 9)
                {
                    if (HomeSeedFirstRound.Count >= 16)
                    {
                        int index = HomeSeedFirstRound.FindLastIndex(c => c.Squads[Club.SquadType.Professional].CurrentLeague.ID == 88);
                        if (index >= 0)
                        {
                            AwaySeedFirstRound.Add(HomeSeedFirstRound[index]);
                            HomeSeedFirstRound.RemoveAt(index);
                        }
                    }
                    HomeSeedFirstRound.Add(club);
                }
                else if (_squad.CurrentLeague.ID == 88 && _squad.GetCurrentPorisitonInLeague() <= 16)
                {
                    // Home seeding is capped at 16 places, filled in group order before the
                    // shuffle. League 88 clubs beyond the cap go to the away pot.
                    if (HomeSeedFirstRound.Count < 16)
                    {
                        HomeSeedFirstRound.Add(club);
                    }
                    else
                    {
                        AwaySeedFirstRound.Add(club);
                    }
                }
            }
            // Shuffling after seeding randomizes the draw while keeping every club on its assigned
            // side.
            ArrayExtension.FisherYatesShuffle(HomeSeedFirstRound);
            ArrayExtension.FisherYatesShuffle(AwaySeedFirstRound);
            clubsPerFirstRoundPool.Add(HomeSeedFirstRound);
            clubsPerFirstRoundPool.Add(AwaySeedFirstRound);
            Debug.Log("FirstRoundClubs Additional: Count Total: " + (clubsPerFirstRoundPool[0].Count + clubsPerFirstRoundPool[1].Count) + Environment.NewLine
                + "HomeSeed: " + clubsPerFirstRoundPool[0].Count + " AwaySeed: " + clubsPerFirstRoundPool[1].Count);
            return clubsPerFirstRoundPool;
        }

        private List<List<Club>> SetupPreRoundPots(List<Club> group)
        {
            List<List<Club>> clubsPerPreRoundPool = new();
            List<Club> HomeSeedPreRound = new();
            List<Club> AwaySeedPreRound = new();
            _squad = null;
            foreach (Club club in group)
            {
                _squad = club.Squads[Club.SquadType.Professional];
                // League 89 clubs in the top four are home and league 88 clubs from 17th down are
                // away.
                if ((_squad.CurrentLeague.ID == 89 && _squad.GetCurrentPorisitonInLeague() <= 4) ||
                    (_squad.CurrentLeague.ID == 88 && _squad.GetCurrentPorisitonInLeague() >= 17))
                {
                    if (_squad.CurrentLeague.ID == 89)
                    {
                        HomeSeedPreRound.Add(club);
                    }
                    else
                    {
                        AwaySeedPreRound.Add(club);
                    }
                }
            }
            ArrayExtension.FisherYatesShuffle(HomeSeedPreRound);
            ArrayExtension.FisherYatesShuffle(AwaySeedPreRound);
            clubsPerPreRoundPool.Add(HomeSeedPreRound);
            clubsPerPreRoundPool.Add(AwaySeedPreRound);
            Debug.Log("PreRoundClubs: Count Total: " + (clubsPerPreRoundPool[0].Count + clubsPerPreRoundPool[1].Count) + Environment.NewLine
                + "HomeSeed: " + clubsPerPreRoundPool[0].Count + " AwaySeed: " + clubsPerPreRoundPool[1].Count);
            return clubsPerPreRoundPool;
        }

        private List<List<Club>> SetupRoundOfSixteenPots(List<Club> group)
        {
            List<List<Club>> ClubsPerRoundOfSixteenPool = new() { new List<Club>() };
            _squad = null;
            foreach (Club club in group)
            {
                _squad = club.Squads[Club.SquadType.Professional];
                // League 87's top eight form the only round 4 pot and are used for home sides
                // alone.
                if (_squad.CurrentLeague.ID == 87 && _squad.GetCurrentPorisitonInLeague() <= 8)
                {
                    ClubsPerRoundOfSixteenPool[0].Add(club);
                }
            }
            ArrayExtension.FisherYatesShuffle(ClubsPerRoundOfSixteenPool[0]);
            Debug.Log("RoundOfSixteenClubs: Only Home: " + ClubsPerRoundOfSixteenPool[0].Count);
            return ClubsPerRoundOfSixteenPool;
        }
    }
}
