using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the state of the European cup simulation of CLEL as text lists in the inspector: the
/// clubs of both cups with their stages, the qualifying routes, the groups, the ranking and the
/// winners of the current stage, and the clubs that dropped out.
/// </summary>
public class CLELDebug : MonoBehaviour {
    /// <summary>
    /// Clubs still in either cup; set when the season's clubs are gathered and lowered by CLEL for
    /// every club that drops out.
    /// </summary>
    public int AllRemainingCompetitors;

    public List<string> CLClubs = new List<string>();
    public List<string> ELClubs = new List<string>();
    public List<string> ChampionsWay = new List<string>();
    public List<string> LeagueWay = new List<string>();
    public List<string> DroppedTeams = new List<string>();
    public List<ListWrapperString> Groups = new List<ListWrapperString>();
    public List<ListWrapperString> CurrentStageRanking = new List<ListWrapperString>();
    public List<string> CurrentStageRoutes = new List<string>();
    public List<string> CurrentStageWinners = new List<string>();

    public string LastCupWinnerGer;
    public string LastCLChampion;
    public string LastELChampion;
    public bool CLChampQualifiedThroughLeague;
    public bool ELChampQualifiedThroughLeague;

    public void SetDebugLists(Dictionary<Club, Uefa.Progression> cLeague, Dictionary<Club, Uefa.Progression> eLeague,
        List<Club> championsWay, List<Club> leagueWay, Club lastCupWinnerGer, Club lastCLChampion, Club lastELChampion,
        bool clChampQualifiedThroughLeague, bool elChampQualifiedThroughLeague) {
        UpdateCLSimulationDebug(cLeague, eLeague);
        ChampionsWay = ClubNames(championsWay);
        LeagueWay = ClubNames(leagueWay);
        LastCupWinnerGer = lastCupWinnerGer?.Name;
        LastCLChampion = lastCLChampion?.Name;
        LastELChampion = lastELChampion?.Name;
        CLChampQualifiedThroughLeague = clChampQualifiedThroughLeague;
        ELChampQualifiedThroughLeague = elChampQualifiedThroughLeague;
        AllRemainingCompetitors = cLeague.Count + eLeague.Count;
    }

    public void UpdateCLSimulationDebug(Dictionary<Club, Uefa.Progression> cLeague, Dictionary<Club, Uefa.Progression> eLeague) {
        CLClubs = ClubStages(cLeague);
        ELClubs = ClubStages(eLeague);
    }

    public void UpdateDebugAllDroppedTeams(Dictionary<Club, Uefa.Progression> allDroppedTeams) {
        DroppedTeams = ClubStages(allDroppedTeams);
    }

    public void UpdateDebugCLELGroups(List<List<Club>> groups) {
        Groups = new List<ListWrapperString>();
        foreach (List<Club> group in groups) {
            Groups.Add(new ListWrapperString(ClubNames(group)));
        }
    }

    /// <summary>
    /// Takes the first count rankings, each listing its clubs with their points and goal difference
    /// in the given statistics, and the routes of the pairings played.
    /// </summary>
    public void UpdateDebugCurrentStageRanking(ContestStatistics statistics, int count, List<ListWrapper<Club>> ranking,
        List<CLELControl.Route> routes) {
        CurrentStageRanking = new List<ListWrapperString>();
        for (int i = 0; i < count; i++) {
            List<string> lines = new List<string>();
            foreach (Club club in ranking[i].list) {
                ContenderStats stats = statistics.GetStandings(club);
                lines.Add(club.Name + " " + stats.Points + " (" + stats.GoalDifference + ")");
            }

            CurrentStageRanking.Add(new ListWrapperString(lines));
        }

        CurrentStageRoutes = routes.ConvertAll(route => route.ToString());
    }

    public void UpdateDebugCurrentStageWinners(Dictionary<Club, Uefa.Progression> winners) {
        CurrentStageWinners = ClubStages(winners);
    }

    private static List<string> ClubNames(List<Club> clubs) {
        List<string> names = new List<string>();
        foreach (Club club in clubs) {
            names.Add(club.Name);
        }

        return names;
    }

    private static List<string> ClubStages(Dictionary<Club, Uefa.Progression> clubs) {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<Club, Uefa.Progression> club in clubs) {
            lines.Add(club.Key.Name + " " + club.Value);
        }

        return lines;
    }
}
