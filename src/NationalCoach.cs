/*
 * Computes salary offers for national coach jobs and weighs playable countries for job seekers.
 * The salary methods return through out parameters: one walks a shrinking salary from band 10 down
 * to the club's band and picks a random value between the last two steps, the other adds a
 * bracketed amount for each level. InterestedCountry gives each playable country a weight from how
 * far its world position lies from a squad strength, then raises the weight of the favourite or
 * native country.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class NationalCoach : MonoBehaviour
{
    /// <summary>
    /// for the manager in career mode from his current position and level
    /// </summary>
    public void SalaryOfferManagerCareer(int clubPercentalWorldPosition, out int basicSalary)
    {
        // Example: position 45 gives ceil(4.5) = 5, so the loop runs for i = 10 down to 5, six
        // steps; position 0 runs all eleven.
        int skillBand = Mathf.CeilToInt(clubPercentalWorldPosition * 0.1f);
        int oldSalary = 0;
        int newSalary = 500000;

        float multiplier = 0.7f;
        float multiplierAdd = 0.015f;

        int incdec = 1;

        // Each step scales the previous salary by the multiplier, which starts at 0.7 and grows by
        // 0.015 per step.
        for (int i = 10; i >= skillBand; --i)
        {
            oldSalary = newSalary;
            // Since the multiplier starts at 0.7 and only grows, this test stays above 0.6 and
            // incdec stays 1 in every step.
            incdec = multiplier + (multiplierAdd * incdec) > 0.6f ? 1 : -1;
            // For i above 6 the result rounds up to whole 10000s, for i below 4 up to 1000s, and
            // for 4 to 6 down to 10000s.
            if (i > 6)
            {
                newSalary = Mathf.CeilToInt(oldSalary * multiplier * 0.0001f) * 10000;
            }
            else if (i < 4)
            {
                newSalary = Mathf.CeilToInt(oldSalary * multiplier * 0.001f) * 1000;
            }
            else
            {
                newSalary = Mathf.FloorToInt(oldSalary * multiplier * 0.0001f) * 10000;
            }

            multiplier += multiplierAdd * incdec;
        }
        // Random.Range with ints excludes the maximum, so the +1 makes oldSalary itself possible;
        // the offer lies between the last step's result and the value before it.
        basicSalary = UnityEngine.Random.Range(newSalary, oldSalary + 1);
    }

    /// <summary>
    /// period salary for fixed NT
    /// </summary>
    public void SalaryOfferFixedClub(int clubPercentalWorldPosition, int managerLevel, out int basicSalary)
    {
        // Average of the two inputs, truncated: 30 and 15 give 22.
        int level = (int)((managerLevel + clubPercentalWorldPosition) * 0.5f);
        basicSalary = 5000;

        // Each level adds the amount of its bracket; level 22 gives 5000 + 7 × 250 + 13 × 370 + 2
        // × 550 = 12660. A level of 0 or less keeps 5000, and any level above 100 ends with -1.
        for (int i = 1; i <= level; ++i)
        {
            // add to increase salary, should be modeled 
            if (i <= 7) { basicSalary = basicSalary + 250; }
            else if (i <= 20) { basicSalary = basicSalary + 370; }
            else if (i <= 30) { basicSalary = basicSalary + 550; }
            else if (i <= 40) { basicSalary = basicSalary + 1330; }
            else if (i <= 50) { basicSalary = basicSalary + 2500; }
            else if (i <= 60) { basicSalary = basicSalary + 4000; }
            else if (i <= 70) { basicSalary = basicSalary + 5000; }
            else if (i <= 80) { basicSalary = basicSalary + 6000; }
            else if (i <= 90) { basicSalary = basicSalary + 9000; }
            else if (i <= 100) { basicSalary = basicSalary + 13000; }
            else { basicSalary = -1; break; }
        }
    }

    /// <summary>
    /// For job seekers which country will be interestend depending on the world ranking, nationality and favorite country.
    /// </summary>
    public void InterestedCountry(int averageSquadStrength, out int interestedCountryID)
    {
        int favoriteCountryID = 0;
        int nativeCountryID = 0;

        // Set to 0 up front; no later line in this method assigns it.
        interestedCountryID = 0;


        List<Country> playableCountriesRankingSorted = PlayableCountriesRankingSorted();
        List<WeightedCountry> weightedCountries = new List<WeightedCountry>();

        for (int i = 0; i < playableCountriesRankingSorted.Count; ++i)
        {
            var curCountry = playableCountriesRankingSorted[i];
            // Weight is the distance between the squad strength and the inverted world position:
            // strength 60 and position 30 give |60 - 71| = 11.
            int curPosDiff = Mathf.Abs(averageSquadStrength - (101 - curCountry.GetPercentalWorldPosition()));
            weightedCountries.Add(new WeightedCountry(curCountry.ID, curPosDiff));
        }

        WeightedCountry favoriteCountry;

        // Both IDs are still 0 here, so the single-country branch runs and the matching entry gets
        // four times its weight, at least 20.
        if (favoriteCountryID == nativeCountryID)
        {
            favoriteCountry = weightedCountries.Find(x => x.CountryID == favoriteCountryID);
            // Find returns the instance held in the list, so setting Weight changes that entry in
            // place.
            favoriteCountry.Weight = Mathf.Max(20, favoriteCountry.Weight * 4);
        }
        else
        {
            favoriteCountry = weightedCountries.Find(x => x.CountryID == favoriteCountryID);
            favoriteCountry.Weight = Mathf.Max(10, favoriteCountry.Weight * 2);
            favoriteCountry = weightedCountries.Find(x => x.CountryID == nativeCountryID);
            favoriteCountry.Weight = Mathf.Max(20, favoriteCountry.Weight * 2);
        }

        int weightSum = weightedCountries.Sum(x => x.Weight);
    }

    private List<Country> PlayableCountries()
    {
        return new List<Country>(GameManager.Instance.Data.Countries.Values.Where(x => x.isPlayable));
    }

    private List<Country> PlayableCountriesRankingSorted()
    {
        return PlayableCountries().OrderBy(x => x.GetPercentalWorldPosition()).ToList();
    }

    //                                   1     2    3    4     5   6    7   8   9   10   11
    private List<int> diffValueList = new List<int>() { 100, 91, 83, 75, 68, 62, 56, 51, 47, 42, 39, 35, 32, 29, 26, 24, 22, 20, 18, 16, 15, 14, 12, 11, 10, 9, 8, 8, 7, 6, 6, 5, 5, 4, 4, 4, 3, 3, 3, 2, 2, 2, 2, 2, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }; // The last values shows the worst position for player career managers.

    /// <summary>
    /// A class rather than a struct, which lets the weight updates above write through the result
    /// of Find.
    /// </summary>
    private class WeightedCountry
    {
        public int CountryID { get; set; }
        public int Weight { get; set; }

        public WeightedCountry(int countryID, int weight)
        {
            CountryID = countryID;
            Weight = weight;
        }
    }
}
