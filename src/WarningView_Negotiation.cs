/*
 * Negotiation variant of the warning popup: assigning Success at once recolors the background and
 * switches between the disappointed and thumbs-up animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningView_Negotiation : WarningView
{
    public Image PallinoBG;

    public Color[] BGColors;

    public PallinoAnimation pallinoAnimation;

    private bool _success;

    public bool Success
    {
        get => _success;
        set
        {
            _success = value;
            UpdatePallinoAndColor(_success);
        }
    }

    void UpdatePallinoAndColor(bool success)
    {
        if (!success)
        {
            // BGColors needs at least two entries: index 0 for failure and 1 for success.
            PallinoBG.color = BGColors[0];
            pallinoAnimation.SetAnimation(PallinoAnimation.PallinoAnimations.Disappointed, true, true);
            pallinoAnimation.transform.localScale = new Vector3(1, 1, 1);
            return;
        }
        PallinoBG.color = BGColors[1];
        pallinoAnimation.SetAnimation(PallinoAnimation.PallinoAnimations.ThumbsUp, true, true);
        // The negative x scale mirrors the thumbs-up; the failure branch resets it to 1, so
        // switching back undoes the mirror.
        pallinoAnimation.transform.localScale = new Vector3(-1, 1, 1);
    }
}
