/*
 * A Unity pop-up that runs the contract negotiation that turns a kicker into a professional.
 * InitializeNegotiation must be called first. It stores the negotiation, fills the kicker and club
 * panels, and wires buttons, toggles and spin boxes so that each user edit writes into the shared
 * KickerPurchaseNegotiationDataHolder and asks the negotiation to recompute. The negotiation
 * raises OnContractUpdate, which calls UpdateGUI to redraw demands, toggle states and feedback,
 * and to restart the mood badge animation. After the renegotiate button has been pressed once,
 * Update counts down the patience timer every frame and recolours the patience badge while the
 * negotiation is not declined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELVIREN.Negotiations;
using MELVIREN.Negotiations.Kickers;
using Enums.Negotiation.UI;
using static GameDesignData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// InitializeGUI is empty, so all setup for this pop-up happens in InitializeNegotiation.
/// </summary>
public class KickerToProfessionalNegotiationsPopUp : MonoBehaviour, IPopUp
{
	[SerializeField]
	private Button closeButton;

	[Header("Kicker Data")]
	[SerializeField]
	private Image KickerPortrait;

	[SerializeField]
	private Button KickerInfo;

	[SerializeField]
	private TextMeshProUGUI KickerName;

	[SerializeField]
	private TextMeshProUGUI KickerPosition;

	[SerializeField]
	private TextMeshProUGUI KickerAge;

	[SerializeField]
	private TextMeshProUGUI KickerNationality;

	[SerializeField]
	private Image KickerNationalityFlag;

	[SerializeField]
	private TextMeshProUGUI KickerMarketworth;

	[SerializeField]
	private TextMeshProUGUI KickerTrueStrength;

	[Header("Club Data")]
	[SerializeField]
	private Image ClubCrest;

	[SerializeField]
	private TextMeshProUGUI ClubName;

	[SerializeField]
	private TextMeshProUGUI ContractStartDate;

	[SerializeField]
	private TextMeshProUGUI ContractEndDate;

	[SerializeField]
	private Image ClubColorGradient;

	[Header("Negotiation Data")]
	[SerializeField]
	private TextMeshProUGUI Feedback;

	[SerializeField]
	private Image MoodBadgeMask;

	[SerializeField]
	private Image PatienceBadgeMask;

	/// <summary>
	/// Holds the images and two-colour gradients used to tint the mood and patience badges. Indices
	/// 0 and 1 of every gradient array are read, so each array needs at least two entries.
	/// </summary>
	[SerializeField]
	private BadgeColor BadgeColorSettings;

	[SerializeField]
	[Space]
	private SpinBox Duration;

	[SerializeField]
	private TextMeshProUGUI DemandDuration;

	[SerializeField]
	[Space]
	private SpinBox Salary;

	[SerializeField]
	private TextMeshProUGUI DemandSalary;

	[SerializeField]
	[Space]
	private SpinBox GameBonus;

	[SerializeField]
	private TextMeshProUGUI DemandGameBonus;

	[SerializeField]
	[Space]
	private SpinBox PointBonus;

	[SerializeField]
	private TextMeshProUGUI DemandPointBonus;

	/// <summary>
	/// Its label switches between the goal-to-zero bonus wording for goalkeepers and the goal bonus
	/// wording for everyone else.
	/// </summary>
	[SerializeField]
	[Space]
	private TextMeshProUGUI GoalBonusRowName;

	[SerializeField]
	private SpinBox GoalBonus;

	[SerializeField]
	private TextMeshProUGUI DemandGoalBonus;

	[SerializeField]
	[Space]
	private SpinBox MasteryBonus;

	[SerializeField]
	private TextMeshProUGUI DemandMasteryBonus;

	[SerializeField]
	[Space]
	private SpinBox IntCupBonus;

	[SerializeField]
	private TextMeshProUGUI DemandIntCupBonus;

	[SerializeField]
	[Space]
	private SpinBox NonRelegationBonus;

	[SerializeField]
	private TextMeshProUGUI DemandNonRelegationBonus;

	[SerializeField]
	[Space]
	private SpinBox SigningBonus;

	[SerializeField]
	private TextMeshProUGUI DemandSigningBonus;

	[SerializeField]
	[Space]
	private Toggle ExitClauseTgl;

	[SerializeField]
	private SpinBox ExitClause;

	[SerializeField]
	private TextMeshProUGUI DemandExitClause;

	[SerializeField]
	[Space]
	private Toggle RelegationOptionTgl;

	[SerializeField]
	private SpinBox RelegationOption;

	[SerializeField]
	private TextMeshProUGUI DemandRelegationOption;

	[SerializeField]
	[Space]
	private Toggle SalaryReductionRelegationTgl;

	[SerializeField]
	private SpinBox SalaryReductionRelegation;

	[SerializeField]
	private TextMeshProUGUI DemandSalaryReductionRelegation;

	[SerializeField]
	[Space]
	private Toggle ClubRenewalTgl;

	[SerializeField]
	private Toggle PlayerRenewalTgl;

	[SerializeField]
	private Toggle GameRenewalTgl;

	[SerializeField]
	private SpinBox GameRenewal;

	[SerializeField]
	private TextMeshProUGUI DemandGameRenewal;

	[SerializeField]
	private Toggle NonRelegationRenewalTgl;

	[SerializeField]
	private Button RejectBtn;

	[SerializeField]
	private Button AcceptBtn;

	[SerializeField]
	private Button RenegotiateBtn;

	[SerializeField]
	private GameObject moodAndPatienceObject;

	/// <summary>
	/// Picked at random once per InitializeNegotiation and reused by UpdateGUI, so the portrait
	/// keeps the same face while its mood state changes.
	/// </summary>
	private MorphFaceGender currentGender;

	/// <summary>
	/// Set only by the renegotiate button. It gates the patience countdown in Update and the
	/// reaction text and portrait refresh in UpdateGUI.
	/// </summary>
	private bool negotiatedOnce;

	/// <summary>
	/// Update reads this every frame, so InitializeNegotiation must run before the component's
	/// first active frame.
	/// </summary>
	private KickerToProfessionalNegotiation negotiation;

	public PopUpManager Manager { get; set; }

	public void InitializeGUI()
	{
	}

	public void Update()
	{
		if (!negotiation.declined && negotiatedOnce)
		{
			UpdateNegotiationTime();
		}
	}

	/// <summary>
	/// Passes the frame's elapsed seconds to the negotiation, then maps the remaining time onto the
	/// badge. InverseLerp clamps to 0..1. For example, with a TimeLimit of 60 and Time of 45 the
	/// fill is 0.75, and the colours lerp with t = 0.25 toward gradient index 1.
	/// </summary>
	private void UpdateNegotiationTime()
	{
		negotiation.CountDownTime(Time.deltaTime);

		PatienceBadgeMask.fillAmount =
			Mathf.InverseLerp(0, (float)GameDesignData.Negotiation.NegotiationConfig.TimeLimit, negotiation.Time);
		
		// As patience drains, all four images move from gradient index 0 (full patience) toward
		// index 1 (empty).
		BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp
		(BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0],
			BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1], 1 - PatienceBadgeMask.fillAmount);
		
		BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp
		(BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0],
			BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1], 1 - PatienceBadgeMask.fillAmount);
		
		BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp
		(BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0],
			BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1], 1 - PatienceBadgeMask.fillAmount);
		
		BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp
		(BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0],
			BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1], 1 - PatienceBadgeMask.fillAmount);
	}

	/// <summary>
	/// The argument must be a KickerToProfessionalNegotiation. The as cast gives null otherwise,
	/// and the GetNegotiationData call on the next line then throws.
	/// </summary>
	public void InitializeNegotiation(Negotiation purchaseNegotiation, bool isRenegotiation = false)
	{
		negotiation = purchaseNegotiation as KickerToProfessionalNegotiation;
		// The toggle listeners below capture this local and write clause activation flags into it.
		KickerPurchaseNegotiationDataHolder data = negotiation.GetNegotiationData<KickerPurchaseNegotiationDataHolder>();

		// When the user setting hides the mood and patience badges, the feedback text is centred
		// vertically; when they are shown, it is top-aligned.
		moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);
		Feedback.verticalAlignment = GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation ? VerticalAlignmentOptions.Top : VerticalAlignmentOptions.Middle;
		
		Debug.LogWarning("Initializing kicker to professional Negotiation");
	
		// With this subscription, every contract recalculation by the negotiation redraws the
		// pop-up through UpdateGUI.
		negotiation.OnContractUpdate += UpdateGUI;

		// The integer overload of Random.Range excludes its maximum, so the result is 0 or 1.
		currentGender = (MorphFaceGender)UnityEngine.Random.Range(0, 2);

		KickerPortrait.overrideSprite = NewNegotiationConfigs.GetMorphFace(MorphFaceType.NegotiationPartner,
			currentGender, negotiation.CurrentMoodState);
		KickerName.text = negotiation.negotiationObject.GetFullFormattedName();
		KickerPosition.text = SettingsService.GetLocalizedWord(negotiation.negotiationObject.newPosition.GetLocalizationKey());
		// A kicker without a club shows the localized "Clubless" text. The crest and both contract
		// dates below use the same null check and show no sprite or " - " instead.
		ClubName.text = negotiation.negotiationObject.CurrentClub == null
			? SettingsService.GetLocalizedText("Clubless", LocalizationManager.Category.Words) : negotiation.negotiationObject.CurrentClub.Name;
		KickerAge.text = negotiation.negotiationObject.Age+ " " + SettingsService.GetLocalizedWord("Years");
		KickerNationality.text = negotiation.negotiationObject.NativeCountry.Name;
		KickerNationalityFlag.sprite = Flags.GetFlag(negotiation.negotiationObject.NativeCountry.ID);
		KickerMarketworth.text = GUIUtilities.GetCurrencyoTokenNumberString(negotiation.negotiationObject.MarketWorth);
		KickerTrueStrength.text = negotiation.negotiationObject.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength);

		ClubCrest.sprite = negotiation.negotiationObject.CurrentClub == null ? null : negotiation.negotiationObject.CurrentClub.TeamLogo;
		// Passes false when the kicker's club is the current user's club and true otherwise.
		ClubColorGradient.color = (negotiation.negotiationObject.CurrentClub == GameManager.Instance.GetClubOfCurrentUser()) ? GUIUtilities.GetEnemyOrUserColor(false) : GUIUtilities.GetEnemyOrUserColor(true);
		// "d" is the current culture's short date pattern.
		ContractStartDate.text = negotiation.negotiationObject.CurrentClub == null ? " - " :
			negotiation.negotiationObject.GetCurrentContract().StartDate.ToString("d");
		ContractEndDate.text = negotiation.negotiationObject.CurrentClub == null ? " - " :
			negotiation.negotiationObject.GetCurrentContract().GetEndDate().ToString("d");

		GoalBonusRowName.text = negotiation.negotiationObject.newPosition == Kicker.NewPositions.GK
			? SettingsService.GetLocalizedWord("GoalToZeroBonus") : SettingsService.GetLocalizedWord("GoalBonus");

		// The kicker is taken out of the youth manager's in-negotiation list as soon as the pop-up
		// opens. The manager is also captured for the accept handler.
		YouthKickerManager youthManager = negotiation.negotiationObject.CurrentClub == null
			? null : negotiation.negotiationObject.CurrentClub.GetYouthKickerManager();
		if (youthManager != null)
			youthManager.YouthKickersInNegotiations.Remove(negotiation.negotiationObject);
		// Renegotiating only marks the input as verified and sets negotiatedOnce. From then on,
		// Update starts the patience countdown and UpdateGUI shows reaction text.
		RenegotiateBtn.onClick.AddListener(() =>
		{
			negotiation.isUserInputVerified = true;
		    negotiatedOnce = true;
		});
		RenegotiateBtn.interactable = true;

		// Accepting first lets the negotiation accept the contract, then removes the kicker from
		// the youth squad and expires the kicker's existing contract.
		AcceptBtn.onClick.AddListener(() =>
		{
			negotiation.UserAcceptContract();
			ApplyContractChanges(youthManager, negotiation.negotiationObject);
		});

		RejectBtn.onClick.AddListener(() =>
		{
			negotiation.UserDeclineContract();
		});
		// Closing goes through the reject button's handlers, so dismissing the pop-up declines the
		// contract.
		closeButton.onClick.AddListener(() =>
		{
			RejectBtn.onClick.Invoke();
		});
		// Each optional-clause toggle enables its spin box, flags the clause as active for
		// negotiation, and asks the negotiation to recompute with UpdateContractValues(true).
		ExitClauseTgl.onValueChanged.AddListener(x =>
		{
			ExitClause.Interactable = x;
			data.ExitClause.ActiveForNegotiation = x;
			negotiation.UpdateContractValues(true);
		});
		RelegationOptionTgl.onValueChanged.AddListener(x =>
		{
			RelegationOption.Interactable = x;
			data.RelegationOption.ActiveForNegotiation = x;
			negotiation.UpdateContractValues(true);
		});
		SalaryReductionRelegationTgl.onValueChanged.AddListener(x =>
		{
			SalaryReductionRelegation.Interactable = x;
			data.NonRelegationSalaryReduction.ActiveForNegotiation = x;
			negotiation.UpdateContractValues(true);
		});
		GameRenewalTgl.onValueChanged.AddListener(x =>
		{
			GameRenewal.Interactable = x;
			data.AutoRenewalAfterGames.ActiveForNegotiation = x;
			negotiation.UpdateContractValues(true);
		});

		// The spec sheet button is given a one-kicker list opened at index 0.
		GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker>(){negotiation.negotiationObject}, 0, KickerInfo);
		
		// Order matters here. InitSpinBoxes creates GoalToZeroBonus for goalkeepers before
		// UpdateGUI reads it for the demand text. The initial feedback is written after UpdateGUI,
		// which leaves Feedback alone while negotiatedOnce is false.
		InitSpinBoxes();
		UpdateGUI();
		// The template depends on whether this is a renewal, and its "XXX" placeholder is replaced
		// by the kicker's formatted name.
		Feedback.text = isRenegotiation ? NewNegotiationConfigs.GetInitialFeedbackString(NegotiationType.KickerContractRenewal, negotiation.Mood)
			.Replace("XXX", negotiation.negotiationObject.GetFullFormattedName(true)) : NewNegotiationConfigs.GetInitialFeedbackString(NegotiationType.KickerPurchaseLease, negotiation.Mood)
			.Replace("XXX", negotiation.negotiationObject.GetFullFormattedName(true));
		this.StartCoroutine<int>(DevOptions.ClickNegotiationAcceptButton(AcceptBtn));
	}

	/// <summary>
	/// Lowers the mood fill by 0.01 per frame until it reaches Mood / 100. For example, from a fill
	/// of 1.0 with Mood 70 it takes about 30 frames. The loop only ever moves the fill down, so a
	/// rise in mood leaves the badge unchanged.
	/// </summary>
	private IEnumerator LerpMoodChange()
	{
		while(MoodBadgeMask.fillAmount > Mathf.InverseLerp(0, 100, (float)negotiation.Mood))
		{
			MoodBadgeMask.fillAmount -= 0.01f;
			
			BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0], BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1], 1 - MoodBadgeMask.fillAmount);
			BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1], 1 - MoodBadgeMask.fillAmount);
			BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0], BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1], 1 - MoodBadgeMask.fillAmount);
			BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1], 1 - MoodBadgeMask.fillAmount);
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Drops the kicker from the youth squad when a club's youth manager exists, and marks any
	/// current contract as expired.
	/// </summary>
	private void ApplyContractChanges(YouthKickerManager youthManager, Kicker kicker)
	{
		if (youthManager != null)
			youthManager.RemoveYouth(kicker);
		if(kicker.GetCurrentContract() != null)
			kicker.GetCurrentContract().IsExpired = true;
	}
	
	/// <summary>
	/// Wires every spin box first, then sets each one again from GetOfferValue(). For goalkeepers,
	/// the goal box is bound to GoalToZeroBonus.
	/// </summary>
	private void InitSpinBoxes()
	{
		SetupNegotiationValueButtons();

		KickerPurchaseNegotiationDataHolder data = negotiation.GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
		
		Duration.SetValue(data.Duration.GetOfferValue());
		Salary.SetValue(data.Salary.GetOfferValue());
		GameBonus.SetValue(data.GameBonus.GetOfferValue());
		PointBonus.SetValue(data.PointBonus.GetOfferValue());
		MasteryBonus.SetValue(data.ChampionBonus.GetOfferValue());
		IntCupBonus.SetValue(data.InternationalBonus.GetOfferValue());
		NonRelegationBonus.SetValue(data.LeagueBonus.GetOfferValue());
		SigningBonus.SetValue(data.SigningBonus.GetOfferValue());
		ExitClause.SetValue(data.ExitClause.GetOfferValue());
		RelegationOption.SetValue(data.RelegationOption.GetOfferValue());
		SalaryReductionRelegation.SetValue(data.NonRelegationSalaryReduction.GetOfferValue());
		GameRenewal.SetValue(data.AutoRenewalAfterGames.GetOfferValue());
		if (negotiation.negotiationObject.newPosition == Kicker.NewPositions.GK)
		{
			GoalBonus.SetValue(data.GoalToZeroBonus.GetOfferValue());
		}
		else
		{
			GoalBonus.SetValue(data.GoalBonus.GetOfferValue());
		}
	}

	/// <summary>
	/// StopAllCoroutines ends every coroutine on this component, including any mood animation still
	/// running, so only one LerpMoodChange loop changes the fill at a time.
	/// </summary>
	private void UpdateGUI()
	{
		KickerPurchaseNegotiationDataHolder data = negotiation.GetNegotiationData<KickerPurchaseNegotiationDataHolder>();
		StopAllCoroutines();
		StartCoroutine(nameof(LerpMoodChange));

		if (negotiatedOnce)
		{
			Feedback.text = negotiation.GetReactionString();
			KickerPortrait.overrideSprite = NewNegotiationConfigs.GetMorphFace(MorphFaceType.NegotiationPartner,
				currentGender, negotiation.CurrentMoodState);
		}
			
		// The singular "Year" is used only when the demand is exactly 1; the same rule applies to
		// "Match" below.
		DemandDuration.text = data.Duration.DemandValue + " " + SettingsService.GetLocalizedWord(data.Duration.DemandValue == 1 ? "Year" : "Years");
		DemandSalary.text = data.Salary.GetDemandString();
		DemandGameBonus.text = data.GameBonus.GetDemandString();
		DemandPointBonus.text = data.PointBonus.GetDemandString();
		DemandMasteryBonus.text = data.ChampionBonus.GetDemandString();
		DemandIntCupBonus.text = data.InternationalBonus.GetDemandString();
		DemandNonRelegationBonus.text = data.LeagueBonus.GetDemandString();
		DemandSigningBonus.text = data.SigningBonus.GetDemandString();
		DemandExitClause.text = data.ExitClause.GetDemandString();
		DemandRelegationOption.text = data.RelegationOption.GetDemandString();
		// Shown as a raw number with a percent sign rather than through GetDemandString.
		DemandSalaryReductionRelegation.text = data.NonRelegationSalaryReduction.DemandValue+" %";
		DemandGameRenewal.text = data.AutoRenewalAfterGames.DemandValue + " " + SettingsService.GetLocalizedWord(data.AutoRenewalAfterGames.DemandValue == 1 ? "Match" : "Matches");
		if(negotiation.negotiationObject.newPosition == Kicker.NewPositions.GK)
			DemandGoalBonus.text =  data.GoalToZeroBonus.GetDemandString();
		else
			DemandGoalBonus.text =  data.GoalBonus.GetDemandString();

		// Assigning isOn raises onValueChanged when the value differs, which runs the listeners
		// wired in InitializeNegotiation and SetupNegotiationValueButtons.
		ExitClauseTgl.isOn = data.ExitClause.ActiveForNegotiation;
		RelegationOptionTgl.isOn = data.RelegationOption.ActiveForNegotiation;
		SalaryReductionRelegationTgl.isOn = data.NonRelegationSalaryReduction.ActiveForNegotiation;
		GameRenewalTgl.isOn = data.AutoRenewalAfterGames.ActiveForNegotiation;
		PlayerRenewalTgl.isOn = data.PlayerOptionOneYear.ActiveForNegotiation;
		ClubRenewalTgl.isOn = data.ClubOptionOneYear.ActiveForNegotiation;
		NonRelegationRenewalTgl.isOn = data.AutoRenewalNonRelegation.ActiveForNegotiation;
	}

	/// <summary>
	/// For goalkeepers, GoalToZeroBonus is replaced by a new instance built from the library's
	/// current Count and 0 before it is bound to the goal spin box.
	/// </summary>
	private void SetupNegotiationValueButtons()
	{
		KickerPurchaseNegotiationDataHolder data = negotiation.GetNegotiationData<KickerPurchaseNegotiationDataHolder>();

		SetUpSpinBox(Duration, data.Duration);
		SetUpSpinBox(Salary, data.Salary);
		SetUpSpinBox(GameBonus, data.GameBonus);
		SetUpSpinBox(PointBonus, data.PointBonus);
		if (negotiation.negotiationObject.newPosition == Kicker.NewPositions.GK)
		{
			data.GoalToZeroBonus = new GoalToZeroBonusNegotiationData(data.NegotiationDataLibrary.Count, 0);
			SetUpSpinBox(GoalBonus, data.GoalToZeroBonus);
		}
		else
		{
			SetUpSpinBox(GoalBonus, data.GoalBonus);
		}
		SetUpSpinBox(MasteryBonus, data.ChampionBonus);
		SetUpSpinBox(IntCupBonus, data.InternationalBonus);
		SetUpSpinBox(NonRelegationBonus, data.LeagueBonus);
		SetUpSpinBox(SigningBonus, data.SigningBonus);
		
		SetUpSpinBox(ExitClause, data.ExitClause);
		SetUpSpinBox(RelegationOption, data.RelegationOption);
		SetUpSpinBox(SalaryReductionRelegation, data.NonRelegationSalaryReduction);
		SetUpSpinBox(GameRenewal, data.AutoRenewalAfterGames);

		// The renewal option toggles have no spin box. They push 10 to the negotiation when
		// switched on and 0 when switched off.
		ClubRenewalTgl.onValueChanged.AddListener((x) =>
		{
			data.ClubOptionOneYear.ActiveForNegotiation = x;
			negotiation.SetAndUpdateNegotiationValue(data.ClubOptionOneYear, x ? 10 : 0);
		});
		PlayerRenewalTgl.onValueChanged.AddListener((x) =>
		{
			data.PlayerOptionOneYear.ActiveForNegotiation = x;
			negotiation.SetAndUpdateNegotiationValue(data.PlayerOptionOneYear, x ? 10 : 0);
		});
		NonRelegationRenewalTgl.onValueChanged.AddListener((x) =>
		{
			data.AutoRenewalNonRelegation.ActiveForNegotiation = x;
			negotiation.SetAndUpdateNegotiationValue(data.AutoRenewalNonRelegation, x ? 10 : 0);
		});
	}

	/// <summary>
	/// Shows the data's OfferValue. On each change, the box's current value (not the event
	/// argument) is sent to the negotiation for that data entry.
	/// </summary>
	private void SetUpSpinBox(SpinBox sBox, NegotiationData data)
	{
		sBox.SetValue(data.OfferValue);
		sBox.onValueChanged.AddListener(x => { negotiation.SetAndUpdateNegotiationValue(data, sBox.GetCurrentValue()); });
	}

	/// <summary>
	/// Light and dark gradient sets for both badges. Each update recolours all four images of a
	/// badge together.
	/// </summary>
	[Serializable]
	public struct BadgeColor
	{
		public BadgeColorGradient MoodColorGradientLight;

		public BadgeColorGradient MoodColorGradientDark;

		public BadgeColorGradient PatienceColorGradientLight;

		public BadgeColorGradient PatienceColorGradientDark;
	}

	/// <summary>
	/// Two images, each with a colour array. Index 0 is the colour at a full badge and index 1 the
	/// colour at an empty one.
	/// </summary>
	[Serializable]
	public struct BadgeColorGradient
	{
		public Image TopLight;

		public Color[] TopLightGradient;

		public Image Background;

		public Color[] BackgroundGradient;
	}
}
