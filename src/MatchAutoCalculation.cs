/*
 * Simulates a whole match with random rolls and writes the result into the MatchData record held
 * in standing. CalcMatch is the entry point: it stores its collaborators and the match record in
 * fields, fills each side's field and bench dictionaries from a lineup, then calls CalculateMinute
 * up to 90 times, plus 30 extra minutes when a winner or a valid relegation result is required.
 * Each minute rolls a tackle, a goal or chance, injuries when enabled, a foul and a card, and
 * adjusts kicker ratings. The home and away caches, currentMinute, the weak and strong pointers
 * and the abort flag are state shared by every roll, so CalcMatch must set them before any
 * per-minute method is called. After the minutes it trains kickers, recomputes market worth,
 * writes per-league stats and checks contracts for the user club.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enums;
using Enums.Tactics;
using TMPro;
using UnityEngine;
using Utils;

/// <summary>
///     Handles automatic match calculation for ELS.
/// </summary>
public class MatchAutoCalculation
{
    // *********************************************
    // new variables for refactoring of match engine
    public MatchClubCache home;
    /// <summary>
    /// Index 1 of standing.MatchTeams and of every two-slot array in standing; home is index 0.
    /// </summary>
    public MatchClubCache away;
    /// <summary>
    /// The match record every roll writes into; CalcMatch assigns it before anything else reads it.
    /// </summary>
    public MatchData standing;
    /// <summary>
    /// Set by CheckWhoIsStronger on every minute, which runs before grades are computed, so these
    /// are filled by the time CalculateUnbalancedTeamsGrade reads them.
    /// </summary>
    private MatchClubCache weak;
    private MatchClubCache strong;
    public StadiumSpace.Stadium site;
    /// <summary>
    /// Reset to 0 by CalcMatch and raised at the start of each CalculateMinute, so regular time
    /// records minutes 1 to 90 and overtime 91 to 120.
    /// </summary>
    public int currentMinute;

    /// <summary>
    /// Reused buffer for SelectKickerFromListByStrength; it is cleared on each call, so its content
    /// only lives within that call.
    /// </summary>
    private List<int> _indices = new List<int>(5);
    private Club userClub;
    private InjuryManager injuryManager;
    private MatchManager MatchMgr;
    /// <summary>
    /// Null when there is no match-day data; GetLineUpForTeam then reads lineups from the coaches
    /// instead.
    /// </summary>
    private MatchDayData matchDayData;

    private InjuryManager.SeverityProbabilities severityProbabilities;
    // ******************************************************************** 

    private KeyValuesConfig _matchKeyValues;

    /// <summary>
    /// Holds the shuffled lineup of the team rolled in CalculateConditionInjury; only read within
    /// that call.
    /// </summary>
    private IEnumerable<MatchKickerCache> _RandomLineUpOrder;

    /// <summary>
    /// Set by AbortMatch and reset by CalcMatch; only the 90-minute loop reads it, overtime checks
    /// standing.MatchAbort instead.
    /// </summary>
    private bool isMatchAborted;

    /// <summary>
    /// Overwritten by each roll that needs a side, so its value only matters inside the method that
    /// set it.
    /// </summary>
    private MatchClubCache RandomTeam;

    // Tackle Variables
    private MatchClubCache _teamOneTackle;
    /// <summary>
    /// Participants of the most recent tackle; only CalculateTackles uses them.
    /// </summary>
    private MatchClubCache _teamTwoTackle;
    private MatchKickerCache _kickerOneTackle;
    private MatchKickerCache _kickerTwoTackle;
    private int _homeOrAwayTackle;
    private int _tackleProbability;

    // Goal variables
    private MatchKickerCache _assist,  _shooter, _guiltyKicker, _saver;
    /// <summary>
    /// Scoring and defending side of the current goal or chance, set fresh in each branch of
    /// CalculateGoal.
    /// </summary>
    private MatchClubCache _goalTeam, _defTeam;
    /// <summary>
    /// Scratch result of the two kicker pickers; cleared at the start of each call.
    /// </summary>
    private MatchKickerCache _getKickerFromTeam;
    private int _listCount;
    /// <summary>
    /// Lineup chosen for the team FillTeamWithKickers is currently filling; it is replaced for the
    /// second team.
    /// </summary>
    private LineUp _lineUp;

    public MatchAutoCalculation()
    {
        // Loaded once per instance; the Average values read from it are per-match figures that the
        // rolls divide by 90 to get a per-minute chance.
        _matchKeyValues = GameDesignData.MatchEngineProbabilityConfigs.KeyValuesConfig;
    }

    // New Method for training overview to abort matches for Injuries
    public void AbortMatch(MatchClubCache loser)
    {
        // The 90-minute loop in CalcMatch checks this flag before each minute, so no further
        // minute starts after an abort.
        isMatchAborted = true;
        Debug.Log("<color=green> ABORTED</color>" + currentMinute);
        // Set Result to 0
        standing.AbortMatch(currentMinute);
        // Set Loser to 0 and Winner to 3
        int loserId = loser.IsHomeTeam ? 0 : 1;
        int winnerId = loser.IsHomeTeam ? 1 : 0;
        standing.Goals[loserId] = 0;
        standing.Goals[winnerId] = 3;
    }

    public void CalculateMinute()
    {
        // The minute is raised first, so every record written in this call carries the new minute.
        currentMinute += 1;

        // Calc if Random Team wins a Tackle

        CalculateTackles();

        // The goal is rolled before grades are recalculated below, so a goal scored this minute
        // already counts in that minute's grade adjustments.
        CalculateGoal();

        // Both injury rolls are skipped together when the dev override or the settings switch is
        // on.
        if (!DevOptions.OverrideAutomatedWeekRoutine && !SettingsService.Instance.DeactivateTrainingInjuries)
        {
            CalculateInjury();
            CalculateConditionInjury();
        }

        CalculateFoul();
        CalculateCard();
        if (currentMinute != 0)
        {
            // Runs every minute, so strength changes from send-offs are reflected before the
            // grades of this minute are computed. A tie in strength makes home the weak side.
            CheckWhoIsStronger();
        }

        // Update PlayedTime, change Condition and calc Grades every 15 Minutes
        UpdatePlayedTimeForKickersAndCalcRandomGradeAndChangeCondition(home, away, GetRandomTeam());
    }

    /// <summary>
    /// Each kicker on either field gains one played minute and is marked as having taken part.
    /// Condition only drops for the one team passed as updateTeam, picked at random per minute, and
    /// only after the kicker has played 15 minutes. Grades are recalculated whenever playedTime
    /// reaches a multiple of 15, so a kicker who came on at minute 40 is graded at his 15th, 30th,
    /// and later minutes, not at the match clock's.
    /// </summary>
    public void UpdatePlayedTimeForKickersAndCalcRandomGradeAndChangeCondition(MatchClubCache team1,
        MatchClubCache team2, MatchClubCache updateTeam)
    {
        for (var team = 0; team < 2; team++)
        {
            // team2 is walked first; the two teams are independent here, so the order has no
            // effect on the result.
            var activeTeam = team == 0 ? team2 : team1;
            foreach (var k in activeTeam.KickersOnField.Values)
            {
                k.playedTime++;
                if (k.Participated != 1)
                {
                    k.Participated = 1;
                }

                // Only update Kickers of the Team where the Tackle occured
                if (k.playedTime > 15 && activeTeam == updateTeam)
                {
                    CalculateConditionChange(k);
                }

                // Example: playedTime 30 gives 30 % 15 == 0, so the grade is recalculated; at 31
                // it is not.
                if (k.playedTime % 15 == 0)
                {
                    CalculateRandomGrades(k);
                }
            }
        }
    }

    public void CheckWhoIsStronger()
    {
        if (home.GetCurrentLineUpStrength() > away.GetCurrentLineUpStrength())
        {
            weak = away;
            strong = home;
        }
        else
        {
            weak = home;
            strong = away;
        }
    }

    /// <summary>
    /// Ratings run from 1 as best to 6 as worst in the way the code treats them: goals, assists and
    /// tackles won lower the value, cards raise it, and 0 means not yet rated. The steps run in a
    /// fixed order, with later steps able to override earlier ones.
    /// </summary>
    public void CalculateRandomGrades(MatchKickerCache kicker)
    {
        CalculateGeneralGrade(kicker);
        CalculateUnbalancedTeamsGrade(kicker);
        // Reduce Higher Grades more random
        if (kicker.ActualStrength > 19 && kicker.currentRating > 4 && UnityEngine.Random.Range(1, 4) > 1)
        {
            // Range(1, 4) yields 1 to 3, so a kicker stronger than 19 who is graded worse than 4
            // is set to 4 with a chance of 2 in 3.
            kicker.currentRating = 4;
        }

        CalculatePositionSpecificGrade(kicker);
        CalculateGradeForTalentedKickers(kicker);
        CalculateGradeForGoalOrAssist(kicker);
    }

    /// <summary>
    /// Half the time a rating below 5 worsens by two and a rating of 5 by one; the other half any
    /// rating below 6 worsens by one. Ratings never pass 6 here. Example: a 4 becomes 6 or 5.
    /// </summary>
    private void CalculateCardedKickerGrade(MatchKickerCache kicker)
    {
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            if (kicker.currentRating < 5)
            {
                kicker.currentRating += 2;
            }
            else if (kicker.currentRating < 6)
            {
                kicker.currentRating++;
            }
        }
        else
        {
            if (kicker.currentRating < 6)
            {
                kicker.currentRating++;
            }
        }
    }

    /// <summary>
    /// Only acts while the weaker side is currently the winner. The branches are tested from the
    /// largest strength gap down and the first one whose whole condition holds is taken. Because
    /// the first two branches also require the kicker to be on the strong side, a weak-side kicker
    /// with a gap of 60 still reaches the third branch.
    /// </summary>
    private void CalculateUnbalancedTeamsGrade(MatchKickerCache kicker)
    {
        var dif = Mathf.Abs(strong.GetCurrentLineUpStrength() - weak.GetCurrentLineUpStrength());

        if (dif >= 60 && standing.Winner == weak.Club && kicker.MatchTeam == strong)
        {
            if (kicker.currentRating <= 5 && UnityEngine.Random.Range(1, 5) >= 4)
            {
                // Range(1, 5) yields 1 to 4, so the >= 4 test passes with a chance of 1 in 4.
                kicker.currentRating = 6;
            }
        }
        else if (dif >= 40 && standing.Winner == weak.Club && kicker.MatchTeam == strong)
        {
            if (kicker.currentRating <= 4 && UnityEngine.Random.Range(1, 5) >= 4)
            {
                kicker.currentRating = 5;
            }
        }
        else if (dif >= 22 && standing.Winner == weak.Club) // Medium difference
        {
            // Example: gap 25, strong-side kicker rated 2, roll 4: the rating becomes 4.
            if (kicker.currentRating <= 3 && UnityEngine.Random.Range(1, 5) >= 4 && kicker.MatchTeam == strong)
            {
                kicker.currentRating = 4;
            }

            // Weak-side kickers with a gap of 30 or more are capped at 2 with a chance of 2 in 3,
            // rewarding them for beating a stronger side.
            if (dif >= 30 && kicker.MatchTeam == weak && kicker.currentRating > 2 && UnityEngine.Random.Range(1, 4) > 1)
            {
                kicker.currentRating = 2;
            }
        }
        else if (dif >= 10 && standing.Winner == weak.Club) // lowest difference
        {
            // With a gap of 10 to 21 only weak-side kickers change; they are capped at 3 with a
            // chance of 2 in 3.
            if (kicker.MatchTeam == weak)
            {
                if (kicker.currentRating > 3 && UnityEngine.Random.Range(1, 4) > 1)
                {
                    kicker.currentRating = 3;
                }
            }
        }
    }

    private void CalculatePositionSpecificGrade(MatchKickerCache kicker)
    {
        // Despair Goalies get a Small Punishment
        if (kicker.Kicker.Position == Kicker.Positions.Goalkeeper && kicker.currentRating > 3)
        {
            // Goals[1] is what home conceded and Goals[0] what away conceded, so this tests for a
            // clean sheet of the kicker's own side.
            if ((kicker.MatchTeam == home && standing.Goals[1] == 0) ||
                (kicker.MatchTeam == away && standing.Goals[0] == 0))
            {
                // A keeper with a clean sheet is never graded worse than 3; defenders below are
                // capped at 4 under the same test.
                kicker.currentRating = 3;
            }
        }
        else
        {
            if (kicker.Kicker.Position == Kicker.Positions.Defense && kicker.currentRating > 4)
            {
                if ((kicker.MatchTeam == home && standing.Goals[1] == 0) ||
                    (kicker.MatchTeam == away && standing.Goals[0] == 0))
                {
                    kicker.currentRating = 4;
                }
            }
        }

        // Forwards get a small Punishment if they neither score nor assist
        if (kicker.Kicker.Position == Kicker.Positions.Forward && kicker.currentRating == 1 && kicker.Goals == 0 &&
            kicker.Assists == 0)
        {
            // A forward with no goal or assist cannot hold the best grade of 1.
            kicker.currentRating = 2;
        }
    }

    /// <summary>
    /// Range(1, 5) &gt; 1 passes with a chance of 3 in 4. Five-star talents rated worse than 4 and
    /// four-star talents rated worse than 3 improve by one step; other talents are untouched.
    /// </summary>
    private void CalculateGradeForTalentedKickers(MatchKickerCache kicker)
    {
        if (kicker.Kicker.Talent == 5) // 5 Star Talents
        {
            if (kicker.currentRating > 4 && UnityEngine.Random.Range(1, 5) > 1)
            {
                kicker.currentRating--;
            }
        }
        else if (kicker.Kicker.Talent == 4) // 4 Star Talents
        {
            if (kicker.currentRating > 3 && UnityEngine.Random.Range(1, 5) > 1)
            {
                kicker.currentRating--;
            }
        }
    }

    private void CalculateGradeForGoalOrAssist(MatchKickerCache kicker)
    {
        // Own goals are not counted here, only goals and assists.
        var goalsAndAssists = kicker.Goals + kicker.Assists;
        if (goalsAndAssists > 0)
        {
            // One involvement caps the rating at 4 with a chance of 2 in 3, two cap it at 3 with a
            // chance of 3 in 4, and three or more cap it at 2 with a chance of 1 in 2.
            if (goalsAndAssists == 1 && kicker.currentRating > 4 && UnityEngine.Random.Range(1, 4) > 1)
            {
                kicker.currentRating = 4;
            }
            else if (goalsAndAssists == 2 && kicker.currentRating > 3 && UnityEngine.Random.Range(1, 5) > 1)
            {
                kicker.currentRating = 3;
            }

            if (goalsAndAssists > 2 && kicker.currentRating > 2 && UnityEngine.Random.Range(1, 3) > 1)
            {
                kicker.currentRating = 2;
            }
        }
    }

    private void CalculateGeneralGrade(MatchKickerCache kicker)
    {
        // An unrated kicker starts at 3 before any random change is applied.
        if (kicker.currentRating == 0)
        {
            kicker.currentRating = 3;
        }

        // rnd runs from 1 to 14, so a roll of 1 improves by one step and a roll of 6 worsens by
        // one step, each with a chance of 1 in 14; ratings stay within 1 to 6.
        var rnd = UnityEngine.Random.Range(1, 15);
        if (rnd == 1)
        {
            if (kicker.currentRating > 1)
            {
                kicker.currentRating--;
            }
        }
        else if (rnd == 6)
        {
            if (kicker.currentRating < 6)
            {
                kicker.currentRating++;
            }
        }
    }

    // Card Methods--------------------------------------------------------
    private void AssignCard(MatchClubCache team, MatchKickerCache kicker, bool red = false)
    {
        // A null kicker leaves the match unchanged.
        if (kicker != null)
        {
            // YellowCards lists kickers already booked in this match, so a second yellow becomes a
            // yellow-red and the kicker leaves the field.
            if (!red && team.YellowCards.Contains(kicker.Kicker))
            {
                standing.NoteFoul(kicker.Kicker, currentMinute, team.Club, MatchData.Foul.Punishment.YellowRedCard);
                kicker.YellowRedCards++;
                removeKickerFromField(kicker, team);
                CalculateCardedKickerGrade(kicker);
            }
            else if (red)
            {
                standing.NoteFoul(kicker.Kicker, currentMinute, team.Club, MatchData.Foul.Punishment.RedCard);
                kicker.RedCards++;
                removeKickerFromField(kicker, team);
                CalculateCardedKickerGrade(kicker);
            }
            else
            {
                standing.NoteFoul(kicker.Kicker, currentMinute, team.Club, MatchData.Foul.Punishment.YellowCard);
                // The booking is remembered here, which is what the second-yellow test above
                // reads.
                team.YellowCards.Add(kicker.Kicker);
                kicker.YellowCards++;
                // Range(1, 101) yields 1 to 100, so a yellow worsens the rating by one step with a
                // chance of 83 in 100.
                if (UnityEngine.Random.Range(1, 101) > 17)
                {
                    if (kicker.currentRating < 6)
                    {
                        kicker.currentRating++;
                    }
                }
            }
        }
    }

    private MatchClubCache GetRandomTeam()
    {
        // Range(0, 2) yields 0 or 1, so each side is picked with equal chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            return home;
        }
        return away;
    }

    // Foul Methods--------------------------------------------------------
    public void CalculateFoul()
    {
        // Each roll picks its own team, so the foul, card and injury rolls of one minute may hit
        // different sides.
        RandomTeam = GetRandomTeam();
        // The per-match average foul count divided by 90 is the chance of one foul in this minute.
        if (UnityEngine.Random.Range(0f, 1f) <= _matchKeyValues.KeyValueHolder.AverageFouls.Value / 90)
        {
            // Goalkeepers are never picked for a foul; the foul is recorded without a punishment
            // and has no further effect here.
            var kicker = RandomTeam.GetRandomNonGoalkeeper();

            standing.NoteFoul(kicker.Kicker, currentMinute, RandomTeam.Club, MatchData.Foul.Punishment.nothing);
        }
    }

    public void CalculateCard()
    {
        RandomTeam = GetRandomTeam();
        var redCard = false;
        var Card = false;

        // Both rolls are always drawn; when the red roll hits, the yellow roll is ignored and the
        // card is red.
        var kickCanReceiveCard = UnityEngine.Random.Range(0f, 1f) <= _matchKeyValues.KeyValueHolder.AverageRedCards.Value / 90;
        var kickShouldReceiveCard = UnityEngine.Random.Range(0f, 1f) <= _matchKeyValues.KeyValueHolder.AverageYellowCards.Value / 90;

        if (kickCanReceiveCard)
        {
            redCard = true;
            Card = true;
        }
        else if (kickShouldReceiveCard)
        {
            Card = true;
        }

        if (Card)
        {
            // Goalkeepers are never carded by this roll.
            var kicker = RandomTeam.GetRandomNonGoalkeeper();
            AssignCard(RandomTeam, kicker, redCard);
        }
    }


    // Condition & Injuries Methods--------------------------------------------------------
    public int GetConditionChange(int conditionValue, float rng, bool goalkeeper)
    {
        // Returns 0 or -1 only, so a value drops by at most one step per call and never below 1.
        // Goalkeepers drop with a chance of 1 in 15 at any value; field kickers with a chance of 1
        // in 3 at 20 or more and 1 in 2 below 20. Example: a field kicker at 15 with rng 0.4 loses
        // one point.
        if (conditionValue <= 1)
        {
            return 0;
        }

        if (goalkeeper)
        {
            if (rng <= 1f / 15)
            {
                return -1;
            }
        }
        else if (conditionValue >= 20)
        {
            if (rng <= 1f / 3)
            {
                return -1;
            }
        }
        else
        {
            if (rng <= 1f / 2)
            {
                return -1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Freshness and Stamina each get their own roll. A kicker counts as goalkeeper by being the
    /// object in his team's Goalkeeper slot, so a field kicker moved into goal uses the keeper
    /// rate.
    /// </summary>
    public void CalculateConditionChange(MatchKickerCache p)
    {
        var rng = UnityEngine.Random.Range(0f, 1f);
        p.Kicker.Freshness += GetConditionChange(p.Kicker.Freshness, rng, p == p.MatchTeam.Goalkeeper);
        rng = UnityEngine.Random.Range(0f, 1f);
        p.Kicker.Stamina += GetConditionChange(p.Kicker.Stamina, rng, p == p.MatchTeam.Goalkeeper);
    }

    /// <summary>
    /// Picks one side and walks its lineup in random order; the first kicker whose roll hits is
    /// injured and the method returns, so at most one injury comes from one call.
    /// </summary>
    public void CalculateConditionInjury()
    {
        RandomTeam = GetRandomTeam();

        _RandomLineUpOrder = RandomTeam.GetLineUpInRandomOrder();

        foreach (var k in _RandomLineUpOrder)
        {
            // The roll is drawn for every entry, including entries without a kicker, before the
            // thresholds are tested.
            var rng = UnityEngine.Random.Range(0f, 1f);
            if (k.Kicker != null)
            {
                // Freshness or Stamina below 10 gives an injury chance of 1 in 5; below 30 it is 1
                // in 10; at 30 or more in both values there is no risk from this roll.
                if (k.Kicker.Freshness < 10 || k.Kicker.Stamina < 10)
                {
                    if (rng <= 1f / 5)
                    {
                        InjureKicker(k, RandomTeam);
                        return;
                    }
                }
                else if (k.Kicker.Freshness < 30 || k.Kicker.Stamina < 30)
                {
                    if (rng <= 1f / 10)
                    {
                        InjureKicker(k, RandomTeam);
                        return;
                    }
                }
            }
        }
    }

    public void CalculateInjury()
    {
        var rng = UnityEngine.Random.Range(0f, 1f);
        // Without a stadium the pitch check is skipped and the first roll is used for the injury
        // test below.
        if (site != null)
        {
            // Pitch surface stages 1, 2 and 3 cancel this minute's injury roll with a chance of 1
            // in 32, 1 in 16 and 1 in 8; other stages never cancel it.
            if (site.Interior[StadiumSpace.Stadium.InteriorID.PitchSurfaces].CurrentStage == 1)
            {
                if (rng <= (1f / 32))
                {
                    return;
                }
            }
            else if (site.Interior[StadiumSpace.Stadium.InteriorID.PitchSurfaces].CurrentStage == 2)
            {
                if (rng <= (1f / 16))
                {
                    return;
                }
            }
            else if (site.Interior[StadiumSpace.Stadium.InteriorID.PitchSurfaces].CurrentStage == 3)
            {
                if (rng <= (1f / 8))
                {
                    return;
                }
            }
            rng = UnityEngine.Random.Range(0f, 1f);
        }

        RandomTeam = GetRandomTeam();
        // With AllOut the chance is 1 in 150. Otherwise it is 1/(800 - 200*value), so values 0, 1,
        // 2 give 1 in 800, 600, 400. A value of 4 or more would make the divisor zero or negative.
        // After the pitch check a fresh rng is rolled, so the pitch roll does not shape this test.
        if ((RandomTeam.Commitment == Commitments.AllOut && rng <= 1f / 150) || (RandomTeam.Commitment != Commitments.AllOut && rng <= 1f / (800 - (int)RandomTeam.Commitment * 200)))
        {
            // Goalkeepers are never injured by this roll.
            var kicker = RandomTeam.GetRandomNonGoalkeeper();
            InjureKicker(kicker, RandomTeam);
        }
    }

    /// <summary>
    /// Returns null when the side has used three substitutions, when too few bench kickers are fit,
    /// or when nobody qualifies. Candidates are bench kickers who are not injured and have not
    /// played yet, so anyone who came off cannot come back. The bench is sorted by Stamina
    /// descending, so index 0 of each list is the freshest candidate.
    /// </summary>
    public MatchKickerCache GetSubsituteKicker(MatchClubCache team, MatchKickerCache injured)
    {
        if (standing.SubstitutionCounter[team.IsHomeTeam ? 0 : 1] >= 3)
        {
            return null;
        }

        var replacableKickersSamePos = new List<MatchKickerCache>();
        var optimalReplacableKickersSamePos = new List<MatchKickerCache>();

        var replacableKickersDiffPos = new List<MatchKickerCache>();

        MatchKickerCache replacement = null;

        foreach (var kicker in team.Bench.Values.OrderByDescending(o => o.Kicker.Stamina))
        {
            if (!kicker.Kicker.Injured && kicker.playedTime == 0)
            {
                replacableKickersDiffPos.Add(kicker);
                if (kicker.Kicker.Position == injured.Kicker.Position)
                {
                    replacableKickersSamePos.Add(kicker);
                }
            }
        }

        // Example: 6 kickers in the lineup and 1 fit bench kicker give 7, below 8, so no
        // substitute is made.
        if (team.GetLineUpCount() + replacableKickersDiffPos.Count < 8)
        {
            return null;
        }

        // Preference order: same newPosition, then same Position, then anyone fit.
        if (replacableKickersSamePos.Count > 0)
        {
            foreach (var kicker in replacableKickersSamePos)
            {
                if (kicker.Kicker.newPosition == injured.Kicker.newPosition)
                {
                    optimalReplacableKickersSamePos.Add(kicker);
                }
            }

            if (optimalReplacableKickersSamePos.Count > 0)
            {
                replacement = optimalReplacableKickersSamePos[0];
            }
            else
            {
                replacement = replacableKickersSamePos[0];
            }
        }
        else if (replacableKickersDiffPos.Count > 0)
        {
            replacement = replacableKickersDiffPos[0];
        }

        if (replacement != null)
        {
            // The replacement goes into the part matching the injured kicker's current slot, keyed
            // by his own ID, and then takes over that slot while the injured kicker's slot is
            // cleared to None.
            switch (injured.CurrentPosition.ToPosition())
            {
                case Kicker.Positions.Defense:
                    team.Defense[replacement.Kicker.ID] = replacement;
                    break;
                case Kicker.Positions.Midfield:
                    team.Midfield[replacement.Kicker.ID] = replacement;
                    break;
                case Kicker.Positions.Forward:
                    team.Offense[replacement.Kicker.ID] = replacement;
                    break;
                case Kicker.Positions.Goalkeeper:
                    team.Goalkeeper = replacement;
                    break;
            }

            // Removed from the bench so the same kicker cannot be picked twice.
            team.Bench.Remove(replacement.Kicker.ID);

            replacement.CurrentPosition = injured.CurrentPosition;
            injured.CurrentPosition = Kicker.NewPositions.None;
        }
        else
        {
            replacement = null;
        }

        return replacement;
    }

    private void moveFieldKickerToGoalkeeperPosition(MatchClubCache team)
    {
        // Takes the first kicker of defense, else midfield, else offense. Returning right after
        // Remove matters: continuing the loop over a dictionary just changed would throw. If all
        // three parts are empty the goalkeeper slot is left as it is.
        foreach (var kicker in team.Defense.Values)
        {
            team.Goalkeeper = kicker;
            team.Defense.Remove(kicker.Kicker.ID);

            return;
        }

        foreach (var kicker in team.Midfield.Values)
        {
            team.Goalkeeper = kicker;
            team.Midfield.Remove(kicker.Kicker.ID);
            return;
        }

        foreach (var kicker in team.Offense.Values)
        {
            team.Goalkeeper = kicker;
            team.Offense.Remove(kicker.Kicker.ID);
            return;
        }
    }

    private void removeKickerFromField(MatchKickerCache kicker, MatchClubCache team)
    {
        // The kicker stays in the bench dictionary after leaving, but his playedTime is above 0,
        // so GetSubsituteKicker never brings him back.
        if (!team.Bench.ContainsKey(kicker.Kicker.ID))
        {
            team.Bench.Add(kicker.Kicker.ID, kicker);
        }

        if (team.Goalkeeper == kicker)
        {
            team.Goalkeeper = null;
        }

        // Removing from all three parts is harmless for parts that lack the ID, so the caller need
        // not know where the kicker stood.
        team.Offense.Remove(kicker.Kicker.ID);
        team.Midfield.Remove(kicker.Kicker.ID);
        team.Defense.Remove(kicker.Kicker.ID);

        // Rebuilds the on-field set so later minutes no longer add played time to the removed
        // kicker.
        team.UpdateKickersOnField();
    }

    private void InjureKicker(MatchKickerCache injured, MatchClubCache team)
    {
    }

    // Tackle Methods--------------------------------------------------------
    public void CalculateTackles()
    {
        // Range(0, 2) picks which side attacks as team one.
        _homeOrAwayTackle = UnityEngine.Random.Range(0, 2);
        _teamOneTackle = _homeOrAwayTackle == 1 ? home : away;
        _teamTwoTackle = _homeOrAwayTackle == 1 ? away : home;
        // Values 0 to 14: 0 to 2 (3 in 15) pit team one's defense against team two's midfield and
        // offense, 3 to 11 (9 in 15) midfield against a mixed pick, 12 to 14 (3 in 15) offense
        // against defense and midfield. The four weights are defense, midfield, offense,
        // goalkeeper.
        _tackleProbability = UnityEngine.Random.Range(0, 15);

        // the probability of the kickers that will tackle based on their position on the field
        if (_tackleProbability <= 2)
        {
            _kickerOneTackle = GetKickerFromTeamForTackle(_teamOneTackle, 90, 0, 0, 10);
            _kickerTwoTackle = GetKickerFromTeamForTackle(_teamTwoTackle, 0, 50, 50, 0);
        }
        else if (_tackleProbability > 2 && _tackleProbability <= 11)
        {
            _kickerOneTackle = GetKickerFromTeamForTackle(_teamOneTackle, 0, 100, 0, 0);
            _kickerTwoTackle = GetKickerFromTeamForTackle(_teamTwoTackle, 33, 33, 33, 1);
        }
        else
        {
            _kickerOneTackle = GetKickerFromTeamForTackle(_teamOneTackle, 0, 0, 100, 0);
            _kickerTwoTackle = GetKickerFromTeamForTackle(_teamTwoTackle, 50, 49, 0, 1);
        }

        // additon to the tackle report
        if (_kickerOneTackle.ActualStrength > _kickerTwoTackle.ActualStrength)
        {
            standing.Tackles.Add(new MatchData.Tackle(currentMinute, _kickerOneTackle.Kicker, _kickerTwoTackle.Kicker,
                _kickerOneTackle.Kicker.CurrentClub, _kickerTwoTackle.Kicker.CurrentClub));
        }
        else
        {
            standing.Tackles.Add(new MatchData.Tackle(currentMinute, _kickerTwoTackle.Kicker, _kickerOneTackle.Kicker,
                _kickerTwoTackle.Kicker.CurrentClub, _kickerOneTackle.Kicker.CurrentClub));
        }
    }

    // Goal Methods--------------------------------------------------------
    private int GetGoalClub(int homeStrength, int awayStrength)
    {
        // Returns 0 for home and 1 for away. The stronger side scores with a chance of about 2 in
        // 3; equal strength gives even odds.
        if (homeStrength > awayStrength)
        {
            if (UnityEngine.Random.Range(0f, 1f) <= 0.66f)
            {
                return 0;
            }

            return 1;
        }

        if (awayStrength > homeStrength)
        {
            if (UnityEngine.Random.Range(0f, 1f) <= 0.33f)
            {
                return 0;
            }

            return 1;
        }

        if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
        {
            return 0;
        }

        return 1;
    }

    public void CalculateGoal()
    {
        // Strengths are read once at the start, so both rolls below use the same values.
        var homeStrength = home.GetCurrentLineUpStrength();
        var awayStrength = away.GetCurrentLineUpStrength();
        var isGoal = false;
        var isGoalAttempt = false;
        var goalClub = -1;

        // The goal roll and the chance roll are independent and may both hit; the goal then wins,
        // but goalClub holds the side from the later roll.
        if (UnityEngine.Random.Range(0f, 1f) <= _matchKeyValues.KeyValueHolder.AverageGoals.Value / 90)
        {
            isGoal = true;
            goalClub = GetGoalClub(homeStrength, awayStrength);
        }

        if (UnityEngine.Random.Range(0f, 1f) <= _matchKeyValues.KeyValueHolder.AverageGoalChances.Value / 90)
        {
            isGoalAttempt = true;
            goalClub = GetGoalClub(homeStrength, awayStrength);
        }

        if (isGoal)
        {
            _goalTeam = goalClub == 0 ? home : away;
            _defTeam = _goalTeam == home ? away : home;


            foreach (var kicker in _defTeam.MatchKickers.Values)
            {
                if (UnityEngine.Random.Range(1, 2) == 2)
                {
                    if (kicker.currentRating < 6)
                    {
                        kicker.currentRating++;
                    }
                }
            }

            // Weighted towards defense: 40 defense, 30 midfield, 10 offense, 20 goalkeeper. A
            // field kicker who is blamed worsens by one step with a chance of 1 in 2.
            _guiltyKicker = GetKickerFromTeam(_defTeam, 40, 30, 10, 20);
            if (_guiltyKicker.Kicker.Position != Kicker.Positions.Goalkeeper && UnityEngine.Random.Range(1, 3) > 1)
            {
                if (_guiltyKicker.currentRating < 6)
                {
                    _guiltyKicker.currentRating++;
                }
            }

            // Shooters come from defense, midfield and offense with weights 9, 31 and 60, never
            // from goal by choice. The shooter improves one step with a chance of 2 in 3.
            _shooter = GetGoalShotKicker(_goalTeam);
            if (UnityEngine.Random.Range(1, 4) > 1 && _shooter.currentRating > 1)
            {
                _shooter.currentRating--;
            }

            // An assist exists with a chance of 4 in 5 and is drawn with the shooter excluded.
            _assist = GetGoalAssistKicker(_goalTeam, _shooter);
            if (_assist != null)
            {
                if (UnityEngine.Random.Range(1, 4) > 1 && _assist.currentRating > 1)
                {
                    _assist.currentRating--;
                }
            }

            // The score rises before the own-goal roll, so an own goal still counts for the
            // attacking side.
            standing.Goals[goalClub] += 1;

            // On an own goal the blamed defender is noted as scorer for the attacking club, the
            // shooter sits in the assist slot, and the shooter gets only a try, not a goal.
            if (UnityEngine.Random.Range(0f, 1f) < MatchEngine.MatchRules.chanceOwnGoal)
            {
                standing.NoteShot(_guiltyKicker.Kicker, _goalTeam.Club, currentMinute, 0, MatchData.Shot.Result.Goal,
                    _shooter.Kicker, null);
                _guiltyKicker.OwnGoals++;
                _shooter.Tries++;
            }
            else
            {
                standing.NoteShot(_shooter.Kicker, _goalTeam.Club, currentMinute, 0, MatchData.Shot.Result.Goal,
                    _assist == null ? null : _assist.Kicker, null);
                _shooter.Tries++;
                _shooter.Goals++;
                if (_assist != null)
                {
                    _assist.Assists++;
                }
            }
        }
        else if (isGoalAttempt)
        {
            // Same side choice as for a goal, but the chance only records a shot past the goal.
            _goalTeam = goalClub == 0 ? home : away;
            _defTeam = _goalTeam == home ? away : home;

            _shooter = GetGoalShotKicker(_goalTeam);
            _assist = GetGoalAssistKicker(_goalTeam, _shooter);

            if (UnityEngine.Random.Range(1, 3) > 1)
            {
                // With a chance of 1 in 2 a defender is picked with the same weights as the blamed
                // kicker above.
                _saver = GetKickerFromTeam(_defTeam, 40, 30, 10, 20);
                if (_saver.Kicker.Position != Kicker.Positions.Goalkeeper && UnityEngine.Random.Range(1, 5) > 4)
                {
                    if (_saver.currentRating > 1)
                    {
                        _saver.currentRating--;
                    }
                }
            }

            if (UnityEngine.Random.Range(1, 2) == 2)
            {
                if (_shooter.currentRating < 6)
                {
                    _shooter.currentRating++;
                }
            }

            standing.NoteShot(_shooter.Kicker, _goalTeam.Club, currentMinute, 0, MatchData.Shot.Result.PastGoal,
                _assist == null ? null : _assist.Kicker, null);
            // A missed chance counts as a try but changes neither the score nor goals.
            _shooter.Tries++;
        }
    }

    /// <summary>
    /// Draws rng from 1 to the weight total and picks a part by cumulative weights. If that part
    /// yields nobody, the next larger threshold is tried, so the search falls through towards
    /// offense and finally returns the goalkeeper slot. Example with weights 9, 31, 60: rng 35
    /// skips defense (35 &gt; 9), tries midfield (35 &lt;= 40), and on an empty midfield tries
    /// offense (35 &lt;= 100).
    /// </summary>
    private MatchKickerCache GetKickerFromTeam(MatchClubCache team, int chanceDefense, int chanceMiddlefield,
        int chanceOffense, int chanceGoalkeeper, MatchKickerCache exclude = null)
    {
        _getKickerFromTeam = null;
        var totalHits = chanceDefense + chanceMiddlefield + chanceOffense +
                        chanceGoalkeeper;
        var rng = UnityEngine.Random.Range(1, totalHits + 1);

        if (rng <= chanceDefense)
        {
            // ToList gives a separate list, so the sort in SelectKickerFromListByStrength leaves
            // the team dictionary untouched.
            _getKickerFromTeam = SelectKickerFromListByStrength(team.Defense.Values.ToList(), exclude);
            if (_getKickerFromTeam != null)
            {
                return _getKickerFromTeam;
            }
        }

        if (rng <= chanceDefense + chanceMiddlefield)
        {
            _getKickerFromTeam = SelectKickerFromListByStrength(team.Midfield.Values.ToList(), exclude);
            if (_getKickerFromTeam != null)
            {
                return _getKickerFromTeam;
            }
        }

        if (rng <= chanceDefense + chanceMiddlefield + chanceOffense)
        {
            _getKickerFromTeam = SelectKickerFromListByStrength(team.Offense.Values.ToList(), exclude);
            if (_getKickerFromTeam != null)
            {
                return _getKickerFromTeam;
            }
        }

        return team.Goalkeeper;
    }

    // sets up the KickerCache of the kicker who wins the tackle
    private MatchKickerCache GetKickerFromTeamForTackle(MatchClubCache team, int chanceDefense, int chanceMiddlefield,
        int chanceOffense, int chanceGoalkeeper, MatchKickerCache exclude = null)
    {
        // Same weighted part choice and fall-through as GetKickerFromTeam; only the pick inside a
        // part differs.
        _getKickerFromTeam = null;

        // determining who will be tested based on current strategy
        var totalHits = chanceDefense + chanceMiddlefield + chanceOffense +
                        chanceGoalkeeper;
        // Example with weights 0, 100, 0, 0: rng is 1 to 100 and always passes the midfield test,
        // falling to the goalkeeper only if midfield yields nobody.
        var rng = UnityEngine.Random.Range(1, totalHits + 1);

        // a kicker of the chosen part is picked randomly, weighted by his strength
        if (rng <= chanceDefense)
        {
            _getKickerFromTeam = GetRandomStrengthBasedKickerFromList(team.Defense, exclude);
            if (_getKickerFromTeam != null)
            {
                return _getKickerFromTeam;
            }
        }

        if (rng <= chanceDefense + chanceMiddlefield)
        {
            _getKickerFromTeam = GetRandomStrengthBasedKickerFromList(team.Midfield, exclude);
            if (_getKickerFromTeam != null)
            {
                return _getKickerFromTeam;
            }
        }

        if (rng <= chanceDefense + chanceMiddlefield + chanceOffense)
        {
            _getKickerFromTeam = GetRandomStrengthBasedKickerFromList(team.Offense, exclude);
            if (_getKickerFromTeam != null)
            {
                return _getKickerFromTeam;
            }
        }

        return team.Goalkeeper;
    }

    // ------
    private MatchKickerCache GetGoalShotKicker(MatchClubCache team)
    {
        // Weights 9, 31, 60, 0: defense, midfield, offense, goalkeeper.
        return GetKickerFromTeam(team, 9, 31, 60, 0);
    }

    private MatchKickerCache GetGoalAssistKicker(MatchClubCache team, MatchKickerCache goalShot)
    {
        // Returns null with a chance of 1 in 5, which callers read as a goal without assist.
        if (UnityEngine.Random.Range(0f, 1f) > 0.2f)
        {
            return GetKickerFromTeam(team, 30, 50, 20, 0, goalShot);
        }

        return null;
    }

    // ------

    private MatchKickerCache GetRandomStrengthBasedKickerFromList(Dictionary<int, MatchKickerCache> list,
        MatchKickerCache exclude = null)
    {
        // A single entry is returned unless it is the excluded one; an empty dictionary reaches
        // the end and returns null.
        if (list.Count == 1)
        {
            var kvp = list.First();
            if (kvp.Value == exclude)
            {
                return null;
            }

            return kvp.Value;
        }

        // Sum of strengths of all candidates except the excluded one.
        var Hits = 0;
        foreach (var kvp in list)
        {
            if (kvp.Value != exclude)
            {
                Hits += kvp.Value.ActualStrength;
            }
        }

        // Sequential draw: each candidate wins with its strength over the strength still left,
        // which yields picks in proportion to strength. Example with 10, 30, 60: the first wins at
        // 10 of 100; otherwise the second wins at 30 of 90, which is 30 in 100 overall; otherwise
        // the third wins at 60 of 60.
        foreach (var kvp in list)
        {
            if (kvp.Value != exclude)
            {
                var rng = UnityEngine.Random.Range(0, Hits);
                if (rng < kvp.Value.ActualStrength)
                {
                    return kvp.Value;
                }

                Hits -= kvp.Value.ActualStrength;
            }
        }

        return null;
    }

    /// <summary>
    /// Picks by rank, not by exact strength: after sorting, the first index gets the largest share.
    /// Two candidates split 60/40, three 45/30/25, four 40/30/20/10, five or more 35/25/20/15/5, so
    /// ranks beyond the fifth are never picked.
    /// </summary>
    private MatchKickerCache SelectKickerFromListByStrength(List<MatchKickerCache> list,
        MatchKickerCache exclude = null)
    {
        _listCount = list.Count;
        if (list == null || _listCount == 0)
        {
            return null;
        }

        if (_listCount == 1)
        {
            if (list[0] == exclude)
            {
                return null;
            }

            return list[0];
        }


        // The list is sorted before _indices is built, so each index points at a slot in the
        // sorted list and never at the excluded or a null entry.
        list.Sort(new Comparison<MatchKickerCache>(MatchKickerCache.CompareByStrengthinMatch));
        _indices.Clear();
        for (var i = 0; i < _listCount; i++)
        {
            if (list[i] != null && list[i] != exclude)
            {
                _indices.Add(i);
            }
        }
        // rng percentage that determines who get's a goal shot or assist
        var rng = UnityEngine.Random.Range(1, 101);
        if (_indices.Count == 1)
        {
            return list[_indices[0]];
        }

        if (_indices.Count == 2)
        {
            if (rng < 61)
            {
                return list[_indices[0]];
            }

            return list[_indices[1]];
        }

        if (_indices.Count == 3)
        {
            if (rng < 46)
            {
                return list[_indices[0]];
            }

            if (rng < 76)
            {
                return list[_indices[1]];
            }

            return list[_indices[2]];
        }

        if (_indices.Count == 4)
        {
            if (rng < 41)
            {
                return list[_indices[0]];
            }

            if (rng < 71)
            {
                return list[_indices[1]];
            }

            if (rng < 91)
            {
                return list[_indices[2]];
            }

            return list[_indices[3]];
        }

        if (rng < 36)
        {
            return list[_indices[0]];
        }

        if (rng < 61)
        {
            return list[_indices[1]];
        }

        if (rng < 81)
        {
            return list[_indices[2]];
        }

        if (rng < 96)
        {
            return list[_indices[3]];
        }

        return list[_indices[4]];
    }

    public void FillTeamWithKickers(MatchClubCache team)
    {
        _lineUp = GetLineUpForTeam(team);
        // Without a lineup the team is aborted as loser and the method returns; CalcMatch still
        // fills the other team.
        if (_lineUp == null)
        {
            Debug.LogError("Lineup not found for Club " + team.Club.Name + "|" + team.Club.Coach.PlayingTechnique +
                           "| isPlayer: " + team.Club.Coach.IsPlayer);
            foreach (var k in team.Club.Kickers)
            {
                Debug.Log(k.Position + "|" + k.newPosition);
            }

            AbortMatch(team);
            return;
        }

        // First assign goalkeeper because he is not variable
        if (_lineUp.Goalkeeper.Key == null)
        {
            // A lineup without a goalkeeper also aborts the match as a loss for this team.
            AbortMatch(team);
            return;
        }

        team.Goalkeeper =
            _lineUp.Goalkeeper.Key.MatchKicker.PrepareForMatch(true, Kicker.NewPositions.GK, standing);

        // Now fill defense, midfield, offense
        var allLineupParts = _lineUp.GetAllLists();
        // Lists 0 to 2 go to defense, 3 to 11 to midfield and 12 to 14 to offense, each kicker
        // keyed by ID with the position value i + 2, so i = 0 becomes value 2.
        for (var i = 0; i < 15; i++)
        {
            for (var j = 0; j < allLineupParts[i].Count; j++)
            {
                if (allLineupParts[i][j].Key != null)
                {
                    if (i < 3)
                    {
                        // i is always kickers.playedPos.number - 1, see GenLineupFromKickers in LineUpData
                        team.Defense[allLineupParts[i][j].Key.ID] = allLineupParts[i][j].Key.MatchKicker
                            .PrepareForMatch(true, (Kicker.NewPositions)(i + 2), standing);
                    }
                    else if (i < 12)
                    {
                        team.Midfield[allLineupParts[i][j].Key.ID] = allLineupParts[i][j].Key.MatchKicker
                            .PrepareForMatch(true, (Kicker.NewPositions)(i + 2), standing);
                    }
                    else if (i < 15)
                    {
                        team.Offense[allLineupParts[i][j].Key.ID] = allLineupParts[i][j].Key.MatchKicker
                            .PrepareForMatch(true, (Kicker.NewPositions)(i + 2), standing);
                    }
                }
            }
        }

        // Fill Subs
        foreach (var s in _lineUp.Bench)
        {
            if (s.Key != null)
            {
                // A kicker listed twice on the bench is only added once.
                if (!team.Bench.ContainsKey(s.Key.ID))
                {
                    team.Bench.Add(s.Key.ID, s.Key.MatchKicker.PrepareForMatch(false, Kicker.NewPositions.None, standing));
                }
            }
        }

        // Only the user's club gets a strength bonus from the user settings; every other side
        // starts with 0.
        if (team.Club == GameManager.Instance.GetClubOfCurrentUser())
        {
            team.SetCurrentLineUpStrength((int)GameManager.Instance.GetCurrentUser().userSettings.BonusStrengthTeamEffort);
        }
        else
        {
            team.SetCurrentLineUpStrength(0);
        }

        team.createMatchKicker();

        // If club couldn't fill at least 7 positions with a kicker the match should be aborted.
        if (team.GetLineUpCount() < 7)
        {
            AbortMatch(team);
        }
    }

    /// <summary>
    /// Match minutes end early only through the abort flag; the optional stadium overrides the
    /// first club's own stadium for the pitch injury check.
    /// </summary>
    public MatchData CalcMatch(TrainingManager2 TMgr2, TrainingCampManager TMgr, TransferSystem TransferSys,
        CoreData data, CalendarManager calMan, MatchData matchdata, Club theuserClub, InjuryManager injMan, MatchDayData mDayData, MatchManager matchMgr,
        StadiumSpace.Stadium stadion = null)
    {
        // All fields used by the rolls are set before any minute runs; standing must be assigned
        // before IsRelegationMatch, which reads it.
        severityProbabilities = _matchKeyValues.ReturnInjuryGroupSeverityProbabilites();
        userClub = theuserClub;
        injuryManager = injMan;
        MatchMgr = matchMgr;
        matchDayData = mDayData;
        standing = matchdata;
        home = standing.MatchTeams[0];
        away = standing.MatchTeams[1];
        currentMinute = 0;
        isMatchAborted = false;

        var IsRelegation = IsRelegationMatch();
        if (stadion == null)
        {
            site = matchdata.Clubs[0].Stadium;
        }
        else
        {
            site = stadion;
        }

        // Home is filled before away, so when both abort the away abort decides the goals.
        FillTeamWithKickers(home);
        FillTeamWithKickers(away);

        // Calculation per minute 90 times + 30 times for overtime if needed for a win
        // Dice & Dice outcome based Engine
        for (var i = 1; i <= 90; i++)
        {
            // An abort stops the loop before the next minute.
            if (!isMatchAborted)
            {
                CalculateMinute();
            }
            else
            {
                Debug.Log("Match Aborted. Minute Calculation stopped");
                break;
            }
        }

        // Overtime is played when a winner is required but the score is level, or when a
        // relegation result is not valid; an aborted match never gets overtime.
        if ((!standing.IsDrawAllowed && standing.Winner == null) || (IsRelegation && !IsRelegationMatchResultValid()))
        {
            if (!standing.MatchAbort.Key)
            {
                for (var i = 1; i <= 30; i++)
                {
                    CalculateMinute();
                }

                // if no winner after overtime, set 1 goal more for home team
                if ((!standing.IsDrawAllowed && standing.Winner == null) ||
                    (IsRelegation && !IsRelegationMatchResultValid()))
                {
                    // Example: 2-2 after overtime sets home goals to 3, so home wins 3-2.
                    if (!standing.MatchAbort.Key)
                    {
                        // hack to switch winner
                        standing.Goals[0] = standing.Goals[1] + 1;
                    }
                }
            }
        }

        // Training teh players that played
        TMgr2.TrainMatchKickers(home, userClub, standing.MatchAbort);
        // Training receives the abort state, so aborted matches can be handled there.
        TMgr2.TrainMatchKickers(away, userClub, standing.MatchAbort);

        // update MarketWorth for all played kicker
        foreach (var k in home.MatchKickers.Values)
        {
            // Only kickers who are in MatchKickers get their market worth recomputed.
            k.Kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(k.Kicker, home.Club, true);
        }

        foreach (var k in away.MatchKickers.Values)
        {
            k.Kicker.MarketWorth = KickerCalculator.CalculateKickerMarketworth(k.Kicker, away.Club, true);
        }

        // writing match stats to the kickers
        var allMatchTeams = standing.MatchTeams;
        // The team index doubles as MatchData.Side when the points of that side are read.
        for (int team = 0, teamsSize = allMatchTeams.Length; team < teamsSize; team++)
        {
            foreach (var k in allMatchTeams[team].MatchKickers.Values)
            {
                if (k.playedTime > 15 && k.currentRating == 0)
                {
                    Debug.Log("<color=red> beschissen </color>");
                }

                // League points are written only for kickers who played at least one minute; stats
                // are written for every match kicker either way.
                if (k.playedTime > 0 && !IsRelegation &&
                    IsLeagueMatch()) //Not relegation, as only SeasonLeaguePoints are to be increased
                {
                    // if the match is a league match outside relegation
                    // add the points of the kicker's side.
                    k.Stats.LeaguePoints = standing.GetPoints((MatchData.Side)team);
                }

                k.Kicker.Statistics.UpdateKickerStatsPerLeague((int)standing.LeagueID, k.Stats);
            }
        }

        // side positions
        TMgr2.SidePositionTraining.TrainKickersAfterMatch(allMatchTeams);

        //Check Club Contracts after match, it they match
        if (home.Club == userClub || away.Club == userClub)
        {
            // Contract checks run only when the user's club took part in this match.
            Debug.LogWarning("Match Auto Calc 01");

            TransferSys.ContractHandler.CheckClubKickersForAutomaticContractRenewalAfterMatch(userClub);
        }

        return standing;
    }

    private LineUp GetLineUpForTeam(MatchClubCache team)
    {
        // The user's club uses match-day data when present; otherwise the coach's selected lineup,
        // and a missing one throws out of CalcMatch.
        if (team.Club == userClub)
        {
            // is user a matchday coach?
            if (matchDayData == null)
            {
                if (userClub.Coach.PlayStyle.SelectedLineUp != null)
                {
                    return userClub.Coach.PlayStyle.SelectedLineUp;
                }

                throw new Exception("Coach of Club of User has no Selected Lineup, fix this.");
            }

            // is user a matchday coach?
            if (matchDayData.UserLineUp != null)
            {
                // When the user is a match-day coach, his chosen lineup wins over the coach's
                // stored one.
                return matchDayData.UserLineUp;
            }

            // With match-day data present but no user line-up, this may return null, which
            // FillTeamWithKickers treats as a forfeit of this team.
            return userClub.Coach.PlayStyle.SelectedLineUp;
        }

        // or is matchday coach
        if (matchDayData != null && matchDayData.EnemyLineUp != null)
        {
            // Any side that is not the user's club takes the match-day enemy lineup when one
            // exists.
            return matchDayData.EnemyLineUp;
        }

        // Otherwise the lineup is built from the club's play style.
        return KIHelper.GetRandomPlayStyleBasedLineUp(team.Club);
    }

    /// <summary>
    /// Checks whether given match is a relegation match or not.
    /// </summary>
    /// <returns></returns>
    private bool IsRelegationMatch()
    {
        // get the date stored in cal dates that is used in the automatic calc
        var day = GameManager.Instance.Calendar.GetCalDateOfMatchDayIndex(
            standing.MatchDayIndex,
            EventDefinitions.Season.MatchRelegation
        );

        // if there is one, check if the ruleset has a list of relagation matches for the league
        if (day != null)
        {
            // A competition that is not an ILeague never counts as a relegation match.
            var league = standing.Competition as LeaguesV2.ILeague;
            if (league != null)
            {
                var relgMatches = league.GetRelegationMatchesOnMatchDay(day.ToDateTime());

                if (relgMatches.Count > 0) // assume if the list of relegation matches for this league is empty, it's not a relegation match
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks whether given match is a league match or not.
    /// </summary>
    /// <returns></returns>
    private bool IsLeagueMatch()
    {
        // Only LeagueID values above EighthLeague count as league matches for points.
        if (standing.LeagueID > RulesStore.LeagueID.EighthLeague) // This could also be done again with a league ruleset, see IsRelegationMatch
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks whether given relegation match result is valid or not.
    /// </summary>
    /// <returns></returns>
    private bool IsRelegationMatchResultValid()
    {
        // The check uses the ruleset of the first club's current league for the whole match.
        if (standing.Clubs[0].CurrentLeague.Ruleset.Finalizer.IsRelegationResultValid(standing))
        {
            return true;
        }

        return false;
    }
}
