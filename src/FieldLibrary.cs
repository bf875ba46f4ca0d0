/*
 * Holds inspector references to every field-position panel and builds two lookup maps between
 * positions and panels. Awake fills GameObjectOfPosition and PositionOfGameObject and syncs the
 * position-visualization toggle with the current user's setting. Start later reads the parent's
 * RectTransform size into FieldHeight and FieldWidth.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FieldLibrary : MonoBehaviour
{
    /* Field Positions */
    public GameObject leftWingPanel;
    public GameObject leftMidPanel;
    public GameObject leftWingBackPanel;
    public GameObject leftBackPanel;
    public GameObject leftForwardPanel;
    public GameObject rightForwardPanel;
    public GameObject rightWingPanel;
    public GameObject rightMidPanel;
    public GameObject rightWingBackPanel;
    public GameObject rightBackPanel;
    public GameObject centerForwardPanel;
    public GameObject attackingMidPanel;
    public GameObject centerMidPanel;
    public GameObject defenseMidPanel;
    public GameObject centerBackPanel;
    public GameObject keeperPanel;

    /// <summary>
    /// Both maps are filled in Awake, so other scripts can use them from their Start onward.
    /// </summary>
    public Dictionary<Kicker.NewPositions, GameObject> GameObjectOfPosition;
    public Dictionary<GameObject, Kicker.NewPositions> PositionOfGameObject;

    [SerializeField]
    Toggle positionVisualizationButton;

    public float FieldHeight;
    public float FieldWidth;

    public void Start()
    {
        // sizeDelta equals the real size only when the parent's anchors do not stretch; with
        // stretched anchors it is the offset from the anchor rectangle.
        FieldHeight = this.transform.parent.GetComponent<RectTransform>().sizeDelta.y;
        FieldWidth = this.transform.parent.GetComponent<RectTransform>().sizeDelta.x;
    }

    public void Awake()
    {
        // Add throws on a duplicate key; the forward map uses distinct enum keys, but the reverse
        // map needs every panel field assigned and distinct, or Awake throws.
        GameObjectOfPosition = new Dictionary<Kicker.NewPositions, GameObject>();
        GameObjectOfPosition.Add(Kicker.NewPositions.GK, keeperPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.LB, leftBackPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.CB, centerBackPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.RB, rightBackPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.LWB, leftWingBackPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.CDM, defenseMidPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.RWB, rightWingBackPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.LM, leftMidPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.CM, centerMidPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.RM, rightMidPanel);
        // The attacking-mid side positions use the "wing" panels, while LW and RW use the
        // "forward" panels; the reverse map mirrors this pairing.
        GameObjectOfPosition.Add(Kicker.NewPositions.LAM, leftWingPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.CAM, attackingMidPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.RAM, rightWingPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.LW, leftForwardPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.CF, centerForwardPanel);
        GameObjectOfPosition.Add(Kicker.NewPositions.RW, rightForwardPanel);

        PositionOfGameObject = new Dictionary<GameObject, Kicker.NewPositions>();
        PositionOfGameObject.Add(keeperPanel, Kicker.NewPositions.GK);
        PositionOfGameObject.Add(leftBackPanel, Kicker.NewPositions.LB);
        PositionOfGameObject.Add(centerBackPanel, Kicker.NewPositions.CB);
        PositionOfGameObject.Add(rightBackPanel, Kicker.NewPositions.RB);
        // Both wing-back panels map back to the midfield positions, so the reverse map is not
        // one-to-one.
        PositionOfGameObject.Add(leftWingBackPanel, Kicker.NewPositions.LM);  //NewPositions.LWB wird ignoriert und laeuft ueber Legacy-LM
        PositionOfGameObject.Add(defenseMidPanel, Kicker.NewPositions.CDM);
        PositionOfGameObject.Add(rightWingBackPanel, Kicker.NewPositions.RM); //NewPositions.RWB wird ignoriert und laeuft ueber Legacy-RM
        // Because the wing-back panel also maps to LM, a round trip LWB → leftWingBackPanel → LM
        // does not return the starting position.
        PositionOfGameObject.Add(leftMidPanel, Kicker.NewPositions.LM);
        PositionOfGameObject.Add(centerMidPanel, Kicker.NewPositions.CM);
        PositionOfGameObject.Add(rightMidPanel, Kicker.NewPositions.RM);
        PositionOfGameObject.Add(leftWingPanel, Kicker.NewPositions.LAM);
        PositionOfGameObject.Add(attackingMidPanel, Kicker.NewPositions.CAM);
        PositionOfGameObject.Add(rightWingPanel, Kicker.NewPositions.RAM);
        PositionOfGameObject.Add(leftForwardPanel, Kicker.NewPositions.LW);
        PositionOfGameObject.Add(centerForwardPanel, Kicker.NewPositions.CF);
        PositionOfGameObject.Add(rightForwardPanel, Kicker.NewPositions.RW);
        // The toggle is optional; when present, its state comes from GameManager's current user,
        // which must already exist during this Awake.
        if (positionVisualizationButton != null)
        {
            positionVisualizationButton.isOn = GameManager.Instance.GetCurrentUser().userSettings.LineUpViewPositionVisualization;
        }
    }
}
