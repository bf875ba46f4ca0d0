/*
 * Copies ThresholdValue into MainButtonImage's alpha hit-test threshold at start and then every
 * frame, so later changes to the value take effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAlphaHit : MonoBehaviour
{
    public Image MainButtonImage;

    public float ThresholdValue = 0.5f;

    private void Start() {
        MainButtonImage.alphaHitTestMinimumThreshold = ThresholdValue;
    }

    private void Update() {
        MainButtonImage.alphaHitTestMinimumThreshold = ThresholdValue;
    }
}
