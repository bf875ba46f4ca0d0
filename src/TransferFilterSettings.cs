/*
 * Serializable transfer filter state: shown positions, age and strength ranges, contract-end year,
 * market-worth cap, clubless flag, nationality and transfer option.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TransferFilterSettings {
    public int[] ageRange;
    public int[] strengthRange;
    public int ContractEnd;
    public int Marketworth;

    public bool userHasModifiedValues;
    public Kicker.TransferOption Option;

    public Dictionary<Kicker.NewPositions, bool> PositionDisplayStatus = new Dictionary<Kicker.NewPositions, bool>();

    private KickerAttributesConfig config;

    public bool showClubless;
    public Country selectedNationality;
    /// <summary>
    /// Starts wide: every position shown, age and strength spanning the configured boundaries,
    /// market worth capped at 999999999 and contract end at 9999.
    /// </summary>
    public TransferFilterSettings() {
        config = GameDesignData.KickerAttributes.Config;
        // Keys are built by casting each index from 0 to the enum's value count minus one to
        // Kicker.NewPositions.
        for (int i = 0; i < Enum.GetValues(typeof(Kicker.NewPositions)).Length; i++) {
            PositionDisplayStatus.Add((Kicker.NewPositions)i, true);
        }
        showClubless = false;
        Marketworth = 999999999;
        ContractEnd = 9999;
        ageRange = new int[2];
        ageRange[0] = config.AgeBoundaries[0];
        ageRange[1] = config.AgeBoundaries[1];
        strengthRange = new int[2];
        strengthRange[0] = config.StrengthBoundaries[0];
        strengthRange[1] = config.StrengthBoundaries[1];
    }
}
