/*
 * Loads the club negotiation tables from five JSON files when the component awakes, and exposes
 * them read-only along with two lookups over the salary categories. Awake runs the
 * deserialization, so the dictionaries are null until then, and the salary list holds only what
 * the inspector assigned. The salary lookups walk the category list in file order, and the last
 * entry supplies the overall salary ceiling.
 */
using System.Collections.Generic;
using UnityEngine;
using Enums.Club;

public class ClubNegotiationConfigs : MonoBehaviour
{
    #region Fields

    private Dictionary<int, int> _coachTeamLvlDifferenceToProbability;

    private Dictionary<FinancialPower, KeyValuePair<float, float>> _financialPowerToMultiplicator;

    private Dictionary<ChairmenType, float[]> _contractDurationData;

    private Dictionary<ChairmenType, float[]> _clubOptionData;

    //All files that will be deserialized
    private string _coachTeamLvlFileName = "CoachTeamLvlConfigData.Json";
    private string _financialPowerToMultiplicatorFileName = "FinancialPowerToMultiplicatorConfigData.Json";
    private string _slaryCategoryFileName = "CoachSalaryCategoryConfigData.Json";
    private string _contractDurationFileName = "ContractDurationConfigData.Json";
    private string _clubOptionFileName = "ClubOptionConfigData.Json";

    /// <summary>
    /// Assigned in the inspector, but Awake replaces it with the list read from the salary category
    /// file, so inspector values do not last past start-up.
    /// </summary>
    [SerializeField]
    private List<ClubNegotiationSalaryConfigObj> _salaryCategories;


    #endregion

    #region Properties

    public Dictionary<int, int> CoachTeamLvlDifferenceToProbability { get => _coachTeamLvlDifferenceToProbability; }

    public Dictionary<FinancialPower, KeyValuePair<float, float>> FinancialPowerToMultiplicator { get => _financialPowerToMultiplicator; }

    public Dictionary<ChairmenType, float[]> ContractDurationData { get => _contractDurationData; }

    public Dictionary<ChairmenType, float[]> ClubOptionData { get => _clubOptionData; }

    #endregion


    #region <color=orange> ------- MonoBehaviour ------- </color>

    private void Awake()
    {
        InititalizeClubNegotiationConfigs();
    }

    #endregion


    #region <color=green> --- Public Methods --- </color>

    /// <summary>
    /// Returns the first category in list order whose MaxAveragePower is at least the given value.
    /// With maxima of 50, 70 and 90, a strength of 65 gives the second category. A strength of 95
    /// matches none, so it is logged and null is returned.
    /// </summary>
    public ClubNegotiationSalaryConfigObj GetSalaryClassByStrengthValue(float strengthValue)
    {
        ClubNegotiationSalaryConfigObj salaryClass = null;

        for (int i = 0; i < _salaryCategories.Count; i++)
        {
            if (strengthValue <= _salaryCategories[i].MaxAveragePower)
            {
                salaryClass = _salaryCategories[i];
                break;
            }
        }

        if(salaryClass == null)
        {
            Debug.LogError("No Salary Category was hit with the Max Power Level of: " + strengthValue);
        }

        return salaryClass;
    }

    /// <summary>
    /// Reads the last category's MaxPossibleSalary, widened from int to decimal. The list must hold
    /// at least one entry, or indexing at Count - 1 fails.
    /// </summary>
    public decimal GetMaximumCoachSalary()
    {
        return _salaryCategories[_salaryCategories.Count - 1].MaxPossibleSalary;
    }

    #endregion


    #region <color=blue> --- Private --- </color>

    //Deserializing Config Objects
    private void InititalizeClubNegotiationConfigs()
    {
        // The five reads are independent of each other. Each field simply takes whatever the
        // helper returns for its file.
        _coachTeamLvlDifferenceToProbability = JsonClubNegotiationsDeserializationHelper.DeserializeData<Dictionary<int, int>>(_coachTeamLvlFileName);
        _financialPowerToMultiplicator = JsonClubNegotiationsDeserializationHelper.DeserializeData<Dictionary<FinancialPower, KeyValuePair<float, float>>>(_financialPowerToMultiplicatorFileName);
        _salaryCategories = JsonClubNegotiationsDeserializationHelper.DeserializeData<List<ClubNegotiationSalaryConfigObj>>(_slaryCategoryFileName);
        _contractDurationData = JsonClubNegotiationsDeserializationHelper.DeserializeData<Dictionary<ChairmenType, float[]>>(_contractDurationFileName);
        _clubOptionData = JsonClubNegotiationsDeserializationHelper.DeserializeData<Dictionary<ChairmenType, float[]>>(_clubOptionFileName);
    }

    #endregion
}

[System.Serializable]
public class ClubNegotiationSalaryConfigObj
{
    public int MaxAveragePower;

    public string DescriptionLocaKey;

    public int MinPossibleSalary;

    public int MaxPossibleSalary;
}
