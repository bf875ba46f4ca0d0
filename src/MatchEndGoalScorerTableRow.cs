/*
 * Holds Inspector references to one goal-scorer row's cells, which MatchDayGoalScorerGUI fills
 * after spawning the row from its prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MatchEndGoalScorerTableRow : MonoBehaviour
{
    public CellComponentText Position;
    public CellComponentImage ClubLogo;
    public TextMeshProUGUI ClubName;
    public Button ClubButton;
    public CellComponentText KickerName;
    public CellComponentText Goals;
    public CellComponentText Assists;
    public CellComponentText Scorer;
}
