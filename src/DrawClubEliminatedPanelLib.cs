/*
 * Holds scene references for a panel showing an eliminated club's name, logo, background, detail
 * text and PallinoAnimation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DrawClubEliminatedPanelLib : MonoBehaviour
{
	public TextMeshProUGUI ClubName;
	public Image ClubLogo;
	public PallinoAnimation PallinoAnimation;
	public Image Background;
	public TextMeshProUGUI DetailText;
}
