/*
 * Fills one carousel cell with a club's name, logo and three-line description. It uses the index
 * from the parent CMScrollViewCell to read GUIRef's per-club lists and the selected league's
 * Group.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClubCarouselCellGUI : MonoBehaviour {
	public Image Image;
	public TextMeshProUGUI Title;
	public TextMeshProUGUI Description;

	public ClubSelectGUI GUIRef;

	private void Start() {
		var selectedClubPointer = GetComponentInParent<CMScrollViewCell>().CurrentCellID;
		Title.text = GUIRef.ClubNames[selectedClubPointer];
		List<Club> CurGroup = StartMenuControl.Instance.Data.selectedLeague.Group;
		Image.overrideSprite = CurGroup[selectedClubPointer].TeamLogo;
		Image.color = new Color(1f, 1f, 1f, 1f);
		// Position, market worth and strength each go on their own line.
		Description.text = Description.text = GUIRef.ClubPosition[selectedClubPointer] + System.Environment.NewLine + GUIRef.ClubMarketWorth[selectedClubPointer] + System.Environment.NewLine + GUIRef.ClubStrength[selectedClubPointer];
	}
}
