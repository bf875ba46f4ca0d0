/*
 * Builds the sub-menu button table for a menu state machine: a dictionary that maps each StateIDs
 * key to an Action that switches that same machine into the matching state. GetButtonInfos reads
 * the machine's SMID, casts the machine to the concrete StateMachine type for that view, and
 * passes it to one private Setup method. Each Setup method returns a newly built dictionary whose
 * lambdas capture the cast machine. Building the table switches nothing; the state changes only
 * when a caller invokes one of the stored actions, which goes through StateControl.Switch. The
 * class has no fields, so calls share no state and can come in any order.
 */
using System;
using System.Collections.Generic;
using StateMachines;
using StateMachines.GameMenuStates;
using HomeStates = StateMachines.GameMenuStates.HomeStates;
using TeamViewStates = StateMachines.GameMenuStates.TeamViewStates;
using TransferStates = StateMachines.GameMenuStates.TransferStates;
using ClubStates = StateMachines.GameMenuStates.ClubStates;
using StadiumStates = StateMachines.GameMenuStates.StadiumStates;
using FinancesViewStates = StateMachines.GameMenuStates.FinancesViewStates;
using CareerStates = StateMachines.GameMenuStates.CareerStates;
using NationalTeamStates = StateMachines.GameMenuStates.NationalTeamStates;
using StatisticsStates = StateMachines.GameMenuStates.StatisticsStates;
using OptionMenuStates = StateMachines.GameMenuStates.OptionMenuStates;

/// <summary>
/// Holds no data, so a single instance can serve every menu, and two calls for the same machine
/// give separate dictionaries with the same keys.
/// </summary>
public class SubMenuUtilities
{

    /// <summary>
    /// Picks the Setup method by testing the machine's SMID against 26 known views in a fixed order
    /// and returning at the first match. T is only used to accept any StateMachine; the right type
    /// argument is recovered by the cast in each branch. For example, a machine reporting
    /// SMID.U23View fails the first 14 tests, matches the 15th, is cast to
    /// StateMachine&lt;U23GUIProcessor&gt;, and gets back a two-entry table with U23Squad and
    /// U23Results.
    /// </summary>
    public Dictionary<StateIDs, Action> GetButtonInfos<T>(StateMachine<T> stateMachine)
    {
        // GetID is called again for every test, so a machine that matches the last branch is
        // queried 26 times. The chain only acts like a switch if GetID returns the same value on
        // every call.
        if (stateMachine.GetID() == SMID.HomeView)
        {
            // The cast depends on the SMID agreeing with the machine's real type argument. If a
            // machine reports HomeView but is not a StateMachine<HomeGUIProcessor>, the as
            // operator gives null without throwing. SetupShowHome then captures that null in all
            // three actions, and nothing fails until an action is invoked.
            return SetupShowHome(stateMachine as StateMachine<HomeGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.TeamView)
        {
            return SetupShowTeam(stateMachine as StateMachine<TeamGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.TransferView)
        {
            return SetupShowTransfer(stateMachine as StateMachine<TransferGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.ClubView)
        {
            return SetupShowClub(stateMachine as StateMachine<ClubGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.StadiumView)
        {
            return SetupShowStadium(stateMachine as StateMachine<StadiumGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.FinancesView)
        {
            return SetupShowFinances(stateMachine as StateMachine<FinancesGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.CareerView)
        {
            return SetupShowCareer(stateMachine as StateMachine<CareerGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.NationalTeamView)
        {
            return SetupShowNationalTeam(stateMachine as StateMachine<NationalTeamGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.StatisticsView)
        {
            return SetupShowStatistics(stateMachine as StateMachine<StatisticsGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.OptionView)
        {
            return SetupShowOption(stateMachine as StateMachine<OptionsGUIProcessor>);
        }
        // From here on, most branches serve nested views whose states sit in groups under a
        // top-level alias, such as TeamViewStates.LineUpStates, rather than top-level menus.
        if (stateMachine.GetID() == SMID.LineUpView)
        {
            return SetupShowLineUpView(stateMachine as StateMachine<LineUpGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.TrainingView)
        {
            return SetupShowTrainingView(stateMachine as StateMachine<TrainingGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.TacticsView)
        {
            return SetupShowTacticsView(stateMachine as StateMachine<TacticsGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.YouthView)
        {
            return SetupShowYouth(stateMachine as StateMachine<YouthTeamGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.U23View)
        {
            return SetupU23View(stateMachine as StateMachine<U23GUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.RecordsView)
        {
            return SetupRecordsView(stateMachine as StateMachine<RecordsGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.HistoryView)
        {
            return SetupHistoryView(stateMachine as StateMachine<HistoryGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.SquadView)
        {
            return SetupShowSquad(stateMachine as StateMachine<SquadGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.ScoutingView)
        {
            return SetupShowScouting(stateMachine as StateMachine<ScoutingGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.MerchandiseView)
        {
            return SetupShowMerchandise(stateMachine as StateMachine<MerchandisingGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.AchievementsView)
        {
            return SetupShowTrainerAchievements(stateMachine as StateMachine<AchievementsGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.LeagueStatsView)
        {
            return SetupShowLeagueStats(stateMachine as StateMachine<LeagueStatsGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.RankingsView)
        {
            return SetupShowRanking(stateMachine as StateMachine<RankingsGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.CupCompStatsView)
        {
            return SetupShowCupComp(stateMachine as StateMachine<CupCompGUIProcessor>);
        }
        // Unlike the other nested views, the training camp state comes straight from ClubStates
        // and not from a nested group.
        if (stateMachine.GetID() == SMID.TrainingCampView)
        {
            return SetupShowTrainingCamp(stateMachine as StateMachine<TrainingCampGUIProcessor>);
        }
        if (stateMachine.GetID() == SMID.GameMenuSettingsView)
        {
            return SetupShowGameMenuSettings(stateMachine as StateMachine<GameMenuSettingsGUIProcessor>);
        }
        // Any SMID not tested above, such as a newly added view, gets null and not an empty
        // dictionary. A caller that enumerates the result without checking for null would throw
        // NullReferenceException.
        return null;
    }


    /// <summary>
    /// Each Setup method follows the same pattern: a collection initializer whose entries pair a
    /// button key with a lambda over the captured stateMachine parameter. Adding a view means
    /// writing one such method and one branch in GetButtonInfos that uses the matching SMID and
    /// type argument.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowHome(StateMachine<HomeGUIProcessor> stateMachine)
    {
        // The initializer calls Dictionary.Add for each entry, so a repeated key throws
        // ArgumentException when the table is built. Because Instance is read inside the lambda,
        // the state object is fetched each time the button fires, not when the table is created.
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.Ticker, () => StateControl.Switch(stateMachine, HomeStates.ShowTicker.Instance) },
            { StateIDs.Calendar, () => StateControl.Switch(stateMachine, HomeStates.ShowCalendar.Instance) },
            { StateIDs.MyPage, () => StateControl.Switch(stateMachine, HomeStates.ShowMyPage.Instance) },
        };
    }
    /// <summary>
    /// Offers five entries for the team menu. Several of them lead to states whose machines have
    /// their own tables further down: LineUpView, TacticsView, TrainingView, U23View and YouthView.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowTeam(StateMachine<TeamGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.Lineup, () => StateControl.Switch(stateMachine, TeamViewStates.ShowLineUp.Instance) },
            { StateIDs.Tactics, () => StateControl.Switch(stateMachine, TeamViewStates.ShowTactics.Instance) },
            { StateIDs.Training, () => StateControl.Switch(stateMachine, TeamViewStates.ShowTraining.Instance) },
            { StateIDs.U23, () => StateControl.Switch(stateMachine, TeamViewStates.ShowU23.Instance) },
            { StateIDs.YouthKickers, () => StateControl.Switch(stateMachine, TeamViewStates.ShowYouthKicker.Instance) },
        };
    }
    /// <summary>
    /// Offers five transfer-menu entries. The Squad and Scouting targets correspond to views that
    /// SetupShowSquad and SetupShowScouting handle at the next level.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowTransfer(StateMachine<TransferGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.Squad, () => StateControl.Switch(stateMachine, TransferStates.ShowSquad.Instance) },
            { StateIDs.Transfermarket, () => StateControl.Switch(stateMachine, TransferStates.ShowTransferMarket.Instance) },
            { StateIDs.TransferMarketSearch, () => StateControl.Switch(stateMachine, TransferStates.ShowTransferSearch.Instance) },
            { StateIDs.Scouting, () => StateControl.Switch(stateMachine, TransferStates.ShowScouting.Instance) },
            { StateIDs.Networking, () => StateControl.Switch(stateMachine, TransferStates.ShowNetworking.Instance) },
        };
    }
    /// <summary>
    /// The key and state names do not always match: StateIDs.Coworkers switches to
    /// ClubStates.ShowStaff, and StateIDs.Licenses to ShowLicences. Searches by one name will not
    /// find the other.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowClub(StateMachine<ClubGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.ClubManagement, () => StateControl.Switch(stateMachine, ClubStates.ShowClubManagement.Instance) },
            { StateIDs.Coworkers, () => StateControl.Switch(stateMachine, ClubStates.ShowStaff.Instance) },
            { StateIDs.ClubStatistics, () => StateControl.Switch(stateMachine, ClubStates.ShowClubStatistics.Instance) },
            { StateIDs.Reputation, () => StateControl.Switch(stateMachine, ClubStates.ShowReputation.Instance) },
            { StateIDs.Licenses, () => StateControl.Switch(stateMachine, ClubStates.ShowLicences.Instance) },
        };
    }
    /// <summary>
    /// Three stadium-menu entries, each switching the stadium machine directly, with no deeper
    /// table.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowStadium(StateMachine<StadiumGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.StadiumOverview, () => StateControl.Switch(stateMachine, StadiumStates.ShowStadiumOverview.Instance) },
            { StateIDs.Tickets, () => StateControl.Switch(stateMachine, StadiumStates.ShowTickets.Instance) },
            { StateIDs.Surrounding, () => StateControl.Switch(stateMachine, StadiumStates.ShowSurroundings.Instance) },
        };
    }
    /// <summary>
    /// Offers three finance-menu entries. Merchandising connects to the nested merchandise view
    /// that SetupShowMerchandise builds.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowFinances(StateMachine<FinancesGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.FinanceOverview, () => StateControl.Switch(stateMachine, FinancesViewStates.ShowFinancesOverview.Instance) },
            { StateIDs.Sponsors, () => StateControl.Switch(stateMachine, FinancesViewStates.ShowSponsors.Instance) },
            { StateIDs.Merchandising, () => StateControl.Switch(stateMachine, FinancesViewStates.ShowMerchandising.Instance) },
        };
    }
    /// <summary>
    /// Offers four career-menu entries. The Achievements state has its own nested table, built by
    /// SetupShowTrainerAchievements.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowCareer(StateMachine<CareerGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.PersonalView, () => StateControl.Switch(stateMachine, CareerStates.ShowPersonalView.Instance) },
            { StateIDs.TalentTree, () => StateControl.Switch(stateMachine, CareerStates.ShowTalentTree.Instance) },
            { StateIDs.Achievements, () => StateControl.Switch(stateMachine, CareerStates.ShowAchievements.Instance) },
            { StateIDs.PrivateMatters, () => StateControl.Switch(stateMachine, CareerStates.ShowPrivateMatters.Instance) },
        };
    }
    /// <summary>
    /// Four national-team entries, each keyed by a StateIDs member named after the state it opens.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowNationalTeam(StateMachine<NationalTeamGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.NationalTeamOverview, () => StateControl.Switch(stateMachine, NationalTeamStates.ShowNationalTeamOverview.Instance) },
            { StateIDs.NationalTeamSquad, () => StateControl.Switch(stateMachine, NationalTeamStates.ShowNationalTeamSquad.Instance) },
            { StateIDs.NationalTeamCompetitions, () => StateControl.Switch(stateMachine, NationalTeamStates.ShowNationalTeamCompetitions.Instance) },
            { StateIDs.NationalTeamStatistics, () => StateControl.Switch(stateMachine, NationalTeamStates.ShowNationalTeamStatistics.Instance) },
        };
    }
    /// <summary>
    /// Offers five statistics entries. Leagues, CupCompetitions, Rankings, Records and History
    /// match the nested views handled by SetupShowLeagueStats, SetupShowCupComp, SetupShowRanking,
    /// SetupRecordsView and SetupHistoryView.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowStatistics(StateMachine<StatisticsGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.Leagues, () => StateControl.Switch(stateMachine, StatisticsStates.ShowLeagues.Instance) },
            { StateIDs.CupCompetitions, () => StateControl.Switch(stateMachine, StatisticsStates.ShowCupCompetitions.Instance) },
            { StateIDs.Rankings, () => StateControl.Switch(stateMachine, StatisticsStates.ShowRankings.Instance) },
            { StateIDs.Records, () => StateControl.Switch(stateMachine, StatisticsStates.ShowRecords.Instance) },
            { StateIDs.History, () => StateControl.Switch(stateMachine, StatisticsStates.ShowHistory.Instance) },
        };
    }
    /// <summary>
    /// Offers three option-menu entries. The Settings target has a nested table in
    /// SetupShowGameMenuSettings.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowOption(StateMachine<OptionsGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.Settings, () => StateControl.Switch(stateMachine, OptionMenuStates.ShowSettings.Instance) },
            { StateIDs.SaveGames, () => StateControl.Switch(stateMachine, OptionMenuStates.ShowSaveGame.Instance) },
            { StateIDs.Credits, () => StateControl.Switch(stateMachine, OptionMenuStates.ShowCredits.Instance) },
        };
    }
    /// <summary>
    /// The lineup states sit under TeamViewStates.LineUpStates, so this table depends on the
    /// TeamViewStates alias declared at the top.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowLineUpView(StateMachine<LineUpGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.LineUpSquad, () => StateControl.Switch(stateMachine, TeamViewStates.LineUpStates.ShowLineUpSquad.Instance) },
            { StateIDs.LineUpEnemy, () => StateControl.Switch(stateMachine, TeamViewStates.LineUpStates.ShowLineUpEnemy.Instance) },
            { StateIDs.LineUpMedical, () => StateControl.Switch(stateMachine, TeamViewStates.LineUpStates.ShowLineUpMedical.Instance) },
        };
    }
    /// <summary>
    /// Four training entries, all drawn from TeamViewStates.TrainingStates and all switching the
    /// training machine captured here.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowTrainingView(StateMachine<TrainingGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.TrainingLongterm, () => StateControl.Switch(stateMachine, TeamViewStates.TrainingStates.ShowTrainingLongTerm.Instance) },
            { StateIDs.TrainingShortterm, () => StateControl.Switch(stateMachine, TeamViewStates.TrainingStates.ShowTrainingShortTerm.Instance) },
            { StateIDs.TrainingIndividual, () => StateControl.Switch(stateMachine, TeamViewStates.TrainingStates.ShowTrainingIndividual.Instance) },
            { StateIDs.TrainingStatistics, () => StateControl.Switch(stateMachine, TeamViewStates.TrainingStates.ShowTrainingStatistics.Instance) },
        };
    }
    /// <summary>
    /// Three tactics entries from TeamViewStates.TacticsStates. The keys carry a Tactics prefix
    /// while the state class names do not.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowTacticsView(StateMachine<TacticsGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.TacticsSystemOfPlays, () => StateControl.Switch(stateMachine, TeamViewStates.TacticsStates.ShowSystemOfPlays.Instance) },
            { StateIDs.TacticsTacticalInstructions, () => StateControl.Switch(stateMachine, TeamViewStates.TacticsStates.ShowTacticalInstructions.Instance) },
            { StateIDs.TacticsMoveEditor, () => StateControl.Switch(stateMachine, TeamViewStates.TacticsStates.ShowMoveEditor.Instance) },
        };
    }
    /// <summary>
    /// StateIDs.YouthLeague switches to ShowYouthLigaTable, so the key and the state class use
    /// different words for the same button.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowYouth(StateMachine<YouthTeamGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.YouthAcademy, () => StateControl.Switch(stateMachine, TeamViewStates.YouthTeamStates.ShowYouthAcademy.Instance) },
            { StateIDs.YouthManagement, () => StateControl.Switch(stateMachine, TeamViewStates.YouthTeamStates.ShowYouthManagement.Instance) },
            { StateIDs.YouthLeague, () => StateControl.Switch(stateMachine, TeamViewStates.YouthTeamStates.ShowYouthLigaTable.Instance) },
        };
    }
    /// <summary>
    /// The only method here not named SetupShow; it gives the U23 view two entries, squad and
    /// results.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupU23View(StateMachine<U23GUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.U23Squad, () => StateControl.Switch(stateMachine, TeamViewStates.U23States.ShowU23SquadView.Instance) },
            { StateIDs.U23Results, () => StateControl.Switch(stateMachine, TeamViewStates.U23States.ShowU23Results.Instance) },
        };
    }
    /// <summary>
    /// The squad states are grouped under TransferStates.SquadStates, which puts this view beneath
    /// the transfer menu and not the team menu.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowSquad(StateMachine<SquadGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.SquadMarketWorth, () => StateControl.Switch(stateMachine, TransferStates.SquadStates.ShowMarketWorth.Instance) },
            { StateIDs.SquadPerformance, () => StateControl.Switch(stateMachine, TransferStates.SquadStates.ShowPerformance.Instance) },
            { StateIDs.SquadContractData, () => StateControl.Switch(stateMachine, TransferStates.SquadStates.ShowContractData.Instance) },
        };
    }
    /// <summary>
    /// Two scouting entries, planning and result, from TransferStates.ScoutingStates.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowScouting(StateMachine<ScoutingGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.ScoutPlan, () => StateControl.Switch(stateMachine, TransferStates.ScoutingStates.ShowPlanning.Instance) },
            { StateIDs.ScoutResult, () => StateControl.Switch(stateMachine, TransferStates.ScoutingStates.ShowResult.Instance) },
        };
    }
    /// <summary>
    /// Builds a table with a single entry. A caller that draws one button per entry would show only
    /// the trade button for this view.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowMerchandise(StateMachine<MerchandisingGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.MerchandiseTrade, () => StateControl.Switch(stateMachine, FinancesViewStates.MerchandiseStates.ShowTrade.Instance) },
        };
    }
    /// <summary>
    /// Four achievement entries from CareerStates.AchievementStates, reached from the career menu's
    /// Achievements entry.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowTrainerAchievements(StateMachine<AchievementsGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.TrainerAchievements, () => StateControl.Switch(stateMachine, CareerStates.AchievementStates.ShowTrainerAchievements.Instance) },
            { StateIDs.UserComparison, () => StateControl.Switch(stateMachine, CareerStates.AchievementStates.ShowUserComparison.Instance) },
            { StateIDs.SeasonalRecords, () => StateControl.Switch(stateMachine, CareerStates.AchievementStates.ShowSeasonalRecords.Instance) },
            { StateIDs.Highscore, () => StateControl.Switch(stateMachine, CareerStates.AchievementStates.ShowHighscore.Instance) },
        };
    }
    /// <summary>
    /// StateIDs.StatsFixture switches to ShowMatchDays, while the two table keys match their state
    /// names.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowLeagueStats(StateMachine<LeagueStatsGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.StatsFixture, () => StateControl.Switch(stateMachine,  StatisticsStates.LeagueStates.ShowMatchDays.Instance) },
            { StateIDs.StatsLeagueTable, () => StateControl.Switch(stateMachine,  StatisticsStates.LeagueStates.ShowLeagueTable.Instance) },
            { StateIDs.StatsEternalTable, () => StateControl.Switch(stateMachine,  StatisticsStates.LeagueStates.ShowEternalTable.Instance) },
        };
    }
    /// <summary>
    /// Four cup-competition entries, each pairing a Stats-prefixed key with the
    /// CupCompetitionStates class of the same abbreviation.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowCupComp(StateMachine<CupCompGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.StatsAmCup, () => StateControl.Switch(stateMachine, StatisticsStates.CupCompetitionStates.ShowAMCup.Instance) },
            { StateIDs.StatsNatCup, () => StateControl.Switch(stateMachine, StatisticsStates.CupCompetitionStates.ShowNatCup.Instance) },
            { StateIDs.StatsEuCup, () => StateControl.Switch(stateMachine, StatisticsStates.CupCompetitionStates.ShowEUCup.Instance) },
            { StateIDs.StatsCLCup, () => StateControl.Switch(stateMachine, StatisticsStates.CupCompetitionStates.ShowCLCup.Instance) },
        };
    }
    /// <summary>
    /// Another single-entry table. Its state is taken from the top-level ClubStates group, even
    /// though the machine has its own processor type.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowTrainingCamp(StateMachine<TrainingCampGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.PreseasonTrainingCamp, () => StateControl.Switch(stateMachine, ClubStates.ShowTrainingCamp.Instance) },
        };
    }
    /// <summary>
    /// Four ranking entries from StatisticsStates.RankingStates. StatsRankKickers switches to
    /// ShowKickers, and StatsRankEternalTable to ShowEternalRank.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowRanking(StateMachine<RankingsGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.StatsRankClubs, () => StateControl.Switch(stateMachine, StatisticsStates.RankingStates.ShowClubRank.Instance) },
            { StateIDs.StatsRankKickers, () => StateControl.Switch(stateMachine, StatisticsStates.RankingStates.ShowKickers.Instance) },
            { StateIDs.StatsRankFiveYear, () => StateControl.Switch(stateMachine, StatisticsStates.RankingStates.ShowFiveYearRank.Instance) },
            { StateIDs.StatsRankEternalTable, () => StateControl.Switch(stateMachine, StatisticsStates.RankingStates.ShowEternalRank.Instance) },
        };
    }
    /// <summary>
    /// Two record entries, national and international, which mirror the pair that SetupHistoryView
    /// builds.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupRecordsView(StateMachine<RecordsGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.RecordsNational, () => StateControl.Switch(stateMachine, StatisticsStates.RecordsStates.ShowRecordsNational.Instance) },
            { StateIDs.RecordsInternational, () => StateControl.Switch(stateMachine, StatisticsStates.RecordsStates.ShowRecordsInternational.Instance) },
        };
    }
    /// <summary>
    /// Two history entries, national and international, from StatisticsStates.HistoryStates.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupHistoryView(StateMachine<HistoryGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.HistoryNational, () => StateControl.Switch(stateMachine, StatisticsStates.HistoryStates.ShowHistoryNational.Instance) },
            { StateIDs.HistoryInternational, () => StateControl.Switch(stateMachine, StatisticsStates.HistoryStates.ShowHistoryInternational.Instance) },
        };
    }


    /// <summary>
    /// Two settings entries from OptionMenuStates.SettingStates. The view is reached through the
    /// options menu's Settings entry.
    /// </summary>
    private Dictionary<StateIDs, Action> SetupShowGameMenuSettings(StateMachine<GameMenuSettingsGUIProcessor> stateMachine)
    {
        return new Dictionary<StateIDs, Action>()
        {
            { StateIDs.GameSettings, () => StateControl.Switch(stateMachine, OptionMenuStates.SettingStates.ShowGameSettings.Instance) },
            { StateIDs.GameSettingsGeneral, () => StateControl.Switch(stateMachine,  OptionMenuStates.SettingStates.ShowGameSettingsGeneral.Instance) },
        };
    }

}
