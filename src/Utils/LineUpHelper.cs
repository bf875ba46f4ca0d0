/*
 * Builds and scores team lineups from formation skeletons supplied by the FormationLibrary
 * component. GenerateOptimalLineUp is the core pipeline: it drops injured kickers and places
 * kickers on slots matching their exact position. It then places kickers by position cluster, and
 * finally fills the remaining gaps and the bench with the strongest leftovers.
 * FillLineUpWithBestRest runs the same steps while keeping kickers already on the field, and
 * GetTargetLineUpFromFormationList runs the pipeline for each formation and keeps the best score.
 * The insert methods change the LineUp passed to them and take kickers from the front of sorted
 * lists, so the lists must be sorted first.
 */
using Enums.Training;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utils
{
    internal class LineUpHelper
    {
        /// <summary>
        /// These enum value counts are computed once, when the class is first used.
        /// </summary>
        public static int KickerNewPositionsCount = System.Enum.GetValues(typeof(Kicker.NewPositions)).Length;
        public static int KickerClusterCount = System.Enum.GetValues(typeof(Kicker.Positions)).Length;
        private static Dictionary<FormationID, int[]> formationDefinitions = null;

        /// <summary>
        /// The dictionary is built from the FormationLibrary on the first read and cached after
        /// that; the setter is private, so only this class can replace the cache.
        /// </summary>
        public static Dictionary<FormationID, int[]> FormationDefinitions
        {
            get
            {
                if (formationDefinitions == null)
                {
                    formationDefinitions = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().CreateFormationDefinitionsDict();
                }
                return formationDefinitions;
            }
            private set
            {
                formationDefinitions = value;
            }
        }

        /// <summary>
        /// None is -1, so the real options number from 0, starting with Strength.
        /// </summary>
        public enum LineUpOption
        {
            None = -1,
            Strength,
            Freshness,
            Stamina,
            Youngest,
            LeastMatches,
            Free,
            MostMatches,
            MostMotivated,
            LeastMotivated,
            MostExperienced,
            LastRating,
            GamePracticeForProfessionals,
            CrossSeasonalAvgRating,
            SeasonalAvgRating
        }

        /// <summary>
        /// Places kickers on slots that match their exact position and returns every kicker that
        /// was not placed. Placed kickers are removed from their lists in AvailableKickers, so the
        /// dictionary is changed for the caller.
        /// </summary>
        public static List<Kicker> InsertPositionSpecificLineUp(LineUp CurrentBuildingLineUp, Dictionary<Kicker.NewPositions, List<Kicker>> AvailableKickers, bool skipFilledKicker = false)
        {
            List<Kicker> notUsedKickerList = new List<Kicker>();
            // Kickers whose exact position is None are never placed here and go straight to the
            // unused list.
            notUsedKickerList.AddRange(AvailableKickers[Kicker.NewPositions.None]);

            List<List<KeyValuePair<Kicker, Vector2>>> lineUpLists = CurrentBuildingLineUp.GetAllLists();
            // The first goalkeeper is placed when the goalkeeper slot is empty or skipFilledKicker
            // is false; the rest of that group goes to the unused list.
            if (AvailableKickers[Kicker.NewPositions.GK].Count > 0 && (CurrentBuildingLineUp.Goalkeeper.Key == null || skipFilledKicker == false))
            {
                CurrentBuildingLineUp.Goalkeeper = new KeyValuePair<Kicker, Vector2>(AvailableKickers[Kicker.NewPositions.GK][0], CurrentBuildingLineUp.Goalkeeper.Value);
                AvailableKickers[Kicker.NewPositions.GK].RemoveAt(0);
                notUsedKickerList.AddRange(AvailableKickers[Kicker.NewPositions.GK]);
            }
            else
            {
                notUsedKickerList.AddRange(AvailableKickers[Kicker.NewPositions.GK]);
            }

            int listIndex = 0;
            // Position groups from index 2 upward are paired in order with the lists from
            // GetAllLists: index 2 goes to the first list, index 3 to the second, and so on. The
            // order of the NewPositions values must therefore match the order of those lists.
            for (int clusterIndex = 2; clusterIndex < AvailableKickers.Count; clusterIndex++)
            {
                // The inner loop stops as soon as the current position group runs out of kickers.
                for (int kickerSlotIndex = 0; kickerSlotIndex < lineUpLists[listIndex].Count && AvailableKickers[(Kicker.NewPositions)clusterIndex].Count > 0; kickerSlotIndex++)
                {
                    // The check reduces to a slot that already holds a kicker while
                    // skipFilledKicker is true; empty slots are always filled.
                    if (lineUpLists[listIndex][kickerSlotIndex].Key != null && (lineUpLists[listIndex][kickerSlotIndex].Key == null || skipFilledKicker == true))
                    {
                        continue;
                    }

                    lineUpLists[listIndex][kickerSlotIndex] = new KeyValuePair<Kicker, Vector2>(AvailableKickers[(Kicker.NewPositions)clusterIndex][0], lineUpLists[listIndex][kickerSlotIndex].Value);
                    AvailableKickers[(Kicker.NewPositions)clusterIndex].RemoveAt(0);
                }
                // Kickers left in a group after its slots are filled count as unused.
                notUsedKickerList.AddRange(AvailableKickers[(Kicker.NewPositions)clusterIndex]);
                listIndex++;
            }

            return notUsedKickerList;
        }

        /// <summary>
        /// Fills slots that are still empty with kickers of the matching cluster: forwards go into
        /// offense, then defense into defense, then midfielders into midfield. It returns the same
        /// dictionary, without the placed kickers, ready for InsertBestRest.
        /// </summary>
        public static Dictionary<Kicker.Positions, List<Kicker>> InsertPositionClusterSpecificLineUp(LineUp CurrentBuildingLineUp, Dictionary<Kicker.Positions, List<Kicker>> sortedNotUsedKickerDict)
        {
            // The goalkeeper counts as empty only when it equals the default pair, a null kicker
            // with a zero vector; a new goalkeeper is given a zero vector.
            if (CurrentBuildingLineUp.Goalkeeper.Equals(new KeyValuePair<Kicker, Vector2>()) && sortedNotUsedKickerDict[Kicker.Positions.Goalkeeper].Count > 0)
            {
                CurrentBuildingLineUp.Goalkeeper = new KeyValuePair<Kicker, Vector2>(sortedNotUsedKickerDict[Kicker.Positions.Goalkeeper][0], new Vector2(0f, 0f));
                sortedNotUsedKickerDict[Kicker.Positions.Goalkeeper].RemoveAt(0);
            }


            // The offense, defense and midfield lists are fetched and filled one after another;
            // within each, slots are taken in list order, so earlier lists get the higher-sorted
            // kickers.
            List<List<KeyValuePair<Kicker, Vector2>>> lineUpToInsert = CurrentBuildingLineUp.GetOffenseLists();
            for (int i = 0; i < lineUpToInsert.Count; i++)
            {
                for (int j = 0; j < lineUpToInsert[i].Count && sortedNotUsedKickerDict[Kicker.Positions.Forward].Count > 0; j++)
                {
                    // Filled slots are left alone, so kickers placed by exact position are kept.
                    if (lineUpToInsert[i][j].Key == null)
                    {
                        lineUpToInsert[i][j] = new KeyValuePair<Kicker, Vector2>(sortedNotUsedKickerDict[Kicker.Positions.Forward][0], lineUpToInsert[i][j].Value);
                        sortedNotUsedKickerDict[Kicker.Positions.Forward].RemoveAt(0);
                    }
                }
            }

            lineUpToInsert = CurrentBuildingLineUp.GetDefenseLists();
            for (int i = 0; i < lineUpToInsert.Count; i++)
            {
                for (int j = 0; j < lineUpToInsert[i].Count && sortedNotUsedKickerDict[Kicker.Positions.Defense].Count > 0; j++)
                {
                    if (lineUpToInsert[i][j].Key == null)
                    {
                        lineUpToInsert[i][j] = new KeyValuePair<Kicker, Vector2>(sortedNotUsedKickerDict[Kicker.Positions.Defense][0], lineUpToInsert[i][j].Value);
                        sortedNotUsedKickerDict[Kicker.Positions.Defense].RemoveAt(0);
                    }
                }
            }

            lineUpToInsert = CurrentBuildingLineUp.GetMidfieldLists();
            for (int i = 0; i < lineUpToInsert.Count; i++)
            {
                for (int j = 0; j < lineUpToInsert[i].Count && sortedNotUsedKickerDict[Kicker.Positions.Midfield].Count > 0; j++)
                {
                    if (lineUpToInsert[i][j].Key == null)
                    {
                        lineUpToInsert[i][j] = new KeyValuePair<Kicker, Vector2>(sortedNotUsedKickerDict[Kicker.Positions.Midfield][0], lineUpToInsert[i][j].Value);
                        sortedNotUsedKickerDict[Kicker.Positions.Midfield].RemoveAt(0);
                    }
                }
            }

            return sortedNotUsedKickerDict;
        }

        /// <summary>
        /// This is the last step of the pipeline: all leftover kickers, whatever their cluster, are
        /// merged and ordered by strength. They then fill the goalkeeper, any empty field slot and
        /// finally the bench.
        /// </summary>
        public static LineUp InsertBestRest(LineUp CurrentBuildingLineUp, Dictionary<Kicker.Positions, List<Kicker>> sortedAvaiableKickers)
        {
            List<Kicker> bestRestList = new List<Kicker>();

            // Goalkeepers are merged last, but the strength ordering below decides the final
            // order.
            bestRestList.AddRange(sortedAvaiableKickers[Kicker.Positions.Forward]);
            bestRestList.AddRange(sortedAvaiableKickers[Kicker.Positions.Midfield]);
            bestRestList.AddRange(sortedAvaiableKickers[Kicker.Positions.Defense]);
            bestRestList.AddRange(sortedAvaiableKickers[Kicker.Positions.Goalkeeper]);

            bestRestList = ListOrderers.Kickers.GetOrderedList(bestRestList, ListOrderers.Kickers.OrderAttribute.Strength, true);

            // Any leftover kicker, not only a goalkeeper, takes the goal when no goalkeeper was
            // placed earlier.
            if (CurrentBuildingLineUp.Goalkeeper.Equals(new KeyValuePair<Kicker, Vector2>()) && bestRestList.Count > 0)
            {
                CurrentBuildingLineUp.Goalkeeper = new KeyValuePair<Kicker, Vector2>(bestRestList[0], new Vector2(0f, 0f));
                bestRestList.RemoveAt(0);
            }

            List<List<KeyValuePair<Kicker, Vector2>>> lineUpToInsert = CurrentBuildingLineUp.GetAllLists();

            for (int i = 0; i < lineUpToInsert.Count; i++)
            {
                for (int j = 0; j < lineUpToInsert[i].Count && bestRestList.Count > 0; j++)
                {
                    if (lineUpToInsert[i][j].Key == null)
                    {
                        lineUpToInsert[i][j] = new KeyValuePair<Kicker, Vector2>(bestRestList[0], lineUpToInsert[i][j].Value);
                        bestRestList.RemoveAt(0);
                    }
                }
            }

            // This is counted before the bench is filled: a bench of 7 entries with 4 kickers left
            // gives 3 trailing entries to remove, leaving a bench of 4.
            int numberOfListEntriesToDelete = Mathf.Max(0, CurrentBuildingLineUp.Bench.Count - bestRestList.Count);

            // Bench entries are overwritten from the front whether or not they already hold a
            // kicker; only their positions are kept.
            for (int i = 0; i < CurrentBuildingLineUp.Bench.Count && bestRestList.Count > 0; i++)
            {
                CurrentBuildingLineUp.Bench[i] = new KeyValuePair<Kicker, Vector2>(bestRestList[0], CurrentBuildingLineUp.Bench[i].Value);
                bestRestList.RemoveAt(0);
            }

            for (int i = 0; i < numberOfListEntriesToDelete; i++)
            {
                CurrentBuildingLineUp.Bench.RemoveAt(CurrentBuildingLineUp.Bench.Count - 1); // Remove last entry as its empty
            }

            return CurrentBuildingLineUp;
        }

        /// <summary>
        /// Orders the list by the attribute matching the target. Most cases sort the given list in
        /// place and return it, so the caller's list changes; SeasonalAvgRating and
        /// GamePracticeForProfessionals return the result of GetOrderedList instead. None and Free
        /// have no case and yield null. The boolean flag is flipped between paired options, such as
        /// Youngest and MostExperienced on age, or LeastMatches and MostMatches on matches played.
        /// </summary>
        public static List<Kicker> GetKickerListSortedByLineUpTarget(List<Kicker> kickers, LineUpOption target)
        {
            switch (target)
            {
                case LineUpOption.Strength:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.Strength, true);
                        return kickers;
                    }

                case LineUpOption.Freshness:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.Freshness, true);
                        return kickers;
                    }

                case LineUpOption.Stamina:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.Stamina, true);
                        return kickers;
                    }

                case LineUpOption.Youngest:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.Age, false);
                        return kickers;
                    }

                case LineUpOption.LeastMatches:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.MatchesPlayed, false);
                        return kickers;
                    }

                case LineUpOption.MostMatches:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.MatchesPlayed, true);
                        return kickers;
                    }

                case LineUpOption.MostMotivated:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.Morale, true);
                        return kickers;
                    }

                case LineUpOption.LeastMotivated:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.Morale, false);
                        return kickers;
                    }

                case LineUpOption.MostExperienced:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.Age, true);
                        return kickers;
                    }

                case LineUpOption.LastRating:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.LastMatchRating, false);
                        return kickers;
                    }

                case LineUpOption.CrossSeasonalAvgRating:
                    {
                        ListOrderers.Kickers.GetOrderedListInPlace(kickers, ListOrderers.Kickers.OrderAttribute.CrossSeasonalAvgRating, false);
                        return kickers;
                    }
                case LineUpOption.SeasonalAvgRating:
                    {
                        return ListOrderers.Kickers.GetOrderedList(kickers, ListOrderers.Kickers.OrderAttribute.SeasonalAvgRating, false);
                    }
                case LineUpOption.GamePracticeForProfessionals:
                    {
                        return ListOrderers.Kickers.GetOrderedList(kickers, ListOrderers.Kickers.OrderAttribute.GamePracticeForProfessionals, false);
                    }

                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// With returnAll true the play style is ignored and all formations are returned.
        /// </summary>
        public static List<FormationID> GetPlaystyleBasedFormationList(Enums.Tactics.PlayStyle.ID playStyleType, bool returnAll = false)
        {
            FormationLibrary formationLibrary = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>();

            if (returnAll)
            {
                return formationLibrary.AllFormations;
            }
            else
            {
                return formationLibrary.GetPlayStyleFormations(playStyleType);
            }
        }

        /// <summary>
        /// Builds a lineup for every formation in the given list and returns the one that scores best for the given target.
        /// </summary>
        public static LineUp GetTargetLineUpFromFormationList(List<FormationID> formationList, List<Kicker> kickers, LineUpOption target)
        {
            // Each formation gets a fresh skeleton, and GenerateOptimalLineUp works on a filtered
            // copy of kickers, so the same list can be reused on every pass.
            float resultingStrength = 0;
            float bestStrength = 0;
            LineUp bestLineUp = null;
            // Youngest and LeastMatches are scored by GetLineUpAge and GetLineUpLeagueMatches,
            // where a smaller value wins; the other targets keep the larger score.
            bool lowerIsBetter = target == LineUpOption.Youngest || target == LineUpOption.LeastMatches;

            foreach (FormationID formation in formationList)
            {
                LineUp tempLineUp = GenerateFormationLineUp(formation);

                LineUp result = new LineUp();
                // Each case fills the skeleton for the target and then scores the result with the
                // matching LineUp getter.
                switch (target)
                {
                    case LineUpOption.Strength:
                        result = GenerateOptimalLineUp(tempLineUp, kickers, LineUpOption.Strength);
                        resultingStrength = result.GetLineUpStrength(CoreSystem.StrengthTypes.DefaultStrength);
                        break;

                    case LineUpOption.Freshness:
                        result = GenerateOptimalLineUp(tempLineUp, kickers, LineUpOption.Freshness);
                        resultingStrength = result.GetLineUpFreshness();
                        break;

                    case LineUpOption.Stamina:
                        result = GenerateOptimalLineUp(tempLineUp, kickers, LineUpOption.Stamina);
                        resultingStrength = result.GetLineUpStamina();
                        break;

                    case LineUpOption.Youngest:
                        result = GenerateOptimalLineUp(tempLineUp, kickers, LineUpOption.Youngest);
                        resultingStrength = result.GetLineUpAge();
                        break;

                    case LineUpOption.LeastMatches:
                        result = GenerateOptimalLineUp(tempLineUp, kickers, LineUpOption.LeastMatches);
                        resultingStrength = result.GetLineUpLeagueMatches(GameManager.Instance.Data);
                        break;

                    // All three rating targets are scored by GetLineUpRating, whatever ordering
                    // built the lineup.
                    case LineUpOption.LastRating:
                        result = GenerateOptimalLineUp(tempLineUp, kickers, LineUpOption.LastRating);
                        resultingStrength = result.GetLineUpRating();
                        break;

                    case LineUpOption.CrossSeasonalAvgRating:
                        result = GenerateOptimalLineUp(tempLineUp, kickers, LineUpOption.CrossSeasonalAvgRating);
                        resultingStrength = result.GetLineUpRating();
                        break;

                    case LineUpOption.SeasonalAvgRating:
                        result = GenerateOptimalLineUp(tempLineUp, kickers, LineUpOption.SeasonalAvgRating);
                        resultingStrength = result.GetLineUpRating();
                        break;
                }

                // Because of >= (or <= for Youngest and LeastMatches), a tie goes to the later
                // formation. The first formation always wins over the starting best of 0, unless
                // its score is negative; for Youngest and LeastMatches the first always wins.
                if (lowerIsBetter ? (bestLineUp == null || resultingStrength <= bestStrength) : resultingStrength >= bestStrength)
                {
                    bestLineUp = result;
                    // The winner is stamped with its formation id, so the returned lineup carries
                    // the skeleton it was built from.
                    bestLineUp.FormationType = formation;
                    bestStrength = resultingStrength;
                }
            }

            // The result is null when the formation list is empty.
            return bestLineUp;
        }

        public static LineUp GenerateFormationLineUp(FormationID formation)
        {
            // Each call asks the library for a new LineUp for the formation; the pipeline then
            // fills that object in place.
            LineUp formationObject = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().CreateLineUpFormation(formation);

            return formationObject;
        }

        public static LineUp GeneratePlayStyleBasedFormationLineUp(Enums.Tactics.PlayStyle.ID playStyleType, int formationIndex)
        {
            LineUp result = new LineUp();

            // The LineUp created above is replaced by the library's result.
            result = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().CreatePlayStyleBasedLineUpFormation(playStyleType, formationIndex);

            return result;
        }

        public static LineUp FillFormationWithPlayStyleBasedLineUp(LineUp toBeFilled, Enums.Tactics.PlayStyle.ID playStyleType, List<Kicker> kickers)
        {
            // Maps the play style to the filling attribute. BallPossession, Block and any unlisted
            // style use Strength, the two counter styles use Freshness, and LongBalls, TikiTaka
            // and WingPlay use Stamina.
            switch (playStyleType)
            {
                case Enums.Tactics.PlayStyle.ID.BallPossession:
                case Enums.Tactics.PlayStyle.ID.Block:
                    {
                        return GenerateOptimalLineUp(toBeFilled, kickers, LineUpOption.Strength);
                    }

                case Enums.Tactics.PlayStyle.ID.CounterPressing:
                case Enums.Tactics.PlayStyle.ID.Counter:
                    {
                        return GenerateOptimalLineUp(toBeFilled, kickers, LineUpOption.Freshness);
                    }

                case Enums.Tactics.PlayStyle.ID.LongBalls:
                case Enums.Tactics.PlayStyle.ID.TikiTaka:
                case Enums.Tactics.PlayStyle.ID.WingPlay:
                    {
                        return GenerateOptimalLineUp(toBeFilled, kickers, LineUpOption.Stamina);
                    }

                default:
                    {
                        return GenerateOptimalLineUp(toBeFilled, kickers, LineUpOption.Strength);
                    }
            }
        }

        /// <summary>
        /// Picks one of the play style's formations at random, each with equal chance.
        /// </summary>
        public static FormationID GetRandomPlayStyleBasedFormation(PlayStyle playstyle)
        {
            List<FormationID> formationIDs = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().GetPlayStyleFormations(playstyle.PlayStyleType);

            // Unity's integer Random.Range excludes the upper bound, so every index is valid; an
            // empty list makes the index access throw.
            return formationIDs[Random.Range(0, formationIDs.Count)];
        }

        public static LineUp GenerateOptimalLineUp(LineUp formation, List<Kicker> kickers, LineUpOption target)
        {
            // ToList builds a new list, so the caller's kickers list is not changed by the sorting
            // and removals below.
            kickers = kickers.Where(x => x.Injured == false).ToList();
            // The filter's flag is true only for LastRating.
            Dictionary<Kicker.NewPositions, List<Kicker>> dictPosition = KickerFilters.FilterKickersByPosition(kickers, target == LineUpOption.LastRating ? true : false);
            Dictionary<Kicker.Positions, List<Kicker>> dictCluster;

            // Each index is cast to a NewPositions value, so the dictionary must hold a key for
            // every value from 0 to Count - 1.
            for (int i = 0; i < dictPosition.Count; i++)
            {
                // Each group is sorted before placement, because the insert steps always take the
                // first kicker.
                dictPosition[(Kicker.NewPositions)i] = GetKickerListSortedByLineUpTarget(dictPosition[(Kicker.NewPositions)i], target);
            }

            // The leftovers from exact-position placement are regrouped by cluster and sorted
            // again by the same target before the cluster pass.
            dictCluster = KickerFilters.FilterKickersByPositionCluster(InsertPositionSpecificLineUp(formation, dictPosition, false));

            for (int i = 0; i < dictCluster.Count; i++)
            {
                dictCluster[(Kicker.Positions)i] = GetKickerListSortedByLineUpTarget(dictCluster[(Kicker.Positions)i], target);
            }


            // Slots still empty after exact placement are filled by cluster; what remains goes to
            // InsertBestRest.
            dictCluster = InsertPositionClusterSpecificLineUp(formation, dictCluster);

            // The passed formation is filled in place and the same object is returned.
            formation = InsertBestRest(formation, dictCluster);

            return formation;
        }

        /// <summary>
        /// Completes a lineup that already has kickers, always by strength. Kickers returned by
        /// GetAllFieldKickers are removed from the pool first. The bench is still rebuilt by
        /// InsertBestRest.
        /// </summary>
        public static LineUp FillLineUpWithBestRest(LineUp toBeFilled, List<Kicker> kickers)
        {
            kickers = kickers.Where(x => x.Injured == false).ToList();
            foreach (KeyValuePair<Kicker, Vector2> kicker in toBeFilled.GetAllFieldKickers())
            {
                if (kickers.Contains(kicker.Key))
                {
                    kickers.Remove(kicker.Key);
                }
            }

            Dictionary<Kicker.NewPositions, List<Kicker>> dictPosition = KickerFilters.FilterKickersByPosition(kickers, false);
            Dictionary<Kicker.Positions, List<Kicker>> dictCluster;

            for (int i = 0; i < dictPosition.Count; i++)
            {
                dictPosition[(Kicker.NewPositions)i] = GetKickerListSortedByLineUpTarget(dictPosition[(Kicker.NewPositions)i], LineUpOption.Strength);
            }

            // Passing true keeps kickers already in field slots and a goalkeeper that is already
            // set.
            dictCluster = KickerFilters.FilterKickersByPositionCluster(InsertPositionSpecificLineUp(toBeFilled, dictPosition, true));

            for (int i = 0; i < dictCluster.Count; i++)
            {
                dictCluster[(Kicker.Positions)i] = GetKickerListSortedByLineUpTarget(dictCluster[(Kicker.Positions)i], LineUpOption.Strength);
            }

            dictCluster = InsertPositionClusterSpecificLineUp(toBeFilled, dictCluster);

            toBeFilled = InsertBestRest(toBeFilled, dictCluster);

            return toBeFilled;
        }

        /// <summary>
        /// Scores a kicker for a team task, starting from Strength and adding fixed bonuses and
        /// penalties. The ids bestPass, bestTechnique and bestFinisher are passed to HasMerit and
        /// HasFlaw; a kicker with both the merit and the flaw gets both changes, which cancel. Task
        /// types without a case return the plain strength.
        /// </summary>
        public static int GetKickerTeamTaskStrength(Kicker kicker, Enums.LineUp.TeamTasks taskType)
        {
            int taskStrength = kicker.Strength;
            Kicker.Positions position = kicker.Position;
            Kicker.NewPositions newPosition = kicker.newPosition;
            // These ids are local and are used only by the set-piece cases.
            int bestPass = 19;
            int bestTechnique = 20;
            int bestFinisher = 21;



            switch (taskType)
            {
                case Enums.LineUp.TeamTasks.TeamCaptain:
                    {
                        // With strength 60, age 28 and a good LeaderOrFollower trait, the score is
                        // 60 + 10 + 7 = 77; a kicker without the trait gets only the age bonus.
                        if (kicker.GetTrait(TrainingEnums.KickerTraits.LeaderOrFollower) != null)
                        {
                            if (kicker.GetTrait(TrainingEnums.KickerTraits.LeaderOrFollower).IsGoodTrait == true)
                            {
                                taskStrength += 10;
                            }
                            else
                            {
                                taskStrength -= 10;
                            }
                        }

                        // Mathf.RoundToInt rounds halves to the even number, so age 30 adds 8 and
                        // age 26 adds 6.
                        taskStrength += Mathf.RoundToInt(kicker.Age / 4f);

                        break;
                    }

                case Enums.LineUp.TeamTasks.DirectFreeKick:
                    {
                        if (kicker.HasMerit(bestTechnique))
                        {
                            taskStrength += 10;
                        }

                        if (kicker.HasFlaw(bestTechnique))
                        {
                            taskStrength -= 10;
                        }

                        if (position == Kicker.Positions.Goalkeeper)
                        {
                            // Goalkeepers lose 100 on every set-piece task: a goalkeeper with
                            // strength 70 and the merit scores 70 + 10 - 100 = -20.
                            taskStrength -= 100;
                        }

                        break;
                    }

                case Enums.LineUp.TeamTasks.CornerBallLeft:
                    {
                        if (kicker.HasMerit(bestPass))
                        {
                            taskStrength += 10;
                        }

                        if (kicker.HasFlaw(bestPass))
                        {
                            taskStrength -= 10;
                        }

                        // Left-sided positions add 5 for the left corner; the right corner mirrors
                        // this with the right-sided positions.
                        if (newPosition == Kicker.NewPositions.LAM ||
                            newPosition == Kicker.NewPositions.LB ||
                            newPosition == Kicker.NewPositions.LM ||
                            newPosition == Kicker.NewPositions.LW ||
                            newPosition == Kicker.NewPositions.LWB)
                        {
                            taskStrength += 5;
                        }

                        if (position == Kicker.Positions.Goalkeeper)
                        {
                            taskStrength -= 100;
                        }

                        break;
                    }

                case Enums.LineUp.TeamTasks.PenaltyKick:
                    {
                        if (kicker.HasMerit(bestFinisher))
                        {
                            taskStrength += 10;
                        }

                        if (kicker.HasFlaw(bestFinisher))
                        {
                            taskStrength -= 10;
                        }

                        if (position == Kicker.Positions.Goalkeeper)
                        {
                            taskStrength -= 100;
                        }

                        break;
                    }

                case Enums.LineUp.TeamTasks.IndirectFreeKick:
                    {
                        // Indirect free kicks weigh technique and passing at 5 each, so a kicker
                        // with both merits gains 10, the same as one merit for a direct free kick.
                        if (kicker.HasMerit(bestTechnique))
                        {
                            taskStrength += 5;
                        }

                        if (kicker.HasFlaw(bestTechnique))
                        {
                            taskStrength -= 5;
                        }

                        if (kicker.HasMerit(bestPass))
                        {
                            taskStrength += 5;
                        }

                        if (kicker.HasFlaw(bestPass))
                        {
                            taskStrength -= 5;
                        }

                        if (position == Kicker.Positions.Goalkeeper)
                        {
                            taskStrength -= 100;
                        }

                        break;
                    }

                case Enums.LineUp.TeamTasks.CornerBallRight:
                    {
                        if (kicker.HasMerit(bestPass))
                        {
                            taskStrength += 10;
                        }

                        if (kicker.HasFlaw(bestPass))
                        {
                            taskStrength -= 10;
                        }

                        if (newPosition == Kicker.NewPositions.RAM ||
                            newPosition == Kicker.NewPositions.RB ||
                            newPosition == Kicker.NewPositions.RM ||
                            newPosition == Kicker.NewPositions.RW ||
                            newPosition == Kicker.NewPositions.RWB)
                        {
                            taskStrength += 5;
                        }

                        if (position == Kicker.Positions.Goalkeeper)
                        {
                            taskStrength -= 100;
                        }

                        break;
                    }
            }

            return taskStrength;
        }
    }
}
