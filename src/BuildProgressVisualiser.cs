/*
 * Pulses the alpha of a set of materials between 150/255 and fully opaque to show a building in
 * progress. StartFading starts a per-frame ping-pong that Update drives. StartPreview holds the
 * alpha at the minimum, and StopFading restores full opacity. Each path writes the shared
 * fadingValue into every material through SetFadingValues.
 */
using UnityEngine;

public class BuildProgressVisualiser : MonoBehaviour
{
    public enum FadingState
    {
        off,
        down,
        up,
        preview
    }

    /// <summary>
    /// Alpha bounds are in 0–255 units, and SetFadingValues divides by 255, so 150 gives an alpha
    /// of about 0.59.
    /// </summary>
    private int fadingMin = 150;
    private int fadingMax = 255;
    private int fadingValue;

    public Material[] buildingMaterials = new Material[5];

    private FadingState fadingState;

    public void StartPreview()
    {
        fadingValue = fadingMin;
        fadingState = FadingState.preview;
        SetFadingValues();
    }

    /// <summary>
    /// Resets to full alpha only when the object is not already pulsing, so repeated calls don't
    /// restart the cycle; coming from preview, it jumps to 255 and starts going down. The materials
    /// change on the next Update, not here.
    /// </summary>
    public void StartFading()
    {
        if (fadingState != FadingState.down &&
            fadingState != FadingState.up)
        {
            fadingValue = fadingMax;
            fadingState = FadingState.down;
        }
    }

    public void StopFading()
    {
        fadingValue = fadingMax;
        fadingState = FadingState.off;
        SetFadingValues();
    }

    /// <summary>
    /// Moves one alpha step per frame, so a full 255→150→255 cycle takes roughly 210 frames and its
    /// speed follows the frame rate. The off and preview states leave the materials untouched.
    /// </summary>
    public void Update()
    {
        switch (fadingState)
        {
            case FadingState.down:
                fadingValue--;
                if (fadingValue < fadingMin)
                {
                    fadingValue = fadingMin;
                    fadingState = FadingState.up;
                }

                SetFadingValues();
                break;

            case FadingState.up:
                fadingValue++;
                if (fadingValue > fadingMax)
                {
                    fadingValue = fadingMax;
                    fadingState = FadingState.down;
                }

                SetFadingValues();
                break;
        }
    }

    /// <summary>
    /// Edits the referenced Material objects themselves, so every renderer using them shows the
    /// change; every slot of buildingMaterials must be assigned.
    /// </summary>
    private void SetFadingValues()
    {
        foreach (var m in buildingMaterials)
        {
            var color = m.color;
            color.a = fadingValue / 255f;
            m.color = color;
        }
    }
}
