/*
 * Generates amateur players: either a full set of 22 split 2, 6, 8, 6 across four position groups,
 * or just enough to bring an existing list up to those counts. Age, talent, strength and attribute
 * counts are drawn from weighted tables held on a single lazily created instance; the constructor
 * links the five skill tables into skillNumbers, which GenerateAmateur indexes by talent. Each new
 * player gets an ID, is added to the game data, gets a contract with the current user's club and a
 * normal training intensity. Top-up players also send an inbox message to the current user.
 */
using System.Collections.Generic;
using UnityEngine;
using DorlaRen.Math;
using System.Linq;

public class AmateurRules
{
    private static AmateurRules _instance;

    /// <summary>
    /// Indexed by the cast Kicker.Positions value, so the order must match that enum; the sum of 22
    /// matches the hard-coded 22 in FillUpAmateurs.
    /// </summary>
    List<int> positionAmount = new()
    {
        2, 6, 8, 6
    }; //TW, AW, MF, ST
    List<int> sideProps = new List<int>()
    {
        20, 30, 50
    }; //left, right, dynamic
    /// <summary>
    /// Filled by the constructor with skill2 to skill6 in that order, so index 0 is skill2;
    /// GenerateAmateur indexes it with Talent - 2 for force and 5 - Talent for speed.
    /// </summary>
    List<List<int>> skillNumbers = new List<List<int>>();
    List<int> skill2 = new()
    {
        1, 1
    };
    List<int> skill3 = new()
    {
        1, 1, 1
    };
    List<int> skill4 = new()
    {
        0, 1, 1
    };
    List<int> skill5 = new()
    {
        0, 1, 1, 1
    };
    List<int> skill6 = new()
    {
        0, 0, 1, 1
    };
    //force, speed, tricking
    List<int> abilityNumber = new()
    {
        10, 50, 40
    };
    /// <summary>
    /// Weights for the age draw; GenerateAmateur adds the drawn value to 18.
    /// </summary>
    List<int> Ages = new()
    {
        15, 15, 15, 15, 15, 15, 1, 1, 1, 1, 1, 1, 1, 1, 1
    };
    /// <summary>
    /// Filled lazily on the first GetStrength call, one table per league 1 to 4.
    /// </summary>
    List<List<int>> StrengthRelativeFrequency = new List<List<int>>();
    /// <summary>
    /// GenerateAmateur subtracts the strength draw from 8, so a higher draw gives a weaker player.
    /// </summary>
    List<int> StrengthLeague1 = new()
    {
        1, 1, 1, 1, 1, 1, 1, 0
    };
    List<int> StrengthLeague2 = new()
    {
        0, 1, 1, 1, 1, 1, 1, 1
    };
    List<int> StrengthLeague3 = new()
    {
        0, 0, 0, 1, 1, 1, 1, 1
    };
    List<int> StrengthLeague4 = new()
    {
        0, 0, 0, 0, 0, 1, 1, 1
    };

    /// <summary>
    /// GetTalent adds 1 to the draw taken from these weights.
    /// </summary>
    List<int> TalentRelativeFrequency = new()
    {
        39, 26, 19, 9, 6, 1
    }; //1-6

    /// <summary>
    /// A second construction returns early without filling skillNumbers, so only the first object
    /// ever becomes the stored instance.
    /// </summary>
    private AmateurRules()
    {
        if (_instance != null)
        {
            return;
        }
        skillNumbers.Add(skill2);
        skillNumbers.Add(skill3);
        skillNumbers.Add(skill4);
        skillNumbers.Add(skill5);
        skillNumbers.Add(skill6);
        _instance = this;
    }

    /// <summary>
    /// The first access constructs the object, and its constructor stores itself in _instance.
    /// </summary>
    public static AmateurRules Instance
    {
        get
        {
            if (_instance == null)
                new AmateurRules();
            return _instance;
        }
    }

    /// <summary>
    /// Walks the four position groups in enum order and generates positionAmount[i] players for
    /// group i, giving 22 players in total.
    /// </summary>
    public List<Kicker> GenerateAmateurKickerList(Country clubCountry)
    {
        List<Kicker> kickers = new();
        for(int i = 0; i < positionAmount.Count; i++)
        {
            for(int j = 0; j < positionAmount[i]; j++)
            {
                var kicker = GenerateAmateur(clubCountry, Kicker.ClusterToNewPositions((Kicker.Positions)i));
                kickers.Add(kicker);
            }
        }
        return kickers;
    }

    /// <summary>
    /// Starts from the target counts, subtracts one per existing player's Position (which must cast
    /// to 0 to 3), then fills the remaining slots from the lowest group index upward. Example:
    /// existing counts 2, 6, 7, 5 leave 0, 0, 1, 1 and amountLeft 2, so one MF and then one ST are
    /// generated. Over-full groups go negative and are skipped, and more than 22 existing players
    /// make amountLeft negative, so nothing is added.
    /// </summary>
    public List<Kicker> FillUpAmateurs(Country clubCountry, List<Kicker> kickers)
    {
        List<Kicker> addedKickers = new();
        List<int> curPositionAmount = new()
        {
            2, 6, 8, 6
        };
        foreach (var kicker in kickers)
        {
            curPositionAmount[(int) kicker.Position] -= 1;
        }
        int amountLeft = 22 - kickers.Count;
        int k = 0;
        for(int i = 0; i < amountLeft; i++)
        {
            // k only moves forward because counts only fall; once all four groups are full, the
            // players added so far are returned.
            while(curPositionAmount[k] <= 0)
            {
                k += 1;
                if(k > 3)
                {
                    return addedKickers;
                }
            }
            var kicker = GenerateAmateur(clubCountry, Kicker.ClusterToNewPositions((Kicker.Positions) k));
            addedKickers.Add(kicker);
            curPositionAmount[k] -= 1;
            NewU23KickerMessage(kicker);
        }
        return addedKickers;
    }

    /// <summary>
    /// Builds header, content and footer token strings holding the coach's last name and the new
    /// player's full name, then adds them as one notification to the current user's inbox, stamped
    /// with the current calendar date.
    /// </summary>
    private void NewU23KickerMessage(Kicker kicker)
    {
        var currentUser = GameManager.Instance.GetCurrentUser();
        var header = "{19}{#phr_SalutationM}{$ }{$" + currentUser.currentClub.Coach.LastName + ",}{<br>}";
        var content = "{19}{#phr_PlayerMovesUpToU23|" + kicker.FirstName + " " + kicker.LastName + "}{<br>}";
        var footer = "{19}{#wrds_ClosingFormula}{<br>}{#wrds_YouthDepartment}";
        Inbox.NotificationContainer container = null;
        CalDate curDate = new CalDate(GameManager.Instance.Calendar.GetCurrentDate());
        container = new(new Inbox.NotificationData("NewU23Player",
            header, "", footer,
            curDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(currentUser)
            , 0, currentUser.userID, null, string.Empty, string.Empty, null, Inbox.NotificationContainer.NotificationButtonType.None),
            CoreSystem.InboxCategory.Other, curDate.GetTimeStamp(), GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(currentUser), currentUser.userID,
            Inbox.InboxDataContainer.InboxMessageType.None, content);
        GameManager.Instance.InboxMgr.AddInboxData(container, currentUser);
    }

    /// <summary>
    /// The order of steps matters: the position is set before the sides, age before birth date, and
    /// talent and strength before market worth and the contract, since CalculateContract reads
    /// both. The ID is computed before the player is registered in Data.Kickers and the training
    /// table.
    /// </summary>
    private Kicker GenerateAmateur(Country clubCountry, List<Kicker.NewPositions> cluster)
    {
        var kicker = new Kicker();

        kicker.NativeCountry = Kicker.GetKickerCountry(clubCountry, 4, 6);
        KickerGeneratorHelper.SetKickerRandomName(kicker);

        SettingsService.Instance.KickerPicUtils.SetSpriteForKicker(kicker);

        // Random.Range on ints excludes the upper bound, so any entry of the cluster can be
        // chosen.
        kicker.newPosition = cluster[Random.Range(0, cluster.Count)];
        kicker.Position = Kicker.NewPositionToPosition(kicker.newPosition);
        kicker.GenerateInitialSidePositions(sideProps);

        kicker.Age = 18 + GetAge();
        var isBirthDateAccepted = false;
        // Ages above 18 accept the first drawn birth date. For age 18 the draw repeats until the
        // birth month is later than the current month, or it falls on today's month and day.
        // Example: on 10 March, 5 April and 10 March are accepted, but 3 March is drawn again.
        while (!isBirthDateAccepted)
        {
            kicker.BirthDate = new(KickerGeneratorHelper.AgeToDateTimeTicks(kicker.Age));
            if(kicker.Age > 18)
            {
                isBirthDateAccepted = true;
            }
            if(kicker.BirthDate.GetMonth() > GameManager.Instance.Calendar.GetCurrentDate().GetMonth())
            {
                isBirthDateAccepted = true;
            }
            else if(kicker.BirthDate.GetMonth() == GameManager.Instance.Calendar.GetCurrentDate().GetMonth()
                && kicker.BirthDate.GetDay() == GameManager.Instance.Calendar.GetCurrentDate().GetDay())
            {
                isBirthDateAccepted = true;
            }
        }

        kicker.Talent = GetTalent();

        // The weight tables have eight entries, so the value fed in lies between 1 and 8 before it
        // is mapped from the 0 to 13 range onto 0 to 100. GetStrength's fallback of 7 gives the
        // lowest input, 1.
        kicker.Strength = MathExtension.RemapRange(8 - GetStrength(), 0, 13, 0, 100);

        float marketWorth = (float) KickerCalculator.CalculateKickerMarketworth(kicker) * 0.01f;

        kicker.MarketWorth = (decimal) marketWorth;
        
        kicker.MatchKicker = new MatchKickerCache(kicker);
        // Talent 1 gets no force and talent 6 gets no speed. Force uses skillNumbers[Talent - 2]
        // (talent 6 gives skill6), and speed uses skillNumbers[5 - Talent] (talent 1 gives skill6,
        // talent 5 gives skill2), so the two tables run in opposite directions.
        var forceNumber = 0;
        if(kicker.Talent > 1)
        {
            forceNumber = skillNumbers[kicker.Talent - 2].GetIntFromPropabilities();
        }
        var speedNumber = 0;
        if(kicker.Talent < 6)
        {
            speedNumber = skillNumbers[5 - kicker.Talent].GetIntFromPropabilities();
        }

        KickerGeneratorHelper.SetYouthAttributeValues(kicker, forceNumber, speedNumber, abilityNumber.GetIntFromPropabilities());
        // The int Random.Range calls give foot 0 to 2, freshness 45 to 55 and motivation 91 to
        // 104.
        kicker.Foot = (Kicker.FootPreference) Random.Range(0, 3);
        kicker.Freshness = Random.Range(45, 56);
        kicker.Motivation = Random.Range(91, 105);

        kicker.ID = GameManager.Instance.Data.ComputeNextKickerID();

        
        // Dictionary.Add throws if the computed ID is already a key.
        GameManager.Instance.Data.Kickers.Add(kicker.ID, kicker);

        // The count passed to GetContractDuration depends on age: 18 to 19 gives 2; 20 to 21 gives
        // 2 with a 65 percent chance, else 1; 22 to 23 gives 1 with a 65 percent chance, else 2;
        // 24 and over gives 1.
        var numberOfPrincSpeed = 2;
        if(kicker.Age >= 20 && kicker.Age <= 21)
        {
            numberOfPrincSpeed = Random.Range(0, 100) < 65 ? 2 : 1;
        }
        if(kicker.Age >= 22 && kicker.Age <= 23)
        {
            numberOfPrincSpeed = Random.Range(0, 100) < 65 ? 1 : 2;
        }
        if(kicker.Age >= 24)
        {
            numberOfPrincSpeed = 1;
        }
        var clb = GameManager.Instance.GetClubOfCurrentUser();
        var season = KickerGeneratorHelper.GetContractDuration(numberOfPrincSpeed, null);
        var newContract = KickerContract.MakeKickerContract(clb,
            season,
            CalculateContract(kicker), GameManager.Instance.Calendar.GetCurrentDate(),
            Kicker.TransferOption.None, 0.0m,
            0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, 0.0m, false, false, 0.0m, 0.0m, 0.0m, false, 0, false, false, false, 0, true);
        
        kicker.AddNewContractWithSO(newContract);

        GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[kicker.ID] = Enums.Training.TrainingEnums.TrainingIntensities.Normal;

        return kicker;
    }

    /// <summary>
    /// Maps Strength back onto 0 to 13, rounds it, and multiplies by Talent and 3000. Example:
    /// strength 61.5 rounds to 8, and with talent 3 the salary is 8 * 3 * 3000 = 72000.
    /// </summary>
    private decimal CalculateContract(Kicker kicker)
    {
        var salaryBoni = Mathf.RoundToInt(MathExtension.RemapRange(kicker.Strength, 0f, 100f, 0f, 13f));

        return kicker.Talent * salaryBoni * 3000;
    }

    private int GetAge()
    {
        return Ages.GetIntFromPropabilities();
    }

    /// <summary>
    /// Picks the weight table by the user's league ID 1 to 4; other leagues always get 7, the weakest.
    /// </summary>
    private int GetStrength()
    {
        // The tables are added in league order, so list index i serves league ID i + 1.
        if (StrengthRelativeFrequency.Count == 0)
        {
            StrengthRelativeFrequency.Add(StrengthLeague1);
            StrengthRelativeFrequency.Add(StrengthLeague2);
            StrengthRelativeFrequency.Add(StrengthLeague3);
            StrengthRelativeFrequency.Add(StrengthLeague4);
        }

        for (int i = 0; i < StrengthRelativeFrequency.Count; i++)
        {
            // Reads the current user's club on every pass and compares its league ID with i + 1.
            if((int)GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.GetLeagueID() == (i + 1))
                return StrengthRelativeFrequency[i].GetIntFromPropabilities();
        }
        return 7;
    }

    /// <summary>
    /// Shifts the drawn value up by one, so the lowest draw becomes talent 1.
    /// </summary>
    private int GetTalent()
    {
        return TalentRelativeFrequency.GetIntFromPropabilities() + 1;
    }
}
