/*
 * Holds UI references for one club cell in the promotion and relegation grids.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SeasonWinnersAndLosersCellLib : MonoBehaviour
{
	public TextMeshProUGUI Name;
	public Image Clublogo;
	public Button Button;
	public Image Background;
}
