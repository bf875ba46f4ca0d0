/*
 * Popup that runs a staff contract negotiation. InitializeNegotiation must be called first, with a
 * ClubStaffNegotiation. It fills in the staff details, builds skill icons, wires the buttons and
 * spin boxes to the negotiation, and subscribes UpdateGUI to OnContractUpdate. Spin box changes
 * push offers into the negotiation, and its contract updates redraw the demands, the feedback and
 * the mood bar. After the first renegotiate click, Update counts the negotiation timer down every
 * frame until the negotiation is declined, and tints the patience badges by the time left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELVIREN.Negotiations;
using MELVIREN.Negotiations.StaffNegotiation;
using Enums;
using Enums.Negotiation.UI;
using static GameDesignData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static StaffManager;

public class StaffNegotiationsPopUp : MonoBehaviour, IPopUp
{


    [SerializeField] Button closeButton;

    [Header("Staff Member Info")]
    [SerializeField] TextMeshProUGUI PopUpTitle;
    [SerializeField] TextMeshProUGUI PositionText;
    [SerializeField] TextMeshProUGUI AgeText;
    [SerializeField] TextMeshProUGUI NationalityText;
    [SerializeField] Image NationalityFlag;
    [SerializeField] Image Portrait;
    [SerializeField] CellComponentTalent Talent;
    [SerializeField] GameObject SkillContainerObject;
    [SerializeField] Transform SkillContainer;
    [SerializeField] GameObject SkillPrefab;
    [SerializeField] Color SkillColor;

    [Header("Other References")]
    [SerializeField] TextMeshProUGUI FeedbackText;
    [Space()]
    [SerializeField] TextMeshProUGUI CurrentSalary;
    [SerializeField] TextMeshProUGUI CurrentDuration;
    [Space()]
    [SerializeField] TextMeshProUGUI DemandSalary;
    [SerializeField] TextMeshProUGUI DemandDuration;
    [Space()]
    [SerializeField] SpinBox OfferSalaryBox;
    [SerializeField] SpinBox OfferDurationBox;
    [Space()]
    [SerializeField] Image CountdownImg;
    [SerializeField] Image MoodImg;
    [Space()]
    [SerializeField] Button RejectBtn;
    [SerializeField] Button RenegotiateBtn;
    [SerializeField] Button AcceptBtn;

    /// <summary>
    /// Badge images with their colour endpoints. Each gradient array is read at indices 0 and 1, so
    /// it needs at least two entries.
    /// </summary>
    [Serializable]
    public struct BadgeColor
    {
        public BadgeColorGradient MoodColorGradientLight;
        public BadgeColorGradient MoodColorGradientDark;
        public BadgeColorGradient PatienceColorGradientLight;
        public BadgeColorGradient PatienceColorGradientDark;
    }
    [Serializable]
    public struct BadgeColorGradient
    {
        public Image TopLight;
        public Color[] TopLightGradient;
        public Image Background;
        public Color[] BackgroundGradient;
    }

   
    /// <summary>
    /// Stays false until renegotiate is first clicked. Until then the countdown does not run and
    /// UpdateGUI keeps the initial feedback text.
    /// </summary>
    bool negotiatedOnce = false;

    [SerializeField] GameObject moodAndPatienceObject;
    /// <summary>
    /// Assigned in InitializeNegotiation and read every frame by Update, so it must be set before
    /// the popup starts updating.
    /// </summary>
    private ClubStaffNegotiation negotiation;

    [SerializeField, Space] BadgeColor BadgeColorSettings;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
    }
    void Update()
    {
        if (!negotiation.declined && negotiatedOnce)
        {
            UpdateNegotiationTime();
        }
    }

    private void UpdateNegotiationTime()
    {
        // Advances the timer by the frame time, then maps the remaining Time onto 0..1 of the
        // configured limit. For example, with a limit of 60 and 15 left, the bar is 0.25 full.
        // InverseLerp clamps, so a value outside 0..limit gives 0 or 1.
        negotiation.CountDownTime(Time.deltaTime);
        CountdownImg.fillAmount = Mathf.InverseLerp(0f, (float)GameDesignData.Negotiation.NegotiationConfig.TimeLimit, negotiation.Time);

        // The lerp factor is 1 minus the fill, so a full bar shows gradient index 0 and an empty
        // bar index 1. At fill 0.25, each colour is 75 percent of the way to index 1.
        BadgeColorSettings.PatienceColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientLight.TopLightGradient[1], 1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientLight.BackgroundGradient[1], 1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[0], BadgeColorSettings.PatienceColorGradientDark.TopLightGradient[1], 1 - CountdownImg.fillAmount);
        BadgeColorSettings.PatienceColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[0], BadgeColorSettings.PatienceColorGradientDark.BackgroundGradient[1], 1 - CountdownImg.fillAmount);
    }

    public void InitializeNegotiation(Negotiation n, bool renegotiation = false)
    {
        // n must be a ClubStaffNegotiation whose negotiation object is a Staff, as both cast
        // results are used directly below.
        negotiation = n as ClubStaffNegotiation;
        Staff staff = n.GetNegotiationObject() as Staff;
        // From here on, each contract update from the negotiation runs UpdateGUI.
        negotiation.OnContractUpdate += UpdateGUI;
        moodAndPatienceObject.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowMoodAndPatienceDuringNegotiation);
        // Renegotiate only sets these two flags. The offer values reach the negotiation through
        // the spin box listeners.
        RenegotiateBtn.onClick.AddListener(() => { negotiation.isUserInputVerified = true; negotiatedOnce = true; });

        PopUpTitle.text = staff.GetFullName(true);
        PositionText.text = SettingsService.GetLocalizedWord(staff.Occupation.GetLocalizationKey());
        AgeText.text = $"{staff.Age} {SettingsService.GetLocalizedWord("Years")}";
        NationalityText.text = SettingsService.GetLocalizedCountryByID(staff.NativeCountry.ID);
        NationalityFlag.sprite = Flags.GetFlag(staff.NativeCountry.ID);
        Portrait.overrideSprite = staff.PortraitIcon(StaffPictureUtilities.PICTURE_CATEGORY.MobileCall);
        Talent.SetTalent(staff.Talent, false);
        // Current contract values appear only for a renegotiation; a new hire shows the localized
        // NotSpecified word instead.
        CurrentSalary.text = renegotiation ? GUIUtilities.ConvertDecimalToStringNoCents((decimal)staff.Contract.YearlySalary) : SettingsService.GetLocalizedWord("NotSpecified");
        CurrentDuration.text = renegotiation ? staff.Contract.GetLocalizedTotalDuration() : SettingsService.GetLocalizedWord("NotSpecified");


        // Occupations that allow several staff members show no skill icons. Otherwise one icon
        // with a localized tooltip is made per skill, and a null skill list leaves the container
        // empty.
        if (MultipleStaffMembersArePossible(staff.Occupation))
        {
            SkillContainerObject.SetActive(false);
        }
        else
        {
            if (staff.GetSkills() != null)
            {
                foreach (var _skill in staff.GetSkills())
                {
                    SkillIcon skillIcon = Instantiate(SkillPrefab, SkillContainer).GetComponent<SkillIcon>();
                    skillIcon.InitStaffSkillIcon(SettingsService.Instance.StaffPicUtils.GetSkillSprite(staff.Occupation, _skill.SkillID));
                    skillIcon.gameObject.GetComponent<UIHoverToolTip>().UpdateToolTipText(SettingsService.GetLocalizedWord(_skill.SkillLocaKey));

                } 
            }
        }

        AcceptBtn.onClick.AddListener(() => negotiation.UserAcceptContract());
        RejectBtn.onClick.AddListener(() => negotiation.UserDeclineContract());
        // Closing counts as rejecting: it invokes the reject button's listeners, which decline the
        // contract.
        closeButton.onClick.AddListener(() => RejectBtn.onClick.Invoke());
        // The spin boxes get their limits and change listeners first. The offer values are then
        // applied to them again before the first UpdateGUI draws the demands.
        SetupNegotiationValueButtons();      
        OfferDurationBox.SetValue(negotiation.GetNegotiationData<StaffNegotiationDataHolder>().Duration.OfferValue, true);
        OfferSalaryBox.SetValue(negotiation.GetNegotiationData<StaffNegotiationDataHolder>().Salary.OfferValue, true);
        UpdateGUI();

        // The opening feedback depends on whether this is a renewal and on the negotiation's
        // starting mood.
        FeedbackText.text = NewNegotiationConfigs.GetInitialFeedbackString(
            renegotiation ? NegotiationType.StaffContractRenewal : NegotiationType.Staff,
            negotiation.Mood, false)
            .Replace("XXX", "TODO!");

    }

    /// <summary>
    /// Lowers MoodImg by 0.01 per frame until it is no higher than Mood mapped from 0..100 onto
    /// 0..1. For example, fill 0.80 with Mood 75 stops after about five steps, at or just below
    /// 0.75. The loop only lowers the bar, so a rise in mood leaves it as it is. The colours follow
    /// the same 1-minus-fill rule as the patience badges.
    /// </summary>
    IEnumerator LerpMoodChange()
    {
        while (MoodImg.fillAmount > Mathf.InverseLerp(0f, 100f, (float)negotiation.Mood))
        {
            MoodImg.fillAmount -= 0.01f;
            BadgeColorSettings.MoodColorGradientLight.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.TopLightGradient[0], BadgeColorSettings.MoodColorGradientLight.TopLightGradient[1], 1 - MoodImg.fillAmount);
            BadgeColorSettings.MoodColorGradientLight.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientLight.BackgroundGradient[1], 1 - MoodImg.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.TopLight.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.TopLightGradient[0], BadgeColorSettings.MoodColorGradientDark.TopLightGradient[1], 1 - MoodImg.fillAmount);
            BadgeColorSettings.MoodColorGradientDark.Background.color = Color.Lerp(BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[0], BadgeColorSettings.MoodColorGradientDark.BackgroundGradient[1], 1 - MoodImg.fillAmount);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    private void UpdateGUI()
    {
        StaffNegotiationDataHolder dataHolder = negotiation.GetNegotiationData<StaffNegotiationDataHolder>();
        // Stopping all coroutines first means repeated contract updates never run two mood lerps
        // at once.
        StopAllCoroutines();
        StartCoroutine(nameof(LerpMoodChange));
        
        // Before the first renegotiate click, the feedback set in InitializeNegotiation is kept.
        if (negotiatedOnce)
        { FeedbackText.text = negotiation.GetReactionString(); }
        // Picks the plural word only for demands above one: 2 shows Years, while 1 or 0 shows
        // Year.
        DemandDuration.text = dataHolder.Duration.DemandValue.ToString() + " " + SettingsService.GetLocalizedWord(dataHolder.Duration.DemandValue > decimal.One ? "Years" : "Year");
        DemandSalary.text = dataHolder.Salary.GetDemandString();
    }


    /// <summary>
    /// A maxValue or minValue of 0 leaves that limit of the box unchanged, so a real limit of 0
    /// cannot be set through this method. Each change casts the box value to int and then to
    /// decimal before passing it to the negotiation, which cuts off any fractional part.
    /// </summary>
    private void InitSpinBox(SpinBox box, NegotiationData data, int maxValue = 0, int minValue = 0)
    {
        box.SetValue(data.OfferValue, true);
        if (maxValue != 0) { box.MaxValueOption = SpinBox.MaxValueOptions.Custom; box.MaxValue = maxValue; }
        if (minValue != 0) { box.MinValue = minValue; }
        box.onValueChanged.AddListener((string x) => negotiation.SetAndUpdateNegotiationValue(data, (decimal)(int)box.GetCurrentValue()));
    }

    private void SetupNegotiationValueButtons()
    {
        StaffNegotiationDataHolder dataHolder = negotiation.GetNegotiationData<StaffNegotiationDataHolder>();
        // Duration runs from 1 up to maxPossibleDuration, or up to 1 when that is 0 or below; for
        // example, 3 gives 1..3. Salary keeps the box's own limits.
        InitSpinBox(OfferDurationBox, dataHolder.Duration, dataHolder.Duration.maxPossibleDuration <= 0 ? 1 : dataHolder.Duration.maxPossibleDuration, 1);
        InitSpinBox(OfferSalaryBox, dataHolder.Salary);        
    }
}
