/*
 * Color palette asset for the UI. It stores light and dark start-menu colors, theme-independent
 * font colors, and colors for tables, positions, line-up states, position malus levels and league
 * standings. The theme-dependent getters read the color theme from SettingsService.AppSettings on
 * every call and fall back to dark colors for unknown values. GetQualificationColor for a league
 * and table position checks hard-coded qualification spots first. It then asks
 * PromotionAndRelegationGetter and maps that result through the enum overload.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "GUI Color Palette", menuName = "Anstoss/Colors/GUIColorPalette")]
public class GUIColors : ScriptableObject
{
    #region LIGHT_THEME_COLORS

    [Header("Startmenu Colors Light")]
    public Color StartMenuTextColorBase;
    public Color StartMenuTextColorHover;
    public Color StartMenuTextColorClicked;
    public Color ButtonColorBase;
    public Color HeaderColorBase;
    public Color WindowColorBase;
    public Color StartMenuIconColorBase;
    public Color StartMenuIconColorHover;
    public Color StartMenuIconColorDeactive;

    #endregion LIGHT_THEME_COLORS
    #region DARK_THEME_COLORS

    /// <summary>
    /// Dark counterparts of the light start-menu colors; of these, the getters below choose only
    /// the window and header colors by theme.
    /// </summary>
    [Header("Startmenu Colors Dark")]
    public Color StartMenuTextColorBaseDark;
    public Color StartMenuTextColorHoverDark;
    public Color StartMenuTextColorClickedDark;
    public Color ButtonColorBaseDark;
    public Color HeaderColorBaseDark;
    public Color WindowColorBaseDark;

    #endregion DARK_THEME_COLORS
    #region FONT_COLORS_THEME_INDIPENDENT

    [Header("Font Colors For Theme Switching")]
    public Color TextOnDarkColor;
    public Color TextOnLightColor;
    public Color TextCustomColor;
    public Color TextDeactiveColor;

    #endregion FONT_COLORS_THEME_INDIPENDENT
    #region OTHER_COLORS

    [Header("Detail Colors")]
    public Color RedDetail;
    public Color GreenDetail;

    [Header("Ingame Text Colors")]
    public Color InGameTextColorBase;
    public Color InGameTextColorTable;
    public Color InGameTextColorUnfulfilledLicenses;
    public Color InGameTextColorFulfilledLicenses;

    [Header("Table Row Colors")]
    public Color DarkGreen;
    public Color BrightGreen;
    public Color Blue;
    public Color DarkBlue;
    public Color BrightRed;
    public Color DarkRed;
    public Color Gray;

    [Header("Kicker Position Colors")]
    public Color Goalkeeper;
    public Color Defense;
    public Color Midfield;
    public Color Forward;

    [Header("Kicker Training Bar Color")]
    public Color Yellow;

    [Header("Kicker LineUp Status Color")]
    public Color OnField;
    public Color Bench;
    public Color Reserve;
    public Color Unavailable;

    [Header("Kicker Position Preference Malus Color")]
    public Color NoMalus;
    public Color LowMalus;
    public Color MediumMalus;
    public Color HighMalus;

    [Header("League Table Colors")]
    public Color Promotion;
    public Color PromotionPlayOff;
    public Color RelegationPlayOff;
    public Color Relegation;

    public Color CLQualification;
    public Color ELQualification;
    public Color ELQualificationPlayOff;


    /// <summary>
    /// Maps each position to its line group: goalkeeper, the three back positions, the nine
    /// wing-back and midfield positions, or the three forward positions; any other value, such as
    /// None, throws.
    /// </summary>
    public Color GetPositionColor(Kicker.NewPositions positions)
    {
        switch (positions)
        {
            case Kicker.NewPositions.GK:
                return Goalkeeper;

            case Kicker.NewPositions.LB:
            case Kicker.NewPositions.CB:
            case Kicker.NewPositions.RB:
                return Defense;

            case Kicker.NewPositions.LWB:
            case Kicker.NewPositions.CDM:
            case Kicker.NewPositions.RWB:
            case Kicker.NewPositions.LM:
            case Kicker.NewPositions.CM:
            case Kicker.NewPositions.RM:
            case Kicker.NewPositions.LAM:
            case Kicker.NewPositions.CAM:
            case Kicker.NewPositions.RAM:
                return Midfield;

            case Kicker.NewPositions.LW:
            case Kicker.NewPositions.CF:
            case Kicker.NewPositions.RW:
                return Forward;

            default:
                throw new Exception("The new Position attribute of Kicker was not set correctly.");
        }
    }

    /// <summary>
    /// Determines a qualification colour depending on the 'clearified' value.
    /// </summary>
    /// <param name="qualification">E.g. Promotion.</param>
    /// <returns>The <see cref="Color"/>.</returns>
    public Color GetQualificationColor(Qualification qualification)
    {
        // Any value other than the four listed returns Color.clear, which is fully transparent.
        switch (qualification)
        {
            case Qualification.Promotion:
                return Promotion;

            case Qualification.PromotionPlayOff:
                return PromotionPlayOff;

            case Qualification.RelegationPlayOff:
                return RelegationPlayOff;

            case Qualification.Relegation:
                return Relegation;
        }

        return Color.clear;
    }

    /// <summary>
    /// Checks run in order: the league with ID 34, then the first leagues of four countries looked
    /// up by name, then the general promotion and relegation rule. A position that a special case
    /// does not list falls through to the next check. Example: a league with ID 34 at position 6
    /// still goes through the country checks before reaching the fallback.
    /// </summary>
    public Color GetQualificationColor(LeaguesV2.ILeague league, int position)
    {
        if (league.ID == 34)
        {
            if (position == 0 || position == 1 || position == 2 || position == 3)
            {
                return CLQualification;
            }

            if (position == 4)
            {
                return ELQualification;
            }

            if (position == 5)
            {
                return ELQualificationPlayOff;
            }
        }

        // Country IDs are looked up by name on every call, even when the league belongs to none of
        // these countries.
        var englandID = GameManager.Instance.GetCountryIDByName("England");
        var franceID = GameManager.Instance.GetCountryIDByName("Frankreich");
        var italyID = GameManager.Instance.GetCountryIDByName("Italien");
        var spainID = GameManager.Instance.GetCountryIDByName("Spanien");

        // Only first leagues of these countries get fixed spots; lower leagues go straight to the
        // fallback. In this first case position 5 is not listed and falls through.
        if (league.CountryID == englandID && league.Type == RulesStore.LeagueID.FirstLeague)
        {
            if (position == 0 || position == 1 || position == 2 || position == 3)
            {
                return CLQualification;
            }
            else if (position == 4)
            {
                return ELQualification;
            }
        }

        // Positions 0 and 1 give CLQualification, 2 gives ELQualification, and 3 and 4 give
        // ELQualificationPlayOff. Example: position 3 returns ELQualificationPlayOff, while
        // position 7 falls through.
        if (league.CountryID == franceID && league.Type == RulesStore.LeagueID.FirstLeague)
        {
            if (position == 0 || position == 1)
            {
                return CLQualification;
            }
            else if (position == 2)
            {
                return ELQualification;
            }
            else if (position == 3 || position == 4)
            {
                return ELQualificationPlayOff;
            }
        }

        // This block and the next use the same spots as league 34: 0 to 3 CLQualification, 4
        // ELQualification, 5 ELQualificationPlayOff.
        if (league.CountryID == italyID && league.Type == RulesStore.LeagueID.FirstLeague)
        {
            if (position == 0 || position == 1 || position == 2 || position == 3)
            {
                return CLQualification;
            }
            else if (position == 4)
            {
                return ELQualification;
            }
            else if (position == 5)
            {
                return ELQualificationPlayOff;
            }
        }

        if (league.CountryID == spainID && league.Type == RulesStore.LeagueID.FirstLeague)
        {
            if (position == 0 || position == 1 || position == 2 || position == 3)
            {
                return CLQualification;
            }
            else if (position == 4)
            {
                return ELQualification;
            }
            else if (position == 5)
            {
                return ELQualificationPlayOff;
            }
        }

        // Every unmatched case ends here, including a listed league at a position it does not
        // name, and is turned into a color by the enum overload.
        var promoOrReleg = PromotionAndRelegationGetter.GetQualification(league, position);

        return GetQualificationColor(promoOrReleg);
    }

    #endregion OTHER_COLORS

    #region COLOR_TO_APP_SETTINGS_LINKING
    // colors will link to app settings color theme

    public enum ColorPreset
    {
        Dark = 0,
        Bright = 1
    }
    /// <summary>
    /// Equals the number of ColorPreset members.
    /// </summary>
    public static int ColorPresetCount = 2;

    public enum FontColorStyle
    {
        Default = 0,
        OnDark,
        OnLight,
        Custom,
        Deactive
    }

    /// <summary>
    /// Returns the base window color according to
    /// the active color theme.
    /// </summary>
    /// <returns></returns>
    public Color GetBaseWindowColor()
    {
        // The stored theme int is cast to ColorPreset; a value that is neither 0 nor 1 falls back
        // to the dark color, as in the other theme getters.
        switch ((ColorPreset)SettingsService.AppSettings.GetColorTheme())
        {
            case ColorPreset.Dark: return WindowColorBaseDark;
            case ColorPreset.Bright: return WindowColorBase;
            default: return WindowColorBaseDark;
        }
    }
    /// <summary>
    /// Returns the header color according to
    /// the active color theme.
    /// </summary>
    /// <returns></returns>
    public Color GetHeaderColor()
    {
        switch ((ColorPreset)SettingsService.AppSettings.GetColorTheme())
        {
            case ColorPreset.Dark: return HeaderColorBaseDark;
            case ColorPreset.Bright: return HeaderColorBase;
            default: return HeaderColorBaseDark;
        }
    }
    /// <summary>
    /// Returns font color according to the chosen preset.
    /// Default is what ever color the font will have when it spawns
    /// onto any window as a function of the chosen color system (equal to DarkColor or BrightColor).
    /// </summary>
    /// <param name="colorStyle"></param>
    /// <returns></returns>
    public Color GetFontColor(FontColorStyle colorStyle)
    {
        switch (colorStyle)
        {
            // Only Default depends on the active theme; an undefined style value returns
            // TextOnDarkColor.
            case FontColorStyle.Default: return GetDefaultTextColor();
            case FontColorStyle.OnDark: return TextOnDarkColor;
            case FontColorStyle.OnLight: return TextOnLightColor;
            case FontColorStyle.Custom: return TextCustomColor;
            case FontColorStyle.Deactive: return TextDeactiveColor;
            default: return TextOnDarkColor;
        }

    }
    /// <summary>
    /// Return Default Color of Text of whatever color system is chosen.
    /// </summary>
    /// <returns></returns>
    private Color GetDefaultTextColor()
    {
        switch ((ColorPreset)SettingsService.AppSettings.GetColorTheme())
        {
            case ColorPreset.Dark: return TextOnDarkColor;
            case ColorPreset.Bright: return TextOnLightColor;
            default: return TextOnDarkColor;
        }
    }
    #endregion // COLOR_TO_APP_SETTINGS_LINKING

    #region HUD Table Colors

    [Header("HUD Table Colors")]
    public Color AlternateGreyOne = new Color(0.48f, 0.48f, 0.48f, 0.5f);

    public Color AlternateGreyTwo = new Color(0.24f, 0.24f, 0.24f, 0.5f);

    public Color UserClub = new Color(0.278f, 0.435f, 0.949f, 0.5f);

    public Color EnemyClub = new Color(0.894f, 0.149f, 0.301f, 0.5f);
    #endregion
    #region Match Pairings Text Colors

    [Header("Match Pairings Text Colors")]
    public Color UserClubTextColor;

    public Color EnemyClubTextColor;
    #endregion
}
