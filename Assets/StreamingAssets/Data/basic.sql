-- basic.db: the game's master database (DBBaseSystem.SetDBPaths), built from this file by
-- build/BasicDb.targets with Debian's sqlite3. Schema: every table and column that src reads or
-- writes (DBQueriesImportFromDB, DBQueriesNewGameData, DBQueriesUpsertDB, DBQueriesExportToDB,
-- DBQueriesSetupTables, FinanceManager), in the order DBMain.ImportCoreDataFromDB loads them.
-- Seed: what a new game starts from; the save-game tables start empty.
-- Dates are DateTime ticks (CalDate); flags are 0/1; list columns hold SaveString text.
-- Temp tables (t_*) only feed the generated rows and vanish with the session.
PRAGMA foreign_keys = ON;
BEGIN;

-- ---------------------------------------------------------------------------------------------
-- Schema
-- ---------------------------------------------------------------------------------------------

-- Version stamp: DBQueriesNewGameData.UpdateBasicDB compares BuildNumber of the first row with
-- VersionDisplayer.LastDBUpdateBuildNumber; saves upsert ON CONFLICT(SavedSlotID,UserID).
CREATE TABLE savegamesnippet(SavedSlotID INTEGER NOT NULL, UserID INTEGER, PlayDurationSeconds NUMERIC,
  CurrentDateInGame INTEGER, SaveGameDateRL INTEGER, NationID INTEGER, CoachFirstName TEXT, CoachLastName TEXT,
  CoachIconID INTEGER, CoachLevel INTEGER, ClubID INTEGER, ClubName TEXT, CurrentLeagueName TEXT,
  LeaguePosition INTEGER, DifficultyID INTEGER, GameModeID INTEGER, GameSavedCount INTEGER,
  MajorVersion INTEGER, MinorVersion INTEGER, RevisionNumber INTEGER, BuildNumber INTEGER,
  PathToSaveGame TEXT, Description TEXT, UNIQUE(SavedSlotID, UserID));

CREATE TABLE creditLimitRules(SquadMarketWorthDivisor INTEGER, PercentageWorthOfConstructionCostBuildings INTEGER,
  PercentageWorthOfConstructionCostInterior INTEGER, MaxLimit INTEGER, MinLimit INTEGER);
-- One percentage per league type, read in row order (CreditSystem indexes it by type - 1).
CREATE TABLE creditLimitRulesLeagueRestrictions(LeagueType INTEGER PRIMARY KEY, percentage INTEGER);
CREATE TABLE eternalTable(clubID INTEGER PRIMARY KEY, rank INTEGER, matches INTEGER, wins INTEGER, losses INTEGER,
  draws INTEGER, goalsScored INTEGER, goalsShipped INTEGER, goalDifference INTEGER, points INTEGER);

CREATE TABLE kickerAttributesConfig(EffectiveMotivationLimit INTEGER, FootCategoryCount INTEGER,
  LevelUpLikelihood NUMERIC, LevelDownUpperLimit INTEGER, MeritLossTrainingProgressReduction NUMERIC,
  SkillTrainFlawReductionModifier NUMERIC);
CREATE TABLE kickerAttributeBoundaries(Type TEXT PRIMARY KEY, minValue INTEGER, MaxValue INTEGER);
CREATE TABLE kickerMeritLossLevels(meritCount INTEGER PRIMARY KEY, meritLossLikelihood NUMERIC);
CREATE TABLE kickerMarktetWorthBoundaries(boundaryValue INTEGER PRIMARY KEY);

CREATE TABLE PrivateAssetBlueprint(ID INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Image BLOB NOT NULL,
  Cost INTEGER, SellValue INTEGER, MaintenanceCostPerMonth INTEGER, DaysToExpireOnInit INTEGER,
  DaysToExpireLeft INTEGER, PlayerOwned INTEGER, Category INTEGER);
CREATE TABLE initialSeasonData(startYear INTEGER, startMonth INTEGER, startDay INTEGER,
  scoutingReportExpirationDays INTEGER, scoutingReportExpirationMultiplier INTEGER);

-- FMZockerID is the id the game uses (Country.NAME_ID); ID is the row key (ExportToDB writes it).
CREATE TABLE countries(ID INTEGER PRIMARY KEY, FMZockerID INTEGER UNIQUE, FMZockerContinentID INTEGER,
  oldID INTEGER, Name TEXT UNIQUE, iso_2 TEXT, iso_3 TEXT, LeagueCount INTEGER, minPlayerStrength INTEGER,
  maxPlayerStrength INTEGER, isPlayable INTEGER, ScoutAreaID INTEGER, TVMoney INTEGER, CountryFlag BLOB);
-- ID is the ScoutingArea.Area value.
CREATE TABLE countryRegions(ID INTEGER PRIMARY KEY, Name TEXT, ScoutingCost INTEGER);
CREATE TABLE countriesRegions(ID INTEGER PRIMARY KEY, Name TEXT, ScoutingCost INTEGER);

-- Type is RulesStore.LeagueID (1-3 the tiers); it also picks the slot in the country's league array.
CREATE TABLE leagues(ID INTEGER PRIMARY KEY, countryID INTEGER,
  countryIDFMZocker INTEGER REFERENCES countries(FMZockerID), Name TEXT, Type INTEGER, Matchday INTEGER,
  ScheduleLimit INTEGER, Seed INTEGER);
-- Every league needs a row; childLeagueID is the league below (NULL for the lowest). INT, not
-- INTEGER: GetLeagues reads it "as int?", which only an Int32 column gives.
CREATE TABLE leagueHierarchy(leagueID INT NOT NULL REFERENCES leagues(ID), childLeagueID INT REFERENCES leagues(ID));

-- One chairman per club (GetClubs looks it up by club id); type is Enums.Club.ChairmenType.
CREATE TABLE chairmen(ID INTEGER PRIMARY KEY, ClubID INTEGER UNIQUE, type INTEGER, trust INTEGER, trustHistory TEXT);
-- ID -1 is the "no club" row (users.ClubID -1); Club.Load skips negative ids.
CREATE TABLE clubs(ID INTEGER PRIMARY KEY, Name TEXT, NationID INTEGER,
  NationIDFMZocker INTEGER REFERENCES countries(FMZockerID), KickerCount INTEGER, Balance NUMERIC,
  CurrentLeagueID INTEGER REFERENCES leagues(ID), Placement INTEGER, Region TEXT, DarkColor TEXT, LightColor TEXT,
  PrestigeNational INTEGER, PrestigeInternational INTEGER, YouthBudget INTEGER);

CREATE TABLE natCups(ID INTEGER PRIMARY KEY, CountryID INTEGER, Name TEXT, Type INTEGER, UserMatchIndex INTEGER,
  CurrentMatchIndex INTEGER, CurrentMatchDayCount INTEGER, countryIDQuasaLia INTEGER, Matchday INTEGER,
  ScheduleLimit INTEGER);
CREATE TABLE natCupReachedRounds(CupID INTEGER, ClubID INTEGER, Value INTEGER, PRIMARY KEY(CupID, ClubID));
CREATE TABLE natCupTemporaryWinners(CupID INTEGER, MatchIndex INTEGER, ClubID INTEGER, PRIMARY KEY(CupID, MatchIndex));
CREATE TABLE natCupContenders(CupID INTEGER, ClubID INTEGER, PRIMARY KEY(CupID, ClubID));
CREATE TABLE natCupStatistics(CupID INTEGER, Season INTEGER, Round INTEGER, HomeTeamID INTEGER, AwayTeamID INTEGER,
  HomeTeamGoals INTEGER, AwayTeamGoals INTEGER, MatchDayIndex INTEGER,
  PRIMARY KEY(CupID, Season, Round, HomeTeamID, AwayTeamID));
CREATE TABLE natCupPairings(CupID INTEGER, Day INTEGER, MatchIndex INTEGER, HomeTeamID INTEGER, AwayTeamID INTEGER,
  HomeTeamGoals INTEGER, AwayTeamGoals INTEGER, PRIMARY KEY(CupID, Day, MatchIndex));

-- The user's stadium parts. UpgradeID: building id, interior +100, sector +200, roof +300,
-- security +400, seats +500; MaxStage -1 = take it from the stadium config.
CREATE TABLE upgradables(UpgradeID INTEGER, CurrentStage INTEGER, MaxStage INTEGER, IsUpgrading INTEGER,
  Decay NUMERIC, ExtraData TEXT);
CREATE TABLE stadiums(ClubID INTEGER PRIMARY KEY REFERENCES clubs(ID), Name TEXT, Size INTEGER, IsUserStadium INTEGER);
CREATE TABLE stadiumUpgrades(ID INTEGER PRIMARY KEY, UpgradeStage INTEGER, UpgradeDuration INTEGER, UpgradeID INTEGER,
  SectorComponent INTEGER, ExtraData TEXT);
CREATE TABLE jerseysHome(ClubID INTEGER PRIMARY KEY REFERENCES clubs(ID), jPatternID INTEGER, tPatternID INTEGER,
  sPatternID INTEGER, jColor INTEGER, tColor INTEGER, sColor INTEGER, jPatternColor INTEGER, tPatternColor INTEGER,
  sPatternColor INTEGER);
CREATE TABLE jerseysAway(ClubID INTEGER PRIMARY KEY REFERENCES clubs(ID), jPatternID INTEGER, tPatternID INTEGER,
  sPatternID INTEGER, jColor INTEGER, tColor INTEGER, sColor INTEGER, jPatternColor INTEGER, tPatternColor INTEGER,
  sPatternColor INTEGER);

-- UserID is assigned on insert (DBQueriesNewGameData.InsertUser leaves it out).
CREATE TABLE users(UserID INTEGER PRIMARY KEY, ClubID INTEGER REFERENCES clubs(ID), DifficultyID INTEGER,
  GameSavedCount INTEGER, GameModeID INTEGER, StrengthSystem TEXT, WeeklySalary TEXT, LastSalaryType TEXT,
  LastCurrency TEXT, CoachID INTEGER, ModeIsFavouriteClub INTEGER);
CREATE TABLE currencies(ID INTEGER PRIMARY KEY, Name TEXT, Isocode TEXT, Factor NUMERIC);
CREATE TABLE usersettings(UserID INTEGER PRIMARY KEY, WeekroutineSpeed INTEGER, CoTrainerKeepFormation INTEGER,
  SquadWinPremiumIndex INTEGER, PaySquadWinPremium INTEGER, AutomaticCommitmentReduction INTEGER,
  SelectedPlayStyle INTEGER, SelectedCommitment INTEGER, SelectedPlayingTechnique INTEGER, SelectedRoughness INTEGER,
  SelectedHoldingPosition INTEGER, SelectedFormationYouth INTEGER, SelectedYouthTrainingFocus INTEGER,
  YouthCampDate DATETIME, YouthDayDate DATETIME, SelectedPlayStyleU23 INTEGER, IsU23PlaystyleDifferent BOOLEAN,
  U23LineUpPresets INTEGER, MailDeletionType INTEGER, DisplayDaily INTEGER, DisplayClubOfferings INTEGER,
  InteractiveMatchday INTEGER, ShowReplayChances INTEGER, ShowReplayGoals INTEGER, MatchAnnouncement INTEGER,
  MatchReport INTEGER, MatchEvaluation INTEGER, Training INTEGER, ShowPallinosHints INTEGER,
  ShowMoodAndPatience INTEGER, StartWeekInManagerOffice INTEGER, MyPageData TEXT, InboxCategoryFilters TEXT);
CREATE TABLE playstyles(UserID BLOB, PlayStyleType INTEGER, OffensiveTurnUpTactic INTEGER,
  OffensiveOpponentHalfTactic INTEGER, OffensiveOwnHalfTactic INTEGER, DefensiveTurnUpTactic INTEGER,
  DefensivePressingTactic INTEGER, Formation INTEGER, AttackSideLeft INTEGER, AttackSideRight INTEGER,
  AttackSideMiddle INTEGER);
-- GetQuests reads column 0 as the user id.
CREATE TABLE questData(UserID INTEGER, DataType TEXT, ContentType INTEGER, Type INTEGER, Target TEXT,
  Counter INTEGER, Completed INTEGER, EndDate INTEGER, ExtraData TEXT);

-- One coach per club (Coach.Load sets the club's CoachID). The new-game inserts leave Level and
-- FormerClubID out (0 = none); coachUser and coachContracts get their row from SaveToDB.
CREATE TABLE coaches(ID INTEGER PRIMARY KEY, ClubID INTEGER, IsPlayer INTEGER, UserID INTEGER, PlayStyle INTEGER,
  FirstName TEXT, LastName TEXT, BirthDay INTEGER, CountryID INTEGER, IconID INTEGER, Level INTEGER DEFAULT 0,
  FavouriteCountryID INTEGER, FavouriteClubID INTEGER, AccountBalance INTEGER, FormerClubID INTEGER DEFAULT 0);
CREATE TABLE coachUser(ID INTEGER PRIMARY KEY, ClubID INTEGER, IsPlayer INTEGER, UserID INTEGER, PlayStyle INTEGER,
  FirstName TEXT, LastName TEXT, BirthDay INTEGER, CountryID INTEGER, IconID INTEGER, Level INTEGER DEFAULT 0,
  FavouriteCountryID INTEGER, FavouriteClubID INTEGER, AccountBalance INTEGER, FormerClubID INTEGER DEFAULT 0);
CREATE TABLE coachContracts(ID INTEGER PRIMARY KEY, Salary NUMERIC, PointBonus NUMERIC, CupRoundBonus NUMERIC,
  TitlePromotionBonus NUMERIC, QuestID INTEGER, SeasonGoalBonus NUMERIC, Duration INTEGER, OptionForClub INTEGER,
  StartDate INTEGER, ClubID INTEGER, ContractExtensionFailedDuration INTEGER,
  LastRenegotiationAttempt INTEGER DEFAULT 0, LastCancellationAttempt INTEGER DEFAULT 0);
CREATE TABLE userjerseys(UserID BLOB, HomeJersey INTEGER, jPatternID INTEGER, tPatternID INTEGER,
  sPatternID INTEGER, jColor INTEGER, tColor INTEGER, sColor INTEGER, jPatternColor INTEGER, tPatternColor INTEGER,
  sPatternColor INTEGER, FOREIGN KEY(UserID) REFERENCES users(UserID), PRIMARY KEY(HomeJersey, UserID));
CREATE TABLE squads(ID INTEGER PRIMARY KEY, ClubID INTEGER, SquadType INTEGER);

-- Position is Kicker.NewPositions; CurrentClubID -1 = no club; CurrentSquadID NULL = professionals.
CREATE TABLE kickers(ID INTEGER PRIMARY KEY, Forename TEXT, Lastname TEXT, FaceID INTEGER, Birthdate INTEGER,
  Age INTEGER, Position INTEGER, Strength INTEGER, Talent INTEGER, CurrentClubID INTEGER REFERENCES clubs(ID),
  NativeCountryIDFMZocker INTEGER, Transfer INTEGER, Training INTEGER, Morale INTEGER, Stamina INTEGER,
  Freshness INTEGER, Injured INTEGER, SquadNumber INTEGER, Ethnos INTEGER, CurrentSquadID INTEGER,
  HasAcademySeat INTEGER, HasMentoringSeat INTEGER, NegotiationWaitingDays INTEGER, Favorited INTEGER,
  MarketWorth NUMERIC, TrainingPosition INTEGER, SelectedMentorID INTEGER, SpecialTraining INTEGER, Traits TEXT,
  FootPreference INTEGER);
CREATE TABLE kickerInjuries(ID INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, KickerID INTEGER NOT NULL,
  Type INTEGER NOT NULL, Cause INTEGER NOT NULL, Severity INTEGER NOT NULL, MinDuration INTEGER NOT NULL DEFAULT(2),
  MaxDuration INTEGER NOT NULL DEFAULT(3), ChanceOfInvalidity DECIMAL NOT NULL DEFAULT (0.0),
  DurationType INTEGER NOT NULL DEFAULT (0), RemainingDurationInDays INTEGER NOT NULL,
  RemainingDurationInDaysIncludingBuildUp INTEGER NOT NULL, StartDateTimestamp INTEGER NOT NULL,
  EndDateTimestamp INTEGER NOT NULL, IsArchived BOOLEAN NOT NULL DEFAULT(0),
  UNIQUE(KickerID, Type, StartDateTimestamp));
CREATE TABLE kickerContracts(ID INTEGER PRIMARY KEY AUTOINCREMENT UNIQUE NOT NULL, KickerID INTEGER NOT NULL,
  ClubID INTEGER NOT NULL, Duration INTEGER NOT NULL, Salary NUMERIC NOT NULL, MasteryBonus NUMERIC NOT NULL,
  ParticipationBonus NUMERIC NOT NULL, GoalBonus NUMERIC NOT NULL, InternationalBonus NUMERIC NOT NULL,
  NonRelegationBonus NUMERIC NOT NULL, PointBonus NUMERIC NOT NULL, StartDate INTEGER NOT NULL,
  Option INTEGER NOT NULL, IsExpired BOOLEAN NOT NULL, ExpiringType INTEGER NOT NULL DEFAULT 0,
  IsFutureContract BOOLEAN NOT NULL, BuyOptionPrice NUMERIC NOT NULL, SigningBonus NUMERIC NOT NULL,
  ExitClause NUMERIC NOT NULL, ReleaseOnRelegationActive NUMERIC NOT NULL, ReleaseOnRelegation NUMERIC NOT NULL,
  SalaryReductionNonRelegation INTEGER NOT NULL, ClubOptionOneYear BOOLEAN NOT NULL,
  PlayerOptionOneYear BOOLEAN NOT NULL, AutomaticRenewalOnNonRelegation BOOLEAN NOT NULL,
  AutomaticRenewalAfterGames INTEGER NOT NULL, CurrentMarketWorth NUMERIC NOT NULL, TransferSum NUMERIC NOT NULL,
  LeaseSum NUMERIC NOT NULL, IsAmateur BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE injuriesNotifications(ID INTEGER PRIMARY KEY AUTOINCREMENT, KickerID INTEGER NOT NULL,
  Date INTEGER NOT NULL, InjuryType INTEGER, InjuryCause INTEGER, NotificationType INTEGER,
  UNIQUE(KickerID, Date, InjuryType));

-- One column per skill of the kicker skill list / per Clubs.Skills.ID (club values are progress * 10).
CREATE TABLE kickertrainingprogress(KickerID INTEGER, PositionType INTEGER, SkillToTrainID INTEGER,
  TrainingIntensity INTEGER, KickerStatus INTEGER, KickerSkill000_Goalkeeper_GoodReflexes REAL,
  KickerSkill001_Goalkeeper_PenaltyBoxDomination REAL, KickerSkill002_Goalkeeper_RunOut REAL,
  KickerSkill003_Goalkeeper_BallControl REAL, KickerSkill004_Goalkeeper_PenaltyKiller REAL,
  KickerSkill005_Goalkeeper_FlyingBalls REAL, KickerSkill006_Goalkeeper_Swiftness REAL,
  KickerSkill007_Goalkeeper_Dribbling REAL, KickerSkill008_Goalkeeper_QuickPass REAL,
  KickerSkill009_Field_RunEndurance REAL, KickerSkill010_Field_Trickster REAL, KickerSkill011_Field_StrongShot REAL,
  KickerSkill012_Field_GoalSense REAL, KickerSkill013_Field_Header REAL, KickerSkill014_Field_Swiftness REAL,
  KickerSkill015_Field_Pressing REAL, KickerSkill016_Field_Duel REAL, KickerSkill017_Field_Dribbling REAL,
  KickerSkill018_Field_Overseer REAL, KickerSkill019_Field_Flank REAL, KickerSkill020_Field_DistanceShots REAL,
  KickerSkill021_Field_PenaltyTaker REAL, KickerSkill022_Field_BallDefender REAL,
  KickerSkill023_Field_CounterPressing REAL, KickerSkill024_Field_TurnUp REAL,
  PRIMARY KEY(KickerID), FOREIGN KEY(KickerID) REFERENCES kickers(ID));
CREATE TABLE clubtrainingprogress(ClubID INTEGER, InjuryProneness REAL, Shots REAL, Running REAL, Header REAL,
  Pass REAL, Flanking REAL, BallTechnique REAL, ChanceCreation REAL, ConversionRatio REAL, Dribbling REAL,
  Pressing REAL, PressingAgainst REAL, FallBack REAL, DefensiveFormation REAL, DefenseOfOffense REAL,
  SavePlaymakingInDefense REAL, WingPlay REAL, DirectAttacks REAL, Standards REAL, IndividualPlays REAL,
  LongBallsStyle REAL, CounterPressingStyle REAL, TikiTakaStyle REAL, CounterStyle REAL, WingPlayStyle REAL,
  BallPossessionStyle REAL, BlockStyle REAL, IndividualStyle REAL,
  PRIMARY KEY(ClubID), FOREIGN KEY(ClubID) REFERENCES clubs(ID));

CREATE TABLE counts(Seasons INTEGER, Turns INTEGER, SeasonalTurns INTEGER, BankStatementCounter INTEGER,
  activePlayerID INTEGER);
CREATE TABLE sidepositiontracking(KickerID INTEGER, LearnedSidePosition1 INTEGER, LearnedSidePosition2 INTEGER,
  PlayedAtCount_LB INTEGER, PlayedAtCount_CB INTEGER, PlayedAtCount_RB INTEGER, PlayedAtCount_CDM INTEGER,
  PlayedAtCount_LM INTEGER, PlayedAtCount_CM INTEGER, PlayedAtCount_RM INTEGER, PlayedAtCount_LAM INTEGER,
  PlayedAtCount_CAM INTEGER, PlayedAtCount_RAM INTEGER, PlayedAtCount_LW INTEGER, PlayedAtCount_CF INTEGER,
  PlayedAtCount_RW INTEGER, ResetAtCount_LB INTEGER, ResetAtCount_CB INTEGER, ResetAtCount_RB INTEGER,
  ResetAtCount_CDM INTEGER, ResetAtCount_LM INTEGER, ResetAtCount_CM INTEGER, ResetAtCount_RM INTEGER,
  ResetAtCount_LAM INTEGER, ResetAtCount_CAM INTEGER, ResetAtCount_RAM INTEGER, ResetAtCount_LW INTEGER,
  ResetAtCount_CF INTEGER, ResetAtCount_RW INTEGER,
  PRIMARY KEY(KickerID), FOREIGN KEY(KickerID) REFERENCES kickers(ID));
CREATE TABLE trainingsettings(UserID BLOB, WeekTrainingDays INTEGER, WeekTrainingUnits INTEGER,
  WeekConditionUnits INTEGER, WeekTechniqueUnits INTEGER, WeekGameFormUnits INTEGER, WeekPlayStyleUnits INTEGER,
  WeekRegenerationUnits INTEGER, WeekSelectedPersonalTrainingRule INTEGER, WeekAutoCreationEnabled INTEGER,
  IntensityButtonState_OverSeventy INTEGER, IntensityButtonState_ThirtyToSeventy INTEGER,
  IntensityButtonState_UnderThirty INTEGER, IntensityButtonState_NoPlaytime INTEGER,
  LastUsedTrainingPlanName TEXT, LastUsedWeekSetName TEXT,
  FOREIGN KEY(UserID) REFERENCES users(UserID), PRIMARY KEY(UserID));
CREATE TABLE trainingsettingsU23(UserID INTEGER PRIMARY KEY, WeekTrainingDays INTEGER, WeekTrainingUnits INTEGER,
  WeekConditionUnits INTEGER, WeekTechniqueUnits INTEGER, WeekGameFormUnits INTEGER, WeekPlayStyleUnits INTEGER,
  WeekRegenerationUnits INTEGER, WeekSelectedPersonalTrainingRule INTEGER, WeekAutoCreationEnabled INTEGER,
  IntensityButtonState_OverSeventy INTEGER, IntensityButtonState_ThirtyToSeventy INTEGER,
  IntensityButtonState_UnderThirty INTEGER, IntensityButtonState_NoPlaytime INTEGER,
  LastUsedTrainingPlanName TEXT, LastUsedWeekSetName TEXT);
CREATE TABLE trainingstatistics(InjuryAverage TEXT, FreshnessAverage TEXT, StaminaAverage TEXT, FormAverage TEXT,
  MotivationAverage TEXT, TrainingInfluenceWeek TEXT, TrainingUnitsSeason TEXT, LastWeekKickerValues TEXT);
CREATE TABLE standingorder(StandingOrderID INTEGER UNIQUE NOT NULL, ClubID INTEGER, StartDateTimeStamp INTEGER,
  EndDateTimeStamp INTEGER, Title_BaseLocaKey TEXT, Title_Parameter INTEGER, Title_ParameterInterpretation INTEGER,
  Title_ParameterLocation INTEGER, Value NUMERIC, Type INTEGER, Manner INTEGER);
CREATE TABLE booking(BookingID INTEGER, SeasonID INTEGER, ClubID INTEGER, DateTimeStamp INTEGER,
  Title_BaseLocaKey TEXT, Title_Parameter INTEGER, Title_ParameterInterpretation INTEGER,
  Title_ParameterLocation INTEGER, Value NUMERIC, Type INTEGER);
CREATE TABLE financeData(ClubID INTEGER NOT NULL, Season INTEGER NOT NULL, InitialBalance NUMERIC, Balance NUMERIC,
  SummedOverDraftInterest NUMERIC, SummedCreditInterest NUMERIC, ProfitableYear INTEGER, CreditAmount NUMERIC,
  CreditLimit NUMERIC, CreditPossible NUMERIC, DispoAllowed NUMERIC, DispoCurrent NUMERIC,
  DaysUntilBankruptcy INTEGER, BankruptcyImminent INTEGER, PRIMARY KEY(ClubID, Season));

CREATE TABLE contestStatistics(CompetitionID STRING NOT NULL, Season INTEGER NOT NULL, Participants TEXT,
  PRIMARY KEY(CompetitionID, Season));
CREATE TABLE seasons(ID INTEGER PRIMARY KEY AUTOINCREMENT, SeasonID INTEGER UNIQUE, Startyear INTEGER, SeasonName TEXT);
CREATE TABLE contenderStatistics(CompetitionID STRING NOT NULL, Season INT NOT NULL, ClubID INTEGER NOT NULL,
  Rank INTEGER, Played INTEGER, GoalsFor INTEGER, GoalsAgainst INTEGER, Wins INTEGER, Draws INTEGER, Losses INTEGER,
  GoalsForAway INTEGER, GoalsAgainstAway INTEGER, WinsAway INTEGER, DrawsAway INTEGER, LossesAway INTEGER,
  GoalsForHome INTEGER, GoalsAgainstHome INTEGER, WinsHome INTEGER, DrawsHome INTEGER, LossesHome INTEGER,
  PRIMARY KEY(CompetitionID, Season, ClubID, Rank));
CREATE TABLE statistics_matchdays(CompetitionID STRING NOT NULL, Season INTEGER NOT NULL, Day INTEGER NOT NULL,
  ClubHome INTEGER NOT NULL, ClubAway INTEGER NOT NULL, LeagueTypeID INTEGER NOT NULL, IsDrawAllowed INTEGER NOT NULL,
  GoalsHome INTEGER NOT NULL, GoalsAway INTEGER NOT NULL, KeptsHome INTEGER NOT NULL, KeptsAway INTEGER NOT NULL,
  SubstitutionHome INTEGER NOT NULL, SubstitutionAway INTEGER NOT NULL, MatchDayIndex INTEGER NOT NULL,
  MatchType INTEGER NOT NULL, PRIMARY KEY(CompetitionID, Season, Day, ClubHome, ClubAway));

-- Types: comma list of Sponsor.SponsorType names; Logo: the logo resource name.
CREATE TABLE sponsorTemplates(TemplateID INTEGER UNIQUE NOT NULL, Name TEXT NOT NULL, Description TEXT NOT NULL,
  Logo TEXT NOT NULL, Types TEXT NOT NULL, PRIMARY KEY(TemplateID));
CREATE TABLE sponsorContracts(ContractID INTEGER UNIQUE NOT NULL, TypeName STRING NOT NULL, SlotID INTEGER NOT NULL,
  Accepted BOOLEAN NOT NULL, Cancelled BOOLEAN NOT NULL, isExpired BOOLEAN NOT NULL, BasePay NUMERIC NOT NULL,
  Duration INTEGER NOT NULL, StartDate NUMERIC, ExtensionData STRING, PRIMARY KEY(ContractID));
CREATE TABLE sponsorOfferings(ClubID INTEGER NOT NULL, SponsorID INTEGER NOT NULL, TypeName STRING NOT NULL,
  SponsorType INTEGER NOT NULL, SponsorTemplateID INTEGER NOT NULL, ContractID INTEGER NOT NULL,
  Idx INTEGER NOT NULL, ExtensionData STRING, PRIMARY KEY(ClubID, SponsorID, ContractID));

-- Occupation is StaffConfigs.StaffType; staff rows are replaced by ID (INSERT OR REPLACE).
CREATE TABLE staff(FirstName TEXT, LastName TEXT, Face INTEGER, Occupation INTEGER, CountryID INTEGER,
  Age INTEGER, Talent INTEGER, Salary INTEGER, Bonus INTEGER, ContractStart INTEGER, ContractEnd INTEGER,
  Skills INTEGER, ID INTEGER UNIQUE);
CREATE TABLE staffCandidates(FirstName TEXT, LastName TEXT, Face INTEGER, Occupation INTEGER, CountryID INTEGER,
  Age INTEGER, Talent INTEGER, Salary INTEGER, Bonus INTEGER, ContractStart INTEGER, ContractEnd INTEGER,
  Skills INTEGER, ID INTEGER);
CREATE TABLE scoutMissions(MissionID INTEGER PRIMARY KEY, ScoutID INTEGER, ScoutingArea INTEGER, StartDate INTEGER,
  Duration INTEGER, Cost NUMERIC, MissionType INTEGER, SearchedCluster INTEGER, SearchedPosition INTEGER,
  ResultList TEXT, ScoutedKickerDisplayStatus TEXT, TargetCountryID INTEGER, TargetLeagueID INTEGER,
  TargetClubID INTEGER, TargetKickerPositions TEXT, TargetSkillMerits INTEGER, TargetTraitsGood TEXT,
  MinTargetAge INTEGER, MaxTargetAge INTEGER, MinTargetStrength INTEGER, MaxTargetStrength INTEGER,
  TargetMaxContractEndYear INTEGER, TargetMaxMarketworth NUMERIC, TargetMinimumTalent INTEGER, PassedDays INTEGER,
  IsFinished INTEGER);
CREATE TABLE inboxDataContainers(ID INTEGER PRIMARY KEY, UserID INTEGER, DayID INTEGER, OrderID INTEGER,
  InboxType INTEGER, InboxCategory INTEGER, DisplayLocaKey TEXT, DynamicTitle TEXT, WasOpened INTEGER,
  ExtraData TEXT, SerializedMessage TEXT);
CREATE TABLE ticketDataHolder(UserID INTEGER PRIMARY KEY, StandPrice NUMERIC, StandRoofedPrice NUMERIC,
  SeatPrice NUMERIC, SeatRoofedPrice NUMERIC, VIPPrice NUMERIC, Discountstep INTEGER,
  CalculatedSeasonTicketSaleValue INTEGER, MaxSalesValue INTEGER, LeaguePriceChangeForNextMatch INTEGER,
  NationalCupPriceChangeForNextMatch INTEGER, InternationCupPriceChangeForNextMatch INTEGER, IncomeData TEXT);
CREATE TABLE merchandiseUserSettings(UserID INTEGER PRIMARY KEY, SmallAmountDiscount NUMERIC,
  MediumAmountDiscount NUMERIC, LargeAmountDiscount NUMERIC, VeryLargeAmountDiscount NUMERIC, FanDiscount NUMERIC,
  IsAutomationEnabled INTEGER, AutomatedBatchOrder INTEGER, SeasonalPurchaseExpenses NUMERIC,
  SeasonalIncome NUMERIC, WeeklyIncomeHistory TEXT);
CREATE TABLE merchandiseProducts(UserID INTEGER, ProductID INTEGER, NameLocaKey TEXT, PurchaseValue INTEGER,
  SaleValue INTEGER, SellFactor NUMERIC, StorageCount INTEGER, ResidualDiscount NUMERIC, WeeklySales INTEGER,
  WeeklyIncome NUMERIC, PurchasePriceHistory TEXT, PRIMARY KEY(UserID, ProductID));
CREATE TABLE negotiations(ScheduledDate INTEGER, InitiatorID INTEGER, ContractorID INTEGER,
  IsInitiatorUser INTEGER, IsContractorUser INTEGER, NegotiationType INTEGER, ExtraData TEXT);
CREATE TABLE talents(Tree INTEGER, Tier INTEGER, TalentIndex INTEGER, CurrentLevel INTEGER, Unlocked INTEGER);
CREATE TABLE lineups(ID INTEGER PRIMARY KEY, UserID INTEGER, Bench TEXT, CenterForward TEXT, LeftForward TEXT,
  LeftWing TEXT, RightWing TEXT, AttackingMid TEXT, CenterMid TEXT, DefenseMid TEXT, RightMid TEXT, LeftMid TEXT,
  CenterBack TEXT, RightForward TEXT, LeftWingBack TEXT, RightWingBack TEXT, RightBack TEXT, LeftBack TEXT,
  Goalkeeper TEXT, FormationType INTEGER, Favorite INTEGER, Name TEXT);
-- GetYouthMentoring reads column 0 as the youth, column 1 as the mentor (-1 = none).
CREATE TABLE youthMentoring(YouthKickerID INTEGER PRIMARY KEY, MentorKickerID INTEGER);
-- Written only by DBQueriesExportToDB (development tools).
CREATE TABLE trainingperformances(KickerID INTEGER, ClubID INTEGER, KickerStatus INTEGER);
CREATE TABLE trainingunitstatistics(WeekID INTEGER, Count_Free INTEGER, Count_Regeneration INTEGER,
  Count_SocialEngagement INTEGER, Count_MotivationExercises INTEGER, Count_Punishment INTEGER,
  Count_Matchplan INTEGER, Count_EasyCondition INTEGER, Count_HardCondition INTEGER, Count_BrutalCondition INTEGER,
  Count_Gymnastics INTEGER, Count_StrengthTraining INTEGER, Count_Sprints INTEGER, Count_Header INTEGER,
  Count_Pass INTEGER, Count_Flanking INTEGER, Count_BallTechnique INTEGER, Count_ChanceCreation INTEGER,
  Count_ConversionRatio INTEGER, Count_Dribbling INTEGER, Count_Pressing INTEGER, Count_PressingAgainst INTEGER,
  Count_FallBack INTEGER, Count_PracticeSession INTEGER, Count_DefensiveFormation INTEGER,
  Count_DefenseOfOffense INTEGER, Count_SavePlaymakingInDefense INTEGER, Count_WingPlay INTEGER,
  Count_DirectAttacks INTEGER, Count_Standards INTEGER, Count_IndividualPlays INTEGER, Count_LongBallsStyle INTEGER,
  Count_CounterPressingStyle INTEGER, Count_TikiTakaStyle INTEGER, Count_CounterStyle INTEGER,
  Count_WingPlayStyle INTEGER, Count_BallPossessionStyle INTEGER, Count_BlockStyle INTEGER,
  Count_IndividualStyle INTEGER);

-- ---------------------------------------------------------------------------------------------
-- Seed: fixed rows
-- ---------------------------------------------------------------------------------------------

-- The new game starts on Sunday 30 June 2024 (initialSeasonData: the calendar starts a season on a Sunday, and
-- the initial staff is hired only on that date); ages count from 1 July 2024. Ticks of a date:
-- CAST(julianday(date) - 1721425.5 AS INTEGER) * 864000000000 (whole days since 0001-01-01).
CREATE TEMP TABLE t_start AS SELECT '2024-07-01' AS d;

INSERT INTO savegamesnippet(SavedSlotID, UserID, PlayDurationSeconds, CurrentDateInGame, SaveGameDateRL, NationID,
  CoachIconID, CoachLevel, ClubID, LeaguePosition, DifficultyID, GameModeID, GameSavedCount, MajorVersion,
  MinorVersion, RevisionNumber, BuildNumber, Description)
VALUES(0, 1, 0, 0, 0, 0, 0, 0, -1, 0, 0, 0, 0, 1, 0, 1, 131, 'basic');

INSERT INTO initialSeasonData VALUES(2024, 6, 30, 30, 2);
INSERT INTO creditLimitRules VALUES(4, 20, 10, 50000000, 500000);
INSERT INTO creditLimitRulesLeagueRestrictions VALUES(1, 100), (2, 60), (3, 30);

INSERT INTO kickerAttributesConfig VALUES(100, 3, 0.05, 7, 0.5, 0.5);
INSERT INTO kickerAttributeBoundaries VALUES('Strength', 1, 100), ('ActualStrength', 1, 100), ('Training', 0, 100),
  ('Stamina', 0, 100), ('Freshness', 0, 100), ('Motivation', 0, 100), ('Form', -10, 10), ('Talent', 1, 5),
  ('Age', 16, 40), ('MeritMaxCountBoundaries', 0, 3), ('FlawMaxBoundaries', 0, 2),
  ('TrainingRandomAdditionalAmount', 0, 2);
INSERT INTO kickerMeritLossLevels VALUES(1, 0.05), (2, 0.1), (3, 0.2);
INSERT INTO kickerMarktetWorthBoundaries VALUES(100000), (500000), (1000000), (5000000), (10000000), (50000000),
  (100000000);

-- Category: 1 properties, 2 vehicles, 3 luxury goods, 4 holidays. Image: a 1x1 PNG.
INSERT INTO PrivateAssetBlueprint(ID, Name, Description, Image, Cost, SellValue, MaintenanceCostPerMonth,
  DaysToExpireOnInit, DaysToExpireLeft, PlayerOwned, Category)
SELECT column1, column2, column3,
  X'89504E470D0A1A0A0000000D4948445200000001000000010802000000907753DE0000000C49444154789C63F8FFFF3F0005FE02FE0DEF46B80000000049454E44AE426082',
  column4, column4 * 7 / 10, column5, column6, column6, 0, column7
FROM (VALUES(1, 'Stadtwohnung', 'Wohnung in der Innenstadt', 350000, 900, 0, 1),
  (2, 'Villa', 'Villa am See', 2500000, 6000, 0, 1), (3, 'Kombi', 'Familienauto', 40000, 300, 0, 2),
  (4, 'Sportwagen', 'Zweisitzer', 250000, 1500, 0, 2), (5, 'Uhr', 'Armbanduhr', 15000, 0, 0, 3),
  (6, 'Yacht', 'Motoryacht', 1200000, 8000, 0, 3), (7, 'Staedtereise', 'Wochenende in Paris', 3000, 0, 14, 4),
  (8, 'Weltreise', 'Drei Monate um die Welt', 60000, 0, 90, 4));

-- Areas as in ScoutingArea.Area (1-19).
INSERT INTO countryRegions VALUES(1, 'CentralAmerica', 120), (2, 'NorthAmerica', 150), (3, 'SouthAmerica', 140),
  (4, 'CentralAfrica', 110), (5, 'NorthAfrica', 100), (6, 'EastAfrica', 110), (7, 'SouthAfrica', 120),
  (8, 'WestAfrica', 110), (9, 'Oceania', 160), (10, 'CentralAsia', 130), (11, 'EastAsia', 160),
  (12, 'SouthEastAsia', 150), (13, 'SouthAsia', 140), (14, 'WesternAsia', 120), (15, 'CentralEurope', 60),
  (16, 'NorthernEurope', 80), (17, 'EasternEurope', 80), (18, 'SouthernEurope', 70), (19, 'WesternEurope', 60);

-- The five playable countries (DBQueriesNewGameData.CountryQuery asks for them by name) with four
-- leagues each (Germany and France five, Italy eight, below), and some countries for nationalities only: at least 22 in all, since the new-game user
-- view reads the 22nd name of the nationality list (UserSelection.defaultNationalityIndex). Flag: a 1x1 PNG.
INSERT INTO countries(ID, FMZockerID, FMZockerContinentID, oldID, Name, iso_2, iso_3, LeagueCount,
  minPlayerStrength, maxPlayerStrength, isPlayable, ScoutAreaID, TVMoney, CountryFlag)
SELECT column1, column1, column2, column1, column3, column4, column5, column6, column7, column8, column6 > 0,
  column9, column10,
  X'89504E470D0A1A0A0000000D4948445200000001000000010802000000907753DE0000000C49444154789C63F8FFFF3F0005FE02FE0DEF46B80000000049454E44AE426082'
FROM (VALUES(21, 1, 'Deutschland', 'DE', 'DEU', 5, 40, 90, 15, 1100000000),
  (14, 1, 'England', 'GB', 'ENG', 4, 42, 92, 19, 2000000000),
  (18, 1, 'Frankreich', 'FR', 'FRA', 5, 38, 86, 19, 700000000),
  (45, 1, 'Spanien', 'ES', 'ESP', 4, 40, 90, 18, 1400000000),
  (27, 1, 'Italien', 'IT', 'ITA', 8, 40, 88, 18, 1100000000),
  (4, 1, 'Österreich', 'AT', 'AUT', 0, 30, 80, 15, 100000000),
  (7, 1, 'Belgien', 'BE', 'BEL', 0, 30, 80, 19, 100000000),
  (13, 1, 'Dänemark', 'DK', 'DNK', 0, 30, 80, 16, 100000000),
  (34, 1, 'Niederlande', 'NL', 'NLD', 0, 32, 84, 19, 150000000),
  (38, 1, 'Portugal', 'PT', 'PRT', 0, 32, 84, 18, 150000000),
  (47, 1, 'Schweiz', 'CH', 'CHE', 0, 30, 80, 15, 100000000),
  (52, 2, 'Argentinien', 'AR', 'ARG', 0, 32, 86, 3, 100000000),
  (54, 2, 'Brasilien', 'BR', 'BRA', 0, 32, 88, 3, 100000000),
  (10, 1, 'Bulgarien', 'BG', 'BGR', 0, 28, 78, 17, 50000000),
  (16, 1, 'Finnland', 'FI', 'FIN', 0, 28, 78, 16, 50000000),
  (19, 1, 'Griechenland', 'GR', 'GRC', 0, 30, 80, 18, 80000000),
  (23, 1, 'Irland', 'IE', 'IRL', 0, 28, 78, 19, 50000000),
  (29, 1, 'Kroatien', 'HR', 'HRV', 0, 30, 82, 17, 60000000),
  (36, 1, 'Norwegen', 'NO', 'NOR', 0, 30, 80, 16, 80000000),
  (37, 1, 'Polen', 'PL', 'POL', 0, 30, 80, 17, 80000000),
  (44, 1, 'Schweden', 'SE', 'SWE', 0, 30, 80, 16, 80000000),
  (49, 1, 'Türkei', 'TR', 'TUR', 0, 30, 82, 14, 120000000));

-- League ids and tiers as in Competitions/LeagueConfigDataFactory; sizes as the real leagues.
-- Tiers 4-8 (ReputationManager averages each league type 1-8) are skip leagues (no matches are
-- played); Italy's have five clubs each, the fewest that League.GetPromotions/GetDemotions take.
-- Every country has at least tier 4, as the season end's promotion page reads the first four leagues;
-- the others' have six clubs, the first six of which the national cup takes. Its field is 64
-- (CompetitionFinalizerBase.GetQualifiedClubs), so Germany and France, whose tiers 1-3 hold 56 clubs,
-- have a tier 5 (five clubs, as Italy's), whose first two the cup takes too.
CREATE TEMP TABLE t_league(id INTEGER PRIMARY KEY, country INTEGER, tier INTEGER, size INTEGER, name TEXT);
INSERT INTO t_league VALUES(34, 21, 1, 18, 'Bundesliga'), (35, 21, 2, 18, '2. Bundesliga'), (36, 21, 3, 20, '3. Liga'),
  (37, 21, 4, 6, 'Regionalliga'), (38, 21, 5, 5, 'Oberliga'),
  (48, 14, 1, 20, 'Premier League'), (49, 14, 2, 24, 'EFL Championship'), (50, 14, 3, 24, 'EFL League One'),
  (51, 14, 4, 6, 'EFL League Two'),
  (60, 18, 1, 18, 'Ligue 1'), (61, 18, 2, 20, 'Ligue 2'), (62, 18, 3, 18, 'National'), (63, 18, 4, 6, 'National 2'),
  (64, 18, 5, 5, 'National 3'),
  (187, 45, 1, 20, 'Primera División'), (188, 45, 2, 22, 'Segunda División'), (189, 45, 3, 20, 'Primera Federación'),
  (190, 45, 4, 6, 'Segunda Federación'),
  (87, 27, 1, 20, 'Serie A'), (88, 27, 2, 20, 'Serie B'), (89, 27, 3, 20, 'Serie C'),
  (90, 27, 4, 5, 'Serie D'), (91, 27, 5, 5, 'Eccellenza'), (92, 27, 6, 5, 'Promozione'),
  (93, 27, 7, 5, 'Prima Categoria'), (94, 27, 8, 5, 'Seconda Categoria');
INSERT INTO leagues(ID, countryID, countryIDFMZocker, Name, Type, Matchday, ScheduleLimit, Seed)
SELECT id, country, country, name, tier, 1, 2 * (size - 1), 0 FROM t_league;
INSERT INTO leagueHierarchy
SELECT a.id, b.id FROM t_league a LEFT JOIN t_league b ON b.country = a.country AND b.tier = a.tier + 1;

INSERT INTO currencies VALUES(1, 'Euro', 'de-DE', 1), (2, 'Pfund', 'en-GB', 0.85), (3, 'Dollar', 'en-US', 1.08),
  (4, 'Franken', 'de-CH', 0.95);

-- Stadium of the user (loaded into CoreData.Buildings/Interior/Roofs/Security/Sectors): every part
-- at stage 0, the game's own default. Roofs and security come before the sectors that link them.
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 11)
INSERT INTO upgradables SELECT id, 0, -1, 0, 0, '' FROM (
  SELECT i AS id, 1 AS k FROM n WHERE i <> 4
  UNION ALL SELECT 100 + i, 2 FROM n WHERE i <= 8
  UNION ALL SELECT 300 + i, 3 FROM n WHERE i <= 8
  UNION ALL SELECT 400 + i, 4 FROM n WHERE i <= 8
  UNION ALL SELECT 200 + i, 5 FROM n WHERE i <= 8) ORDER BY k, id;

-- Sponsor templates: eight per Sponsor.SponsorType (Main .. StadiumName), all with the one blank logo.
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 47)
INSERT INTO sponsorTemplates
SELECT i + 1, p.column2 || ' ' || w.column2, w.column3, 'Sponsor.png', t.column2
FROM n
JOIN (VALUES(0, 'Nord'), (1, 'Süd'), (2, 'West'), (3, 'Ost'), (4, 'Alpen'), (5, 'Rhein'), (6, 'Hansa'),
  (7, 'Kristall')) p ON p.column1 = i / 6
JOIN (VALUES(0, 'Motoren', 'Automobil'), (1, 'Bank', 'Finanzen'), (2, 'Brauerei', 'Getränke'),
  (3, 'Versicherung', 'Versicherungen'), (4, 'Telekom', 'Telekommunikation'), (5, 'Sport', 'Sportartikel'),
  (6, 'Energie', 'Energie'), (7, 'Markt', 'Handel')) w ON w.column1 = (i + i / 6) % 8
JOIN (VALUES(0, 'Main'), (1, 'Premium'), (2, 'Outfitter'), (3, 'Partner'), (4, 'Perimeter'),
  (5, 'StadiumName')) t ON t.column1 = i % 6;

-- ---------------------------------------------------------------------------------------------
-- Seed: generated clubs and kickers
-- ---------------------------------------------------------------------------------------------

-- 24 cities and 4 name forms per country; a country's n-th club takes city n % 24 and a form that
-- differs for each repeat of the city.
CREATE TEMP TABLE t_city(country INTEGER, i INTEGER, name TEXT);
INSERT INTO t_city SELECT 21, key, value FROM json_each('["Berlin","Hamburg","München","Köln","Frankfurt",
  "Stuttgart","Düsseldorf","Leipzig","Dortmund","Essen","Bremen","Dresden","Hannover","Nürnberg","Duisburg",
  "Bochum","Wuppertal","Bielefeld","Bonn","Münster","Mannheim","Karlsruhe","Augsburg","Kiel"]');
INSERT INTO t_city SELECT 14, key, value FROM json_each('["London","Birmingham","Manchester","Liverpool","Leeds",
  "Sheffield","Bristol","Newcastle","Nottingham","Leicester","Coventry","Bradford","Southampton","Portsmouth",
  "Plymouth","Derby","Norwich","Reading","Brighton","Hull","Stoke","Wolverhampton","Sunderland","Ipswich"]');
INSERT INTO t_city SELECT 18, key, value FROM json_each('["Paris","Marseille","Lyon","Toulouse","Nice","Nantes",
  "Strasbourg","Montpellier","Bordeaux","Lille","Rennes","Reims","Le Havre","Saint-Étienne","Toulon","Grenoble",
  "Dijon","Angers","Nîmes","Brest","Tours","Amiens","Limoges","Metz"]');
INSERT INTO t_city SELECT 45, key, value FROM json_each('["Madrid","Barcelona","Valencia","Sevilla","Zaragoza",
  "Málaga","Murcia","Palma","Bilbao","Alicante","Córdoba","Valladolid","Vigo","Gijón","Granada","Oviedo","Elche",
  "Cádiz","Almería","Santander","Pamplona","Huelva","Burgos","Salamanca"]');
INSERT INTO t_city SELECT 27, key, value FROM json_each('["Roma","Milano","Napoli","Torino","Palermo","Genova",
  "Bologna","Firenze","Bari","Catania","Venezia","Verona","Messina","Padova","Trieste","Brescia","Parma","Modena",
  "Reggio","Perugia","Livorno","Cagliari","Foggia","Salerno"]');
CREATE TEMP TABLE t_form(country INTEGER, i INTEGER, pattern TEXT);
INSERT INTO t_form SELECT 21, key, value FROM json_each('["SV %","FC %","TuS %","SpVgg %"]');
INSERT INTO t_form SELECT 14, key, value FROM json_each('["% Rovers","% Town","% Albion","% Wanderers"]');
INSERT INTO t_form SELECT 18, key, value FROM json_each('["FC %","US %","AS %","SC %"]');
INSERT INTO t_form SELECT 45, key, value FROM json_each('["CD %","UD %","CF %","SD %"]');
INSERT INTO t_form SELECT 27, key, value FROM json_each('["US %","AS %","SS %","AC %"]');
-- 12 first and 12 last names per country.
CREATE TEMP TABLE t_first(country INTEGER, i INTEGER, name TEXT);
INSERT INTO t_first SELECT 21, key, value FROM json_each('["Lukas","Jonas","Leon","Finn","Felix","Paul",
  "Maximilian","Tim","Niklas","Jan","Moritz","Tobias"]');
INSERT INTO t_first SELECT 14, key, value FROM json_each('["Jack","Harry","George","Oliver","Charlie","Thomas",
  "James","William","Daniel","Ben","Ryan","Luke"]');
INSERT INTO t_first SELECT 18, key, value FROM json_each('["Lucas","Hugo","Louis","Gabriel","Arthur","Jules",
  "Adam","Théo","Raphaël","Nathan","Mathis","Enzo"]');
INSERT INTO t_first SELECT 45, key, value FROM json_each('["Hugo","Martín","Lucas","Mateo","Pablo","Álvaro",
  "Adrián","Diego","Javier","Sergio","Carlos","Daniel"]');
INSERT INTO t_first SELECT 27, key, value FROM json_each('["Francesco","Alessandro","Lorenzo","Matteo","Andrea",
  "Gabriele","Leonardo","Riccardo","Tommaso","Davide","Marco","Luca"]');
CREATE TEMP TABLE t_last(country INTEGER, i INTEGER, name TEXT);
INSERT INTO t_last SELECT 21, key, value FROM json_each('["Müller","Schmidt","Schneider","Fischer","Weber",
  "Meyer","Wagner","Becker","Schulz","Hoffmann","Koch","Richter"]');
INSERT INTO t_last SELECT 14, key, value FROM json_each('["Smith","Jones","Taylor","Brown","Williams","Wilson",
  "Johnson","Davies","Robinson","Wright","Thompson","Evans"]');
INSERT INTO t_last SELECT 18, key, value FROM json_each('["Martin","Bernard","Dubois","Thomas","Robert",
  "Richard","Petit","Durand","Leroy","Moreau","Simon","Laurent"]');
INSERT INTO t_last SELECT 45, key, value FROM json_each('["García","Rodríguez","González","Fernández","López",
  "Martínez","Sánchez","Pérez","Gómez","Martín","Jiménez","Ruiz"]');
INSERT INTO t_last SELECT 27, key, value FROM json_each('["Rossi","Russo","Ferrari","Esposito","Bianchi",
  "Romano","Colombo","Ricci","Marino","Greco","Bruno","Gallo"]');
CREATE TEMP TABLE t_colour(i INTEGER PRIMARY KEY, dark TEXT, light TEXT);
INSERT INTO t_colour VALUES(0, '#8B0000', '#FFFFFF'), (1, '#00008B', '#FFFFFF'), (2, '#006400', '#FFFFFF'),
  (3, '#000000', '#FFD700'), (4, '#4B0082', '#FFFFFF'), (5, '#8B4513', '#F5DEB3'), (6, '#B22222', '#000000'),
  (7, '#1E90FF', '#FFFFFF');

-- Clubs: ids 1.. by country and tier; placement 1..size within the league.
CREATE TEMP TABLE t_club AS
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 24),
base AS (SELECT l.id AS league, l.country, l.tier, l.size, n.i AS placement,
  ROW_NUMBER() OVER (ORDER BY l.country = 21 DESC, l.country = 14 DESC, l.country = 18 DESC, l.country = 45 DESC,
    l.country, l.tier, n.i) AS id,
  ROW_NUMBER() OVER (PARTITION BY l.country ORDER BY l.tier, n.i) - 1 AS k
  FROM t_league l JOIN n ON n.i <= l.size)
SELECT b.*, replace(f.pattern, '%', c.name) AS name, c.name AS city FROM base b
JOIN t_city c ON c.country = b.country AND c.i = b.k % 24
JOIN t_form f ON f.country = b.country AND f.i = (b.k / 24 + b.k) % 4;

INSERT INTO clubs(ID, Name) VALUES(-1, '');
INSERT INTO clubs SELECT id, name, country, country, 22,
  CASE tier WHEN 1 THEN 40000000 - placement * 1500000 WHEN 2 THEN 12000000 - placement * 300000
    ELSE 4000000 - placement * 100000 END,
  league, placement, city, o.dark, o.light,
  max(0, 20 - (tier - 1) * 7 - (placement - 1) * 7 / size), CASE tier WHEN 1 THEN max(0, 15 - placement) ELSE 0 END,
  CASE tier WHEN 1 THEN 500000 WHEN 2 THEN 250000 ELSE 100000 END
FROM t_club JOIN t_colour o ON o.i = id % 8;

-- trustHistory: the trust values joined with ", " (DBQueriesExportToDB.InsertChairmen).
INSERT INTO chairmen SELECT id, id, id % 7, 60, '60' FROM t_club;
INSERT INTO stadiums SELECT id, city || CASE tier WHEN 1 THEN ' Arena' ELSE ' Stadion' END,
  CASE tier WHEN 1 THEN 70000 - placement * 2000 WHEN 2 THEN 30000 - placement * 800 ELSE 15000 - placement * 400 END, 0
FROM t_club;
INSERT INTO jerseysHome SELECT id, 0, 0, 0, id % 8, (id + 3) % 8, id % 8, 0, 0, 0 FROM t_club;
INSERT INTO jerseysAway SELECT id, 0, 0, 0, (id + 5) % 8, (id + 5) % 8, (id + 2) % 8, 0, 0, 0 FROM t_club;
INSERT INTO eternalTable SELECT id, id, 0, 0, 0, 0, 0, 0, 0, 0 FROM t_club;
INSERT INTO clubtrainingprogress(ClubID) SELECT id FROM t_club;
UPDATE clubtrainingprogress SET InjuryProneness = 0, Shots = 0, Running = 0, Header = 0, Pass = 0, Flanking = 0,
  BallTechnique = 0, ChanceCreation = 0, ConversionRatio = 0, Dribbling = 0, Pressing = 0, PressingAgainst = 0,
  FallBack = 0, DefensiveFormation = 0, DefenseOfOffense = 0, SavePlaymakingInDefense = 0, WingPlay = 0,
  DirectAttacks = 0, Standards = 0, IndividualPlays = 0, LongBallsStyle = 0, CounterPressingStyle = 0,
  TikiTakaStyle = 0, CounterStyle = 0, WingPlayStyle = 0, BallPossessionStyle = 0, BlockStyle = 0,
  IndividualStyle = 0;

-- One coach per club, 40-64 years old, from the club's country (PlayStyle 2 = Normal technique).
INSERT INTO coaches SELECT c.id, c.id, 0, 0, 2, f.name, l.name,
  CAST(julianday(d, '-' || (40 + c.id % 25) || ' years', '-' || (c.id * 23 % 360) || ' days') - 1721425.5 AS INTEGER)
    * 864000000000,
  c.country, c.id % 10, 1 + c.id % 5, c.country, c.id, 100000 + c.id * 1000, 0
FROM t_club c, t_start
JOIN t_first f ON f.country = c.country AND f.i = (c.id * 5 + 3) % 12
JOIN t_last l ON l.country = c.country AND l.i = (c.id * 7 + 5) % 12;

-- 22 kickers per club: squad number, Kicker.NewPositions (1 GK, 2 LB, 3 CB, 4 RB, 6 CDM, 8 LM,
-- 9 CM, 10 RM, 12 CAM, 14 LW, 15 CF, 16 RW); 1-11 are the starters.
CREATE TEMP TABLE t_slot(slot INTEGER PRIMARY KEY, position INTEGER);
INSERT INTO t_slot SELECT key + 1, value FROM json_each('[1,4,3,3,2,6,10,9,15,12,8,1,4,3,2,9,6,16,15,14,1,3]');
-- Nationality of slots 7, 14 and 20: one of the countries without leagues.
CREATE TEMP TABLE t_foreign(i INTEGER PRIMARY KEY, country INTEGER);
INSERT INTO t_foreign SELECT key, value FROM json_each('[4,7,13,34,38,47,52,54]');

CREATE TEMP TABLE t_kicker AS
SELECT (c.id - 1) * 22 + s.slot AS id, c.id AS club, c.country, s.slot, s.position,
  max(1, min(99, CASE c.tier WHEN 1 THEN 74 WHEN 2 THEN 64 ELSE 54 END - (c.placement - 1) * 10 / c.size
    + CASE WHEN s.slot <= 11 THEN 4 ELSE -4 END + (((c.id - 1) * 22 + s.slot) * 37) % 11 - 5)) AS strength,
  18 + (((c.id - 1) * 22 + s.slot) * 13) % 16 AS age
FROM t_club c JOIN t_slot s;

INSERT INTO kickers SELECT k.id, f.name, l.name, 0,
  CAST(julianday(d, '-' || k.age || ' years', '-' || (k.id * 17 % 360) || ' days') - 1721425.5 AS INTEGER)
    * 864000000000,
  k.age, k.position, k.strength, 1 + (k.id * 7) % 5, k.club,
  CASE WHEN k.slot IN (7, 14, 20) THEN (SELECT country FROM t_foreign WHERE i = k.id % 8) ELSE k.country END,
  0, 50, 70, 75, 85, 0, k.slot, 0, NULL, 0, 0, 0, 0, k.strength * k.strength * k.strength * 20, 0, -1, 0, '',
  CASE WHEN k.id % 5 = 0 THEN 0 WHEN k.id % 11 = 0 THEN 2 ELSE 1 END
FROM t_kicker k, t_start
JOIN t_first f ON f.country = k.country AND f.i = (k.id * 7) % 12
JOIN t_last l ON l.country = k.country AND l.i = (k.id * 11 + k.id / 12) % 12;

-- Training progress (PositionType: KickerSkills.SkillType 0 goalkeeper, 1 field; no skill to
-- train; intensity NULL = Normal) and side-position counters start at zero.
INSERT INTO kickertrainingprogress(KickerID, PositionType, SkillToTrainID, KickerStatus)
SELECT id, position <> 1, -1, 0 FROM t_kicker;
UPDATE kickertrainingprogress SET KickerSkill000_Goalkeeper_GoodReflexes = 0,
  KickerSkill001_Goalkeeper_PenaltyBoxDomination = 0, KickerSkill002_Goalkeeper_RunOut = 0,
  KickerSkill003_Goalkeeper_BallControl = 0, KickerSkill004_Goalkeeper_PenaltyKiller = 0,
  KickerSkill005_Goalkeeper_FlyingBalls = 0, KickerSkill006_Goalkeeper_Swiftness = 0,
  KickerSkill007_Goalkeeper_Dribbling = 0, KickerSkill008_Goalkeeper_QuickPass = 0,
  KickerSkill009_Field_RunEndurance = 0, KickerSkill010_Field_Trickster = 0, KickerSkill011_Field_StrongShot = 0,
  KickerSkill012_Field_GoalSense = 0, KickerSkill013_Field_Header = 0, KickerSkill014_Field_Swiftness = 0,
  KickerSkill015_Field_Pressing = 0, KickerSkill016_Field_Duel = 0, KickerSkill017_Field_Dribbling = 0,
  KickerSkill018_Field_Overseer = 0, KickerSkill019_Field_Flank = 0, KickerSkill020_Field_DistanceShots = 0,
  KickerSkill021_Field_PenaltyTaker = 0, KickerSkill022_Field_BallDefender = 0,
  KickerSkill023_Field_CounterPressing = 0, KickerSkill024_Field_TurnUp = 0;
INSERT INTO sidepositiontracking SELECT id, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
  0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 FROM t_kicker;

COMMIT;
