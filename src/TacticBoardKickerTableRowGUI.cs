/*
 * Holds inspector-assigned references to one kicker table row's texts, images and button, plus two
 * background colours, for other code to fill in. Start and Update are empty, so the class itself
 * changes nothing at runtime.
 */
using Enums.Tactics;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TacticBoardKickerTableRowGUI : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Position;
    public TextMeshProUGUI MainPosition;
    public TextMeshProUGUI SidePositionOne;
    public TextMeshProUGUI SidePositionTwo;
    public TextMeshProUGUI Strength;
    public TextMeshProUGUI Stamina;
    public TextMeshProUGUI Freshness;
    public TextMeshProUGUI Morale;
    public TextMeshProUGUI ActualStrength;
    public TextMeshProUGUI JerseyNumber;
    public TextMeshProUGUI Age;
    public TextMeshProUGUI Rating;
    public Image StatusIcon;
    public Image Background;
    public Image Border;
    public Image GradeBackground;
    public Image FreshnessBackground;
    public Image MoraleBackground;
    public Image JerseyNumberBackground;
    public Image JerseyNumberTopLight;
    public Image ActualStrengthBorder;
    public Button Button;

    /// <summary>
    /// Colours for the row's normal and hovered background; nothing in this class applies them.
    /// </summary>
    public Color DefaultBackgroundColor;
    public Color HoveredBackgroundColor;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
