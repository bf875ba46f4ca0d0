/*
 * Fills a single-club analysis panel with the club's crest, its name and a crest button prepared
 * by the pop-up manager. Below these are rows of values, each with a fill bar.
 * UpdateClubComparison first resets every row to defaults and then writes club averages and
 * skills. Name rows are written only when the line-up has kickers. Unsigned attributes fill their
 * bar as value over upper boundary. Signed club skills map the range from minus to plus the upper
 * boundary onto 0 to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LineUpEnemyAnalysisClubComparison : MonoBehaviour
{
	/// <summary>
	/// Rows are addressed by fixed index: 0 line-up strength, 1 condition, 2 freshness, 3 team
	/// trust, 4 mood, 5 will to win, 6 respect, 7 and 8 the first and last ordered field kickers.
	/// Nine entries are needed.
	/// </summary>
	[Serializable]
	public struct CompareClubRow
	{
		public string Name;

		public Enums.LineUp.EnemyAnalysis.CompareClubRowType Type;

		public CellComponentText AttributeValue;

		public CellComponentFillBar ComparisonBar;
	}

	[Header("Crest")]
	[Space(2f)]
	[SerializeField]
	private Image _clubCrest;

	[SerializeField]
	private TextMeshProUGUI _clubCrestName;

	[SerializeField]
	private Image _clubCrestBackground;

	[SerializeField]
	private Button _clubCrestButton;

	[Header("Comparison Panel")]
	[Space(2f)]
	[SerializeField]
	private CompareClubRow[] _compareRows;

	[SerializeField]
	private Color _neutralColor;

	[SerializeField]
	private Color _negativeColor;

	private Club _userClub;

	private Club _curClub;

	private LineUp _curLineUp;

	private Club _nextMatchEnemyClub;

	private KickerAttributesConfig _kickerAttributeConfig;

	private ClubSkillsConfig _clubSkillsConfig;

	private void Start()
	{
	}

	public void SetCrestBackgroundColor(Color color)
	{
		_clubCrestBackground.color = color;
	}

	public void UpdateClubComparison(Club club, LineUp lineup)
	{
		// Configs and the user's club are read again on every call.
		_kickerAttributeConfig = GameDesignData.KickerAttributes.Config;
		_clubSkillsConfig = GameDesignData.Training.ClubSkills;
		_userClub = GameManager.Instance.GetClubOfCurrentUser();
		_curClub = club;
		_curLineUp = lineup;
		_clubCrest.overrideSprite = _curClub.TeamLogo;
		_clubCrestName.text = _curClub.Name;
		GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(_curClub, _clubCrestButton);
		SetComparisonDefaultValues();
		int averageCondition = _curClub.GetAverageCondition();
		int averageFreshness = _curClub.GetAverageFreshness();
		int teamTrust = _curClub.GetTeamTrust();
		int mood = _curClub.Mood;
		int willToWin = _curClub.WillToWin;
		int teamRespect = _curClub.GetTeamRespect();
		_compareRows[1].AttributeValue.ComponentText.text = averageCondition.ToString();
		_compareRows[2].AttributeValue.ComponentText.text = averageFreshness.ToString();
		_compareRows[3].AttributeValue.ComponentText.text = teamTrust.ToString();
		_compareRows[4].AttributeValue.ComponentText.text = mood.ToString();
		_compareRows[5].AttributeValue.ComponentText.text = willToWin.ToString();
		_compareRows[6].AttributeValue.ComponentText.text = teamRespect.ToString();
		// Without kickers, rows 7 and 8 stay "-" and row 0's text stays "0", but row 0's bar is
		// still filled below.
		if (_curLineUp.GetKickerCount() > 0)
		{
			// Field slots with no kicker are dropped before ordering. The first and last entries
			// of the ordered list fill rows 7 and 8.
			List<Kicker> orderedList = ListOrderers.Kickers.GetOrderedList((from x in _curLineUp.GetAllFieldKickers()
				where x.Key != null
				select x).ToList().Select((KeyValuePair<Kicker, Vector2> x) => x.Key)
				.ToList(), _curLineUp, true);
			Kicker firstKicker = orderedList[0];
			Kicker lastKicker = orderedList[orderedList.Count - 1];
			Dictionary<Kicker, Kicker.NewPositions> fieldKickerToPositionDict = _curLineUp.GetFieldKickerToPositionDict();
			// The value's color comes from the kicker's position preference multiplier at its
			// assigned field position. It is embedded as a TextMeshPro rich-text tag, giving
			// "LastName ( <color=#RRGGBB>value</color> )".
			Color lastKickerColor = GUIUtilities.GetColorPositionPreferenceMalusSpecific(KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(lastKicker, fieldKickerToPositionDict[lastKicker]));
			Color firstKickerColor = GUIUtilities.GetColorPositionPreferenceMalusSpecific(KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(firstKicker, fieldKickerToPositionDict[firstKicker]));
			_compareRows[7].AttributeValue.ComponentText.text = firstKicker.LastName + " ( <color=#" + ColorUtility.ToHtmlStringRGB(firstKickerColor) + ">" + firstKicker.GetDisplayValue(fieldKickerToPositionDict[firstKicker]) + "</color> )";
			_compareRows[8].AttributeValue.ComponentText.text = lastKicker.LastName + " ( <color=#" + ColorUtility.ToHtmlStringRGB(lastKickerColor) + ">" + lastKicker.GetDisplayValue(fieldKickerToPositionDict[lastKicker]) + "</color> )";
			_compareRows[0].AttributeValue.ComponentText.text = _curLineUp.GetDisplayValue();
		}
		_compareRows[0].ComparisonBar.SetForegroundFillBar(Utils.ClubHelper.GetAvgLineUpStrength(_curLineUp, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _kickerAttributeConfig.StrengthBoundaries[1]);
		// An average condition of 80 with an upper stamina boundary of 100 fills 0.8.
		_compareRows[1].ComparisonBar.SetForegroundFillBar((float)averageCondition / (float)_kickerAttributeConfig.StaminaBoundaries[1]);
		_compareRows[2].ComparisonBar.SetForegroundFillBar((float)averageFreshness / (float)_kickerAttributeConfig.FreshnessBoundaries[1]);
		// With an upper bound of 10, a trust of -4 gives (-4 + 10) / 20 = 0.3, and 0 gives 0.5.
		_compareRows[3].ComparisonBar.SetForegroundFillBar(((float)teamTrust + _clubSkillsConfig.TeamTrustBoundaries[1]) / (_clubSkillsConfig.TeamTrustBoundaries[1] * 2f));
		_compareRows[4].ComparisonBar.SetForegroundFillBar(((float)mood + _clubSkillsConfig.MoodBoundaries[1]) / (_clubSkillsConfig.MoodBoundaries[1] * 2f));
		_compareRows[5].ComparisonBar.SetForegroundFillBar(((float)willToWin + _clubSkillsConfig.WillToWinBoundaries[1]) / (_clubSkillsConfig.WillToWinBoundaries[1] * 2f));
		_compareRows[6].ComparisonBar.SetForegroundFillBar(((float)teamRespect + _clubSkillsConfig.RespectBoundaries[1]) / (_clubSkillsConfig.RespectBoundaries[1] * 2f));
		// Respect 0 gets the neutral color and negative respect the negative color. Positive
		// values leave the bar's color as it is.
		if (teamRespect == 0)
		{
			_compareRows[6].ComparisonBar.ForegroundFillBar.color = _neutralColor;
		}
		else if (teamRespect < 0)
		{
			_compareRows[6].ComparisonBar.ForegroundFillBar.color = _negativeColor;
		}
	}

	/// <summary>
	/// Rows 7 and 8 get only "-" text; their bars are not touched here or in the update.
	/// </summary>
	private void SetComparisonDefaultValues()
	{
		_compareRows[0].AttributeValue.ComponentText.text = "0";
		_compareRows[1].AttributeValue.ComponentText.text = "0";
		_compareRows[2].AttributeValue.ComponentText.text = "0";
		_compareRows[3].AttributeValue.ComponentText.text = "0";
		_compareRows[4].AttributeValue.ComponentText.text = "0";
		_compareRows[5].AttributeValue.ComponentText.text = "0";
		_compareRows[6].AttributeValue.ComponentText.text = "0";
		_compareRows[7].AttributeValue.ComponentText.text = "-";
		_compareRows[8].AttributeValue.ComponentText.text = "-";
		_compareRows[0].ComparisonBar.SetForegroundFillBar(0f);
		_compareRows[1].ComparisonBar.SetForegroundFillBar(0f);
		_compareRows[2].ComparisonBar.SetForegroundFillBar(0f);
		_compareRows[3].ComparisonBar.SetForegroundFillBar(0f);
		_compareRows[4].ComparisonBar.SetForegroundFillBar(0f);
		_compareRows[5].ComparisonBar.SetForegroundFillBar(0f);
		_compareRows[6].ComparisonBar.SetForegroundFillBar(0f);
	}
}
