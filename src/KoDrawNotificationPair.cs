/*
 * Fills one knockout-draw pairing view with two clubs' logos, names and leagues, and can reveal a
 * highlight selector around it. SetupPair applies SetupTeamLibElement to each side, and
 * ShowPlayerMatchSelector uses the four edge setters to resize the selector before showing it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;

public class KoDrawNotificationPair : MonoBehaviour
{
	public KoDrawTeamLib HomeTeamLib;
	public KoDrawTeamLib AwayTeamLib;

	public GameObject playerMatchSelector;
	public RectMask2D mask;

	public void SetupPair(KoDrawTeamLib homeLibElement, Club homeClub, int homeClubLeague, KoDrawTeamLib awayLibElement, Club awayClub, int awayClubLeague)
	{
		SetupTeamLibElement(homeLibElement, homeClub, homeClubLeague, true);
		SetupTeamLibElement(awayLibElement, awayClub, awayClubLeague, false);
	}

	public void SetupTeamLibElement(KoDrawTeamLib libElement, Club club, int league, bool isHomeTeam)
	{
		libElement.TeamLogo.sprite = club.TeamLogo;
		libElement.ClubName.text = club.Name;
		// A league of 3 is shown as "(3)".
		libElement.League.text = "(" + league + ")";
    }

	/// <summary>
	/// Negating the spacing pushes every edge outward: spacing (8, 6) gives offsetMin (-8, -6) and
	/// offsetMax (8, 6), so the selector also covers the grid gap around the pair.
	/// </summary>
	public void ShowPlayerMatchSelector(Vector2 spacing)
	{
		RectTransform rt = playerMatchSelector.GetComponent<RectTransform>();

		SetLeft(rt, -spacing.x);
		SetRight(rt, -spacing.x);
		SetTop(rt, -spacing.y);
		SetBottom(rt, -spacing.y);
		playerMatchSelector.SetActive(true);
		mask.enabled = true;
	}

	public void SetLeft(RectTransform rt, float left)
	{
		rt.offsetMin = new Vector2(left, rt.offsetMin.y);
	}

	public void SetRight(RectTransform rt, float right)
	{
		rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
	}

	public void SetTop(RectTransform rt, float top)
	{
		rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
	}

	public void SetBottom(RectTransform rt, float bottom)
	{
		rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
	}
}
