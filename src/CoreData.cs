/*
 * Holds the running save game's world and career state in one object, which Json.NET serializes in
 * opt-out mode, so public members are written unless excluded. The constructor creates the empty
 * collections, builds six continents and one standing-order bucket per booking type after the
 * first. The stadium maps, transfer queues and negotiation map are created inline.
 * ComputeNextKickerID lazily seeds its counter from the highest kicker key.
 * InitializeMoveSetPerUserDictionary is a coroutine that must be iterated after Users and each
 * user's club coach are set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MoveEditor;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;


// main class to save and hold the current state of data of the running save game

    [JsonObjectAttribute(MemberSerialization.OptOut)]
public class CoreData
{
    
    public Dictionary<int, Kicker> Kickers;
    public Dictionary<int, ClubChairmen> Chairmen;
    public Dictionary<int,Club> Clubs;
    public Dictionary<int,Squad> Squads;
    public Dictionary<int,Country> Countries;
    public Dictionary<int, CountryRegion> CountryRegions;
    public CreditLimitSettings CreditLimitSettings;
    public Dictionary<int,Continent> Continents;
    public Dictionary<int, NatCup> NatCups;
    /// <summary>
    /// The key is a Kicker object itself, so lookups depend on how Kicker defines equality.
    /// </summary>
    public Dictionary<Kicker, Kicker> YouthMentoring;
    public Dictionary<ScoutingArea.Area, ScoutingArea> ScoutingAreas;
    public Counts Counts;
    public SeasonData initialSeasonData;
    public SeasonHistory SeasonHistory;
    public int CurrentHighestKickerContractID { get; set; }
    public TransferSystemCounts TransferCounts;
    public Queue<TransferRequest> TransferRequestQueue = new Queue<TransferRequest>();
    public Queue<TransferRequest> OnHoldTransferRequestQueue = new Queue<TransferRequest>();
    public GameSessionData GameSessionData;

    public Dictionary<int, PrivateAsset> PrivateLifeAssets;

    //User related handling below
    public Dictionary<int, User> Users;
    public Dictionary<int, Currency> Currencies;

    public Dictionary<long, List<MELVIREN.Negotiations.Negotiation>> Negotiations = new Dictionary<long, List<MELVIREN.Negotiations.Negotiation>>();

    //sponsors
    public Dictionary<int, SponsorTemplate> SponsorTemplates { get; private set; }
    public Dictionary<int, SponsorContract> SponsorContracts { get; private set; }
    public Dictionary<int, Sponsor> SponsorOfferings { get; private set; }
    
    public Dictionary<int, List<Sponsor>> Sponsors;

    //coaches
    public Dictionary<int, Coach> AvailableCoaches;
    public Coach UserCoach;
    public CoachContract UserCoachContract;

    public List<int> KickerIDWithScheduledNegotiations = new List<int>();

    public List<Career.Talent> talents = new List<Career.Talent>();

    // Clothes related
    public Dictionary<int, Jersey[]> Jerseys;
    public Dictionary<User, JerseyUser[]> UserJerseys;

    //Rework related
    public SaveGameSnippetHolder SaveGameSnippetHolder;

    /// <summary>
    /// Zero means the counter has not been seeded yet; ComputeNextKickerID then derives it from the
    /// highest key in Kickers.
    /// </summary>
    public int NextKickerID;
    public List<League> YouthLeagues;
    public CompetitionData CompData;
    /// <summary>
    /// InitializeStandingOrderDictionary fills this with one empty inner dictionary per booking
    /// type, skipping the one whose value is 0.
    /// </summary>
    public Dictionary<FinanceManager.BookingType, Dictionary<int, StandingOrder>> StandingOrders;
    public ScoutData ScoutData;

    //Staff
    public Dictionary<StaffConfigs.StaffType, List<Staff>> Staffs;
    /// <summary>
    /// Both staff maps compare their StaffType keys with the StaffTypeComparer passed in the
    /// constructor.
    /// </summary>
    public Dictionary<StaffConfigs.StaffType, List<Staff>> StaffCandidates;

    //Talent Tree Backup
    public Dictionary<int, Dictionary<Career.ManagerTalentEnums.Tree, Career.TalentTree>> TalentTreePerUser;

    //MoveSets
    public Dictionary<User, Dictionary<Enums.Tactics.Move.Category, Dictionary<Enums.Tactics.Move.StartSituation, List<MoveEditorSerializer.Move>>>> MoveSetPerUser;

    //Stadium changes
    public Dictionary<StadiumSpace.Stadium.BuildingID, Queue<StadiumSpace.StadiumUpgrade>> BuildingsUpgrades = new Dictionary<StadiumSpace.Stadium.BuildingID, Queue<StadiumSpace.StadiumUpgrade>>();
    public Dictionary<StadiumSpace.Stadium.InteriorID, Queue<StadiumSpace.StadiumUpgrade>> InteriorUpgrades = new Dictionary<StadiumSpace.Stadium.InteriorID, Queue<StadiumSpace.StadiumUpgrade>>();
    /// <summary>
    /// Tuple keys compare by value, so a new Tuple with the same sector and component finds the
    /// same queue.
    /// </summary>
    public Dictionary<Tuple<StadiumSpace.Stadium.SectorID, StadiumSpace.Stadium.SectorComponentID>, Queue<StadiumSpace.StadiumUpgrade>> SectorUpgrades = new Dictionary<Tuple<StadiumSpace.Stadium.SectorID, StadiumSpace.Stadium.SectorComponentID>, Queue<StadiumSpace.StadiumUpgrade>>();
    public Dictionary<StadiumSpace.Stadium.InteriorID, StadiumSpace.Interior> Interior = new Dictionary<StadiumSpace.Stadium.InteriorID, StadiumSpace.Interior>();
    public Dictionary<StadiumSpace.Stadium.BuildingID, StadiumSpace.Building> Buildings = new Dictionary<StadiumSpace.Stadium.BuildingID, StadiumSpace.Building>();
    public Dictionary<StadiumSpace.Stadium.SectorID, StadiumSpace.Sector> Sectors = new Dictionary<StadiumSpace.Stadium.SectorID, StadiumSpace.Sector>();
    public Dictionary<StadiumSpace.Stadium.SectorID, Dictionary<int, StadiumSpace.Seats>> Seats = new Dictionary<StadiumSpace.Stadium.SectorID, Dictionary<int, StadiumSpace.Seats>>();
    public Dictionary<StadiumSpace.Stadium.SectorID, StadiumSpace.Roofs> Roofs = new Dictionary<StadiumSpace.Stadium.SectorID, StadiumSpace.Roofs>();
    public Dictionary<StadiumSpace.Stadium.SectorID, StadiumSpace.Security> Security = new Dictionary<StadiumSpace.Stadium.SectorID, StadiumSpace.Security>();

    //Quests
    public Dictionary<int, Dictionary<Career.Quest.QuestContentTypes, List<Quest>>> Quests;

    //Training Statistic
    public Dictionary<int, Enums.Training.TrainingEnums.TrainingIntensities> TrainingIntensityPerKicker;
    public TrainingStatisticData TrainingStatisticData;


    public CoreData()
    {
        this.GameSessionData = new GameSessionData();
        YouthLeagues = new List<League>();
        // Kickers is pre-sized to 65536 entries, so filling it with a large player pool does not
        // repeatedly grow the table.
        Kickers = new Dictionary<int, Kicker>(65536);
        Chairmen = new Dictionary<int, ClubChairmen>();
        PrivateLifeAssets = new Dictionary<int, PrivateAsset>();
        Clubs = new Dictionary<int, Club>();
        Squads = new Dictionary<int, Squad>();
        Countries = new Dictionary<int, Country>();
        CountryRegions = new Dictionary<int, CountryRegion>();
        Continents = BuildContinents();
        Users = new Dictionary<int, User>();
        Currencies = new Dictionary<int, Currency>();
        AvailableCoaches = new Dictionary<int, Coach>();
        Jerseys = new Dictionary<int, Jersey[]>();
        UserJerseys = new Dictionary<User, JerseyUser[]>();
        SaveGameSnippetHolder = new SaveGameSnippetHolder();
        Counts = new Counts();
        SeasonHistory = new SeasonHistory();
        TransferCounts = new TransferSystemCounts();
        CompData = new CompetitionData();
        ScoutData = new ScoutData();
        ScoutingAreas = new Dictionary<ScoutingArea.Area, ScoutingArea>();
        Staffs = new Dictionary<StaffConfigs.StaffType, List<Staff>>(new StaffTypeComparer());
        StaffCandidates = new Dictionary<StaffConfigs.StaffType, List<Staff>>(new StaffTypeComparer());
        TalentTreePerUser = new Dictionary<int, Dictionary<Career.ManagerTalentEnums.Tree, Career.TalentTree>>();
        Sponsors = new Dictionary<int, List<Sponsor>>();
        Quests = new Dictionary<int, Dictionary<Career.Quest.QuestContentTypes, List<Quest>>>();
        TrainingIntensityPerKicker = new Dictionary<int, Enums.Training.TrainingEnums.TrainingIntensities>();
        NatCups = new Dictionary<int, NatCup>();
        YouthMentoring = new Dictionary<Kicker, Kicker>();
        StandingOrders = new Dictionary<FinanceManager.BookingType, Dictionary<int, StandingOrder>>();
        // This call must stay after StandingOrders is assigned, because it adds into that
        // dictionary and would otherwise throw a NullReferenceException.
        InitializeStandingOrderDictionary();
        MoveSetPerUser = new Dictionary<User, Dictionary<Enums.Tactics.Move.Category, Dictionary<Enums.Tactics.Move.StartSituation, List<MoveEditorSerializer.Move>>>>();
        TrainingStatisticData = new TrainingStatisticData();
        SponsorTemplates = new Dictionary<int, SponsorTemplate>();
        SponsorContracts = new Dictionary<int, SponsorContract>();
        SponsorOfferings = new Dictionary<int, Sponsor>();
    }

    /// <summary>
    /// Creates continents 0 to 5, each named by casting its index to GameDesignData.Continents and
    /// taking the enum name. An index with no named member yields the number as text, such as "5".
    /// </summary>
    private Dictionary<int, Continent> BuildContinents()
    {
        Dictionary<int, Continent> continents = new Dictionary<int, Continent>();
        for (int index = 0; index < 6; ++index)
            continents.Add(index, new Continent(index, ((GameDesignData.Continents)index).ToString()));

        return continents;
    }

    /// <summary>
    /// Returns the countries for the given IDs and marks each one playable along the way. Both
    /// branches add the same entry, so the result holds every listed country. An ID missing from
    /// Countries throws KeyNotFoundException, and a repeated ID throws ArgumentException from Add.
    /// The returned dictionary is new, but its Country objects are the shared ones.
    /// </summary>
    public Dictionary<int, Country> GetAllPlayableCountries(List<int> CountryIDlist)
    {
        var countries = new Dictionary<int, Country>();
        foreach (var c in CountryIDlist)
        {
            if (!Countries[c].isPlayable)
            {
                Countries[c].isPlayable = true;
                countries.Add(c, Countries[c]);
            }
            else
            {
                countries.Add(c, Countries[c]);
            }
        }
        return countries;
    }

    /// <summary>
    /// Returns the next unused kicker ID and advances the counter. On the first call, while the
    /// counter is 0, it seeds from the highest key. With keys 3, 7 and 12 it sets 13, returns 13
    /// and leaves 14 for the next call. Max throws InvalidOperationException if Kickers is empty at
    /// that point.
    /// </summary>
    public int ComputeNextKickerID()
    {
        if(NextKickerID == 0) 
        {
            NextKickerID = Kickers.Keys.Max() + 1;
            Debug.Log("CoreData: Setting up NextKickerID before first call " + NextKickerID);
        }
        return NextKickerID++;
    }

    /// <summary>
    /// Adds an empty inner dictionary for each index from 1 up to one less than the number of
    /// BookingType values, cast back to the enum. With five booking types, keys 1 to 4 are created.
    /// </summary>
    private void InitializeStandingOrderDictionary()
    {
        for (int i = 0; i < Enum.GetValues(typeof(FinanceManager.BookingType)).Length; i++)
        {
            if (i == 0)
            {
                continue;
            }

            StandingOrders.Add((FinanceManager.BookingType)i, new Dictionary<int, StandingOrder>());
        }
    }

    /// <summary>
    /// This coroutine makes sure every user has a dictionary for each move category and each start
    /// situation, then loads the move JSON files found for that slot. Nothing runs until the
    /// enumerator is iterated, for example by StartCoroutine. It yields after each loaded file, so
    /// loading spreads over frames. Lists are appended to rather than cleared, so moves already
    /// present stay ahead of the loaded ones.
    /// </summary>
    public IEnumerator InitializeMoveSetPerUserDictionary()
    {
        foreach (KeyValuePair<int, User> user in Users)
        {
            if (!MoveSetPerUser.ContainsKey(user.Value))
                MoveSetPerUser.Add(user.Value, new Dictionary<Enums.Tactics.Move.Category, Dictionary<Enums.Tactics.Move.StartSituation, List<MoveEditorSerializer.Move>>>());

            foreach (Enums.Tactics.Move.Category category in Enumerable.Cast<Enums.Tactics.Move.Category>(Enum.GetValues(typeof(Enums.Tactics.Move.Category))))
            {
                if (!MoveSetPerUser[user.Value].ContainsKey(category))
                    MoveSetPerUser[user.Value].Add(category, new Dictionary<Enums.Tactics.Move.StartSituation, List<MoveEditorSerializer.Move>>());

                foreach (Enums.Tactics.Move.StartSituation startSituation in Enumerable.Cast<Enums.Tactics.Move.StartSituation>(Enum.GetValues(typeof(Enums.Tactics.Move.StartSituation))))
                {
                    if (!MoveSetPerUser[user.Value][category].ContainsKey(startSituation))
                        MoveSetPerUser[user.Value][category].Add(startSituation, new List<MoveEditorSerializer.Move>());

                    // The folder sits under StreamingAssets. Its name joins the club coach's first
                    // and last name with the club ID, followed by MoveSets, the category name and
                    // the start situation name. For example,
                    // <First><Last>42/MoveSets/<category>/<situation> for club 42. A null club or
                    // coach throws here.
                    string path = Path.Combine(Application.streamingAssetsPath, user.Value.currentClub.Coach.FirstName + user.Value.currentClub.Coach.LastName + user.Value.currentClub.ID.ToString(), "MoveSets", category.ToString(), startSituation.ToString());

                    // A missing folder is skipped, leaving that slot's list as it was.
                    if (Directory.Exists(path))
                    {
                        foreach (string file in Directory.GetFiles(path, "*.json"))
                        {
                            MoveSetPerUser[user.Value][category][startSituation].Add(MoveEditorSerializer.LoadMove(file));
                            // Yielding null waits one frame before the next file is read.
                            yield return null;
                        }
                    }
                }
            }
        }
    }
}
