using UnityEngine.UI;
using TMPro;

/// <summary>
/// GUI elements of the building overview.
/// </summary>
[System.Serializable]
public struct BuildingsGUI
{
    /// <summary>
    /// Serializable, so these UI references show up in the Unity inspector when used as a
    /// serialized field.
    /// </summary>
    public Button BtnPreviousBuilding;
    public Button BtnNextBuilding;
    public TextMeshProUGUI TxtSelectedBuilding;
    public TextMeshProUGUI TxtQualityValue;
    public TextMeshProUGUI TxtBuildingEffect;
    public Button BtnUpgrade;
    public Button BtnRenovate;
}

/// <summary>
/// GUI elements of the building renovation view.
/// </summary>
[System.Serializable]
public struct BuildingsRenovateGUI
{
    /// <summary>
    /// Unlike BuildingsUpgradeGUI, this view has no stage buttons.
    /// </summary>
    public TextMeshProUGUI TxtQualityValue;
    public TextMeshProUGUI TxtCostValue;
    public TextMeshProUGUI TxtDurationValue;
    public Button BtnRenovate;
    public Button BtnCancel;
}

/// <summary>
/// GUI elements of the building upgrade view.
/// </summary>
[System.Serializable]
public struct BuildingsUpgradeGUI
{
    public Button BtnPreviousStage;
    public Button BtnNextStage;
    public TextMeshProUGUI TxtStageValue;
    public TextMeshProUGUI TxtCostValue;
    public TextMeshProUGUI TxtDuration;
    public Button BtnUpgrade;
    public Button BtnCancel;
}
