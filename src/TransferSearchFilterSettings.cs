/*
 * Serializable search-filter state that TransferSearchKickerFilters reads and writes: shown
 * positions, age and strength ranges, contract-end year and market-worth cap.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TransferSearchFilterSettings {
    /// <summary>
    /// Two-element arrays, index 0 the lower bound and index 1 the upper; the constructor
    /// overwrites both with the configured boundaries.
    /// </summary>
    public int[] ageRange = new int[] { 0, 1 };
    public int[] strengthRange = new int[] { 0, 1 };
    public int ContractEnd;
    public int Marketworth;

    public bool userHasModifiedValues;

    public Dictionary<Kicker.NewPositions, bool> PositionDisplayStatus = new Dictionary<Kicker.NewPositions, bool>();

    private KickerAttributesConfig config;

    public TransferSearchFilterSettings() {
        config = GameDesignData.KickerAttributes.Config;
        for (int i = 0; i < Enum.GetValues(typeof(Kicker.NewPositions)).Length; i++) {
            PositionDisplayStatus.Add((Kicker.NewPositions)i, true);
        }
        // DoesKickerPassFilter rejects only kickers worth more than this cap.
        Marketworth = 999999999;
        ContractEnd = 9999;
        ageRange[0] = config.AgeBoundaries[0];
        ageRange[1] = config.AgeBoundaries[1];
        strengthRange[0] = config.StrengthBoundaries[0];
        strengthRange[1] = config.StrengthBoundaries[1];
    }
}
