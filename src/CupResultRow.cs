/*
 * Holds the two club labels, the score label and the background image of one result row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CupResultRow : MonoBehaviour 
{
    public TextMeshProUGUI Club1;
    public TextMeshProUGUI Club2;
    public TextMeshProUGUI Score;
    public Image Backround;
}
