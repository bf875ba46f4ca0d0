/*
 * Builds a random staff member of a given type. It rolls a talent level from 1 to 5, then derives
 * age, salary and, for leading staff types, a skill count from that talent, using the tables in
 * GameDesignData.Staff.Data. The name is drawn from the chosen country's ID, and the face index is
 * bounded by the number of pictures StaffPictureUtilities has loaded. The filled StaffCreationData
 * goes to a type-specific constructor, and skills are written onto the created object afterwards.
 * Talent must be rolled before age, salary and skill count, the country before the name, and the
 * age before the salary.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using DorlaRen;

public static class StaffGeneratorHelper
{
    public static Staff GenerateStaff(CoreData data, StaffConfigs.StaffType staffType)
    {
        Staff staff;

        StaffCreationData cData = new StaffCreationData();

        cData.sType = staffType;
        cData.talent = CalculateTalent();

        cData.nativeCountry = GetCountry(data);

        (cData.firstName, cData.lastName) = GetRandomStaffName(cData.nativeCountry.ID);

        // Integer Random.Range excludes its upper bound, so faceID runs from 0 to the picture
        // count minus one; with no pictures loaded, Range(0, 0) gives 0.
        cData.faceID = UnityEngine.Random.Range(0, SettingsService.Instance.StaffPicUtils.GetStaffPictureCount());

        cData.age = CalculateAge(cData.talent);
        cData.salary = CalculateSalary(cData.talent, cData.age, cData.sType);

        cData.contractEndDate = new CalDate(GetRandomContractEnd());

        // Additional default initial values
        cData.bonus = 0;

        staff = CreateStaffObjectForType(cData);

        // Only leading staff types get random skills here; for other types this method assigns no
        // skills.
        if (StaffConfigs.IsLeadingStaff(staffType))
        {
            SetStaffRandomSkills(staff, CalculateSkillCount(cData.talent));
        }

        return staff;
    }

    /// <summary>
    /// The first name always comes from the male pool, and both names come from the same country
    /// ID.
    /// </summary>
    public static (string, string) GetRandomStaffName(int countryID)
    {
        string firstName = NameGenerator.GetRandomName(countryID, NameType.Male);
        string lastName = NameGenerator.GetRandomName(countryID, NameType.LastName);

        return (firstName, lastName);
    }

    /// <summary>
    /// Base salary is read at index talent minus one, so talent must lie between 1 and the table
    /// length. Each year of age above 25 adds SalaryIncreasePerAge times the base, and the type's
    /// salary modifier then scales the result. Example: base 1000, age 30 and increase 0.02 give
    /// 1000 + 1000 * 5 * 0.02 = 1100, and a modifier of 1.5 gives 1650.
    /// </summary>
    private static int CalculateSalary(int talent, int age, StaffConfigs.StaffType sType)
    {
        StaffConfigsData configData = GameDesignData.Staff.Data;

        int salary = configData.SalaryBasePerTalentLevel[talent-1].Salary;
        int salaryWithAge = salary;

        if (age > 25)
            salaryWithAge = Mathf.RoundToInt(salary + (salary * (((age-25) * configData.SalaryIncreasePerAge))));

        return Mathf.RoundToInt(salaryWithAge * GameDesignData.Staff.GetSalaryModifierForType(sType));
    }

    /// <summary>
    /// Each mapped type is built as its subclass and then has InitializeContract called on it; the
    /// Scout type builds a SecondScout. An unmapped type logs an error and returns null.
    /// </summary>
    private static Staff CreateStaffObjectForType(StaffCreationData cData)
    {
        Staff staff = null;

        switch (cData.sType)
        {
            case StaffConfigs.StaffType.CoTrainer:
                // CoTrainer's constructor takes two extra integer arguments, and both are passed
                // as 100 here.
                int oldGkJData = 100;
                int oldGkPData = 100;
                staff = new CoTrainer(cData, oldGkJData, oldGkPData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.StaminaTrainer:
                staff = new StaminaTrainer(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.GoalkeeperTrainer:
                staff = new GoalkeeperTrainer(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.YouthTrainer:
                staff = new YouthTrainer(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.Doctor:
                staff = new Doctor(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.PhysioTherapist:
                staff = new PhysioTherapist(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.Psychologist:
                staff = new Psychologist(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.Chefscout:
                staff = new ChefScout(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.Scout:
                staff = new SecondScout(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.SalesManager:
                staff = new SalesManager(cData);
                staff.InitializeContract();
                break;

            case StaffConfigs.StaffType.SalesTeam:
                staff = new SalesTeam(cData);
                staff.InitializeContract();
                break;

            default:
                Debug.LogError("Error: Can't create staff instance of type: " + cData.sType + "! Staff type is not defined!");
                staff = null;
                break;
        }

        return staff;
    }

    /// <summary>
    /// Fills a list with 20 ones, 25 twos, 30 threes, 20 fours and 5 fives, 100 entries in all, and
    /// picks one entry uniformly. Because the weights sum to 100, each weight reads as a
    /// percentage: talent 3 has a 30% chance and talent 5 a 5% chance.
    /// </summary>
    public static int CalculateTalent()
    {
        int[] talentRateWeights = new int[5] { 20, 25, 30, 20, 5 };
        
        List<int> list = new List<int>();
        for (int j = 0; j < talentRateWeights.Length; j++)
        {
            for (int i = 0; i < talentRateWeights[j]; i++)
            {
                list.Add(j + 1);
            }
        }
        int index = UnityEngine.Random.Range(0, list.Count);
        return list[index];
    }

    /// <summary>
    /// Draws an integer age from Boundaries[0] up to but not including Boundaries[1], using the
    /// first entry that matches the talent. A null table returns -1 with an error, and a talent
    /// with no entry returns 30 with a warning.
    /// </summary>
    public static int CalculateAge(int talent)
    {
        StaffConfigsData configData = GameDesignData.Staff.Data;

        if (configData.AgeDistributionTalentLevel == null)
        {
            Debug.LogError("Error: Can't set staff random age. Age distribution list is empty!");
            return -1;
        }

        foreach (StaffConfigs.BoundaryPerTalentLevel agePerTalentObj in configData.AgeDistributionTalentLevel)
        {
            if (agePerTalentObj.Talent == talent)
            {
                return UnityEngine.Random.Range(agePerTalentObj.Boundaries[0], agePerTalentObj.Boundaries[1]);
            }
        }

        Debug.LogWarning("Failed to calculate age based on Talent level");
        return 30;                                              // default.
    }

    // skill count is returned from rule.
    public static int CalculateSkillCount(int talent)
    {
        // Both bounds are inclusive here, because the upper bound is raised by one for integer
        // Random.Range; bounds 2 and 4 give 2, 3 or 4. A talent with no entry gives 0.
        StaffConfigsData configData = GameDesignData.Staff.Data;

        foreach (StaffConfigs.BoundaryPerTalentLevel skillData in configData.SkillMaxPerTalentLevel)
        {
            if (skillData.Talent == talent)
            {
                return UnityEngine.Random.Range(skillData.Boundaries[0], skillData.Boundaries[1] + 1);
            }
        }

        Debug.LogWarning("Failed to calculate Skill count based on Talent level");
        return 0;
    }

    /// <summary>
    /// Returns the list of the first entry whose Type matches, or null when none matches;
    /// SetStaffRandomSkills treats null as an error.
    /// </summary>
    public static List<StaffSkillObject> GetSkillListForType(StaffConfigs.StaffType type)
    {
        StaffConfigs.SkillTypeEntry[] skillEntries = GameDesignData.Staff.Data.StaffTypesSkillList;

        for (int i = 0; i < skillEntries.Length; i++)
        {
            if (skillEntries[i].Type == type)
                return skillEntries[i].StaffSkillList.SkillList;
        }

        return null;
    }

    /// <summary>
    /// Picks distinct skills by drawing a position from a shrinking list of remaining skill numbers
    /// and removing each drawn number. Example with 5 skills and skillCount 2: from [0,1,2,3,4],
    /// position 3 sets bit 3 and leaves [0,1,2,4]; position 3 then sets bit 4. skillCount must not
    /// exceed the skill count, since each draw indexes a list that shrinks by one. The result
    /// replaces any earlier Skills value.
    /// </summary>
    public static void SetStaffRandomSkills(Staff staff, int skillCount)
    {
        List<StaffSkillObject> skillList = GetSkillListForType(staff.Occupation);

        if (skillList == null)
        {
            Debug.LogError("Error: Can't find Staff Skill List for type: " + staff.Occupation + "!");
            return;
        }

        int totalSkillCount = skillList.Count;

        
        BitArray skillsArray = new BitArray(totalSkillCount);                  // create n elements inside bitArray, initialize all with false value.
        List<int> skillNumList = new List<int>(totalSkillCount);                    // create list that, initially, contains same number of skills in total.

        for(int i = 0; i < totalSkillCount; i++)
        {
            skillNumList.Add(i);                                                // fill skillNumList with every skill number.
        }


        for (int i = 0; i < skillCount; i++)
        {
            int randomSkillIndex = UnityEngine.Random.Range(0, skillNumList.Count);         // generate index within range of skillNumList Count
            skillsArray[skillNumList[randomSkillIndex]] = true;                         // use index to obtain actual number, set it to true in the bit array.

            skillNumList.RemoveAt(randomSkillIndex);                                    // remove that number from the list. This guarantees that new number will be
            // selected next time, won't be repeating.

        }
        
        
        staff.Skills = KickerGeneratorHelper.BitArrayToInt(skillsArray);

    }

    /// <summary>
    /// CountryDistribution is read cumulatively: entry 0 is the chance of the user club's nation,
    /// entry 1 the chance of a European country, and the remainder goes to non-European countries.
    /// With 0.5 and 0.3, a value up to 0.5 picks the user nation and a value up to 0.8 picks a
    /// European country. Each check draws its own Random.value.
    /// </summary>
    public static Country GetCountry(CoreData data)
    {
        StaffConfigsData configData = GameDesignData.Staff.Data;

        if (UnityEngine.Random.value <= configData.CountryDistribution[0].Likelihood)     // User Club nationality
        {
            return GameManager.Instance.GetClubOfCurrentUser().Nation;
        }
        else if (UnityEngine.Random.value <= configData.CountryDistribution[0].Likelihood + configData.CountryDistribution[1].Likelihood)  // European Countries
        {
            List<int> countryRegion = GameDesignData.CountryRegions.GetEuropeanCountries();
            int numberInRegion = UnityEngine.Random.Range(0, countryRegion.Count);

            // A region ID that is missing from data.Countries falls back to the user club's
            // nation; the non-European branch does the same.
            if(data.Countries.ContainsKey(countryRegion[numberInRegion]))
            {
                return data.Countries[countryRegion[numberInRegion]];
            }
            else
            {
                return GameManager.Instance.GetClubOfCurrentUser().Nation;
            }
        }
        else     // Non-European Countries
        {
            List<int> countryRegion = GameDesignData.CountryRegions.GetNonEuropeanCountries();
            int numberInRegion = UnityEngine.Random.Range(0, countryRegion.Count);

            if (data.Countries.ContainsKey(countryRegion[numberInRegion]))
            {
                return data.Countries[countryRegion[numberInRegion]];
            }
            else
            {
                return GameManager.Instance.GetClubOfCurrentUser().Nation;
            }
        }
    }

    public static long GetRandomContractEnd()
    {
        // Random.Range(1, 3) yields 1 or 2, so contracts end one or two years after the current
        // calendar date, in the long form that AddYears returns.
        return new CalDate(GameManager.Instance.Calendar.GetCurrentDate()).AddYears(UnityEngine.Random.Range(1, 3));
    }
}
