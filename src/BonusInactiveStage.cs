/*
 * Fills two cost labels for a building: monthly staff cost and monthly operating cost, each a
 * localized caption, a colon and a whole-number amount. Setup stores the building, writes the
 * labels, then forces a layout rebuild so the group resizes to the new text. UpdateCostValues
 * reads the stored building, so setup must run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using StadiumSpace;

public class BonusInactiveStage : MonoBehaviour {

    [Header("GUI Texts")]
    [Space(5)]
    public TextMeshProUGUI MonthlyStaffCostTxt;
    public TextMeshProUGUI MonthlyOperatingCostTxt;
    public RectTransform LayoutGroup;

    [Header("Localization")]
    [Space(5)]
    public String MonthlyStaffCostLocaKey;
    public String MonthlyOperatingCostLocaKey;

    Building curBuilding;

    void Start () {
		
	}

    public void SetupInactiveStageBonus(Building building)
    {
        curBuilding = building;
        UpdateCostValues();
        LayoutRebuilder.ForceRebuildLayoutImmediate(LayoutGroup);
    }

    public void UpdateCostValues()
    {
        StaffConfigs staffConfig = GameDesignData.Staff;

        if (MonthlyStaffCostTxt != null)
        {
            MonthlyStaffCostTxt.text = SettingsService.GetLocalizedText(MonthlyStaffCostLocaKey, LocalizationManager.Category.Words) + ": ";
            // Staff cost is the flat salary sum from the staff config times the building's
            // additional staff count, e.g. 300 × 4 = 1200.
            int monthlySalaryAdditionalStaff = staffConfig.Data.AdditionalStaffSalaryFixSum * StaffConfigs.GetAdditionalStaffCount(curBuilding);
            MonthlyStaffCostTxt.text += GUIUtilities.ConvertDecimalToString(monthlySalaryAdditionalStaff, 0);
        }

        if (MonthlyOperatingCostTxt != null)
        {
            MonthlyOperatingCostTxt.text = SettingsService.GetLocalizedText(MonthlyOperatingCostLocaKey, LocalizationManager.Category.Words) + ": ";
            // Passing the current stage as both bounds skips the upgrade loop, so only the base
            // term is shown.
            MonthlyOperatingCostTxt.text += GUIUtilities.ConvertDecimalToString(CalculateOperatingCost(curBuilding, curBuilding.CurrentStage, curBuilding.CurrentStage), 0);
        }
    }

    public int CalculateOperatingCost(Building building, int curStage, int maxUpgradedStage)
    {
        int operatingCost;

        BuildingsConfigContainer configContainer = building.ConfigContainer;

        // Returns -1 as an error marker when the stage range is reversed.
        if (curStage > maxUpgradedStage)
        {
            Debug.LogError("Error: Current building stage can't be greater than max upgraded stage!");
            return -1;
        }

        // The base term is the construction cost of the building's current-stage config divided by
        // 250 with integer truncation, e.g. 50000 / 250 = 200.
        operatingCost = configContainer.GetBuildingConfig<BuildingConfig>(building.CurrentStage).ConstructionCost / 250;

        if (curStage < maxUpgradedStage)
        {
            // Each stage above curStage up to maxUpgradedStage adds its own construction cost /
            // 2500, e.g. stages costing 30000 and 20000 add 12 + 8 = 20.
            for (int i = maxUpgradedStage; i > curStage; i--)
            {
                operatingCost += configContainer.GetBuildingConfig<BuildingConfig>(i).ConstructionCost / 2500;
            }
        }

        return operatingCost;
    }
}
