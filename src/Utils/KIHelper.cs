/*
 * Chooses a lineup for a club from its coach's play style: either a random matching formation
 * filled by the play style's preferred attribute, or the best scoring of all matching formations
 * for a given option.
 */
using UnityEngine;
using Utils;

namespace Utils
{
    class KIHelper
    {
        public static LineUp GetRandomPlayStyleBasedLineUp(Club club)
        {
            // Stays null, and null is returned, when the club is null or Club.NONE.
            LineUp resultLineUp = null;
            if (club != null && club != Club.NONE)
            {
                // The skeleton is generated before filling, because the fill step places kickers
                // into its slots.
                FormationID formationID = LineUpHelper.GetRandomPlayStyleBasedFormation(club.Coach.PlayStyle);
                resultLineUp = LineUpHelper.GenerateFormationLineUp(formationID);
                resultLineUp = LineUpHelper.FillFormationWithPlayStyleBasedLineUp(resultLineUp, club.Coach.PlayStyle.PlayStyleType, club.Kickers);
                if (resultLineUp == null)
                {
                    Debug.LogError("Lineup is null. Could not generate a lineup");
                    return null;
                }
            }
            return resultLineUp;
        }

        public static LineUp GetOptimalPlayStyleBasedLineUp(Club club, LineUpHelper.LineUpOption option)
        {
            return LineUpHelper.GetTargetLineUpFromFormationList(
                LineUpHelper.GetPlaystyleBasedFormationList(club.Coach.PlayStyle.PlayStyleType, false), club.Kickers, option);
        }
    }

}
