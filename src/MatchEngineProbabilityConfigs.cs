/*
 * Holds six probability configs as serialized fields and loads each from its JSON file in Awake.
 */
using UnityEngine;

public class MatchEngineProbabilityConfigs : MonoBehaviour
{
    [Space]
    public KickerSkillsConfig KickerSkillsConfig;

    [Space] 
    public KickerTraitsConfig KickerTraitsConfig;
  
    [Space] 
    public TrainingAchievementsConfig TrainingAchievementsConfig;
    
    [Space]
    public MatchSegmentsConfig MatchSectionsConfig;
    
    [Space]
    public KeyValuesConfig KeyValuesConfig;

    [Space] 
    public TacticalSettingsConfig TacticalSettingsConfig;

    private void Awake()
    {
        InitializeConfigs();
    }

    /// <summary>
    /// Can be called again after Awake; each call reloads every config in this order and replaces
    /// its serialized values.
    /// </summary>
    public void InitializeConfigs()
    {
        KickerSkillsConfig.LoadJsonData();
        KickerTraitsConfig.LoadJsonData();
        TrainingAchievementsConfig.LoadJsonData();
        MatchSectionsConfig.LoadJsonData();
        KeyValuesConfig.LoadJsonData();
        TacticalSettingsConfig.LoadJsonData();
   }
}
