using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayStyleSettingList", menuName = "Anstoss/Tactics/Play Style Setting List Object")]
public class PlayStyleSettingList : ScriptableObject
{
    /// <summary> Setting list for all PlayStyleDefaultValues. Armed with a new Playstyle ID, a new entry must be created. </summary>
    public List<PlayStyleSetting> PlayStylePresetSettings;

    /// <summary>
    /// Lazily built from the preset list and kept until EmptyDefaultPlayStyles clears it.
    /// </summary>
    private Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle> DefaultPlayStyles;
    

    public void InitDefaultPlayStyles()
    {
        // Rebuilds from scratch; a repeated PlayStyleType in the preset list makes Add throw.
        DefaultPlayStyles = new Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle>();
        foreach (PlayStyleSetting pred in PlayStylePresetSettings)
        {
            Enums.Tactics.PlayStyle.ID id = pred.PlayStyleType;
            PlayStyle loadPlayStyle = new PlayStyle(id);
            loadPlayStyle.LoadDefaultValues();
            DefaultPlayStyles.Add(pred.PlayStyleType, loadPlayStyle);
        }
    }

    private Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle> GetAllDefaultPlayStyles()
    {
        if (DefaultPlayStyles == null)
            InitDefaultPlayStyles();

        return DefaultPlayStyles;
    }

    public PlayStyle GetDefaultPlayStyle(Enums.Tactics.PlayStyle.ID playStyleType)
    {
        // Throws KeyNotFoundException for a play style with no preset entry.
        return GetAllDefaultPlayStyles()[playStyleType];
    }

    /// <summary> Delete Dictionary content because DefaultPlayStyleConfigs are referenced by Scriptobjects, which does not retain changes </summary>
    public void EmptyDefaultPlayStyle()
    {
        // Setting this to null forces the next lookup to rebuild the defaults.
        DefaultPlayStyles = null;
    }
}
