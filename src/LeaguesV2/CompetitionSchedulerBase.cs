/*
 * Builds match schedules: round-robin days keyed from 1, each with a mirrored day in a second half
 * that swaps home and away, and a one-legged knockout whose first day pits a stronger half of the
 * clubs against a weaker half. Subclasses return their days from GetPairingsPerDay and may also
 * expose the indices of extra relegation days. The static helpers share no state. RotateClubsIds
 * drives the round robin, and SetupPots feeds the knockout's first day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorlaRen.Math;

namespace LeaguesV2
{
    public abstract class CompetitionSchedulerBase
    {
        /// <summary>
        /// Maps a day index to that day's matches. The round-robin helper yields keys 1 to 2(n-1)
        /// with no gaps, and the league schedulers rely on that when they append days at Count + 1.
        /// </summary>
        public abstract Dictionary<int, List<IMatch>> GetPairingsPerDay();
        /// <summary>
        /// The match-day indices of the relegation ties; null for a competition without relegation
        /// days, such as a cup.
        /// </summary>
        public virtual List<int> GetRelegationMatchDayIndices()
        {
            return null;
        }

        /// <summary>
        /// One circle-method step: index 0 stays fixed and the club at index 1 moves to the end, so
        /// [A,B,C,D] becomes [A,C,D,B]. The list passed in is changed in place and returned, and it
        /// needs at least two entries.
        /// </summary>
        public static List<Club> RotateClubsIds(List<Club> group)
        {
            Club remove_club = group[1];
            group.RemoveAt(1);
            group.Add(remove_club);

            return group;
        }

        protected static Dictionary<int, List<Match>> SetPairingsOneLeggedKO(List<Club> Group,
                                                                             Dictionary<int, List<Match>> result,
                                                                             ICompetitionBase competition)
        {
            // The caller's dictionary is emptied and refilled, so the returned object is that same
            // instance.
            result.Clear();

            // Fixed at log2(64) = 6 days. Each later day gets half as many empty matches as the
            // one before, so 16 clubs give 8, 4, 2, 1, 0 and 0.
            int numberOfMatchdays = (int)Math.Log(64, 2);

            var Pots = SetupPots(Group);
            // An odd count is rounded up so the null that SetupPots appends gets a slot.
            var numberOfClubs = Group.Count.IsEven() ? Group.Count : Group.Count + 1;
            for (var i = 1; i <= numberOfMatchdays; i++)
            {
                result.Add(i, new List<Match>());
                for (var j = 0; j < numberOfClubs / 2; j++)
                {
                    result[i].Add(new Match(null, null, i, competition));
                }

                numberOfClubs /= 2;
            }

            // Only the first day is filled. Slot i puts the i-th club of the stronger pot at home
            // against the i-th club of the weaker pot, and later days keep null clubs.
            for (var i = 0; i < result[1].Count; i++)
            {
                result[1][i].HomeClub = Pots[0][i];
                result[1][i].AwayClub = Pots[1][i];
            }

            return result;
        }

        protected static Dictionary<int, List<IMatch>> SetPairingsRoundRobin(List<Club> Group,
                                                                             ICompetitionBase competitionType)
        {
            // Group - The clubs from which pairs should be generated. 48 Clubs for example

            Dictionary<int, List<IMatch>> result = new Dictionary<int, List<IMatch>>();

            // Rotation works on this copy, so the caller's group keeps its order.
            List<Club> Group_Rotated = new List<Club>();

            for (var i = 0; i < Group.Count; i++)
            {
                Group_Rotated.Add(Group[i]);
            }

            // Adding a dummy team if odd numbers
            if (!Group.Count.IsEven())
            {
                Group_Rotated.Add(null);
            }

            // Total number of calculations to do
            int totalNumbersCalcs = Group.Count.IsEven() ? Group.Count : Group.Count + 1;

            // Number of Matchdays
            var numMatchdays = ((totalNumbersCalcs * (totalNumbersCalcs - 1)) / 2) / (totalNumbersCalcs / 2);

            // numMatchdays reduces to n - 1 for an even n. For example, 48 clubs give 1128
            // pairings / 24 per day = 47 days, so the loop builds days 1 to 47 and their mirrors
            // 48 to 94.
            for (var j = 1; j <= numMatchdays; j++)
            {
                result.Add(j, new List<IMatch>());
                result.Add(j + numMatchdays, new List<IMatch>());

                for (var counter = 0; counter < totalNumbersCalcs / 2; counter++)
                {
                    // Position k meets position n-1-k. The parity of j flips which side is at
                    // home, and the mirrored day reverses it again, so each pair meets once at
                    // home and once away. A pair containing the null dummy is skipped, which gives
                    // that club a bye.
                    if (j % 2 == 0)
                    {
                        // Match1 is the match from first half round robin Match 2 is the same game in the second half
                        // Each club needs to have 1 opponent in each half, hence the rotation after each matchday.
                        if (Group_Rotated[totalNumbersCalcs - 1 - counter] != null &&
                            Group_Rotated[counter] != null)
                        {
                            result[j].Add(new Match(Group_Rotated[totalNumbersCalcs - 1 - counter],
                                                    Group_Rotated[counter],
                                                    j,
                                                    competitionType));
                            result[j + numMatchdays].Add(new Match(Group_Rotated[counter],
                                                                   Group_Rotated[totalNumbersCalcs - 1 - counter],
                                                                   j + numMatchdays,
                                                                   competitionType));
                        }
                    }
                    else
                    {
                        if (Group_Rotated[totalNumbersCalcs - 1 - counter] != null &&
                            Group_Rotated[counter] != null)
                        {
                            result[j].Add(new Match(Group_Rotated[counter],
                                                    Group_Rotated[totalNumbersCalcs - 1 - counter],
                                                    j,
                                                    competitionType));
                            result[j + numMatchdays].Add(new Match(Group_Rotated[totalNumbersCalcs - 1 - counter],
                                                                   Group_Rotated[counter],
                                                                   j + numMatchdays,
                                                                   competitionType));
                        }
                    }
                }

                // Rotating after each day gives every club a new opponent. After n-1 rotations
                // each pair has met once per half.
                Group_Rotated = RotateClubsIds(Group_Rotated);
            }

            return result;
        }

        /// <summary>
        /// Returns two pots of equal size: the stronger half by professional-squad strength and the
        /// weaker half, each shuffled. For an odd group the null is appended after sorting, so the
        /// bye always lands in the weaker pot.
        /// </summary>
        private static List<List<Club>> SetupPots(List<Club> Group)
        {
            List<Club> Pot1 = new List<Club>(), Pot2 = new List<Club>(), GroupCopy = new List<Club>();
            for (var i = 0; i < Group.Count; i++)
            {
                GroupCopy.Add(Group[i]);
            }

            GroupCopy = GroupCopy.OrderByDescending(x => x.GetStrengthDummy(Club.SquadType.Professional)).ToList();

            if (!Group.Count.IsEven())
            {
                GroupCopy.Add(null);
            }

            for (int i = 0, j = GroupCopy.Count / 2; i < j; i++)
            {
                Pot1.Add(GroupCopy[i]);
                Pot2.Add(GroupCopy[i + j]);
            }

            // Shuffling within each pot randomises which strong club meets which weak one while
            // keeping the strong-versus-weak split.
            ArrayExtension.FisherYatesShuffle(Pot1, null);
            ArrayExtension.FisherYatesShuffle(Pot2, null);

            var result = new List<List<Club>>();
            result.Add(Pot1);
            result.Add(Pot2);

            return result;
        }
    }
}
