using UnityEngine;

/// <summary>
/// Developer switches for testing. BypassSettings turns every switch off without changing the
/// stored values.
/// </summary>
[CreateAssetMenu(fileName = "DEVELOPERSETTINGS", menuName = "Anstoss/_DeveloperSettings")]
public class DeveloperSettings : ScriptableObject
{
    public enum DevSetting
    {
        BypassTransferMarketKI,
    }

    [Header("SETTINGS")]
    [Space(5)]
    [Tooltip("Ignores all settings without changing them")]
    public bool BypassSettings;

    [Tooltip("True: skips the Transfer Calculations. Kickers stay in their Clubs")]
    [Space(10)]
    public bool BypassTransferMarketKI;

    /// <summary>
    /// Left empty; no setup is done when the asset is enabled.
    /// </summary>
    public void OnEnable()
    {

    }

    public void AllOn()
    {
        BypassTransferMarketKI = true;
    }

    public void AllOff()
    {
        BypassTransferMarketKI = false;
    }

    /// <summary>
    /// Returns the specified setting from Developersettings element, unless the global bypass is on then every setting return false
    /// </summary>
    public static bool GetDevSetting(DevSetting settingType)
    {
        // Reads the shared instance from GameDesignData, not the asset this method happens to be
        // called on.
        DeveloperSettings settings = GameDesignData.DevSettings;
        bool returnValue = false;

        //if global bypass is true all settings are off / false
        if (settings.BypassSettings)
        {
            return returnValue;
        }

        switch (settingType)
        {
            case DevSetting.BypassTransferMarketKI:
                returnValue = settings.BypassTransferMarketKI;
                break;
        }

        return returnValue;
    }

}
