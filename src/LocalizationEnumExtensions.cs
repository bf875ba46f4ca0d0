/*
 * Turns game enum values into the string keys used to look up localized text, and forwards keys to
 * SettingsService so a key can be translated in the same call chain. Most members are static
 * extension methods built on a switch: each listed enum value returns a fixed key, and any other
 * value falls through to a fallback, usually the literal "ToBeImplemented". Several overloads take
 * an extra stage number and return a key for the upgrade level of a stadium part or building by
 * dispatching to a private helper per kind. The co-trainer automation overload builds already
 * translated text by joining several SettingsService lookups, and ToPatternType maps clothing to a
 * jersey pattern instead of a key. No state is kept, so calls can come in any order.
 */
using StadiumSpace;
using static StadiumSpace.Stadium;
using StateMachines.MatchViewStates;
using static StateMachines.MatchViewStates.TrainerSpeechView;
using static TrainingIDSystem;
using static Kicker;
using Clubs.Skills;

/// <summary>
/// Every public member takes its enum or string as a "this" parameter, so callers write
/// value.GetLocalizationKey() or key.GetLocalizedText() rather than naming this class.
/// </summary>
public static class LocalizationEnumExtensions
{
    #region Keys

    /// <summary>
    /// The translated text of a key, as SettingsService gives it, so that a key from
    /// GetLocalizationKey can be translated in the same chain.
    /// </summary>
    public static string GetLocalizedText(this string key) => SettingsService.GetLocalizedText(key);

    /// <summary>
    /// Passes the key to SettingsService.GetLocalizedWord unchanged; which table is searched and
    /// what comes back for an unknown key is decided there.
    /// </summary>
    public static string GetLocalizedWord(this string key) => SettingsService.GetLocalizedWord(key);

    /// <summary>
    /// Passes the key to SettingsService.GetLocalizedToken unchanged, like the two methods above,
    /// so all three can be chained directly after a GetLocalizationKey call.
    /// </summary>
    public static string GetLocalizedToken(this string key) => SettingsService.GetLocalizedToken(key);

    #endregion

    #region Staff

    /// <summary>
    /// Most staff types use their enum name as the key, but PhysioTherapist maps to "Masseur" and
    /// Scout to "SecondScout", so renaming an enum member does not change its key here. Any
    /// unlisted value returns the literal "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this StaffConfigs.StaffType type)
        => type switch
        {
            StaffConfigs.StaffType.Chefscout => "Chefscout",
            StaffConfigs.StaffType.CoTrainer => "CoTrainer",
            StaffConfigs.StaffType.Doctor => "Doctor",
            StaffConfigs.StaffType.GoalkeeperTrainer => "GoalkeeperTrainer",
            StaffConfigs.StaffType.PhysioTherapist => "Masseur",
            StaffConfigs.StaffType.Psychologist => "Psychologist",
            StaffConfigs.StaffType.SalesManager => "SalesManager",
            StaffConfigs.StaffType.SalesTeam => "SalesTeam",
            StaffConfigs.StaffType.Scout => "SecondScout",
            StaffConfigs.StaffType.StaminaTrainer => "StaminaTrainer",
            StaffConfigs.StaffType.YouthTrainer => "YouthTrainer",
            _ => "ToBeImplemented"
        };

    #endregion

    #region WeatherProbabilities

    /// <summary>
    /// Bright and Clear get a "_Weather" suffix, so Clear yields "Clear_Weather", while Hot,
    /// Cloudy, Rain, Sleet and Snow use the plain enum name. An unlisted weather returns
    /// "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this WeatherProbabilities.WeatherType type)
        => type switch
        {
            WeatherProbabilities.WeatherType.Hot => "Hot",
            WeatherProbabilities.WeatherType.Bright => "Bright_Weather",
            WeatherProbabilities.WeatherType.Clear => "Clear_Weather",
            WeatherProbabilities.WeatherType.Cloudy => "Cloudy",
            WeatherProbabilities.WeatherType.Rain => "Rain",
            WeatherProbabilities.WeatherType.Sleet => "Sleet",
            WeatherProbabilities.WeatherType.Snow => "Snow",
            _ => "ToBeImplemented"
        };

    #endregion

    #region GUIColors

    /// <summary>
    /// Only the Dark and Bright presets have keys; any other preset returns "ToBeImplemented".
    /// Callers must use this exact method name, which differs from the GetLocalizationKey
    /// overloads.
    /// </summary>
    public static string GetLocalizaionKey(this GUIColors.ColorPreset type)
        => type switch
        {
            GUIColors.ColorPreset.Dark => "Dark",
            GUIColors.ColorPreset.Bright => "Bright",
            _ => "ToBeImplemented"
        };

    #endregion

    #region Sponsor

    /// <summary>
    /// Unlike most methods here, the fallback is "MainSponsor", so an unlisted sponsor type is
    /// labelled as a main sponsor rather than "ToBeImplemented". StadiumName maps to "NamingRights"
    /// and the other types add a "Sponsor" suffix, such as Premium to "PremiumSponsor".
    /// </summary>
    public static string GetLocalizationKey(this Sponsor.SponsorType type) => type switch
    {
        Sponsor.SponsorType.Outfitter => "Outfitter",
        Sponsor.SponsorType.Main => "MainSponsor",
        Sponsor.SponsorType.Premium => "PremiumSponsor",
        Sponsor.SponsorType.Partner => "PartnerSponsor",
        Sponsor.SponsorType.Perimeter => "PerimeterSponsor",
        Sponsor.SponsorType.StadiumName => "NamingRights",
        _ => "MainSponsor"
    };

    #endregion

    #region FinanceManager

    /// <summary>
    /// CreditTake and CreditPayback share the key "Credits_Finances", so a label built from this
    /// key alone reads the same for both booking directions. Every other listed type uses its enum
    /// name, and unlisted types return "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this FinanceManager.BookingType type) => type switch
    {
        FinanceManager.BookingType.Club => "Club",
        FinanceManager.BookingType.CreditTake
        or FinanceManager.BookingType.CreditPayback => "Credits_Finances",
        FinanceManager.BookingType.KickerTransfers => "KickerTransfers",
        FinanceManager.BookingType.Merchandising => "Merchandising",
        FinanceManager.BookingType.Organisation => "Organisation",
        FinanceManager.BookingType.Other => "Other",
        FinanceManager.BookingType.Penalties => "Penalties",
        FinanceManager.BookingType.Premiums => "Premiums",
        FinanceManager.BookingType.SalariesKicker => "SalariesKicker",
        FinanceManager.BookingType.SalariesStaff => "SalariesStaff",
        FinanceManager.BookingType.SpectatorRevenue => "SpectatorRevenue",
        FinanceManager.BookingType.Sponsors => "Sponsors",
        FinanceManager.BookingType.Stadium => "Stadium",
        FinanceManager.BookingType.Cheat => "Cheat",
        _ => "ToBeImplemented"
    };

    #endregion

    #region Stadium

    /// <summary>
    /// Sector keys are the direction prefixed with "Stadium", so NorthEast gives
    /// "StadiumNorthEast". None also has its own key, "StadiumNone", rather than falling back.
    /// </summary>
    public static string GetLocalizationKey(this Stadium.SectorID slot) => slot switch
    {
        SectorID.None => "StadiumNone",
        SectorID.North => "StadiumNorth",
        SectorID.NorthEast => "StadiumNorthEast",
        SectorID.East => "StadiumEast",
        SectorID.SouthEast => "StadiumSouthEast",
        SectorID.South => "StadiumSouth",
        SectorID.SouthWest => "StadiumSouthWest",
        SectorID.West => "StadiumWest",
        SectorID.NorthWest => "StadiumNorthWest",
        _ => "ToBeImplemented"
    };

    /// <summary>
    /// Names the building kind only; the overload taking a stage gives the level name. Street maps
    /// to "Road" and Trainstation to "TrainStation". Train returns "ToBeImplemented" explicitly,
    /// the same value as the fallback.
    /// </summary>
    public static string GetLocalizationKey(this Stadium.BuildingID type) => type switch
    {
        BuildingID.None => "None",
        BuildingID.TrainingFacility => "TrainingFacility",
        BuildingID.Street => "Road",
        BuildingID.Trainstation => "TrainStation",
        BuildingID.Train => "ToBeImplemented",
        BuildingID.Restaurant => "Restaurant",
        BuildingID.YouthAcademy => "YouthAcademy",
        BuildingID.Hospital => "Hospital",
        BuildingID.Busstation => "Busstation",
        BuildingID.Fanshop => "Fanshop",
        BuildingID.Management => "Management",
        BuildingID.Parking => "Parking",
        _ => "ToBeImplemented"
    };

    /// <summary>
    /// Names the interior kind, mostly by dropping the plural, so PitchSurfaces gives
    /// "PitchSurface" and Caterings gives "Catering". The fallback returns type.ToString(), so an
    /// unlisted value becomes its own enum name as a key rather than "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Stadium.InteriorID type) => type switch
    {
        InteriorID.None => "None",
        InteriorID.PitchSurfaces => "PitchSurface",
        InteriorID.Scoreboards => "Scoreboard",
        InteriorID.Sidelines => "Sidelines",
        InteriorID.Dugouts => "Dugouts",
        InteriorID.Restrooms => "Restrooms",
        InteriorID.Caterings => "Catering",
        InteriorID.Floodlights => "Floodlights",
        InteriorID.Speakers => "Speakers",
        _ => type.ToString()
    };

    #endregion

    #region TicketManager

    /// <summary>
    /// Seat type keys are the enum names unchanged, for example RoofedStand gives "RoofedStand";
    /// unlisted types return "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this TicketManager.TicketSeatType type) => type switch
    {
        TicketManager.TicketSeatType.VIP => "VIP",
        TicketManager.TicketSeatType.RoofedSeat => "RoofedSeat",
        TicketManager.TicketSeatType.Seat => "Seat",
        TicketManager.TicketSeatType.RoofedStand => "RoofedStand",
        TicketManager.TicketSeatType.Stand => "Stand",
        _ => "ToBeImplemented"
    };

    #endregion

    #region Product

    /// <summary>
    /// Uses a statement switch instead of a switch expression, with the same result: each quality
    /// returns its enum name as a key, and any other value returns "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Product.ProductQuality productQuality)
    {
        switch (productQuality)
        {
            case Product.ProductQuality.Unknown: return "Unknown";
            case Product.ProductQuality.Reasonable: return "Reasonable";
            case Product.ProductQuality.Good: return "Good";
            case Product.ProductQuality.VeryGood: return "VeryGood";
            case Product.ProductQuality.Amazing: return "Amazing";
            default: return "ToBeImplemented";
        }
    }

    #endregion

    #region Kicker

    /// <summary>
    /// Expands each short position code into a descriptive key, such as CDM to
    /// "CentralDefensiveMidfielder". LAM and RAM map to the "Wide" midfielder keys and LW, CF and
    /// RW to the "Forward" keys. GK shares "Goalkeeper" with Positions.Goalkeeper further down.
    /// </summary>
    public static string GetLocalizationKey(this NewPositions slot) => slot switch
    {
        NewPositions.GK => "Goalkeeper",
        NewPositions.LB => "LeftDefender",
        NewPositions.CB => "CentralDefender",
        NewPositions.RB => "RightDefender",
        NewPositions.LWB => "LeftWingDefender",
        NewPositions.CDM => "CentralDefensiveMidfielder",
        NewPositions.RWB => "RightWingDefender",
        NewPositions.LM => "LeftMidfielder",
        NewPositions.CM => "CentralMidfielder",
        NewPositions.RM => "RightMidfielder",
        NewPositions.LAM => "LeftWideMidfielder",
        NewPositions.CAM => "CentralAttackingMidfielder",
        NewPositions.RAM => "RightWideMidfielder",
        NewPositions.LW => "LeftForward",
        NewPositions.CF => "CentralForward",
        NewPositions.RW => "RightForward",
        _ => "ToBeImplemented"
    };

    #endregion

    #region TrainerSpeechView

    /// <summary>
    /// Condition maps to "Stamina", Fresh to "Freshness" and Power to "Strength", while Moral keeps
    /// its name. An unlisted value returns a sentence instead of a key, so it will not match a
    /// table entry the way "ToBeImplemented" might.
    /// </summary>
    public static string GetLocalizationKey(this TrainerSpeechView.EAdditionValue eAdditionValue)
        => eAdditionValue switch
        {
            EAdditionValue.Condition => "Stamina",
            EAdditionValue.Fresh => "Freshness",
            EAdditionValue.Moral => "Moral",
            EAdditionValue.Power => "Strength",
            _ => "NotImplemented, should never happen."
        };


    #endregion

    #region Position

    /// <summary>
    /// Covers the four broad position groups, which are separate from the detailed NewPositions
    /// codes above; unlisted values return "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Kicker.Positions position) => position switch
    {
        Positions.Defense => "Defense",
        Positions.Forward => "Forward",
        Positions.Goalkeeper => "Goalkeeper",
        Positions.Midfield => "Midfield",
        _ => "ToBeImplemented"
    };

    #endregion

    #region Education

    /// <summary>
    /// None maps to "CurrentlyNotTransferable", so a player without an option shows that wording
    /// rather than an empty or "None" label.
    /// </summary>
    public static string GetLocalizationKey(this TransferOption transferOption) => transferOption switch
    {
        TransferOption.Loan => "Loan",
        TransferOption.LoanWithPossiblePurchase => "LoanWithPossiblePurchase",
        TransferOption.None => "CurrentlyNotTransferable",
        TransferOption.Purchase => "Purchase",
        _ => "ToBeImplemented"
    };

    #endregion

    #region LeagueID

    /// <summary>
    /// Every listed league or cup returns its enum name unchanged as the key; unlisted values
    /// return "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this RulesStore.LeagueID leagueId) => leagueId switch
    {
        RulesStore.LeagueID.ForeignLeague => "ForeignLeague",
        RulesStore.LeagueID.FirstLeague => "FirstLeague",
        RulesStore.LeagueID.SecondLeague => "SecondLeague",
        RulesStore.LeagueID.ThirdLeague => "ThirdLeague",
        RulesStore.LeagueID.FourthLeague => "FourthLeague",
        RulesStore.LeagueID.FifthLeague => "FifthLeague",
        RulesStore.LeagueID.SixthLeague => "SixthLeague",
        RulesStore.LeagueID.SeventhLeague => "SeventhLeague",
        RulesStore.LeagueID.EighthLeague => "EighthLeague",
        RulesStore.LeagueID.AmateurCup => "AmateurCup",
        RulesStore.LeagueID.NationalCup => "NationalCup",
        RulesStore.LeagueID.ChampionsLeague => "ChampionsLeague",
        RulesStore.LeagueID.EuropaLeague => "EuropaLeague",
        RulesStore.LeagueID.WorldCup => "WorldCup",
        RulesStore.LeagueID.EuropaCup => "EuropaCup",
        RulesStore.LeagueID.YouthLeague => "YouthLeague",
        _ => "ToBeImplemented"
    };

    #endregion

    #region TrainingAspects

    /// <summary>
    /// Playform maps to "FormOfPlay"; the other aspects, including None, use their enum names.
    /// </summary>
    public static string GetLocalizationKey(this TrainingAspects aspect) => aspect switch
    {
        TrainingAspects.None => "None",
        TrainingAspects.Regeneration => "Regeneration",
        TrainingAspects.Condition => "Condition",
        TrainingAspects.Technique => "Technique",
        TrainingAspects.Playform => "FormOfPlay",
        TrainingAspects.Playstyles => "Playstyles",
        _ => "ToBeImplemented"
    };

    #endregion

    #region Skill

    /// <summary>
    /// Two pairs share a key: PressingAgainst and CounterPressingStyle both give "CounterPressing",
    /// and WingPlay and WingPlayStyle both give "WingPlay", so those skills show the same label.
    /// The style entries drop the "Style" suffix, except IndividualStyle. The fallback is "To Be
    /// Implemented" with spaces, which is a different string from the "ToBeImplemented" used by the
    /// other methods.
    /// </summary>
    public static string GetLocalizationKey(this Clubs.Skills.ID skillId) => skillId switch
    {
        Clubs.Skills.ID.InjuryProneness => "InjuryProneness",
        Clubs.Skills.ID.Shots => "Shots",
        Clubs.Skills.ID.Running => "Running",
        Clubs.Skills.ID.Header => "Header",
        Clubs.Skills.ID.Pass => "Pass",
        Clubs.Skills.ID.Flanking => "Flanking",
        Clubs.Skills.ID.BallTechnique => "BallTechnique",
        Clubs.Skills.ID.ChanceCreation => "ChanceCreation",
        Clubs.Skills.ID.ConversionRatio => "ConversionRatio",
        Clubs.Skills.ID.Dribbling => "Dribbling",
        Clubs.Skills.ID.Pressing => "Pressing",
        Clubs.Skills.ID.PressingAgainst => "CounterPressing",
        Clubs.Skills.ID.FallBack => "FallBack",
        Clubs.Skills.ID.DefensiveFormation => "DefensiveFormation",
        Clubs.Skills.ID.DefenseOfOffense => "DefenseOfOffense",
        Clubs.Skills.ID.SavePlaymakingInDefense => "SavePlaymakingInDefense",
        Clubs.Skills.ID.WingPlay => "WingPlay",
        Clubs.Skills.ID.DirectAttacks => "DirectAttacks",
        Clubs.Skills.ID.Standards => "Standards",
        Clubs.Skills.ID.IndividualPlays => "IndividualPlays",
        Clubs.Skills.ID.LongBallsStyle => "LongBalls",
        Clubs.Skills.ID.CounterPressingStyle => "CounterPressing",
        Clubs.Skills.ID.TikiTakaStyle => "TikiTaka",
        Clubs.Skills.ID.CounterStyle => "Counter",
        Clubs.Skills.ID.WingPlayStyle => "WingPlay",
        Clubs.Skills.ID.BallPossessionStyle => "BallPossession",
        Clubs.Skills.ID.BlockStyle => "Block",
        Clubs.Skills.ID.IndividualStyle => "IndividualStyle",
        _ => "To Be Implemented"
    };

    #endregion

    #region TrainingUnit

    /// <summary>
    /// Mostly matches the skill keys above, with one difference: the WingPlay unit maps to
    /// "WingAttack" while WingPlayStyle maps to "WingPlay". PressingAgainst and
    /// CounterPressingStyle again share "CounterPressing".
    /// </summary>
    public static string GetLocalizationKey(this TrainingUnits unit) => unit switch
    {
        TrainingUnits.Free => "Free",
        TrainingUnits.Regeneration => "Regeneration",
        TrainingUnits.SocialEngagement => "SocialEngagement",
        TrainingUnits.MotivationExercises => "MotivationExercises",
        TrainingUnits.Punishment => "Punishment",
        TrainingUnits.Matchplan => "Matchplan",
        TrainingUnits.EasyCondition => "EasyCondition",
        TrainingUnits.HardCondition => "HardCondition",
        TrainingUnits.BrutalCondition => "BrutalCondition",
        TrainingUnits.Gymnastics => "Gymnastics",
        TrainingUnits.StrengthTraining => "StrengthTraining",
        TrainingUnits.Sprints => "Sprints",
        TrainingUnits.Header => "Header",
        TrainingUnits.Pass => "Pass",
        TrainingUnits.Flanking => "Flanking",
        TrainingUnits.BallTechnique => "BallTechnique",
        TrainingUnits.ChanceCreation => "ChanceCreation",
        TrainingUnits.ConversionRatio => "ConversionRatio",
        TrainingUnits.Dribbling => "Dribbling",
        TrainingUnits.Pressing => "Pressing",
        TrainingUnits.PressingAgainst => "CounterPressing",
        TrainingUnits.FallBack => "FallBack",
        TrainingUnits.PracticeSession => "PracticeSession",
        TrainingUnits.DefensiveFormation => "DefensiveFormation",
        TrainingUnits.DefenseOfOffense => "DefenseOfOffense",
        TrainingUnits.SavePlaymakingInDefense => "SavePlaymakingInDefense",
        TrainingUnits.WingPlay => "WingAttack",
        TrainingUnits.DirectAttacks => "DirectAttacks",
        TrainingUnits.Standards => "Standards",
        TrainingUnits.IndividualPlays => "IndividualPlays",
        TrainingUnits.LongBallsStyle => "LongBalls",
        TrainingUnits.CounterPressingStyle => "CounterPressing",
        TrainingUnits.TikiTakaStyle => "TikiTaka",
        TrainingUnits.CounterStyle => "Counter",
        TrainingUnits.WingPlayStyle => "WingPlay",
        TrainingUnits.BallPossessionStyle => "BallPossession",
        TrainingUnits.BlockStyle => "Block",
        TrainingUnits.IndividualStyle => "IndividualStyle",
        _ => "ToBeImplemented"
    };

    #endregion

    #region IDSystem

    #region SectorComponentID

    /// <summary>
    /// Only Security has level names: stages 0 and 1 both give "None", 2 gives "Good" and 3 gives
    /// "Excellent". For example, Security at stage 1 still shows "None". Any other component, or a
    /// Security stage outside 0 to 3, returns "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Stadium.SectorComponentID type, int currentStage)
    {
        switch (type)
        {
            // The default label comes first, but C# runs it only when no case label matches, so
            // its position has no effect on the result.
            default:
                return "ToBeImplemented";
            case SectorComponentID.Security:
                switch (currentStage)
                {
                    case 0: return "None";
                    case 1: return "None";
                    case 2: return "Good";
                    case 3: return "Excellent";
                    default: return "ToBeImplemented";
                }
        }
    }

    #endregion

    #region InteriorID

    /// <summary>
    /// Dispatches to one helper per interior kind and returns the name of the current stage, not
    /// the kind. The keys are plain level words shared across kinds, so floodlights and speakers at
    /// stage 1 both give "Standard". None returns "ToBeImplemented" here, while the one-argument
    /// overload gives "None".
    /// </summary>
    public static string GetLocalizationKey(this Stadium.InteriorID type, int currentStage)
    {
        return type switch
        {
            InteriorID.None => "ToBeImplemented",
            InteriorID.PitchSurfaces => GetPitchSurfaceLocaKey(currentStage),
            InteriorID.Scoreboards => GetScoreboardLocaKey(currentStage),
            InteriorID.Sidelines => GetSidelineLocaKey(currentStage),
            InteriorID.Dugouts => GetDugoutLocaKey(currentStage),
            InteriorID.Restrooms => GetRestroomLocaKey(currentStage),
            InteriorID.Caterings => GetCateringLocaKey(currentStage),
            InteriorID.Floodlights => GetFloodlightLocaKey(currentStage),
            InteriorID.Speakers => GetSpeakerLocaKey(currentStage),
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Accepts stages 0 to 4; stage 0 is "None" and stage 3 is "Large". Negative stages or stages
    /// above 4 return "ToBeImplemented".
    /// </summary>
    static string GetFloodlightLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "Standard",
            2 => "Small",
            3 => "Large",
            4 => "VeryLarge",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Restroom levels run from 0 ("None") to 4 ("Centre"), with stage 2 being "Trailer"; anything
    /// outside 0 to 4 returns "ToBeImplemented".
    /// </summary>
    static string GetRestroomLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "Plastic",
            2 => "Trailer",
            3 => "Portable",
            4 => "Centre",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Stage 0 is "Grass" rather than "None", and only stages 0 to 2 are named. Stage 2 gives
    /// "HeatedGrass" and stage 3 already returns "ToBeImplemented".
    /// </summary>
    static string GetPitchSurfaceLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "Grass",
            1 => "GoodGrass",
            2 => "HeatedGrass",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// The keys "LEDSmall" and "LEDLarge" are also used by sidelines, but at stages 3 and 4 instead
    /// of 2 and 3. This means the same key can describe different stage numbers on different parts.
    /// </summary>
    static string GetScoreboardLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "Clock",
            2 => "LEDSmall",
            3 => "LEDLarge",
            4 => "VideoCube",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Sideline levels run 0 to 4, from "None" through "Tape" and "Wooden" to the two LED keys;
    /// other values return "ToBeImplemented".
    /// </summary>
    static string GetSidelineLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "Tape",
            2 => "Wooden",
            3 => "LEDSmall",
            4 => "LEDLarge",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Dugout levels run 0 ("None") to 4 ("Luxury"), with stage 3 being "RoofedBench"; values
    /// outside that range return "ToBeImplemented".
    /// </summary>
    static string GetDugoutLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "Chairs",
            2 => "Bench",
            3 => "RoofedBench",
            4 => "Luxury",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Only stages 0 to 3 are named, so stage 4 already returns "ToBeImplemented". Stage 3 gives
    /// "Restaurant", the same key the one-argument BuildingID overload returns for the Restaurant
    /// building.
    /// </summary>
    static string GetCateringLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "Drinks",
            2 => "Kiosk",
            3 => "Restaurant",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Uses the same keys as floodlights for stages 0 to 3 but stops there, so a speaker at stage 4
    /// returns "ToBeImplemented" where a floodlight would give "VeryLarge".
    /// </summary>
    static string GetSpeakerLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "Standard",
            2 => "Small",
            3 => "Large",
            _ => "ToBeImplemented"
        };
    }

    #endregion

    #region BuildingID

    /// <summary>
    /// Only YouthAcademy, TrainingFacility and Parking have level names. The nine listed buildings
    /// return "ToBeImplemented" explicitly, the same value as the default, so adding a level helper
    /// for one of them means moving its case out of that group.
    /// </summary>
    public static string GetLocalizationKey(this Stadium.BuildingID type, int currentStage)
    {
        switch (type)
        {
            default:
                return "ToBeImplemented";
            case BuildingID.None:
            case BuildingID.Street:
            case BuildingID.Trainstation:
            case BuildingID.Train:
            case BuildingID.Restaurant:
            case BuildingID.Hospital:
            case BuildingID.Busstation:
            case BuildingID.Fanshop:
            case BuildingID.Management:
                return "ToBeImplemented";
            case BuildingID.YouthAcademy:
                return GetYouthAcademyLocaKey(currentStage);
            case BuildingID.TrainingFacility:
                return GetTrainingLocaKey(currentStage);
            case BuildingID.Parking:
                return GetParkingLocaKey(currentStage);
        }
    }

    /// <summary>
    /// Parking stages 0 to 3 go from "None" to "LargeCarPark", with stage 2 being "MediumCarPark";
    /// other stages return "ToBeImplemented".
    /// </summary>
    static string GetParkingLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "SmallCarPark",
            2 => "MediumCarPark",
            3 => "LargeCarPark",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Youth academy has only stages 0 to 2, with stage 2 being "CoachingCentre", so stage 3
    /// already returns "ToBeImplemented".
    /// </summary>
    static string GetYouthAcademyLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "YouthSchool",
            2 => "CoachingCentre",
            _ => "ToBeImplemented"
        };
    }

    /// <summary>
    /// Stage 3 gives "TrainingFacility", the same key the one-argument BuildingID overload uses for
    /// the building kind, so the top level and the kind share a label.
    /// </summary>
    static string GetTrainingLocaKey(int currentStage)
    {
        return currentStage switch
        {
            0 => "None",
            1 => "TrainingGround",
            2 => "GoodTrainingGround",
            3 => "TrainingFacility",
            _ => "ToBeImplemented"
        };
    }

    #endregion

    #endregion

    #region Geography

    /// <summary>
    /// Each area returns its enum name as the key except WesternAsia, which gives "WestAsia". None
    /// has its own key, and unmatched values reach the default listed first.
    /// </summary>
    public static string GetLocalizationKey(this ScoutingArea.Area area)
    {
        switch (area)
        {
            default:
                return "ToBeImplemented";
            case ScoutingArea.Area.None:
                return "None";
            case ScoutingArea.Area.CentralAmerica:
                return "CentralAmerica";
            case ScoutingArea.Area.NorthAmerica:
                return "NorthAmerica";
            case ScoutingArea.Area.SouthAmerica:
                return "SouthAmerica";
            case ScoutingArea.Area.CentralAfrica:
                return "CentralAfrica";
            case ScoutingArea.Area.NorthAfrica:
                return "NorthAfrica";
            case ScoutingArea.Area.EastAfrica:
                return "EastAfrica";
            case ScoutingArea.Area.SouthAfrica:
                return "SouthAfrica";
            case ScoutingArea.Area.WestAfrica:
                return "WestAfrica";
            case ScoutingArea.Area.Oceania:
                return "Oceania";
            case ScoutingArea.Area.CentralAsia:
                return "CentralAsia";
            case ScoutingArea.Area.EastAsia:
                return "EastAsia";
            case ScoutingArea.Area.SouthEastAsia:
                return "SouthEastAsia";
            case ScoutingArea.Area.SouthAsia:
                return "SouthAsia";
            case ScoutingArea.Area.WesternAsia:
                return "WestAsia";
            case ScoutingArea.Area.CentralEurope:
                return "CentralEurope";
            case ScoutingArea.Area.NorthernEurope:
                return "NorthernEurope";
            case ScoutingArea.Area.EasternEurope:
                return "EasternEurope";
            case ScoutingArea.Area.SouthernEurope:
                return "SouthernEurope";
            case ScoutingArea.Area.WesternEurope:
                return "WesternEurope";
        }
    }


    #endregion

    #region Formation

    /// <summary>
    /// Keys match the style entries of the skill map, so a play style and its style skill share a
    /// label; for example, LongBalls gives "LongBalls" here and LongBallsStyle gives "LongBalls"
    /// there. Individual maps to "IndividualStyle".
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.PlayStyle.ID playStyleType)
    {
        switch (playStyleType)
        {
            case Enums.Tactics.PlayStyle.ID.LongBalls: return "LongBalls";
            case Enums.Tactics.PlayStyle.ID.CounterPressing: return "CounterPressing";
            case Enums.Tactics.PlayStyle.ID.TikiTaka: return "TikiTaka";
            case Enums.Tactics.PlayStyle.ID.Counter: return "Counter";
            case Enums.Tactics.PlayStyle.ID.WingPlay: return "WingPlay";
            case Enums.Tactics.PlayStyle.ID.BallPossession: return "BallPossession";
            case Enums.Tactics.PlayStyle.ID.Block: return "Block";
            case Enums.Tactics.PlayStyle.ID.Individual: return "IndividualStyle";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// DirectAttack maps to "ImmediateAttack" rather than its own name; BallCirculation keeps its
    /// name and other values return "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.PlayStyle.OffensiveTurnUp turnUpType)
    {
        switch (turnUpType)
        {
            case Enums.Tactics.PlayStyle.OffensiveTurnUp.DirectAttack: return "ImmediateAttack";
            case Enums.Tactics.PlayStyle.OffensiveTurnUp.BallCirculation: return "BallCirculation";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// Each of the four own-half build-up options returns its enum name; unlisted values return
    /// "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.PlayStyle.OffensiveOwnHalf ownHalfType)
    {
        switch (ownHalfType)
        {
            case Enums.Tactics.PlayStyle.OffensiveOwnHalf.SlowBuildUp: return "SlowBuildUp";
            case Enums.Tactics.PlayStyle.OffensiveOwnHalf.KeepThePaceDown: return "KeepThePaceDown";
            case Enums.Tactics.PlayStyle.OffensiveOwnHalf.VerticalPlaying: return "VerticalPlaying";
            case Enums.Tactics.PlayStyle.OffensiveOwnHalf.SecureOwnHalf: return "SecureOwnHalf";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// Each of the four opponent-half attack options returns its enum name; unlisted values return
    /// "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.PlayStyle.OffensiveOpponentHalf opponentHalfType)
    {
        switch (opponentHalfType)
        {
            case Enums.Tactics.PlayStyle.OffensiveOpponentHalf.Dribblings: return "Dribblings";
            case Enums.Tactics.PlayStyle.OffensiveOpponentHalf.ShortPasses: return "ShortPasses";
            case Enums.Tactics.PlayStyle.OffensiveOpponentHalf.Flanks: return "Flanks";
            case Enums.Tactics.PlayStyle.OffensiveOpponentHalf.AlwaysShoot: return "AlwaysShoot";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// PullBack maps to "FallBack", the same key the skill and training maps use for FallBack, so
    /// the label stays consistent.
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.PlayStyle.DefensiveTurnUp turnUpType)
    {
        switch (turnUpType)
        {
            case Enums.Tactics.PlayStyle.DefensiveTurnUp.CounterPressing: return "CounterPressing";
            case Enums.Tactics.PlayStyle.DefensiveTurnUp.PullBack: return "FallBack";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// Each pressing height returns its enum name as the key; unlisted values return
    /// "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.PlayStyle.DefensivePressing pressingType)
    {
        switch (pressingType)
        {
            case Enums.Tactics.PlayStyle.DefensivePressing.AttackPressing: return "AttackPressing";
            case Enums.Tactics.PlayStyle.DefensivePressing.MiddlefieldPressing: return "MiddlefieldPressing";
            case Enums.Tactics.PlayStyle.DefensivePressing.DefensivePressing: return "DefensivePressing";
            default: return "ToBeImplemented";
        }
    }

    #endregion

    #region Tactics

    /// <summary>
    /// Keys are a fixed prefix plus a written index from 0 (Defensive) to 4 (Aggressive). The index
    /// is a literal in each case, not the enum's numeric value, so reordering or renumbering the
    /// enum leaves these keys unchanged.
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.PlayingTechniques playingTechniqueType)
    {
        switch (playingTechniqueType)
        {
            case Enums.Tactics.PlayingTechniques.Defensive: return "GeneralTacticInstructions_PlayingTechnique_0";
            case Enums.Tactics.PlayingTechniques.Careful: return "GeneralTacticInstructions_PlayingTechnique_1";
            case Enums.Tactics.PlayingTechniques.Normal: return "GeneralTacticInstructions_PlayingTechnique_2";
            case Enums.Tactics.PlayingTechniques.Offensive: return "GeneralTacticInstructions_PlayingTechnique_3";
            case Enums.Tactics.PlayingTechniques.Aggressive: return "GeneralTacticInstructions_PlayingTechnique_4";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// Follows the same prefix-plus-index scheme, with VeryConsiderate as 0 and Brutal as 4.
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.RoughnessLevels roughnessType)
    {
        switch (roughnessType)
        {
            case Enums.Tactics.RoughnessLevels.VeryConsiderate: return "GeneralTacticInstructions_Roughness_0";
            case Enums.Tactics.RoughnessLevels.Considerate: return "GeneralTacticInstructions_Roughness_1";
            case Enums.Tactics.RoughnessLevels.Normal: return "GeneralTacticInstructions_Roughness_2";
            case Enums.Tactics.RoughnessLevels.Rough: return "GeneralTacticInstructions_Roughness_3";
            case Enums.Tactics.RoughnessLevels.Brutal: return "GeneralTacticInstructions_Roughness_4";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// Follows the same scheme, with None as 0 and AllOut as 4.
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.Commitments commitmentType)
    {
        switch (commitmentType)
        {
            case Enums.Tactics.Commitments.None: return "GeneralTacticInstructions_Commitment_0";
            case Enums.Tactics.Commitments.Less: return "GeneralTacticInstructions_Commitment_1";
            case Enums.Tactics.Commitments.Normal: return "GeneralTacticInstructions_Commitment_2";
            case Enums.Tactics.Commitments.AboveAverage: return "GeneralTacticInstructions_Commitment_3";
            case Enums.Tactics.Commitments.AllOut: return "GeneralTacticInstructions_Commitment_4";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// Follows the same scheme, with VeryLikely as 0 and VeryUnlikely as 4.
    /// </summary>
    public static string GetLocalizationKey(this Enums.Tactics.HoldingPositions holdingPositionType)
    {
        switch (holdingPositionType)
        {
            case Enums.Tactics.HoldingPositions.VeryLikely: return "GeneralTacticInstructions_HoldingPosition_0";
            case Enums.Tactics.HoldingPositions.Likely: return "GeneralTacticInstructions_HoldingPosition_1";
            case Enums.Tactics.HoldingPositions.Normal: return "GeneralTacticInstructions_HoldingPosition_2";
            case Enums.Tactics.HoldingPositions.UnLikely: return "GeneralTacticInstructions_HoldingPosition_3";
            case Enums.Tactics.HoldingPositions.VeryUnlikely: return "GeneralTacticInstructions_HoldingPosition_4";
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// Unlike the key methods, this returns finished display text: each case looks up one or more
    /// words in the Words category through SettingsService and joins them, so callers must not
    /// translate the result again. For example, CurrentPlayStyleAndFormation gives the translated
    /// words for Current, Playstyle, Formation and Default, arranged as "Current Playstyle +
    /// Formation (Default)". The default branch returns the untranslated literal "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationText(this Enums.LineUp.CoTrainer.Automations automation)
    {
        // Starts empty on every call, and each case appends and then returns, so no text carries
        // over between cases or calls.
        var localizedText = "";
        switch (automation)
        {
            case Enums.LineUp.CoTrainer.Automations.CurrentPlayStyleAndFormation:
                localizedText += SettingsService.GetLocalizedText("Current", LocalizationManager.Category.Words) + " ";
                localizedText += SettingsService.GetLocalizedText("Playstyle", LocalizationManager.Category.Words) + " + ";
                localizedText += SettingsService.GetLocalizedText("Formation", LocalizationManager.Category.Words) + " ";
                // Only the current play-style variant gets the translated "Default" word in
                // parentheses; the free variant below ends right after "Formation".
                localizedText += "(" + SettingsService.GetLocalizedText("Default", LocalizationManager.Category.Words) + ")";
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.FreePlayStyleAndFormation:
                // Uses the key "Free2" rather than "Free" for the first word of this variant.
                localizedText += SettingsService.GetLocalizedText("Free2", LocalizationManager.Category.Words) + " ";
                localizedText += SettingsService.GetLocalizedText("Playstyle", LocalizationManager.Category.Words) + " + ";
                localizedText += SettingsService.GetLocalizedText("Formation", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.LeastPlayedMatches:
                localizedText += SettingsService.GetLocalizedText("LeastMatchesPlayed", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.MostPlayedMatches:
                localizedText += SettingsService.GetLocalizedText("MostMatchesPlayed", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.MostEnduringPlayers:
                localizedText += SettingsService.GetLocalizedText("MostEnduringPlayers", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.MostFreshPlayers:
                localizedText += SettingsService.GetLocalizedText("MostFreshPlayers", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.MostMotivatedPlayers:
                localizedText += SettingsService.GetLocalizedText("MostMotivatedPlayers", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.LeastMotivatedPlayers:
                localizedText += SettingsService.GetLocalizedText("LeastMotivatedPlayers", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.YoungestPlayers:
                localizedText += SettingsService.GetLocalizedText("YoungestPlayers", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.MostExperiencedPlayer:
                localizedText += SettingsService.GetLocalizedText("MostExperiencedPlayers", LocalizationManager.Category.Words);
                return localizedText;
            // Builds the label from three translated words, Replenish, By and CoTrainer, separated
            // by single spaces.
            case Enums.LineUp.CoTrainer.Automations.ReplenishLineUp:
                localizedText += SettingsService.GetLocalizedText("Replenish", LocalizationManager.Category.Words) + " ";
                localizedText += SettingsService.GetLocalizedText("By", LocalizationManager.Category.Words) + " ";
                localizedText += SettingsService.GetLocalizedText("CoTrainer", LocalizationManager.Category.Words);
                return localizedText;
            case Enums.LineUp.CoTrainer.Automations.EmptyLineUp:
                localizedText += SettingsService.GetLocalizedText("EmptyLineUp", LocalizationManager.Category.Words);
                return localizedText;
            default: return "ToBeImplemented";
        }
    }

    /// <summary>
    /// Each fan-rise level, from NoFans to VeryHigh, returns its enum name as the key; unlisted
    /// values return "ToBeImplemented".
    /// </summary>
    public static string GetLocalizationKey(this Enums.Club.FanRise fanRise)
    {
        switch (fanRise)
        {
            case Enums.Club.FanRise.NoFans: return "NoFans";
            case Enums.Club.FanRise.Poor: return "Poor";
            case Enums.Club.FanRise.Moderate: return "Moderate";
            case Enums.Club.FanRise.Average: return "Average";
            case Enums.Club.FanRise.High: return "High";
            case Enums.Club.FanRise.VeryHigh: return "VeryHigh";
            default: return "ToBeImplemented";
        }
    }


    #endregion

    #region MatchData

    /// <summary>
    /// Despite the method name, this returns a key, not translated text. The value nothing maps to
    /// "Warning" and YellowRedCard to "SecondYellowCard".
    /// </summary>
    public static string GetLocalizationText(this MatchData.Foul.Punishment type)
    {
        switch (type)
        {
            case MatchData.Foul.Punishment.nothing: return "Warning";
            case MatchData.Foul.Punishment.YellowCard: return "YellowCard";
            case MatchData.Foul.Punishment.YellowRedCard: return "SecondYellowCard";
            case MatchData.Foul.Punishment.RedCard: return "RedCard";
            default: return "ToBeImplemented";
        }
    }


    #endregion

    #region Inbox

    /// <summary>
    /// Returns a key, not translated text, despite the method name; each inbox category uses its
    /// enum name, and None has its own key.
    /// </summary>
    public static string GetLocalizationText(this CoreSystem.InboxCategory type)
    {
        switch (type)
        {
            case CoreSystem.InboxCategory.None: return "None";
            case CoreSystem.InboxCategory.Club: return "Club";
            case CoreSystem.InboxCategory.Finances: return "Finances";
            case CoreSystem.InboxCategory.Marketing: return "Marketing";
            case CoreSystem.InboxCategory.Other: return "Other";
            case CoreSystem.InboxCategory.Personal: return "Personal";
            case CoreSystem.InboxCategory.Scouting: return "Scouting";
            case CoreSystem.InboxCategory.Sport: return "Sport";
            case CoreSystem.InboxCategory.Stadium: return "Stadium";
            case CoreSystem.InboxCategory.Team: return "Team";
            case CoreSystem.InboxCategory.Training: return "Training";
            case CoreSystem.InboxCategory.TrainingCamp: return "TrainingCamp";
            case CoreSystem.InboxCategory.Transfermarket: return "Transfermarket";
            default: return "ToBeImplemented";
        }
    }


    #endregion

    #region Private Life

    /// <summary>
    /// Returns tab keys made from "TAB" plus a name, and holidays maps to "TABvacations". Like the
    /// two methods above, it returns a key, not translated text.
    /// </summary>
    public static string GetLocalizationText(this PrivateLifeManager.InventoryCategory privateLifeAssetCategory)
    {
        switch (privateLifeAssetCategory)
        {
            case PrivateLifeManager.InventoryCategory.properties: return "TABproperties";
            case PrivateLifeManager.InventoryCategory.vehicles: return "TABvehicles";
            case PrivateLifeManager.InventoryCategory.luxuryGoods: return "TABluxeryGoods";
            case PrivateLifeManager.InventoryCategory.holidays: return "TABvacations";
            default: return "ToBeImplemented";
        }
    }


    #endregion

    #region Kicker Contract

    /// <summary>
    /// Most reasons give "KickerContract_ExpiringReason_" plus a name, with
    /// NewContractBecauseOfSalaryReduce shortened to "_SalaryReduce". Dismissed ("WasDismissed")
    /// and Sold ("Sold") use plain shared keys instead.
    /// </summary>
    public static string GetLocalizationKey(this KickerContract.ExpiringReason expiringReason)
    {
        switch (expiringReason)
        {
            case KickerContract.ExpiringReason.AutoProlongedAfterLeagueStay: return "KickerContract_ExpiringReason_AutoProlongedAfterLeagueStay";
            case KickerContract.ExpiringReason.AutoProlongedAfterXMatches: return "KickerContract_ExpiringReason_AutoProlongedAfterXMatches";
            case KickerContract.ExpiringReason.Dismissed: return "WasDismissed";
            case KickerContract.ExpiringReason.Expired: return "KickerContract_ExpiringReason_Expired";
            case KickerContract.ExpiringReason.LendIsExpired: return "KickerContract_ExpiringReason_LendIsExpired";
            case KickerContract.ExpiringReason.NewContractBecauseOfSalaryReduce: return "KickerContract_ExpiringReason_SalaryReduce";
            case KickerContract.ExpiringReason.ProlongedKickerOption: return "KickerContract_ExpiringReason_ProlongedKickerOption";
            case KickerContract.ExpiringReason.Sold: return "Sold";
            case KickerContract.ExpiringReason.SoldForExitClausePrice: return "KickerContract_ExpiringReason_SoldForExitClausePrice";
            case KickerContract.ExpiringReason.SoldForReleaseonRelegationPrice: return "KickerContract_ExpiringReason_SoldForReleaseOnRelegationPrice";
            case KickerContract.ExpiringReason.SoldLendKicker: return "KickerContract_ExpiringReason_SoldLendKicker";
            default: return "ToBeImplemented";
        }
    }

    #endregion

    #region Jersey

    /// <summary>
    /// Maps clothing types to the pattern type used for jersey rendering rather than to a key.
    /// Jersey, Base and any unlisted value all give Shirt, so only Shorts, Socks and Shoes produce
    /// a different pattern.
    /// </summary>
    public static JerseyUtilities.PatternType ToPatternType(this JerseyControl.ClothingType t)
    {
        switch (t)
        {
            case JerseyControl.ClothingType.Jersey: return JerseyUtilities.PatternType.Shirt;
            case JerseyControl.ClothingType.Shorts: return JerseyUtilities.PatternType.Shorts;
            case JerseyControl.ClothingType.Socks: return JerseyUtilities.PatternType.Socks;
            case JerseyControl.ClothingType.Shoes: return JerseyUtilities.PatternType.Shoes;
            case JerseyControl.ClothingType.Base: return JerseyUtilities.PatternType.Shirt;
            default:                return JerseyUtilities.PatternType.Shirt;
        }
    }
    #endregion
}
