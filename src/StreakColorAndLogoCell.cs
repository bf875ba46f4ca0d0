/*
 * Holds a club crest image and hover tooltip for one cell.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class StreakColorAndLogoCell : MonoBehaviour
{
	public Image ClubCrest;
	public UIHoverToolTip Tooltip;
}
