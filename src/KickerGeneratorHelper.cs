/*
 * Generates random kicker data. It turns ages into birth dates and birth dates back into ages,
 * works out contract end dates and contract lengths in months, and builds contracts for senior and
 * youth kickers. It also sets random attribute, skill, trait and fan reputation values. The date
 * helpers read GameManager.Instance.Calendar unless a date is passed in, and GetContractDuration
 * is built on GetContractEndDate, which GenerateKickerContract then uses for its month count. Both
 * attribute setters must create the position-specific Skills object before the skill and training
 * helpers write into it, and a skill counts only when its type matches the kicker's role.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorlaRen.Math;
using TrainingEnums = Enums.Training.TrainingEnums;

public static class KickerGeneratorHelper
{
    /// <summary>
    /// Berechnet für ein Alter das stimmige Geburtsdatum im Bezug auf das Startdatum der Saison
    /// </summary>
    /// <param name="Age"></param>
    /// <param name="StartDate"></param>
    public static CalDate AgeToCalDate(int Age, CalDate StartDate)
    {
        // The kicker turns Age on the season start date in this year, e.g. StartDate 2024-07-01
        // and Age 20 give 2004.
        int birthDateYearWithFullAge = StartDate.GetYear() - Age;
        int month = StartDate.GetMonth();
        int day = StartDate.GetDay();
        DateTime old = new DateTime(birthDateYearWithFullAge - 1, month, day);
        DateTime now = new DateTime(birthDateYearWithFullAge, month, day);
        // The test is true when the start day is not the last day of its month in the previous
        // year.
        if (old.Month == old.AddDays(1).Month)
        {
            // The window runs from the day after the anniversary one year earlier up to the
            // anniversary, so on StartDate the kicker is exactly Age, e.g. 2003-07-02 to
            // 2004-07-01.
            old = new DateTime(birthDateYearWithFullAge - 1, month, day + 1); //nachher
            now = new DateTime(birthDateYearWithFullAge, month, day); //vor
        }
        else
        {
            // On a month's last day the window start moves to month+1 and day+1 of the previous
            // year.
            old = new DateTime(birthDateYearWithFullAge - 1, month + 1, day + 1); //nachher
            now = new DateTime(birthDateYearWithFullAge, month, day); //vor
        }

        TimeSpan diff = now - old;
        double yearDayCount = diff.TotalDays;
        // Random.Range on ints excludes the maximum, so the +1 makes the last day of the window
        // reachable; a 365-day span gives offsets 0 to 365.
        int rndDayNumber = UnityEngine.Random.Range(0, (int)yearDayCount + 1);
        DateTime birthday = old.AddDays(rndDayNumber);
        return new CalDate(birthday.Ticks, EventDefinitions.Season.None);
    }

    /// <summary>
    /// Subtracts the years, then removes one when the birthday has not yet come this year, e.g.
    /// born 2004-08-15 and current date 2024-07-01 gives 20-1 = 19; in the same month a later birth
    /// day also removes one.
    /// </summary>
    public static int CalDateToAge(CalDate BirthDate, CalDate CurrentDate)
    {
        int age = CurrentDate.GetYear() - BirthDate.GetYear();
        if (BirthDate.GetMonth() == CurrentDate.GetMonth())
        {
            if (BirthDate.GetDay() > CurrentDate.GetDay())
            {
                age -= 1;
            }
        }
        else
        {
            if (BirthDate.GetMonth() > CurrentDate.GetMonth())
            {
                age -= 1;
            }
        }

        return age;
    }
        /// <summary>
        /// Converts Age to ticks
        /// </summary>
        /// <param name="Age">age of the kicker</param>
        public static long AgeToDateTimeTicks(int Age)
    {
        // The birthday is drawn from the whole of that calendar year, so on the current date the
        // kicker is Age if the birthday has passed and Age-1 if not.
        int birthDateYearWithFullAge = GameManager.Instance.Calendar.GetCurrentYear() - Age;
        DateTime youngest = new DateTime(birthDateYearWithFullAge, 1, 1);
        DateTime oldest = new DateTime(birthDateYearWithFullAge, 12, 31);

        TimeSpan diff = oldest - youngest;
        double yearDayCount = diff.TotalDays;
        // The +1 makes 31 December reachable, because the upper bound of the int Range is
        // exclusive.
        int rndDayNumber = UnityEngine.Random.Range(0, (int)yearDayCount + 1);
        DateTime birthday = youngest.AddDays(rndDayNumber);
        return birthday.Ticks;
    }

    /// <summary>
    /// Draws a month up to the current month and a day below the current day, so the birthday has
    /// already passed this year and the kicker is exactly Age on the current date.
    /// </summary>
    public static CalDate AgeToCalDate(int Age)
    {
        int year = GameManager.Instance.Calendar.GetCurrentYear() - Age;
        //Zum Monat muss min 1 Tag bis zum 31.12 sein (wg Methode Youth Learning to Date)
        int month = UnityEngine.Random.Range(1, GameManager.Instance.Calendar.GetCurrentMonth() + 1);
        // The upper bound is exclusive, so the day is at most the current day minus one; when the
        // current day is 1, Range(1, 1) returns 1.
        int day = UnityEngine.Random.Range(1, GameManager.Instance.Calendar.GetCurrentDay());

        return new CalDate(year, month, day, EventDefinitions.Season.None);
    }

    /// <summary>
    /// Die Funktion berechnet das Datum an dem ein Vertrag abläuft,
    /// wenn er in genau Durations Jahren ablaufen soll.
    /// - Backgroundinfo: Liga-Saisons beginnen immer am 1.Juli des CurrentYear
    /// und der Vertrag soll dann am 30.Juni auslaufen.
    /// </summary>
    /// <param name="durationYears"></param>
    /// <param name="_curDate"></param>
    /// <param name="beforeGM"></param>
    /// <returns></returns>
    public static CalDate GetContractEndDate(int durationYears, CalDate _curDate = null, bool beforeGM = false)
    {
        //	Ermittle die Anzahl der Tage bis zum Saisonende
        int daysLeft = _curDate == null
            ? GameManager.Instance.Calendar.GetDaysLeftUntilSeasonEnd()
            : beforeGM
                ? (365 - 1)
                : CalDate.GetDayDifference(_curDate,
                    GameManager.Instance.Calendar.GetCurrentDate() == null
                        ? GameDesignData.SeasonData.StartDate
                        : new CalDate(GameManager.Instance.Calendar.GetCurrentDate().AddDays(GameManager.Instance.Calendar.GetDaysLeftUntilSeasonEnd()), EventDefinitions.Season.None));

        //	Erzeuge einen CalDate Container als Lösung Variable
        //	Setze dessen Datengrundlage wie beschrieben auf den ermittelten Saisonendetag
        CalDate calDate = new CalDate(_curDate == null ? GameManager.Instance.Calendar.GetCurrentDate().AddDays(daysLeft) : _curDate.AddDays(daysLeft), EventDefinitions.Season.None);

        //	Addiere für jedes weitere Jahr 364 Tage,
        //	liegt das Datum danach vor Juli, werden 7 Tage ergänzt
        for (int i = 0; i < durationYears - 1; i++)
        {
            // Each extra contract year adds 364 days, one short of a common year, and the check
            // below adds a week when the result falls before July; with durationYears 1 the loop
            // is skipped and only the one-day step back follows.
            calDate = new CalDate(calDate.AddDays(364), EventDefinitions.Season.None);
            // A date pushed into the first half of the year gets 7 more days, which moves a date
            // in late June past the season change.
            if (calDate.GetMonth() < 7)
                calDate = new CalDate(calDate.AddDays(7), EventDefinitions.Season.None);
        }

        //	Ziehe einen Tag ab
        calDate = new CalDate(calDate.AddDays(-1), EventDefinitions.Season.None);

        //	Fordere eine neue Instanz des CalDate Objects an und lade sie mit den Rückinformationen
        //	des Containers Object. Gebe es wieder zurück.
        return new CalDate(calDate.GetYear(),
            calDate.GetMonth(),
            calDate.GetDay(), EventDefinitions.Season.None);
    }

    /// <summary>
    /// Returns whole months between the start date and the end date from GetContractEndDate and
    /// ignores the days, e.g. start 2024-07-15 and end 2026-06-30 give (6-7) + 2*12 = 23.
    /// </summary>
    public static int GetContractDuration(int years, CalDate _curDate = null, bool beforeGM = false)
    {
        //calDate liefert das genaue ablaufende Datum
        CalDate calDate = GetContractEndDate(years, _curDate, beforeGM);
        // This must be the same date that GetContractEndDate counted from, so the same null
        // fallback to the calendar is used.
        CalDate curDate = _curDate == null ? GameManager.Instance.Calendar.GetCurrentDate() : _curDate;

        //Laufzeit in Monaten
        return (calDate.GetMonth() - curDate.GetMonth()) + ((calDate.GetYear() - curDate.GetYear()) * 12);
    }

    public static void GenerateKickerContract(CalDate currentDay, Kicker targetKicker, Club club)
    {
        //1, 2, 3, 4 oder 5 Jahre mit gewichteten Wahrscheinlichkeiten
        int durations = DorlaRen.Math.MathExtension.GetIntFromPropabilities(new List<int>() { 20, 45, 20, 10, 5 }) + 1;
        // Market worth is computed first because the contract and RandomizeOptions both read it.
        targetKicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(targetKicker, club, true);
        // With beforeGM true, the end date counts a fixed 364 days from currentDay instead of
        // asking the calendar for the season end; the weighted index plus one gives 1 to 5 years.
        KickerContract generatedContract = KickerContract.MakeKickerContract(club,
                GetContractDuration(durations, currentDay, true),
                (decimal)KickerCalculator.CalculateKickerSalary(targetKicker, club),
                currentDay,
                Kicker.TransferOption.None,
                targetKicker.MarketWorth,
                0m, 0m, 0m, 0m, 0m, 0m, 0m,
                false, false,
                0m, 0m, 0m,
                false, 0, false, false, false, 0, false,
                KickerContract.ExpiringReason.None);
        // These values are set only after the contract is built, and TransferSum is computed from
        // the kicker and the date.
        generatedContract.CurrentMarketWorth = targetKicker.MarketWorth;
        generatedContract.TransferSum = ClubCalculator.CalculateTransferSum(targetKicker, currentDay);
        generatedContract.RandomizeBoni();
        targetKicker.AddNewContract(generatedContract);
        // The options are randomized on the contract returned by GetCurrentContract, so this must
        // run after AddNewContract.
        targetKicker.GetCurrentContract().RandomizeOptions(targetKicker.MarketWorth, GameDesignData.Negotiation);
    }

    /// <summary>
    /// Goes back a random number of half-seasons from the current year: seasons start on 1 July and
    /// half-seasons on 1 January.
    /// </summary>
    public static CalDate GetRandomKickerContractStartDate(CalDate currentDate, int semester)
    {
        int randomizedBackwardGoing = DorlaRen.Math.MathExtension.RandomNumber(1, semester);
        // Example with semester 4: a draw of 1 gives 18 months, so 1 year back, on 1 January; a
        // draw of 2 gives 12 months, so 1 July of the previous year; a draw of 4 gives 0, so 1
        // July of the current year.
        int months = (semester - randomizedBackwardGoing) * 6;
        int years = months / 12;
        int _month = months % 12 == 0 ? 7 : 1;
        return new CalDate(currentDate.GetYear() - years, _month, 1, EventDefinitions.Season.None);
    }

    public static void GenerateYouthKickerContract(CalDate currentDay, Kicker targetKicker, Club club)
    {
        //Kontrakt soll bis 30.6. gehen
        int durations = 12;
        // Youth contracts get a fixed market worth of 1000, a fixed 12-month length and zero
        // salary, with no bonuses or options.
        targetKicker.MarketWorth = 1000;
        targetKicker.AddNewContract(KickerContract.MakeKickerContract(club,
        durations,
        0m,
        currentDay,
        Kicker.TransferOption.None,
        targetKicker.MarketWorth,
        0m, 0m, 0m, 0m, 0m, 0m, 0m,
        false, false,
        0m, 0m, 0m,
        false, 0, false, false, false, 0, false,
        KickerContract.ExpiringReason.None
        ));
        // Unlike GenerateKickerContract, this path also writes the club into the kicker's history.
        targetKicker.AddClubToKickerHistory(club.ID);
    }

    /// <summary>
    /// Fills a transfer-market kicker. It picks training, freshness, stamina and motivation from
    /// the configured ranges, sets foot and fan reputation, then builds fresh skills, traits and
    /// training progress.
    /// </summary>
    public static void SetKickerAttributeValues(Kicker k)
    {
        FillKickerSettings settings = GameDesignData.KickerGeneration.TransferFillKickerSettings;
        k.Training = UnityEngine.Random.Range(settings.TrainingRanges[0], settings.TrainingRanges[1]);
        k.Freshness = UnityEngine.Random.Range(settings.FreshnessRanges[0], settings.FreshnessRanges[1]);
        k.Stamina = UnityEngine.Random.Range(settings.StaminaRanges[0], settings.StaminaRanges[1]);
        k.Motivation = UnityEngine.Random.Range(settings.MotivationRanges[0], settings.MotivationRanges[1]);
        // The random index is below the number of FootPreference names and is cast straight to the
        // enum.
        int footCount = Enum.GetNames(typeof(Kicker.FootPreference)).Length;
        int randomFoot = UnityEngine.Random.Range(0, footCount);
        // A kicker with Face 1 always gets the right foot, and every other face keeps an existing
        // foot and fills in only a null one.
        switch (k.Face)
        {
            case 0:
                {
                    if (k.Foot == null)
                        k.Foot = ((Kicker.FootPreference)randomFoot);
                    break;
                }
            case 1:
                {
                    k.Foot = Kicker.FootPreference.Right;
                    break;
                }
            default:
                {
                    if (k.Foot == null)
                        k.Foot = ((Kicker.FootPreference)randomFoot);
                    break;
                }
        }
        SetRandomFanReputation(k);
        // This replaces any existing Skills object, so skills set before this call are lost; the
        // skill helpers below need this object in place.
        if (k.Position == Kicker.Positions.Goalkeeper)
        {
            k.Skills = new GoalKeeperKickerSkills(k.ID);
        }
        else
        {
            k.Skills = new FieldKickerSkills(k.ID);
        }
        // The skill and trait counts here are maximums, and the single-pass helpers may set fewer.
        SetRandomSkills(k, settings.SkillCountMaxAtGeneration);
        SetRandomTraits(k, settings.TraitCountMaxAtGeneration);
        SetRandomTrainingProgress(k);
        k.IsLegendary = IsKickerLegendary();
    }

    /// <summary>
    /// Differs from SetKickerAttributeValues in three ways: the foot is always overwritten, face
    /// does not matter, and the caller's skill and trait counts are exact.
    /// </summary>
    public static void SetYouthAttributeValues(Kicker k, int skillNumberPos, int skillNumberNeg, int traitNumber)
    {
        FillKickerSettings settings = GameDesignData.KickerGeneration.TransferFillKickerSettings;
        k.Training = UnityEngine.Random.Range(settings.TrainingRanges[0], settings.TrainingRanges[1]);
        k.Freshness = UnityEngine.Random.Range(settings.FreshnessRanges[0], settings.FreshnessRanges[1]);
        k.Stamina = UnityEngine.Random.Range(settings.StaminaRanges[0], settings.StaminaRanges[1]);
        k.Motivation = UnityEngine.Random.Range(settings.MotivationRanges[0], settings.MotivationRanges[1]);
        int footCount = Enum.GetNames(typeof(Kicker.FootPreference)).Length;
        int randomFoot = UnityEngine.Random.Range(0, footCount);
        k.Foot = ((Kicker.FootPreference)randomFoot);
        SetRandomFanReputation(k);
        if (k.Position == Kicker.Positions.Goalkeeper)
        {
            k.Skills = new GoalKeeperKickerSkills(k.ID);
        }
        else
        {
            k.Skills = new FieldKickerSkills(k.ID);
        }
        // The positive merits are placed first, and the flaws are then drawn from the skills still
        // free.
        SetRandomSkillsNew(k, skillNumberPos, true);
        SetRandomSkillsNew(k, skillNumberNeg, false);
        SetRandomTraitsNew(k, traitNumber);
        SetRandomTrainingProgress(k);
        k.IsLegendary = IsKickerLegendary();
    }

    /// <summary>
    /// Generates random kicker name
    /// </summary>
    /// <param name="k"></param>
    public static void SetKickerRandomName(Kicker k)
    {
        // First and last names both come from the kicker's native country, and the first name is
        // always drawn as a male name.
        string FirstName = DorlaRen.NameGenerator.GetRandomName(k.NativeCountry.ID, DorlaRen.NameType.Male);
        string LastName = DorlaRen.NameGenerator.GetRandomName(k.NativeCountry.ID, DorlaRen.NameType.LastName);
        k.FirstName = FirstName;
        k.LastName = LastName;
    }

    /// <summary>
    /// Walks the skill list once and uses each list index as the skill index in kicker.Skills. The
    /// walk stops after maximumCount skills are set or at the end of the list.
    /// </summary>
    public static void SetRandomSkills(Kicker kicker, int maximumCount)
    {
        List<KickerSkillObject> skillList = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
        int skillCount = skillList.Count;
        int randomSkillCount = 0;
        // Each eligible skill is set with chance 1/skillCount, e.g. 20 skills give a threshold of
        // 0.95, so each has about a 5% chance.
        float probabilityValue = 1f - (1f / skillCount);
        for (int i = 0; i < skillCount && randomSkillCount < maximumCount; i++)
        {
            if ((skillList[i].skillType == KickerSkills.SkillType.Goalkeeper
                && kicker.Position == Kicker.Positions.Goalkeeper)
                || (skillList[i].skillType == KickerSkills.SkillType.Field
                && kicker.Position != Kicker.Positions.Goalkeeper))
            {
                // A coin flip decides between flaw and merit before the chance test.
                if (UnityEngine.Random.value >= 0.5f)
                {
                    if (UnityEngine.Random.value >= probabilityValue)
                    {
                        // The count goes up only when the set call returns true, so a skill
                        // already held the other way does not use up the maximum.
                        if (kicker.Skills.SetFlawIfNotMerit(i))
                            randomSkillCount += 1;
                    }
                }
                else
                {
                    if (UnityEngine.Random.value >= probabilityValue)
                    {
                        if (kicker.Skills.SetMeritIfNotFlaw(i))
                            randomSkillCount += 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws random indices until exactly maximumCount skills are set. A draw retries when the
    /// skill's type does not match the position or the skill is already a merit or a flaw, so the
    /// loop ends only when enough free matching skills exist.
    /// </summary>
    public static void SetRandomSkillsNew(Kicker kicker, int maximumCount, bool positive)
    {
        List<KickerSkillObject> skillList = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
        int skillCount = skillList.Count;
        int randomSkillCount = 0;

        while(randomSkillCount < maximumCount)
        {
            int randomValue = UnityEngine.Random.Range(0, skillCount);
            if ((skillList[randomValue].skillType == KickerSkills.SkillType.Goalkeeper
                && kicker.Position == Kicker.Positions.Goalkeeper)
                || (skillList[randomValue].skillType == KickerSkills.SkillType.Field
                && kicker.Position != Kicker.Positions.Goalkeeper))
            {
                if (!kicker.Skills.HasMerit(randomValue) && !kicker.Skills.HasFlaw(randomValue))
                {
                    if (positive)
                        kicker.Skills.SetMerit(randomValue);
                    else
                        kicker.Skills.SetFlaw(randomValue);
                    randomSkillCount += 1;
                }
            }
        }
    }

    /// <summary>
    /// Retries random indices until it adds one free merit that matches the position; the loop does
    /// not end if no such skill is left.
    /// </summary>
    public static void AddNewPositiveSkill(Kicker kicker)
    {
        List<KickerSkillObject> skillList = GameDesignData.KickerAttributes.Config.SkillList.SkillList;
        int skillCount = skillList.Count;
        bool addedSkill = false;

        while (!addedSkill)
        {
            int randomValue = UnityEngine.Random.Range(0, skillCount);
            if ((skillList[randomValue].skillType == KickerSkills.SkillType.Goalkeeper
                && kicker.Position == Kicker.Positions.Goalkeeper)
                || (skillList[randomValue].skillType == KickerSkills.SkillType.Field
                && kicker.Position != Kicker.Positions.Goalkeeper))
            {
                if (!kicker.Skills.HasMerit(randomValue) && !kicker.Skills.HasFlaw(randomValue))
                {
                    kicker.Skills.SetMerit(randomValue);
                    addedSkill = true;
                }
            }
        }
    }

    /// <summary>
    /// Removes one random flaw and does nothing when the kicker has none.
    /// </summary>
    public static void RemoveNewNegativeSkill(Kicker kicker)
    {
        List<int> flawSkillsList = kicker.Skills.GetAllFlaws();

        int flawSkillCount = flawSkillsList.Count;

        if (flawSkillCount == 0)
            return;

        bool removedSkill = false;

        while (!removedSkill)
        {
            // The draw is an index into the flaw list taken above, not a skill index.
            int randomValue = UnityEngine.Random.Range(0, flawSkillCount);
            if (kicker.Skills.HasFlaw(flawSkillsList[randomValue]))
            {
                kicker.Skills.RemoveFlaw(flawSkillsList[randomValue]);
                removedSkill = true;
            }
        }
    }

    public static void SetRandomTrainingProgress(Kicker kicker)
    {
        kicker.Skills.RandomizeAllTrainingProgress();
    }

    /// <summary>
    /// Walks the trait list once and adds each trait the kicker lacks with chance
    /// 1/traitsDefinedCount, stopping at maximumCount.
    /// </summary>
    public static void SetRandomTraits(Kicker kicker, int maximumCount)
    {
        KickerAttributesConfig attributeConfig = GameDesignData.KickerAttributes.Config;
        int traitsDefinedCount = attributeConfig.TraitsList.TraitsList.Count;
        int randomTraitCount = 0;
        float probabilityValue = 1f - (1f / traitsDefinedCount);
        for (int i = 0; i < traitsDefinedCount && randomTraitCount < maximumCount; i++)
        {
            if (UnityEngine.Random.value >= probabilityValue
                && kicker.GetTrait(attributeConfig.TraitsList.TraitsList[i].TraitID) == null)
            {
                // GetTrait(i) is read by the same index as TraitsList[i], so the trait added is
                // the one whose ID was just checked.
                KickerTraitSO kickerTraitSO = attributeConfig.TraitsList.GetTrait(i);
                // Each added trait is positive or negative by a coin flip.
                bool positive = UnityEngine.Random.value >= 0.5f;
                KickerTraitObject kickerTrait = KickerTraitObject.FromKickerTraitObject(kickerTraitSO, positive);
                kicker.AddTrait(kickerTrait);
                randomTraitCount += 1;
            }
        }
    }

    /// <summary>
    /// Repeats random draws until maximumCount traits the kicker lacks are added, each with a
    /// coin-flip sign; it keeps drawing while fewer new traits than that are available.
    /// </summary>
    public static void SetRandomTraitsNew(Kicker kicker, int maximumCount)
    {
        KickerAttributesConfig attributeConfig = GameDesignData.KickerAttributes.Config;
        List<KickerTraitSO> traitsList = attributeConfig.TraitsList.TraitsList;
        int randomTraitCount = 0;

        while(randomTraitCount < maximumCount)
        {
            var randomNumber = UnityEngine.Random.Range(0, traitsList.Count);
            var randomTraitId = traitsList[randomNumber].TraitID;
            if (kicker.GetTrait(randomTraitId) == null)
            {
                KickerTraitObject kickerTrait = KickerTraitObject.FromKickerTraitObject(attributeConfig.TraitsList.GetTrait(randomNumber), UnityEngine.Random.value >= 0.5f);
                kicker.AddTrait(kickerTrait);
                randomTraitCount += 1;
            }
        }
    }

    /// <summary>
    /// Adds one positive trait the kicker lacks. After 1001 draws without a free trait it returns
    /// and adds nothing.
    /// </summary>
    public static void AddNewPositvieTrait(Kicker kicker)
    {
        KickerAttributesConfig attributeConfig = GameDesignData.KickerAttributes.Config;
        List<KickerTraitSO> traitsList = attributeConfig.TraitsList.TraitsList;

        bool addedTrait = false;
        var count = 0;
        while (!addedTrait)
        {
            if (count > 1000)
                return;
            var randomNumber = UnityEngine.Random.Range(0, traitsList.Count);
            var randomTraitId = traitsList[randomNumber].TraitID;
            if (kicker.GetTrait(randomTraitId) == null)
            {
                KickerTraitObject kickerTrait = KickerTraitObject.FromKickerTraitObject(attributeConfig.TraitsList.GetTrait(randomNumber), true);
                kicker.AddTrait(kickerTrait);
                addedTrait = true;
            }
            count++;
        }
    }

    /// <summary>
    /// Adds only the first trait in traitList that the kicker lacks and that exists in the config,
    /// then returns at once. When none qualifies or the list is empty, it adds a random positive
    /// trait only if addRandomIfCannotAdd is set.
    /// </summary>
    public static void AddPositvieTraitFromList(Kicker kicker, IList<KickerTraitObject> traitList, bool addRandomIfCannotAdd = false)
    {
        if (traitList.Count > 0)
        {
            KickerAttributesConfig attributeConfig = GameDesignData.KickerAttributes.Config;

            for (var i = 0; i < traitList.Count; i++)
            {
                TrainingEnums.KickerTraits trait = traitList[i].TraitID;
                if (kicker.GetTrait(trait) == null)
                {
                    // A trait ID missing from the config is skipped, and the loop moves on to the
                    // next entry.
                    int traitIndex = attributeConfig.TraitsList.TraitsList.FindIndex(t => t.TraitID == trait);
                    if (traitIndex < 0)
                        continue;
                    KickerTraitObject kickerTrait = KickerTraitObject.FromKickerTraitObject(attributeConfig.TraitsList.GetTrait(traitIndex), true);
                    kicker.AddTrait(kickerTrait);
                    Debug.Log(kicker.GetFullFormattedName() + "inherited trait from Mentor " + kicker.selectedMentor.GetFullFormattedName());
                    return;
                }
            }
        }
        if (addRandomIfCannotAdd)
        {
            AddNewPositvieTrait(kicker);
            Debug.Log("Adds random positive trait because cannot inherit any traits from mentor");
        }
    }

    /// <summary>
    /// Unlike AddNewPositvieTrait this has no draw limit, so it keeps drawing until it finds a
    /// trait the kicker lacks.
    /// </summary>
    public static void AddNewNegativeTrait(Kicker kicker)
    {
        KickerAttributesConfig attributeConfig = GameDesignData.KickerAttributes.Config;
        List<KickerTraitSO> traitsList = attributeConfig.TraitsList.TraitsList;

        bool addedTrait = false;

        while (!addedTrait)
        {
            var randomNumber = UnityEngine.Random.Range(0, traitsList.Count);
            var randomTraitId = traitsList[randomNumber].TraitID;
            if (kicker.GetTrait(randomTraitId) == null)
            {
                KickerTraitObject kickerTrait = KickerTraitObject.FromKickerTraitObject(attributeConfig.TraitsList.GetTrait(randomNumber), false);
                kicker.AddTrait(kickerTrait);
                addedTrait = true;
            }
        }
    }

    public static void SetRandomFanReputation(Kicker kicker)
    {
        int fanCatCount = GameDesignData.KickerAttributes.Config.FanReputationCategories.FanReputationCategories.Count;
        if (fanCatCount > 0)
        {
            // The generator is seeded with the kicker ID, so the same ID always gets the same
            // category index.
            System.Random rnd = new System.Random(kicker.ID);
            switch (kicker.Face)
            {
                case 0:
                    {
                        kicker.FanReputationSOID = rnd.Next(0, fanCatCount);
                        break;
                    }
                case 1:
                    {
                        // Face 1 always gets the last category.
                        kicker.FanReputationSOID = fanCatCount - 1;
                        break;
                    }
                default:
                    {
                        kicker.FanReputationSOID = rnd.Next(0, fanCatCount);
                        break;
                    }
            }
        }
        else
        {
            Debug.LogWarning("config.FanReputationCategories.FanReputationCategories.Count == 0");
            // With no categories configured, the index falls back to 0 and a warning is logged.
            kicker.FanReputationSOID = 0;
        }
    }

    public static bool IsKickerLegendary()
    {
        bool isLegendary = false;
        float legendaryProb = 0f;
        // With legendaryProb at 0, the result is true only when Random.value returns exactly 0.
        if (UnityEngine.Random.value <= legendaryProb)
            isLegendary = true;

        return isLegendary;
    }

    // copies value of the bits into an integer. First element of the bitarray becomes the least significant bit
    public static int BitArrayToInt(BitArray bitArray)
    {
        // CopyTo fills one int, so the array may hold at most 32 bits; e.g. bits [true, false,
        // true] give 5.
        int[] res = new int[1];
        bitArray.CopyTo(res, 0);
        return res[0];
    }

    // copies the lowest definedKickerAttributes bits of an Integer into a bitarray. First element gets the least significant bit
    public static BitArray IntToBitArray(int value, int definedKickerAttributes)
    {
        // The int becomes 32 bits, and the lowest definedKickerAttributes of them are kept, e.g.
        // value 5 with 4 gives [true, false, true, false]; a count above 32 makes Array.Copy
        // throw.
        BitArray rawBitResult = new BitArray(new int[] { value });
        var bitsResult = new bool[rawBitResult.Count];
        rawBitResult.CopyTo(bitsResult, 0);
        var limitedBits = new bool[definedKickerAttributes];
        Array.Copy(bitsResult, 0, limitedBits, 0, definedKickerAttributes);
        return new BitArray(limitedBits);
    }
}
