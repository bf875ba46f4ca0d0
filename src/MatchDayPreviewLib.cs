/*
 * Holds Inspector references to the name, placing, logo and goal widgets of two teams, with no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MatchDayPreviewLib : MonoBehaviour
{
    public TextMeshProUGUI TeamAName;
    public TextMeshProUGUI TeamAPlacing;
    public Image TeamAImage;
    public TextMeshProUGUI TeamAGoals;

    public TextMeshProUGUI TeamBName;
    public TextMeshProUGUI TeamBPlacing;
    public Image TeamBImage;
    public TextMeshProUGUI TeamBGoals;
}
