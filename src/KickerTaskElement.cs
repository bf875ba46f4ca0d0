/*
 * Holds references for one kicker entry: the kicker, portrait, name and strength text.
 */
using UnityEngine;
using TMPro;

public class KickerTaskElement : MonoBehaviour
{
    public Kicker ElementKicker;
    public GameObject KickerPortrait;
    public TextMeshProUGUI KickerName;
    public TextMeshProUGUI PositionStrength;
}
