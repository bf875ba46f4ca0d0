/*
 * Shows one staff member in a cell and wires its buttons to act on that staff: hiring or firing
 * through the staff manager, and for co-trainers, stepping the freshness and stamina gates and the
 * line-up setting. SetupData caches the manager and the staff, then calls UpdateDisplay. Each
 * button handler calls UpdateDisplay again after changing data, so the texts refresh and every
 * listener is rebuilt. RemoveAllListeners before each AddListener keeps repeated redraws from
 * stacking handlers. DisplayStaffSettings toggles between the staff selector and the co-trainer
 * settings panels.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StaffDisplayCell : MonoBehaviour
{
	//Buttons
	public Button BtnPreviousStaff;
	public Button BtnNextStaff;
	public Button BtnHandleStaffStatus;
	public Button BtnStaffSettings;

	public Button BtnLowerFreshnessValue;
	public Button BtnRaiseFreshnessValue;

	public Button BtnLowerStaminaValue;
	public Button BtnRaiseStaminaValue;

	public Button BtnPreviousLineUpSetting;
	public Button BtnNextLineUpSetting;

	//Text for all Values, not relevant for Coaches
	public TextMeshProUGUI TxtStaffJobTitle;
	public TextMeshProUGUI TxtSalaryValue;
	public TextMeshProUGUI TxtContractDurationValue;
	public TextMeshProUGUI TxtHandleStaffDescription;

	//Display for Td-TG Trainer
	public TextMeshProUGUI TxtFreshnessValue;
	public TextMeshProUGUI TxtStaminaValue;
	public TextMeshProUGUI TxtLineUpSettingValue;

	//Containers
	public GameObject StaffSelector;
	public GameObject FreshnessContainer;
	public GameObject StaminaContainer;
	public GameObject LineUpComparerText;
	public GameObject LineUpContainer;

	//Staff Information
	public Image StaffFaceIcon;
	public Image TalentProgressBar;

	/// <summary>
	/// True while the co-trainer settings panels are shown; flipped by DisplayStaffSettings.
	/// </summary>
	private bool StaffSettingStatus = false;

	StaffManager staffManager;

	public Staff staff;

	//Update Talent Bar depending on TalentLevel
	public void SetTalentBarTo(int TalentInPercent)
	{
		// Integer percent to a 0–1 fill; talent 2 scaled by 25 gives 0.5.
		TalentProgressBar.fillAmount = (float)TalentInPercent / 100;
	}

	private void Start()
	{
		// Only the previous button is hidden at start; the next button stays visible.
		BtnPreviousStaff.interactable = false;
		BtnPreviousStaff.gameObject.SetActive(false);
	}

	/// <summary>
	/// Pass Staff to the Display
	/// </summary>
	public void SetupData(Staff newStaffData)
	{
		// The manager is fetched here, so SetupData must run before any button handler that reads
		// staffManager.
		staffManager = GameManager.Instance.StaffMgr;
		//Update the UI
		staff = newStaffData;
		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		// After firing, staff is null. The display then returns early and keeps the old texts, and
		// the status button loses its handler, which would read the null staff.
		if (staff == null)
		{
			BtnHandleStaffStatus.onClick.RemoveAllListeners();
			return;
		}

		if (staff.Occupation == StaffConfigs.StaffType.CoTrainer)
		{
			// Only co-trainers get the settings button's parent activated in this method.
			BtnStaffSettings.transform.parent.gameObject.SetActive(true);
			BtnStaffSettings.onClick.RemoveAllListeners();
			BtnStaffSettings.onClick.AddListener(() =>
			{
				DisplayStaffSettings();
			});

			if (staff != null)
			{
				// The lambdas below capture this trainer reference and keep acting on it until the
				// next UpdateDisplay replaces them.
				CoTrainer trainer = staff as CoTrainer;

				BtnLowerFreshnessValue.onClick.RemoveAllListeners();
				BtnLowerFreshnessValue.onClick.AddListener((() =>
				{
					trainer.FreshnessGate = ChangeCoTrainerGate(-5, trainer.FreshnessGate);
					UpdateDisplay();
				}));

				BtnRaiseFreshnessValue.onClick.RemoveAllListeners();
				BtnRaiseFreshnessValue.onClick.AddListener((() =>
					{
						trainer.FreshnessGate = ChangeCoTrainerGate(5, trainer.FreshnessGate);
						UpdateDisplay();
					}));

				BtnLowerStaminaValue.onClick.RemoveAllListeners();
				BtnLowerStaminaValue.onClick.AddListener((() =>
					{
						trainer.StaminaGate = ChangeCoTrainerGate(-5, trainer.StaminaGate);
						UpdateDisplay();
					}));

				BtnRaiseStaminaValue.onClick.RemoveAllListeners();
				BtnRaiseStaminaValue.onClick.AddListener((() =>
					{
						trainer.StaminaGate = ChangeCoTrainerGate(5, trainer.StaminaGate);
						UpdateDisplay();
					}));

				BtnPreviousLineUpSetting.onClick.RemoveAllListeners();
				BtnPreviousLineUpSetting.onClick.AddListener((() =>
					{
						trainer.Setting = SetCoTrainerLineUpSetting(-1, trainer.Setting);
						UpdateDisplay();
					}));


				BtnNextLineUpSetting.onClick.RemoveAllListeners();
				BtnNextLineUpSetting.onClick.AddListener((() =>
					{
						trainer.Setting = SetCoTrainerLineUpSetting(1, trainer.Setting);
						UpdateDisplay();
					}));

				TxtFreshnessValue.text = trainer.FreshnessGate.ToString();
				TxtStaminaValue.text = trainer.StaminaGate.ToString();
				TxtLineUpSettingValue.text = trainer.Setting.ToString();
			}

		}

		TxtStaffJobTitle.text = staff.Occupation.ToString();
		// TotalDurationInMonths divides the days by 30, so 365 gives 12.
		TxtContractDurationValue.text = staff.Contract.TotalDurationInMonths.ToString() + " Months";
		TxtSalaryValue.text = GUIUtilities.ConvertDecimalToString(staff.Contract.YearlySalary);
		SetTalentBarTo(staff.Talent * 25);

		if (staff.FaceSprite != null)
		{
			StaffFaceIcon.sprite = staff.FaceSprite;
		}

		BtnPreviousStaff.onClick.RemoveAllListeners();
		BtnPreviousStaff.onClick.AddListener((() =>
			{
			}));

		BtnNextStaff.onClick.RemoveAllListeners();
		BtnNextStaff.onClick.AddListener((() =>
			{
			}));

		// The fire or hire choice comes from CheckForStaffMember with the occupation and -1; the
		// status button's label and handler follow that result.
		if (staffManager.CheckForStaffMember(staff.Occupation, -1))
		{
			TxtHandleStaffDescription.text = "Fire";
			BtnHandleStaffStatus.onClick.RemoveAllListeners();
			BtnHandleStaffStatus.onClick.AddListener((() =>
			{
				// The settlement is computed when the button is clicked, so it reflects the
				// contract at that moment, and the same value goes into both the message and the
				// finance call.
				int tempSettlementPay = staff.Contract.CalculateSettlement();

				Debug.Log("<color=red><b>Settlement Pay: " + tempSettlementPay.ToString() + "</b></color>");

				string warningMessagePhrase = SettingsService.GetLocalizedText("FireStaffMessage", LocalizationManager.Category.Phrases);
				// XXX is replaced by the formatted settlement and YYY by the occupation name in
				// the localized phrase.
				warningMessagePhrase = warningMessagePhrase.Replace("XXX", GUIUtilities.ConvertDecimalToString(tempSettlementPay));
				warningMessagePhrase = warningMessagePhrase.Replace("YYY", staff.Occupation.ToString());

				GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedText("Dismiss"), warningMessagePhrase, () =>
					{
						//accepted buying out
						GameManager.Instance.Finances.DeleteStandingOrder(FinanceManager.BookingType.SalariesStaff,
							(int)staff.Occupation, GameManager.Instance.Calendar.GetCurrentDate(), -tempSettlementPay);
						// The standing order is deleted before FireStaffMember nulls staff,
						// because that call reads staff.Occupation.
						FireStaffMember();
						UpdateDisplay();

					}, () =>
					{
						//canceled buying out
					});
			}));
		}
		else
		{
			TxtHandleStaffDescription.text = "Hire";
			BtnHandleStaffStatus.onClick.RemoveAllListeners();
			BtnHandleStaffStatus.onClick.AddListener((() =>
			{
				// Redrawing re-runs the hire or fire check against the manager.
				staffManager.HireStaffMember(staff);
				UpdateDisplay();
			}));
		}
	}
	/// <summary>
	/// Adds AddValue to Gate and wraps around the 0–100 range instead of clamping: 0 - 5 gives 100,
	/// 100 + 5 gives 0, and 97 + 5 = 102 also gives 0 rather than 2.
	/// </summary>
	private int ChangeCoTrainerGate(int AddValue, int Gate)
	{
		int TempGate = 0;

		if ((Gate + AddValue) < 0)
		{
			TempGate = 100;
		}
		else if ((Gate + AddValue) < 101)
		{
			TempGate = Gate + AddValue;
		}
		else
		{
			TempGate = 0;
		}

		return TempGate;
	}

	/// <summary>
	/// Steps through the LineUpSetting enum by AddValue, treating its values as 0 to count-1. Going
	/// below 0 gives the last value, count-1, and reaching count gives HighestTalent.
	/// </summary>
	private CoTrainer.LineUpSetting SetCoTrainerLineUpSetting(int AddValue, CoTrainer.LineUpSetting Setting)
	{

		CoTrainer.LineUpSetting TempSetting = CoTrainer.LineUpSetting.None;

		int NumOfSettings = Enum.GetValues(typeof(CoTrainer.LineUpSetting)).Length;

		int ConvSetting = (int)Setting;

		if ((int)Setting + AddValue < 0)
		{
			TempSetting = (CoTrainer.LineUpSetting)(NumOfSettings - 1);
		}
		else if (ConvSetting + AddValue < NumOfSettings)
		{
			TempSetting = (CoTrainer.LineUpSetting)(ConvSetting + AddValue);
		}
		else
		{
			TempSetting = CoTrainer.LineUpSetting.HighestTalent;
		}
		return TempSetting;
	}

	/// <summary>
	/// Each call flips between the staff selector and the four co-trainer settings containers,
	/// showing one side while hiding the other.
	/// </summary>
	public void DisplayStaffSettings()
	{

		if (!StaffSettingStatus)
		{
			StaffSettingStatus = true;
			StaffSelector.SetActive(false);
			FreshnessContainer.SetActive(true);
			StaminaContainer.SetActive(true);
			LineUpComparerText.SetActive(true);
			LineUpContainer.SetActive(true);
		}
		else
		{
			StaffSettingStatus = false;
			StaffSelector.SetActive(true);
			FreshnessContainer.SetActive(false);
			StaminaContainer.SetActive(false);
			LineUpComparerText.SetActive(false);
			LineUpContainer.SetActive(false);
		}
	}

	/// <summary>
	/// Nulls staff after the manager call, which makes the next UpdateDisplay take its early
	/// return.
	/// </summary>
	private void FireStaffMember()
	{
		staffManager.FireStaffMember(staff);
		staff = null;
	}
}
