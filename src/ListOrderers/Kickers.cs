/*
 * Sorts lists of Kicker objects by one chosen attribute, either into a new list or by rearranging
 * the caller's list. Each public entry point passes an OrderAttribute to a switch. The switch
 * picks a key selector, and in some cases a custom comparer, and hands it to SmartOrder or
 * SmartOrderInPlace. SmartOrder uses LINQ, which is stable and returns a new list.
 * SmartOrderInPlace uses List.Sort, which is unstable and reorders the given list. The copying
 * path handles far more attributes than the in-place path, and a separate overload orders by
 * strength adjusted for each kicker's lineup position. Keys built from league statistics index
 * KickerStatsPerLeague[0] by the current club's league ID, so they need every kicker to have a
 * current club with a league.
 */
using Database;
using System;
using System.Collections.Generic;
using System.Linq;
using Enums.Training;
using UnityEngine;

namespace ListOrderers
{
    /// <summary>
    /// Holds no state of its own; the training intensity keys read the shared GameManager.Instance,
    /// and everything else comes from the kickers, the lineup and the game design config.
    /// </summary>
    public static class Kickers
    {
        //=========================
        //==EXTERNAL == FACING
        //=========================

        public enum OrderAttribute
        {
            /// <summary>
            /// Not every value has a case in both orderers: the copying path returns null for
            /// values it does not list (for example Region or Scout), and the in-place path leaves
            /// the list untouched for values it does not list.
            /// </summary>
            None,
            Strength,
            Cluster,
            Position,
            Talent,
            Name,
            Age,
            CrossSeasonalAvgRating,
            CurrentLeagueTries,
            CurrentLeagueGoals,
            CurrentLeagueAssists,
            CurrentLeaguePoints,
            Marketworth,
            Transferfee,

            //==For Transfer
            Difference,
            JerseyNumber,
            MasteryPremium,
            NonRelegationPremium,
            IntCupPremium,
            //==End For Transfer

            Salary,
            ContractEnd,
            TransferOption,
            ClubTransferType,
            Club,
            PreviousClub,
            League,
            Country,
            Region,
            Scout,
            Status,
            Training,
            Freshness,
            Stamina,
            Morale,
            Intensity,
            MatchesPlayed,
            MatchParticipationPremium,
            GoalPremium,
            PointPremium,
            Foot,
            Sideposition,
            ActualStrength,
            ContractOptions,
            AllPremiums,
            SubstitutionIn,
            SubstitutionOut,
            TimePlayed,
            MinutesPerGoal,
            YellowCards,
            YellowRedCards,
            RedCards,
            Form,
            FirstName,
            LastMatchGoals,
            LastMatchAssists,
            LastMatchRating,
            LastMatchTries,
            LastMatchSubInTime,
            LastMatchSubOutTime,
            Skills,
            TrainingState,
            TrainingIntensity,
            SpecialTraining,
            SkillTrainingProgress,
            CurrentPosition,
            NameAndPosition,
            GamePracticeForProfessionals,
            LeaguePoints,
            ContractExpiringReason,
            SeasonalAvgRating,
        }
        /// <summary>
        /// The result is usually a new list, but None and Sideposition hand back the very list that
        /// was passed in, and unhandled attributes give null, so callers must cope with both.
        /// </summary>
        public static List<Kicker> GetOrderedList(List<Kicker> targetList, OrderAttribute targetValue, bool descending = false)
        {
            return OrderListBasedOnTarget(targetList, targetValue, descending);
        }

        /// <summary>
        /// Has an effect only for the attributes listed in OrderInPlaceListBasedOnTarget; any other
        /// value returns without changing the list and without signalling anything.
        /// </summary>
        public static void GetOrderedListInPlace(List<Kicker> targetList, OrderAttribute targetValue, bool descending = false)
        {
            OrderInPlaceListBasedOnTarget(targetList, targetValue, descending);
        }

        private static void OrderInPlaceListBasedOnTarget(List<Kicker> kickers, OrderAttribute target, bool descending)
        {
            // Cluster sorts by Position and Position sorts by newPosition, the same mapping the
            // copying path uses, so both paths agree on these two attributes.
            switch (target)
            {
                case OrderAttribute.Strength:
                    SmartOrderInPlace(kickers, x => x.Strength, descending);
                    return;

                case OrderAttribute.Cluster:
                    SmartOrderInPlace(kickers, x => x.Position, descending);
                    return;

                case OrderAttribute.Position:
                    SmartOrderInPlace(kickers, x => x.newPosition, descending);
                    return;

                case OrderAttribute.Talent:
                    SmartOrderInPlace(kickers, x => x.Talent, descending);
                    return;

                case OrderAttribute.Name:
                    SmartOrderInPlace(kickers, x => x.GetFullFormattedName(), descending);
                    return;

                case OrderAttribute.Age:
                    SmartOrderInPlace(kickers, x => x.Age, descending);
                    return;

                case OrderAttribute.Marketworth:
                    SmartOrderInPlace(kickers, x => x.MarketWorth, descending);
                    return;

                case OrderAttribute.Salary:
                    // A kicker without a current contract counts as earning 0, so such kickers
                    // come first in ascending order.
                    SmartOrderInPlace(kickers, x => x.GetCurrentContract()?.Salary ?? 0M, descending);
                    return;

                case OrderAttribute.CrossSeasonalAvgRating:
                    {
                        // This comparer works on whole Kicker objects, so the overload without a
                        // key selector is used.
                        var comparer = new KickerComparerClubExistanceAndStatisticsAverageGrade();
                        SmartOrderInPlace(kickers, descending, comparer);
                        return;
                    }

                case OrderAttribute.Status:
                    // The key is a bool, and false sorts before true, so kickers who are not
                    // injured come first in ascending order.
                    SmartOrderInPlace(kickers, x => x.Injured, descending);
                    return;

                case OrderAttribute.Training:
                    SmartOrderInPlace(kickers, x => x.Training, descending);
                    return;

                case OrderAttribute.Freshness:
                    SmartOrderInPlace(kickers, x => x.Freshness, descending);
                    return;

                case OrderAttribute.Stamina:
                    SmartOrderInPlace(kickers, x => x.Stamina, descending);
                    return;

                case OrderAttribute.Morale:
                    SmartOrderInPlace(kickers, x => x.Motivation, descending);
                    return;

                case OrderAttribute.LastMatchRating:
                    // Reads the MatchKicker object, so every kicker in the list needs one; its
                    // currentRating holds the rating from the latest match.
                    SmartOrderInPlace(kickers, x => x.MatchKicker.currentRating, descending);
                    return;

                case OrderAttribute.MatchesPlayed:
                    // The outer index 0 picks one set of statistics, and the league ID picks the
                    // inner entry; a kicker with no current club or league fails here.
                    SmartOrderInPlace(kickers, x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].MatchesPlayed, descending);
                    return;
            }
        }

        /// <summary>
        /// Needs a lineup rather than an attribute; the lineup supplies the position used to adjust
        /// each kicker's actual strength.
        /// </summary>
        public static List<Kicker> GetOrderedList(List<Kicker> targetList, LineUp lineup, bool descending = false)
        {
            return OrderListBasedOnActualStrengthWithPositionModifier(targetList, lineup, descending);
        }
        //============================
        //== INTERNAL == FUNCTIONS
        //=============================
        private static List<Kicker> OrderListBasedOnTarget(List<Kicker> kickers, OrderAttribute target, bool descending)
        {
            switch (target)
            {
                // Returns the input instance itself, so changing the result also changes the
                // caller's list.
                case OrderAttribute.None:
                    return kickers;
                case OrderAttribute.Strength:
                    return SmartOrder(kickers, x => x.Strength, descending);
                case OrderAttribute.Cluster:
                    return SmartOrder(kickers, x => x.Position, descending);
                case OrderAttribute.Position:
                    return SmartOrder(kickers, x => x.newPosition, descending);
                case OrderAttribute.Talent:
                    return SmartOrder(kickers, x => x.Talent, descending);
                case OrderAttribute.Name:
                    return SmartOrder(kickers, x => x.GetFullFormattedName(), descending);
                case OrderAttribute.Age:
                    return SmartOrder(kickers, x => x.Age, descending);
                case OrderAttribute.Marketworth:
                    return SmartOrder(kickers, x => x.MarketWorth, descending);
                case OrderAttribute.Transferfee:
                    var transferComparer = new KickerContractTransferPriceComparer();
                    // The key is the contract itself, which may be null, so the comparer decides
                    // where kickers without a contract end up.
                    return SmartOrder(kickers, x => x.GetCurrentContract(), descending, transferComparer);
                case OrderAttribute.JerseyNumber:
                    return SmartOrder(kickers, x => x.SquadNumber, descending);
                case OrderAttribute.Salary:
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.Salary ?? 0M, descending);
                case OrderAttribute.ContractEnd:
                    // A missing contract becomes a default-constructed CalDate, so those kickers
                    // sort wherever that default date falls.
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.GetEndDate() ?? new CalDate(), descending);
                case OrderAttribute.TransferOption:
                    return SmartOrder(kickers, x => x.Transfer, descending);
                case OrderAttribute.ClubTransferType:
                    // A missing contract is treated as a Purchase option.
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.Option ?? Kicker.TransferOption.Purchase, descending);
                case OrderAttribute.Club:
                    var clubComparer = new ClubComparerExistsanceAndName();
                    // CurrentClub may be null for kickers without a club, and the club comparer
                    // receives that null value and decides its place.
                    return SmartOrder(kickers, x => x.CurrentClub, descending, clubComparer);
                case OrderAttribute.PreviousClub:
                    var prevClubComparer = new ClubComparerExistsanceAndName();
                    return SmartOrder(kickers, x => x.PreviousClub, descending, prevClubComparer);
                case OrderAttribute.League:
                    var leagueComparer = new ClubComparerExistanceAndLeague();
                    // Uses the club as the key but compares it by its league through a different
                    // comparer, so the League case and the Club case share one key and differ only
                    // in the comparer.
                    return SmartOrder(kickers, x => x.CurrentClub, descending, leagueComparer);
                case OrderAttribute.Country:
                    return SmartOrder(kickers, x => x.NativeCountry.Name, descending);
                case OrderAttribute.Status:
                    return SmartOrder(kickers, x => x.Injured, descending);
                case OrderAttribute.Training:
                    return SmartOrder(kickers, x => x.Training, descending);
                case OrderAttribute.Freshness:
                    return SmartOrder(kickers, x => x.Freshness, descending);
                case OrderAttribute.Stamina:
                    return SmartOrder(kickers, x => x.Stamina, descending);
                case OrderAttribute.Morale:
                    return SmartOrder(kickers, x => x.Motivation, descending);
                case OrderAttribute.CrossSeasonalAvgRating:
                    // we have to put the statistics check into the comparer
                    var statComparer = new KickerComparerClubExistanceAndStatisticsAverageGrade();
                    Debug.Log("Comparing Kicker AvrGrade");
                    // The identity key passes each whole kicker to the comparer, which has to read
                    // both the club and the statistics.
                    return SmartOrder(kickers, x => x, descending, statComparer);
                case OrderAttribute.SeasonalAvgRating:
                    // Filters first, so kickers with an average grade of 0 or less are dropped.
                    // For example, five kickers of whom two have grade 0 give a three-element
                    // result, unlike every other case.
                    return SmartOrder(kickers.Where(x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].AverageGrade > 0 ).ToList(), x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].AverageGrade, descending);
                case OrderAttribute.CurrentLeagueTries:
                    return SmartOrder(kickers, x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].Tries, descending);
                case OrderAttribute.CurrentLeagueGoals:
                    return SmartOrder(kickers, x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].Goals, descending);
                case OrderAttribute.CurrentLeagueAssists:
                    return SmartOrder(kickers, x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].Assists, descending);
                case OrderAttribute.CurrentLeaguePoints:
                    return SmartOrder(kickers, x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].ScorerPoints, descending);
                case OrderAttribute.LastMatchRating:
                    return SmartOrder(kickers, x => x.MatchKicker.currentRating, descending);
                case OrderAttribute.LastMatchTries:
                    return SmartOrder(kickers, x => x.MatchKicker.Tries, descending);
                case OrderAttribute.LastMatchGoals:
                    return SmartOrder(kickers, x => x.MatchKicker.Goals, descending);
                case OrderAttribute.LastMatchAssists:
                    return SmartOrder(kickers, x => x.MatchKicker.Assists, descending);
                case OrderAttribute.LastMatchSubInTime:
                    return SmartOrder(kickers, x => x.MatchKicker.substitutedIn, descending);
                case OrderAttribute.LastMatchSubOutTime:
                    return SmartOrder(kickers, x => x.MatchKicker.substitutedOut, descending);
                case OrderAttribute.Difference:
                    // Uses the absolute gap between market worth and transfer sum, with 0 when
                    // there is no contract. For example, worth 500000 and transfer sum 350000 give
                    // 150000, so ascending order puts the closest matches first.
                    return SmartOrder(kickers, x => Mathf.Abs((float)x.MarketWorth - (float)(x.GetCurrentContract()?.TransferSum ?? 0)), descending);
                case OrderAttribute.MasteryPremium:
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.MasteryBonus ?? 0, descending);
                case OrderAttribute.NonRelegationPremium:
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.NonRelegationBonus ?? 0, descending);
                case OrderAttribute.IntCupPremium:
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.InternationalBonus ?? 0, descending);
                case OrderAttribute.Intensity:
                    // Looks up a per-kicker intensity in the shared training manager by kicker ID,
                    // so each kicker's ID must have an entry there.
                    return SmartOrder(kickers, x => GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[x.ID], descending);
                case OrderAttribute.MatchesPlayed:
                    return SmartOrder(kickers, x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].MatchesPlayed, descending);
                case OrderAttribute.LeaguePoints:
                    return SmartOrder(kickers, x => x.Statistics.KickerStatsPerLeague[0][(int)x.CurrentClub.CurrentLeague.GetLeagueID()].LeaguePoints, descending);
                case OrderAttribute.MatchParticipationPremium:
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.ParticipationBonus ?? 0, descending);
                case OrderAttribute.GoalPremium:
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.GoalBonus ?? 0, descending);
                case OrderAttribute.PointPremium:
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.PointBonus ?? 0, descending);
                case OrderAttribute.Foot:
                    return SmartOrder(kickers, x => x.Foot, descending);
                case OrderAttribute.ActualStrength:
                    return SmartOrder(kickers, x => x.ActualStrength, descending);
                case OrderAttribute.AllPremiums:
                    // Sums all premiums set on the contract; a kicker without a contract counts as
                    // 0.
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.GetAllSetPremiums() ?? 0M, descending);
                case OrderAttribute.ContractOptions:
                    // Orders by how many contract options exist, not by which ones; no contract
                    // counts as 0 options.
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.GetAllContractOptions().Length ?? 0, descending);
                case OrderAttribute.ContractExpiringReason:
                    return SmartOrder(kickers, x => x.GetCurrentContract()?.ExpiringType ?? KickerContract.ExpiringReason.None, descending);
                case OrderAttribute.SubstitutionIn:
                    return SmartOrder(kickers, x => x.Statistics.GetInSubstitutions(), descending);
                case OrderAttribute.SubstitutionOut:
                    return SmartOrder(kickers, x => x.Statistics.GetOutSubstitutions(), descending);
                case OrderAttribute.TimePlayed:
                    return SmartOrder(kickers, x => x.Statistics.GetMinutesPlayed(), descending);
                case OrderAttribute.MinutesPerGoal:
                    // Kickers without a goal get 999 instead of dividing by zero. For example, 450
                    // minutes and 3 goals give 150, which sorts before a non-scorer's 999 in
                    // ascending order.
                    return SmartOrder(kickers, x => x.Statistics.GetGoals() == 0 ? 999 : x.Statistics.GetMinutesPlayed() / x.Statistics.GetGoals(), descending);
                case OrderAttribute.YellowCards:
                    return SmartOrder(kickers, x => x.Statistics.GetCurrentYellowCards(), descending);
                case OrderAttribute.YellowRedCards:
                    return SmartOrder(kickers, x => x.Statistics.GetCurrentYellowRedCards(), descending);
                case OrderAttribute.RedCards:
                    return SmartOrder(kickers, x => x.Statistics.GetCurrentRedCards(), descending);
                case OrderAttribute.Form:
                    return SmartOrder(kickers, x => x.Form, descending);
                case OrderAttribute.Sideposition:
                    // Sideposition returns the input list unchanged and in its original order.
                    return kickers;
                case OrderAttribute.FirstName:
                    return SmartOrder(kickers, x => x.FirstName, descending);
                case OrderAttribute.Skills:
                    // Passes GetSkillCount as a method group; it counts merits and flaws together.
                    return SmartOrder(kickers, GetSkillCount, descending);
                case OrderAttribute.TrainingState:
                    // Gives 1 when a skill is queued for training and 0 otherwise, so ascending
                    // order puts kickers with nothing queued first.
                    return SmartOrder(kickers, x => x.Skills.GetSkillToTrain() == null ? 0 : 1, descending);
                case OrderAttribute.TrainingIntensity:
                    // Casts the same per-kicker intensity used by the Intensity case to int.
                    return SmartOrder(kickers, x => (int)GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[x.ID], descending);
                case OrderAttribute.SpecialTraining:
                    return SmartOrder(kickers, x => x.SpecialTraining ? 1 : 0, descending);
                case OrderAttribute.SkillTrainingProgress:
                    // Calls GetSkillToTrain twice; kickers with no skill to train count as 0 days.
                    return SmartOrder(kickers, x => x.Skills.GetSkillToTrain() == null ? 0 : x.Skills.GetSkillToTrain().TrainingSkillDuration.Days, descending);
                case OrderAttribute.CurrentPosition:
                    return SmartOrder(kickers, x => x.MatchKicker.CurrentPosition, descending);
                case OrderAttribute.NameAndPosition:
                    // Position is the primary key and the formatted name breaks ties; descending
                    // reverses both keys, so names also run Z to A inside each position.
                    if (!descending)
                    {
                        return kickers
                            .OrderBy(k => k.Position)
                            .ThenBy(k => k.GetFullFormattedName())
                            .ToList();
                    }
                    else
                    {
                        return kickers
                        .OrderByDescending(k => k.Position)
                        .ThenByDescending(k => k.GetFullFormattedName())
                        .ToList();
                    }
                // Puts kickers in their club's professional squad first, then everyone else, each
                // group sorted by Strength. The direction applies only inside each group. For
                // example, professionals at 70 and 80 plus another kicker at 90 give 70, 80, 90
                // ascending and 80, 70, 90 descending.
                case OrderAttribute.GamePracticeForProfessionals:
                    List<Kicker> listAll = new List<Kicker>();
                    List<Kicker> listOld = new List<Kicker>();
                    for(int i = 0; i < kickers.Count; i++)
                    {
                        // Fetches the professional squad and searches it once for every kicker,
                        // and needs each kicker to have a current club.
                        if (kickers[i].CurrentClub.GetKickers(Club.SquadType.Professional).Contains(kickers[i]))
                        {
                            listAll.Add(kickers[i]);
                        }
                        else
                        {
                            listOld.Add(kickers[i]);
                        }
                    }
                    listAll = SmartOrder(listAll, x => x.Strength, descending);
                    listOld = SmartOrder(listOld, x => x.Strength, descending);

                    // Appending after sorting keeps the two groups separate, with professionals
                    // always ahead.
                    listAll.AddRange(listOld);

                    return listAll;
                default:
                    // Returns null for attributes without a case, such as Region, Scout, Training
                    // state variants not listed, or CurrentPosition's siblings.
                    return null;
            }
        }

        /// <summary>
        /// Counts one for each merit and one for each flaw across every skill index in the config,
        /// so a kicker with merits at 2 and 5 and a flaw at 7 scores 3.
        /// </summary>
        private static int GetSkillCount(Kicker k)
        {
            var config = GameDesignData.KickerAttributes.Config;
            int skillCount = 0;
            // Loops over the length of the configured skill list, so the indices passed to
            // HasMerit and HasFlaw always match the config's skills.
            for (int i = 0; i < config.SkillList.SkillList.Count; ++i)
            {
                if (k.HasMerit(i))
                    skillCount++;
                if (k.HasFlaw(i))
                    skillCount++;
            }
            return skillCount;
        }

        private static List<Kicker> OrderListBasedOnActualStrengthWithPositionModifier(List<Kicker> kickers, LineUp lineup, bool descending)
        {
            // Every kicker in the list must have an entry in this lineup mapping, or the lookup
            // inside the key selector fails.
            var positionDict = lineup.GetFieldKickerToPositionDict();

            // Strength is recalculated for each kicker with the position the lineup gives it.
            return SmartOrder(kickers, x => KickerAttributesConfig.CalculateActualStrengthWithPositionModifier(x, positionDict[x]), descending);
        }
        //general implementation, use this as a default
        public static List<Kicker> SmartOrder<T>(List<Kicker> kickers, Func<Kicker, T> keySelector, bool descending, IComparer<T> comparer = null)
        {
            // Both branches build a new list through ToList, and LINQ ordering is stable, so
            // kickers with equal keys keep their input order.
            if (comparer == null)
            {
                if (!descending)
                {
                    return kickers.OrderBy(keySelector).ToList();
                }
                else
                {
                    return kickers.OrderByDescending(keySelector).ToList();
                }
            }
            else
            {
                if (!descending)
                {
                    return kickers.OrderBy(keySelector, comparer).ToList();
                }
                else
                {
                    return kickers.OrderByDescending(keySelector, comparer).ToList();
                }
            }
        }

        /// <summary>
        /// The key selector runs twice for every comparison, so costly keys such as the formatted
        /// name are computed many times. List.Sort is not stable, so kickers with equal keys may
        /// swap places.
        /// </summary>
        public static void SmartOrderInPlace<T>(List<Kicker> kickers, Func<Kicker, T> keySelector, bool descending) where T : IComparable
        {
            if (!descending)
                kickers.Sort((a, b) => keySelector(a).CompareTo(keySelector(b)));
            else
                kickers.Sort((a, b) => keySelector(b).CompareTo(keySelector(a)));
        }

        /// <summary>
        /// A comparer must be supplied even though the parameter defaults to null, because both
        /// branches call it directly.
        /// </summary>
        public static void SmartOrderInPlace(List<Kicker> kickers, bool descending, IComparer<Kicker> comparer = null)
        {
            if (!descending)
                kickers.Sort((a, b) => comparer.Compare(a, b));
            else
                kickers.Sort((a, b) => comparer.Compare(b, a));
        }
    }
}
