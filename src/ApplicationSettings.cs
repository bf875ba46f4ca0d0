/*
 * Stores audio, display, language, theme and tactic-board options in Unity PlayerPrefs, with one
 * key constant and a Get/Set pair per option. Most setters only write PlayerPrefs; SetQualityLevel
 * also applies the level right away. At startup, RestorePreferences reads most stored values and
 * writes them back, which saves defaults for missing keys and re-clamps volumes. It then applies
 * the stored resolution and fullscreen mode together through ResolutionHandler. SavePlayerPrefs
 * flushes the written values to disk with PlayerPrefs.Save.
 */
using UnityEngine;

public class ApplicationSettings
{
    /// <summary>
    /// The suffixes do not always match how the key is stored: the volume keys here are written and
    /// read with the PlayerPrefs float calls.
    /// </summary>
    public const string ACTIVE_MUSIC_INT = "music_isActive";
    public const string ACTIVE_SOUND_INT = "sound_isActive";
    public const string ACTIVE_TACTICBOARDSOUND_INT = "tacticBoardSound_isActive";
    public const string MASTER_VOLUME_INT = "volume_master";
    public const string MUSIC_VOLUME_INT = "volume_music";
    public const string SOUNDFX_VOLUME_INT = "volume_sound";
    public const string TACTICBOARDSOUND_VOLUME_FLOAT = "volume_TacticBoardSound";

    /// <summary>
    /// Stored as the integer value of the FullScreenMode enum, not as a flag.
    /// </summary>
    public const string FULLSCREEN_INT = "Screenmanager Fullscreen mode";
    public const string RESOLUTION_WIDTH_INT = "Screenmanager Resolution Width";
    public const string RESOLUTION_HEIGHT_INT = "Screenmanager Resolution Height";
    public const string QUALITYLEVEL_INT = "UnityGraphicsQuality";
    public const string DISPLAY_INT = "UnitySelectMonitor";
    public const string REFRESHRATE_INT = "screenHz";
    public const string LANGUAGE_STR = "language";
    public const string MouseSpeed_INT = "mouseSpeed";

    public const string COLORTHEME = "colorTheme";
    public const string UNFOCUSMUTE = "unfocusMute";

    public const string TACTICBOARD_SIMULATION_SPEED_FLOAT = "TacticBoardSimulationSpeed";
    public const string TACTICBOARD_PLAYBACK_SIZE_FLOAT = "TacticBoardPlaybackSize";
    /// <summary>
    /// These two flags are written with SetFloat as 1f or 0f and read back with GetFloat.
    /// </summary>
    public const string TACTICBOARD_SHOW_PORTRAITS_INT = "TacticBoardShowPortraits";
    public const string TACTICBOARD_SHOW_ENEMIES_INT = "TacticBoardShowEnemies";




    /// <summary>
    /// Each getter-then-setter pair writes a value for its key, so a missing key gets its default
    /// stored. For example, an unset music volume reads 1 and is saved as 1, while an unset
    /// simulation speed reads 0f and is saved as 0f.
    /// </summary>
    public void RestorePreferences()
    {
        // set custom preferences
        SetUnfocusMute(GetUnfocusMute());
        SetTacticBoardSimulationSpeed(GetTacticBoardSimulationSpeed());
        SetMusicIsActive(GetMusicIsActive());
        SetSoundIsActive(GetSoundIsActive());
        SetTacticBoardSoundIsActive(GetTacticBoardSoundIsActive());
        SetTacticBoardSoundVolume(GetTacticBoardSoundVolume());
        SetMasterVolume(GetMasterVolume());
        SetMusicVolume(GetMusicVolume());
        SetSFXVolume(GetSFXVolume());
        // With no stored key this reads 0, which is cast to the FullScreenMode member with value
        // 0.
        SetFullScreenMode(GetFullScreenMode());
        // Stores the resolution before ResolutionHandler applies it; for a first run the values
        // come from Screen.currentResolution.
        SetResolution(GetResolution());
        // because fullscreen mode and resolution can not be set independently and this function is only called when the game starts
        ResolutionHandler.SetResolution(GetResolution(), GetFullScreenMode());
        // Applies the quality level immediately through QualitySettings; a missing key gives level
        // 0.
        SetQualityLevel(GetQualityLevel());
        // Only stores the monitor index; nothing here switches the display.
        SetDisplay(GetDisplay());
        SetColorTheme(GetColorTheme());
        SetLanguage(GetLanguage());
        // currently we don't have a setting for selecting the frame rate, we use displays max by default
        // SetResolution uses refreshRate too.
    }

    public void SetTacticBoardSimulationSpeed(float value)
    {
        PlayerPrefs.SetFloat(TACTICBOARD_SIMULATION_SPEED_FLOAT, value);
    }

    public float GetTacticBoardSimulationSpeed()
    {
        return PlayerPrefs.GetFloat(TACTICBOARD_SIMULATION_SPEED_FLOAT);
    }

    public void SetTacticBoardPlaybackSize(float value)
    {
        PlayerPrefs.SetFloat(TACTICBOARD_PLAYBACK_SIZE_FLOAT, value);
    }

    public float GetTacticBoardPlaybackSize()
    {
        return PlayerPrefs.GetFloat(TACTICBOARD_PLAYBACK_SIZE_FLOAT);
    }

    public void SetTacticBoardShowPortraits(bool value)
    {
        // Maps true to 1f and false to 0f.
        PlayerPrefs.SetFloat(TACTICBOARD_SHOW_PORTRAITS_INT, (float)(value ? 1 : 0));
    }

    public bool GetTacticBoardShowPortraits()
    {
        // Needs an exact 1f; a missing key (0f) or any other stored value reads as false.
        if(PlayerPrefs.GetFloat(TACTICBOARD_SHOW_PORTRAITS_INT) == 1f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetTacticBoardShowEnemies(bool value)
    {
        PlayerPrefs.SetFloat(TACTICBOARD_SHOW_ENEMIES_INT, (float)(value ? 1 : 0));
    }

    public bool GetTacticBoardShowEnemies()
    {
        if (PlayerPrefs.GetFloat(TACTICBOARD_SHOW_ENEMIES_INT) == 1f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetQualityLevel(int quality)
    {
        PlayerPrefs.SetInt(QUALITYLEVEL_INT, quality);
        QualitySettings.SetQualityLevel(quality);
    }

    public int GetQualityLevel()
    {
        return PlayerPrefs.GetInt(QUALITYLEVEL_INT);
    }

    public void SetDisplay(int index)
    {
        PlayerPrefs.SetInt(DISPLAY_INT, index);
    }

    public int GetDisplay()
    {
        return PlayerPrefs.GetInt(DISPLAY_INT);
    }

    public void SetFullScreenMode(FullScreenMode fullscreen)
    {
        // Convert.ToInt32 turns the enum into its underlying integer for SetInt.
        PlayerPrefs.SetInt(FULLSCREEN_INT, System.Convert.ToInt32(fullscreen));
    }

    public FullScreenMode GetFullScreenMode()
    {
        // Casts the stored integer straight back to the enum, without checking that it matches a
        // defined member.
        return (FullScreenMode)PlayerPrefs.GetInt(FULLSCREEN_INT);
    }

    public void SetSoundIsActive(bool active)
    {
        PlayerPrefs.SetInt(ACTIVE_SOUND_INT, active ? 1 : 0);
    }

    public bool GetSoundIsActive()
    {
        // The default 1 makes sound count as active when the key was never written; any stored
        // value other than 1 is false.
        return PlayerPrefs.GetInt(ACTIVE_SOUND_INT, 1) == 1;
    }

    public void SetTacticBoardSoundIsActive(bool active)
    {
        PlayerPrefs.SetInt(ACTIVE_TACTICBOARDSOUND_INT, active ? 1 : 0);
    }

    public bool GetTacticBoardSoundIsActive()
    {
        // default 1 (true)
        return PlayerPrefs.GetInt(ACTIVE_TACTICBOARDSOUND_INT, 1) == 1;
    }

    public void SetTacticBoardSoundVolume(float volume)
    {
        // Clamps to [0.0001, 1] before storing, so 0 is saved as 0.0001 and 1.5 as 1. The lower
        // bound is never exactly zero.
        volume = Mathf.Clamp(volume, 0.0001f, 1);
        PlayerPrefs.SetFloat(TACTICBOARDSOUND_VOLUME_FLOAT, volume);
    }

    public void SetMusicIsActive(bool active)
    {
        PlayerPrefs.SetInt(ACTIVE_MUSIC_INT, active ? 1 : 0);
    }

    public bool GetMusicIsActive()
    {
        return PlayerPrefs.GetInt(ACTIVE_MUSIC_INT, 1) == 1;
    }

    public void SetMusicVolume(float volume)
    {
        volume = Mathf.Clamp(volume, 0.0001f, 1);
        PlayerPrefs.SetFloat(MUSIC_VOLUME_INT, volume);
    }

    public bool GetUnfocusMute()
    {
        // Muting on focus loss is on by default when the key is missing.
        return PlayerPrefs.GetInt(UNFOCUSMUTE, 1) == 1;
    }

    public void SetUnfocusMute(bool mute)
    {
        PlayerPrefs.SetInt(UNFOCUSMUTE, mute ? 1 : 0);
    }


    public void SetColorTheme(int colorTheme)
    {
        PlayerPrefs.SetInt(COLORTHEME, colorTheme);
    }

    public void SetSFXVolume(float volume)
    {
        volume = Mathf.Clamp(volume, 0.0001f, 1);
        PlayerPrefs.SetFloat(SOUNDFX_VOLUME_INT, volume);
    }

    public void SetMasterVolume(float volume)
    {
        volume = Mathf.Clamp(volume, 0.0001f, 1);
        PlayerPrefs.SetFloat(MASTER_VOLUME_INT, volume);
    }

    public float GetMusicVolume()
    {
        // The volume getters clamp again, so a value written to the key elsewhere still reads
        // inside [0.0001, 1]. A missing key yields full volume 1.
        return Mathf.Clamp(PlayerPrefs.GetFloat(MUSIC_VOLUME_INT, 1), 0.0001f, 1);
    }

    public float GetSFXVolume()
    {
        return Mathf.Clamp(PlayerPrefs.GetFloat(SOUNDFX_VOLUME_INT, 1), 0.0001f, 1);
    }

    public float GetTacticBoardSoundVolume()
    {
        return Mathf.Clamp(PlayerPrefs.GetFloat(TACTICBOARDSOUND_VOLUME_FLOAT, 1), 0.0001f, 1);
    }

    public float GetMasterVolume()
    {
        return Mathf.Clamp(PlayerPrefs.GetFloat(MASTER_VOLUME_INT, 1), 0.0001f, 1);
    }

    public int GetColorTheme()
    {
        // A missing key gives theme 0.
        return PlayerPrefs.GetInt(COLORTHEME);
    }

    public void SetLanguage(string language)
    {
        PlayerPrefs.SetString(LANGUAGE_STR, language);
    }

    public string GetLanguage()
    {
        return PlayerPrefs.GetString(LANGUAGE_STR);
    }

    public void SetResolution(Resolution currentResolution)
    {
        PlayerPrefs.SetInt(RESOLUTION_WIDTH_INT, currentResolution.width);
        PlayerPrefs.SetInt(RESOLUTION_HEIGHT_INT, currentResolution.height);
        // The refresh rate is stored with the resolution and used by
        // ResolutionHandler.SetResolution during RestorePreferences.
        PlayerPrefs.SetInt(REFRESHRATE_INT, currentResolution.refreshRate);
    }

    public Resolution GetResolution()
    {
        // Each field falls back to the current screen on its own. If only the width was stored,
        // height and refresh rate still come from Screen.currentResolution.
        return new Resolution
        {
            width = PlayerPrefs.GetInt(RESOLUTION_WIDTH_INT, Screen.currentResolution.width),
            height = PlayerPrefs.GetInt(RESOLUTION_HEIGHT_INT, Screen.currentResolution.height),
            refreshRate = PlayerPrefs.GetInt(REFRESHRATE_INT, Screen.currentResolution.refreshRate)
        };
    }

    public void SavePlayerPrefs()
    {
        // Flushes all pending PlayerPrefs writes to disk.
        PlayerPrefs.Save();
    }
}
