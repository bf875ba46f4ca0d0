/*
 * Shows one staff member's job, contract length and dates, salary, talent bar, face and bonus
 * attribute, or a not-employed label when given null. Awake caches the staff manager. ShowStaff
 * stores the staff and calls UpdateDisplay, which fills every field. UpdateDisplay also asks the
 * manager whether this staff is in its list for the occupation, which decides whether contract
 * dates appear.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StaffDisplay : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI _txtStaffJobTitle;
	[SerializeField] private GameObject _staffInformationContainer;
	[SerializeField] private Image _talentProgressBar;
	[SerializeField] private TextMeshProUGUI _txtSalaryValue;
	[SerializeField] private TextMeshProUGUI _txtContractDurationValue;
	[SerializeField] private GameObject _contractStartGameObject;
	[SerializeField] private TextMeshProUGUI _contractStartText;
	[SerializeField] private GameObject _contractEndGameObject;
	[SerializeField] private TextMeshProUGUI _contractEndText;
	[SerializeField] private TextMeshProUGUI _attributeBonusName;
	[SerializeField] private TextMeshProUGUI _attributeBonusValue;
	[SerializeField] private Image _staffFaceIcon;

	private StaffManager _staffManager;

	private Staff _staff;

	private void Awake()
	{
		_staffManager = GameManager.Instance.StaffMgr;
	}

	public void SetTalentBarTo(int TalentInPercent)
	{
		// Maps a 0–100 percentage to the bar's 0–1 fill; the cast to float keeps 75 from becoming
		// 0 under integer division.
		_talentProgressBar.fillAmount = (float)TalentInPercent / 100;
	}

	public void ShowStaff(Staff staff)
	{
		if (staff == null)
		{
			// Only hides the container and sets the title; _staff keeps the previous staff.
			ClearAllFields();
		}
		else
		{
			_staff = staff;
			_staffInformationContainer.SetActive(true);
			UpdateDisplay();
		}
	}

	public void ClearAllFields()
	{
		_staffInformationContainer.SetActive(false);
		_txtStaffJobTitle.text = SettingsService.GetLocalizedText("NotEmployed");
	}

	private void UpdateDisplay()
	{
		_txtStaffJobTitle.text = SettingsService.GetLocalizedText(_staff.Occupation.GetLocalizationKey());
		// The value shown here is the number of months from Contract.ContractStart to Contract.ContractEnd followed by the localized word for months.
		_txtContractDurationValue.text = ((_staff.Contract.ContractEnd.Year - _staff.Contract.ContractStart.Year) * 12 + _staff.Contract.ContractEnd.Month - _staff.Contract.ContractStart.Month) + " " + SettingsService.GetLocalizedText("Months");
		_txtSalaryValue.text = GUIUtilities.ConvertDecimalToString((decimal)_staff.Contract.YearlySalary);
		// Talent is scaled by 25 into a percentage: talent 3 gives 75 and a 0.75 fill, and talent
		// 4 gives a full bar.
		SetTalentBarTo(_staff.Talent * 25);

		Sprite icon = _staff.FaceSprite;
		// A null sprite leaves the previous face in place.
		if (icon != null)
		{
			_staffFaceIcon.sprite = icon;
		}

		string attributeBonusName;
		int attributeBonusValue;
		GetBonusAttribute(out attributeBonusName, out attributeBonusValue);

		// A zero bonus shows the dash placeholder with an empty value.
		if (attributeBonusValue == 0)
		{
			_attributeBonusName.text = "---";
			_attributeBonusValue.text = "";
		}
		else
		{
			_attributeBonusName.text = attributeBonusName;
			_attributeBonusValue.text = attributeBonusValue.ToString();
		}

		List<Staff> employedStaffMembers = _staffManager.GetStaffMembers(_staff.Occupation);

		// Contract dates appear only for staff found in the manager's list for its occupation,
		// formatted with the current culture's short date pattern.
		bool isStaffEmployed = employedStaffMembers.Contains(_staff);
		_contractStartGameObject.SetActive(isStaffEmployed);
		_contractEndGameObject.SetActive(isStaffEmployed);
		if (isStaffEmployed)
		{
			_contractStartText.text = _staff.Contract.ContractStart.ToString("d");
			_contractEndText.text = _staff.Contract.ContractEnd.ToString("d");
		}
	}

	private void GetBonusAttribute(out string attributeBonusName, out int attributeBonusValue)
	{
		attributeBonusName = "";
		attributeBonusValue = 0;
	}
}
