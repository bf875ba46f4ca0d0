/*
 * Shows a youth league screen with the results of one match day and the league table for a chosen
 * youth category and match day. Start creates the data holders, fills the category dropdown, wires
 * the match-day slider and its arrow buttons, hides the row templates and then builds the first
 * view. Every change of category or match day calls UpdateView. UpdateView destroys all rows from
 * the previous build and clones new ones from the templates. Result rows come from a new random
 * match set on each rebuild. Table rows come from per-day lists generated once in Start, so a
 * given day's table stays the same across rebuilds.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CWYouthLeagueView : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI windowTitleText;
	[SerializeField]
	private TMP_Dropdown youthCategoryDropdown;
	
	[Header("Results")]
	[SerializeField]
	private TextMeshProUGUI titleText;
	[SerializeField]
	private Transform resultContainer;
	[SerializeField]
	private GameObject resultTemplate;
	
	[Header("Table")]
	[SerializeField]
	private Transform tableContainer;
	[SerializeField]
	private GameObject tableRowTemplate;
	
	[Header("Footer")]
	[SerializeField]
	private Slider matchDaySlider;
	[SerializeField]
	private Button leftButton;
	[SerializeField]
	private Button rightButton;
	[SerializeField]
	private TextMeshProUGUI sliderLabelText;

	/// <summary>
	/// Only used to build the title's localization key, e.g. B gives "Youth_BYouth".
	/// </summary>
	private YouthTypes selectedYouth = YouthTypes.A;
	/// <summary>
	/// Rows created by the last UpdateView, kept so ClearAllRows can destroy them before the next
	/// build.
	/// </summary>
	private List<YouthLeagueResultRow> resultRows = new List<YouthLeagueResultRow>();
	private List<YouthLeagueResultTableRow> resultTableRows = new List<YouthLeagueResultTableRow>();
	
	/// <summary>
	/// Zero-based; shown to the user as the value plus one and used directly as the key into
	/// matchDayPlacementData, whose keys are 0 to 9.
	/// </summary>
	private int selectedMatchDay = 0;

	private FakeYouthMatchData fmd;
	private FakeYouthPlacementData fpd;

	private void Start()
	{
		fmd = new FakeYouthMatchData();
		fpd = new FakeYouthPlacementData();

		SetupYouthDropdown();
		SetupMatchDaySlider();
		
		// The templates stay hidden, and each clone is activated on its own, so the templates
		// never show as rows.
		resultTemplate.SetActive(false);
		tableRowTemplate.SetActive(false);
		
		UpdateView();
	}

	private void SetupYouthDropdown()
	{
		youthCategoryDropdown.ClearOptions();
		// The order must match YouthTypes, since the listener casts the option index straight to
		// the enum: index 0 gives A, index 6 gives G.
		youthCategoryDropdown.AddOptions(new List<string>()
		{
			SettingsService.GetLocalizedWord("Youth_AYouth"), 
			SettingsService.GetLocalizedWord("Youth_BYouth"), 
			SettingsService.GetLocalizedWord("Youth_CYouth"),
			SettingsService.GetLocalizedWord("Youth_DYouth"),
			SettingsService.GetLocalizedWord("Youth_EYouth"),
			SettingsService.GetLocalizedWord("Youth_FYouth"),
			SettingsService.GetLocalizedWord("Youth_GYouth"),
		});
		youthCategoryDropdown.onValueChanged.AddListener((x) =>
		{
			selectedYouth = (YouthTypes) x;
			UpdateView();
			
			Debug.LogException(new NotImplementedException("Youth Dropdown functionality only partially implemented. Missing general Youth Implementation!"));
		});
	}

	private void SetupMatchDaySlider()
	{
		// Nine gives ten steps, 0 to 9, one per match day in FakeYouthPlacementData; a higher
		// value would look up a key that the dictionary lacks.
		matchDaySlider.maxValue = 9f;
		// Disables the slider and both arrows when there is no match day to step through.
		if (matchDaySlider.maxValue <= 0)
		{
			matchDaySlider.interactable = false;
			leftButton.interactable = false;
			rightButton.interactable = false;
			return;
		}
		// Set before the listener is attached, so this assignment does not trigger a rebuild;
		// Start calls UpdateView itself afterwards.
		matchDaySlider.value= selectedMatchDay;

		sliderLabelText.text = (selectedMatchDay + 1).ToString() + ". " + SettingsService.GetLocalizedWord("Matchday");
		// Left is disabled on the first day and right on the last day, e.g. value 9 with max 9
		// disables right.
		leftButton.interactable = matchDaySlider.value > 0;
		rightButton.interactable = matchDaySlider.value < matchDaySlider.maxValue;
		// Clearing first keeps repeated setup calls from stacking duplicate listeners that would
		// rebuild the view several times.
		matchDaySlider.onValueChanged.RemoveAllListeners();
		matchDaySlider.onValueChanged.AddListener((x) =>
		{
			// Rounds in case the slider reports fractional values, e.g. 3.6 becomes day 4 (shown
			// as "5.").
			selectedMatchDay = Mathf.RoundToInt(x);
			sliderLabelText.text = (selectedMatchDay + 1).ToString() + ". " + SettingsService.GetLocalizedWord("Matchday");
			leftButton.interactable = matchDaySlider.value > 0;
			rightButton.interactable = matchDaySlider.value < matchDaySlider.maxValue;
			UpdateView();
		});
		leftButton.onClick.RemoveAllListeners();
		// The arrows only move the slider; the slider's own listener then updates the label and
		// buttons and rebuilds, and the slider keeps the value within its range.
		leftButton.onClick.AddListener(() => { matchDaySlider.value -= 1f;});
		rightButton.onClick.RemoveAllListeners();
		rightButton.onClick.AddListener(() => { matchDaySlider.value += 1f;});
	}

	private void UpdateView()
	{
		ClearAllRows();
		
		// Swaps the "XXX" placeholder in the localized template for the localized category name.
		windowTitleText.text = SettingsService.GetLocalizedWord("Youth_ResultsAndTablesOfX").Replace("XXX", SettingsService.GetLocalizedWord("Youth_" + selectedYouth.ToString() + "Youth"));
		// E.g. selectedMatchDay 2 is shown as "3.".
		titleText.text = SettingsService.GetLocalizedWord("Youth_MatchDayXResults").Replace("XXX", (selectedMatchDay + 1).ToString() + ".");

		//generate FakeData
		fmd = new FakeYouthMatchData(false);
		
		// enemies, ownGoals and enemyGoals are filled in step, so one index describes one match.
		for (int i = 0; i < fmd.enemies.Count; i++)
		{
			YouthLeagueResultRow li = Instantiate(resultTemplate, resultContainer).GetComponent<YouthLeagueResultRow>();
			li.gameObject.SetActive(true);
			// The user's club is always the first side, paired with ownGoals.
			li.Init(GameManager.Instance.GetClubOfCurrentUser(), fmd.ownGoals[i], fmd.enemies[i], fmd.enemyGoals[i]);
			resultRows.Add(li);
		}
		
		// Draws the table for the selected day, 50 rows in that day's order.
		foreach(var cd in fpd.matchDayPlacementData[selectedMatchDay])
		{
			YouthLeagueResultTableRow li = Instantiate(tableRowTemplate, tableContainer).GetComponent<YouthLeagueResultTableRow>();
			li.gameObject.SetActive(true);
			li.Init(cd.pos, cd.c, cd.rt, cd.games, cd.won, cd.draw, cd.lost, cd.shotVSRecieve, cd.gDiff, cd.points, cd.outcomes);
			resultTableRows.Add(li);
		}
	}

	private void ClearAllRows()
	{
		// Destroys the objects of both row kinds through Pool, then empties the lists so no stale
		// references remain.
		foreach (var LI in resultRows)
		{
			Pool.Destroy(LI.gameObject);
		}
		foreach (var LI in resultTableRows)
		{
			Pool.Destroy(LI.gameObject);
		}
		resultRows.Clear();
		resultTableRows.Clear();
	}

	/// <summary>
	/// Order matches the dropdown options, since option indices are cast to this enum.
	/// </summary>
	private enum YouthTypes
	{
		A,
		B,
		C,
		D,
		E,
		F,
		G
	}

	/// <summary>
	/// Random match results: 1 to 21 matches, each against a club drawn from all clubs (repeats
	/// possible), with 0 to 10 goals per side. The debugMessage flag decides whether an exception
	/// is logged after generation.
	/// </summary>
	private class FakeYouthMatchData
	{
		public List<Club> enemies = new List<Club>();
		public List<int> ownGoals = new List<int>();
		public List<int> enemyGoals = new List<int>();
		public List<bool> home = new List<bool>();

		public FakeYouthMatchData(bool debugMessage = true)
		{
			// The integer Range excludes its upper bound, so this yields 1 to 21.
			int rand = UnityEngine.Random.Range(1, 22);
			for (int i = 0; i < rand; i++)
			{
				enemies.Add(GameManager.Instance.Data.Clubs[UnityEngine.Random.Range(0, GameManager.Instance.Data.Clubs.Count)]);
				ownGoals.Add(UnityEngine.Random.Range(0,11));
				enemyGoals.Add(UnityEngine.Random.Range(0,11));
				home.Add(UnityEngine.Random.value <= 0.5f);
			}
			if(debugMessage) 
				Debug.LogException(
	 new NotImplementedException("GENERATED FAKE MATCH DATA FOR UI DEBUG! Real data not implemented!"));
		}
	}

	/// <summary>
	/// Random league tables for ten match days of 50 clubs each. Positions run 1 to 50, and every
	/// other field is drawn on its own.
	/// </summary>
	private class FakeYouthPlacementData
	{
		public struct ClubData
		{
			public int pos;
			public Club c;
			public YouthLeagueResultTableRow.RelegationType rt;
			public int games, won, draw, lost;
			/// <summary>
			/// Filled positionally, so the first random value goes to against and the second to
			/// shot.
			/// </summary>
			public (int against, int shot) shotVSRecieve;
			public int gDiff;
			public int points;
			public List<YouthLeagueResultTableRow.MatchOutcomeType> outcomes;
		}

		public Dictionary<int, List<ClubData>> matchDayPlacementData = new Dictionary<int, List<ClubData>>();

		public FakeYouthPlacementData()
		{
			//Every Matchday
			for (int i = 0; i < 10; i++)
			{
				matchDayPlacementData.Add(i, new List<ClubData>());
				//All teams
				for (int j = 0; j < 50; j++)
				{
					matchDayPlacementData[i].Add(new ClubData()
					{
						pos = j + 1,
						c = GameManager.Instance.Data.Clubs[UnityEngine.Random.Range(0, GameManager.Instance.Data.Clubs.Count)],
						rt = (YouthLeagueResultTableRow.RelegationType)UnityEngine.Random.Range(0,3),
						games = UnityEngine.Random.Range(0,11),
						won = UnityEngine.Random.Range(0,11),
						lost = UnityEngine.Random.Range(0,11),
						draw = UnityEngine.Random.Range(0,11),
						shotVSRecieve = (UnityEngine.Random.Range(0,11), UnityEngine.Random.Range(0,11)),
						gDiff = UnityEngine.Random.Range(0,11),
						points = UnityEngine.Random.Range(0,11),
						outcomes = GenerateOutcomes()
					});
				}
			}
			Debug.LogException(new NotImplementedException("GENERATED FAKE PLACEMENT DATA FOR UI DEBUG! Real data not implemented!"));
		}

		/// <summary>
		/// Eight random outcomes, each one of the first three MatchOutcomeType values.
		/// </summary>
		private List<YouthLeagueResultTableRow.MatchOutcomeType> GenerateOutcomes()
		{
			List<YouthLeagueResultTableRow.MatchOutcomeType> l = new List<YouthLeagueResultTableRow.MatchOutcomeType>();
			for (int i = 0; i < 8; i++)
			{
				l.Add((YouthLeagueResultTableRow.MatchOutcomeType) UnityEngine.Random.Range(0, 3));
			}
			return l;
		}
	}
}
