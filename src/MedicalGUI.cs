/*
 * Builds the medical screen: a table of the user's injured kickers sorted by position, a table of
 * medical notifications newest first, and the facility label with its configuration button.
 * InitializeGUI sets up the facility and builds both tables; UpdateGUI releases the rows held in
 * injRows and notRows and rebuilds them. Each row builder turns on its empty-state text when its
 * source list is empty. An inspector flag can first injure kickers at random for testing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class MedicalGUI : MonoBehaviour
{
#region Editor fields
    [Header("Injured Kickers")]
    public Transform TableContent_IK;
    public InjuredKickerTableRow CellTemplate;
    public GameObject NoInjuriesTextObj;
    [Header("Medical Notifications")]
    public Transform TableContent_MN;
    public MedicalNotificationTableRow NotificationTemplate;
    public GameObject NoNotificationsTextObj;
    [Header("Facility")]
    public TextMeshProUGUI BuildingText;
    public Button BuildingConfigButton;
    public GameObject BuildingConfigPopUp;
    /// <summary>
    /// Number of injure-then-heal rounds run when the debug flag below is set.
    /// </summary>
    [SerializeField] private int DEBUG_SIMULATION_COUNT = 2;
    [Space]
    public Color InjuryTextColor;
    public Color DurationTextColor;
    public Color HealedTextColor;
    public Color BuildUpTextColor;
    [Space]
    public Color[] AlternatingColors;
    [Header("Debug")] [SerializeField] private bool DEBUG_SIMULATE_INJURIES_ON_GUI_INIT = false;
#endregion
#region unitylifecycle
#endregion
#region methods
    public void InitializeGUI()
    {
        if (DEBUG_SIMULATE_INJURIES_ON_GUI_INIT)
        {
            // Each round gives every user kicker a random injury, then removes an injury from each
            // kicker with a chance of one half.
            for (int i = 0; i < DEBUG_SIMULATION_COUNT; i++)
            {
                foreach (Kicker k in GameManager.Instance.GetClubOfCurrentUser().Kickers)
                    InjuryManager.Instance.AddRandomInjuryToKicker(k, null, true, true, true);

                foreach (Kicker k in GameManager.Instance.GetClubOfCurrentUser().Kickers)
                {
                    if (UnityEngine.Random.Range(0f, 1f) < .5f)
                    {
                        InjuryManager.Instance.RemoveInjuryFromKicker(k, false, true);
                    }
                }
            }
            Debug.LogError("WARNING! " + this.ToString() + " run a simulation of injuries. Some kicker have been injured for debugging purposes. Make sure to turn off the DEBUG bool in MedicalView.prefab!", this);
        }

        // Both empty-state texts start hidden; the row builders turn them on only for an empty
        // list.
        NoInjuriesTextObj.SetActive(false);
        NoNotificationsTextObj.SetActive(false);

        SetupBuildingsConfig();
        CreateInjuredKickerRows();
        CreateNotificationRows();
    }
    public void UpdateGUI()
    {
        if (injRows.Count > 0)
            for (int i = 0; i < injRows.Count; i++)
                Pool.Destroy(injRows[i]);
        injRows.Clear();

        if (notRows.Count > 0)
            for (int i = 0; i < notRows.Count; i++)
                Pool.Destroy(notRows[i]);
        notRows.Clear();

        // The empty-state texts are hidden again and only switched on by the row builders when
        // their list is still empty.
        NoInjuriesTextObj.SetActive(false);
        NoNotificationsTextObj.SetActive(false);
        CreateInjuredKickerRows();
        CreateNotificationRows();
    }

    private void SetupBuildingsConfig()
    {
        string campusName = SettingsService.GetLocalizedWord(GameManager.Instance.StadiumMgr.UserStadium.GetCurrentHospitalStage().GetBuildingData().BuildingLocaKey);

        // XXX in the localized label becomes the campus name, wrapped in a TextMeshPro color tag
        // built from HealedTextColor's hex value.
        BuildingText.text = SettingsService.GetLocalizedWord("MedicalFacilityX").Replace("XXX", "<color=#" + ColorUtility.ToHtmlStringRGB(HealedTextColor) + ">" + campusName + "</color>");
        // The button opens the building configurator popup set up for the stadium's hospital
        // building.
        BuildingConfigButton.onClick.AddListener( () =>
        {
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.BuildingConfiguratorPopUp).GetComponent<StadiumConfigurationGUI>().SetUpBuildingPopUp(GameManager.Instance.StadiumMgr.UserStadium.Buildings[StadiumSpace.Stadium.BuildingID.Hospital]);
        });
    }
    private void CreateInjuredKickerRows()
    {
        List<Kicker> injList = InjuryManager.Instance.GetAllInjuredUserKickers().Keys.ToList();
        if (injList.Count <= 0)
        {
            NoInjuriesTextObj.SetActive(true);
            return;
        }
        // Rows are ordered by the integer value of each kicker's position, smallest first.
        injList = injList.OrderBy(k => (int)k.Position).ToList();

        foreach (var k in injList)
        {
            InjuredKickerTableRow r = Instantiate(CellTemplate, TableContent_IK);
            r.Init(k);

            // The spec sheet button gets the whole sorted list plus this kicker's index, so
            // browsing from a row follows table order.
            GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(injList, injList.IndexOf(k), r.gameObject.GetComponent<Button>());

            injRows.Add(r.gameObject);
        }
    }
    private void CreateNotificationRows()
    {
        if (InjuryManager.Instance.NotificationList.Count <= 0)
        {
            NoNotificationsTextObj.SetActive(true);
            return;
        }

        List<MedicalNotification> notList = new List<MedicalNotification>();
        // Newest notifications come first.
        notList.AddRange(InjuryManager.Instance.NotificationList.OrderByDescending(x => x.NotificationDate).ToList());

        foreach (var n in notList)
        {
            MedicalNotificationTableRow r = Instantiate(NotificationTemplate, TableContent_MN);
            r.Init(n.NotificationDate, BuildNotification(n));
            // Even indices use AlternatingColors[0] and odd ones AlternatingColors[1]: rows 0, 1
            // and 2 get colors 0, 1 and 0. The array needs at least two entries.
            r.SetBackgroundColor(notList.IndexOf(n) % 2 == 0 ? AlternatingColors[0] : AlternatingColors[1]);

            notRows.Add(r.gameObject);
        }
    }

    private string BuildNotification(MedicalNotification n)
    {
        string msg;

        // Notifications refer to kickers by KickerID, which indexes the game data's kicker
        // collection.
        Kicker kicker = GameManager.Instance.Data.Kickers[n.KickerID];

        switch (n.NotificationType)
        {
            case Enums.Medicine.MessageType.Injured:
                // Injured notifications must carry InjuryID and InjuryCause; reading .Value of an
                // empty nullable throws InvalidOperationException.
                var injury = GameDesignData.Medicine.GetInjuryByType(n.InjuryID.Value);
                // WWW becomes the bold name, XXX the min-max duration, YYY the localized duration
                // unit and ZZZ the injury name, each colored by its field.
                msg =
                        SettingsService.GetLocalizedText("Injury_NotificationMessage", LocalizationManager.Category.Phrases)
                            .Replace("WWW", "<b>" + kicker.GetFullFormattedName(true) + "</b>")
                            .Replace("XXX", "<color=#" + ColorUtility.ToHtmlStringRGB(DurationTextColor) + ">" + injury.MinDuration + "-" + injury.MaxDuration + "</color>")
                            .Replace("YYY", "<color=#" + ColorUtility.ToHtmlStringRGB(DurationTextColor) + ">" + SettingsService.GetLocalizedWord(injury.DurationIn.ToString()) + "</color>")
                            .Replace("ZZZ", "<color=#" + ColorUtility.ToHtmlStringRGB(InjuryTextColor) + ">" + injury.LocalizedInjuryName + "</color>");
                // Cause keys count from 1: cause value 0 looks up "Injury_Cause1".
                msg += " (" + SettingsService.GetLocalizedWord("Injury_Cause" + ((int)n.InjuryCause.Value + 1).ToString()) + ")";
                break;

            case Enums.Medicine.MessageType.Healed:
                // Healed and build-up texts get only the raw hex value at HTMLCOL, so the
                // localized template supplies the color tag around it.
                string h = ColorUtility.ToHtmlStringRGB(HealedTextColor);
                msg =
                        SettingsService.GetLocalizedText("Injury_NotificationMessage_Healed", LocalizationManager.Category.Phrases)
                            .Replace("WWW", "<b>" + kicker.GetFullFormattedName(true) + "</b>")
                            .Replace("HTMLCOL", h);
                break;

            case Enums.Medicine.MessageType.BuildUp:
                string b = ColorUtility.ToHtmlStringRGB(BuildUpTextColor);
                msg =
                        SettingsService.GetLocalizedText("Injury_NotificationMessage_BuildUp", LocalizationManager.Category.Phrases)
                            .Replace("WWW", "<b>" + kicker.GetFullFormattedName(true) + "</b>")
                            .Replace("HTMLCOL", b);
                break;

            case Enums.Medicine.MessageType.Invalid:
                // The Invalid type returns fixed English text instead of a localized template.
                msg = "Invalidity notifications not implemented!";
                break;

            default:
                // Any other type yields an empty message.
                msg = "";
                break;
        }

        return msg;
    }
#endregion
#region privateHelpers
    /// <summary>
    /// Spawned row objects, kept so UpdateGUI can release them before rebuilding.
    /// </summary>
    private List<GameObject> injRows = new List<GameObject>();
    private List<GameObject> notRows = new List<GameObject>();
#endregion
}
