/*
 * Static helpers that derive club strength figures from a squad. Some build the strongest lineup
 * through LineUpHelper and read its strength. Others sort the squad by Strength or ActualStrength
 * and sum or average the top players. The class also finds the next league opponent, rates a
 * positional cluster of a lineup, and sets a club's strength bounds from an average using transfer
 * market percentages.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using static ListOrderers.Kickers;

namespace Utils
{
    public class ClubHelper
    {
        /// <summary>
        /// The current user's club passes true to GetPlaystyleBasedFormationList and every other
        /// club passes false. Either way the lineup is built by strength and read with the given
        /// strength type.
        /// </summary>
        public static float GetTopStrengthOfClub(Club club, CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.DefaultStrength)
        {
            LineUp TargetLineUp = null;

            if (club == GameManager.Instance.GetClubOfCurrentUser())
                TargetLineUp = LineUpHelper.GetTargetLineUpFromFormationList(LineUpHelper.GetPlaystyleBasedFormationList(club.Coach.PlayStyle.PlayStyleType, true), club.Kickers, LineUpHelper.LineUpOption.Strength);
            else
                TargetLineUp = LineUpHelper.GetTargetLineUpFromFormationList(LineUpHelper.GetPlaystyleBasedFormationList(club.Coach.PlayStyle.PlayStyleType, false), club.Kickers, LineUpHelper.LineUpOption.Strength);

            return TargetLineUp.GetLineUpStrength(strengthType);
        }

        /// <summary>
        /// Always passes true, whichever club is given. It returns the field kickers with empty
        /// slots left out, so fewer than eleven can come back.
        /// </summary>
        public static List<Kicker> GetTopEleven(Club club)
        {
            LineUp TargetLineUp = LineUpHelper.GetTargetLineUpFromFormationList(LineUpHelper.GetPlaystyleBasedFormationList(club.Coach.PlayStyle.PlayStyleType, true), club.Kickers, LineUpHelper.LineUpOption.Strength);

            return TargetLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Same lineup choice as GetTopStrengthOfClub, returned whole.
        /// </summary>
        public static LineUp GetTopLineUpOfClub(Club club)
        {
            LineUp TargetLineUp = null;

            if (club == GameManager.Instance.GetClubOfCurrentUser())
                TargetLineUp = LineUpHelper.GetTargetLineUpFromFormationList(LineUpHelper.GetPlaystyleBasedFormationList(club.Coach.PlayStyle.PlayStyleType, true), club.Kickers, LineUpHelper.LineUpOption.Strength);
            else
                TargetLineUp = LineUpHelper.GetTargetLineUpFromFormationList(LineUpHelper.GetPlaystyleBasedFormationList(club.Coach.PlayStyle.PlayStyleType, false), club.Kickers, LineUpHelper.LineUpOption.Strength);

            return TargetLineUp;
        }

        /// <summary>
        /// Same lineup choice; the result is the average strength with position modifier for the
        /// given type.
        /// </summary>
        public static float GetAvgTopLineUpStrengthOfClub(Club club,CoreSystem.StrengthTypes strengthType =  CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier)
        {
            LineUp TargetLineUp = null;

            if (club == GameManager.Instance.GetClubOfCurrentUser())
                TargetLineUp = LineUpHelper.GetTargetLineUpFromFormationList(LineUpHelper.GetPlaystyleBasedFormationList(club.Coach.PlayStyle.PlayStyleType, true), club.Kickers,LineUpHelper.LineUpOption.Strength);
            else
                TargetLineUp = LineUpHelper.GetTargetLineUpFromFormationList(LineUpHelper.GetPlaystyleBasedFormationList(club.Coach.PlayStyle.PlayStyleType, false), club.Kickers, LineUpHelper.LineUpOption.Strength);

            return TargetLineUp.GetAvgLineUpStrengthWithPositionModifier(strengthType);
        }

        /// <summary>
        /// Averages every squad member's strength of the given type without a position; Average
        /// throws on an empty squad.
        /// </summary>
        public static float GetAvgSquadStrengthOfClub(Club club, CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.DefaultStrength)
        {
            return (float)club.Kickers.Select(x => KickerAttributesConfig.GetStrengthByType(x, strengthType, Kicker.NewPositions.None)).Average();
        }

        /// <summary>
        /// Sorts by Strength, highest first, and averages the first topPlayersCount, or the whole
        /// squad if it is smaller: strengths 80, 70 and 60 with a count of 5 give 70. A null club
        /// or a count of 0 or less returns 0, and an empty squad gives 0/0, which is NaN.
        /// </summary>
        public static float GetAvgSquadStrengthOfClubForTopPlayers(int topPlayersCount, Club club,CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.DefaultStrength)
        {
            float AvgStrengthOverClub = 0;

            if (club != null && topPlayersCount > 0)
            {
                List<Kicker> KickersByStrength = club.Kickers.OrderByDescending(x => x.Strength).ToList();

                int loopTimes = Mathf.Min(KickersByStrength.Count, topPlayersCount);
                for (int i = 0; i < loopTimes; i++)
                {
                    AvgStrengthOverClub += KickersByStrength[i].Strength;
                }

                AvgStrengthOverClub = AvgStrengthOverClub / loopTimes;
            }

            return AvgStrengthOverClub;
        }

        public static float GetAvgLineUpStrength(LineUp lineUp, CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier)
        {
            return lineUp.GetAvgLineUpStrengthWithPositionModifier(strengthType);
        }

        public static List<Kicker> GetTopElevenOfClub(Club club , CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.DefaultStrength)
        {
            // DefaultStrength orders by Strength; every other type orders by ActualStrength.
            OrderAttribute OrderStr = (strengthType == CoreSystem.StrengthTypes.DefaultStrength) ? OrderAttribute.Strength : OrderAttribute.ActualStrength;

            List<Kicker> RetValue = GetOrderedList(club.Kickers, OrderStr, true);

            // Cuts the list to its first eleven: 25 players give RemoveRange(11, 14), and 8
            // players give RemoveRange(8, 0), which removes nothing.
            RetValue.RemoveRange(Mathf.Min(11, RetValue.Count), Math.Max(0, RetValue.Count - 11));

            return RetValue;
        }

        public static List<Kicker> GetKickersOrderedByStrength(Club club, CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.DefaultStrength, bool descending = true)
        {
            OrderAttribute OrderStr = (strengthType == CoreSystem.StrengthTypes.DefaultStrength) ? OrderAttribute.Strength : OrderAttribute.ActualStrength;

            List<Kicker> RetValue = GetOrderedList(club.Kickers, OrderStr ,descending);

            return RetValue;
        }

        /// <summary>
        /// Sums over the same eleven that GetTopElevenOfClub picks, reading each strength without a
        /// position.
        /// </summary>
        public static float GetTopElevenStrengthOfClub(Club club, CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.DefaultStrength)
        {
            List<Kicker> RetValue = GetTopElevenOfClub(club, strengthType);

            return RetValue.Select( x => KickerAttributesConfig.GetStrengthByType(x, strengthType, Kicker.NewPositions.None)).Sum();
        }

        /// <summary>
        /// Averages over the same eleven; throws when the squad is empty.
        /// </summary>
        public static float GetTopElevenAvgStrengthOfClub(Club club, CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.DefaultStrength)
        {
            List<Kicker> RetValue = GetTopElevenOfClub(club, strengthType);

            return (float)RetValue.Select(x => KickerAttributesConfig.GetStrengthByType(x, strengthType, Kicker.NewPositions.None)).Average();
        }

        /// <summary>
        /// Returns null when the next league match date compares equal to today. Otherwise it asks
        /// NextMatchDataHelper for the opponent on that date.
        /// </summary>
        public static Club GetNextLeagueMatchClub(User user)
        {
            CalDate nextCalDate = GameManager.Instance.Calendar.GetNextLeagueMatch(user.currentClub);

            if (nextCalDate != GameManager.Instance.Calendar.GetCurrentDate())
                return NextMatchDataHelper.GetNextEnemyClub(user.currentClub, nextCalDate);

            return null;
        }

        /// <summary>
        /// Averages strength over one cluster, rating each kicker at the position of the list it
        /// stands in. A goalkeeper cluster with a keeper returns that keeper's GK strength; without
        /// a keeper it takes the general path. Null slots add nothing, but the divisor is the count
        /// from GetKickerInCluster.
        /// </summary>
        public static float CalculateClusterStrength(LineUp lineUp, Kicker.Positions cluster, CoreSystem.StrengthTypes strengthType = CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier)
        {
            if(cluster == Kicker.Positions.Goalkeeper && lineUp.Goalkeeper.Key != null) //special case for goal keeper cluster since this is not included by GetPositionListsInCluster
            {
                return KickerAttributesConfig.GetStrengthByType(lineUp.Goalkeeper.Key, strengthType, Kicker.NewPositions.GK);
            }

            List<List<KeyValuePair<Kicker, Vector2>>> positionLists = lineUp.GetPositionListsInCluster(cluster);
            float strength = 0.0f;
            foreach(List<KeyValuePair<Kicker, Vector2>> positionList in positionLists)
            {
                foreach(KeyValuePair<Kicker, Vector2> pair in positionList)
                {
                    if(pair.Key != null)
                        strength += KickerAttributesConfig.GetStrengthByType(pair.Key, strengthType, lineUp.ListToPosition[positionList]);
                }
            }

            return strength / lineUp.GetKickerInCluster(cluster).Count;
        }

        /// <summary>
        /// Example: an average of 60 with a lower percentage of 10 and an upper percentage of 20
        /// gives offsets of 6 and 12, so bounds of 54 and 72.
        /// </summary>
        public static void UpdateClubStrengthBounds(Club club, float average)
        {
            club.LowerStrengthBound = average - CalculateOffset(average, GameDesignData.TransferMarketSettings.LowerClubOffsetPercentage);
            club.UpperStrengthBound = average + CalculateOffset(average, GameDesignData.TransferMarketSettings.UpperClubOffsetPercentage);
        }
        public static float CalculateOffset(float baseValue, float offsetPercentage)
        {
            return (baseValue / 100) * offsetPercentage;
        }

        /// <summary>
        /// Counts the values that Enum.GetValues returns for the club skill ID enum.
        /// </summary>
        public static int GetClubSkillEnumIDCount()
        {
            return Enum.GetValues(typeof(Clubs.Skills.ID)).Length;
        }


    }


}
