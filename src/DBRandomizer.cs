/*
 * Converts old-style Kicker.Positions into Kicker.NewPositions, choosing a random side or role,
 * and turns an age into a random day of the birth year. Both methods draw from one shared static
 * System.Random. Every conversion also bumps a per-position tally in Counts, which
 * RandomKickerPosTest fills with 10000 conversions per old position and then logs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DBRandomizer : MonoBehaviour
{
    /// <summary>
    /// Tally indexed like the NewPositions values; OldToNewPosition increments indices 1 through 16
    /// and never index 0.
    /// </summary>
    private List<int> Counts = new List<int>(new int[17]);
    public void RandomKickerPosTest()
    {
        for (int i = 0; i < 17; i++)
        {
            Counts.Add(0);
        }
        for (int i = 0; i < 10000; i++)
        {
            OldToNewPosition(Kicker.Positions.Defense);
        }
        for (int i = 0; i < 10000; i++)
        {
            OldToNewPosition(Kicker.Positions.Goalkeeper);
        }
        for (int i = 0; i < 10000; i++)
        {
            OldToNewPosition(Kicker.Positions.Forward);
        }
        for (int i = 0; i < 10000; i++)
        {
            OldToNewPosition(Kicker.Positions.Midfield);
        }
        Debug.Log("None:" + Counts[0].ToString());
        Debug.Log("TOR:" + Counts[1].ToString());
        Debug.Log("LV:" + Counts[2].ToString() + " IV:" + Counts[3].ToString() + " RV:" + Counts[4].ToString());
        Debug.Log("LAV:" + Counts[5].ToString() + " ZDM:" + Counts[6].ToString() + " RAV:" + Counts[7].ToString());
        Debug.Log("LM:" + Counts[8].ToString() + " ZM:" + Counts[9].ToString() + " RM:" + Counts[10].ToString());
        Debug.Log("LA:" + Counts[11].ToString() + " ZOM:" + Counts[12].ToString() + " RA:" + Counts[13].ToString());
        Debug.Log("LS:" + Counts[14].ToString() + " MS:" + Counts[15].ToString() + " RS:" + Counts[16].ToString());
    }

    /// <summary>
    /// Shared by OldToNewPosition and AgeToBirthDate.
    /// </summary>
    private static readonly System.Random random = new System.Random();

    public Kicker.NewPositions OldToNewPosition(Kicker.Positions oldpos)
    {
        if (oldpos == Kicker.Positions.Goalkeeper)
        {
            Counts[1]++;
            return Kicker.NewPositions.GK;
        }
        if (oldpos == Kicker.Positions.Defense)
        {
            // Yields 1 to 100, so 1–25 gives LB (25%), 26–75 CB (50%) and 76–100 RB (25%).
            int random1to100 = random.Next(1, 101);
            if (random1to100 <= 25)
            {
                Counts[2]++;
                return Kicker.NewPositions.LB;
            }
            else if (25 < random1to100 && random1to100 <= 75)
            {
                Counts[3]++;
                return Kicker.NewPositions.CB;
            }
            else if (75 < random1to100)
            {
                Counts[4]++;
                return Kicker.NewPositions.RB;
            }
        }
        if (oldpos == Kicker.Positions.Midfield)
        {
            // Yields 5 to 13, so each of nine values has equal chance, and the number is cast
            // straight to NewPositions, relying on those enum values being the midfield slots.
            int randomPos = random.Next(5, 14);
            Counts[randomPos]++;
            return (Kicker.NewPositions)randomPos;
        }
        if (oldpos == Kicker.Positions.Forward)
        {
            // Yields 14 to 16, one of three forward slots, cast the same way.
            int randomPos = random.Next(14, 17);
            Counts[randomPos]++;
            return (Kicker.NewPositions)randomPos;
        }
        // Reached for any Positions value not handled above.
        throw new Exception("Position was not defined.");
    }

    public CalDate AgeToBirthDate(int Age, int currentYear)
    {
        var birthYear = currentYear - Age;

        DateTime firstDayYear = new DateTime(birthYear, 1, 1);
        TimeSpan ts = new DateTime(birthYear, 12, 31) - firstDayYear;
        double totalDaysInYear = ts.TotalDays;

        // The span is 364 days (365 in a leap year), so the offset runs 0 to 364 (or 365), landing
        // on any day from 1 January to 31 December.
        int randomDay = random.Next(0, (int)totalDaysInYear + 1);

        return new CalDate(firstDayYear.AddDays(randomDay).Ticks, EventDefinitions.Season.None);
    }

    // Start is called before the first frame update
    void Start()
    {
    }
}
