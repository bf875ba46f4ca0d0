/*
 * Stores the default audio volumes, resolution, screen mode, language, display, quality level and
 * color preset as an editable asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DefaultSettings", menuName = "Anstoss/Settings/BaseSettings")]
public class DefaultSettings : ScriptableObject
{
    public float MasterVolume;
    public float MusicVolume;
    public float SoundFXVolume;
    public float TacticBoardAudioVolume;

    public int ResolutionWidth;
    public int ResolutionHeight;
    public int ResolutionRefreshRate;

    public FullScreenMode FullScreenMode;
    public LocalizationManager.Languages Language;

    public int Display;
    public int QualityLevel;

    public GUIColors.ColorPreset ColorPreset;

    /// <summary>
    /// Packs the three stored resolution fields into a new Unity Resolution value on every call.
    /// </summary>
    public Resolution GetResolution()
    {
        return new Resolution()
        {
            width = ResolutionWidth,
            height = ResolutionHeight,
            refreshRate = ResolutionRefreshRate
        };
    }
}
