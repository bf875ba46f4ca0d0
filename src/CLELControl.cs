using System;
using UnityEngine;

/// <summary>
/// Keeps the course of the European cup season for CLEL: the stage that each route plays in the
/// current round, the step of that round, and the bye rule of the draws. A round is drawn, played in
/// two legs (a group stage over six group days) and then resolved; twelve rounds make a season.
/// </summary>
public class CLELControl : MonoBehaviour {
    /// <summary>
    /// The routes through the European cups; the value is the index of the route's stage in
    /// CurrentStageProgression. CLC is the champions route of the Champions League (CL_P, CL_C), CLL
    /// its league route (CL_N), ECW the Europa League route of the clubs out of the champions route
    /// (EL_C) and ECL its league route (EL_P, EL_Q). From the group stage on both routes of a cup
    /// share its stage; in the last round the second route holds the match for third place.
    /// </summary>
    public enum Route {
        CLC,
        CLL,
        ECW,
        ECL
    }

    /// <summary>
    /// Steps of a round. The group days come last, so every knockout step lies below GroupDay01;
    /// GroupDay01 to GroupDay06 are the group days named by the match days they play.
    /// </summary>
    public enum State {
        None,
        Draw,
        Leg1,
        Leg2,
        Results,
        End,
        GPDay1,
        GPDay2,
        GPDay3,
        GPDay4,
        GPDay5,
        GPDay6,
        GroupDay01 = GPDay1,
        GroupDay02 = GPDay2,
        GroupDay03 = GPDay3,
        GroupDay04 = GPDay4,
        GroupDay05 = GPDay5,
        GroupDay06 = GPDay6
    }

    /// <summary>
    /// Which club of an odd draw gets the bye: a random seeded one, a random unseeded one, or the
    /// weakest (see CLELMatchSetup.HandleBye).
    /// </summary>
    public enum ByeRule {
        seeded,
        unseeded,
        worstClub
    }

    public enum Mode {
        KnockOut,
        GroupPhase
    }

    /// <summary>
    /// The stages of the rounds, one entry per route. A loser of a Champions League qualifying round
    /// moves on to the Europa League stage of a later round (see Uefa.GetNextProgressionStage).
    /// </summary>
    private static readonly Uefa.Progression[][] Rounds = {
        new[] { Uefa.Progression.CL_P1, Uefa.Progression.None, Uefa.Progression.None, Uefa.Progression.None },
        new[] { Uefa.Progression.CL_P2, Uefa.Progression.None, Uefa.Progression.None, Uefa.Progression.EL_P1 },
        new[] { Uefa.Progression.CL_C1, Uefa.Progression.None, Uefa.Progression.None, Uefa.Progression.EL_Q1 },
        new[] { Uefa.Progression.CL_C2, Uefa.Progression.CL_N2, Uefa.Progression.EL_C2, Uefa.Progression.EL_Q2 },
        new[] { Uefa.Progression.CL_C3, Uefa.Progression.CL_N3, Uefa.Progression.EL_C3, Uefa.Progression.EL_Q3 },
        new[] { Uefa.Progression.CL_C4, Uefa.Progression.CL_N4, Uefa.Progression.EL_C4, Uefa.Progression.EL_Q4 },
        new[] { Uefa.Progression.CL_GroupStage, Uefa.Progression.CL_GroupStage, Uefa.Progression.EL_GroupStage, Uefa.Progression.EL_GroupStage },
        new[] { Uefa.Progression.CL_KO_Pause, Uefa.Progression.CL_KO_Pause, Uefa.Progression.EL_Ro32, Uefa.Progression.EL_Ro32 },
        new[] { Uefa.Progression.CL_Ro16, Uefa.Progression.CL_Ro16, Uefa.Progression.EL_Ro16, Uefa.Progression.EL_Ro16 },
        new[] { Uefa.Progression.CL_Ro8, Uefa.Progression.CL_Ro8, Uefa.Progression.EL_Ro8, Uefa.Progression.EL_Ro8 },
        new[] { Uefa.Progression.CL_Semi, Uefa.Progression.CL_Semi, Uefa.Progression.EL_Semi, Uefa.Progression.EL_Semi },
        new[] { Uefa.Progression.CL_Finale, Uefa.Progression.CL_Mfor3rd, Uefa.Progression.EL_Finale, Uefa.Progression.EL_Mfor3rd }
    };

    /// <summary>
    /// Index of the current round in Rounds; -1 before the first draw.
    /// </summary>
    private int round = -1;

    public Mode CurrentMode { get; set; }
    public State CurrentState { get; set; }
    public ByeRule CurrentByeRule { get; private set; }

    /// <summary>
    /// The stage of each route in the current round, indexed by Route; None where a route plays no
    /// round yet.
    /// </summary>
    public Uefa.Progression[] CurrentStageProgression { get; private set; } = new Uefa.Progression[4];

    public void SetByeRule(ByeRule byeRule) {
        CurrentByeRule = byeRule;
    }

    /// <summary>
    /// Sets the stage of one route. A progression without any stage is the one before the first
    /// round, so the next draw starts the season's rounds again.
    /// </summary>
    public void SetCurrentStage(Route route, Uefa.Progression progression) {
        CurrentStageProgression[(int) route] = progression;
        if (Array.TrueForAll(CurrentStageProgression, p => p == Uefa.Progression.None)) {
            round = -1;
        }
    }

    /// <summary>
    /// Moves on to the stages of the next round; called by the draw, so the mode of the new round is
    /// set before its pots are made.
    /// </summary>
    public void DetermineStageProgression() {
        round++;
        CurrentStageProgression = (Uefa.Progression[]) Rounds[round].Clone();
        CurrentMode = SetCurrentMode();
    }

    /// <summary>
    /// The route whose stage in the current round is the given one; a stage that two routes share
    /// gives the first of them.
    /// </summary>
    public Route DetermineRoute(Uefa.Progression progression) {
        return (Route) Array.IndexOf(CurrentStageProgression, progression);
    }

    /// <summary>
    /// GroupPhase while the current round is a group stage, KnockOut otherwise.
    /// </summary>
    public Mode SetCurrentMode() {
        bool groupStage = Array.Exists(CurrentStageProgression,
            p => p == Uefa.Progression.CL_GroupStage || p == Uefa.Progression.EL_GroupStage);
        return groupStage ? Mode.GroupPhase : Mode.KnockOut;
    }

    /// <summary>
    /// The step after the current one: the draw leads to the legs or, for a group stage, to the group
    /// days; both lead to the results, and after the results of the last round the season ends.
    /// </summary>
    public State SetCurrentState() {
        switch (CurrentState) {
            case State.None:
                return State.Draw;
            case State.Draw:
                return SetCurrentMode() == Mode.GroupPhase ? State.GPDay1 : State.Leg1;
            case State.Leg1:
                return State.Leg2;
            case State.Leg2:
            case State.GPDay6:
                return State.Results;
            case State.Results:
                return round + 1 < Rounds.Length ? State.Draw : State.End;
            case State.End:
                return State.End;
            default:
                return CurrentState + 1;
        }
    }
}
