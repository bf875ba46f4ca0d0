/*
 * Lists the user club's youth players for a youth squad chosen from a dropdown. Start registers
 * this view with the club's youth kicker manager and fills the dropdown. It then hands the chosen
 * squad's kickers to the sorting helper and builds the rows. UpdateKickerTable rebuilds the table
 * from the helper's sorted list. The helper calls back through ListUpdater when the sort changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CWYouthSquadView : MonoBehaviour
{
	[SerializeField]
	private Transform tableContent;
	[SerializeField]
	private GameObject tableRow;
	[SerializeField]
	private TMPro.TMP_Dropdown youthDropdown;
	[SerializeField]
	private TableSortingHelperKickers SortingHelper;

	private List<YouthSquadTableRow> youthRows = new List<YouthSquadTableRow>();
	private Club userClub = null;

	private void Start()
	{
		userClub = GameManager.Instance.GetClubOfCurrentUser();
		// Registers this view with the club's youth kicker manager.
		userClub.GetYouthKickerManager().YouthKickerTable = this;
		//LanguageService
		Func<string, string> reference = SettingsService.GetLocalizedWord;
		List<string> dropdownList = new List<string>()
		{
			reference("Youth_AYouth"),
			reference("Youth_BYouth"),
			reference("Youth_CYouth"),
			reference("Youth_DYouth"),
			reference("Youth_EYouth"),
			reference("Youth_FYouth"),
			reference("Youth_GYouth")
		};
		
		youthDropdown.ClearOptions();
		youthDropdown.AddOptions(dropdownList);
		youthDropdown.onValueChanged.AddListener((x) =>
		{
			//Youth first enum entry in squadType AYouth, add x (offset)
			Club.SquadType selectedSquad = (Club.SquadType) (x + 2);
			SortingHelper.SetRawKickerList(userClub.GetKickers(selectedSquad), true);
			UpdateKickerTable(selectedSquad);
		});
		// A re-sort reads the dropdown again, so the table keeps showing the current squad; e.g.
		// value 1 maps to squad enum value 3.
		SortingHelper.ListUpdater += () => UpdateKickerTable((Club.SquadType) (youthDropdown.value + 2));
		SortingHelper.SetRawKickerList(userClub.GetKickers(Club.SquadType.AYouth), true);
		UpdateKickerTable(Club.SquadType.AYouth);
		
	}
	
	public void UpdateKickerTable(Club.SquadType type)
	{
		ClearRows();
		// Rows follow the helper's sorted list, so SetRawKickerList must have been called for the
		// wanted squad beforehand.
		List<Kicker> kickerList = SortingHelper.GetSortedKickerList();
		foreach (var kicker in kickerList)
		{
			YouthSquadTableRow li = Instantiate(tableRow, tableContent).GetComponent<YouthSquadTableRow>();
			li.Init(kicker, userClub);
			youthRows.Add(li);
		}
	}

	private void ClearRows()
	{
		foreach (var LI in youthRows)
		{
			Pool.Destroy(LI.gameObject);
		}
		youthRows.Clear();
	}
}
