namespace DorlaRen
{
    /// <summary>
    /// Shortcuts for development code. SettingsService.Awake sets settingsService to the instance
    /// that survives scene loads.
    /// </summary>
    public static class Dev
    {
        public static SettingsService settingsService;
    }
}
