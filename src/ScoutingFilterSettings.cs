/*
 * Holds the settings of a kicker filter. It starts with every position shown and takes the age,
 * strength, market worth and contract-end limits from the game design data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoutingFilterSettings
{
    public int ContractEnd;
    public int Marketworth;
    public int[] ageRange = new int[2] {0,1};
    public int[] strengthRange = new int[2] {0,1};
    public Kicker.TransferOption Option;
    public Dictionary<Kicker.Positions, bool> PositionDisplayStatus = new Dictionary<Kicker.Positions, bool>();
    private KickerAttributesConfig config;

    public ScoutingFilterSettings()
    {
        config = GameDesignData.KickerAttributes.Config;

        // Casting the loop index assumes that Kicker.Positions values run from 0 without gaps.
        for (int i = 0; i < Enum.GetValues(typeof(Kicker.Positions)).Length; i++)
        {
            PositionDisplayStatus.Add((Kicker.Positions)i, true);
        }
        Marketworth = config.MarketworthBoundaries.Length - 1;
        // Six years after the season's start year.
        ContractEnd = GameDesignData.SeasonData.StartYear + 1 + 5;
        ageRange[0] = config.AgeBoundaries[0];
        ageRange[1] = config.AgeBoundaries[1];
        strengthRange[0] = config.StrengthBoundaries[0];
        strengthRange[1] = config.StrengthBoundaries[1];
    }
}
