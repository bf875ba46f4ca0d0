/*
 * Renders one youth league table row. It shows the placement with its qualification colour, an up
 * or down arrow, the club, the season totals and a recent-form strip coloured per match outcome.
 * One Init overload derives the placement from the club's current league and forwards everything
 * to the other overload.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class YouthLeagueResultTableRow : MonoBehaviour
{
    public enum RelegationType
    {
        Ascended,
        Descended,
        NoChange
    }

    public enum MatchOutcomeType
    {
        Win,
        Loss,
        Draw
    }

    [SerializeField]
    private TextMeshProUGUI positionText;
    [SerializeField]
    private Image positionColorBox;
    [SerializeField]
    private GameObject positiveArrow;
    [SerializeField]
    private GameObject negativeArrow;

    [Space]
    [SerializeField]
    private TextMeshProUGUI clubNameText;
    [SerializeField]
    private Image clubCrest;

    [SerializeField]
    private TextMeshProUGUI gamesText;
    [SerializeField]
    private TextMeshProUGUI winsText;
    [SerializeField]
    private TextMeshProUGUI drawsText;
    [SerializeField]
    private TextMeshProUGUI lossesText;
    [SerializeField]
    private TextMeshProUGUI goalsText;
    [SerializeField]
    private TextMeshProUGUI goalDiffText;
    [SerializeField]
    private TextMeshProUGUI pointsText;

    [Space]
    [SerializeField]
    private List<Image> seriesImages = new List<Image>();
    [Header("Colors")]
    [SerializeField]
    private Color winColor;
    [SerializeField]
    private Color drawColor;
    [SerializeField]
    private Color lossColor;

    public void Init(Club c, RelegationType rt, int gamesPlayed, int wonGames, int drawGames, int lostGames, (int, int) goalsShotGoalsTaken, int goalDifference, int points, List<MatchOutcomeType> matchOutcomes) {
        // Uses the club's position in its current league as the placement.
        Init(c.CurrentLeague.GetPositionOfClub(c), c, rt, gamesPlayed, wonGames, drawGames, lostGames, goalsShotGoalsTaken, goalDifference, points, matchOutcomes);
    }

    public void Init(int placement, Club c, RelegationType rt, int gamesPlayed, int wonGames, int drawGames, int lostGames, (int, int) goalsShotGoalsTaken, int goalDifference, int points, List<MatchOutcomeType> matchOutcomes) {

        // Placement 3 is shown as "3.".
        positionText.text = placement.ToString() + ".";
        // The box colour depends on both the league and the placement, so the same placement can
        // be coloured differently in different leagues.
        positionColorBox.color = GameDesignData.Colors.GuiBase.GetQualificationColor(c.CurrentLeague, placement);

        SetArrowIndicator(rt);

        clubNameText.text = c.Name;
        clubCrest.overrideSprite = c.TeamLogo;

        gamesText.text = gamesPlayed.ToString();
        winsText.text = wonGames.ToString();
        drawsText.text = drawGames.ToString();
        lossesText.text = lostGames.ToString();
        // Shown as goals scored:goals conceded, for example (12, 7) becomes "12:7".
        goalsText.text = goalsShotGoalsTaken.Item1.ToString() + ":" + goalsShotGoalsTaken.Item2.ToString();
        goalDiffText.text = goalDifference.ToString();
        pointsText.text = points.ToString();

        SetSeriesColors(matchOutcomes);
    }

    /// <summary>
    /// NoChange hides both arrows.
    /// </summary>
    private void SetArrowIndicator(RelegationType type) {
        positiveArrow.SetActive(type == RelegationType.Ascended);
        negativeArrow.SetActive(type == RelegationType.Descended);
    }

    /// <summary>
    /// Outcome i colours image i. Images without a matching outcome, or all of them when the list
    /// is null, are reset to white so a reused row shows no old colours. Outcomes beyond the image
    /// count are ignored.
    /// </summary>
    private void SetSeriesColors(List<MatchOutcomeType> matchOutcomes) {
        for (int i = 0; i < seriesImages.Count; i++) {
            if (matchOutcomes != null && i < matchOutcomes.Count) {
                seriesImages[i].color = OutcomeToColor(matchOutcomes[i]);
                continue;
            }
            seriesImages[i].color = Color.white;
        }
    }

    private Color OutcomeToColor(MatchOutcomeType mot) {
        switch (mot) {
            case MatchOutcomeType.Win:
                return winColor;
            case MatchOutcomeType.Loss:
                return lossColor;
            case MatchOutcomeType.Draw:
                return drawColor;
            default:
                // Any value outside the three outcomes falls back to the loss colour.
                return OutcomeToColor(MatchOutcomeType.Loss);
        }
    }
}
