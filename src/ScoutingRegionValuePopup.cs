/*
 * Shows one scouting region's cost, coverage, size, enthusiasm and chance, taken from design data
 * and from the game's current scouting areas, and explains each cell in a tooltip on request.
 * InitializePopup must run first: it wires both buttons to despawn the popup, binds the
 * localization, region value and tooltip delegates, and stores the canvas that tooltips need.
 * Enthusiasm and chance share one banding of values that picks both a word and one of five text
 * colors.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoutingRegionValuePopup : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
	public PopUpManager Manager { get; set; }

	public void InitializeGUI()
	{

	}

	public TextMeshProUGUI HeaderText;
	public TextMeshProUGUI CostValue;
	public TextMeshProUGUI CoverageValue;
	public TextMeshProUGUI SizeValue;
	public TextMeshProUGUI WorshipValue;
	public TextMeshProUGUI ChanceValue;
	public TextMeshProUGUI InfoText;
	public Button CloseButton;
	public Button OkayButton;
	public Color[] TextColors;

	private Transform uiCanvas;

	// delegates
	delegate string LocalizationDelegate(string key, LocalizationManager.Category category);
	delegate string RegionValueStringDelegate(float value);
	delegate void ShowToolTipDelegate(string displayText, Transform parentCanvas);

	LocalizationDelegate Localize;
	RegionValueStringDelegate GetRVString;
	ShowToolTipDelegate ShowToolTip;

	private enum CellType { Cost = 0, Coverage = 1, Size = 2, Worship = 3, Chance = 4}
	private CellType cell;

	/// <summary>
	/// Passing no canvas leaves uiCanvas null, which makes ShowDescriptionTooltip do nothing.
	/// </summary>
	public void InitializePopup(ScoutingArea.Area region, Transform tooltipCanvasParent = null)
    {
		CloseButton?.onClick.AddListener(delegate { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });
		OkayButton?.onClick.AddListener(delegate { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });

		Localize = SettingsService.Localization.GetLocalizedValue;
		GetRVString = GameManager.Instance.ScoutingMgr.MissionHandler.GetRegionValueString;
		ShowToolTip = GUIManager.Instance.ToolTip.ShowToolTip;
		uiCanvas = tooltipCanvasParent;

		SetTextFromRegionData(region);
	}

	private void SetTextFromRegionData(ScoutingArea.Area region)
    {
		ScoutingAreaData data = GameDesignData.Scouting.GetAreaData(region);
		// WesternAsia uses the key WestAsia; every other region uses its enum name as the
		// localization key.
		string regionStringKey = (data.Region == ScoutingArea.Area.WesternAsia) ? "WestAsia" : data.Region.ToString();
		string newInfoText = Localize("Scouting_RegionValuePopup_InfoText", LocalizationManager.Category.Phrases).Replace("XXX", Localize(regionStringKey, LocalizationManager.Category.Words));
		// XXX receives the localized region name and YYY the current coverage with a percent sign.
		newInfoText = newInfoText.Replace("YYY", GameManager.Instance.Data.ScoutingAreas[region].regionCoverage.ToString() + "%");
		InfoText.text = newInfoText;
		HeaderText?.SetText(Localize(regionStringKey, LocalizationManager.Category.Words));
		CostValue?.SetText(GUIUtilities.ConvertDecimalToStringNoCents((decimal)data.MonthlyCost));
		CoverageValue?.SetText(GameManager.Instance.Data.ScoutingAreas[region].regionCoverage.ToString() + "%");
		SizeValue?.SetText(GetRVString(data.Size));
		ChanceValue?.SetText(GetRVString(data.Potential));
		ChanceValue.color = GetColorBasedOnValue(data.Potential);
		WorshipValue?.SetText(GetEnthusiasmString(data.Worship));
		WorshipValue.color = GetColorBasedOnValue(data.Worship);
	}

	/// <summary>
	/// Bands: below 0.72 gives TextColors[0], 0.72 up to but excluding 0.9 gives [1], 0.9 to 1.1
	/// inclusive gives [2], above 1.1 up to 1.28 gives [3], anything else gives [4]; exactly 1.1
	/// lands in [2] because that branch is tested first. TextColors needs at least five entries.
	/// </summary>
	private Color GetColorBasedOnValue(float value)
    {
		if (value < 0.72f)
		{
			return TextColors[0];
		}
		else if (value >= 0.72f && value < 0.9f)
		{
			return TextColors[1];
		}
		else if (value >= 0.9f && value <= 1.1f)
		{
			return TextColors[2];
		}
		else if (value >= 1.1f && value <= 1.28f)
		{
			return TextColors[3];
		}
		else
		{
			return TextColors[4];
		}
	}

	/// <summary>
	/// Uses the same thresholds as GetColorBasedOnValue, so a value's word and color fall in the
	/// same band; e.g. 1.2 gives High and TextColors[3].
	/// </summary>
	public string GetEnthusiasmString(float value)
    {
		if (value < 0.72f)
		{
			return SettingsService.GetLocalizedText("VeryLow", LocalizationManager.Category.Words);
		}
		else if(value >= 0.72f && value < 0.9f)
        {
			return SettingsService.GetLocalizedText("Low", LocalizationManager.Category.Words);
		}
		else if (value >= 0.9f && value <= 1.1f)
		{
			return SettingsService.GetLocalizedText("Medium", LocalizationManager.Category.Words);
		}
		else if (value >= 1.1f && value <= 1.28f)
		{
			return SettingsService.GetLocalizedText("High", LocalizationManager.Category.Words);
		}
		else
        {
			return SettingsService.GetLocalizedText("VeryHigh", LocalizationManager.Category.Words);
		}
	}

	/// <summary>
	/// Casts cellNum to CellType, so 0 is Cost, 1 Coverage, 2 Size, 3 Worship and 4 Chance; any
	/// other number logs an error instead of showing a tooltip.
	/// </summary>
	public void ShowDescriptionTooltip(int cellNum)
	{
		if (uiCanvas)
		{
			cell = (CellType)cellNum;
			LocalizationManager.Category category = LocalizationManager.Category.Phrases;

			switch (cell)
			{
				case CellType.Cost:
					ShowToolTip(Localize("Scouting_RegionValuePopup_DescriptionTooltip_RegionCost", category), uiCanvas);
					break;
				case CellType.Coverage:
					ShowToolTip(Localize("Scouting_RegionValuePopup_DescriptionTooltip_RegionCoverage", category), uiCanvas);
					break;
				case CellType.Size:
					ShowToolTip(Localize("Scouting_RegionValuePopup_DescriptionTooltip_RegionSize", category), uiCanvas);
					break;
				case CellType.Worship:
					ShowToolTip(Localize("Scouting_RegionValuePopup_DescriptionTooltip_RegionWorship", category), uiCanvas);
					break;
				case CellType.Chance:
					ShowToolTip(Localize("Scouting_RegionValuePopup_DescriptionTooltip_RegionChance", category), uiCanvas);
					break;
				default:
					Debug.LogError(this + ": Integer does not correspond to any CellType value. Index out of range. Check cells in 'ScoutingRegionValuePopup prefab.'");
					break;
			}
		}
	}

	/// <summary>
	/// Hides the tooltip even when none was shown because no canvas was set.
	/// </summary>
	public void HideDescriptionTooltip()
	{
		GUIManager.Instance.ToolTip.HideToolTip();
	}
}
