using MoonSharp.Interpreter;

[MoonSharpUserData]
public class LocalizableWordWithParameter
{
    public enum ParamInterpretation
    {
        None = 0,
        ClubID,
        CountryID,
        KickerID,
        MainSponsorID,
        Occupation,
        RegionID,
    }

    public enum ParamLocation
    {
        InFront = 1,
        Behind,
    }

    public string BaseLocaKey { get; set; }

    public int Parameter { get; set; }

    public ParamInterpretation ParameterInterpretation { get; set; }

    public ParamLocation ParameterLocation { get; set; }

    /// <summary>
    /// Example Usage: StringwithParameter = "stringwithparameter";
    /// </summary>
    public static implicit operator LocalizableWordWithParameter(string s) => new LocalizableWordWithParameter(s);

    /// <summary>
    /// Defaults to no parameter placed behind the base word, which still leaves a trailing space in
    /// the output.
    /// </summary>
    public LocalizableWordWithParameter(string baseLocaKey) : this(baseLocaKey, ParamInterpretation.None, 0, ParamLocation.Behind)
    { }

    public LocalizableWordWithParameter(string baseLocaKey, ParamInterpretation parameterInterpretation, int parameter, ParamLocation parameterLocation)
    {
        BaseLocaKey = baseLocaKey;
        Parameter = parameter;
        ParameterInterpretation = parameterInterpretation;
        ParameterLocation = parameterLocation;
    }

    public string GetLocalizedText()
    {
        var localizedBaseText = SettingsService.GetLocalizedWord(BaseLocaKey);
        var localizedParameterText = GetLocalizedParameter();

        if (ParameterLocation == ParamLocation.Behind)
        {
            // The separator space is always added, so an empty parameter from None gives the base
            // text followed by a space.
            return localizedBaseText + " " + localizedParameterText;
        }

        return localizedParameterText + " " + localizedBaseText;
    }

    private string GetLocalizedParameter()
    {
        switch (ParameterInterpretation)
        {
            case ParamInterpretation.ClubID:
                // Clubs and Kickers are indexed directly by Parameter, so the ID must be a valid
                // key or index in those collections.
                return GameManager.Instance.Data.Clubs[Parameter].Name;
            case ParamInterpretation.CountryID:
                return SettingsService.GetLocalizedText(Parameter.ToString(), LocalizationManager.Category.Countries);
            case ParamInterpretation.KickerID:
                return GameManager.Instance.Data.Kickers[Parameter].GetFullFormattedName(false);
            case ParamInterpretation.Occupation:
                // Parameter is cast to an enum without checking, so a value outside the enum still
                // reaches GetLocalizationKey.
                return SettingsService.GetLocalizedWord(((StaffConfigs.StaffType) Parameter).GetLocalizationKey());
            case ParamInterpretation.MainSponsorID:
                // Find returns null when no sponsor matches, and reading Name on that throws.
                return GameDesignData.Sponsors.MainSponsorRules.MainSponsorData.Find(s => s.MainSponsorID == Parameter).Name;
            case ParamInterpretation.RegionID:
                return SettingsService.GetLocalizedWord(((ScoutingArea.Area) Parameter).GetLocalizationKey());
            case ParamInterpretation.None:
                return "";
        }

        // Reached only for values outside the declared interpretations, such as an unchecked int
        // cast.
        return "unknown parameter";
    }
}
