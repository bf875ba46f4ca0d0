/*
 * Builds the user's league's team of the season on a field graphic. InitializeGUI sets a header
 * from the league name or localized ID, the country and a localized title. It gathers every player
 * of the clubs in the league group and asks LineUpHelper for a line-up using seasonal average
 * ratings. It then places a card for each field player on the panel for that player's position.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Utils;

public class TopElevenOfTheYearGUI : MonoBehaviour
{
	public FieldLibrary Field;
	public GameObject KickerCardPrefab;
	public TextMeshProUGUI HeaderText;

	public void InitializeGUI()
	{
		var league = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague;
		HeaderText.text = (league.Name != string.Empty
				              ? league.Name
				              : SettingsService.GetLocalizedWord(league.GetLeagueID().GetLocalizationKey())) + ", "
		                  + SettingsService.GetLocalizedCountryByID(league.CountryID) + ": "
		                  + SettingsService.GetLocalizedWord("TopElevenOfTheYear");


		List<Kicker> kickers = new List<Kicker>();
		foreach (var club in league.Group)
		{
            kickers.AddRange(club.Kickers);
        }

        // The line-up is built from the formations for the LongBalls play style. The keys of its
        // field players are the players, and null keys are skipped.
        foreach (var kicker in LineUpHelper
			                       .GetTargetLineUpFromFormationList(
				                       LineUpHelper.GetPlaystyleBasedFormationList(Enums.Tactics.PlayStyle.ID.LongBalls,
					                       true),
				                       kickers, LineUpHelper.LineUpOption.SeasonalAvgRating)
			                       .GetAllFieldKickers().Select(o => o.Key).ToList())
		{
			if (kicker != null) SpawnKickerCard(kicker, DetermineKickerCardTransform(kicker.newPosition));
		}
	}

	/// <summary>
	/// Clear means the user colour has not been fetched yet, so it is fetched once, on the first
	/// user-club card.
	/// </summary>
	private UnityEngine.Color UserTeamColor = UnityEngine.Color.clear;
	private void SpawnKickerCard(Kicker kicker, Transform kickerPosition)
	{
		var card = GUIUtilities.SpawnGUI(KickerCardPrefab, true, kickerPosition).GetComponent<KickerCardLib>();
		// Goalkeepers are labelled with the enum name, and other positions come from a lookup
		// table, which throws for a position it lacks.
		var posString = kicker.newPosition == Kicker.NewPositions.GK
			                ? Kicker.NewPositions.GK.ToString()
			                : GameDesignData.TextModeConfig.PositionToPositionString[kicker.newPosition];
		// Produces text such as "Name (POS) (grade)", with the grade read from the Season.None
		// statistics at the player's current league ID.
		card.KickerName.text = kicker.LastName + " (" + posString + ") ("
		                     + kicker.Statistics.KickerStatsPerLeague[(int) EventDefinitions.Season.None][
			                     (int) kicker.CurrentClub.CurrentLeague.GetLeagueID()].AverageGradeAsDisplayString + ")";
		PortraitGenerator.instance.CreatePortrait(kicker, card.KickerImage.transform, PortraitGenerator.PortraitSize.Medium);
		GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(kicker.CurrentClub, card.KickerClubBtn);
		GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker>(new[] { kicker }), 0,
			card.KickerNameBtn);
		if (kicker.CurrentClub == null)
		{
			card.ClubName.text = " - ";
		}
		else
		{
			card.ClubName.text = kicker.CurrentClub.Name;
		}

		// The logo and the user-club check both go through the current contract's club.
		card.ClubLogo.sprite = kicker.GetCurrentContract().CurrentClub.TeamLogo;
		// Only the user club's players get a border colour, and other cards keep the prefab's
		// colour.
		if(kicker.GetCurrentContract().CurrentClub == GameManager.Instance.GetClubOfCurrentUser())
        {
			if(UserTeamColor == UnityEngine.Color.clear)
				UserTeamColor = GUIUtilities.GetEnemyOrUserColor(false);
			card.Border.color = UserTeamColor;
		}
	}

	/// <summary>
	/// Any position not listed, including GK, falls to the keeper panel. Players who share a
	/// position get cards under the same panel.
	/// </summary>
	private Transform DetermineKickerCardTransform(Kicker.NewPositions position)
	{
		switch (position)
		{
			case Kicker.NewPositions.CB:
				return Field.centerBackPanel.transform;
			case Kicker.NewPositions.LAM:
				return Field.leftWingPanel.transform;
			case Kicker.NewPositions.LWB:
				return Field.leftWingBackPanel.transform;
			case Kicker.NewPositions.LM:
				return Field.leftMidPanel.transform;
			case Kicker.NewPositions.LW:
				return Field.leftForwardPanel.transform;
			case Kicker.NewPositions.LB:
				return Field.leftBackPanel.transform;
			case Kicker.NewPositions.RAM:
				return Field.rightWingPanel.transform;
			case Kicker.NewPositions.RWB:
				return Field.rightWingBackPanel.transform;
			case Kicker.NewPositions.RM:
				return Field.rightMidPanel.transform;
			case Kicker.NewPositions.RW:
				return Field.rightForwardPanel.transform;
			case Kicker.NewPositions.RB:
				return Field.rightBackPanel.transform;
			case Kicker.NewPositions.CF:
				return Field.centerForwardPanel.transform;
			case Kicker.NewPositions.CDM:
				return Field.defenseMidPanel.transform;
			case Kicker.NewPositions.CM:
				return Field.centerMidPanel.transform;
			case Kicker.NewPositions.CAM:
				return Field.attackingMidPanel.transform;
			default:
				return Field.keeperPanel.transform;
		}
	}
}
