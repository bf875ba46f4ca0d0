/*
 * A static helper that builds the list of screen resolutions offered to the player and applies the
 * chosen one. GetSupportedResolutions fills the shared supportedResolutions array, which
 * GetSupportedResolutionsAsString and GetCurrentResolutionPositionInResolutionsList then read, so
 * it must be called first. SetResolution keeps the chosen mode in currentResolution and hands it
 * to Screen.SetResolution.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ResolutionHandler
{
    private static Resolution currentResolution;
    private static Resolution[] supportedResolutions;
    private static double allowedAspectRatioDeviation = 0.02;

    public static Resolution[] GetSupportedResolutions(FullScreenMode fullScreenMode)
    {
        supportedResolutions = GetResolutions().ToArray();
        return supportedResolutions;
    }

    /// <summary>
    /// Tries three tiers in turn: modes matching a fixed aspect ratio list, then modes matching the
    /// selected display's rendering ratio, then four fixed 60 Hz modes. The refresh rate must
    /// exceed 58, so 59 Hz and 60 Hz pass. Mathf.Approximately is very tight: 1366x768 (about
    /// 1.7786) does not count as 16:9 (about 1.7778).
    /// </summary>
    private static List<Resolution> GetResolutions()
    {
        List<Resolution> resolutions = new List<Resolution>();
        // Looked up before any tier runs, so the stored display index must be valid even when the
        // second tier is never reached.
        Display display = Display.displays[SettingsService.AppSettings.GetDisplay()];
        List<float> aspectRatios = new List<float> { 16f / 9f, 16f / 10f, 4f / 3f, 5f / 3f };
        Resolution[] availableResolutions = Screen.resolutions;

        foreach (var resolution in availableResolutions)
        {
            float ratio = (float)resolution.width / (float)resolution.height;
            foreach (var aspectRatio in aspectRatios)
            {
                if (Mathf.Approximately(ratio, aspectRatio) && resolution.refreshRate > 58)
                    resolutions.Add(resolution);
            }
        }

        // fall back to the aspect ratio of the display
        if (resolutions.Count <= 0)
        {
            foreach (var resolution in availableResolutions)
            {
                if (Mathf.Approximately((float)resolution.width / (float)resolution.height, (float)display.renderingWidth / (float)display.renderingHeight) && resolution.refreshRate > 58)
                    resolutions.Add(resolution);
            }
        }

        // fall back to common resolutions
        if (resolutions.Count <= 0)
        {
            // These are added without checking Screen.resolutions, so they may include modes the
            // display does not report.
            resolutions.Add(new Resolution { width = 1280, height = 720, refreshRate = 60 });
            resolutions.Add(new Resolution { width = 1920, height = 1080, refreshRate = 60 });
            resolutions.Add(new Resolution { width = 2560, height = 1440, refreshRate = 60 });
            resolutions.Add(new Resolution { width = 3840, height = 2160, refreshRate = 60 });
        }

        return resolutions;
    }

    private static List<Resolution> LimitSupportedResolutions()
    {
        List<Resolution> resolutions = new List<Resolution>();
        int displayIndex = SettingsService.AppSettings.GetDisplay();
        Display display = GetConnectedDisplays()[displayIndex];
        double displayRatio = Math.Round((double)display.systemWidth / (double)display.systemHeight, 2);

        foreach (var resolution in Screen.resolutions)
        {
            if (Math.Round((double)((float)resolution.width / (float)resolution.height), 2) % displayRatio <= allowedAspectRatioDeviation && resolution.refreshRate > 58)
                resolutions.Add(resolution);
        }

        return resolutions;
    }

    public static List<string> GetSupportedResolutionsAsString()
    {
        List<string> resolutionStrings = new List<string>();
        // Reads the array filled by GetSupportedResolutions; before that call it is null and the
        // loop throws.
        foreach (var resolution in supportedResolutions)
        {
            Debug.Log("Supported Resolution" + resolution.ToString());
            resolutionStrings.Add(resolution.ToString());
        }
        return resolutionStrings;
    }

    public static int GetCurrentResolutionPositionInResolutionsList()
    {
        // Stays 99 when no entry equals currentResolution, for example before SetResolution or
        // when only the refresh rate differs. If several entries match, the last index wins.
        int position = 99;
        for (int i = 0; i < supportedResolutions.Length; i++)
        {
            if (supportedResolutions[i].Equals(currentResolution))
            {
                Debug.Log("CURRENT RESOLUTION IS: " + currentResolution.ToString() + " Selected Dropdown is: " + supportedResolutions[i].ToString());
                position = i;
            }
        }
        return position;
    }

    public static Display[] GetConnectedDisplays()
    {
        return Display.displays;
    }

    public static Display GetMainDisplay()
    {
        return Display.main;
    }

    public static void SetResolution(Resolution rez, FullScreenMode fullscreen)
    {
        currentResolution = rez;
        ApplyResolution(currentResolution.width, currentResolution.height, fullscreen, currentResolution.refreshRate);
    }

    private static void ApplyResolution(int Width, int Height, FullScreenMode fullscreen, int Hz)
    {
        // Writes the same values back into currentResolution, so GetCurrentResolution reports
        // exactly what was requested from Screen.
        currentResolution.width = Width;
        currentResolution.height = Height;
        currentResolution.refreshRate = Hz;
        Screen.SetResolution(Width, Height, fullscreen, Hz);
    }

    public static Resolution GetCurrentResolution()
    {
        return currentResolution;
    }

    public static string[] GetQualityLevels()
    {
        return QualitySettings.names;
    }
}
