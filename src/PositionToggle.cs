/*
 * Dims a position toggle while it is off: on each value change, the toggle's target graphic and a
 * second image drop to the OpacityDeactive alpha. Two extra objects are shown only while the
 * toggle is on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PositionToggle : MonoBehaviour
{
    
    public Toggle TargetToggle;
    public Image TargetImage;
    Color OriginalColor, InactiveColor;
    [Range(0,1)] public float OpacityDeactive = 0.5f;
    [SerializeField] GameObject ShadowDeactive, TopLightDeactive;

    /// <summary>
    /// Lets other code refresh the look without changing the toggle's state.
    /// </summary>
    public void ToggleVisualization(bool x) {
        Visualize(x);    
    }

    /// <summary>
    /// The image's colors are captured once here, at full and reduced alpha, so later changes to
    /// its color are not picked up; for example, OpacityDeactive 0.5 keeps the same RGB at half
    /// alpha.
    /// </summary>
    private void Start()
    {
        OriginalColor = new Color(TargetImage.color.r, TargetImage.color.g, TargetImage.color.b, 1);
        InactiveColor = new Color(TargetImage.color.r, TargetImage.color.g, TargetImage.color.b, OpacityDeactive);
        Visualize(TargetToggle.isOn);

        TargetToggle.onValueChanged.AddListener((bool x) => {
            Visualize(x);    
        });
    }

    void Visualize(bool value)
    {
        TargetToggle.targetGraphic.color = (value ?
            new Color(TargetToggle.targetGraphic.color.r, TargetToggle.targetGraphic.color.g, TargetToggle.targetGraphic.color.b, 1) :
            new Color(TargetToggle.targetGraphic.color.r, TargetToggle.targetGraphic.color.g, TargetToggle.targetGraphic.color.b, OpacityDeactive));
        TargetImage.color = (value ? OriginalColor : InactiveColor);
        ShadowDeactive.SetActive(value);
        TopLightDeactive.SetActive(value);
    }

    private void Update()
    {

    }
}
