/*
 * Drives a Unity pop-up for negotiating a lease-with-buy-option deal for a player.
 * InitializeNegotiation must run first. It stores the negotiation, fills the fixed labels for the
 * player and for the contractor and initiator clubs, wires the buttons and spin boxes, and
 * subscribes UpdateGUI to the negotiation's contract-update event. UpdateGUI then refreshes the
 * demands and restarts the mood-bar animation; after the first Renegotiate click it also shows the
 * reaction text and the president's face. Update counts down the patience timer each frame once
 * negotiating has started, until the deal is declined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELVIREN.Negotiations;
using MELVIREN.Negotiations.LeaseWithBuyOption;
using Enums.Negotiation;
using Enums.Negotiation.UI;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Mood = Enums.Negotiation.Mood;

/// <summary>
/// A pop up for entering a contract negotiation with a lease with the option to buy
/// <summary>
public class LeaseWithOptionNegotiationsPopUp : MonoBehaviour, IPopUp
{
    public PopUpManager Manager { get; set; }

    [SerializeField] private Button closeButton;

    [Header("Left side")]
    [SerializeField] private Image KickerPortrait;
    [SerializeField] private TextMeshProUGUI KickerName;
    [SerializeField] private TextMeshProUGUI KickerPos;
    [SerializeField] private TextMeshProUGUI KickerAge;
    [SerializeField] private TextMeshProUGUI KickerNationality;
    [SerializeField] private TextMeshProUGUI KickerStrength;
    [SerializeField] private Image KickerNationalityFlag;
    [SerializeField] private TextMeshProUGUI KickerMarketworth;
    [SerializeField] private TextMeshProUGUI ContractStartDate;
    [SerializeField] private TextMeshProUGUI ContractEnd;
    [SerializeField] private TextMeshProUGUI FeedbackText;
    [SerializeField] private Image NegotiationPartnerPortrait;
    [SerializeField] private Image CountdownImgMaskFill;
    [SerializeField] private Image MoodImgMaskFill;

    [Header("Contractor Conditions")]
    [SerializeField] private Image ContractorCrest;
    [SerializeField] private TextMeshProUGUI ContractorClubName;
    [SerializeField] private TextMeshProUGUI ContractorNationality;
    [SerializeField] private Image ContractorNationalityFlag;
    [SerializeField] private TextMeshProUGUI ContractorClubLeague;
    [SerializeField] private TextMeshProUGUI ContractorConditionTransferSum;
    [SerializeField] private TextMeshProUGUI ContractorConditionLeaseSum;
    [SerializeField] private TextMeshProUGUI ContractorConditionDuration;
    [SerializeField] private Image PresidentSprite;

    [Header("Initiator")]
    //Conditions
    [SerializeField] private Image InitiatorCrest;
    [SerializeField] private TextMeshProUGUI InitiatorClubName;
    [SerializeField] private TextMeshProUGUI InitiatorNationality;
    [SerializeField] private Image InitiatorNationalityFlag;
    [SerializeField] private TextMeshProUGUI InitiatorClubLeague;
    [SerializeField] private SpinBox InitiatorTransferSumSBox;
    [SerializeField] private SpinBox InitiatorLeaseSumSBox;
    [SerializeField] private SpinBox InitiatorDurationSBox;

    [Header("Action Buttons")]
    [SerializeField] private Button RejectBtn;
    [SerializeField] private Button RenegotiateBtn;
    [SerializeField] private Button AcceptBtn;
    [SerializeField] private Button KickerInfo;

    [SerializeField] private GameObject moodAndPatienceObject;

    /// <summary>
    /// Groups the four badges this pop-up tints: light and dark variants for mood and for patience.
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
    /// Each Image is tinted by blending element 0 toward element 1 of its color array, so every
    /// array needs at least two entries.
    /// </summary>
    [Serializable]
    public struct BadgeColorGradient
    {
        public Image TopLight;
        public Color[] TopLightGradient;
        public Image Background;
        public Color[] BackgroundGradient;
    }

    /// <summary>
    /// Set by the first Renegotiate click. Until then the patience timer does not run, and
    /// UpdateGUI leaves the initial feedback text and president face in place.
    /// </summary>
    private bool negotiatedOnce = false;

    [SerializeField] [Space] private BadgeColor BadgeColorSettings;

    /// <summary>
    /// Assigned by InitializeNegotiation with an "as" cast, so it is null if another negotiation
    /// type is passed in.
    /// </summary>
    KickerLeaseWithBuyOptionNegotiation negotiation;

    public void InitializeGUI()
    {
        
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        // Runs the countdown only after a first offer has been submitted, and stops it once the
        // negotiation is declined.
        if (!negotiation.declined && negotiatedOnce)
        {
            UpdateNegotiationTime();
        }
    }

    private void UpdateNegotiationTime()
    {
        negotiation.CountDownTime(Time.deltaTime);
        // The fill is the remaining time as a fraction of the limit. With a limit of 60 and 15
        // left, InverseLerp gives 0.25. InverseLerp clamps, so values outside 0..limit give 0 or
        // 1.
        CountdownImgMaskFill.fillAmount = Mathf.InverseLerp(0, GameDesignData.Negotiation.NegotiationConfig.TimeLimit, negotiation.Time);
        // The blend uses the elapsed fraction, 1 - fill, so with 0.25 of the time left the badges
        // are 75% of the way to gradient color 1.
        BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1], 1 - CountdownImgMaskFill.fillAmount);
        BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1], 1 - CountdownImgMaskFill.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1], 1 - CountdownImgMaskFill.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1], 1 - CountdownImgMaskFill.fillAmount);
    }

    public void InitializeNegotiation(Negotiation leaseOptionNegotiation)
    {
        negotiation = leaseOptionNegotiation as KickerLeaseWithBuyOptionNegotiation;

        // Subscribing here redraws the panel on every contract change; the UpdateGUI call at the
        // end of this method draws the first state.
        negotiation.OnContractUpdate += UpdateGUI;
        moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);

        // The player portrait stays at the neutral mood; only the president's face follows the
        // negotiation mood.
        KickerPortrait.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.Kicker, MorphFaceGender.Male, Mood.MoodState.Neutral);
        PresidentSprite.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.President, MorphFaceGender.Male, negotiation.CurrentMoodState);

        KickerName.text = negotiation.negotiationObject.GetFullFormattedName(false);
        KickerPos.text = SettingsService.GetLocalizedWord(negotiation.negotiationObject.newPosition.GetLocalizationKey());
        KickerAge.text = negotiation.negotiationObject.Age + " " + SettingsService.GetLocalizedWord("Years");
        KickerStrength.text = negotiation.negotiationObject.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        KickerNationality.text = negotiation.negotiationObject.NativeCountry.Name;
        KickerNationalityFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.negotiationObject.NativeCountry.ID);
        KickerMarketworth.text = GUIUtilities.GetCurrencyoTokenNumberString(negotiation.negotiationObject.MarketWorth);
        // "d" is the short date pattern of the current culture.
        ContractStartDate.text = negotiation.negotiationObject.GetCurrentContract().StartDate.ToString("d");
        ContractEnd.text = negotiation.negotiationObject.GetCurrentContract().GetEndDate().ToString("d");

        //Contractor conditions
        ContractorCrest.sprite = negotiation.Contractor.TeamLogo;
        ContractorClubName.text = negotiation.Contractor.Name;
        ContractorNationality.text = negotiation.Contractor.Nation.Name;
        ContractorNationalityFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.Contractor.Nation.ID);
        ContractorClubLeague.text = SettingsService.GetLocalizedWord(negotiation.Contractor.CurrentLeague.GetLeagueID().GetLocalizationKey());

        //Initiator
        InitiatorCrest.sprite = negotiation.Initiator.TeamLogo;
        InitiatorClubName.text = negotiation.Initiator.Name;
        InitiatorNationality.text = negotiation.Initiator.Nation.Name;
        InitiatorNationalityFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.Initiator.Nation.ID);
        InitiatorClubLeague.text = SettingsService.GetLocalizedWord(negotiation.Initiator.CurrentLeague.GetLeagueID().GetLocalizationKey());

        //Buttons
        RenegotiateBtn.onClick.AddListener(() =>
        {
            negotiation.isUserInputVerified = true;
            negotiatedOnce = true;
        });

        AcceptBtn.onClick.AddListener(() =>
        {
            negotiation.UserAcceptContract();
        });

        RejectBtn.onClick.AddListener(() =>
        {
            negotiation.UserDeclineContract();
        });

        // Closing the pop-up counts as rejecting the deal, by running the Reject button's
        // listener.
        closeButton.onClick.AddListener(() =>
        {
            RejectBtn.onClick.Invoke();
        });

        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker>() { negotiation.negotiationObject }, 0, KickerInfo);

        KickerLeaseWithBuyOptionNegotiationDataHolder negotiationData = negotiation.GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>();

        // SetUpSlider already writes each offer value into its box, so the three SetValue calls
        // below write the same values again.
        SetupNegotiationValueButtons();

        InitiatorTransferSumSBox.SetValue(negotiationData.TransferSum.OfferValue, true);
        InitiatorLeaseSumSBox.SetValue(negotiationData.LeaseSum.OfferValue, true);
        InitiatorDurationSBox.SetValue(negotiationData.Duration.OfferValue, true);

        UpdateGUI();
        // The initial line is picked by whether the contractor is the current user's club
        // (ClubSelling) or not (ClubBuying), and its "XXX" placeholder is replaced with the
        // player's full name. It runs after UpdateGUI, which leaves this text alone until
        // negotiatedOnce is set.
        FeedbackText.text = GameDesignData.NewNegotiationConfigs.GetInitialFeedbackString(negotiation.Contractor == GameManager.Instance.GetClubOfCurrentUser() ? NegotiationType.ClubSelling : NegotiationType.ClubBuying, negotiation.Mood).Replace("XXX", negotiation.negotiationObject.GetFullFormattedName());
    }


    private void UpdateGUI ()
    {
        KickerLeaseWithBuyOptionNegotiationDataHolder negotiationData = negotiation.GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>();

        // Stopping the running coroutines first keeps a single mood animation going when updates
        // arrive close together.
        StopAllCoroutines();
        // The coroutine is started by name, so this string must match the method name
        // LerpMoodChange.
        StartCoroutine("LerpMoodChange");

        ContractorConditionTransferSum.text = negotiationData.TransferSum.GetDemandString();
        ContractorConditionLeaseSum.text = negotiationData.LeaseSum.GetDemandString();
        // Duration shows the raw demanded number, while the two sums use GetDemandString
        // formatting.
        ContractorConditionDuration.text = negotiationData.Duration.DemandValue.ToString();

        Debug.LogWarning("Updating GUI. ");
        Debug.LogWarning("TransferSumInput.text : " + GUIUtilities.ConvertDecimalToString(negotiationData.TransferSum.GetOfferValue(), 0));

        if (negotiatedOnce)
        {
            FeedbackText.text = negotiation.GetReactionString();
            PresidentSprite.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.President, MorphFaceGender.Male, negotiation.CurrentMoodState);
        }
        // Once the deal is declined, Accept is disabled, and Update has already stopped the timer.
        if (negotiation.declined)
            BlockNegotiationButtons();
    }

    /// <summary>
    /// Steps the mood bar down by 0.01 per frame until it reaches mood/100. For example, going from
    /// 1.0 to a mood of 40 (target 0.4) takes about 60 frames. The fill only moves down here, so a
    /// mood above the current fill leaves the bar as it is.
    /// </summary>
    IEnumerator LerpMoodChange ()
    {
        while (MoodImgMaskFill.fillAmount > Mathf.InverseLerp(0, 100, negotiation.Mood))
        {
            MoodImgMaskFill.fillAmount -= 0.01f;
            BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0], BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1], 1 - MoodImgMaskFill.fillAmount);
            BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1], 1 - MoodImgMaskFill.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0], BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1], 1 - MoodImgMaskFill.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1], 1 - MoodImgMaskFill.fillAmount);
            // Waiting for the end of the frame draws one step per frame.
            yield return new WaitForEndOfFrame();
        }
    }

    private void SetupNegotiationValueButtons()
    {
        KickerLeaseWithBuyOptionNegotiationDataHolder negotiationData = negotiation.GetNegotiationData<KickerLeaseWithBuyOptionNegotiationDataHolder>();

        // Only the duration box gets a custom maximum, taken from maxPossibleDuration; the sum
        // boxes keep their default limits.
        SetUpSlider(InitiatorDurationSBox,   negotiationData.Duration, negotiationData.Duration.maxPossibleDuration);
        SetUpSlider(InitiatorLeaseSumSBox,   negotiationData.LeaseSum);
        SetUpSlider(InitiatorTransferSumSBox, negotiationData.TransferSum);
    }

    /// <summary>
    /// Binds a spin box to one negotiation value. A maxValue of 0 means no custom maximum is
    /// applied.
    /// </summary>
    private void SetUpSlider (SpinBox box, NegotiationData data, int maxValue = 0)
    {   
        // This runs before the listener is attached, so the initial value is not routed through
        // it.
        box.SetValue(data.OfferValue, true);

        if (maxValue != 0)
        {
            box.MaxValueOption = SpinBox.MaxValueOptions.Custom;
            box.MaxValue = maxValue;
        }

        box.onValueChanged.AddListener((string x) =>
        {
            // The string argument is ignored; the value is read back from the box and written into
            // the negotiation.
            negotiation.SetAndUpdateNegotiationValue(data, box.GetCurrentValue());
        });
    }

    /// <summary>
    /// Only Accept is disabled; Renegotiate and Reject stay clickable.
    /// </summary>
    private void BlockNegotiationButtons()
    {
        AcceptBtn.interactable = false;
    }
}
