/*
 * Tracks coefficient points for clubs and associations. The constructor fills a fixed member list,
 * builds NationRanking from UefaPointArray.Dict, sorts it and zeroes the per-nation club counts,
 * in that order. GetNextProgressionStage gives a club's next stage after a tie; it returns the
 * same stage when the club is out. DeterminePointAward compares the old and new stage to pick club
 * points from pointsValues and association points from assocPointsValues. It splits the
 * association points across ClubsPerAssoc. ComputeSeeding turns a rank into four counts read back
 * through GetSeedValues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Uefa
{
    /// <summary>
    /// Member order matters: DeterminePointAward tests ranges such as CL_C1..CL_N4 and
    /// EL_GroupStage..EL_Finale with &gt;= and &lt;=, so inserting or moving a member changes which
    /// stages those ranges cover.
    /// </summary>
    public enum Progression
    {
        None,
        // Stage Ranking Qualifaction Models
        EL_P1,
        EL_Q1,
        EL_Q2,
        EL_Q3,
        EL_Q4,
        EL_C2,
        EL_C3,
        EL_C4,
        EL_GroupStage,
        EL_CLRo32,
        EL_Ro32,
        EL_Ro16,
        EL_Ro8,
        EL_Semi,
        EL_Mfor3rd,
        EL_Finale,
        EL_3rd,
        EL_Winner,
        CL_P1,
        CL_P2,
        CL_C1,
        CL_C2,
        CL_C3,
        CL_C4,
        CL_N2,
        CL_N3,
        CL_N4,
        CL_GroupStage,
        CL_KO_Pause,
        CL_Ro16,
        CL_Ro8,
        CL_Semi,
        CL_Mfor3rd,
        CL_Finale,
        CL_3rd,
        CL_Winner
    }

    /// <summary>
    /// Each member's ordinal is its index into pointsValues, so the two must stay in the same order
    /// and length.
    /// </summary>
    public enum Points
    {
        // Points By Stage Ranking Qualifaction Models
        CLQ1,
        CLQ2,
        CLGroupStage,
        CLRo16,
        ELQ1,
        ELQ2,
        ELQ3,
        ELQ4,
        ELGroupStage,
        GSWin,
        GSDraw,
        CLEL421
    }

    /// <summary>
    /// Each member's ordinal is its index into assocPointsValues; keep the order aligned with that
    /// array.
    /// </summary>
    public enum PointsAssoc
    {
        // Association Points
        CLELWin,
        CLELDraw,
        CLELQualiWin,
        CLELQualiDraw,
        CLGS,
        CLRo16,
        CLEL421
    }


    public List<int> Countries; // List of country indexes in Data.Country[] currently participating in the UEFA system
    public List<Country> NationRanking;
    public List<Club> ClubRanking;
    /// <summary>
    /// Divisor for association points in DeterminePointAward; every ranked nation starts at 0, so a
    /// club's nation needs a nonzero count before its points are awarded, as decimal division by
    /// zero throws.
    /// </summary>
    public Dictionary<Country, int> ClubsPerAssoc;
    /// <summary>
    /// Stays null until ComputeSeeding runs, so GetSeedValues returns null before then.
    /// </summary>
    int[] SeedValues;


    public void OnSeasonStart()
    {
        // Rotate Coeffecients and update UefaPoints per season

        RotateCountryScore();
    }

    /// <summary>
    /// Passes 0 to SeasonRotation, whereas EndOfSeason calls it with no argument.
    /// </summary>
    public void RotateCountryScore()
    {
        foreach (var country in NationRanking)
        {
            country.UefaScore.SeasonRotation(0);
        }
    }

    /// <summary>
    /// Guards DeterminePointAward, whose stage comparisons assume newProgress is a real stage.
    /// </summary>
    private void CheckProgression(Progression Progress)
    {
        if (Progress == Progression.None) { throw new Exception("new Progression should never be set to None."); }
    }


    /// <summary>
    /// Each stage block below assigns uefaPointAward rather than adding to it, so at most the last
    /// matching block decides the club award. Elimination is recognised by newProgress ==
    /// oldProgress, matching GetNextProgressionStage's loss default. Returns only the club award;
    /// the association share is applied to the nation here as a side effect.
    /// </summary>
    public decimal DeterminePointAward(ContestStatistics CLStats, Club club, Progression oldProgress, Progression newProgress)
    {
        CheckProgression(newProgress);
        var uefaPointAward = 0m;
        var nationalPointAward = 0m;
        // Read before any award is applied; only the Europa League group-stage exit case uses it.
        var currentPoints = club.UefaScore.GetPointsOfSeason();
        // Qualifying rounds: 1 per win and 0.5 per draw, so 2 wins and 1 draw give 2.5 association
        // points.
        if ((oldProgress >= Progression.CL_C1 && oldProgress <= Progression.CL_N4) ||
            (oldProgress >= Progression.EL_Q1 && oldProgress <= Progression.EL_C4))
        {
            // assoc points awarded
            nationalPointAward = CLStats.GetStandings(club).Wins * assocPointsValues[(int)PointsAssoc.CLELQualiWin]
                                + CLStats.GetStandings(club).Draws * assocPointsValues[(int)PointsAssoc.CLELQualiDraw];
        }

        // Group stage and knockout rounds: 2 per win and 1 per draw. This replaces any qualifying
        // value, since the ranges don't overlap.
        if ((oldProgress >= Progression.CL_GroupStage && oldProgress <= Progression.CL_Finale) ||
            (oldProgress >= Progression.EL_GroupStage && oldProgress <= Progression.EL_Finale))
        {
            // assoc points awarded
            nationalPointAward = CLStats.GetStandings(club).Wins * assocPointsValues[(int)PointsAssoc.CLELWin]
                                + CLStats.GetStandings(club).Draws * assocPointsValues[(int)PointsAssoc.CLELDraw];
        }

        // A first-round loser moving to EL_C2 is not counted as eliminated, so the log below
        // reports it as still in competition.
        if (oldProgress == Progression.CL_C1 && newProgress == Progression.EL_C2)
        {
            uefaPointAward = pointsValues[(int)Points.CLQ1];
        }

        // These Europa League cases award a fixed amount only when the club stays on its stage,
        // i.e. was knocked out there.
        if ((oldProgress == Progression.EL_Q1 && newProgress == oldProgress))
        {
            uefaPointAward = pointsValues[(int)Points.ELQ1];
        }

        if ((oldProgress == Progression.EL_Q2 && newProgress == oldProgress) ||
            (oldProgress == Progression.EL_C2 && newProgress == oldProgress))
        {
            uefaPointAward = pointsValues[(int)Points.ELQ2];
        }

        if ((oldProgress == Progression.CL_C2 && newProgress == Progression.EL_C3)
            || (oldProgress == Progression.CL_N2 && newProgress == Progression.EL_Q3))
        {
            uefaPointAward = pointsValues[(int)Points.CLQ2];
        }

        if ((oldProgress == Progression.EL_Q3 && newProgress == oldProgress)
            || (oldProgress == Progression.EL_C3 && newProgress == oldProgress))
        {
            uefaPointAward = pointsValues[(int)Points.ELQ3];
        }


        if ((oldProgress == Progression.EL_Q4 && newProgress == oldProgress)
            || (oldProgress == Progression.EL_C4 && newProgress == oldProgress))
        {
            uefaPointAward = pointsValues[(int)Points.ELQ4];
        }

        // Advancing from the Europa League group gives 1 per draw plus 2 per win with no base: 3
        // wins and 2 draws give 8.
        if (oldProgress == Progression.EL_GroupStage
            && newProgress == Progression.EL_Ro32) // proceed to EL_Ro32
        {
            // award win draw points
            uefaPointAward = CLStats.GetStandings(club).Draws * pointsValues[(int)Points.GSDraw]
                                + CLStats.GetStandings(club).Wins * pointsValues[(int)Points.GSWin];
        }

        // A group-stage exit gets the larger of the season's existing points plus the match
        // points, or the 2-point floor. With 0.5 existing, 1 win and 1 draw that is 3.5; with no
        // results it is 2. Both awards take that value.
        if (oldProgress == Progression.EL_GroupStage
            && newProgress == oldProgress) // ELGroupStageDrop
        {
            // award win draw points
            var awards = currentPoints
                            + CLStats.GetStandings(club).Draws * pointsValues[(int)Points.GSDraw]
                            + CLStats.GetStandings(club).Wins * pointsValues[(int)Points.GSWin];

            uefaPointAward = awards > pointsValues[(int)Points.ELGroupStage] ? awards : pointsValues[(int)Points.ELGroupStage];
            nationalPointAward = awards > pointsValues[(int)Points.ELGroupStage] ? awards : pointsValues[(int)Points.ELGroupStage];
        }

        // Not tied to newProgress, so both a group winner and a loser moved to EL_CLRo32 get 4
        // plus match points: 3 wins and 1 draw give 4 + 1 + 6 = 11.
        if (oldProgress == Progression.CL_GroupStage)
        {
            nationalPointAward = nationalPointAward + assocPointsValues[(int)PointsAssoc.CLGS];
            uefaPointAward = pointsValues[(int)Points.CLGroupStage]
                                + CLStats.GetStandings(club).Draws * pointsValues[(int)Points.GSDraw]
                                + CLStats.GetStandings(club).Wins * pointsValues[(int)Points.GSWin];
        }

        if (oldProgress == Progression.CL_Ro16)
        {
            nationalPointAward = nationalPointAward + assocPointsValues[(int)PointsAssoc.CLRo16];
            uefaPointAward = pointsValues[(int)Points.CLRo16]
                                + CLStats.GetStandings(club).Draws * pointsValues[(int)Points.GSDraw]
                                + CLStats.GetStandings(club).Wins * pointsValues[(int)Points.GSWin];
        }

        // Each of these three rounds adds the same single bonus point, on top of the match points
        // for the stage.
        if (oldProgress == Progression.CL_Ro8 || oldProgress == Progression.CL_Semi || oldProgress == Progression.CL_Finale)
        {
            nationalPointAward = nationalPointAward + assocPointsValues[(int)PointsAssoc.CLEL421];
            uefaPointAward = pointsValues[(int)Points.CLEL421]
                                + CLStats.GetStandings(club).Draws * pointsValues[(int)Points.GSDraw]
                                + CLStats.GetStandings(club).Wins * pointsValues[(int)Points.GSWin];
        }

        if (oldProgress == Progression.EL_Ro8 || oldProgress == Progression.EL_Semi || oldProgress == Progression.EL_Finale)
        {
            nationalPointAward = nationalPointAward + assocPointsValues[(int)PointsAssoc.CLEL421];
            uefaPointAward = pointsValues[(int)Points.CLEL421]
                                + CLStats.GetStandings(club).Draws * pointsValues[(int)Points.GSDraw]
                                + CLStats.GetStandings(club).Wins * pointsValues[(int)Points.GSWin];
        }

        // Only logging; the branch chosen here has no effect on the returned award.
        if (uefaPointAward > 0m && newProgress == oldProgress)
        {
            Debug.Log("Uefa Club Coefficient for " + club.Name + " playing in " + newProgress + " AWARDED FOR being eliminated in " + oldProgress + " WITH " + uefaPointAward);
        }
        else if (uefaPointAward > 0m && newProgress != oldProgress)
        {
            Debug.Log("Uefa Club Coefficient for " + club.Name + " played in " + oldProgress + " not increased. Club still in Competition.");
        }
        else if (uefaPointAward == 0m && newProgress == oldProgress)
        {
            Debug.Log("Uefa Club Coefficient for " + club.Name + " played in " + oldProgress + " not increased. Club dropped out of Competition. UPoints[" + club.UefaScore.GetPointsOfSeason() + "]");
        }
        else
        {
            Debug.Log("Uefa Club Coefficient for " + club.Name + " played in " + oldProgress + " not increased. Club not in Qualification Round.");
        }



        // CL_P1, CL_P2, EL_P1 and None fall outside both ranges, so clubs there add nothing to
        // their nation's score.
        if ((oldProgress >= Progression.CL_C1 && oldProgress <= Progression.CL_Winner) ||
            (oldProgress >= Progression.EL_Q1 && oldProgress <= Progression.EL_Winner))
        {
            // Splits the award among the nation's clubs and rounds to 3 places with
            // decimal.Round's default banker's rounding: 11 over 3 clubs gives 3.667. A nation
            // missing from ClubsPerAssoc throws KeyNotFoundException.
            var nationalPoints = decimal.Round(nationalPointAward / ClubsPerAssoc[club.Nation], 3);
            club.Nation.UefaScore.Add(nationalPoints);
            if (nationalPointAward > 0m)
                Debug.Log("Uefa Nation Coefficient for " + club.Nation.Name + " increased by " + nationalPoints + " Wins[" + CLStats.GetStandings(club).Wins + "] Draws[" + CLStats.GetStandings(club).Draws + "] of Club " + club.Name + " [" + nationalPointAward + "/" + ClubsPerAssoc[club.Nation] + "] to " + club.Nation.UefaScore.GetPointsOfSeason());
        }

        return uefaPointAward;
    }

    public void InitializeClubsPerAssociation()
    {
        ClubsPerAssoc = new Dictionary<Country, int>();
        foreach (var nation in NationRanking)
        {
            ClubsPerAssoc.Add(nation, 0);
        }
    }

    /// <summary>
    /// Winners follow the bracket forward, and the default throws for stages with nothing after
    /// them, such as the winners and 3rd places. Losers of Champions League qualifiers drop into a
    /// matching Europa League stage, and semi-final losers go to a 3rd-place match. Any other loss
    /// returns the input stage unchanged, which is how callers detect elimination.
    /// </summary>
    public Uefa.Progression GetNextProgressionStage(Progression progress, bool won = true)
    {
        if (won)
        {
            switch (progress)
            {
                case Progression.EL_CLRo32:
                    return Progression.EL_Ro16;
                case Progression.EL_Ro32:
                    return Progression.EL_Ro16;
                case Progression.EL_Ro16:
                    return Progression.EL_Ro8;

                case Progression.EL_Ro8:
                    return Progression.EL_Semi;
                case Progression.EL_Semi:
                    return Progression.EL_Finale;
                case Progression.EL_Mfor3rd:
                    return Progression.EL_3rd;
                case Progression.EL_Finale:
                    return Progression.EL_Winner;


                case Progression.CL_KO_Pause:
                    return Progression.CL_Ro16;
                case Progression.CL_Ro16:
                    return Progression.CL_Ro8;
                case Progression.CL_Ro8:
                    return Progression.CL_Semi;
                case Progression.CL_Semi:
                    return Progression.CL_Finale;
                case Progression.CL_Mfor3rd:
                    return Progression.CL_3rd;
                case Progression.CL_Finale:
                    return Progression.CL_Winner;

                case Progression.CL_GroupStage:
                    return Progression.CL_KO_Pause;

                case Progression.EL_GroupStage:
                    return Progression.EL_Ro32;

                case Progression.EL_P1:
                    return Progression.EL_Q1;
                case Progression.EL_Q1:
                    return Progression.EL_Q2;
                case Progression.EL_Q2:
                    return Progression.EL_Q3;
                case Progression.EL_Q3:
                    return Progression.EL_Q4;
                case Progression.EL_Q4:
                    return Progression.EL_GroupStage;
                case Progression.EL_C2:
                    return Progression.EL_C3;
                case Progression.EL_C3:
                    return Progression.EL_C4;
                case Progression.EL_C4:
                    return Progression.EL_GroupStage;
                case Progression.CL_P1:
                    return Progression.CL_P2;
                case Progression.CL_P2:
                    return Progression.CL_C1;
                case Progression.CL_C1:
                    return Progression.CL_C2;
                case Progression.CL_C2:
                    return Progression.CL_C3;
                case Progression.CL_C3:
                    return Progression.CL_C4;
                case Progression.CL_C4:
                    return Progression.CL_GroupStage;
                case Progression.CL_N2:
                    return Progression.CL_N3;
                case Progression.CL_N3:
                    return Progression.CL_N4;
                case Progression.CL_N4:
                    return Progression.CL_GroupStage;


                default:
                    throw new Exception("Progression could not be updated. There is no further Stage for the Winner.");
            }
        }
        else
        {
            switch (progress)
            {
                case Progression.CL_P1:
                    return Progression.EL_C2;
                case Progression.CL_P2:
                    return Progression.EL_C2;
                case Progression.CL_C1:
                    return Progression.EL_C2;
                case Progression.CL_C2:
                    return Progression.EL_C3;
                case Progression.CL_C3:
                    return Progression.EL_C4;
                case Progression.CL_C4:
                    return Progression.EL_GroupStage;
                case Progression.CL_N2:
                    return Progression.EL_Q3;
                case Progression.CL_N3:
                    return Progression.EL_GroupStage;
                case Progression.CL_N4:
                    return Progression.EL_GroupStage;

                // CL GroupStage Losers advance to EuropaLeague KO Round of 32
                case Progression.CL_GroupStage:
                    return Progression.EL_CLRo32;



                // Returns CL_Ro16 whether or not the club won.
                case Progression.CL_KO_Pause:
                    return Progression.CL_Ro16;
                case Progression.CL_Semi:
                    return Progression.CL_Mfor3rd;
                case Progression.EL_Semi:
                    return Progression.EL_Mfor3rd;

                default:
                    Debug.Log("Team dropped out of Competition.");
                    return progress;
            }
        }

    }

    /// <summary>
    /// NationRanking must exist before InitializeClubsPerAssociation keys the dictionary by its
    /// nations, so this call order is required.
    /// </summary>
    public Uefa(CoreData Data)
    {
        FillUefaMemberList();
        InitialUefaPoints(Data, UefaPointArray.Dict);
        InitializeClubsPerAssociation();
    }

    public int[] GetSeedValues()
    {
        return SeedValues;
    }

    /// <summary>
    /// Starts from 0,1,0,1 and raises counts by rank bands. Rank 8 gives E1=1, E2=2, C1=1, C2=3;
    /// rank 53 gives 0,1,0,2; rank 60 keeps 0,1,0,1. Values are stored in the order E1, E2, C1, C2.
    /// </summary>
    public void ComputeSeeding(int UefaRank)
    {
        int E1, E2, C1, C2;

        E1 = C1 = 0;
        E2 = C2 = 1;

        if (UefaRank <= 4)
        {
            E1 = 4;
            E2 = 4;
        }
        else if (UefaRank <= 6)
        {
            E1 = 2;
            E2 = 3;
        }
        else if (UefaRank <= 10)
        {
            E1 = 1;
            E2 = 2;
        }
        else if (UefaRank <= 15)
        {
            E2 = 2;
        }

        if (UefaRank <= 5)
        {
            C1 = 2;
        }
        else if (UefaRank <= 12)
        {
            C1 = 1;
        }


        if (UefaRank <= 51)
        {
            C2 = 3;
        }
        else if (UefaRank <= 54)
        {
            C2 = 2;
        }

        SeedValues = new int[4];

        SeedValues[0] = E1;
        SeedValues[1] = E2;
        SeedValues[2] = C1;
        SeedValues[3] = C2;
    }
    /// <summary>
    /// Indexed by Points ordinals: CLQ1 0.5, CLQ2 1, CLGroupStage 4, CLRo16 5, ELQ1 0.25 and so on
    /// through CLEL421 1.
    /// </summary>
    public decimal[] pointsValues = new decimal[]
    {
        .5m,
        1m,
        4m,
        5m,
        .25m,
        .5m,
        1m,
        1.5m,
        2m,
        2m,
        1m,
        1m
    };

    /// <summary>
    /// Indexed by PointsAssoc ordinals: CLELWin 2, CLELDraw 1, CLELQualiWin 1, CLELQualiDraw 0.5,
    /// CLGS 4, CLRo16 5, CLEL421 1.
    /// </summary>
    public decimal[] assocPointsValues = new decimal[]
    {
        2m,
        1m,
        1m,
        .5m,
        4m,
        5m,
        1m
    };

    public void twentyPercentRule()
    {
    }

    private void AccumulateCountryPoints()
    {
    }

    /// <summary>
    /// Each dictionary key is an index into Data.Countries. The value array is passed to UefaPoints
    /// in reverse order, element 4 first and element 0 last. Sorting with UefaPoints.Compare sets
    /// the ranking order, and a country index missing from Data.Countries throws.
    /// </summary>
    private void InitialUefaPoints(CoreData Data, Dictionary<int, decimal[]> uP)
    {
        NationRanking = new List<Country>();
        foreach (var nation in uP)
        {
            Data.Countries[nation.Key].UefaScore = new UefaPoints(
                    nation.Value[4],
                    nation.Value[3],
                    nation.Value[2],
                    nation.Value[1],
                    nation.Value[0]
                );
            NationRanking.Add(Data.Countries[nation.Key]);
        }

        NationRanking.Sort(UefaPoints.Compare);
    }

    public void EndOfSeason()
    {
        foreach (var country in NationRanking)
            country.UefaScore.SeasonRotation();
    }

    /// <summary>
    /// A fixed list of 55 indexes into the country data. NationRanking is built from the keys of
    /// the points dictionary, not from this list.
    /// </summary>
    private void FillUefaMemberList()
    {
       Countries = new List<int> {
            159,
            34,
            41,
            66,
            46,
            140,
            137,
            186,
            18,
            184,
            119,
            126,
            52,
            179,
            148,
            83,
            33,
            198,
            65,
            136,
            139,
            12,
            149,
            197,
            147,
            27,
            125,
            75,
            156,
            157,
            92,
            151,
            64,
            108,
            187,
            5,
            105,
            45,
            63,
            23,
            89,
            43,
            93,
            111,
            49,
            11,
            100,
            94,
            123,
            196,
            192,
            109,
            7,
            143,
            79,
        };
    }
}
