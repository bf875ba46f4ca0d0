/*
 * Collects scouting filters from dropdowns, sliders, position toggles and a talent control, and on
 * accept turns them into one scout mission that is created and started through the scouting
 * mission handler. SetScoutData is the entry point: it stores the scout, then Setup builds the
 * controls, with the country, league and club dropdowns forming a cascade in which each selection
 * rebuilds the next list and resets its index. The selected country ID, league index and club
 * index live in fields shared by the dropdown listeners and PrepareAndStartMission, which converts
 * those indices back to a league ID and a team ID. Skill and trait picks are kept per dropdown in
 * dictionaries keyed by dropdown identifiers 1 to 3.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;


/// <summary>
/// PopUp class wich handels the interaction for starting a new Scouting Mission.
/// Data is recieved from different user input fields and buttons.
/// Writing the data into a ScoutingMission occurs when the user presses the accepts button and calls the PrepareAndStartMission method.
/// Calling this method will start a new ScountingMission()
/// </summary>
public class ScoutingMissionFilterPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
	[SerializeField]
	private CM_DropDown DDCountry;
	[SerializeField]
	private CM_DropDown DDLeague;
	[SerializeField]
	private CM_DropDown DDClub;
	[SerializeField]
	private TextMeshProUGUI MinAgeValue;
	[SerializeField]
	private TextMeshProUGUI MaxAgeValue;
	[SerializeField]
	private RangeSlider AgeRangeSlider;
	[SerializeField]
	private TextMeshProUGUI MinStrengthValue;
	[SerializeField]
	private TextMeshProUGUI MaxStrengthValue;
	[SerializeField]
	private RangeSlider StrengthRangeSlider;
	[SerializeField]
	private TextMeshProUGUI MaxContractEndYear;
	[SerializeField]
	private Slider MaxContractEndSld;
	[SerializeField]
	private TextMeshProUGUI MaxMarketWorth;
	[SerializeField]
	private Slider MaxMarketWorthSld;

	[SerializeField] private CellComponentTalent_Interactive TalentDisplayInteractive;

	[SerializeField] private List<NewPosToggleContainer> PositionToggles = new List<NewPosToggleContainer>();

	[SerializeField]
	private CM_DropDown DDSkill01;
	[SerializeField]
	private CM_DropDown DDSkill02;
	[SerializeField]
	private CM_DropDown DDSkill03;
	[SerializeField]
	private CM_DropDown DDTrait01;
	[SerializeField]
	private CM_DropDown DDTrait02;
	[SerializeField]
	private CM_DropDown DDTrait03;
	[SerializeField]
	private Button BtnCancel;
	[SerializeField]
	private Button BtnAccept;
	[SerializeField]
	private TextMeshProUGUI InfoTxt;
	List<KickerSkillObject> allSkills = new List<KickerSkillObject>();
	List<KickerTraitSO> allTraits = new List<KickerTraitSO>();
	/// <summary>
	/// Maps a skill dropdown identifier (1 to 3) to its chosen skill, or to null for the
	/// placeholder option; GetSkillInt reads every non-null value.
	/// </summary>
	Dictionary<int, KickerSkillObject> SetDropdownSkills = new Dictionary<int,KickerSkillObject>();
	/// <summary>
	/// Maps a trait dropdown identifier (1 to 3) to its chosen trait, or to null for the
	/// placeholder; GetSearchedTraits reads every non-null value.
	/// </summary>
	Dictionary<int, KickerTraitSO> SetDropdownTraits = new Dictionary<int, KickerTraitSO>();

	#region INIT 

	//--------------------------------------------------
	//          INIT
	//--------------------------------------------------

	public PopUpManager Manager { get; set; }

	public void InitializeGUI()
	{ }

	int scoutID;
	Scout scout;
	/// <summary>
	/// Country ID as used by GameManager.Instance.Data.Countries; the league and club fields below
	/// hold raw dropdown indices, where index 0 is the "not selected" placeholder.
	/// </summary>
	int setCountryID;
	int setLeagueID;
	int setClubIndex;


	/// <summary>
	/// The scout must be stored before Setup runs, and Setup must run before UpdateInfoText,
	/// because the cost text reads the setCountryID that the country dropdown seeds.
	/// </summary>
	public void SetScoutData(int ID, Staff staff)
	{
		scout = staff as Scout;
		scoutID = ID;
		Debug.LogWarning("Setting up ScoutingMissionPopUp for Staff " + scout.LastName + ", " + scout.FirstName + ", ID: " + ID.ToString());
		Setup();
		UpdateInfoText();
	}


	void Setup()
	{
		// Country setup cascades into league and club setup. The skill dropdowns read the position
		// toggles at this point, so their skill type filter reflects the toggle state when the
		// popup opens.
		SetupCountryDropDown();
		SetupKickerDataInputs();
		SetupButtons();
		SetupSkillDropdown(DDSkill01, 1);
		SetupSkillDropdown(DDSkill02, 2);
		SetupSkillDropdown(DDSkill03, 3);
		SetupTraitDropdown(DDTrait01, 1);
		SetupTraitDropdown(DDTrait02, 2);
		SetupTraitDropdown(DDTrait03, 3);
	}


	void SetupButtons()
	{
		BtnCancel.onClick.AddListener(delegate { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
		// The mission is prepared before the despawn call so the control values are read first.
		BtnAccept.onClick.AddListener(delegate {
			PrepareAndStartMission();
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});
	}

	void SetupSkillDropdowns()
	{
		List<TMP_Dropdown.OptionData> SkillOptions = new List<TMP_Dropdown.OptionData>();
		SkillOptions.Add(new TMP_Dropdown.OptionData(SettingsService.Localization.GetLocalizedValue("Skills_NoSkillsSelected", LocalizationManager.Category.Phrases)));
		List<KickerSkillObject> skilllist = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
	}

	void SetupTraitDropdown(CM_DropDown dropdown, int dropdownIdentifier)
	{
		List<TMP_Dropdown.OptionData> TraitOptions = new List<TMP_Dropdown.OptionData>();
		TraitOptions.Add(new TMP_Dropdown.OptionData(SettingsService.Localization.GetLocalizedValue("Traits_NoTraitSelected", LocalizationManager.Category.Phrases)));
		// The dictionary is replaced and seeded with this dropdown's identifier only;
		// SetTraitName's indexer assignment later adds or overwrites the entry for whichever
		// identifier it gets.
		SetDropdownTraits.Clear();
		SetDropdownTraits = new Dictionary<int, KickerTraitSO>();
		SetDropdownTraits.Add(dropdownIdentifier, null);
		// The trait list is loaded from config on the first call and reused by the following trait
		// dropdowns.
		if (allTraits.Count == 0)
		{
			allTraits = GameDesignData.KickerAttributes.Config.TraitsList.TraitsList;
		}
		// Option i + 1 shows allTraits[i], because option 0 is the "no trait" placeholder.
		for (int i = 0; i < allTraits.Count; i++)
		{
			TraitOptions.Add(new TMP_Dropdown.OptionData(SettingsService.Localization.GetLocalizedValue(allTraits[i].TraitGoodLocaKey, LocalizationManager.Category.Words)));
		}
		dropdown.ClearOptions();
		dropdown.AddOptions(TraitOptions);
		dropdown.onValueChanged.AddListener(delegate { SetTraitName(dropdown.value, dropdownIdentifier); });
	}
	void SetTraitName(int traitIndex, int identifier)
	{
		// Reverses the placeholder offset: index 3 stores allTraits[2], and index 0 clears the
		// slot to null.
		if (traitIndex == 0)
			SetDropdownTraits[identifier] =null;
		else
			SetDropdownTraits[identifier] =allTraits[traitIndex - 1];
	}

	/// <summary>
	/// Returns an empty list when no trait is chosen; a trait picked in two dropdowns appears
	/// twice.
	/// </summary>
	List<KickerTraitSO> GetSearchedTraits()
    {
		List<KickerTraitSO>  SearchedTraits = new List<KickerTraitSO>();
		foreach(KeyValuePair<int, KickerTraitSO> keyvalue in SetDropdownTraits)
        {
			if(keyvalue.Value != null)
            {
				SearchedTraits.Add(keyvalue.Value);
            }
        }
		return SearchedTraits;
    }

    void SetupSkillDropdown(CM_DropDown dropdown, int dropdownIdentifier)
	{
		List<TMP_Dropdown.OptionData> SkillOptions = new List<TMP_Dropdown.OptionData>();
		SkillOptions.Add(new TMP_Dropdown.OptionData(SettingsService.Localization.GetLocalizedValue("Skills_NoSkillsSelected", LocalizationManager.Category.Phrases)));
		SetDropdownSkills.Clear();
		SetDropdownSkills = new Dictionary<int, KickerSkillObject>();
		SetDropdownSkills.Add(dropdownIdentifier, null);
		if (allSkills.Count == 0)
		{
			allSkills = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
		}

		// Skill type from the position toggles: only GK on gives Goalkeeper skills, any positions
		// without GK give Field skills, and no positions or GK mixed with others leave SType null
		// so every skill is listed.
		List<Kicker.NewPositions> positionList = GetNewPositionFilter();
		KickerSkills.SkillType? SType = null;
		if (positionList.Count == 1 && positionList.Contains(Kicker.NewPositions.GK))
		{
			SType = KickerSkills.SkillType.Goalkeeper;
		}
		if (positionList.Count > 0 && !positionList.Contains(Kicker.NewPositions.GK))
		{
			SType = KickerSkills.SkillType.Field;
		}

		// Keeps the filtered skills in option order so a dropdown value can be mapped back to its
		// place in allSkills.
		List<KickerSkillObject> shownSkills = new List<KickerSkillObject>();
		for (int i = 0; i < allSkills.Count; i++)
		{
			if (SType == null)
			{
				SkillOptions.Add(new TMP_Dropdown.OptionData(allSkills[i].LocalizedSkillName));
				shownSkills.Add(allSkills[i]);
			}
			else if (allSkills[i].skillType == SType)
			{
				SkillOptions.Add(new TMP_Dropdown.OptionData(allSkills[i].LocalizedSkillName));
				shownSkills.Add(allSkills[i]);
			}
		}
		dropdown.ClearOptions();
		dropdown.AddOptions(SkillOptions);
		// Converts the filtered option into an allSkills-based index for SetSkillName. Example: if
		// shownSkills holds allSkills[4] and allSkills[7], value 2 gives shownSkills[1], IndexOf
		// returns 7, plus 1 is 8, and SetSkillName stores allSkills[7].
		dropdown.onValueChanged.AddListener(delegate { SetSkillName(dropdown.value == 0 ? 0 : allSkills.IndexOf(shownSkills[dropdown.value - 1]) + 1, dropdownIdentifier); });
	}
	void SetSkillName(int skillIndex, int identifier)
	{
		// Index 0 means no skill; otherwise index i maps to allSkills[i - 1], so callers pass an
		// index into the unfiltered skill list.
		if (skillIndex == 0)
		{
			SetDropdownSkills[identifier] = null;
			return;
		}
		else
			SetDropdownSkills[identifier] = allSkills[skillIndex - 1];
	}





	private int GetSkillInt()
    {
		Debug.LogWarning("Converting Skills to Int");
		int SkillInt;
		// Bits are indexed by each skill's skillID, not its list position, so every skillID must
		// be below allSkills.Count. Picking the same skill in two dropdowns sets a single bit.
		BitArray skillArr = new BitArray(allSkills.Count);
		foreach (KeyValuePair<int, KickerSkillObject> keyvalue in SetDropdownSkills)
		{
			if(keyvalue.Value != null)
            {
				skillArr[keyvalue.Value.skillID] = true;
				Debug.LogWarning(keyvalue.Value.name);
            }
        }
		SkillInt = KickerGeneratorHelper.BitArrayToInt(skillArr);

		Debug.LogWarning("SKillInt: " + SkillInt.ToString());
		return SkillInt;
    }

	void SetupKickerDataInputs()
	{
		// Age Filter Input
		AgeRangeSlider.MinValue = 18;
		AgeRangeSlider.MaxValue = 45;
		// The listener mirrors the handles into the min and max labels; it is invoked once by hand
		// after the handles are moved to the extremes so the labels show 18 and 45 before any
		// drag.
		AgeRangeSlider.OnValueChanged.AddListener(delegate (float lowValue, float highValue)
		{
			MinAgeValue.text = lowValue.ToString();
			MaxAgeValue.text = highValue.ToString();
		});

		AgeRangeSlider.LowValue = AgeRangeSlider.MinValue;
		AgeRangeSlider.HighValue = AgeRangeSlider.MaxValue;

		AgeRangeSlider.OnValueChanged.Invoke(AgeRangeSlider.MinValue, AgeRangeSlider.MaxValue);

		// Strength Filter Input
		StrengthRangeSlider = StrengthSystemExtension.SetupRangeSlider(StrengthRangeSlider, MinStrengthValue, MaxStrengthValue);

		// ContractEnd Filter Input 
		MaxContractEndSld.minValue = GameManager.Instance.Calendar.GetCurrentDate().GetYear() + 1;
		// The range runs from the year after the current calendar year to six years ahead, e.g.
		// current year Y gives Y+1 to Y+6.
		MaxContractEndSld.maxValue = GameManager.Instance.Calendar.GetCurrentDate().GetYear() + 6;
		MaxContractEndSld.onValueChanged.AddListener(delegate (float _b)
		{
			MaxContractEndYear.text = _b.ToString();
		});
		// Invoking with minValue only seeds the label text; the slider's own value is not set
		// here.
		MaxContractEndSld.onValueChanged.Invoke(MaxContractEndSld.minValue);

		// Marketworth Filter Input
		MaxMarketWorthSld.minValue = 0;
		// Range is 0 to one billion; the label shows the value without cents.
		MaxMarketWorthSld.maxValue = 1000000000;
		MaxMarketWorthSld.onValueChanged.AddListener(delegate (float _newVal)
		{
			MaxMarketWorth.text = GUIUtilities.ConvertDecimalToStringNoCents((decimal)_newVal);
		});
		MaxMarketWorthSld.onValueChanged.Invoke(MaxMarketWorthSld.minValue);
	}

	#endregion INIT

	#region Countries

	//--------------------------------------------------
	//          COUNTRIES
	//--------------------------------------------------

	void SetupCountryDropDown()
	{
		// reset dropdown selection
		setLeagueID = 0;
		// The league index is reset before the country list is rebuilt so no earlier league
		// selection carries over.
		DDLeague.value = setLeagueID;
		// Setup Data
		List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
		// order countries.	
		var orderedCountries = GameManager.Instance.Data.Countries.OrderBy(x => SettingsService.GetLocalizedCountryByISO3(x.Value.ISO_3));
		// Options are added in the same localized-name order, so dropdown index i matches element
		// i of orderedCountries.
		foreach (var value in orderedCountries)
			options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedCountryByISO3(value.Value.ISO_3)));

		DDCountry.ClearOptions();
		DDCountry.AddOptions(options);
		// Index 0 is selected, so setCountryID starts as the ID of the first country in that
		// order.
		setCountryID = orderedCountries.ToList()[0].Value.ID;
		DDCountry.value = 0;

		// Old listeners are cleared first so repeated setup does not stack country handlers.
		DDCountry.onValueChanged.RemoveAllListeners();
		DDCountry.onValueChanged.AddListener(delegate (int countryID)
		{
			// The ID is resolved from the displayed name rather than the index, and the info text
			// is refreshed because the mission cost depends on the country.
			setCountryID = GetCountryIDFromDropDownID(DDCountry);
			SetupLeagueDropDown();
			UpdateInfoText();
		});

		SetupLeagueDropDown();
	}


	/// <summary>
	/// Compares the selected option text with each country's localized name and returns the first
	/// matching key; with no match it logs an error and returns 0, which makes the league and club
	/// setups skip country data.
	/// </summary>
	int GetCountryIDFromDropDownID(TMP_Dropdown dropdown)
	{
		foreach (var country in GameManager.Instance.Data.Countries)
		{
			if (dropdown.options[dropdown.value].text == SettingsService.GetLocalizedCountryByISO3(country.Value.ISO_3))
				return country.Key;
		}

		Debug.LogError("No Country By That Name Available: " + dropdown.options[dropdown.value].text);
		return 0;
	}


	#endregion Countries 


	#region League Groups

	void SetupLeagueDropDown()
	{
		// reset dropdown selection
		setClubIndex = 0;
		// Club selection is reset whenever the league list is rebuilt.
		DDClub.value = setClubIndex;
		// Setup Data
		List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
		// Option 0 is the placeholder, so option k stands for leagues[k - 1] of the current
		// country.
		options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("League") + " (" + SettingsService.GetLocalizedWord("NotSelected") + ")"));

		// Without a country ID only the placeholder is offered.
		if (setCountryID > 0)
		{
			for (int i = 0, n = GameManager.Instance.Data.Countries[setCountryID].leagues.Length; i < n; i++)
			{
				options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord(GameManager.Instance.Data.Countries[setCountryID].leagues[i].Type.GetLocalizationKey())));
			}
		}

		DDLeague.ClearOptions();
		DDLeague.AddOptions(options);
		DDLeague.value = setLeagueID;

		DDLeague.onValueChanged.RemoveAllListeners();
		// The raw dropdown index is stored; PrepareAndStartMission converts it to a LeagueID.
		DDLeague.onValueChanged.AddListener(delegate (int leagueID) {
			setLeagueID = leagueID;
			Debug.LogWarning("LeagueID: " + leagueID);
			SetupClubDropDown();
		});

		SetupClubDropDown();
	}

	#endregion League Groups


	#region Teams 

	//--------------------------------------------------
	//          TEAMS
	//--------------------------------------------------

	void SetupClubDropDown()
	{
		// Setup Data
		List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
		// Option 0 is the placeholder, so club option j stands for Group[j - 1] of the matched
		// league, the same mapping PrepareAndStartMission uses.
		options.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord("Club") + " (" + SettingsService.GetLocalizedWord("NotSelected") + ")"));

		Country country = null;
		if (setCountryID > 0)
			country = GameManager.Instance.Data.Countries[setCountryID];

		// add available clubs if league item selected
		if (setLeagueID > 0 && country != null)
		{
			int subtract = 0;

			// When the country's first league is ForeignLeague, the dropdown index sits one above the
			// LeagueID value, so 1 is subtracted; with FirstLeague first they match.
			if (country.leagues[0].GetLeagueID() == RulesStore.LeagueID.ForeignLeague)
			{
				subtract = -1;
			}
			else if (country.leagues[0].GetLeagueID() == RulesStore.LeagueID.FirstLeague)
			{
				subtract = 0;
			}

			for (int i = 0, n = country.leagues.Length; i < n; i++)
			{
				// Clubs of every league whose ID matches are appended in Group order.
				if ((int)country.leagues[i].GetLeagueID() == setLeagueID + subtract)
				{
					for (int j = 0; j < country.leagues[i].Group.Count; j++)
					{
						options.Add(new TMP_Dropdown.OptionData(country.leagues[i].Group[j].Name));
					}
				}
			}
		}

		// Setup clubs dropdown
		DDClub.ClearOptions();
		DDClub.AddOptions(options);
		DDClub.value = setClubIndex;

		// Only the index is stored; the team ID is resolved when the mission is prepared.
		DDClub.onValueChanged.AddListener(delegate (int clubIndex) { setClubIndex = clubIndex; });
	}

	#endregion Teams


	#region Prepare and Validate

	//--------------------------------------------------
	//          Prepare and Start Mission
	//--------------------------------------------------

	/// <summary>
	/// Builds a new ScountMission Object and starts said mission by passing the object to the Manager.
	/// </summary>
	void PrepareAndStartMission()
	{
		// An occupied scout has its running mission aborted before the new one is created.
		if (scout.Occupied)
		{
			GameManager.Instance.ScoutingMgr.MissionHandler.AbortScoutMission(scoutID);
		}

		// leagueID stays null when no league is chosen, and teamID stays -1 when no club is
		// chosen.
		RulesStore.LeagueID? leagueID = new RulesStore.LeagueID?();
		int teamID = -1;
		// Setup League
		if (setLeagueID != 0)
		{
			// Converts the dropdown index to a LeagueID: 1 is subtracted only when the country's
			// first league is ForeignLeague, as in SetupClubDropDown.
			int subtract = 0;
			if (setCountryID != 0 && GameManager.Instance.Data.Countries[setCountryID].leagues[0].GetLeagueID() == RulesStore.LeagueID.ForeignLeague)
				subtract = 1;
			
			// Example: with ForeignLeague first, dropdown index 3 becomes LeagueID value 2; with
			// FirstLeague first, index 3 stays 3.
			leagueID = (RulesStore.LeagueID)(setLeagueID - subtract);

			// Setup Club
			if (setClubIndex != 0)
			{
				// Takes the club at setClubIndex - 1 from the league with the converted ID; if
				// several leagues match, the last one wins.
				for(int i = 0; i < GameManager.Instance.Data.Countries[setCountryID].leagues.Length; i++)
				{
					if (GameManager.Instance.Data.Countries[setCountryID].leagues[i].GetLeagueID() == leagueID)
					{
						teamID = GameManager.Instance.Data.Countries[setCountryID].leagues[i].Group[setClubIndex - 1].ID;
					}
				}
			}
		}

		// Prepare data
		int maxContractEndYear = MaxContractEndSld.value == MaxContractEndSld.minValue ? 0 : (int)MaxContractEndSld.value;
		// For both this slider and the contract end slider above, a value left at the minimum is
		// sent as 0 instead of the minimum itself.
		int maxMarketWorth = MaxMarketWorthSld.value == MaxMarketWorthSld.minValue ? 0 : (int)MaxMarketWorthSld.value; // MaxMarketWorth
		// The cost depends only on the selected country and is the same amount UpdateInfoText
		// shows.
		decimal cost = GameManager.Instance.ScoutingMgr.MissionHandler.GetScoutingMissionCosts(setCountryID);

		// The literal 10 matches the 10 that UpdateInfoText puts in place of XXX. Age and strength
		// bounds are truncated to int.
		ScoutMission ScMission = GameManager.Instance.ScoutingMgr.MissionHandler.CreateScoutingMission(
				scoutID,
				10,
				GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(),
				cost,
				GetNewPositionFilter(),
				setCountryID,
				leagueID,
				teamID,
				new int[] {(int)AgeRangeSlider.LowValue, (int)AgeRangeSlider.HighValue},
				new int[] {(int)StrengthRangeSlider.LowValue, (int)StrengthRangeSlider.HighValue },
				maxContractEndYear,
				maxMarketWorth,
				TalentDisplayInteractive.GetTalentAmount(),
				GetSkillInt(),
				GetSearchedTraits()
		);
		Debug.LogWarning("ScoutingMission PopUp: Started ScoutMission for ScoutID " + scoutID.ToString() + " with Duration " + ScMission.DurationInDays);
		GameManager.Instance.ScoutingMgr.MissionHandler.StartMission(ScMission);
	}


	/// <summary>
	/// Returns the positions whose toggles are on, in toggle list order, or an empty list when none
	/// is on.
	/// </summary>
	List<Kicker.NewPositions> GetNewPositionFilter()
    {
		List<Kicker.NewPositions> filterList = new List<Kicker.NewPositions>();
		for (int i = 0; i < PositionToggles.Count; i++)
		{
			if (PositionToggles[i].toggle.isOn)
			{
				filterList.Add(PositionToggles[i].NewPos);
			}
		}
		return filterList;
    }

	#endregion Prepare and Validate


	/// <summary>
	/// Called on setup and on country change only, since the cost depends only on setCountryID; XXX
	/// becomes 10 and YYY the formatted cost.
	/// </summary>
	void UpdateInfoText()
	{
		string costsString = GUIUtilities.ConvertDecimalToStringNoCents(GameManager.Instance.ScoutingMgr.MissionHandler.GetScoutingMissionCosts(setCountryID));
		InfoTxt.text = SettingsService.GetLocalizedText("Scouting_PopUp_InfoText", LocalizationManager.Category.Phrases).Replace("XXX", 10.ToString()).Replace("YYY", costsString);
	}
}
