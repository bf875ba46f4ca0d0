/*
 * Runs one season of two linked European cup contests as a step-by-step state machine. PlayCL
 * advances one step per call, and TwoLegKO dispatches on the control component's current state to
 * draw, play legs or group-stage days, or settle results. cLeague and eLeague map each club to its
 * current Uefa.Progression stage. Settling results moves winners forward with points, shifts the
 * cLeague clubs left behind into eLeague, and retires the eLeague clubs left behind into
 * allDroppedTeams. Pairings holds the current draw and is shared by drawing, playing and standings
 * setup until ClubProgress clears it. Start must run before OnSeasonStart, and OnSeasonStart
 * before the first draw, because they create the helpers and the statistics object that later
 * steps read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class CLEL : MonoBehaviour {
    /// <summary>
    /// Every club taking part this season, filled in OnSeasonStart from cLeague, then eLeague, then
    /// allDroppedTeams, and handed to the season's contender record and to the statistics object.
    /// </summary>
    public List<Club> AllClubs;

    public List<ListWrapper<Club>> CurrentStageRanking;
    /// <summary>
    /// Clubs on group position 0 of the last settled stage, rebuilt by SetWinnerLists; ByeForPause
    /// may also add every cLeague club to it.
    /// </summary>
    public Dictionary<Club, Uefa.Progression> CurrentStageWinners;
    /// <summary>
    /// Position-1 clubs, filled only while the EL semi stage or the CL group stage is settled; at
    /// other stages SetWinnerLists leaves it as a new empty dictionary.
    /// </summary>
    public Dictionary<Club, Uefa.Progression> RunnerUps;
    public Dictionary<Club, Uefa.Progression> ThirdPlace;
    /// <summary>
    /// Group lists set by SetGroups; GetGroups serves the first 8 entries and the entries from 8 on
    /// as separate blocks.
    /// </summary>
    private List<List<Club>> Groups;
    /// <summary>
    /// Pots keyed by an int, one dictionary per contest; GetPots returns their lists in dictionary
    /// enumeration order.
    /// </summary>
    private Dictionary<int, List<Club>> ClGroupStagePots;
    private Dictionary<int, List<Club>> ElGroupStagePots;
    /// <summary>
    /// Passed unchanged to every help.Draw call.
    /// </summary>
    public CLELControl.ByeRule byeRule;
    /// <summary>
    /// Measures TwoLegKO. Start resumes the stopwatch without resetting it, so the logged time is
    /// the running total over all calls so far.
    /// </summary>
    public Stopwatch stopwatch = new Stopwatch();
    public CLELInit init;
    public CLELDebug debugHelp;
    public CLELMatchSetup help;
    public CLELControl control;
    private GameManager gM;
    private Uefa uefa;
    public Club LastCupWinnerGer;
    private Club LastCupWinnerSpa;
    private Club LastCupWinnerEng;
    private Club LastCupWinnerIta;
    private Club LastCupWinnerFr;
    public int ClubLimitPerAssociation = 5;

    public Dictionary<Club, Uefa.Progression> allDroppedTeams;
    public Dictionary<Club, Uefa.Progression> cLeague;
    public Dictionary<Club, Uefa.Progression> eLeague;
    public List<Club> LeagueWay;
    public List<Club> ChampionsWay;
    /// <summary>
    /// The current draw: each key pairs an int (matched against group numbers in
    /// GetPairingGroupStage) with a route, and maps to the two clubs that meet.
    /// </summary>
    private Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> Pairings;
    /// <summary>
    /// Static, so the value carries over between seasons and instances for the life of the process;
    /// OnSeasonStart moves it up by one when the current value is already registered.
    /// </summary>
    static public int ID = 1;


    public ContestStatistics CLELStatistics;

    #region GeneralMethods

    /// <summary>
    /// Resets the lists, gathers this season's clubs through init, and registers them under a
    /// contender ID. This must run after Start, because it uses init and SetCupWinners reads gM.
    /// </summary>
    public void OnSeasonStart(CoreData Data) {
        // Pairings is kept if it already exists, because InitializePairings only creates it when
        // it is null.
        InitializeLists();
        init.SetLastChampions(Data);

        SetCupWinners(Data);
        init.GatherPotentialClubs(Data);

        // The order is cLeague clubs, then eLeague clubs, then dropped clubs, so AllClubs reflects
        // whatever GatherPotentialClubs put into those three dictionaries.
        AllClubs = new List<Club>();
        foreach (KeyValuePair<Club, Uefa.Progression> c in cLeague) {
            AllClubs.Add(c.Key);
        }

        foreach (KeyValuePair<Club, Uefa.Progression> e in eLeague) {
            AllClubs.Add(e.Key);
        }

        foreach (KeyValuePair<Club, Uefa.Progression> d in allDroppedTeams) {
            AllClubs.Add(d.Key);
        }

        Debug.Log("Alex Debug : Data.CompData.SeasonalContenders " + Data.CompData.SeasonalContenders);
        // Only the first SeasonalContenders entry is checked. If ID is already a key there, ID
        // goes up by one and is used without a further check. For example, with ID 1 already
        // present, the contenders are stored under 2.
        if (!Data.CompData.SeasonalContenders[0].ContainsKey(ID)) {
            Data.CompData.InsertContendersForCurrentSeason(ID, AllClubs);
        }
        else {
            ID++;
            Data.CompData.InsertContendersForCurrentSeason(ID, AllClubs);
        }

        CLELStatistics = new ContestStatistics(ID, Data.CompData.SeasonalLeagueStatistics, AllClubs);
    }

    /// <summary>
    /// Rotates the UEFA score of every club in the dropped, cLeague and eLeague dictionaries, each
    /// with argument 0. A club present in more than one of them is rotated more than once.
    /// </summary>
    public void EndOfSeason() {
        foreach (KeyValuePair<Club, Uefa.Progression> Done in allDroppedTeams) {
            Done.Key.UefaScore.SeasonRotation(0);
        }

        foreach (KeyValuePair<Club, Uefa.Progression> Remaining in cLeague) {
            Remaining.Key.UefaScore.SeasonRotation(0);
        }

        foreach (KeyValuePair<Club, Uefa.Progression> Remaining in eLeague) {
            Remaining.Key.UefaScore.SeasonRotation(0);
        }
    }
    

    #endregion


    #region AccessFunctions

    /// <summary>
    /// Counts each club in both dictionaries toward its nation in uefa.ClubsPerAssoc. This only
    /// happens when the first CL stage entry is CL_C1. TwoLegKO calls this after every draw, so the
    /// stage test decides when counting takes place.
    /// </summary>
    public void FillClubsPerAssociation(Dictionary<Club, Uefa.Progression> cL,
        Dictionary<Club, Uefa.Progression> eL) {
        if (control.CurrentStageProgression[0] == Uefa.Progression.CL_C1) {
            // uefa must be set before ClubsPerAssoc is read.
            SetUefa();
            foreach (KeyValuePair<Club, Uefa.Progression> club in cL) {
                uefa.ClubsPerAssoc[club.Key.Nation]++;
            }

            foreach (KeyValuePair<Club, Uefa.Progression> club in eL) {
                uefa.ClubsPerAssoc[club.Key.Nation]++;
            }

            foreach (KeyValuePair<Country, int> nation in uefa.ClubsPerAssoc) {
                Debug.Log("Association " + nation.Key.Name + " places " + nation.Value + " Teams in Qualifications");
            }
        }
    }

    /// <summary>
    /// Stores the caller's dictionary itself, so later changes the caller makes to it show up in
    /// GetPots.
    /// </summary>
    public void SetPots(Dictionary<int, List<Club>> thePots, bool CL = true) {
        if (CL) {
            ClGroupStagePots = thePots;
        }
        else {
            ElGroupStagePots = thePots;
        }
    }

    /// <summary>
    /// Returns the pot lists themselves, not copies, in the pots dictionary's enumeration order,
    /// with the keys dropped.
    /// </summary>
    public List<List<Club>> GetPots(bool CL = true) {
        List<List<Club>> newPot = new List<List<Club>>();
        Dictionary<int, List<Club>> groupStagePots = ClGroupStagePots;
        if (!CL) {
            groupStagePots = ElGroupStagePots;
        }


        foreach (KeyValuePair<int, List<Club>> pair in groupStagePots) {
            newPot.Add(pair.Value);
        }

        return newPot;
    }

    public void SetGroups(List<List<Club>> newGroups) {
        Groups = newGroups;
    }

    /// <summary>
    /// GroupType 1 returns groups from index 8 to the end, and 2 (the default) returns all groups.
    /// Any other value returns indices 0 to 7, which needs at least 8 groups. Example: with 16
    /// groups, type 1 gives the last 8.
    /// </summary>
    public List<List<Club>> GetGroups(int GroupType = 2) {
        List<List<Club>> newGroups = new List<List<Club>>();
        int starter = 0;
        int ender = 8;

        if (GroupType == 1) {
            starter = 8;
            ender = Groups.Count;
        }

        if (GroupType == 2) {
            starter = 0;
            ender = Groups.Count;
        }

        for (int i = starter; i < ender; i++) {
            newGroups.Add(Groups[i]);
        }

        return newGroups;
    }

    /// <summary>
    /// Walks Pairings in enumeration order and takes a pair only when its int key equals the number
    /// it is waiting for. That number starts at 3 and drops by one after each hit. Keys met in the
    /// order 3,2,1,0 yield four pairs, while the order 0,1,2,3 yields only the pair with key 3.
    /// </summary>
    public List<KeyValuePair<Club, Club>> GetPairingGroupStage() {
        List<KeyValuePair<Club, Club>> newPairings = new List<KeyValuePair<Club, Club>>();
        int starter = 3;
        foreach (KeyValuePair<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> Pair in Pairings) {
            Debug.Log("GROUP ID: " + Pair.Key.Item1);
            if (Pair.Key.Item1 == starter) {
                newPairings.Add(Pair.Value);

                Debug.Log("PAIRING: " + Pair.Value.Key.Name + " VS " + Pair.Value.Value.Name);
                starter--;
            }
        }

        return newPairings;
    }

    /// <summary>
    /// Filters Pairings by route: CLC and CLL for the CL, ECW and ECL otherwise. Order follows
    /// dictionary enumeration.
    /// </summary>
    public List<KeyValuePair<Club, Club>> GetPairings(bool CL) {
        List<KeyValuePair<Club, Club>> newPairings = new List<KeyValuePair<Club, Club>>();
        CLELControl.Route first;
        CLELControl.Route second;
        if (CL) {
            first = CLELControl.Route.CLC;
            second = CLELControl.Route.CLL;
        }
        else {
            first = CLELControl.Route.ECW;
            second = CLELControl.Route.ECL;
        }

        foreach (KeyValuePair<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> Pair in Pairings) {
            if (Pair.Key.Item2 == first || Pair.Key.Item2 == second) {
                newPairings.Add(Pair.Value);
                Debug.Log("PAIRING: " + Pair.Value.Key.Name + " VS " + Pair.Value.Value.Name);
            }
        }

        return newPairings;
    }

    /// <summary>
    /// Returns the clubs whose stage equals one of the two stage entries for that contest. Indices
    /// 0 and 1 of CurrentStageProgression belong to the CL and indices 2 and 3 to the EL, so the
    /// array needs at least four entries.
    /// </summary>
    public List<Club> GetCurrentContenders(bool CL) {
        List<Club> newContenders = new List<Club>();
        // contenders points at cLeague or eLeague, depending on the chosen competition.
        Dictionary<Club, Uefa.Progression> contenders = CL ? cLeague : eLeague;
        Uefa.Progression first;
        Uefa.Progression second;

        if (CL) {
            first = control.CurrentStageProgression[1];
            second = control.CurrentStageProgression[0];
        }
        else {
            first = control.CurrentStageProgression[2];
            second = control.CurrentStageProgression[3];
        }

        foreach (KeyValuePair<Club, Uefa.Progression> contender in contenders) {
            if (contender.Value == first || contender.Value == second) {
                newContenders.Add(contender.Key);
            }
        }

        return newContenders;
    }

    #endregion

    #region Initialisation

    /// <summary>
    /// Awake runs before Start, so the lists exist before any other component can reach them.
    /// </summary>
    public void Awake() {
        InitializeLists();
    }

    /// <summary>
    /// Caches GameManager.uefa the first time and keeps that reference afterwards. DistributePoints
    /// depends on this having happened, through Draw or FillClubsPerAssociation.
    /// </summary>
    private void SetUefa() {
        if (uefa == null) {
            uefa = GameManager.uefa;
        }
        else {
            Debug.Log("Uefa already pointing to GameManager.uefa");
        }
    }

    /// <summary>
    /// Builds the helper objects and attaches CLELControl and CLELDebug to this GameObject. The
    /// components are added first and then fetched with GetComponent, so control and debugHelp
    /// refer to the instances just added.
    /// </summary>
    public void Start() {
        gM = GameManager.Instance;

        init = new CLELInit(this);
        gameObject.AddComponent<CLELControl>();
        gameObject.AddComponent<CLELDebug>();
        // Moves this object's transform to the first position among its siblings.
        gameObject.transform.SetAsFirstSibling();
        control = gameObject.GetComponent<CLELControl>();
        debugHelp = gameObject.GetComponent<CLELDebug>();
        help = new CLELMatchSetup(this);
    }

    /// <summary>
    /// Draws each non-None, non-pause stage in the array. Stages at or above CL_P1 in enum order go
    /// to the CL draw and the rest to the EL draw. Each draw replaces Pairings and registers
    /// standings for the drawn clubs. Once a group-stage-range draw has run for a contest, later
    /// entries for that contest in the same array are skipped.
    /// </summary>
    public void Draw(Uefa.Progression[] progress) {
        SetUefa();
        bool CLGroupStage = false;
        bool ELGroupStage = false;
        foreach (Uefa.Progression prog in progress) {
            if (prog == Uefa.Progression.CL_KO_Pause) {
                Debug.Log("KO PAUSE ");
            }

            switch (prog) {
                case Uefa.Progression.None:
                    continue;
                case Uefa.Progression.CL_KO_Pause:
                    continue;
            }

            if (prog >= Uefa.Progression.CL_P1) {
                if (!CLGroupStage) {
                    Debug.Log("|      ChampionsLeague DRAW STAGE " + prog + "       |");
                    Pairings = help.Draw(Pairings, cLeague, help.DeterminePotSize(prog), control.DetermineRoute(prog),
                        prog, byeRule);
                    // A CL progression from CL_GroupStage to CL_Semi counts as group stage here; for
                    // EL the range is EL_GroupStage to EL_Semi.
                    CLGroupStage = (prog >= Uefa.Progression.CL_GroupStage && prog <= Uefa.Progression.CL_Semi);
                    Debug.Log("|      CL GroupStageStatus " + CLGroupStage + "       |");
                    CompetitionSetup();
                }
                else {
                    continue;
                }
            }
            else {
                // Unlike the CL branch, there is no explicit continue here, but a true
                // ELGroupStage skips later EL entries just the same.
                if (!ELGroupStage) {
                    Debug.Log("|      EuropaLeague DRAW STAGE " + prog + "       |");
                    Pairings = help.Draw(Pairings, eLeague, help.DeterminePotSize(prog), control.DetermineRoute(prog),
                        prog, byeRule);
                    ELGroupStage = (prog >= Uefa.Progression.EL_GroupStage && prog <= Uefa.Progression.EL_Semi);

                    Debug.Log("|      EL GroupStageStatus " + ELGroupStage + "       |");
                    CompetitionSetup();
                }
            }
        }
    }

    /// <summary>
    /// Adds one standings entry per club in Pairings, keyed by the club's index in
    /// CLELStatistics.Participants. Keys already present are not replaced; they are gathered into
    /// one red rich-text log message instead. A club missing from Participants gets index -1, so
    /// all such clubs share one key.
    /// </summary>
    private void CompetitionSetup() {
        string standDebug = "";
        foreach (KeyValuePair<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>> result in Pairings) {
            KeyValuePair<Club, Club> value = result.Value;

            if (!CLELStatistics.Standings.ContainsKey(CLELStatistics.Participants.IndexOf(value.Key))) {
                CLELStatistics.Standings.Add(CLELStatistics.Participants.IndexOf(value.Key),
                    new ContenderStats(value.Key, GameManager.Instance.Data.CompData.SeasonalLeagueStatistics));
            }
            else {
                standDebug += "<color=red> Standing for Participant" + value.Key.Name +
                              " with ParticipantID " + CLELStatistics.Participants.IndexOf(value.Key) +
                              " with ClubID " + value.Key.ID + "already added. </color>" + Environment.NewLine;
            }

            if (!CLELStatistics.Standings.ContainsKey(CLELStatistics.Participants.IndexOf(value.Value))) {
                CLELStatistics.Standings.Add(CLELStatistics.Participants.IndexOf(value.Value),
                    new ContenderStats(value.Value, GameManager.Instance.Data.CompData.SeasonalLeagueStatistics));
            }
            else {
                standDebug += "<color=red> Standing for Participant" + value.Value.Name +
                              " with ParticipantID " + CLELStatistics.Participants.IndexOf(value.Value) +
                              " with ClubID " + value.Value.ID + "already added. </color>" + Environment.NewLine;
            }
        }

        // Logged once per call, even when nothing was already present.
        Debug.Log(standDebug);
    }

    /// <summary>
    /// The current GPDay state is passed through, so the match helper knows which matchday is being
    /// played.
    /// </summary>
    private void PlayCLGroupStage() {
        Debug.Log("PLAY GROUPSTAGE AT DAY " + control.CurrentState);
        help.PlayClMatch(Pairings, control.CurrentState);
    }

    /// <summary>
    /// Both legs pass State.None to the match helper; which leg is played is not handed over here.
    /// </summary>
    public void PlayLegs(Uefa.Progression[] progress) {
        help.PlayClMatch(Pairings, CLELControl.State.None);
    }

    /// <summary>
    /// Only creates the dictionary when it is missing, so resetting the lists does not discard an
    /// existing draw.
    /// </summary>
    private void InitializePairings() {
        if (Pairings == null) {
            Pairings = new Dictionary<KeyTuple<int, CLELControl.Route>, KeyValuePair<Club, Club>>();
        }
    }

    public void ResetStats() {
        CLELStatistics.ResetStandings();
    }

    #endregion

    #region ProgressionAndScore

    /// <summary>
    /// Adds the award for the move from progressOld to progressNew. It needs uefa, which SetUefa
    /// sets during a draw.
    /// </summary>
    private void DistributePoints(Club club, Uefa.Progression progressOld, Uefa.Progression progressNew) {
        club.UefaScore.Add(uefa.DeterminePointAward(CLELStatistics, club, progressOld, progressNew));
    }

    /// <summary>
    /// Moves the settled clubs forward, then removes the clubs still sitting on a played stage. The
    /// removal runs after the increments, so it only catches those clubs left behind. Finally the
    /// standings are reset and Pairings is cleared for the next draw.
    /// </summary>
    public void ClubProgress(Dictionary<Club, Uefa.Progression> Winners, Uefa.Progression[] progress) {
        // At the EL semi stage, winners advance as wins and runner-ups advance through the non-win
        // path of GetNextProgressionStage.
        if (control.CurrentStageProgression[2] == Uefa.Progression.EL_Semi) {
            foreach (var winner in Winners) {
                Debug.Log("Winners are:" + winner.Key.Name + " " + winner.Value);
            }

            foreach (var runnerUp in RunnerUps) {
                Debug.Log("Runner Ups are:" + runnerUp.Key.Name + " " + runnerUp.Value);
            }


            IncrementProgression(Winners, true);
            IncrementProgression(RunnerUps, false);
        }
        else if (control.CurrentStageProgression[1] == Uefa.Progression.CL_GroupStage) {
            IncrementProgression(Winners, true);
            IncrementProgression(RunnerUps, true);


            foreach (var winner in Winners) {
                Debug.Log("WINNER: " + winner.Key.Name + " Progression is: " + winner.Value);
            }


            foreach (var runnerUp in RunnerUps) {
                Debug.Log("RUNNERUP " + runnerUp.Key.Name + " Progression is: " + runnerUp.Value);
            }

            foreach (var thirdPlaced in ThirdPlace) {
                Debug.Log("THIRD " + thirdPlaced.Key.Name + "Progression is:" + thirdPlaced.Value);
            }
        }
        else {
            // At other stages, if the array holds CL_KO_Pause, all cLeague clubs join the winners
            // and advance one stage.
            Winners = ByeForPause(Winners, progress);
            IncrementProgression(Winners, true);
        }

        ResetStats();
        // For each played stage, the clubs still on it are removed, and the CL ones go to the
        // stage that a loss leads to.
        foreach (Uefa.Progression p in progress) {
            if (p != Uefa.Progression.None) {
                RemoveContenders(p, uefa.GetNextProgressionStage(p, false));
            }
        }

        Pairings.Clear();
        debugHelp.UpdateCLSimulationDebug(cLeague, eLeague);
    }

    /// <summary>
    /// Adds every cLeague club to Winners at most once, however many CL_KO_Pause entries the array
    /// holds. It changes the dictionary that was passed in, and Dictionary.Add throws if a cLeague
    /// club is already in it.
    /// </summary>
    private Dictionary<Club, Uefa.Progression> ByeForPause(Dictionary<Club, Uefa.Progression> Winners,
        Uefa.Progression[] progress) {
        bool dup = false;

        foreach (var stage in progress) {
            if (stage == Uefa.Progression.CL_KO_Pause && dup == false) {
                dup = !dup;
                foreach (var club in cLeague) {
                    Winners.Add(club.Key, club.Value);
                }
            }
        }

        return Winners;
    }

    /// <summary>
    /// Performs the work for control's current state. Draw decides the stage entries and draws; the
    /// leg and GPDay states play matches from Pairings; Results settles winners and progression.
    /// The None case here only sets a starting stage, and PlayCL never calls this while the state
    /// is None.
    /// </summary>
    public void TwoLegKO() {
        stopwatch.Start();

        switch (control.CurrentState) {
            case CLELControl.State.None:
                control.SetCurrentStage(CLELControl.Route.CLC, Uefa.Progression.None);
                break;
            case CLELControl.State.Draw:
                control.DetermineStageProgression();

                Draw(control.CurrentStageProgression);
                FillClubsPerAssociation(cLeague, eLeague);
                break;
            case CLELControl.State.Leg1:
                PlayLegs(control.CurrentStageProgression);

                break;
            case CLELControl.State.Leg2:
                PlayLegs(control.CurrentStageProgression);


                break;
            // SetWinnerLists must come first: it fills CurrentStageWinners and RunnerUps and drops
            // fourth placed group clubs before ClubProgress moves the others.
            case CLELControl.State.Results:
                SetWinnerLists();

                ClubProgress(CurrentStageWinners, control.CurrentStageProgression);
                debugHelp.UpdateDebugAllDroppedTeams(allDroppedTeams);
                break;

            case CLELControl.State.GPDay1:
                PlayCLGroupStage();
                break;
            case CLELControl.State.GPDay2:
                PlayCLGroupStage();
                break;
            case CLELControl.State.GPDay3:
                PlayCLGroupStage();
                break;
            case CLELControl.State.GPDay4:
                PlayCLGroupStage();
                break;
            case CLELControl.State.GPDay5:
                PlayCLGroupStage();
                break;
            case CLELControl.State.GPDay6:
                PlayCLGroupStage();
                break;
        }


        stopwatch.Stop();

        float process = stopwatch.ElapsedMilliseconds;
        Debug.Log("TIME TAKEN FOR " + control.CurrentState + " " + process + " ms or" + (process / 1000) + " s");
    }

    /// <summary>
    /// Reads group positions from the match helper: 0 for winners, 1 for runner-ups at the EL semi
    /// or CL group stage, and 3 for CL group clubs that are dropped straight into allDroppedTeams.
    /// Position 2 is not read here.
    /// </summary>
    private void SetWinnerLists() {
        RunnerUps = new Dictionary<Club, Uefa.Progression>();
        Dictionary<Club, Uefa.Progression> mergedWinners = new Dictionary<Club, Uefa.Progression>();
        CurrentStageWinners = help.GetCurrentStageWinners(0);

        if (control.CurrentStageProgression[2] == Uefa.Progression.EL_Semi) {
            RunnerUps = help.GetCurrentStageWinners(1);
        }

        if (control.CurrentStageProgression[1] == Uefa.Progression.CL_GroupStage) {
            foreach (var stageWinner in CurrentStageWinners) {
                Debug.Log("StageWinners: " + stageWinner.Key.Name + " " + stageWinner.Value);
            }

            RunnerUps = help.GetCurrentStageWinners(1);

            // Only position-3 clubs whose stage is still CL_GroupStage are dropped, and
            // ToDictionary copies them first, which avoids reading the helper's result while clubs
            // are removed.
            foreach (var fourthPlaced in help.GetCurrentStageWinners(3)
                .Where(p => p.Value == Uefa.Progression.CL_GroupStage).ToDictionary(p => p.Key, p => p.Value)) {
                Debug.Log("CL Group " + fourthPlaced.Key.Name + " for dropout ");
                RemoveContendersOfGroupStage(fourthPlaced.Key, fourthPlaced.Value);
            }
        }

        // The merged dictionary is only passed to the debug display. Concat followed by
        // ToDictionary throws if a club appears in both lists.
        if (RunnerUps.Count != 0) {
            mergedWinners = CurrentStageWinners.Concat(RunnerUps).ToDictionary(d => d.Key, d => d.Value);
        }
        else {
            mergedWinners = CurrentStageWinners;
        }

        debugHelp.UpdateDebugCurrentStageWinners(mergedWinners);
    }


    /// <summary>
    /// Returns the helper's dictionary for the given group position as it comes back.
    /// </summary>
    private Dictionary<Club, Uefa.Progression> GetClubsOfGroupStageOnPosition(int position,
        Uefa.Progression removeELorCL = Uefa.Progression.CL_GroupStage) {
        Dictionary<Club, Uefa.Progression> result = help.GetCurrentStageWinners(position);
        foreach (Club c in new List<Club>(result.Keys)) {
        }

        return result;
    }

    /// <summary>
    /// Looks in cLeague first, then in eLeague. A club in neither makes the eLeague indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public Uefa.Progression GetClubProgression(Club club, Dictionary<Club, Uefa.Progression> CupContenders) {
        if (cLeague.ContainsKey(club)) {
            return (cLeague[club]);
        }

        return (eLeague[club]);
    }

    /// <summary>
    /// Maps Leg1 to 1, Leg2 to 2 and any other state to 0. It is used only for the log banner.
    /// </summary>
    private int SetLeg() {
        switch (control.CurrentState) {
            case CLELControl.State.Leg1:
                return 1;
            case CLELControl.State.Leg2:
                return 2;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Runs 4 * 6 = 24 steps, one state transition each. Once the state reaches End, further calls
    /// do nothing.
    /// </summary>
    public void PlayCLUntilGroupStage() {
        int Turnover = 6;

        int maxSim = 4 * Turnover;

        for (int i = 0; i < maxSim; i++) {
            PlayCL();
        }
    }

    /// <summary>
    /// Runs 8 single steps in a row.
    /// </summary>
    public void TriggerPlayCLGroupStage() {
        int maxSim = 8;
        for (int i = 0; i < maxSim; i++) {
            PlayCL();
        }
    }

    /// <summary>
    /// Advances the season by one step: it logs the stage entries, performs the current state's
    /// work, then lets control pick the next state. The bye rule is set to seeded on every call.
    /// The stage string is built before TwoLegKO runs, so both banners show the stages as they were
    /// before this step.
    /// </summary>
    public void PlayCL() {
        if (control.CurrentState == CLELControl.State.End) {
            Debug.Log("NOTHING MORE TO DO");
            return;
        }

        control.SetByeRule(CLELControl.ByeRule.seeded);
        control.CurrentMode = control.SetCurrentMode();
        // Read before TwoLegKO and SetCurrentState can change the state, so the banner shows the
        // leg being played.
        int leg = SetLeg();
        string progressString = "";


        // Reads four entries, so CurrentStageProgression must hold at least four.
        for (int i = 0; i < 4; i++) {
            progressString += control.CurrentStageProgression[i].ToString() + "|";
        }

        Debug.Log("|¯¯¯¯¯ Current Stage " + progressString + " Round  Leg: " + leg + " ¯¯¯¯¯|");

        // The None state does no work and only moves on to the next state.
        if (control.CurrentState != CLELControl.State.None) {
            TwoLegKO();
        }

        control.CurrentState = control.SetCurrentState();


        if (CurrentStageWinners.Count > 0) {
            foreach (KeyValuePair<Club, Uefa.Progression> curWin in CurrentStageWinners) {
            }
        }

        Debug.Log("|_____ Current Stage " + progressString + " Round Leg: " + leg + " _____|");
    }

    #endregion

    public void Update() { }

    #region Listing

    /// <summary>
    /// Replaces every per-season collection with a new empty one. Pairings is the exception: it is
    /// created only if missing. Pots and AllClubs are not touched here.
    /// </summary>
    public void InitializeLists() {
        InitializePairings();
        allDroppedTeams = new Dictionary<Club, Uefa.Progression>();
        CurrentStageWinners = new Dictionary<Club, Uefa.Progression>();
        RunnerUps = new Dictionary<Club, Uefa.Progression>();
        ThirdPlace = new Dictionary<Club, Uefa.Progression>();
        Groups = new List<List<Club>>();
        cLeague = new Dictionary<Club, Uefa.Progression>();
        eLeague = new Dictionary<Club, Uefa.Progression>();
        LeagueWay = new List<Club>();
        ChampionsWay = new List<Club>();
    }

    private bool LicenseCheck(Club c) {
        return true;
    }

    /// <summary>
    /// Maps five fixed country IDs to the five stored cup-winner fields, using the same IDs as
    /// SetCupWinners. Any other nation returns null.
    /// </summary>
    public Club GetCupWinner(Country Nation) {
        if (Nation.ID == 159) {
            return LastCupWinnerSpa;
        }

        if (Nation.ID == 34) {
            return LastCupWinnerGer;
        }

        if (Nation.ID == 41) {
            return LastCupWinnerEng;
        }

        if (Nation.ID == 66) {
            return LastCupWinnerIta;
        }

        if (Nation.ID == 46) {
            return LastCupWinnerFr;
        }

        return null;
    }

    /// <summary>
    /// Only on turn zero are the five cup-winner fields set, each from a fixed club slot in the
    /// first league of one country. On later turns the fields keep their earlier values. This needs
    /// gM, which Start assigns.
    /// </summary>
    public void SetCupWinners(CoreData Data) {
        if (gM.Data.Counts.Turns == 0) {
            LastCupWinnerGer = Data.Countries[34].leagues[0].GetClub(9);
            LastCupWinnerSpa = Data.Countries[159].leagues[0].GetClub(1);
            LastCupWinnerEng = Data.Countries[41].leagues[0].GetClub(1);
            LastCupWinnerIta = Data.Countries[66].leagues[0].GetClub(1);
            LastCupWinnerFr = Data.Countries[46].leagues[0].GetClub(1);
        }
    }

    #endregion

    #region ContenderControl

    /// <summary>
    /// Moves every listed club one stage on. Points are awarded from the old stage to the new one
    /// before the stage is overwritten, because DistributePoints needs the old value. Keys are
    /// copied first, so the loop can write to cLeague or eLeague even when Contenders is one of
    /// them. A club not in cLeague is looked up in eLeague, which throws if it is absent there too.
    /// </summary>
    public void IncrementProgression(Dictionary<Club, Uefa.Progression> Contenders, bool Win = true) {
        foreach (Club c in new List<Club>(Contenders.Keys)) {
            if (cLeague.ContainsKey(c)) {
                DistributePoints(c, cLeague[c], uefa.GetNextProgressionStage(cLeague[c], Win));
                cLeague[c] = uefa.GetNextProgressionStage(cLeague[c], Win);
            }

            else {
                DistributePoints(c, eLeague[c], uefa.GetNextProgressionStage(eLeague[c], Win));
                eLeague[c] = uefa.GetNextProgressionStage(eLeague[c], Win);
            }
        }
    }

    /// <summary>
    /// Uses the pair's own Value as the old stage, not the dictionary's current value. If the club
    /// is not in cLeague, the eLeague indexer sets or adds the club's entry.
    /// </summary>
    public void IncrementProgression(KeyValuePair<Club, Uefa.Progression> Contender, bool Win = true) {
        if (cLeague.ContainsKey(Contender.Key)) {
            DistributePoints(Contender.Key, Contender.Value, uefa.GetNextProgressionStage(Contender.Value, Win));
            cLeague[Contender.Key] = uefa.GetNextProgressionStage(Contender.Value, Win);
        }
        else {
            DistributePoints(Contender.Key, Contender.Value, uefa.GetNextProgressionStage(Contender.Value, Win));
            eLeague[Contender.Key] = uefa.GetNextProgressionStage(Contender.Value, Win);
        }
    }

    public void SaveProgress() {
    }

    /// <summary>
    /// Removes the club from the matching contest for the CL or EL group stage. For any other stage
    /// it is left where it is. In every case it is counted out of AllRemainingCompetitors and
    /// recorded in allDroppedTeams, whose Add throws if the club was already dropped.
    /// </summary>
    public void RemoveContendersOfGroupStage(Club club, Uefa.Progression progression) {
        if (progression == Uefa.Progression.CL_GroupStage) {
            Debug.Log("GROUPSTAGE CL CLUB REMOVED" + club.Name + " " + progression);
            cLeague.Remove(club);
        }

        if (progression == Uefa.Progression.EL_GroupStage) {
            Debug.Log("GROUPSTAGE EL CLUB REMOVED" + club.Name + " " + progression);
            eLeague.Remove(club);
        }


        debugHelp.AllRemainingCompetitors--;
        allDroppedTeams.Add(club, progression);
    }

    /// <summary>
    /// First, every cLeague club at progress leaves cLeague and joins eLeague at newProgress, with
    /// points for that move. Then every eLeague club at progress is dropped; for EL_Ro32 this
    /// includes clubs at EL_CLRo32. Because the CL pass runs first, a club just moved across is
    /// also dropped if its new stage meets the EL test.
    /// </summary>
    public void RemoveContenders(Uefa.Progression progress, Uefa.Progression newProgress = Uefa.Progression.None) {
        foreach (Club c in new List<Club>(cLeague.Keys)) {
            if (cLeague[c] == progress) {
                cLeague.Remove(c);
                // A None target throws here, after the club has already been taken out of cLeague.
                if (newProgress == Uefa.Progression.None) {
                    throw new WarningException("UefaProgression should never be none for Clubs in CL/EL");
                }

                if (newProgress != Uefa.Progression.None) {
                    Debug.Log("CL to EL: " + c.Name + " Progression Stage was: " + progress + " and will be: " +
                              newProgress);
                    // Dictionary.Add throws if the club is already in eLeague.
                    eLeague.Add(c, newProgress);
                    DistributePoints(c, progress, newProgress);
                }
                else {
                    debugHelp.AllRemainingCompetitors--;
                    allDroppedTeams.Add(c, progress);
                    throw new WarningException("UefaProgression should never be none for Clubs in CL/EL");
                }
            }
        }

        foreach (Club c in new List<Club>(eLeague.Keys)) {
            if (eLeague[c] == progress ||
                (progress == Uefa.Progression.EL_Ro32 &&
                 eLeague[c] == Uefa.Progression.EL_CLRo32)) {
                Debug.Log("EL: Removing " + c.Name);
                // Old and new stage are both progress, so the award covers staying on the stage
                // where the club went out. The club is recorded under progress even when its own
                // stage was EL_CLRo32.
                DistributePoints(c, progress, progress);
                debugHelp.AllRemainingCompetitors--;

                allDroppedTeams.Add(c, progress);
                eLeague.Remove(c);
            }
        }
    }

    #endregion
}
