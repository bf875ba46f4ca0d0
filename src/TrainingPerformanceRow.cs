/*
 * Holds the four text fields of one row in the training performance list.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TrainingPerformanceRow : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Position;
    public TextMeshProUGUI Strength;
    public TextMeshProUGUI Influence;
}
