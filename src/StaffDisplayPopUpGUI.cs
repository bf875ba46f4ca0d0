/*
 * Fills a staff member's personal-file popup and wires its fire, extend and accept-demand buttons.
 * InitializeGUI attaches the button handlers, and ShowStaff stores the staff member before calling
 * UpdateStaffDisplays, which every display depends on because each reads _curSelectedStaff.
 * UpdateStaffDisplays also computes the contract-extension demand into wantedSalary and
 * wantedDuration, which the accept handler later writes into the contract before redrawing. Firing
 * goes through a warning decision popup and then a finance purchase check, with DB query
 * collection started before the warning. Extending closes this popup and hands the staff member to
 * the negotiation manager.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is used to display the correct information about a staff member.
/// Further it allows to display possible actions the user can/has to perform related to a staff member.
/// </summary>
public class StaffDisplayPopUpGUI : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
	public PopUpManager Manager { get; set; }

	[Header("General")]
	[Space(5)]
	[SerializeField]
	private Image _staffFace;

	[Header("Basic Informations")]
	[Space(5)]
	[SerializeField]
	private TextMeshProUGUI _staffName;

	[SerializeField]
	private CellComponentFlag _staffNationalFlag;

	[SerializeField]
	private TextMeshProUGUI _staffNativeCountry;

	[SerializeField]
	private TextMeshProUGUI _staffAge;

	[Header("Contract Data")]
	[Space(5)]
	[SerializeField]
	private TextMeshProUGUI _staffOccupation;

	[SerializeField]
	private TextMeshProUGUI _staffSalary;

	[SerializeField]
	private TextMeshProUGUI _staffContractEnd;

	[Header("Staff Competence and Skills")]
	[SerializeField]
	private CellComponentTalent _staffTalentStarContainer;

	[SerializeField]
	private GameObject _staffSkillIconPrefab;

	[SerializeField]
	private GameObject _staffSkillIconLayout;

	[SerializeField]
	private GameObject _skillContainerObject;

	[Header("Staff Renegotiation Info")]
	[SerializeField]
	private GameObject bubble2;

	[SerializeField]
	private TextMeshProUGUI bubble1Text;

	[SerializeField]
	private TextMeshProUGUI bubble2Text;

    [SerializeField]
    private Image renegotiationStaffImage;

    [Header("Buttons")]
	[Space(5)]
	[SerializeField]
	private Button _fireButton;

	[SerializeField]
	private Button _extendButton;

	[SerializeField]
	private Button _acceptDemandButton;

	public Button CloseButton;

	private StaffManager _staffManager;
	private Staff _curSelectedStaff;
	private List<Staff> _staffList = new List<Staff>();
	private string _staffOccupationText;
	private List<GameObject> skillObjects = new List<GameObject>();

    private int wantedSalary;
    private int wantedDuration;

	public void InitializeGUI()
	{
        _fireButton.onClick.RemoveAllListeners();
        _fireButton.onClick.AddListener(() =>
		{
			ShowSettlementFeePopUp();
		});
		
        _extendButton.onClick.RemoveAllListeners();
        _extendButton.onClick.AddListener(() =>
		{
            ShowStaffNegotiationPopUp();
        });

        // Like the other two buttons its listeners are cleared first, so repeated InitializeGUI
        // calls keep a single copy of this handler.
        _acceptDemandButton.onClick.RemoveAllListeners();
        _acceptDemandButton.onClick.AddListener(() =>
        {
            // The demand is added to the existing contract end, not to today: a contract ending in
            // one year with wantedDuration 2 now ends three years out. The values come from the
            // last UpdateStaffDisplays run for this staff member.
            _curSelectedStaff.Contract.ContractEnd = new CalDate(_curSelectedStaff.Contract.ContractEnd.AddYears(wantedDuration));
            _curSelectedStaff.Contract.YearlySalary = wantedSalary;
            //update StandingOrder amount and end date
            GameManager.Instance.Finances.UpdateStandingOrder(GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp(), _curSelectedStaff.Contract.ContractEnd.GetTimeStamp(), wantedSalary / 12, FinanceManager.BookingType.SalariesStaff, _curSelectedStaff.GetHashCode());
            // Redraws the labels with the new salary and end date. The demand shown next is
            // recomputed from the raised salary, so a second acceptance would add another 5% on
            // top.
            UpdateStaffDisplays();
        });
    }

	public void ShowStaff(Staff staff, List<Staff> staffList = null)
	{
		// _staffManager is only set here, so ShowStaff must run before the fire button is used,
		// because the firing action calls it.
		_staffManager = GameManager.Instance.StaffMgr;
		_curSelectedStaff = staff;
		// The occupation label is resolved once per ShowStaff and reused on every redraw.
		_staffOccupationText = SettingsService.GetLocalizedWord(LocalizationEnumExtensions.GetLocalizationKey(staff.Occupation));


		// A null list leaves the previously stored list in place, which starts out empty.
		if (staffList != null)
			_staffList = staffList;

        UpdateStaffDisplays();
	}

    private void UpdateStaffDisplays()
    {
        bool isInterestedInExtending = _curSelectedStaff.IsWillingToExtendContract();

        if (isInterestedInExtending)
        {
            bubble2.SetActive(true);
            // The salary demand is the current salary plus 5%, truncated to an int: 40000 becomes
            // 42000.
            wantedSalary = (int)(_curSelectedStaff.Contract.YearlySalary * 1.05f);
            wantedDuration = GameDesignData.Negotiation.StaffNegotiationConfig.GetDurationDemand(_curSelectedStaff.Age, _curSelectedStaff.Talent);
            bubble1Text.text = SettingsService.GetLocalizedText("Staff_DemandContractExtension", LocalizationManager.Category.Phrases).Replace("XXX", GUIUtilities.ConvertDecimalToStringNoCents(wantedSalary));
            // Shows the end date that accepting would produce, using the same AddYears step as the
            // accept handler.
            bubble2Text.text = SettingsService.GetLocalizedWord("EmployedUntil") + ": " + new CalDate(_curSelectedStaff.Contract.ContractEnd.AddYears(wantedDuration)).ToString("d");
        }
        else
        {
            bubble1Text.text = SettingsService.GetLocalizedText("Staff_NotInterestedInExtension", LocalizationManager.Category.Phrases).Replace("XXX", _curSelectedStaff.GetFullName(true));
            // Hidden here; shown again when the staff member is willing to extend.
            bubble2.SetActive(false);
        }

        // Both buttons are disabled when the staff member is unwilling, so the accept handler only
        // runs after this branch has set the demand for the current staff member.
        _extendButton.interactable = isInterestedInExtending;
        _acceptDemandButton.interactable = isInterestedInExtending;

        _staffName.text = _curSelectedStaff.GetFullName(true);
        // Forces the name's parent layout to rebuild at once so its size fits the new name text in
        // this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_staffName.transform.parent.gameObject.GetComponent<RectTransform>());

        _staffNationalFlag.SetFlag(_curSelectedStaff.NativeCountry);
        _staffNativeCountry.text = SettingsService.GetLocalizedCountryByID(_curSelectedStaff.NativeCountry.ID);

        _staffAge.text = _curSelectedStaff.Age.ToString() + " " + SettingsService.GetLocalizedText("Years", LocalizationManager.Category.Words);

        _staffOccupation.text = _staffOccupationText;

        _staffSalary.text = GUIUtilities.ConvertDecimalToStringNoCents(_curSelectedStaff.Contract.YearlySalary);
        _staffContractEnd.text = _curSelectedStaff.Contract.ContractEnd.ToString("d");

        _staffTalentStarContainer.SetTalent(_curSelectedStaff.Talent, false);

        // Old icons are destroyed before new ones spawn, so redrawing never duplicates them.
        CreatSkillIcons();

        // The skill area is only visible for occupations counted as leading staff.
        _skillContainerObject.SetActive(StaffConfigs.IsLeadingStaff(_curSelectedStaff.Occupation));

        _staffFace.overrideSprite = _curSelectedStaff.PortraitIcon(StaffPictureUtilities.PICTURE_CATEGORY.PersonalFile);
        renegotiationStaffImage.sprite = _curSelectedStaff.FaceSprite;
    }

    private void CreatSkillIcons()
	{
		ClearSkillIcons();

		// Skills are listed only for occupations where a single staff member is possible, and only
		// when GetSkills returns a list.
		if (!StaffManager.MultipleStaffMembersArePossible(_curSelectedStaff.Occupation) && _curSelectedStaff.GetSkills() != null)
		{
			foreach (StaffSkillObject skillInfo in _curSelectedStaff.GetSkills())
			{
				GameObject skillGO = GUIUtilities.SpawnGUI(_staffSkillIconPrefab, true, _staffSkillIconLayout.transform);

				skillGO.GetComponent<SkillIcon>().InitStaffSkillIcon(SettingsService.Instance.StaffPicUtils.GetSkillSprite(_curSelectedStaff.Occupation, skillInfo.SkillID));
				skillGO.GetComponent<UIHoverToolTip>().UpdateToolTipText(SettingsService.GetLocalizedText(skillInfo.SkillLocaKey));

				// The icon is tracked so the next ClearSkillIcons can destroy it.
				skillObjects.Add(skillGO);
			}
		}
	}


	private void ClearSkillIcons()
	{
		foreach (GameObject skillObj in skillObjects)
		{
			Destroy(skillObj.gameObject);
		}

		skillObjects.Clear();
	}

	private void ShowSettlementFeePopUp()
	{
        // The settlement is computed once, so the message and the purchase check show the same
        // amount.
        int tempSettlementPay = _curSelectedStaff.Contract.CalculateSettlement();
        string title = SettingsService.GetLocalizedText("Dismiss");
        string message = SettingsService.GetLocalizedText("FireStaffMessage", LocalizationManager.Category.Phrases);

        message = message.Replace("XXX", GUIUtilities.ConvertDecimalToString(tempSettlementPay, 0));
        message = message.Replace("YYY", SettingsService.GetLocalizedText(LocalizationEnumExtensions.GetLocalizationKey(_curSelectedStaff.Occupation)));
        message = message.Replace("ZZZ", _curSelectedStaff.FirstName + " " + _curSelectedStaff.LastName);

        // The check carries the settlement fee together with a request to delete the salary
        // standing order for this occupation.
        FinancesPurchaseCheckData PurchaseCheck = new FinancesPurchaseCheckData(FinancesPurchaseCheckData.SpecialRequestType.DeleteStandingOrder, FinanceManager.BookingType.SalariesStaff, (int)_curSelectedStaff.Occupation, tempSettlementPay, false);

        Action nextAct = ()  =>  _staffManager.FireStaffMember(_curSelectedStaff, false);
        Action CloseDBConnection = ()  => GameManager.Instance.StopDBCollectAndExecuteQueries();
        Action despawn = () => CloseButton.onClick.Invoke();

        // For each of the four purchase outcomes, confirming fires the staff member, stops DB
        // collection and then closes this popup through CloseButton, in that order because
        // combined delegates run in the order they were added. Cancelling only stops collection.
        PurchaseCheck.AddData(FinanceManager.Purchase.Possible, nextAct + CloseDBConnection + despawn,
            CloseDBConnection);
        PurchaseCheck.AddData(FinanceManager.Purchase.WithCredit, nextAct + CloseDBConnection + despawn,
            CloseDBConnection);
        PurchaseCheck.AddData(FinanceManager.Purchase.WithOverdraft, nextAct + CloseDBConnection + despawn,
            CloseDBConnection);
        PurchaseCheck.AddData(FinanceManager.Purchase.ViolateOverdraft, nextAct + CloseDBConnection + despawn,
            CloseDBConnection);


        // fireAct only runs if the warning is confirmed. Decline stops the DB collection that was
        // started before the warning.
        Action fireAct = () => GameManager.Instance.Finances.CheckPurchaseWithPopUp(tempSettlementPay, PurchaseCheck,
            PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
        Action decline = () => CloseDBConnection();

        // Collection starts before the warning window opens, and every action defined above calls
        // StopDBCollectAndExecuteQueries.
        GameManager.Instance.StartDBCollectQueries();
        GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(
            title, message, fireAct, decline, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.DespawnThenAct);
    }

    private void ShowStaffNegotiationPopUp()
    {
        // The current popup is despawned before the negotiation is set up, and then any backlogged
        // popup is shown.
        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        GameManager.Instance.NegotiationMgr.SetupAndInitializeClubStaffNegotiation(_curSelectedStaff, true);
        GUIManager.Instance.PopUpMgr.DisplayFromBacklog();
    }

}
