/*
 * Displays one youth kicker in the squad table. Init stores the kicker and wires the row button to
 * open the youth data sheet popup for it. It then fills the position, name, age, flag, strength
 * and talent, and clones a hidden template into skill icons. UpdateYKSeats shows the seat
 * checkmarks and pre-contract text from the current user's youth manager, and the border is
 * coloured by position. UpdateYKSeats reads the kicker stored by Init, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class YouthSquadTableRow : MonoBehaviour
{
    [SerializeField]
    private Button RowButton;

    [SerializeField]
    private CellComponentText MainPosText;
    [SerializeField]
    private Image KickerPortrait;
    [SerializeField]
    private TextMeshProUGUI KickerName;
    [SerializeField]
    private CellComponentText Age;
    [SerializeField]
    private CellComponentFlag Nationality;
    [SerializeField]
    private CellComponentText KickerStrength;
    [SerializeField]
    private CellComponentTalent KickerTalent;
    [SerializeField]
    private Transform KickerSkillContainer;
    [SerializeField]
    private GameObject SkillTemplate;
    [SerializeField]
    private GameObject AcademyCheckMark;
    [SerializeField]
    private GameObject MentorCheckMark;
    [SerializeField]
    private CellComponentText PreContract;
    [SerializeField]
    private Image BorderRecolorable;

    private Kicker savedKicker;

    public void Init(Kicker k, Club userClub) {

        savedKicker = k;

        // Clearing listeners first stops repeated Init calls from stacking several popup handlers
        // on one button.
        RowButton.onClick.RemoveAllListeners();
        RowButton.onClick.AddListener(() => {
            var popUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.YouthDataSheetPopUp).GetComponent<YouthDataSheetPopUp>();
            popUp.Init(k, userClub);
            // The popup gets a reference back to this row.
            popUp.owningRow = this;
        });

        MainPosText.SetText(SettingsService.GetLocalizedToken(k.newPosition.GetLocalizationKey()));
        
        KickerName.text = k.GetFullFormattedName(true);

        Age.SetText(k.Age);
        Nationality.SetFlag(k.NativeCountry);
        KickerStrength.SetText(k.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));
        KickerTalent.SetTalent(k.Talent, false);

        // The template stays hidden; each clone is activated on its own.
        SkillTemplate.SetActive(false);

        // Merits are added first and flaws after them, all in the same container, so merits come
        // first in the icon order.
        foreach (int i in k.Skills.GetAllMerits()) {
            SkillIcon instantiatedSkillIcon = Instantiate(SkillTemplate, KickerSkillContainer).GetComponent<SkillIcon>();
            instantiatedSkillIcon.gameObject.SetActive(true);
            instantiatedSkillIcon.InitKickerSkillIcon(i, k.Skills.GetSkill(i).LocalizedSkillName);
        }

        foreach (int i in k.Skills.GetAllFlaws()) {
            SkillIcon instantiatedSkillIcon = Instantiate(SkillTemplate, KickerSkillContainer).GetComponent<SkillIcon>();
            instantiatedSkillIcon.gameObject.SetActive(true);
            instantiatedSkillIcon.InitKickerSkillIcon(i, k.Skills.GetSkill(i).LocalizedSkillName);
        }

        UpdateYKSeats();

        BorderRecolorable.color = GetColorFromKickerPosition(k.Position);
    }

    /// <summary>
    /// Public and separate from Init, so the seat and contract display can be refreshed without
    /// rebuilding the row.
    /// </summary>
    public void UpdateYKSeats() {
        YouthKickerManager ykm = GameManager.Instance.GetClubOfCurrentUser().GetYouthKickerManager();

        AcademyCheckMark.SetActive(ykm.IsAssignedToAcademySeat(savedKicker));
        MentorCheckMark.SetActive(ykm.IsAssignedToMentoringSeat(savedKicker));

        // With a pre-contract, the salary is rounded to a whole number by decimal.Round (to even
        // on .5) and followed by a per-year token. Otherwise a localized no-contract word is
        // shown.
        PreContract.SetText(ykm.HasPreliminaryContract(savedKicker) ? GUIUtilities.ConvertDecimalToStringNoCents(decimal.Round(savedKicker.GetCurrentContract().Salary)) + " " + SettingsService.GetLocalizedToken("PerAnno") : SettingsService.GetLocalizedWord("Youth_NoPreContract"));
    }

    private Color GetColorFromKickerPosition(Kicker.Positions pos) {
        switch (pos) {
            case Kicker.Positions.Goalkeeper:
                return GameDesignData.Colors.GuiBase.Goalkeeper;
            case Kicker.Positions.Defense:
                return GameDesignData.Colors.GuiBase.Defense;
            case Kicker.Positions.Midfield:
                return GameDesignData.Colors.GuiBase.Midfield;
            case Kicker.Positions.Forward:
                return GameDesignData.Colors.GuiBase.Forward;
            default:
                // Positions other than the four listed give a black border.
                return Color.black;
        }
    }
}
