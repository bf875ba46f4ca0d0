/*
 * Computes a kicker's salary and market worth from fixed lookup tables and rounds both to two
 * significant digits. Market worth starts from a position base value and multiplies it by
 * strength, age, league, squad and club-prestige factors and a fixed 0.75. For kickers of the
 * current user's club it can limit the change, and it writes the result into the kicker's current
 * contract. Salary takes a per-league monthly amount times twelve, scaled by strength over 100.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Updaters for the dynamic marketworth of kicker
/// </summary>
public static class KickerCalculator
{
    /// <summary>
    /// Strength 80 gives a factor of 0.8, so with a professional squad in league type 1 the salary
    /// is 45000 × 12 × 0.8 = 432000, which rounds to 430000. Without a club the first table entry
    /// applies, and a null kicker logs a warning and yields 360000.
    /// </summary>
    public static int CalculateKickerSalary(Kicker kicker, Club club = null)
    {
        float time = 1;
        float kickerSalary = 0;
        if (kicker != null)
        {
            time = kicker.Strength * 0.01f;
            if (club != null && club.Squads != null && club.Squads[Club.SquadType.Professional] != null)
            {
                kickerSalary = (int)club.Squads[Club.SquadType.Professional].CurrentLeague.Type;

                // League types above 3 share the last entry, which keeps the index inside the
                // five-entry table.
                if (kickerSalary > 3)
                {
                    kickerSalary = 4;
                }
            }
        }
        else
        {
            Debug.LogWarning("Kicker is Null");
        }

        return (int)RoundMarketworth(leagueTypeSalary[(int)kickerSalary] * 12 * time);
    }

    static int[] leagueTypeSalary =
    {
        30000,
        45000,
        25000,
        12500,
        2500
    };

    /// <summary>
    /// Any exception is logged and answered with 1, such as a strength outside 0 to 100 that
    /// indexes past the strength table. A null kicker also returns 1. With no club at all, the
    /// league and squad factors stay 1 and club prestige stays 0.5.
    /// </summary>
    public static decimal CalculateKickerMarketworth(Kicker kicker, Club club = null, bool AddPersonalAchievements = true)
    {
        try
        {
            float newMarketWorth = 1;
            float strengthMultiplicator = 1;
            float kickerAgeFactor = 1;
            float leagueMultiplicator = 1;
            float squadMultiplicator = 1;
            float clubMultiplicator = 0.5f;

            if (kicker != null)
            {
                strengthMultiplicator = GetStrengthMultiplicator(kicker, ref kickerAgeFactor);
                newMarketWorth = GetNewPositionMarketworth(kicker, newMarketWorth);

                int nationID;
                // The kicker's own club takes precedence over the club argument.
                if (kicker.CurrentClub != null)
                {
                    nationID = kicker.CurrentClub.NationID;
                    leagueMultiplicator = GetLeagueFactor(kicker, kicker.CurrentClub, ref squadMultiplicator);
                    clubMultiplicator = ClubCalculator.GetClubPrestigeMultiplicator(kicker.CurrentClub, nationID);
                }
                else if (club != null)
                {
                    nationID = club.NationID;
                    leagueMultiplicator = GetLeagueFactor(kicker, club, ref squadMultiplicator);
                    clubMultiplicator = ClubCalculator.GetClubPrestigeMultiplicator(club, nationID);
                }

                // Example: a midfielder with strength 90 (0.63), age 25 (1) and no club gives
                // 90,000,000 × 0.63 × 0.5 × 0.75 = 21,262,500, which rounds to 21,000,000. Without
                // a club, the change limit does not apply.
                newMarketWorth = newMarketWorth * strengthMultiplicator * kickerAgeFactor
                    * leagueMultiplicator * squadMultiplicator * clubMultiplicator * 0.75f;

                newMarketWorth = ModifyMarketValueMaxForUserClubKickers(kicker, newMarketWorth);
                newMarketWorth = RoundMarketworth(newMarketWorth);

                SetCurrentKickerContractToNewMarketWorth(kicker, newMarketWorth);
                return (int)newMarketWorth;
            }

            return (int)newMarketWorth;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return 1;
        }
    }

    /// <summary>
    /// Writes only when a current contract exists, truncating the worth to an int.
    /// </summary>
    private static void SetCurrentKickerContractToNewMarketWorth(Kicker kicker, float newMarketWorth)
    {
        if (kicker.GetCurrentContract() != null)
        {
            kicker.GetCurrentContract().CurrentMarketWorth = (int)newMarketWorth;
        }
    }

    /// <summary>
    /// Rounds to two significant digits, then to a whole number: 21,262,500 becomes 21,000,000 and
    /// 1,234 becomes 1,200.
    /// </summary>
    private static float RoundMarketworth(float newMarketWorth)
    {
        newMarketWorth = Mathf.RoundToInt((float)RoundToSignificantDigits(newMarketWorth, 2));
        return newMarketWorth;
    }

    /// <summary>
    /// Applies only to kickers of the current user's club whose stored worth exceeds 1, and runs
    /// before rounding. The ratio is old over new, so old 1,000,000 against new 800,000 gives 1.25,
    /// and the new worth becomes 950,000. A new value above old/0.95 becomes 105 percent of the
    /// old.
    /// </summary>
    [Obsolete("Temporary Solution to Heavy Market Value Fluctuations")]
    private static float ModifyMarketValueMaxForUserClubKickers(Kicker kicker, float newMarketWorth)
    {
        if (GameManager.Instance != null && GameManager.Instance.GetCurrentUser() != null
                        && GameManager.Instance.GetClubOfCurrentUser() != null
                        && kicker.CurrentClub != null && kicker.CurrentClub == GameManager.Instance.GetClubOfCurrentUser()
                        && kicker.MarketWorth > 1 && newMarketWorth != 0)
        {
            float nextChangePercentage = (float)kicker.MarketWorth / newMarketWorth;
            if (nextChangePercentage > 1.05f)
            {
                newMarketWorth = (float)kicker.MarketWorth * 0.95f;
            }
            else if (nextChangePercentage < 0.95f)
            {
                newMarketWorth = (float)kicker.MarketWorth * 1.05f;
            }
        }

        return newMarketWorth;
    }

    /// <summary>
    /// Starts from the professional squad's league factor, which the loop may replace, and changes
    /// squadMultiplicator only for U23 kickers. A null club logs a warning and returns 1.
    /// </summary>
    private static float GetLeagueFactor(Kicker kicker, Club club, ref float squadMultiplicator)
    {
        float leagueMultiplicator = 1;

        if (club != null)
        {
            var clubSquads = club.Squads;
            if (clubSquads != null && clubSquads[Club.SquadType.Professional] != null)
            {
                int iD = (int)club.Squads[Club.SquadType.Professional].CurrentLeague.Type;
                leagueMultiplicator = leagueToMultiplicator[iD];
            }

            // add malus if is in 1st or 2nd team
            if (clubSquads != null)
            foreach (var item in clubSquads)
            {
                // Both branches end in break, so only the first squad yielded by the dictionary is
                // examined. If that squad lacks the kicker, the professional-league factor stands.
                if (!item.Value.kickers.Contains(kicker))
                {
                    break;
                }

                int iD = (int)item.Value.CurrentLeague.Type;
                leagueMultiplicator = leagueToMultiplicator[iD];

                if (club.Squads.ContainsKey(Club.SquadType.U23) && club.U23Kickers.Contains(kicker))
                {
                    // U23 kickers get 0.1, cutting their worth to a tenth.
                    squadMultiplicator = 0.1f;
                }

                break;
            }
        }
        else // should not happen
        {
            Debug.LogWarning(" club is null?? in GetLeagueFactor(Kicker kicker, Club club, ref float squadMultiplicator)");
        }

        return leagueMultiplicator;
    }

    /// <summary>
    /// A set newPosition replaces the position base from maxPositionValue. A position matching no
    /// case keeps the passed-in value, which the caller gives as 1.
    /// </summary>
    private static float GetNewPositionMarketworth(Kicker kicker, float newMarketWorth)
    {
        switch (kicker.Position)
        {
            case Kicker.Positions.Goalkeeper:
                newMarketWorth = 45000000;
                break;
            case Kicker.Positions.Defense:
                newMarketWorth = 63000000;
                break;
            case Kicker.Positions.Midfield:
                newMarketWorth = 90000000;
                break;
            case Kicker.Positions.Forward:
                newMarketWorth = 153000000;
                break;
            default:
                break;
        }

        if (kicker.newPosition != Kicker.NewPositions.None)
        {
            newMarketWorth = maxPositionValue[(int)kicker.newPosition];
        }

        return newMarketWorth;
    }

    private static int[] maxPositionValue =
   {
        1,
        45000000,
        63000000,
        63000000,
        63000000,
        90000000,
        90000000,
        90000000,
        90000000,
        90000000,
        90000000,
        153000000,
        153000000,
        153000000,
        90000000,
        153000000,
        90000000
    };

    /// <summary>
    /// Ages missing from the age table leave the caller's factor of 1, while age 0 maps to 0 and
    /// zeroes the worth.
    /// </summary>
    private static float GetStrengthMultiplicator(Kicker kicker, ref float kickerAgeFactor)
    {
        float multiplicator = strengthToMultiplicator[kicker.Strength];

        float tempAgeMulti = 0;
        if (ageToMultiplicator.TryGetValue(kicker.Age, out tempAgeMulti))
        {
            kickerAgeFactor = tempAgeMulti;
        }

        return multiplicator;
    }

    /// <summary>
    /// Indexed directly by strength: 101 entries for 0 to 100.
    /// </summary>
    private static float[] strengthToMultiplicator =
    {
        0.00f,                                                                  // 0
        0.01f, 0.02f, 0.03f, 0.04f, 0.05f, 0.06f, 0.07f, 0.08f, 0.09f, 0.10f,  // 1 - 10
        0.10f, 0.11f, 0.11f, 0.11f, 0.11f, 0.11f, 0.12f, 0.13f, 0.14f, 0.15f,  // 11 - 20
        0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f,  // 21 - 30
        0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.15f, 0.18f,  // 31 - 40
        0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f,  // 41 - 50
        0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.18f,  // 51 - 60
        0.18f, 0.18f, 0.18f, 0.18f, 0.18f, 0.19f, 0.19f, 0.19f, 0.19f, 0.20f,  // 61 - 70
        0.21f, 0.22f, 0.22f, 0.22f, 0.22f, 0.25f, 0.30f, 0.35f, 0.40f, 0.45f,  // 71 - 80
        0.50f, 0.51f, 0.52f, 0.53f, 0.54f, 0.55f, 0.59f, 0.60f, 0.61f, 0.63f,  // 81 - 90
        0.65f, 0.7f, 0.8f, 0.85f, 0.88f, 0.9f, 0.93f, 0.94f, 0.97f, 1f         // 91 - 100
    };

    private static Dictionary<int, float> ageToMultiplicator = new Dictionary<int, float>()
    {
        {0,0},
        {16, 0.8f}, {17, 0.82f}, {18, 0.85f}, {19, 0.90f}, {20, 0.93f}, {21, 0.95f}, {22, 0.98f}, {23, 1f}, {24, 1f}, {25, 1f},
        {26, 0.95f}, {27, 0.9f}, {28, 0.85f}, {29, 0.8f}, {30, 0.75f}, {31, 0.7f}, {32, 0.65f}, {33, 0.6f}, {34, 0.55f}, {35, 0.5f},
        {36, 0.45f},
        {37, 0.44f},
        {38, 0.43f},
        {39, 0.42f},
        {40, 0.41f},
        {41, 0.4f},
        {42, 0.39f},
        {43, 0.38f},
        {44, 0.37f},
        {45, 0.36f},
        {46, 0.35f},
        {47, 0.34f},
        {48, 0.33f},
        {49, 0.32f},
        {50, 0.31f}
    };

    private static float[] leagueToMultiplicator =
    {
        1, //NotStarted
        1, // 1st League
        0.12f, // 2nd League
        0.045f, // etc.
        0.025f,
        0.025f,
        0.025f,
        0.025f,
        0.025f
    };

    /// <summary>
    /// The scale is the power of ten just above the magnitude, which puts the quotient in [0.1, 1)
    /// before rounding to the given decimals. For example, 432000 gives a scale of 1,000,000, 0.432
    /// rounds to 0.43, and the result is 430000. Zero returns early because Log10(0) is negative
    /// infinity.
    /// </summary>
    public static double RoundToSignificantDigits(double toRoundDouble, int digits)
    {
        if (toRoundDouble == 0)
            return 0f;

        double scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(toRoundDouble))) + 1);
        return scale * Math.Round(toRoundDouble / scale, digits);
    }
}
