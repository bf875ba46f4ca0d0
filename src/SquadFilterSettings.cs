using System;
using System.Collections.Generic;

/// <summary>
/// Creates a configurable SquadFilterSettings object that can be saved as a kicker filter in the user settings file
/// </summary>
public class SquadFilterSettings
{
    /// <summary>
    /// One entry per position enum value, all true by default so every position is shown until the
    /// user hides one.
    /// </summary>
    public Dictionary<Kicker.NewPositions, bool> PositionDisplayStatus = new Dictionary<Kicker.NewPositions, bool>();
    public int selectedSeason = 0;
    public int[] ageRange = { 0, 1 };
    public int[] strengthRange = { 0, 1 };
    public bool lentKickerDisplay = true;
    /// <summary>
    /// Stays false until the user changes an age or strength dropdown, so saved ranges are applied
    /// only after a real edit.
    /// </summary>
    public bool userHasModifiedValues = false; //helps track first-time default values

    private KickerAttributesConfig config;

    public SquadFilterSettings()
    {
        config = GameDesignData.KickerAttributes.Config;

        // Casting the loop index assumes the enum values run from 0 without gaps.
        for (int i = 0; i < Enum.GetValues(typeof(Kicker.NewPositions)).Length; i++)
        {
            PositionDisplayStatus.Add((Kicker.NewPositions)i, true);
        }

        // Ranges start at the full configured bounds, so a new filter hides no player by age or
        // strength.
        ageRange[0] = config.AgeBoundaries[0];
        ageRange[1] = config.AgeBoundaries[1];

        strengthRange[0] = config.StrengthBoundaries[0];
        strengthRange[1] = config.StrengthBoundaries[1];
    }
}
