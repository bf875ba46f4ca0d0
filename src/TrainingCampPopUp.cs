/*
 * Shows one training camp's details and lets the user set duration, food, freedom and control on
 * sliders, then books the camp through a confirmation dialog and the finance purchase check.
 * InitializePopup registers listeners that all write into one shared TrainingCampUserSettings
 * instance. It then sets the sliders from the user's stored booking or from the Inspector
 * defaults, and these assignments trigger the listeners that fill the labels and the price.
 * Booking runs OkayButton → confirmation → PerformPurchaseCheck → finance pop-up → success action,
 * which stores the settings on the current user, sets the camp dates and closes the pop-up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.EventSystems;

public class TrainingCampPopUp : MonoBehaviour, IPopUp
{
    [Header("Parameters")]
    public int MinDaysPreSeason = 0;
    public int MaxDaysPreSeason = 0;
    [Space]
    public int MinDaysWinterBreak = 0;
    public int MaxDaysWinterBreak = 0;
    [Space]
    public int DefaultDuration = 5;
    public TrainingCampManager.CampFoodStates DefaultFoodState = TrainingCampManager.CampFoodStates.Healthy;
    public TrainingCampManager.CampFreedomStates DefaultFreedomState = TrainingCampManager.CampFreedomStates.Sandman;
    public TrainingCampManager.CampControlStates DefaultControlState = TrainingCampManager.CampControlStates.LongLeash;

    [Header("References")]
    public TextMeshProUGUI HeaderText = null;
    public TextMeshProUGUI DescriptionText = null;

    public TextMeshProUGUI ConditionText = null;
    public TextMeshProUGUI FocusText = null;
    public TextMeshProUGUI SpecialityText = null;

    [Space]
    public TextMeshProUGUI DurationText = null;
    public Slider DurationSlider = null;
    public TextMeshProUGUI DurationSliderValueText = null;

    [Space]
    public TextMeshProUGUI FoodText = null;
    public Slider FoodSlider = null;
    public TextMeshProUGUI FoodSliderValueText = null;

    [Space]
    public TextMeshProUGUI FreedomText = null;
    public Slider FreedomSlider = null;
    public TextMeshProUGUI FreedomSliderValueText = null;

    [Space]
    public TextMeshProUGUI ControlText = null;
    public Slider ControlSlider = null;
    public TextMeshProUGUI ControlSliderValueText = null;

    [Space]
    public TextMeshProUGUI InfoText = null;
    public Button CloseButton = null;
    public Button OkayButton = null;
    public TextMeshProUGUI OkayButtonText = null;

    [Space]
    public GameObject AlreadySelectedInfoObject = null;
    public TextMeshProUGUI AlreadySelectedInfoText = null;

    [Space]
    public GameObject CurrentCampInfoObject = null;
    public TextMeshProUGUI CurrentCampInfoText = null;

    [Space]
    [SerializeField] private Image regionImage;
    [Space]
    [SerializeField] private List<Sprite> regionSprites = new List<Sprite>();

    public Image RegionImage { get => regionImage; set => regionImage = value; }
    public List<Sprite> RegionSprites { get => regionSprites; set => regionSprites = value; }
    public PopUpManager Manager { get; set; }

    /// <summary>
    /// The camp this pop-up was opened for. It is compared by reference with the manager's current
    /// camp to choose which info message to show.
    /// </summary>
    private TrainingCamp clickedCamp;

    /// <summary>
    /// Joined with the enum member name to form a localization key, e.g. FoodLocaPrefix plus
    /// Healthy gives TrainingCamp_FoodStates_Healthy.
    /// </summary>
    private string FoodLocaPrefix = "TrainingCamp_FoodStates_";
    private string FreedomLocaPrefix = "TrainingCamp_FreedomStates_";
    private string ControlLocaPrefix = "TrainingCamp_ControlStates_";

    public void InitializeGUI()
    {

    }

    /// <summary>
    /// Each call adds another set of button and slider listeners, so it is meant to run once per
    /// spawned pop-up.
    /// </summary>
    public void InitializePopup(TrainingCamp camp, bool isWinterBreak = false, UnityEngine.Events.UnityAction additionalSuccessAction = null)
    {
        // Captured by every listener below and by the booking callback, so slider changes build up
        // the exact settings that PerformPurchaseCheck later books.
        TrainingCampUserSettings tempSettings = new TrainingCampUserSettings();
        clickedCamp = camp;
        tempSettings.SelectedTrainingCamp = clickedCamp;

        // The camp ID is used as a list index, so RegionSprites needs one sprite per camp ID in
        // enum order.
        regionImage.overrideSprite = regionSprites[(int)camp.CampID];

        // additionalSuccessAction runs on close only when the manager has a current camp, so
        // closing without any booking skips it.
        CloseButton?.onClick.AddListener(() =>
        {
            // Update main training screen info if the camp was already booked before
            if (additionalSuccessAction != null && GameManager.Instance.TrainingCampMgr.CurrentCamp != null)
            {
                additionalSuccessAction();
            }
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });

        // Cancel in the confirmation dialog is a no-op and leaves the pop-up open.
        OkayButton?.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedWord("TrainingCamp_BookingConfirmationTitle"), SettingsService.GetLocalizedPhrase("TrainingCamp_BookingConfirmation"), () =>
            {
                PerformPurchaseCheck(tempSettings);
            }, () => { }, PopUpManager.DisplayOption.None);
        });

        HeaderText.text = SettingsService.GetLocalizedText(clickedCamp.CampLocaKey);

        DescriptionText.text = SettingsService.GetLocalizedText(clickedCamp.CampDescriptionLocaKey, LocalizationManager.Category.Phrases);

        ConditionText.text = clickedCamp.LocalizedCampCondition;
        FocusText.text = clickedCamp.LocalizedCampFocus;
        SpecialityText.text = clickedCamp.LocalizedSpeciality;

        Func<string, LocalizationManager.Category, string> localize = SettingsService.GetLocalizedText;

        DurationSlider.onValueChanged.AddListener(x =>
        {
            tempSettings.Duration = (int)x;
            // The singular key is used only for exactly one day, e.g. 1 gives "1 Day" and 5 gives
            // "5 Days" after localization.
            DurationSliderValueText.text = tempSettings.Duration + " " + localize(tempSettings.Duration > 1 ? "Days" : "Day", LocalizationManager.Category.Words);
            // The cost depends only on duration, so only this listener refreshes the price on the
            // OK button.
            UpdateOkayButtonText(CalculateCampCost(tempSettings));
        });

        FoodSlider.onValueChanged.AddListener(x =>
        {
            // The float slider value is truncated to int before the enum cast, so sliders for
            // enums need whole-number steps.
            tempSettings.FoodType = (TrainingCampManager.CampFoodStates)(int)x;
            FoodSliderValueText.text = localize(FoodLocaPrefix + tempSettings.FoodType.ToString(), LocalizationManager.Category.Words);
        });

        FreedomSlider.onValueChanged.AddListener(x =>
        {
            tempSettings.FreedomType = (TrainingCampManager.CampFreedomStates)(int)x;
            FreedomSliderValueText.text = localize(FreedomLocaPrefix + tempSettings.FreedomType.ToString(), LocalizationManager.Category.Words);
        });

        ControlSlider.onValueChanged.AddListener(x =>
        {
            tempSettings.ControlType = (TrainingCampManager.CampControlStates)(int)x;
            ControlSliderValueText.text = localize(ControlLocaPrefix + tempSettings.ControlType.ToString(), LocalizationManager.Category.Words);
        });

        // Set before the values below so the slider clamps them to its range, e.g. a stored 10-day
        // booking opened during winter break shows 7.
        DurationSlider.maxValue = isWinterBreak ? 7 : 15;

        // Select already chosen training camp for current user
        if (GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings.CampWasSelected)
        {
            var campSettings = GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings;
            DurationSlider.value = campSettings.Duration;
            FoodSlider.value = (int)campSettings.FoodType;
            FreedomSlider.value = (int)campSettings.FreedomType;
            ControlSlider.value = (int)campSettings.ControlType;
        }
        else // Select default slider values
        {
            DurationSlider.value = DefaultDuration;
            FoodSlider.value = (int)DefaultFoodState;
            FreedomSlider.value = (int)DefaultFreedomState;
            ControlSlider.value = (int)DefaultControlState;
        }

        UpdatePopUpInteractability();
    }

    /// <summary>
    /// Locks every input once the current user has booked a camp, and unlocks them otherwise.
    /// Passing false for showInfoMessage suppresses only the other-camp message; the current-camp
    /// message is still updated.
    /// </summary>
    private void UpdatePopUpInteractability(bool showInfoMessage = true)
    {
        // Determine if the current user has already selected a training camp
        var campSettings = GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings;
        DurationSlider.interactable = !campSettings.CampWasSelected;
        FoodSlider.interactable = !campSettings.CampWasSelected;
        FreedomSlider.interactable = !campSettings.CampWasSelected;
        ControlSlider.interactable = !campSettings.CampWasSelected;
        OkayButton.interactable = !campSettings.CampWasSelected;
        // Hides the OK button's parent object, not just the button, so the whole booking area
        // disappears after booking.
        OkayButton.transform.parent.gameObject.SetActive(!campSettings.CampWasSelected);

        // When this pop-up shows the current camp, the current-camp text appears. Otherwise the
        // already-selected text names the booked camp on a second line.
        if (clickedCamp == GameManager.Instance.TrainingCampMgr.CurrentCamp)
        {
            CurrentCampInfoObject.SetActive(campSettings.CampWasSelected);
            CurrentCampInfoText.text = campSettings.CampWasSelected ? SettingsService.GetLocalizedText("TrainingCamp_AlreadySelectedCurrentCamp", LocalizationManager.Category.Phrases) : "";
        }
        else if (showInfoMessage)
        {
            AlreadySelectedInfoObject.SetActive(campSettings.CampWasSelected);
            AlreadySelectedInfoText.text = campSettings.CampWasSelected ? SettingsService.GetLocalizedText("TrainingCamp_AlreadySelected", LocalizationManager.Category.Phrases) + "\n(" + SettingsService.GetLocalizedText(campSettings.SelectedTrainingCamp.CampLocaKey) + ")" : "";
        }
    }

    private void UpdateOkayButtonText(float campCost)
    {
        // Replaces the XXX placeholder with the cost rounded to whole units. decimal.Round uses
        // banker's rounding, so 1234.5 becomes 1234 and 1235.5 becomes 1236.
        OkayButtonText.text = SettingsService.GetLocalizedText("TrainingCamp_BookForAmount", LocalizationManager.Category.Phrases).Replace("XXX", GUIUtilities.ConvertDecimalToStringNoCents(decimal.Round((decimal)campCost)));
        // Rebuilding both layouts immediately lets the button resize to the new text in the same
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(OkayButton.gameObject.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(OkayButtonText.gameObject.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Multiplies the weekly price per player by the duration in weeks and by the squad size. The
    /// 7f keeps the division in float, so 5 days counts as 0.714 weeks instead of 0. Example: price
    /// 700, 5 days and 25 players give 700 × 5/7 × 25 = 12500.
    /// </summary>
    public float CalculateCampCost(TrainingCampUserSettings tcUserSettings)
    {
        int playersCount = GameManager.Instance.GetClubOfCurrentUser().Kickers.Count;

        return tcUserSettings.SelectedTrainingCamp.Price * (tcUserSettings.Duration / 7f) * playersCount;
    }

    /// <summary>
    /// Uses the same formula with explicit inputs. A negative kickerCount (the default is -1) falls
    /// back to the current club's squad size, while 0 gives a cost of 0.
    /// </summary>
    public float CalculateCampCost(TrainingCamp camp, int duration, int kickerCount = -1)
    {
        return (camp.Price * (duration / 7f) * (kickerCount >= 0 ? kickerCount : GameManager.Instance.GetClubOfCurrentUser().Kickers.Count));
    }

    /// <summary>
    /// Database writes from the purchase flow are batched. Collection starts just before the
    /// finance check, and both the success action and the second callback given for the credit and
    /// overdraft outcomes stop it and run the queries.
    /// </summary>
    private void PerformPurchaseCheck(TrainingCampUserSettings tcUserSettings)
    {
        // (Number of players) * (Price for one week) * (Number of weeks) = Cost of camp
        float campCost = CalculateCampCost(tcUserSettings);

        // Marks the settings as booked, makes this tempSettings instance the user's stored
        // settings and sets the camp dates from today for Duration days. It then locks the UI,
        // flushes the queries and closes through the close listener.
        var purchaseSuccessAction = new System.Action(() =>
                                    {
                                        // Set camp settings as current users camp settings
                                        tcUserSettings.CampWasSelected = true;
                                        GameManager.Instance.GetCurrentUser().userSettings.TrainingCampSettings = tcUserSettings;

                                        GameManager.Instance.TrainingCampMgr.SetTrainingCampDates(new CalDate(GameManager.Instance.Calendar.GetCurrentDate()), tcUserSettings.Duration);
                                        // False keeps the other-camp message hidden, since the
                                        // booked camp is the one this pop-up shows.
                                        UpdatePopUpInteractability(false);

                                        // Stop collecting and execute DB queries
                                        GameManager.Instance.StopDBCollectAndExecuteQueries();

                                        // Invoking onClick runs the close listener from
                                        // InitializePopup, which may call additionalSuccessAction
                                        // and then despawns the pop-up.
                                        CloseButton.onClick.Invoke();
                                    });

        // End collecting DB queries
        var noUpdatesCallback = new System.Action(() => GameManager.Instance.StopDBCollectAndExecuteQueries());

        // The amount is rounded the same way as the OK button text, so the charged sum matches the
        // displayed one.
        FinancesPurchaseCheckData fData = new FinancesPurchaseCheckData("TrainingCamp_AccountStatement", decimal.Round((decimal)campCost), FinanceManager.BookingType.Club);
        fData.AddData(FinanceManager.Purchase.Possible, purchaseSuccessAction, null);
        fData.AddData(FinanceManager.Purchase.WithCredit, purchaseSuccessAction, noUpdatesCallback);
        fData.AddData(FinanceManager.Purchase.WithOverdraft, purchaseSuccessAction, noUpdatesCallback);
        fData.AddData(FinanceManager.Purchase.ViolateOverdraft, purchaseSuccessAction, noUpdatesCallback);

        // Start collecting DB queries
        GameManager.Instance.StartDBCollectQueries();

        GameManager.Instance.Finances.CheckPurchaseWithPopUp(decimal.Round((decimal)campCost), fData);
    }

}
