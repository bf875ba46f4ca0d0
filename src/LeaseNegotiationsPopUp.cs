/*
 * Shows one player lease negotiation in a pop-up. InitializeNegotiation takes the negotiation as a
 * KickerLeaseNegotiation and fills the player, contractor and initiator panels. It also wires the
 * buttons and spin boxes and subscribes UpdateGUI to the negotiation's OnContractUpdate event.
 * Spin box edits push offer values into the negotiation, and each contract update redraws the
 * demand texts and restarts the mood bar animation. After Renegotiate is first pressed, Update
 * counts the negotiation time down every frame and recolours the patience badge until the
 * negotiation is declined. Update reads the negotiation field every frame, so it relies on
 * InitializeNegotiation having run first.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using MELVIREN.Negotiations.Lease;
using UnityEngine;
using UnityEngine.UI;
using MELVIREN.Negotiations;
using UnityEngine.Events;

public class LeaseNegotiationsPopUp : MonoBehaviour, IPopUp
{
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Image KickerPortrait;
    [SerializeField]
    private TextMeshProUGUI KickerName;
    [SerializeField]
    private TextMeshProUGUI KickerStrength;
    [SerializeField]
    private TextMeshProUGUI KickerPos;
    [SerializeField]
    private TextMeshProUGUI KickerAge;
    [SerializeField]
    private TextMeshProUGUI KickerNationality;
    [SerializeField]
    private Image KickerNationalityFlag;
    [SerializeField]
    private TextMeshProUGUI KickerMarketworth;
    [SerializeField]
    private TextMeshProUGUI ContractStartDate;
    [SerializeField]
    private TextMeshProUGUI ContractEnd;
    [SerializeField]
    private TextMeshProUGUI FeedbackText;
    [SerializeField]
    private Image ContractorCrest;
    [SerializeField]
    private TextMeshProUGUI ContractorClubName;
    [SerializeField]
    private TextMeshProUGUI ContractorNationality;
    [SerializeField]
    private Image ContractorNationalityFlag;
    [SerializeField]
    private TextMeshProUGUI ContractorClubLeague;
    [SerializeField]
    private TextMeshProUGUI ContractorConditionLeaseSum;
    [SerializeField]
    private TextMeshProUGUI ContractorConditionDuration;
    [SerializeField]
    private Image PresidentSprite;
    [SerializeField]
    private Image InitiatorCrest;
    [SerializeField]
    private TextMeshProUGUI InitiatorClubName;
    [SerializeField]
    private TextMeshProUGUI InitiatorNationality;
    [SerializeField]
    private Image InitiatorNationalityFlag;
    [SerializeField]
    private TextMeshProUGUI InitiatorClubLeague;
    [SerializeField]
    private SpinBox InitiatorLeaseSumSBox;
    [SerializeField]
    private SpinBox InitiatorDurationSBox;
    [SerializeField]
    private Image CountdownImg;
    [SerializeField]
    private Image MoodImg;
    [SerializeField]
    private Button RejectBtn;
    [SerializeField]
    private Button RenegotiateBtn;
    [SerializeField]
    private Button AcceptBtn;
    [SerializeField]
    private Button KickerInfo;

    /// <summary>
    /// Set to true only by the Renegotiate listener and never reset. Until then the countdown in
    /// Update does not run, and UpdateGUI leaves the initial feedback text and president face
    /// alone.
    /// </summary>
    private bool negotiatedOnce = false;

    [SerializeField]
    private GameObject moodAndPatienceObject;

    [Space]
    [SerializeField]
    private BadgeColor BadgeColorSettings;
    /// <summary>
    /// Mood gradients are driven by LerpMoodChange and patience gradients by UpdateNegotiationTime.
    /// Each one recolours both a light and a dark badge variant.
    /// </summary>
    [System.Serializable]
    public struct BadgeColor
    {
        public BadgeColorGradient MoodColorGradientLight;
        public BadgeColorGradient MoodColorGradientDark;
        public BadgeColorGradient PatienceColorGradientLight;
        public BadgeColorGradient PatienceColorGradientDark;
    }

    /// <summary>
    /// Only indices 0 and 1 of each colour array are read, so every array needs at least two
    /// entries. Index 0 is the colour at a full bar and index 1 at an empty bar, because the lerp
    /// factor is 1 - fillAmount.
    /// </summary>
    [System.Serializable]
    public struct BadgeColorGradient
    {
        public Image TopLight;
        public Color[] TopLightGradient;
        public Image Background;
        public Color[] BackgroundGradient;
    }

    private KickerLeaseNegotiation negotiation;

    public PopUpManager Manager
    {
        get;
        set;
    }
    /// <summary>
    /// Left empty; the pop-up content is filled by InitializeNegotiation instead.
    /// </summary>
    public void InitializeGUI()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The timer runs only after the user has made a first counter-offer and stops once the
        // negotiation is declined.
        if (negotiation.declined == false && negotiatedOnce)
        {
            this.UpdateNegotiationTime();
        }
    }
    /// <summary>
    /// Advances the negotiation clock by the frame time, then maps the remaining time to the
    /// countdown fill. InverseLerp clamps the fill to 0..1. For example, with a time limit of 60
    /// and Time 45, the fill is 0.75, so each badge colour sits a quarter of the way from
    /// gradient[0] to gradient[1].
    /// </summary>
    private void UpdateNegotiationTime()
    {
        this.negotiation.CountDownTime(Time.deltaTime);
        this.CountdownImg.fillAmount = Mathf.InverseLerp(0, GameDesignData.Negotiation.NegotiationConfig.TimeLimit, this.negotiation.Time);
        BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1], 1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1], 1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1], 1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1], 1 - CountdownImg.fillAmount);
    }

    public void InitializeNegotiation(Negotiation leaseNegotiation)
    {
        this.negotiation = leaseNegotiation as KickerLeaseNegotiation;
        Debug.LogWarning("Initializing Negotiation");
        // From here on, every contract change in the negotiation calls UpdateGUI.
        this.negotiation.OnContractUpdate += UpdateGUI;
        // The user setting only toggles visibility; the badges behind this object are still
        // recoloured while it is hidden.
        moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);

        // The player portrait is always shown with the neutral face. The president's face follows
        // the negotiation's current mood state and is refreshed in UpdateGUI after the first
        // renegotiation.
        this.KickerPortrait.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(Enums.Negotiation.UI.MorphFaceType.Kicker, Enums.Negotiation.UI.MorphFaceGender.Male, Enums.Negotiation.Mood.MoodState.Neutral);
        PresidentSprite.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(Enums.Negotiation.UI.MorphFaceType.President, Enums.Negotiation.UI.MorphFaceGender.Male, negotiation.CurrentMoodState);
        this.KickerName.text = negotiation.negotiationObject.GetFullFormattedName(false);
        this.KickerPos.text = SettingsService.GetLocalizedWord(negotiation.negotiationObject.newPosition.GetLocalizationKey());
        this.KickerAge.text = negotiation.negotiationObject.Age.ToString() + " " + SettingsService.GetLocalizedWord("Years");
        this.KickerStrength.text = negotiation.negotiationObject.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        this.KickerNationality.text = negotiation.negotiationObject.NativeCountry.Name;
        this.KickerNationalityFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.negotiationObject.NativeCountry.ID);
        this.KickerMarketworth.text = GUIUtilities.GetCurrencyoTokenNumberString(negotiation.negotiationObject.MarketWorth, 2);

        // The "d" format gives the short date pattern of the current culture.
        this.ContractStartDate.text = negotiation.negotiationObject.GetCurrentContract().StartDate.ToString("d");
        this.ContractEnd.text = negotiation.negotiationObject.GetCurrentContract().GetEndDate().ToString("d");

        this.ContractorCrest.sprite = negotiation.Contractor.TeamLogo;
        this.ContractorClubName.text = negotiation.Contractor.Name;
        this.ContractorNationality.text = negotiation.Contractor.Nation.Name;
        this.ContractorNationalityFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.Contractor.Nation.ID);
        this.ContractorClubLeague.text = SettingsService.GetLocalizedWord(negotiation.Contractor.CurrentLeague.GetLeagueID().GetLocalizationKey());

        this.InitiatorCrest.sprite = negotiation.Initiator.TeamLogo;
        this.InitiatorClubName.text = negotiation.Initiator.Name;
        this.InitiatorNationality.text = negotiation.Initiator.Nation.Name;
        this.InitiatorNationalityFlag.sprite = GameDesignData.Flags.GetFlag(negotiation.Initiator.Nation.ID);
        this.InitiatorClubLeague.text = SettingsService.GetLocalizedWord(negotiation.Initiator.CurrentLeague.GetLeagueID().GetLocalizationKey());

        // Renegotiate only sets these two flags. The offer values themselves have already been
        // pushed into the negotiation by the spin box listeners.
        this.RenegotiateBtn.onClick.AddListener(delegate {
            this.negotiation.isUserInputVerified = true;
            this.negotiatedOnce = true;
        });
        this.AcceptBtn.onClick.AddListener(delegate {
            this.negotiation.UserAcceptContract();
        });
        this.RejectBtn.onClick.AddListener(delegate {
            this.negotiation.UserDeclineContract();
        });
        // Closing the pop-up goes through the Reject listener, so closing counts as declining the
        // contract.
        this.closeButton.onClick.AddListener(delegate {
            this.RejectBtn.onClick.Invoke();
        });

        // The spec sheet is opened on a one-element list, so index 0 is always this player.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker>() { negotiation.negotiationObject }, 0, KickerInfo);

        this.SetupNegotiationValueButtons();
        this.InitiatorDurationSBox.SetValue(negotiation.GetNegotiationData<KickerLeaseNegotiationDataHolder>().Duration.OfferValue);
        this.InitiatorLeaseSumSBox.SetValue(negotiation.GetNegotiationData<KickerLeaseNegotiationDataHolder>().LeaseSum.OfferValue);

        // Draws the demand texts and starts the mood animation. negotiatedOnce is still false
        // here, so the feedback text set below is not overwritten.
        this.UpdateGUI();

        // The text variant depends on which side the user is on: selling if the contractor is the
        // user's club, otherwise buying. The "XXX" placeholder in the returned string is then
        // replaced with the player's formatted name.
        FeedbackText.text = GameDesignData.NewNegotiationConfigs.GetInitialFeedbackString(
            this.negotiation.Contractor == GameManager.Instance.GetClubOfCurrentUser() ? Enums.Negotiation.UI.NegotiationType.ClubSelling : Enums.Negotiation.UI.NegotiationType.ClubBuying,
            this.negotiation.Mood,
            isLease: true).Replace("XXX", negotiation.negotiationObject.GetFullFormattedName(true));
    }

    /// <summary>
    /// Animates the mood bar only downward, removing 0.01 of fill per frame until it reaches
    /// Mood/100. For example, a full bar and a mood of 70 gives a target of 0.7, reached after
    /// about 30 frames. If the mood has risen above the current fill, the loop exits at once and
    /// the bar stays where it is.
    /// </summary>
    IEnumerator LerpMoodChange()
    {
        while (MoodImg.fillAmount > Mathf.InverseLerp(0, 100, (float)negotiation.Mood))
        {
            MoodImg.fillAmount -= 0.01f;
            BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0], BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1], 1 - MoodImg.fillAmount);
            BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1], 1 - MoodImg.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0], BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1], 1 - MoodImg.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1], 1 - MoodImg.fillAmount);
            yield return new WaitForEndOfFrame();
        }
    }

    private void UpdateGUI()
    {
        var negotiationData = this.negotiation.GetNegotiationData<KickerLeaseNegotiationDataHolder>();
        // Stops any running mood animation so that only one coroutine changes the bar. The new one
        // continues from the current fill rather than resetting it.
        this.StopAllCoroutines();
        StartCoroutine("LerpMoodChange");

        if (this.negotiatedOnce)
        {
            // The negotiation's reaction text and the president's mood face replace the initial
            // feedback only after the first renegotiation.
            this.FeedbackText.text = this.negotiation.GetReactionString();
            this.PresidentSprite.overrideSprite = GameDesignData.NewNegotiationConfigs.GetMorphFace(Enums.Negotiation.UI.MorphFaceType.President, Enums.Negotiation.UI.MorphFaceGender.Male, this.negotiation.CurrentMoodState);
        }

        // The contractor's current demands are redrawn on every update. The duration is shown as a
        // raw number, and the lease sum uses the data holder's own demand string.
        this.ContractorConditionDuration.text = negotiationData.Duration.DemandValue.ToString();
        this.ContractorConditionLeaseSum.text = negotiationData.LeaseSum.GetDemandString();
    }

    /// <summary>
    /// A bound of 0 means no bound: the max or min is changed only when its argument is non-zero.
    /// The change listener ignores its string argument and reads the box's current value, then
    /// sends it to the negotiation together with the captured data entry.
    /// </summary>
    private void InitSpinBox(SpinBox box, NegotiationData data, int maxValue = 0, int minValue = 0)
    {
        box.SetValue(data.OfferValue);
        if (maxValue != 0)
        {
            box.MaxValueOption = SpinBox.MaxValueOptions.Custom;
            box.MaxValue = maxValue;
        }
        if (minValue != 0)
            box.MinValue = minValue;
        box.onValueChanged.AddListener(delegate (string x) {
            this.negotiation.SetAndUpdateNegotiationValue(data, box.GetCurrentValue());
        });
    }

    private void SetupNegotiationValueButtons()
    {
        var data = this.negotiation.GetNegotiationData<KickerLeaseNegotiationDataHolder>();
        // The duration box is limited to 1..maxPossibleDuration. If no positive maximum exists,
        // the maximum becomes 1; for example, a maxPossibleDuration of 0 pins the box at 1. The
        // lease sum box gets no custom bounds.
        InitSpinBox(InitiatorDurationSBox, data.Duration, data.Duration.maxPossibleDuration <= 0?1 : data.Duration.maxPossibleDuration, 1);
        InitSpinBox(InitiatorLeaseSumSBox, data.LeaseSum);
    }

    /// <summary>
    /// Disables only Renegotiate and Accept, so Reject and the close button, which routes to
    /// Reject, stay usable.
    /// </summary>
    private void BlockNegotiationButtons()
    {
        this.RenegotiateBtn.interactable = false;
        this.AcceptBtn.interactable = false;
    }
}
