/*
 * Fills a two-sided panel comparing the home club (left) with the away club (right). The panel
 * shows crests, names, backgrounds tinted by whether a side is the current user's club, and six
 * rows of values with a centre slider each. Strength ratios are each side's strength divided by
 * the upper strength boundary from the config cached in Awake. NaN values become 0. The
 * winning-chance row splits winningChance and 100 minus it between the sides. Each slider shows
 * the right side's share of the two values.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LineUpClubComparison : MonoBehaviour
{
	/// <summary>
	/// Rows are addressed by fixed index: 0 goalkeeper, 1 defense, 2 midfield, 3 forward, 4
	/// overall, 5 winning chance. _compareRows therefore needs at least six entries.
	/// </summary>
	[Serializable]
	public struct CompareRow
	{
		public string Name;

		public Enums.LineUp.CompareRowType Type;

		public TextMeshProUGUI LeftBarValue;

		public TextMeshProUGUI RightBarValue;

		public CellComponentFillBar LeftBar;

		public CellComponentFillBar RightBar;

		public Slider CenterBar;
	}

	[SerializeField]
	private Image _leftClubCrest;

	[SerializeField]
	private Image _rightClubCrest;

	[SerializeField]
	private TextMeshProUGUI _leftClubName;

	[SerializeField]
	private TextMeshProUGUI _rightClubName;

	[SerializeField]
	private CompareRow[] _compareRows;

	[SerializeField]
	private Image leftBackground;

	[SerializeField]
	private Image rightBackground;

	[SerializeField]
	private GameObject Nomatch;

	private Club leftClub;

	private Club rightClub;

	/// <summary>
	/// Set in Awake; StrengthBoundaries[1] is the divisor for every strength ratio below.
	/// </summary>
	private KickerAttributesConfig _config;

	private void Awake()
	{
		_config = GameDesignData.KickerAttributes.Config;
	}

	private void SetClubBackgrounds()
	{
		// The side holding the current user's club gets the user color and the other side the
		// enemy color. Both sides are enemy-colored if the user's club is on neither side.
		leftBackground.color = ((leftClub == GameManager.Instance.GetClubOfCurrentUser()) ? GUIUtilities.GetEnemyOrUserColor(enemy: false) : GUIUtilities.GetEnemyOrUserColor(enemy: true));
		rightBackground.color = ((rightClub == GameManager.Instance.GetClubOfCurrentUser()) ? GUIUtilities.GetEnemyOrUserColor(enemy: false) : GUIUtilities.GetEnemyOrUserColor(enemy: true));
	}

	public void UpdateClubComparison(Club homeClub, LineUp leftLineUp, Club awayClub, LineUp rightLineUp, int winningChance)
	{
		// With a club missing only Nomatch is shown. Crests, names, texts and sliders keep
		// whatever an earlier call left.
		if (homeClub == null || awayClub == null)
		{
			if (Nomatch != null)
			{
				Nomatch.SetActive(value: true);
			}
		}
		else
		{
			if (Nomatch != null)
			{
				Nomatch.SetActive(value: false);
			}
			_rightClubCrest.overrideSprite = awayClub.TeamLogo;
			_rightClubName.text = awayClub.Name;
			_leftClubCrest.overrideSprite = homeClub.TeamLogo;
			_leftClubName.text = homeClub.Name;
			rightClub = awayClub;
			leftClub = homeClub;
			SetClubBackgrounds();
			// Texts reset to "0" and every ratio starts at 0, so a null line-up leaves its side at
			// zero. With both line-ups null every slider ends at 0.5.
			SetComparisonDefaultValues();
			float leftGoalkeeper = 0f;
			float leftDefense = 0f;
			float leftMidfield = 0f;
			float leftForward = 0f;
			float leftAverage = 0f;
			float leftChance = 0f;
			float rightGoalkeeper = 0f;
			float rightDefense = 0f;
			float rightMidfield = 0f;
			float rightForward = 0f;
			float rightAverage = 0f;
			float rightChance = 0f;
			if (leftLineUp != null)
			{
				_compareRows[0].LeftBarValue.text = leftLineUp.GetDisplayValue(Kicker.Positions.Goalkeeper, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier);
				_compareRows[1].LeftBarValue.text = leftLineUp.GetDisplayValue(Kicker.Positions.Defense, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier);
				_compareRows[2].LeftBarValue.text = leftLineUp.GetDisplayValue(Kicker.Positions.Midfield, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier);
				_compareRows[3].LeftBarValue.text = leftLineUp.GetDisplayValue(Kicker.Positions.Forward, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier);
				_compareRows[4].LeftBarValue.text = leftLineUp.GetDisplayValue();
				// When the left club is the user's, winningChance goes left. With 65, left shows
				// "65 %" and right "35 %". When it is not, the sides swap, so the right side gets
				// the raw value even if neither club is the user's.
				_compareRows[5].LeftBarValue.text = ((leftClub == GameManager.Instance.GetClubOfCurrentUser()) ? (winningChance + " %") : (100 - winningChance + " %"));
				// The goalkeeper ratio uses the goalkeeper entry's kicker strength at GK. Defense,
				// midfield and forward use cluster strength, and the overall row uses the average
				// line-up strength.
				leftGoalkeeper = KickerAttributesConfig.CalculateActualStrengthWithPositionModifier(leftLineUp.Goalkeeper.Key, Kicker.NewPositions.GK) / _config.StrengthBoundaries[1];
				leftDefense = Utils.ClubHelper.CalculateClusterStrength(leftLineUp, Kicker.Positions.Defense, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _config.StrengthBoundaries[1];
				leftMidfield = Utils.ClubHelper.CalculateClusterStrength(leftLineUp, Kicker.Positions.Midfield, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _config.StrengthBoundaries[1];
				leftForward = Utils.ClubHelper.CalculateClusterStrength(leftLineUp, Kicker.Positions.Forward, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _config.StrengthBoundaries[1];
				leftAverage = Utils.ClubHelper.GetAvgLineUpStrength(leftLineUp, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _config.StrengthBoundaries[1];
				leftChance = (float)((!(leftClub == GameManager.Instance.GetClubOfCurrentUser())) ? (100 - winningChance) : winningChance);
				// A NaN ratio would reach the slider, so it is replaced with 0.
				leftGoalkeeper = (float.IsNaN(leftGoalkeeper) ? 0f : leftGoalkeeper);
				leftDefense = (float.IsNaN(leftDefense) ? 0f : leftDefense);
				leftMidfield = (float.IsNaN(leftMidfield) ? 0f : leftMidfield);
				leftForward = (float.IsNaN(leftForward) ? 0f : leftForward);
				leftAverage = (float.IsNaN(leftAverage) ? 0f : leftAverage);
				leftChance = (float.IsNaN(leftChance) ? 0f : leftChance);
			}
			if (rightLineUp != null)
			{
				_compareRows[0].RightBarValue.text = rightLineUp.GetDisplayValue(Kicker.Positions.Goalkeeper, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier);
				_compareRows[1].RightBarValue.text = rightLineUp.GetDisplayValue(Kicker.Positions.Defense, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier);
				_compareRows[2].RightBarValue.text = rightLineUp.GetDisplayValue(Kicker.Positions.Midfield, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier);
				_compareRows[3].RightBarValue.text = rightLineUp.GetDisplayValue(Kicker.Positions.Forward, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier);
				_compareRows[4].RightBarValue.text = rightLineUp.GetDisplayValue();
				_compareRows[5].RightBarValue.text = ((leftClub != GameManager.Instance.GetClubOfCurrentUser()) ? (winningChance + " %") : (100 - winningChance + " %"));
				rightGoalkeeper = KickerAttributesConfig.CalculateActualStrengthWithPositionModifier(rightLineUp.Goalkeeper.Key, Kicker.NewPositions.GK) / _config.StrengthBoundaries[1];
				rightDefense = Utils.ClubHelper.CalculateClusterStrength(rightLineUp, Kicker.Positions.Defense, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _config.StrengthBoundaries[1];
				rightMidfield = Utils.ClubHelper.CalculateClusterStrength(rightLineUp, Kicker.Positions.Midfield, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _config.StrengthBoundaries[1];
				rightForward = Utils.ClubHelper.CalculateClusterStrength(rightLineUp, Kicker.Positions.Forward, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _config.StrengthBoundaries[1];
				rightAverage = Utils.ClubHelper.GetAvgLineUpStrength(rightLineUp, CoreSystem.StrengthTypes.ActualStrengthWithPositionModifier) / _config.StrengthBoundaries[1];
				rightChance = (float)((leftClub == GameManager.Instance.GetClubOfCurrentUser()) ? (100 - winningChance) : winningChance);
				rightGoalkeeper = (float.IsNaN(rightGoalkeeper) ? 0f : rightGoalkeeper);
				rightDefense = (float.IsNaN(rightDefense) ? 0f : rightDefense);
				rightMidfield = (float.IsNaN(rightMidfield) ? 0f : rightMidfield);
				rightForward = (float.IsNaN(rightForward) ? 0f : rightForward);
				rightAverage = (float.IsNaN(rightAverage) ? 0f : rightAverage);
				rightChance = (float.IsNaN(rightChance) ? 0f : rightChance);
			}
			// CompareRow is a struct, so compareRow is a copy. Its text fields are component
			// references, though, so setting text on the copy changes the labels on screen.
			CompareRow[] compareRows = _compareRows;
			for (int i = 0; i < compareRows.Length; i++)
			{
				CompareRow compareRow = compareRows[i];
				// Display strings containing "NaN" are shown as "0".
				if (compareRow.LeftBarValue.text.Contains("NaN"))
				{
					compareRow.LeftBarValue.text = "0";
				}
				if (compareRow.RightBarValue.text.Contains("NaN"))
				{
					compareRow.RightBarValue.text = "0";
				}
			}
			_compareRows[0].CenterBar.value = GetCenterBarPositionPercent(leftGoalkeeper, rightGoalkeeper);
			_compareRows[1].CenterBar.value = GetCenterBarPositionPercent(leftDefense, rightDefense);
			_compareRows[2].CenterBar.value = GetCenterBarPositionPercent(leftMidfield, rightMidfield);
			_compareRows[3].CenterBar.value = GetCenterBarPositionPercent(leftForward, rightForward);
			_compareRows[4].CenterBar.value = GetCenterBarPositionPercent(leftAverage, rightAverage);
			_compareRows[5].CenterBar.value = GetCenterBarPositionPercent(leftChance, rightChance);
		}
	}

	private float GetCenterBarPositionPercent(float leftValue, float rightValue)
	{
		// Two zero values put the slider in the middle and avoid dividing 0 by 0.
		if (leftValue == 0f && rightValue == 0f)
		{
			return 0.5f;
		}
		// (sum + difference) / 2 equals rightValue, so the result is right / (left + right). For
		// left 0.6 and right 0.4: sum 1.0, difference -0.2, rightShare 0.4, result 0.4. A 65 vs 35
		// chance gives 0.35.
		float sum = leftValue + rightValue;
		float difference = rightValue - leftValue;
		float rightShare = (sum + difference) / 2f;
		return rightShare / sum;
	}

	/// <summary>
	/// Only the texts are reset; sliders are always set at the end of UpdateClubComparison.
	/// </summary>
	private void SetComparisonDefaultValues()
	{
		_compareRows[0].LeftBarValue.text = "0";
		_compareRows[1].LeftBarValue.text = "0";
		_compareRows[2].LeftBarValue.text = "0";
		_compareRows[3].LeftBarValue.text = "0";
		_compareRows[4].LeftBarValue.text = "0";
		_compareRows[5].LeftBarValue.text = "0";
		_compareRows[0].RightBarValue.text = "0";
		_compareRows[1].RightBarValue.text = "0";
		_compareRows[2].RightBarValue.text = "0";
		_compareRows[3].RightBarValue.text = "0";
		_compareRows[4].RightBarValue.text = "0";
		_compareRows[5].RightBarValue.text = "0";
	}
}
