/*
 * Shows either the club's employees of one staff type or the hiring candidates for that type, in a
 * sortable table. InitializeStaffList picks the source list, passes it to the sorting helper, and
 * sets the title and the optional columns. It then subscribes UpdateTable to the popup manager's
 * despawn event and to the helper's ListUpdater, so the table rebuilds after a re-sort or when
 * another popup closes. UpdateTable destroys the old rows, spawns rows from the sorted list, and
 * writes either the monthly salary total or the current-of-max job openings. OnDestroy removes the
 * despawn listener.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// This script is used to display two different kinds of lists containing staff members.
/// The first kind is a list of staff members that have a contract with the user club.
/// The second kind of list displays a list of staff members that may be selected as new employees to the club.
/// </summary>
public class StaffListPopUp : MonoBehaviour, IPopUp
{
	public PopUpManager Manager { get; set; }

	[Header("General")]
	[Space(5)]
	public TextMeshProUGUI TxtWindowTitle;

	public TextMeshProUGUI TxtSalary;

	public TextMeshProUGUI TxtSalaryTotal;

	[Header("Table")]
	[Space(5)]
	[SerializeField]
	private Transform TableRect;

	[SerializeField]
	private TableSortingHelperStaffList SortingHelper;

	[SerializeField]
	private GameObject StaffRow;

	[SerializeField]
	private GameObject SkillsColumn;

	[SerializeField]
	private GameObject UntilColumn;

	[Header("Buttons")]
	[Space(5)]
	public Button CloseButton;

	private StaffConfigs.StaffType _staffType;
	private List<Staff> _staffTypeList;
	private List<Staff> _sortedStaffList;
	private StaffManager _staffManager;

	private List<GameObject> _cells = new List<GameObject>();

	private bool _skillsColumn;
    private bool isActuallyCandidateList;

	private UnityAction _onDespawnListener;

	public void InitializeGUI()
	{
	}

	public void InitializeStaffList(StaffConfigs.StaffType type, bool candidateList = false)
	{
		_staffType = type;
		_staffManager = GameManager.Instance.StaffMgr;

		// The skills column is only shown for types where a single staff member is possible.
		_skillsColumn = !StaffManager.MultipleStaffMembersArePossible(_staffType);

		_staffTypeList = candidateList ? _staffManager.GetStaffCandidateList(_staffType) : _staffManager.GetStaffMembers(_staffType);
        isActuallyCandidateList = candidateList;
		_sortedStaffList = _staffTypeList;

		SortingHelper.SetRawStaffList(_staffTypeList);
		SortingHelper.SetSortedStaffList(_staffTypeList);

		SetStaffListWindowTitle();

		SkillsColumn.SetActive(_skillsColumn);
		// Candidates have no contract end date, so the until column is hidden for them.
		UntilColumn.SetActive(!candidateList);

		// update if hiring page is closed and new staff is available
		_onDespawnListener = () => { UpdateTable(); };
		GUIManager.Instance.PopUpMgr.onDespawnPopUp.AddListener(_onDespawnListener);
		SortingHelper.ListUpdater += UpdateTable;
		UpdateTable();
	}

    private void SetStaffListWindowTitle()
    {
		TxtWindowTitle.text = SettingsService.GetLocalizedWord(isActuallyCandidateList ? "CandidateList" : "StaffList") + " - " + SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(_staffType));
    }

	private void UpdateTable()
	{
		ClearRows();

		_sortedStaffList = SortingHelper.GetSortedStaffList();

		// An empty list despawns the popup, but the rest of the method still runs and writes a
		// zero total.
		if (_sortedStaffList.Count <= 0)
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		
		int totalSalaryCosts = 0;

		for (int index = 0; index < _sortedStaffList.Count; index++)
		{
			if (_sortedStaffList[index] != null)
			{
				_cells.Add(SpawnRow(_sortedStaffList[index]).gameObject);
				// Each salary is divided by 12 separately, so remainders are dropped per person:
				// two salaries of 50000 give 4166 + 4166 = 8332.
				totalSalaryCosts += _sortedStaffList[index].Contract.YearlySalary / 12;
			}
		}

		// Both counts come from employed staff even in the candidate view, where they fill the
		// job-openings text.
		int currAmountStaffMembers = GameManager.Instance.StaffMgr.GetStaffMembers(_staffType).Count;
		int maxAmountStaffMembers = GameManager.Instance.StaffMgr.GetStaffMaxHires(_staffType);

		TxtSalaryTotal.text = !isActuallyCandidateList ? string.Format(SettingsService.GetLocalizedText("StaffListMonthlySalaries", LocalizationManager.Category.Phrases),
			GUIUtilities.ConvertDecimalToString(totalSalaryCosts, 0)) : 
			SettingsService.GetLocalizedText("Staff_StaffList_JobOpenings", LocalizationManager.Category.Phrases)
			.Replace("XXX", currAmountStaffMembers.ToString()).Replace("YYY", maxAmountStaffMembers.ToString());
	}


	protected void ClearRows()
	{
		foreach (var Cell in _cells)
		{
			Destroy(Cell);
		}
		_cells.Clear();
	}

	private StaffListRowCell SpawnRow(Staff staff)
	{
		StaffListRowCell staffRow = GUIUtilities.SpawnGUI(StaffRow, true, TableRect).GetComponent<StaffListRowCell>();
		staffRow.Init(staff, isActuallyCandidateList);
		return staffRow;
	}

    private void OnDestroy()
    {
	    // The listener only exists once InitializeStaffList has run.
	    if (_onDespawnListener != null)
		    GUIManager.Instance.PopUpMgr.onDespawnPopUp.RemoveListener(_onDespawnListener);
    }
}
