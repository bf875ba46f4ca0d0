/*
 * Holds serialized references to a header text and a gradient rect; no behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeaderFitter : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI headerText;

    [SerializeField]
    private RectTransform gradientRect;
}
