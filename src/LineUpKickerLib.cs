/*
 * Holds references to the parts of one kicker card in the line-up view and switches the card
 * between its bench look and its on-field look. On the bench the background, shadow and lower name
 * label show; on the field the bordered name label shows instead, and the status icon moves to the
 * matching spot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LineUpKickerLib : MonoBehaviour
{
    public Image Jersey;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI NameTextOnField;
    public TextMeshProUGUI Position;
    public Image Shadow;
    public Image BenchBackground;
    public Image NameTextOnFieldBorder;
    public Image NameBackground;
    public Image NameTextOnFieldBackground;

    public GameObject SubOutIcon;
    public GameObject SubInIcon;
    public GameObject StatusIconObject;
    public Image StatusIconImage;
    public Image StatusIconBenchImage;
    public GameObject StatusIconBenchGameObject;
    public Sprite InjuredSprite;
    public Sprite YellowCardSprite;
    public Sprite RedCardSprite;
    public Sprite SecondYellowCardSprite;
    [Space]
    public bool variant = false;

    public Image positionColorImage;
    public Image portraitImage;

    public GameObject selectedObject;

    public void SwitchLayout(bool isOnBench)
    {
        // Cards flagged as variant keep their layout as set up and ignore switching.
        if (variant) { return; }

        BenchBackground.enabled = isOnBench;
        Shadow.enabled = isOnBench;
        NameBackground.enabled = isOnBench;
        NameText.enabled = isOnBench;

        NameTextOnFieldBorder.enabled = !isOnBench;
        NameTextOnField.enabled = !isOnBench;
        NameTextOnFieldBackground.enabled = !isOnBench;
        // The bench icon copies the field icon's sprite so both show the same status.
        StatusIconBenchImage.overrideSprite = StatusIconImage.overrideSprite;
        // Read before the bench icon is toggled, because the field-icon toggle below depends on
        // whether it was showing.
        bool benchIconWasShown = StatusIconBenchGameObject.activeInHierarchy;
        StatusIconBenchGameObject.SetActive(StatusIconObject.activeInHierarchy && isOnBench);
        // The field icon is toggled only while the bench icon is or was showing, so a card with no
        // status is left alone.
        if (StatusIconBenchGameObject.activeInHierarchy || benchIconWasShown) { StatusIconObject.SetActive(!isOnBench); }
    }
}
