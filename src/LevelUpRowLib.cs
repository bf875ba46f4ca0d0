/*
 * Logic-free MonoBehaviour exposing one row's layout, border, button, text labels and a portrait
 * image for other code to fill in.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelUpRowLib : MonoBehaviour
{
    public RectTransform RowRectTransform;
    public Image Border;
    public Button rowButton;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Position;
    public TextMeshProUGUI Age;

    public TextMeshProUGUI Form;
    public TextMeshProUGUI AvgForm;

    public TextMeshProUGUI OldStrength;
    public TextMeshProUGUI Reason;
    public TextMeshProUGUI Chance;
    public TextMeshProUGUI NewStrength;

    /// <summary>
    /// Serialized so the Inspector can assign it while code goes through the Portrait property.
    /// </summary>
    [SerializeField]
    private Image portrait;
    public Image Portrait { get => portrait; set => portrait = value; }
}
