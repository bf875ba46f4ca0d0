/*
 * Holds inspector references to one top-scorer row's labels, logo, portrait parent and buttons,
 * which the season-end scorer screen fills per kicker.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class TopGoalScorerRowLib : MonoBehaviour
{
    public TextMeshProUGUI ClubName;
    public Image Clublogo;
    public Button KickerButton, ClubButton;
    public Transform Face;
    public TextMeshProUGUI GoalScore;
    public CellComponentText KickerName;

    public Image Background,ClubBackground;
}
