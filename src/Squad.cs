/*
 * Represents one squad of a club: its kickers, its league and cup state, its squad numbers, and an
 * ordered set of kickers for each team task. The task rankings are kept in step with the current
 * user's settings. SetOther registers the squad in the global Squads dictionary. Save and the
 * DataRow Load round-trip its ID and squad type through a database row. PrepareTeamTaskSettings is
 * the entry point for task rankings: it builds them on first use and afterwards prunes kickers who
 * left the squad, copying the result to the user settings whenever it changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;

public class Squad : ISaveGame
{
    /// <summary>
    /// Stays -1 until SetOther or Load assigns a real ID.
    /// </summary>
    public int ID = -1;    // Addition for saveGame
    public List<Kicker> kickers;

    /// <summary>
    /// Only the constructor sets this; Load does not restore it, so a loaded squad keeps the club
    /// it was constructed with.
    /// </summary>
    public Club OwningClub { get; private set; }
    public Club.SquadType squadType;
    public LeaguesV2.ILeague CurrentLeague { get; set; }
    public int CurrentLeagueID;
    public int CurrentPlacementInLeague;
    public bool ForceRelegation;

    // Cup Stuff
    public AmCup CurrentAMCup;
    public NatCup CurrentNatCup;

    public MatchClubCache matchTeam;

    public SquadNumberHolder SquadNumbers;   // here are the squad numbers saved

    private Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> teamTaskSettings;

    //saveGame Stuff
    public bool addedToSave;

    public Squad(Club owningClub, Club.SquadType type = Club.SquadType.Professional)
    {
        kickers = new List<Kicker>();
        this.OwningClub = owningClub;
        this.squadType = type;
    }

    /// <summary>
    /// Uses the current count of Squads as the ID, so with 12 squads stored this one gets ID 12. If
    /// that key is already taken, Add throws ArgumentException.
    /// </summary>
    public void SetOther()
    {
        ID = GameManager.Instance.Data.Squads.Count;
        GameManager.Instance.Data.Squads.Add(ID, this);
        addedToSave = true;

    }

    /// <summary>
    /// Delegates to the current league; a null CurrentLeague throws NullReferenceException.
    /// </summary>
    public int GetCurrentPorisitonInLeague()
    {
        return (CurrentLeague.GetPositionOfClub(OwningClub));
    }

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        this.ID = Convert.ToInt32(dataRow["ID"]);
        this.squadType = (Club.SquadType)Convert.ToInt32(dataRow["SquadType"]);

        return true;
    }
    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        

        return true;
    }

    /// <summary>
    /// The parameter order is ID, owning club ID, then squad type as an int. The command must
    /// already hold parameters with those names.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
            DBBase.SetParameterValue(parameters[0], this.ID);
            DBBase.SetParameterValue(parameters[1], this.OwningClub.ID);
            DBBase.SetParameterValue(parameters[2], (int)this.squadType);

        dbcmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Builds the task rankings on first use; later calls only prune kickers who are no longer in
    /// the squad.
    /// </summary>
    public void PrepareTeamTaskSettings()
    {
        UserSettings userSettings = GameManager.Instance.GetCurrentUser().userSettings;

        if (teamTaskSettings == null)
        {
            InitializeTeamTaskSettings();
        }
        else
        {
            CheckAndUpdateTeamTaskSettings();
        }
    }

    private void CheckAndUpdateTeamTaskSettings()
    {
        UserSettings userSettings = GameManager.Instance.GetCurrentUser().userSettings;

        // Indexing throws KeyNotFoundException if the user's settings have no TeamCaptain entry,
        // which ends the update before any pruning. The value itself is discarded.
        _ = userSettings.TeamTaskSettings[Enums.LineUp.TeamTasks.TeamCaptain];

        //get all kickers which aren't club members anymore
        List<Kicker> outdatedKickers = new List<Kicker>();
        // Collects, once each, every kicker who appears under any task but is no longer in
        // kickers.
        foreach(var teamTask in teamTaskSettings)
        {
            foreach(var kicker in teamTask.Value)
            {
                if(!kickers.Contains(kicker.Key) && !outdatedKickers.Contains(kicker.Key)) outdatedKickers.Add(kicker.Key);
            }
        }

        if(outdatedKickers.Count != 0)
        {
            Debug.Log("CheckAndUpdateTeamTaskSettings() of Squad.cs found kickers who aren't club members anymore!");
            int outdatedKickerIndex = 0;
            List<Enums.LineUp.TeamTasks> teamTasks = new List<Enums.LineUp.TeamTasks>();
            Dictionary<Enums.LineUp.TeamTasks, List<Kicker>> kickersPerTask = new Dictionary<Enums.LineUp.TeamTasks, List<Kicker>>();
            // Tasks and their kickers are copied into lists first, because removing from
            // teamTaskSettings while enumerating it would throw InvalidOperationException.
            foreach (Enums.LineUp.TeamTasks task in teamTaskSettings.Keys)
            {
                teamTasks.Add(task);
                kickersPerTask.Add(task, new List<Kicker>());
                foreach (Kicker k in teamTaskSettings[task].Keys)
                {
                    kickersPerTask[task].Add(k);
                }
            }
            for(int i=0; i<teamTasks.Count; i++)
            {
                for(int k=0; k < kickersPerTask[teamTasks[i]].Count; k++)
                {
                    // Removals leave gaps in the order values. For example, ranks 0, 1 and 2 with
                    // rank 1 removed leave 0 and 2.
                    if((outdatedKickerIndex = outdatedKickers.IndexOf(kickersPerTask[teamTasks[i]][k])) != -1) teamTaskSettings[teamTasks[i]].Remove(outdatedKickers[outdatedKickerIndex]);
                }
            }
            // The copy is shallow: the user settings get a new outer dictionary but share the
            // inner per-task dictionaries with this squad.
            userSettings.TeamTaskSettings = new Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>>(TeamTaskSettings);
        }
    }

    public void InitializeTeamTaskSettings()
    {
        if (TeamTaskSettings != null) {
            TeamTaskSettings.Clear();
        }
        UserSettings userSettings = GameManager.Instance.GetCurrentUser().userSettings;
        // Replaces the squad's kickers list with the list ordered by actual strength, so the index
        // reads below, and later ones, see this order.
        kickers = ListOrderers.Kickers.GetOrderedList(kickers, ListOrderers.Kickers.OrderAttribute.ActualStrength, true);
        teamTaskSettings = new Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>>();                  // create team task dictionary

        int TeamTaskCount = System.Enum.GetNames(typeof(Enums.LineUp.TeamTasks)).Length;                       // number of team task
        int KickerCount = kickers.Count();                                                                     // number of kickers

        // With MaxKickersPerTask at 5 and only 3 kickers, each task gets 3 entries ranked 0, 1 and
        // 2. A kicker listed twice would make Add throw ArgumentException.
        int MaxKickersPerTask = Math.Min(userSettings.MaxKickersPerTask, KickerCount);                          // max number of kicker we can have

        for (int i = 0; i < TeamTaskCount; i++)                                                                            // for each team task do:
        {   
            teamTaskSettings.Add((Enums.LineUp.TeamTasks)i, new Dictionary<Kicker,int>());                                 // add Dictionary of Kickers per Task
            for (int f = 0; f < MaxKickersPerTask; f++)                                                         // for each kicker do:
            {   
                teamTaskSettings[(Enums.LineUp.TeamTasks)i].Add(kickers[f],f);                                  // add kicker and index for order into the team dictionary
            }
        }
        userSettings.TeamTaskSettings = new Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker,int>>(TeamTaskSettings);   // save as default
    }

    public Kicker GetFirstKickerForTask(Enums.LineUp.TeamTasks task)
    {
        return null;
    }

    /// <summary>
    /// The getter and setter hand out and replace the same dictionary instance, without syncing
    /// anything to the user settings.
    /// </summary>
    public Dictionary<Enums.LineUp.TeamTasks, Dictionary<Kicker, int>> TeamTaskSettings {
        get {
            return teamTaskSettings;
        }
        set {
            teamTaskSettings = value;
        }
    }
}
