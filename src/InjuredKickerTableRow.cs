/*
 * Fills one row of the medical table for a kicker who is injured or building back up. Init is the
 * single entry point: it checks the kicker's state, writes name, position, age, strength, injury,
 * start date, remaining days and status into the row's labels, and colors the border by position.
 * It then looks up the first club the user's club meets after the injury and build-up end. It
 * shows that club's name and a crest wired to open its sheet, or a dash with the crest hidden when
 * no such club is found.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InjuredKickerTableRow : MonoBehaviour
{
    [SerializeField]
    private Image RowBorder;
    [SerializeField]
    private TextMeshProUGUI NameText;
    [SerializeField]
    private TextMeshProUGUI PosText;
    [SerializeField]
    private TextMeshProUGUI AgeText;
    [SerializeField]
    private TextMeshProUGUI StrengthText;
    [SerializeField]
    private TextMeshProUGUI InjuryText;
    [SerializeField]
    private TextMeshProUGUI SinceText;
    [SerializeField]
    private TextMeshProUGUI RemDaysText;
    [SerializeField]
    private TextMeshProUGUI StatusText;
    [SerializeField]
    private TextMeshProUGUI FitAgainstText;
    [SerializeField]
    private CellComponentImage FitAgainstClubCrest;

    /// <summary>
    /// Set only after the state check passes, so a rejected row never holds a kicker.
    /// </summary>
    public Kicker AssignedKicker;

    public void Init(Kicker kicker)
    {
        // A kicker that is neither injured nor in build-up is logged and its row passed to
        // Pool.Destroy; the early return keeps the rest of Init off that released object.
        if (!kicker.Injured && !kicker.InBuildUp)
        {
            Debug.LogWarning("MedicalView: Tried to Initialize a row for a kicker without Injury", this);
            Pool.Destroy(gameObject);
            return;
        }

        AssignedKicker = kicker;

        RowBorder.color = GetColorFromKickerPosition(kicker.Position);
        NameText.text = kicker.GetFullFormattedName(true);
        PosText.text = SettingsService.GetLocalizedToken(kicker.Position.GetLocalizationKey());
        AgeText.text = kicker.Age.ToString();
        StrengthText.text = kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength);
        InjuryText.text = kicker.Injury.LocalizedInjuryName;
        SinceText.text = kicker.Injury.StartDate.ToString("d");
        // Counts build-up days as well, matching the build-up-inclusive end date used to find the
        // next opponent below.
        RemDaysText.text = kicker.Injury.RemainingDurationInDaysIncludingBuildUp.ToString();
        StatusText.text = SettingsService.GetLocalizedWord(kicker.InBuildUp ? "InBuildUp" : "Injured");

		Club firstEnemyAfterHealed = GetFirstEnemyAfterHealed(kicker);
		if(firstEnemyAfterHealed != null)
		{
			FitAgainstText.text = firstEnemyAfterHealed.Name;
			FitAgainstClubCrest.SetImage(SettingsService.Instance.CrestUtils.Logo(firstEnemyAfterHealed.ID));
			// In preview mode the crest stays visible but its button can't be clicked.
			FitAgainstClubCrest.GetComponent<Button>().interactable = !SettingsService.IsPreviewModeOn;
			GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(firstEnemyAfterHealed, FitAgainstClubCrest.GetComponent<Button>());
		}
		else
		{
			FitAgainstText.text = "-";
			FitAgainstClubCrest.gameObject.SetActive(false);
		}
	}
	
	private Club GetFirstEnemyAfterHealed(Kicker kicker)
	{
		Club user = GameManager.Instance.GetClubOfCurrentUser();		
		return NextMatchDataHelper.GetNextEnemyClub(user, kicker.Injury.EndDateIncludingBuildUp);
	}
	
	/// <summary>
	/// Maps each of the four positions to its GUI color; any other value falls through to black.
	/// </summary>
	private Color GetColorFromKickerPosition(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                return GameDesignData.Colors.GuiBase.Goalkeeper;

            case Kicker.Positions.Defense:
                return GameDesignData.Colors.GuiBase.Defense;

            case Kicker.Positions.Midfield:
                return GameDesignData.Colors.GuiBase.Midfield;

            case Kicker.Positions.Forward:
                return GameDesignData.Colors.GuiBase.Forward;
        }

        return Color.black;
    }
}
