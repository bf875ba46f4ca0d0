/*
 * Keeps the youth department of the user's club: seven age-group lists of youth kickers (index 0
 * oldest, 6 youngest), the academy and mentoring seat lists with a youth-to-mentor map, and the
 * yearly youth camp and youth day dates. A new game builds 22 random kickers per group through
 * GenerateYouth, which draws position, side, talent, skills and strength from the weight tables
 * below, so the constructor fills those tables before Initialize runs. A saved game instead takes
 * the squads from the club and rebuilds the seat lists from each kicker's seat flags. At season
 * start, kickers who outgrow their group move one group older, the oldest leave or become U23
 * players, and every group is refilled to 22 with an inbox notice per new kicker. The remaining
 * methods manage the youth budget standing order, weekly and monthly training through the youth
 * trainer, and random events that change strength, offer talents for purchase or remove a kicker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DorlaRen.Math;


/// <summary>
/// Youth Kicker Manager handles all youth players, their stats and growth. Ah, and the facilities to make them grow up strong and healthy as well.
/// </summary>
public class YouthKickerManager
{
    public CWYouthSquadView YouthKickerTable;

    /// <summary>
    /// PlayerTraining returns youth players and they are divided to 7 different age groups.
    /// 0=Junior, 1= Year3, 2=2016, 3=2015, 4=2014, 5=2013, 6=2012
    /// </summary>
    public List<List<Kicker>> youthKickers = new List<List<Kicker>>();

    /// <summary>
    /// RemoveYouth takes a kicker off this list together with its academy and mentoring seats.
    /// </summary>
    public List<Kicker> YouthKickersInNegotiations = new List<Kicker>();//youthKickers that are been negotiated. Please dont change age etc if the youthkicker until negotiations are finished.
    /// <summary>
    /// Maps a youth kicker to its mentor. Entries come from SetMentorForYouthKicker or, for a saved
    /// game, from GameManager data in the constructor; RemoveFromMentoring drops the entry along
    /// with the seat.
    /// </summary>
    private Dictionary<Kicker, Kicker> YouthKickerToMentor = new Dictionary<Kicker, Kicker>();
    /// <summary>
    /// Kept in step with each kicker's hasAcademySeat flag by AddToAcademy and RemoveFromAcademy,
    /// and rebuilt from those flags by LoadAcademyKickers when a save is loaded.
    /// </summary>
    private List<Kicker> youthInAcademy = new List<Kicker>(); // Al YouthKickers in YouthAcademy
    private List<Kicker> youthInMentoring = new List<Kicker>(); // Al YouthKickers in Mentoring
    private Club youthClub;
    /// <summary>
    /// Captured once in the constructor; FillUpYouth reads the youth formation and coach name from
    /// it, while other methods query GameManager for the current user each time.
    /// </summary>
    private User _curUser;
    /// <summary>
    /// Amount used for the youth budget standing order; SetYouthBudget replaces a value of zero or
    /// less with the league default from YBSwitch.
    /// </summary>
    public int youthBudget;
    /// <summary>
    /// Percent chance, checked in GetStrength, that a youth generated after the initial squads gets
    /// one extra strength point. YBSwitch sets it for league types 1 to 3 and leaves it unchanged
    /// otherwise, so it stays 0 unless set elsewhere.
    /// </summary>
    public int youthBudgetValue;
    private YouthKickerTrainerNew youthTrainer;
    /// <summary>
    /// Both dates are also written to userSettings as DateTime values, which the constructor turns
    /// back into CalDate from their ticks when loading a save.
    /// </summary>
    private CalDate youthCampDate;
    private CalDate youthDayDate;

    private enum YouthNames
    {
        Youth_AYouth,
        Youth_BYouth,
        Youth_CYouth,
        Youth_DYouth,
        Youth_EYouth,
        Youth_FYouth,
        Youth_GYouth,
    }

    //Datatypes used for random creation of youthKickers
    private List<int> positionAmount = new List<int>() { 2, 6, 8, 6 }; // Total amount of GK, forward, midfield and defense
    /// <summary>
    /// GenerateYouth shifts these side weights by age group: the first rises by 10 per group and
    /// the other two drop by 5, so group 2 gets 60, 25, 15 and group 5 gets 90, 10, 0; group 6 is
    /// forced to 100, 0, 0.
    /// </summary>
    private List<int> sidePosProp = new List<int>() { 40, 35, 25 }; // Propability to be able to play on left or right to some extend

    //Datatypes used for random creation of youthKickers
    private List<List<int>> skillNumbers = new List<List<int>>();
    /// <summary>
    /// The constructor adds skill2 to skill6 to skillNumbers in this order. GenerateYouth uses row
    /// talent-2 for moreSkills and row 5-talent for lessSkills: talent 2 draws from skill2 and
    /// skill5, talent 5 from skill5 and skill2, talent 6 from skill6 with no lessSkills, and talent
    /// 1 only from skill6 for lessSkills.
    /// </summary>
    private List<int> skill2 = new List<int>() { 1, 1 };//For 2-star
    private List<int> skill3 = new List<int>() { 1, 1, 1 };//For 3-star
    private List<int> skill4 = new List<int>() { 0, 1, 1 };//For 4-star
    private List<int> skill5 = new List<int>() { 0, 1, 1, 1 };//For 5-star
    private List<int> skill6 = new List<int>() { 0, 0, 1, 1 };//For 6-star
    /// <summary>
    /// Weights for howManySkillsDevoted, shifted by age group in GenerateYouth: the first gains 10
    /// per group and the others lose 5, so group 0 uses 10, 50, 40 and group 6 uses 70, 20, 10.
    /// </summary>
    private List<int> abilitiesProps = new List<int>() { 10, 50, 40 };//How many attributes are devoted to high, medium or low attributes

    /// <summary>
    /// Indexed by league type minus one in GetStrength, so league types must run from 1 to 4.
    /// Shorter lists for lower leagues send more age groups to the low two-way strength draw.
    /// </summary>
    private List<List<int>> strengthLeagues = new List<List<int>>();
    private List<int> strengthLeague1 = new List<int>() { 9, 7, 5, 3, 2 };
    private List<int> strengthLeague2 = new List<int>() { 7, 5, 3, 2 };
    private List<int> strengthLeague3 = new List<int>() { 4, 3, 2 };
    private List<int> strengthLeague4 = new List<int>() { 3, 2 };

    /// <summary>
    /// Talent weights for one to six stars. They add up to 154, which equals 7 groups of 22 initial
    /// kickers, and GetTalent takes one unit from the drawn weight on each initial draw, so the
    /// initial squads use these weights up as a pool. starCopy keeps the unchanged weights for
    /// later generations.
    /// </summary>
    private List<int> starNumbers = new List<int>() { 60, 40, 30, 14, 9, 1 };
    private List<int> starCopy = new List<int>() { 60, 40, 30, 14, 9, 1 };

    //ForStart of Season Clear
    bool firstTime = true;

    //To help with fill up youth
    List<Kicker.NewPositions> possibleDefense = new List<Kicker.NewPositions>();
    /// <summary>
    /// Filled by FillUpYouth with one entry per formation slot in that line, so a position that
    /// appears twice in the formation is twice as likely to be picked by OpenPositions.
    /// </summary>
    List<Kicker.NewPositions> possibleForward = new List<Kicker.NewPositions>();
    List<Kicker.NewPositions> possibleMidfield = new List<Kicker.NewPositions>();

    /// <summary>
    /// Always returns the GUIManager pop-up manager; assigning to it has no effect.
    /// </summary>
    public PopUpManager Manager
    {
        get { return GUIManager.Instance.PopUpMgr; }
        set { }
    }

    /// <summary>
    /// Needs at least one kicker in group 0. It sends the U23 notice for that kicker without
    /// converting him, refills all groups, and runs weekly training twice with YouthTraining set to
    /// 100 between the two calls.
    /// </summary>
    public void YouthKickerNotificationTester()
    {
        NewU23KickerMessage(youthKickers[0][0]);
        FillUpYouth();

        youthTrainer.TrainKickerWeekly(youthKickers[0][0]);
        youthKickers[0][0].YouthTraining = 100;
        youthTrainer.TrainKickerWeekly(youthKickers[0][0]);
    }

    /// <summary>
    /// Get all youth in the AcademyStage
    /// </summary>
    /// <returns></returns>
    public List<Kicker> GetYouthInAcademy()
    {
        // Returns the live list, so changes made by callers skip the hasAcademySeat flag that
        // AddToAcademy and RemoveFromAcademy keep in step.
        return youthInAcademy;
    }

    /// <summary>
    /// Returns null when the kicker has no entry in the mentor map.
    /// </summary>
    public Kicker GetMentorOfKicker(Kicker kicker)
    {
        Kicker mentor = null;
        YouthKickerToMentor.TryGetValue(kicker, out mentor);
        return mentor;
    }

    /// <summary>
    /// A read-only view over the same dictionary, so later mentor changes show through it.
    /// </summary>
    public IReadOnlyDictionary<Kicker, Kicker> GetYouthToMentorDict()
    {
        return YouthKickerToMentor;
    }

    /// <summary>
    /// Replaces the mentor if the youth already has one, otherwise adds a new entry.
    /// </summary>
    public void SetMentorForYouthKicker(Kicker youthKicker, Kicker mentor)
    {
        if (YouthKickerToMentor != null && YouthKickerToMentor.ContainsKey(youthKicker))
        {
            YouthKickerToMentor[youthKicker] = mentor;
        }
        else
        {
            YouthKickerToMentor.TryAdd(youthKicker, mentor);
        }
    }

    /// <summary>
    /// Check if the youth academy is full
    /// </summary>
    /// <returns></returns>
    public bool IsAcademyFull()
    {


        // Seat count comes from the stadium of the user's club on every call, so if seats are
        // reduced the list can exceed the count and this keeps returning true.
        if (youthInAcademy.Count >= GameManager.Instance.GetClubOfCurrentUser().Stadium.GetYouthAcademySeatCount())
        {
            // no more seats available
            return true;
        }

        // Less player in the Academy than available seats;
        return false;
    }

    /// <summary>
    /// Check whether the youth player is assigned to a youth academy seat
    /// </summary>
    /// <param name="kicker">The kicker to be checked</param>
    /// <returns></returns>
    public bool IsAssignedToAcademySeat(Kicker kicker)
    {
        // Membership in the list decides this, not the kicker's hasAcademySeat flag.
        if (youthInAcademy.Contains(kicker))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Add an youth kicker to the youth academy
    /// </summary>
    /// <param name="kicker"></param>
    public void AddToAcademy(Kicker kicker)
    {
        // Add kicker to Academy if not all seats are taken
        if (youthInAcademy.Count < GameManager.Instance.GetClubOfCurrentUser().Stadium.GetYouthAcademySeatCount())
        {
            // Does nothing when all seats are taken. A kicker already in the list is added again
            // if seats remain.
            youthInAcademy.Add(kicker);
            kicker.hasAcademySeat = true;
        }
    }

    /// <summary>
    /// Remove an youth kicker to the youth academy
    /// </summary>
    /// <param name="kicker"></param>
    public void RemoveFromAcademy(Kicker kicker)
    {
        // Remove kicker from mentoring seat
        if (IsAssignedToAcademySeat(kicker))
        {
            // Clears the flag too, so LoadAcademyKickers will not restore the seat from a later
            // save.
            youthInAcademy.Remove(kicker);
            kicker.hasAcademySeat = false;
        }
    }

    /// <summary>
    /// Load existing kickers in the academy.
    /// </summary>
    private void LoadAcademyKickers()
    {
        // Appends without clearing and runs only from the constructor after Initialize has filled
        // youthKickers, so every kicker flagged with a seat in any group is listed once.
        for (int i = 0; i < youthKickers.Count; i++)
        {
            for (int j = 0; j < youthKickers[i].Count; j++)
            {
                if (youthKickers[i][j].hasAcademySeat)
                {
                    youthInAcademy.Add(youthKickers[i][j]);
                }
            }
        }
    }

    /// <summary>
    /// Return all youth players that are currently in mentoring
    /// </summary>
    /// <returns></returns>
    public List<Kicker> GetYouthInMentoring()
    {
        return youthInMentoring;
    }

    /// <summary>
    /// Check if the youth academy is full
    /// </summary>
    /// <returns></returns>
    public bool IsMentoringFull()
    {


        // Passing true asks the stadium for the mentoring seat count instead of the academy count.
        if (youthInMentoring.Count >= GameManager.Instance.GetClubOfCurrentUser().Stadium.GetYouthAcademySeatCount(true))
        {
            // no more seats available
            return true;
        }

        // Less player in the Mentoring than available seats;
        return false;
    }

    /// <summary>
    /// Check whether the youth player is assigned to a youth mentoring seat
    /// </summary>
    /// <param name="kicker">The kicker to be checked</param>
    /// <returns></returns>
    public bool IsAssignedToMentoringSeat(Kicker kicker)
    {
        // Membership in the list decides this, not the kicker's hasMentoringSeat flag.
        if (youthInMentoring.Contains(kicker))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Add an youth kicker to the youth academy mentoring
    /// </summary>
    /// <param name="kicker"></param>
    public void AddToMentoring(Kicker kicker)
    {
        // Add kicker to Academy if not all seats are taken
        if (youthInMentoring.Count < GameManager.Instance.GetClubOfCurrentUser().Stadium.GetYouthAcademySeatCount(true))
        {
            // Does nothing when mentoring seats are full; the mentor itself is set separately
            // through SetMentorForYouthKicker.
            youthInMentoring.Add(kicker);
            kicker.hasMentoringSeat = true;
        }
    }

    /// <summary>
    /// Remove an youth kicker to the youth academy mentoring
    /// </summary>
    /// <param name="kicker"></param>
    public void RemoveFromMentoring(Kicker kicker)
    {
        // Remove kicker from mentoring seat
        if (IsAssignedToMentoringSeat(kicker))
        {
            // The mentor link is removed together with the seat, so GetMentorOfKicker returns null
            // afterwards.
            YouthKickerToMentor.Remove(kicker);
            youthInMentoring.Remove(kicker);
            kicker.hasMentoringSeat = false;
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key; this is called only once, from the constructor, on
    /// an empty map.
    /// </summary>
    private void InitializeYouthMentoringDictionary(Dictionary<Kicker, Kicker> importedDict)
    {
        foreach (var pair in importedDict)
        {
            YouthKickerToMentor.Add(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// Load existing kickers in the mentoring seat.
    /// </summary>
    private void LoadMentoringKickers()
    {
        // Same pattern as LoadAcademyKickers, driven by the hasMentoringSeat flag.
        for (int i = 0; i < youthKickers.Count; i++)
        {
            for (int j = 0; j < youthKickers[i].Count; j++)
            {
                if (youthKickers[i][j].hasMentoringSeat)
                {
                    youthInMentoring.Add(youthKickers[i][j]);
                }
            }
        }
    }

    /// <summary>
    /// Returns true if the given youth player has a preliminary contract. This would make him a youth national player and not eligible to move up.
    /// </summary>
    /// <param name="kicker">The youth player to be checked.</param>
    /// <returns></returns>
    public bool HasPreliminaryContract(Kicker kicker)
    {
        // No contract means no preliminary contract; any contract with a salary other than zero
        // counts as one.
        if (kicker.GetCurrentContract() == null)
        {
            return false;
        }
        // check if the contract has a salary other than 0 (this would indicate a preliminary contract)
        return kicker.GetCurrentContract().Salary != 0;
    }

    /// <summary>
    /// Gives the localized name of the kicker's youth group for notification texts.
    /// </summary>
    public string InWhichYouthIsTheKicker(Kicker k)
    {
        Club.SquadType tmpSquadType;

        // Professional and U23 are not youth teams. Age-group index i maps to squad type i + 2, so
        // the localization key is "Youth_" followed by the enum name.
        if (k.TryGetSquadType(out tmpSquadType) && tmpSquadType > Club.SquadType.U23)
        {
            return SettingsService.GetLocalizedText("Youth_" + tmpSquadType, LocalizationManager.Category.Words);
        }
        // Used when the kicker has no squad type or belongs to the professional or U23 squad.
        return SettingsService.GetLocalizedText("MissingXYouth", LocalizationManager.Category.Words);
    }

    /// <summary>
    /// Order matters: the weight tables must be filled before Initialize, because a new game
    /// generates kickers from them, and Initialize must fill youthKickers before the seat lists are
    /// rebuilt from it.
    /// </summary>
    public YouthKickerManager(Club youthClub, bool saved = false)
    {
        this.youthClub = youthClub;
        _curUser = GameManager.Instance.GetCurrentUser();
        youthTrainer = new YouthKickerTrainerNew(this);

        skillNumbers.Add(skill2);
        skillNumbers.Add(skill3);
        skillNumbers.Add(skill4);
        skillNumbers.Add(skill5);
        skillNumbers.Add(skill6);

        strengthLeagues.Add(strengthLeague1);
        strengthLeagues.Add(strengthLeague2);
        strengthLeagues.Add(strengthLeague3);
        strengthLeagues.Add(strengthLeague4);

        // With saved set, squads come from the club; otherwise seven groups are generated and the
        // talent pool in starNumbers is used up.
        Initialize(saved);

        // If the game is saved, existing academy members and mentorings must be loaded.
        if (saved)
        {
            LoadAcademyKickers();
            LoadMentoringKickers();
            // The dates come back from the userSettings ticks written by SetYouthCampDate and
            // SetYouthDayDate.
            youthCampDate = new CalDate(GameManager.Instance.GetCurrentUser().userSettings.youthCampDate.Ticks);
            youthDayDate = new CalDate(GameManager.Instance.GetCurrentUser().userSettings.youthDayDate.Ticks);
            InitializeYouthMentoringDictionary(GameManager.Instance.Data.YouthMentoring);
            return;
        }

        // A new game draws fresh camp and day dates in the following calendar year.
        SetYouthCampDate();
        SetYouthDayDate();
    }

    /// <summary>
    /// Needed to make sure returned kickers get loaded.
    /// </summary>
    public void Initialize(bool saved)
    {
        // Group i maps to squad type i + 2 for a saved game, so group 0 reads squad type value 2
        // and group 6 reads value 8. Calling this again appends another seven groups.
        for (int i = 0; i < 7; i++)
        {
            // List is filled only once
            if (!saved)
            {
                youthKickers.Add(GenerateInitialYouth(i));
            }
            else
            {
                youthKickers.Add(youthClub.GetKickers((Club.SquadType)i + 2));
            }
        }
    }

    //Generations for initial team and every month/league match
    public List<Kicker> GenerateInitialYouth(int youthNumber)
    {
        // Builds one group for the given age index with initial set, so talents come from the
        // starNumbers pool and strengths use the initial offset in GetStrength.
        List<Kicker> kickers = new List<Kicker>();

        // positionAmount holds 2, 6, 8 and 6, so each group gets 22 kickers, matching the size
        // FillUpYouth keeps up later.
        for (int i = 0; i < positionAmount.Count; i++)
        {
            for (int j = 0; j < positionAmount[i]; j++)
            {
                Kicker kicker = GenerateYouth(Kicker.ClusterToNewPositions((Kicker.Positions)i), youthNumber);
                kickers.Add(kicker);
            }
        }

        return kickers;
    }


    //Generate a new youth kicker of a specific age
    private Kicker GenerateYouth(List<Kicker.NewPositions> cluster, int youthNumber, bool initial = true, bool isLegendary = false)// Youth number: 0=Junior, 1= Year3, 2=2016, 3=2015, 4=2014, 5=2013, 6=2012
    {
        // Builds a complete youth kicker and registers it in the game's global kicker table, but
        // does not add it to any youth group; callers decide where it goes.
        Kicker kicker = new Kicker();

        //KickerPosition line
        Kicker.NewPositions newPosition = cluster[UnityEngine.Random.Range(0, cluster.Count)];
        // The position is picked uniformly from the cluster list, so repeated entries raise a
        // position's chance. UnityEngine.Random.Range with int bounds excludes the upper bound.
        kicker.newPosition = newPosition;
        kicker.Position = Kicker.NewPositionToPosition(kicker.newPosition);

        // The side weights depend on the age group; see sidePosProp.
        List<int> sidePositions = new List<int>();
        sidePositions.Add(sidePosProp[0] + (10 * youthNumber));
        sidePositions.Add(youthNumber != 6 ? sidePosProp[1] - (5 * youthNumber) : 0);
        sidePositions.Add(youthNumber != 6 ? sidePosProp[2] - (5 * youthNumber) : 0);
        kicker.GenerateInitialSidePositions(sidePositions);

        //KickerBase
        kicker.Age = 18 - (youthNumber * 2) - UnityEngine.Random.Range(0, 2);
        // Age is 18 minus twice the group index minus 0 or 1: group 0 gives 17 or 18, group 3
        // gives 11 or 12 and group 6 gives 5 or 6.
        kicker.BirthDate = new CalDate(KickerGeneratorHelper.AgeToDateTimeTicks(kicker.Age));
        kicker.NativeCountry = Kicker.GetKickerCountry(youthClub.Nation, 4, 6);

        // GetStrength works on a 0 to 13 scale that is mapped here to 0 to 100; CalculateContract
        // maps it back.
        kicker.Strength = MathExtension.RemapRange(GetStrength(initial, youthNumber), 0, 13, 0, 100);
        kicker.ID = GameManager.Instance.Data.ComputeNextKickerID();

        // A legendary youth is fixed at talent 6 without calling GetTalent, so neither talent
        // weight list changes.
        kicker.Talent = isLegendary ? 6 : GetTalent(initial);
        int moreSkills = 0;
        if (kicker.Talent > 1)
        {
            // Talent 1 skips this draw because skillNumbers has no row for it.
            moreSkills = MathExtension.GetIntFromPropabilities(skillNumbers[kicker.Talent - 2]);
        }
        int lessSkills = 0;
        if (kicker.Talent < 6)
        {
            // Talent 6 skips this draw; row 5-talent runs from 4 down to 0 for talents 1 to 5.
            lessSkills = MathExtension.GetIntFromPropabilities(skillNumbers[5 - kicker.Talent]);
        }

        //KickerAbilities
        int howManySkillsDevoted = MathExtension.GetIntFromPropabilities(new List<int>() { abilitiesProps[0] + (10 * youthNumber), abilitiesProps[1] - (5 * youthNumber), abilitiesProps[2] - (5 * youthNumber) });
        // howManySkillsDevoted is drawn from abilitiesProps shifted by age, so older groups lean
        // toward the first bucket.
        KickerGeneratorHelper.SetYouthAttributeValues(kicker, moreSkills, lessSkills, howManySkillsDevoted);

        //KickerValue
        kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(kicker, null, true);

        // Market worth is computed before the name is set.
        KickerGeneratorHelper.SetKickerRandomName(kicker);
        // Registered under a fresh ID from ComputeNextKickerID, so the add does not meet a
        // duplicate key. The youth day and talent events also register kickers here that never
        // join a youth group.
        GameManager.Instance.Data.Kickers.Add(kicker.ID, kicker);
        // Every new youth starts at normal training intensity.
        GameManager.Instance.TrainingMgr2.TrainingIntensityPerKicker[kicker.ID] = Enums.Training.TrainingEnums.TrainingIntensities.Normal;
        return kicker;
    }

    /// <summary>
    /// Function to properly remove a kicker from a youth squad and the academy / mentoring seats if he is assigned to one.
    /// </summary>
    /// <param name="kicker">The kicker which is to be removed</param>
    public void RemoveYouth(Kicker kicker)
    {
        // Remove from Academy and Mentoring
        RemoveFromAcademy(kicker);
        // Seats and the negotiation list are cleared first, then the kicker is removed from
        // whichever group holds him.
        RemoveFromMentoring(kicker);
        YouthKickersInNegotiations.Remove(kicker);
        // Remove kicker from youth squad
        for (int i = 0; i < youthKickers.Count; i++)
        {
            // List.Remove removes the first matching entry.
            for (int j = 0; j < youthKickers[i].Count; j++)
            {
                if (youthKickers[i][j] == kicker)
                {
                    youthKickers[i].Remove(youthKickers[i][j]);
                }
            }
        }
    }

    /// <summary>
    /// Returns a strength on the 0 to 13 scale. Groups inside the league list draw from 1 up to the
    /// list value, shifted one entry along when initial. League type 1, initial, group 0 uses value
    /// 7 and gives 1 to 7; non-initial it uses 9 and gives 1 to 9. Groups beyond the list draw 1 or
    /// 2.
    /// </summary>
    private int GetStrength(bool initial, int youthNumber)
    {
        int strength;

        //Get youth number
        int leagueListSize = strengthLeagues[(int)youthClub.CurrentLeague.Type - 1].Count;
        if (youthNumber < leagueListSize - (initial ? 1 : 0))
        {
            // Random.Range excludes its upper bound, so adding 1 gives values from 1 up to the
            // list value.
            strength = (UnityEngine.Random.Range(0, strengthLeagues[(int)youthClub.CurrentLeague.Type - 1][youthNumber + (initial ? 1 : 0)])) + 1;
        }
        else
        {
            // Weight for the value 1 against 2. League type 1 group 4 gives 55 + 5 × (8 − 5 − 3) =
            // 55, so 55 to 45; group 6 gives 65. League type 4 group 6 gives 55 + 5 × (8 − 2 − 1)
            // = 80.
            int strengthOffset = 55 + 5 * (8 - leagueListSize - (7 - youthNumber));
            strength = (MathExtension.GetIntFromPropabilities(new List<int>() { strengthOffset, 100 - strengthOffset })) + 1;
        }

        //Added strength if youthbudget is higher " non-initial Generation"
        if (!initial & (UnityEngine.Random.Range(0, 100) < youthBudgetValue))
        {
            // With youthBudgetValue 15, a random number from 0 to 99 below 15 adds the point, a 15
            // percent chance. The single & evaluates both sides, so a random number is drawn even
            // for initial generation.
            strength++;
            Debug.Log("Strength of newly generated youth kicker got increased by 1 because of the budget");
        }

        return strength;
    }

    /// <summary>
    /// Returns talent 1 to 6, one more than the drawn index.
    /// </summary>
    private int GetTalent(bool initial = true)
    {
        int talent = MathExtension.GetIntFromPropabilities(initial ? starNumbers : starCopy);
        // Only initial draws lower a weight; later draws come from starCopy, whose weights never
        // change.
        starNumbers[talent] -= initial ? 1 : 0;
        return talent + 1;
    }

    //Clean up youth on date change
    public void CleanUpYouthAtSeasonStart()
    {

        // The first call on each instance makes no change. firstTime is not stored, so after
        // loading a save the first season start is skipped as well.
        if (firstTime)
        {
            firstTime = false;
            return;
        }

        if (youthKickers == null)
        {
            return;
        }

        // Promotion must run before the refill so that the groups emptied by promotion get topped
        // back up to 22.
        MoveKickersToHigherYouth();
        FillUpYouth();
        youthClub.UpdateYouthKickers();
    }

    /// <summary>
    /// Converts first, so the given contract is attached and the kicker joins the U23 squad, then
    /// clears his youth group, seats and negotiation entry.
    /// </summary>
    public void MoveYouthKickerToU23(Kicker kicker, KickerContract contract)
    {

        ConvertYouthToU23(kicker, contract);
        RemoveYouth(kicker);
    }


    //Moves kickers from low yough to high youth
    private void MoveKickersToHigherYouth()
    {

        // Runs from group 0 upward, so a kicker moved from group i into group i − 1 is added after
        // that group was checked and moves at most one group per call. j is decremented after each
        // removal so the next kicker, which slides into index j, is not skipped.
        for (int i = 0; i < youthKickers.Count; i++)
        {
            for (int j = 0; j < youthKickers[i].Count; j++)
            {
                if (TooOld(youthKickers[i][j], i))
                {
                    //For bigger youth
                    if (i == 0)
                    {
                        if (HasPreliminaryContract(youthKickers[i][j]))
                        {
                            ConvertYouthToU23(youthKickers[i][j]);
                        }

                        RemoveYouth(youthKickers[i][j]);
                        j--;
                    }

                    else
                    {
                        youthKickers[i - 1].Add(youthKickers[i][j]);
                        youthKickers[i].RemoveAt(j);
                        j--;
                    }
                }
            }
        }
    }

    //Only age count if it is the start of season or bigger and age count of projectile is same and bigger than the current day
    bool TooOld(Kicker kicker, int youth)
    {
        // The age limit is 19 minus twice the group index: 19 for group 0, 7 for group 6. Older
        // kickers are too old. At exactly the limit, a kicker whose birthday month and day fall
        // before today's date stays, and one whose birthday is today or later moves. For example,
        // a 19-year-old born in March stays in July but moves in February.
        if (kicker.Age >= 19 - (youth * 2))
        {
            int currentMonth = GameManager.Instance.Calendar.GetCurrentMonth();

            if (kicker.Age == 19 - (youth * 2))
            {
                if (currentMonth > kicker.BirthDate.GetMonth() || currentMonth == kicker.BirthDate.GetMonth() && GameManager.Instance.Calendar.GetCurrentDay() > kicker.BirthDate.GetDay())
                {
                    return false;
                }
            }

            return true;
        }
        return false;
    }

    //From kicker youth to U23 convert
    private void ConvertYouthToU23(Kicker kicker, KickerContract existingContract = null)
    {

        // Old contracts are expired and the youth standing order for this kicker ID is deleted
        // before the new contract and its standing order are added.
        kicker.ExpireAllContracts();

        GameManager.Instance.Finances.DeleteStandingOrder(FinanceManager.BookingType.Other,
                    kicker.ID, GameManager.Instance.Calendar.GetCurrentDate(), 0); // Delete the standing order of the youth player

        KickerContract contract = existingContract == null ?
            KickerContract.MakeKickerContract(
                kicker.CurrentClub,
                KickerGeneratorHelper.GetContractDuration(2),
                CalculateContract(kicker), GameManager.Instance.Calendar.GetCurrentDate()
            ) :
            existingContract;

        kicker.AddNewContractWithSO(contract);

        // Random.Range excludes the upper bound: foot is one of three enum values, freshness 45 to
        // 55 and motivation 91 to 104.
        kicker.Foot = (Kicker.FootPreference)UnityEngine.Random.Range(0, 3);//No idea what should influence the foot
        kicker.Freshness = UnityEngine.Random.Range(45, 56);//Low balance because of the game and the youth
        kicker.Motivation = UnityEngine.Random.Range(91, 105);
        youthClub.AddKicker(kicker, null, Club.SquadType.U23);
        NewU23KickerMessage(kicker);
    }

    //Inbox gets filled with a notification about the new u23_kicker
    private void NewU23KickerMessage(Kicker kicker)
    {
        // The heading names the club coach by last name and the body fills the kicker's full name
        // into the localized phrase.
        User curUser = GameManager.Instance.GetCurrentUser();

        string inboxMessageHeadling = "{19}" +
                                      "{#phr_SalutationM}" +
                                      "{$ }" +
                                      "{$" + curUser.currentClub.Coach.LastName + ",}" +
                                      "{<br>}";
        string inboxMessage = "{19}" +
                              "{#phr_AYouthToU23|" + kicker.FirstName + " " + kicker.LastName + "}" +
                              "{<br>}";
        string inboxMessageClosingFormula = "{19}" +
                                            "{#wrds_ClosingFormula}" +
                                            "{<br>}" +
                                            "{#wrds_YouthDepartment}";
        //Tab
        Inbox.NotificationContainer inboxContainer = null;
        CalDate inboxDateContainer = new CalDate(GameManager.Instance.Calendar.GetCurrentDate());

        inboxContainer = new Inbox.NotificationContainer
        (new Inbox.NotificationData
        ("NewU23Player", inboxMessageHeadling, "",
        inboxMessageClosingFormula, inboxDateContainer.GetTimeStamp(),
        GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(curUser), 0, curUser.userID,
        null, "", "", null), CoreSystem.InboxCategory.Other, inboxDateContainer.GetTimeStamp(),
        GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(curUser),
        curUser.userID, Inbox.InboxDataContainer.InboxMessageType.None, inboxMessage);
        GameManager.Instance.InboxMgr.AddInboxData(inboxContainer, curUser);
    }

    /// <summary>
    /// Maps strength back to the 0 to 13 scale, rounds it, and pays 3000 per talent-times-strength
    /// point. Example: talent 3 and a rounded strength of 6 give 3 × 6 × 3000 = 54000.
    /// </summary>
    private decimal CalculateContract(Kicker kicker)
    {
        int strength = Mathf.RoundToInt(MathExtension.RemapRange(kicker.Strength, 0, 100, 0, 13));

        return kicker.Talent * strength * 3000;
    }

    //Complete fill empty positions in youth
    private void FillUpYouth()
    {

        // Counts, per position group, the slots of the selected youth formation; this local list
        // is separate from the positionAmount field used for initial squads.
        List<int> positionAmount = new List<int>() { 0, 0, 0, 0 };
        possibleDefense.Clear();
        possibleForward.Clear();
        possibleMidfield.Clear();

        //Get current Formation
        int[] formation = Utils.LineUpHelper.FormationDefinitions[_curUser.userSettings.selectedFormationYouth];
        // Each formation entry gives how many players are placed at the NewPositions value equal
        // to its index. Indices 2 to 4 go to the defense list, 5 to 13 to midfield and 14 and up
        // to forwards; indices 0 and 1 feed only the counts.
        for (int i = 0; i < formation.Length; i++)
        {
            for (int j = 0; j < formation[i]; j++)
            {
                positionAmount[(int)Kicker.NewPositionToPosition((Kicker.NewPositions)i)]++;

                if (i > 1 && i < 5)
                {
                    possibleDefense.Add((Kicker.NewPositions)i);
                }

                if (i > 4 && i < 14)
                {
                    possibleMidfield.Add((Kicker.NewPositions)i);
                }

                if (i > 13)
                {
                    possibleForward.Add((Kicker.NewPositions)i);
                }
            }
        }

        for (int i = 0; i < youthKickers.Count; i++)
        {
            // Only groups with fewer than 22 kickers are topped up; larger groups are left alone.
            if (youthKickers[i].Count < 22)
            {

                int numb = 22 - youthKickers[i].Count;
                for (int j = 0; j < numb; j++)
                {
                    // Positions are counted again for every new kicker so that OpenPositions sees
                    // the kickers added earlier in this loop.
                    List<int> currentPos = new List<int>() { 0, 0, 0, 0 };

                    foreach (Kicker k in youthKickers[i])
                    {
                        currentPos[(int)k.Position]++;
                    }

                    // Non-initial generation: talent comes from starCopy and the budget bonus may
                    // add strength.
                    Kicker kicker = GenerateYouth(OpenPositions(youthKickers[i], currentPos, positionAmount), i, false);
                    youthKickers[i].Add(kicker);

                    // Each added kicker produces its own inbox message naming him and his group.
                    string inboxMessageHeadling = "{19}" +
                                                "{#phr_SalutationM}" +
                                                "{$ }" +
                                                "{$" + _curUser.currentClub.Coach.LastName + ",}" +
                                                "{<br>}";
                    string inboxMessage = "{19}" +
                                        "{#phr_YouthKickerNewKickerNotificationContent|" + kicker.FirstName + " " + kicker.LastName + "|" + InWhichYouthIsTheKicker(kicker) + "}" +
                                        "{<br>}";
                    string inboxMessageClosingFormula = "{19}" +
                                                        "{#wrds_ClosingFormula}" +
                                                        "{<br>}" +
                                                        "{#wrds_YouthDepartment}";
                    //Tab
                    Inbox.NotificationContainer inboxContainer = null;
                    CalDate inboxDateContainer = new CalDate(GameManager.Instance.Calendar.GetCurrentDate());

                    inboxContainer = new Inbox.NotificationContainer
                    (new Inbox.NotificationData
                    ("YouthSquadNewKicker", inboxMessageHeadling, "",
                    inboxMessageClosingFormula, inboxDateContainer.GetTimeStamp(),
                    GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(_curUser), 0, _curUser.userID,
                    null, "", "", null), CoreSystem.InboxCategory.Other, inboxDateContainer.GetTimeStamp(),
                    GameManager.Instance.InboxMgr.GetInboxDataCurrentDayIndexCount(_curUser),
                    _curUser.userID, Inbox.InboxDataContainer.InboxMessageType.None, inboxMessage);
                    GameManager.Instance.InboxMgr.AddInboxData(inboxContainer, _curUser);
                }
            }
        }
    }

    //Get open positions for fill up
    private List<Kicker.NewPositions> OpenPositions(List<Kicker> kickers, List<int> currentKickerPositions, List<int> expectedFormationPositions)
    {
        // Builds the cluster list for GenerateYouth. Each position group wants twice its formation
        // slots, and the list holds one entry per missing kicker, so the chance of a group matches
        // its share of the shortfall. Example: formation slots of 1 GK and 4 defenders with 1 GK
        // and 6 defenders present give one GK entry and two defense entries, a one-in-three chance
        // for GK if nothing else is short.
        List<Kicker.NewPositions> regenPositions = new List<Kicker.NewPositions>();

        List<int> opPositions = new List<int>()
        {
            (expectedFormationPositions[0] * 2) - currentKickerPositions[0],
            (expectedFormationPositions[1] * 2) - currentKickerPositions[1],
            (expectedFormationPositions[2] * 2) - currentKickerPositions[2],
            (expectedFormationPositions[3] * 2) - currentKickerPositions[3]
        };

        // Groups already at or above twice their slots add nothing, so with no shortfall the list
        // comes back empty.
        if (opPositions[0] > 0)
        {
            for (int i = 0; i < opPositions[0]; i++)
            {
                regenPositions.Add(Kicker.NewPositions.GK);
            }
        }

        // Index 1 is filled from possibleDefense, index 3 from possibleForward and index 2 from
        // possibleMidfield.
        if (opPositions[1] > 0)
        {
            for (int i = 0; i < opPositions[1]; i++)
            {
                int x = UnityEngine.Random.Range(0, possibleDefense.Count);
                regenPositions.Add(possibleDefense[x]);
            }
        }

        if (opPositions[3] > 0)
        {
            for (int i = 0; i < opPositions[3]; i++)
            {
                int x = UnityEngine.Random.Range(0, possibleForward.Count);
                regenPositions.Add(possibleForward[x]);
            }
        }

        if (opPositions[2] > 0)
        {
            for (int i = 0; i < opPositions[2]; i++)
            {
                int x = UnityEngine.Random.Range(0, possibleMidfield.Count);
                regenPositions.Add(possibleMidfield[x]);
            }
        }

        return regenPositions;
    }

    /// <summary>
    /// Sets the league default when no budget has been set, then books it as a cost standing order
    /// from today for two years.
    /// </summary>
    public void SetYouthBudget()
    {
        if (youthBudget <= 0)
        {
            YBSwitch();
        }

        CalDate tmpDateContainer = GameManager.Instance.Calendar.GetCurrentDate();
        CalDate tmpEndDateContainer = new CalDate(tmpDateContainer.AddYears(2));
        // UpdateYouthBudget passes the same trailing number when it changes this order.
        GameManager.Instance.Finances.CreateStandingOrder(tmpDateContainer.GetTimeStamp(), tmpEndDateContainer.GetTimeStamp(), new LocalizableWordWithParameter("YouthBudget"), youthBudget, FinanceManager.BookingType.Other, FinanceManager.BookingManner.Cost, 192845);
    }

    //A switch for all youth budgets with youth budget and youth budget value
    private void YBSwitch()
    {
        // League type 1 gets 400000 with a 15 percent bonus chance, type 2 gets 100000 with 10,
        // type 3 gets 25000 with 5; type 4 and any other type get 5000 and keep the current bonus
        // chance.
        switch ((int)youthClub.CurrentLeague.Type)
        {
            case 1:
                youthBudget = 400000;
                youthBudgetValue = 15;
                break;
            case 2:
                youthBudget = 100000;
                youthBudgetValue = 10;
                break;
            case 3:
                youthBudget = 25000;
                youthBudgetValue = 5;
                break;
            case 4:
                youthBudget = 5000;
                break;
            default:
                youthBudget = 5000;
                break;
        }
    }

    /// <summary>
    /// Moves the standing order to a new two-year period from today with the current youthBudget
    /// amount.
    /// </summary>
    public void UpdateYouthBudget()
    {
        CalDate tmpDateContainer = GameManager.Instance.Calendar.GetCurrentDate();
        CalDate tmpEndDateContainer = new CalDate(tmpDateContainer.AddYears(2));
        GameManager.Instance.Finances.UpdateStandingOrder(tmpDateContainer.GetTimeStamp(), tmpEndDateContainer.GetTimeStamp(), youthBudget, FinanceManager.BookingType.Other, 192845);
    }

    /// <summary>
    /// Every kicker in every group is trained once, weekly or monthly as requested.
    /// </summary>
    public void TrainYouthKickers(bool weekly = true)
    {
        for (int i = 0; i < youthKickers.Count; i++)
        {
            for (int j = 0; j < youthKickers[i].Count; j++)
            {
                if (weekly)
                {
                    youthTrainer.TrainKickerWeekly(youthKickers[i][j]);
                }
                else
                {
                    youthTrainer.TrainKickerMonthly(youthKickers[i][j]);
                }
            }
        }
    }

    public void YouthEndOfWeekEvents()
    {
        var staffMgr = GameManager.Instance.StaffMgr;

        // Get youth trainer of the user
        if (staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer).Count > 0)
        {
            // The first listed youth trainer is read only when at least one exists.
            _ = staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer)[0];
        }
    }

    public void YouthEndOfMonthEvents()
    {
        var staffMgr = GameManager.Instance.StaffMgr;

        // Get youth trainer of the user
        if (staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer).Count > 0)
        {
            // The first listed youth trainer is the one whose skills are checked.
            Staff youthTrainer = staffMgr.GetStaffMembers(StaffConfigs.StaffType.YouthTrainer)[0];

            int chance = UnityEngine.Random.Range(0, 100);
            int prob1;
            if (!youthTrainer.HasSkill(StaffSkillIDs.SkillID.YouthTrainer_PositiveCommunication))
            {
                prob1 = 1;
            }
            else
            {
                prob1 = 2;
            }

            chance = UnityEngine.Random.Range(0, 100);
            if (!youthTrainer.HasSkill(StaffSkillIDs.SkillID.YouthTrainer_LeadershipCompetence))
            {
                prob1 = 2;
            }
            else
            {
                prob1 = 1;
            }
        }
    }

    /// <summary>
    /// Adds 8 on the 0 to 100 scale, about one step on the 0 to 13 scale used at generation (100 /
    /// 13 ≈ 7.7). The loop ends on its first pass at the break.
    /// </summary>
    private void EndOfWeekStrengthenYouthKicker()
    {

        Kicker kicker = new Kicker();
        int its = 0;

        while (true)
        {
            if (its >= 500)
            {
                return;
            }

            // Picks a group uniformly, then a kicker within it, so kickers in smaller groups are
            // more likely to be chosen.
            int randomClass = UnityEngine.Random.Range(0, youthKickers.Count);
            int randomKicker = UnityEngine.Random.Range(0, youthKickers[randomClass].Count);
            kicker = youthKickers[randomClass][randomKicker];
            // No upper bound is applied to the raised strength.
            youthKickers[randomClass][randomKicker].Strength += 8;
            break;
        }

        List<string> infos = new List<string>();
        Func<string, string> locW = SettingsService.GetLocalizedWord;
        Func<string, string> locP = SettingsService.GetLocalizedPhrase;
        locP("YouthKickerGainedStrength");
        infos.Add(locP("YouthKickerStrengthImproved1NotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker)));
        infos.Add(locP("YouthKickerStrengthImproved2NotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker)));
        locW("Okay");
    }

    /// <summary>
    /// Same random pick as EndOfWeekStrengthenYouthKicker, but subtracts 8.
    /// </summary>
    private void EndOfWeekWeakenYouthKicker()
    {

        Kicker kicker = new Kicker();
        int its = 0;

        while (true)
        {

            if (its >= 500)
            {
                return;
            }

            int randomClass = UnityEngine.Random.Range(0, youthKickers.Count);
            int randomKicker = UnityEngine.Random.Range(0, youthKickers[randomClass].Count);
            kicker = youthKickers[randomClass][randomKicker];
            // A picked kicker with strength 8 or less is left unchanged and no text is built, so
            // strength stays above zero.
            if (youthKickers[randomClass][randomKicker].Strength <= 8)
            {
                return;
            }
            youthKickers[randomClass][randomKicker].Strength -= 8;
            break;
        }

        List<string> infos = new List<string>();
        Func<string, string> locW = SettingsService.GetLocalizedWord;
        Func<string, string> locP = SettingsService.GetLocalizedPhrase;
        locP("YouthKickerLostStrength");
        infos.Add(locP("YouthKickerStrengthLost1NotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker)));
        infos.Add(locP("YouthKickerStrengthLost2NotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker)));
        locW("Okay");
    }

    /// <summary>
    /// The camp falls in April or May of the next calendar year, on day 1 to 29, since Random.Range
    /// excludes the upper bound; every such day exists in both months.
    /// </summary>
    private void SetYouthCampDate()
    {
        CalendarManager cm = GameManager.Instance.Calendar;
        int youthCampMonth = UnityEngine.Random.Range(4, 6);
        int youthCampDay = UnityEngine.Random.Range(1, 30);
        youthCampDate = new CalDate(cm.GetCurrentYear() + 1, youthCampMonth, youthCampDay);
        GameManager.Instance.GetCurrentUser().userSettings.youthCampDate = youthCampDate.GetDateTime();
    }

    /// <summary>
    /// The youth day falls in September, October or November of the next calendar year, on day 1 to
    /// 29.
    /// </summary>
    private void SetYouthDayDate()
    {
        CalendarManager cm = GameManager.Instance.Calendar;
        int youthDayMonth = UnityEngine.Random.Range(9, 12);
        int youthDayDay = UnityEngine.Random.Range(1, 30);
        youthDayDate = new CalDate(cm.GetCurrentYear() + 1, youthDayMonth, youthDayDay);
        GameManager.Instance.GetCurrentUser().userSettings.youthDayDate = youthDayDate.GetDateTime();
    }

    /// <summary>
    /// Needs the user's youth academy building above stage 1. One random youth kicker gains 8
    /// strength, and the camp is rescheduled whether or not the stage was reached.
    /// </summary>
    private void ShowYouthCampEvent()
    {
        bool hasReqLvl = false;
        if (GameManager.Instance.GetClubOfCurrentUser().Stadium.Buildings[StadiumSpace.Stadium.BuildingID.YouthAcademy].CurrentStage > 1)
        {
            hasReqLvl = true;
        }
        if (hasReqLvl)
        {


            Kicker kicker = new Kicker();
            int its = 0;

            while (true)
            {

                if (its >= 500)
                {
                    return;
                }

                int randomClass = UnityEngine.Random.Range(0, youthKickers.Count);
                int randomKicker = UnityEngine.Random.Range(0, youthKickers[randomClass].Count);
                kicker = youthKickers[randomClass][randomKicker];
                // No upper bound is applied to the raised strength.
                youthKickers[randomClass][randomKicker].Strength += 8;
                break;
            }

            Func<string, string> locW = SettingsService.GetLocalizedWord;
            Func<string, string> locP = SettingsService.GetLocalizedPhrase;
            locW("YouthCamp");
            locP("YouthCampNotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker));
            locW("Okay");
        }
        // SetYouthCampDate always uses the current year plus one.
        SetYouthCampDate();
    }

    /// <summary>
    /// Needs the academy above stage 2. Half the time (0 or 1 out of 0 to 3) a talent-6 youth of a
    /// random age group is generated; otherwise a warning window shows the third event text. The
    /// date is rescheduled in every case.
    /// </summary>
    private void ShowYouthDayEvent()
    {
        bool hasReqLvl = false;
        if (GameManager.Instance.GetClubOfCurrentUser().Stadium.Buildings[StadiumSpace.Stadium.BuildingID.YouthAcademy].CurrentStage > 2)
        {
            hasReqLvl = true;
        }
        if (hasReqLvl)
        {
            List<string> infos = new List<string>();
            Func<string, string> locW = SettingsService.GetLocalizedWord;
            Func<string, string> locP = SettingsService.GetLocalizedPhrase;
            locW("YouthDay");

            if (UnityEngine.Random.Range(0, 4) <= 1)
            {
                List<Kicker.NewPositions> newPositions = new List<Kicker.NewPositions>() { Kicker.NewPositions.GK, Kicker.NewPositions.LB, Kicker.NewPositions.CB, Kicker.NewPositions.RB, Kicker.NewPositions.LM, Kicker.NewPositions.CM, Kicker.NewPositions.RM, Kicker.NewPositions.CAM, Kicker.NewPositions.LW, Kicker.NewPositions.CF, Kicker.NewPositions.RW, Kicker.NewPositions.CDM };
                int youthNumb = UnityEngine.Random.Range(0, 7);
                // The generated youth is registered in the global kicker table but not added to
                // any youth group here.
                Kicker youth = GenerateYouth(newPositions, youthNumb, false, true);

                // WWW is replaced by the name, XXX by the age, YYY by the displayed default
                // strength and ZZZ by the localized position name.
                infos.Add(locP("YouthDayEvent1").Replace("WWW", youth.FirstName + " " + youth.LastName).Replace("XXX", youth.Age.ToString()).Replace("YYY", youth.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength)).Replace("ZZZ", locW(Kicker.NewPositionToNewPositionLocaKey(youth.newPosition))));
                infos.Add(locP("YouthDayEvent2").Replace("WWW", youth.FirstName + " " + youth.LastName).Replace("XXX", youth.Age.ToString()).Replace("YYY", youth.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength)).Replace("ZZZ", locW(Kicker.NewPositionToNewPositionLocaKey(youth.newPosition))));
                locP("YesSure");
                locP("BetterNot");
            }
            else
            {
                string content = locP("YouthDayEvent3");
                Manager.SpawnWarningWindowInfo(locW("Warning"), content, PopUpManager.DisplayOption.None);
            }
        }
        SetYouthDayDate();
    }

    /// <summary>
    /// Generates a talent-6 youth of a random age group and offers him at a price that rises for
    /// older groups.
    /// </summary>
    private void DiscoverLegendaryYouth()
    {
        List<Kicker.NewPositions> newPositions = new List<Kicker.NewPositions>() { Kicker.NewPositions.GK, Kicker.NewPositions.LB, Kicker.NewPositions.CB, Kicker.NewPositions.RB, Kicker.NewPositions.LM, Kicker.NewPositions.CM, Kicker.NewPositions.RM, Kicker.NewPositions.CAM, Kicker.NewPositions.LW, Kicker.NewPositions.CF, Kicker.NewPositions.RW, Kicker.NewPositions.CDM };
        int youthNumb = UnityEngine.Random.Range(0, 7);
        Kicker youth = GenerateYouth(newPositions, youthNumb, false, true);

        decimal cost = new decimal(99999999);

        if (youthNumb >= 2)
        {
            // Groups 2 to 6 draw from 50000 + 25000 × (6 − n) up to 200000 + 100000 × (6 − n), so
            // group 6 draws 50000 to 199999 and group 2 draws 150000 to 599999. Groups 0 and 1
            // draw 250000 to 999999 and 200000 to 799999. The result is rounded to whole 10000s
            // with decimal Math.Round, which rounds halves to even: 125000 becomes 120000.
            cost = Math.Round(UnityEngine.Random.Range(50000 + 25000 * (6 - youthNumb), 200000 + 100000 * (6 - youthNumb)) / new decimal(10000), 0) * new decimal(10000);
        }
        else { cost = Math.Round(UnityEngine.Random.Range(200000 + 50000 * (1 - youthNumb), 800000 + 200000 * (1 - youthNumb)) / new decimal(10000), 0) * new decimal(10000); }



        // The generated kicker and price are kept in the callbacks below, so repeated offers show
        // the same youth at the same cost.
        RepYouthTalentDiscovered(youth, cost);
    }

    private void RepYouthTalentDiscovered(Kicker newLegendaryKicker, decimal cost)
    {
        // Accepting runs the purchase check; success shows the accepted response, failure shows
        // the same offer again, and cancelling shows the declined response.
        ShowYouthTalentDiscoveredPopUp(
            acceptAction: () =>
            {
                PerformPurchaseCheck(price: cost,
                    successAction: () =>
                    {
                        ShowYouthTalentDiscoveredResponse(accepted: true);

                    },
                    failAction: () =>
                    {
                        // Retrying goes through the whole offer again with the same kicker and
                        // cost.
                        RepYouthTalentDiscovered(newLegendaryKicker, cost);
                    }
                    );
            }
            ,
            cancelAction: () =>
            {
                ShowYouthTalentDiscoveredResponse(accepted: false);
            },
            newLegendaryKicker, cost);
    }
    /// <summary>
    /// Checks if the user has enough money to execute a promotion-buy. He has the option to repeat the warning with the confirmpop-up if he didnt have enough money, or he can leave the Normal GUI
    /// Going to Finances or similar, and return afterwards. In this case the WarningWindow gets despanwned and the promotion is not bought, as well as no additional money shifted from The users bank to the KickerDev Account.
    /// </summary>
    /// <param name="price">The price of the given Stadium Upgrade</param>
    /// <param name="successAction">The UnityAction which is to be performed, if the user has enough money to withdraw the given amount.</param>
    /// <param name="failAction">The UnityAction which is to be performed, if the user has NOT enough money to withdraw the given amount.</param>
    private void PerformPurchaseCheck(decimal price, Action successAction, Action failAction)
    {
        // The check runs when the pop-up manager reaches this queued action. Database query
        // collection starts before the finance check and stops after whichever action the user's
        // choice triggers.
        GUIManager.Instance.PopUpMgr.PushPopUp(() =>
        {
            // Each wrapper runs the caller's action first and then executes the queries collected
            // meanwhile.
            Action successAct = () => { successAction(); GameManager.Instance.StopDBCollectAndExecuteQueries(); };//pre performAction in queryList
            Action failAct = () => { failAction(); GameManager.Instance.StopDBCollectAndExecuteQueries(); };//repeat fail Action
            // The price is rounded to a whole amount and booked as merchandising.
            FinancesPurchaseCheckData purchaseCheckData = new FinancesPurchaseCheckData("Merchandise", Math.Round(price), FinanceManager.BookingType.Merchandising);
            // A purchase that needs no credit or overdraft has no fail action.
            purchaseCheckData.AddData(FinanceManager.Purchase.Possible, successAct, null);
            purchaseCheckData.AddData(FinanceManager.Purchase.WithCredit, successAct, failAct);
            purchaseCheckData.AddData(FinanceManager.Purchase.WithOverdraft, successAct, failAct);
            purchaseCheckData.AddData(FinanceManager.Purchase.ViolateOverdraft, successAct, failAct);
            //Block QueryExecution until decision made to repeat Window
            GameManager.Instance.StartDBCollectQueries();

            // Uses the same rounded price as the check data.
            GameManager.Instance.Finances.CheckPurchaseWithPopUp(Math.Round(price), purchaseCheckData);
        });
    }

    private void ShowYouthTalentDiscoveredPopUp(UnityAction acceptAction, UnityAction cancelAction, Kicker kicker, decimal cost)
    {
        List<string> infos = new List<string>();
        Func<string, string> locP = SettingsService.GetLocalizedPhrase;
        locP("YouthKickerTalentDiscovered");
        infos.Add(locP("YouthKickerDiscovered1NotificationContent").Replace("XXX", kicker.Age.ToString()).Replace("YYY", kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength)).Replace("ZZZ", GUIUtilities.ConvertDecimalToStringNoCents(cost)));
        infos.Add(locP("YouthKickerDiscovered2NotificationContent").Replace("WWW", kicker.FirstName + " " + kicker.LastName).Replace("XXX", kicker.Age.ToString()).Replace("YYY", kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength)).Replace("ZZZ", GUIUtilities.ConvertDecimalToStringNoCents(cost)));
        locP("CommitImmediately");
        locP("NoThanks");
    }

    /// <summary>
    /// Shows the result of the talent offer. With automatic gameplay on, nothing is shown.
    /// </summary>
    private void ShowYouthTalentDiscoveredResponse(bool accepted)
    {
        if (SettingsService.Instance.ActivateAutomaticGameplay)
        {
            return;
        }

        {
            Func<string, string> locP = SettingsService.GetLocalizedPhrase;
            // An accepted purchase spawns its pop-up at once; a declined one is pushed onto the
            // pop-up queue and spawned when the manager reaches it.
            if (accepted == true)
            {
                WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                popup.TxtTitle.text = accepted ? locP("Negotiations_Head_Successful") : locP("Negotiations_Head_Failed");
                popup.TxtWarningText.text = accepted ? locP("LegendaryYouthBoughtConfirmation") : locP("LegendaryYouthDeniedConfirmation");
                popup.BtnAccept.onClick.AddListener(() => { popup.CloseButton.onClick.Invoke(); });
                popup.Success = accepted;
            }
            else
            {
                GUIManager.Instance.PopUpMgr.PushPopUp(() =>
                {
                    WarningView_Negotiation popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.NegotiationSuccessFailPopUp).GetComponent<WarningView_Negotiation>();
                    popup.TxtTitle.text = accepted ? locP("Negotiations_Head_Successful") : locP("Negotiations_Head_Failed");
                    popup.TxtWarningText.text = accepted ? locP("LegendaryYouthBoughtConfirmation") : locP("LegendaryYouthDeniedConfirmation");
                    popup.BtnAccept.onClick.AddListener(() => { popup.CloseButton.onClick.Invoke(); });
                    popup.Success = accepted;
                });
            }
        }
    }

    /// <summary>
    /// Picks a random youth kicker without a preliminary contract, shows one of four leaving texts
    /// and removes him from the youth groups and seats.
    /// </summary>
    private void ShowYouthLeavingPopUp()
    {
        Kicker kicker = new Kicker();

        int its = 0;
        bool isKickerFound = false;

        // Gives up after 500 random picks without a match, and then nothing is removed.
        while (!isKickerFound)
        {

            if (its >= 500)
            {
                return;
            }
            its++;

            int randomClass = UnityEngine.Random.Range(0, youthKickers.Count);
            int randomKicker = UnityEngine.Random.Range(0, youthKickers[randomClass].Count);
            // Kickers with a preliminary contract are never picked.
            if (!HasPreliminaryContract(youthKickers[randomClass][randomKicker]))
            {
                kicker = youthKickers[randomClass][randomKicker];
                isKickerFound = true;
            }
        }

        Func<string, string> locW = SettingsService.GetLocalizedWord;
        Func<string, string> locP = SettingsService.GetLocalizedPhrase;
        locP("YouthKickerLeavingClub");

        // Chooses text 1 to 4 with equal chance before the seat check below.
        int random = UnityEngine.Random.Range(0, 4);

        if (random == 0)
        {
            locP("YouthKickerLeaving1NotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker));
            // A kicker holding an academy or mentoring seat is moved to one of texts 2 to 4
            // instead.
            if (IsAssignedToAcademySeat(kicker) || IsAssignedToMentoringSeat(kicker))
            {
                random = UnityEngine.Random.Range(1, 4);
            }
        }
        if (random == 1)
        {
            locP("YouthKickerLeaving2NotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker));
        }
        else if (random == 2)
        {
            locP("YouthKickerLeaving3NotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker));
        }
        else if (random == 3)
        {
            locP("YouthKickerLeaving4NotificationContent").Replace("XXX", kicker.FirstName + " " + kicker.LastName).Replace("YYY", InWhichYouthIsTheKicker(kicker));
        }

        locW("Okay");
        // Removal also frees his seats, mentor link and negotiation entry.
        RemoveYouth(kicker);
    }

}
