/*
 * Runs a pop-up in which the user haggles over a kicker's transfer fee between a selling club
 * (Contractor) and a buying club (Initiator). InitializeNegotiation casts the given negotiation to
 * ClubKickerNegotiation and fills the kicker, contractor and initiator panels. It then wires the
 * spin box and buttons to the negotiation and subscribes UpdateGUI to OnContractUpdate, so each
 * contract change refreshes the demand text, the mood bar and the feedback. Once the user has
 * renegotiated, Update runs the patience countdown every frame until the negotiation is declined.
 * InitializeNegotiation must run before the first Update, because Update dereferences negotiation.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using MELVIREN.Negotiations;
using MELVIREN.Negotiations.ClubKicker;
using Enums.Negotiation.UI;

public class ClubNegotiationsPopUp : MonoBehaviour, IPopUp
{
    //Popup Items
    [SerializeField] private Button closeButton;
    [SerializeField] private TextMeshProUGUI KickerName;
    [SerializeField] private TextMeshProUGUI KickerPos;
    [SerializeField] private TextMeshProUGUI KickerAge;
    [SerializeField] private TextMeshProUGUI KickerStrength;
    [SerializeField] private TextMeshProUGUI KickerNationality;
    [SerializeField] private Image KickerNationalityFlag;
    [SerializeField] private TextMeshProUGUI KickerMarketworth;
    [SerializeField] private TextMeshProUGUI KickerStartDate;
    [SerializeField] private TextMeshProUGUI ContractEnd;
    [SerializeField] private TextMeshProUGUI FeedbackText;

    [SerializeField] private Image CountdownImg, MoodImg, KickerPortrait;

    [SerializeField] private Image ContractorCrest;
    [SerializeField] private TextMeshProUGUI ContractorName;
    [SerializeField] private TextMeshProUGUI ContractorNation;
    [SerializeField] private Image ContractorNationFlag;
    [SerializeField] private TextMeshProUGUI ContractorLeague;
    [SerializeField] private Image PresidentSprite;
    [SerializeField] private TextMeshProUGUI ContractorConditionTransferSum;

    [SerializeField] private Image InitiatorCrest;
    [SerializeField] private TextMeshProUGUI InitiatorName;
    [SerializeField] private TextMeshProUGUI InitiatorNation;
    [SerializeField] private Image InitiatorNationFlag;
    [SerializeField] private TextMeshProUGUI InitiatorLeague;
    [SerializeField] private SpinBox InitiatorTransferSumSBox;

    [SerializeField] private Button KickerInfoBtn;
    [SerializeField] private Button RejectBtn;
    [SerializeField] private Button RenegotiateBtn;
    [SerializeField] private Button AcceptBtn;
    [SerializeField] private GameObject moodAndPatienceObject;

    /// <summary>
    /// Starts false and turns true on the first Renegotiate click; until then there is no countdown
    /// and the feedback keeps its initial text.
    /// </summary>
    private bool negotiatedOnce;
    /// <summary>
    /// Null until InitializeNegotiation assigns it.
    /// </summary>
    ClubKickerNegotiation negotiation;

    /// <summary>
    /// Light and dark variants of the mood and patience badges, each tinted from its own gradient.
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
    /// Each colour array is read only at indices 0 and 1, so it needs at least two entries. Index 0
    /// is the colour at a full bar and index 1 the colour at an empty bar.
    /// </summary>
    [Serializable]
    public struct BadgeColorGradient
    {
        public UnityEngine.UI.Image TopLight;
        public UnityEngine.Color[] TopLightGradient;

        public UnityEngine.UI.Image Background;
        public UnityEngine.Color[] BackgroundGradient;
    }

    [SerializeField]
    [Space]
    private BadgeColor BadgeColorSettings;

    #region IPopup Interface implementations
    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        // The countdown stays frozen until the first renegotiation and stops once the negotiation
        // is declined.
        if (!negotiation.declined && negotiatedOnce)
            UpdateNegotiationTime();
    }
    #endregion

    void UpdateNegotiationTime()
    {
        // Hands the seconds elapsed this frame to the negotiation, which owns the remaining Time.
        negotiation.CountDownTime(Time.deltaTime);
        // InverseLerp clamps to 0..1. For example, with a TimeLimit of 60 and a Time of 15 the
        // fill is 0.25; a Time above the limit gives 1 and a negative Time gives 0.
        CountdownImg.fillAmount = Mathf.InverseLerp(0, GameDesignData.Negotiation.NegotiationConfig.TimeLimit, negotiation.Time);
        // The blend factor is 1 minus the fill, so the badge shows gradient[0] with full time and
        // gradient[1] at expiry. At a fill of 0.25 the colour is 75% of the way to gradient[1].
        BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp(
            BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0],
            BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1],
            1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp(
            BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0],
            BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1],
            1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp(
            BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0],
            BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1],
            1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp(
            BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0],
            BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1],
            1 - CountdownImg.fillAmount);
    }

    public void InitializeNegotiation(Negotiation clubNegotiation)
    {
        // The as cast yields null for any other negotiation type, and the next line would then
        // throw.
        negotiation = clubNegotiation as ClubKickerNegotiation;
        var data = negotiation.GetNegotiationData<ClubNegotiationDataHolder>();
        // Hiding the mood and patience object does not stop the countdown or the mood animation,
        // which keep updating the hidden images.
        moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);
       
        // Handlers and listeners are added rather than replaced, so calling this method again on
        // the same instance stacks them.
        negotiation.OnContractUpdate += UpdateGUI;

        //Reference: Kicker Name
        KickerName.text = negotiation.negotiationObject.GetFullFormattedName(false);
        KickerPos.text = SettingsService.GetLocalizedWord(negotiation.negotiationObject.newPosition.GetLocalizationKey());
        KickerAge.text = $"{negotiation.negotiationObject.Age} {SettingsService.GetLocalizedWord("Years")}";
        KickerStrength.text = negotiation.negotiationObject.GetDisplayValue();
        KickerNationality.text = negotiation.negotiationObject.NativeCountry.Name;
        KickerNationalityFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.negotiationObject.NativeCountry.ID);
        // The "d" format is the short date pattern of the current culture.
        KickerStartDate.text = negotiation.negotiationObject.GetCurrentContract().StartDate.ToString("d");
        KickerMarketworth.text = GUIUtilities.GetCurrencyoTokenNumberString(negotiation.negotiationObject.MarketWorth, 2);
        ContractEnd.text = negotiation.negotiationObject.GetCurrentContract().GetEndDate().ToString("d");
      

        // The image stays hidden while the portrait is generated under its transform.
        KickerPortrait.enabled = false;
        PortraitGenerator.instance.CreatePortrait(negotiation.negotiationObject, KickerPortrait.transform);

        //Contractor
        PresidentSprite.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.President, MorphFaceGender.Male, negotiation.CurrentMoodState);
        ContractorCrest.sprite = negotiation.Contractor.TeamLogo;
        ContractorName.text = negotiation.Contractor.Name;
        ContractorNation.text = negotiation.Contractor.Nation.Name;
        ContractorNationFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.Contractor.Nation.ID);
        ContractorLeague.text = SettingsService.GetLocalizedWord(negotiation.Contractor.CurrentLeague.GetLeagueID().GetLocalizationKey());

        //Initiator
        InitiatorCrest.sprite = negotiation.Initiator.TeamLogo;
        InitiatorName.text = negotiation.Initiator.Name;
        InitiatorNation.text = negotiation.Initiator.Nation.Name;
        InitiatorNationFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.Initiator.Nation.ID);
        InitiatorLeague.text = SettingsService.GetLocalizedWord(negotiation.Initiator.CurrentLeague.GetLeagueID().GetLocalizationKey());

        // The spin box opens at the current offer.
        InitiatorTransferSumSBox.SetValue(data.TransferSum.OfferValue);
        // The callback argument is ignored; the box's current value is read and written into
        // TransferSum on every change.
        InitiatorTransferSumSBox.onValueChanged.AddListener(x =>
        {
            negotiation.SetAndUpdateNegotiationValue(data.TransferSum, InitiatorTransferSumSBox.GetCurrentValue());
        });

        // Marks the current offer as confirmed and starts the countdown; the negotiation is
        // expected to react through OnContractUpdate.
        RenegotiateBtn.onClick.AddListener(() =>
        {
            negotiation.isUserInputVerified = true;
            negotiatedOnce = true;
        });

        AcceptBtn.onClick.AddListener(() =>
        {
            // Accepting records the contractor's demand, not the value in the spin box, as the
            // kicker's temporary transfer sum before accepting.
            negotiation.negotiationObject.TempTransferSum = data.TransferSum.DemandValue;
            negotiation.UserAcceptContract();
        });

        RejectBtn.onClick.AddListener(() => { negotiation.UserDeclineContract(); });

        // Closing runs exactly the same listeners as Reject, so closing the pop-up declines the
        // deal.
        closeButton.onClick.AddListener(() => { RejectBtn.onClick.Invoke(); });

        // The spec sheet gets a one-element list with this kicker at index 0.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker> { negotiation.negotiationObject }, 0, KickerInfoBtn);

        SetupNegotiationValueButtons();

        // negotiatedOnce is still false here, so UpdateGUI leaves the feedback and face alone and
        // the next line sets the opening feedback.
        UpdateGUI();

        // The text is for ClubSelling when the user's own club is the contractor, otherwise
        // ClubBuying; the "XXX" placeholder becomes the kicker's name.
        FeedbackText.text = GameDesignData.NewNegotiationConfigs.GetInitialFeedbackString(negotiation.Contractor == GameManager.Instance.GetClubOfCurrentUser() ? NegotiationType.ClubSelling : NegotiationType.ClubBuying, negotiation.Mood).Replace("XXX", negotiation.negotiationObject.GetFullFormattedName(true));
    }

    /// <summary>
    /// Lowers the mood bar by 0.01 per frame until it reaches Mood/100 and retints the mood badges
    /// on each step. For example, a fill of 0.8 and a Mood of 50 take 30 frames. The bar only moves
    /// down, so a rise in Mood is not shown.
    /// </summary>
    private System.Collections.IEnumerator LerpMoodChange()
    {
        // Mood is clamped to the range 0..100 before it is compared with the fill.
        while (MoodImg.fillAmount > Mathf.InverseLerp(0, 100f, (float)negotiation.Mood))
        {
            MoodImg.fillAmount -= 0.01f;

            BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(
                        BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0],
                        BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1],
                        1 - MoodImg.fillAmount);
            BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(
                        BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0],
                        BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1],
                        1 - MoodImg.fillAmount);

            BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(
                       BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0],
                       BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1],
                       1 - MoodImg.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(
                        BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0],
                        BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1],
                        1 - MoodImg.fillAmount);

            // Waiting one frame per step spreads the animation across frames.
            yield return new WaitForEndOfFrame();
        }
    }

    private void UpdateGUI()
    {
        // update other fields in the GUI
        var data = negotiation.GetNegotiationData<ClubNegotiationDataHolder>();

        //Reference: Counter Offer
        ContractorConditionTransferSum.text = data.TransferSum.GetDemandString();

        // Stops every coroutine on this behaviour so that only one mood animation runs at a time.
        this.StopAllCoroutines();
        this.StartCoroutine(LerpMoodChange());

        // Before the first renegotiation the opening feedback and face stay in place.
        if (negotiatedOnce)
        {
            FeedbackText.text = negotiation.GetReactionString();
            PresidentSprite.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(MorphFaceType.President, MorphFaceGender.Male, negotiation.CurrentMoodState);
        }

     
    }

    private void SetupNegotiationValueButtons()
    {
        var data = negotiation.GetNegotiationData<ClubNegotiationDataHolder>();
    }

    /// <summary>
    /// Disables only Renegotiate and Accept; Reject and close stay usable.
    /// </summary>
    private void BlockNegotiationButtons()
    {
        RenegotiateBtn.interactable = false;
        AcceptBtn.interactable = false;
    }
}
