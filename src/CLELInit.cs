/*
 * Builds the Champions League and Europa League entry lists for a new season by walking the nation
 * ranking and placing each nation's ranked clubs into group stages, qualifying paths or qualifying
 * rounds. SetLastChampions must run first, because ComputeParticipants reads both last champions
 * and their nations. GatherPotentialClubs then fills the lists in order: it resets the flags,
 * fills each nation's entries, adds the last champions who did not qualify through their league,
 * and only then sorts the collected LeagueWay and ChampionsWay clubs into rounds. The three flags
 * carry over between nations within one gather, so a nation's placement can depend on nations
 * ranked above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Holds the selection state for one CLEL instance and writes its results into that instance's
/// cLeague, eLeague, ChampionsWay and LeagueWay collections.
/// </summary>
public class CLELInit {
    CLEL main;
    Club LastCLChampion;
    Club LastELChampion;
    /// <summary>
    /// GatherPotentialClubs resets only the flags, so this list, BestClubs and AllCountries keep
    /// the entries added by earlier calls.
    /// </summary>
    public List<string> BestClubsNames;
    List<Club> BestClubs;
    public List<string> AllCountries;
    /// <summary>
    /// Set while a nation's clubs are placed, when the last CL champion takes one of that nation's
    /// league CL places; it decides whether the group-stage spot goes to the top LeagueWay or
    /// ChampionsWay club.
    /// </summary>
    bool CLChampQualifiedThroughLeague = false;
    bool ELChampQualifiedThroughLeague = false;
    /// <summary>
    /// Becomes true at most once per gather, when one nation gives up a CL place; from then on the
    /// nation ranked 12th gets one extra CL slot.
    /// </summary>
    bool FreeCLSpot = false;
    public CLELInit(CLEL clel)
    {
        main = clel;
        ResetControlBools();
        BestClubsNames = new List<string>();
        BestClubs = new List<Club>();
        AllCountries = new List<string>();
    }

    #region Public Methods 
    /// <summary>
    /// Must run before GatherPotentialClubs, because ComputeParticipants reads both champions'
    /// Nation without a null check.
    /// </summary>
    public void SetLastChampions(CoreData Data)
    {
        // On the first turn there are no results yet, so both champions are taken from fixed
        // league positions in fixed countries.
        if(GameManager.Instance.Data.Counts.Turns == 0)
        {
            LastCLChampion = Data.Countries[159].leagues[0].GetClub(1);
            LastELChampion = Data.Countries[41].leagues[0].GetClub(1);
            LastCLChampion = Data.Countries[34].leagues[0].GetClub(10);
            LastELChampion = Data.Countries[34].leagues[0].GetClub(11);
            return;
        }

        // Covers later turns where either competition has no entries; the same fixed positions are
        // used.
        if (main.cLeague.Count == 0 || main.eLeague.Count == 0)
        {
            LastCLChampion = Data.Countries[159].leagues[0].GetClub(1);
            LastELChampion = Data.Countries[41].leagues[0].GetClub(1);
            LastCLChampion = Data.Countries[34].leagues[0].GetClub(10);
            LastELChampion = Data.Countries[34].leagues[0].GetClub(11);
            return;
        }

        // LINQ Single throws unless exactly one entry has the winner value, so each competition
        // must hold exactly one winner here.
        LastCLChampion = main.cLeague.Single(club => club.Value == Uefa.Progression.CL_Winner).Key;
        LastELChampion = main.eLeague.Single(club => club.Value == Uefa.Progression.EL_Winner).Key;
        return;
    }
    /// <summary>
    /// Order matters: the flags set while SetClubLists runs decide both which champions
    /// AddLastChampionsToGroupPhase adds and which path's top club SortCLListToQualiRounds moves to
    /// the group stage.
    /// </summary>
    public void GatherPotentialClubs(CoreData Data)
    {
        ResetControlBools();

        SetAllCountries(Data);
        SetClubLists(Data);

        AddLastChampionsToGroupPhase();
        SortCLListToQualiRounds(ELChampQualifiedThroughLeague, CLChampQualifiedThroughLeague);

        main.debugHelp.SetDebugLists(main.cLeague, main.eLeague, main.ChampionsWay, main.LeagueWay, main.LastCupWinnerGer, LastCLChampion, LastELChampion, CLChampQualifiedThroughLeague, ELChampQualifiedThroughLeague);
    }
    private void ResetControlBools()
    {
        FreeCLSpot = false;
        CLChampQualifiedThroughLeague = false;
        ELChampQualifiedThroughLeague = false;
    }
    public List<string> GetBestClubs()
    {
        return BestClubsNames;
    }
    public List<string> GetAllCountries()
    {
        return AllCountries;
    }
    #endregion
    private void SetAllCountries(CoreData Data)
    {
        foreach(KeyValuePair<int, Country> country in Data.Countries)
        {
            AllCountries.Add(country.Value.Name);
        }
    }
    #region Private Methods - Social Class 
    /// <summary>
    /// LeagueWay and ChampionsWay are filled in nation-rank order, so a club's position in them,
    /// and so its round, follows its nation's rank. Every score is reset to zero first, and only
    /// group-stage entries get pointsValues[2].
    /// </summary>
    private void SortCLListToQualiRounds(bool ELQual, bool CLQual)
    {
        int index = 1;

        foreach (Club club in main.LeagueWay)
        {
            club.UefaScore = new UefaPoints(0.0m);

            // The first five LeagueWay clubs get CL_N3 and the rest get CL_N2. If the last EL
            // champion qualified through its league, its own group-stage place is free, and the
            // first LeagueWay club takes it instead.
            if (index <= 5) 
            { 
                if(ELQual && index == 1)
                    {
                        main.cLeague.Add(club, Uefa.Progression.CL_GroupStage);
                        club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[2]);
                        Debug.Log("LeagueWay Pos." + index + " of Country: " + club.Nation.Name + " " + club.Name + " to GroupPhase. EL Champ is: " + LastELChampion.Name);
                    }
                    else
                    {
                        main.cLeague.Add(club, Uefa.Progression.CL_N3);
                    }
            }
            else { main.cLeague.Add(club, Uefa.Progression.CL_N2); }
            index++;

        }
        index = 1;

        foreach (Club club in main.ChampionsWay)
        {
            club.UefaScore = new UefaPoints(0.0m);

            // ChampionsWay positions 1–2 get CL_C4, 3–4 CL_C3, 5–7 CL_C2, 8–40 CL_C1 and the rest
            // CL_P1. If the last CL champion qualified through its league, position 1 moves up to
            // the group stage.
            if (index <= 2) 
            {
                if(CLQual && index == 1)
                    {
                        main.cLeague.Add(club, Uefa.Progression.CL_GroupStage);
                        club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[2]);
                        Debug.Log("ChampionWay Pos." + index + " of Country: " + club.Nation.Name + " " + club.Name + " to GroupPhase. CL Champ is: " + LastCLChampion.Name);
                    }
                else
                {
                    main.cLeague.Add(club, Uefa.Progression.CL_C4);
                }
            } 
            else if (index <= 4) { main.cLeague.Add(club, Uefa.Progression.CL_C3); }
            else if (index <= 7) { main.cLeague.Add(club, Uefa.Progression.CL_C2); }
            else if (index <= 40) { main.cLeague.Add(club, Uefa.Progression.CL_C1); }
            else { main.cLeague.Add(club, Uefa.Progression.CL_P1); }
            index++;
        }
    }
    /// <summary>
    /// UefaRank is the nation's 1-based ranking position; ComputeSeeding turns it into the four
    /// slot counts, read back in the order CL direct, CL total, EL direct, EL total.
    /// </summary>
    public void GetParticipants(List<Club> bestLeague, int CountryID, Country Nation, int UefaRank)
    {
        GameManager.uefa.ComputeSeeding(UefaRank);
        int[] seedValues = GameManager.uefa.GetSeedValues();

        ComputeParticipants(bestLeague, seedValues[0], seedValues[1], seedValues[2], seedValues[3], UefaRank, Nation);
    }
    /// <summary>
    /// Walks the ranked clubs, and each step uses the first branch that still has capacity. Example
    /// with CLDirect 2, CLimit 3, ELDirect 1, ELimit 2: slots is 5, clubs 0–1 go to the group
    /// stage, club 2 goes to ChampionsLeagueQualified, club 3 takes the EL group stage and club 4
    /// goes to EuropaLeagueQualified. CLimit falls by one on every step, so it also counts the CL
    /// places that are left.
    /// </summary>
    private void ComputeParticipants(List<Club> bestLeague, int CLDirect, int CLimit, int ELDirect, int ELimit, int UefaRank, Country Nation)
    {
        // ELCounter counts the EL places still open and is passed to EuropaLeagueQualified, so
        // earlier EL qualifiers see a larger value and can get a later round.
        int ELCounter = ELimit;
        int CLCounter = CLimit;
        Club cupWinner = main.GetCupWinner(Nation);

        bool belongingsAlreadySet = false;
        bool cupWinnerBelongings = false;

        // When the cup winner is a last champion, it is already placed through
        // AddLastChampionsToGroupPhase, so it must not take this nation's EL spot.
        if (cupWinner == LastCLChampion || cupWinner == LastELChampion) 
        {
            belongingsAlreadySet = true;
            string cl = (cupWinner == LastCLChampion) ? "CL Champ" : "";
            string el = (cupWinner == LastELChampion) ? "EL Champ" : "";
            Debug.Log("NationalCupWinner also is: " + cl + el);
        }

        // CLimit grows but CLDirect does not, so the extra place goes through
        // ChampionsLeagueQualified, where index 0 gets the group stage for this rank.
        if(FreeCLSpot && UefaRank == 12) { CLimit++; }

        if (Nation.ID == 92) {CLimit = 0; ELimit = 1; }

        // The loop bound can change inside the loop: it grows when a club is skipped, so the next
        // ranked club takes the place, and it shrinks when a place is given up or filled from
        // outside the list.
        int slots = CLimit + ELimit;
        for(int i = 0; i < slots; i++)
        {
            //Positionsänderung für CL,EL,or CupStarter
            if (Nation == LastCLChampion.Nation && Nation == LastELChampion.Nation && CLCounter == 4 && !FreeCLSpot) 
            {
                //Sonderregelung nur wenn es Gleichbelegung durch CL/EL-Champs gibt
                if (i > 2)
                {
                    // This runs only when both last champions come from this nation and its
                    // seeding gives four CL places, from the fourth club on. Because
                    // gleichbelegung can only be true when one of the flags is set, the condition
                    // below comes down to !gleichbelegung. The bestLeague[i + 1] check needs at
                    // least i + 2 ranked clubs.
                    bool gleichbelegung = false;
                    if (CLChampQualifiedThroughLeague || ELChampQualifiedThroughLeague)
                    {
                        if (bestLeague[i + 1] == LastCLChampion || bestLeague[i + 1] == LastELChampion)
                        { gleichbelegung = true; }
                    }
                    
                    if(!ELChampQualifiedThroughLeague && !CLChampQualifiedThroughLeague || !gleichbelegung)
                    {
                        // The place is taken from this nation's direct CL count. Example: CLDirect
                        // 4, CLimit 4 at i = 3 (CLDirect 1, CLimit 1): both become 0, so this
                        // fourth club falls through to the EL branches instead.
                        FreeCLSpot = true;

                        slots--;
                        CLDirect--;
                        CLimit--;
                    }
                }
            }

            if (CLDirect > 0)
            {
                if (bestLeague[i] == LastCLChampion) { CLChampQualifiedThroughLeague = true; }
                if (bestLeague[i] == LastELChampion) { ELChampQualifiedThroughLeague = true; }
                if (bestLeague[i] == cupWinner) { belongingsAlreadySet = true; }

                Club club = bestLeague[i];
                club.NationID = Nation.ID;
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[2]);
                main.cLeague.Add(club, Uefa.Progression.CL_GroupStage);
                CLDirect--;
            }
            else if (CLimit > 0)
            {
                // Sets the same flags as the direct branch, because a champion on a qualifying
                // path still holds one of this nation's league places.
                if (bestLeague[i] == LastCLChampion) { CLChampQualifiedThroughLeague = true; }
                if (bestLeague[i] == LastELChampion) { ELChampQualifiedThroughLeague = true; }
                if (bestLeague[i] == cupWinner) { belongingsAlreadySet = true; }
                ChampionsLeagueQualified(i, UefaRank, Nation, bestLeague[i]);
            }
            else if (ELDirect > 0)
            {
                // A last champion is already in the CL group stage. Raising slots without lowering
                // ELDirect lets the next ranked club have this EL place.
                if(bestLeague[i] == LastELChampion || bestLeague[i] == LastCLChampion) { slots++; }
                else if(Nation.ID == 34 || Nation.ID == 159 || Nation.ID == 66 || Nation.ID == 41 || Nation.ID == 46)
                {
                    // For these nations the cup winner gets the EL group place ahead of league
                    // position, and only once, as cupWinnerBelongings shows. If the cup winner
                    // comes from outside this position, slots shrinks so the total stays the same.
                    if(!belongingsAlreadySet && !cupWinnerBelongings) 
                    {
                        main.eLeague.Add(cupWinner, Uefa.Progression.EL_GroupStage);
                        cupWinner.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[8]);
                        if (bestLeague[i] != cupWinner) { slots--; }
                        ELDirect--;
                        cupWinnerBelongings = true;
                    }
                    if (bestLeague[i] != cupWinner)
                    {
                        main.eLeague.Add(bestLeague[i], Uefa.Progression.EL_GroupStage);
                        bestLeague[i].UefaScore = new UefaPoints(GameManager.uefa.pointsValues[8]);
                        ELDirect--; 
                    }
                }
                else
                {
                    main.eLeague.Add(bestLeague[i], Uefa.Progression.EL_GroupStage);
                    bestLeague[i].UefaScore = new UefaPoints(GameManager.uefa.pointsValues[8]);
                    ELDirect--;
                }
                ELCounter--;
            }
            else
            {
                // The cup winner and the champions are skipped here. ELCounter++ cancels the
                // decrement below, so the skip uses no EL place and the extra slot passes it to
                // the next club.
                if(bestLeague[i] != cupWinner && bestLeague[i] != LastELChampion && bestLeague[i] != LastCLChampion)
                {
                    EuropaLeagueQualified(UefaRank, ELCounter, bestLeague[i], Nation);
                }
                else { ELCounter++;  slots++; }
                ELCounter--;
            }

            // Only clubs handled in this loop are added; clubs that only lead to a skip are added
            // too, as the index is not moved back.
            BestClubs.Add(bestLeague[i]);
            BestClubsNames.Add(Nation.Name + " " + bestLeague[i].Name + " clubID: " + bestLeague[i].ID.ToString());
            CLimit--;

        }
    }
    /// <summary>
    /// Picks the EL round from the nation's rank and the remaining EL places; higher places go to
    /// later rounds. Example: rank 16 with ELimit 3 gives EL_Q3 and pointsValues[6], while ELimit 1
    /// gives EL_Q1 and pointsValues[4]. Ranks from 50 on, and EL_P1 in general, get zero points.
    /// </summary>
    private void EuropaLeagueQualified(int UefaRank, int ELimit, Club club, Country Nation)
    {
        if (UefaRank <= 5) 
        { 
            main.eLeague.Add(club, Uefa.Progression.EL_Q2);
            club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[5]);
        }
        else if (UefaRank <= 12) 
        { 
            if(ELimit > 1) 
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q3);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[6]);
            } 
            else 
            { 
                main.eLeague.Add(club, Uefa.Progression.EL_Q2);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[5]);
            }
        }
        else if (UefaRank <= 15) 
        { 
            if(ELimit > 2) 
            { 
                main.eLeague.Add(club, Uefa.Progression.EL_Q3);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[6]);
            } 
            else
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q2);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[5]);
            } 
        }

        else if (UefaRank <= 17) 
        {
            if (ELimit == 3)
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q3);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[6]);
            }
            else if(ELimit == 2) 
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q2);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[5]);
            }
            else
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q1);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[4]);
            }
                
        }
        else if (UefaRank <= 24) 
        {
            if (ELimit == 3)
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q2);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[5]);
            }
            else 
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q1);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[4]);
            }
                
        }
        else if (UefaRank <= 47) 
        { 
            main.eLeague.Add(club, Uefa.Progression.EL_Q1);
            club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[4]);
        }
        else if (UefaRank == 48)
        {
            if (ELimit >= 2) 
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q1);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[4]);
            }
            else 
            {
                main.eLeague.Add(club, Uefa.Progression.EL_P1);
                club.UefaScore = new UefaPoints(0);
            }
        }
        else if (UefaRank == 49)
        {
            if (ELimit == 3)
            {
                main.eLeague.Add(club, Uefa.Progression.EL_Q1);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[4]);
            }
            else 
            {
                main.eLeague.Add(club, Uefa.Progression.EL_P1);
                club.UefaScore = new UefaPoints(0);
            }
        }
        else 
        { 
            main.eLeague.Add(club, Uefa.Progression.EL_P1);
            club.UefaScore = new UefaPoints(0);
        }
    }
    /// <summary>
    /// Index is the club's position in its nation's ranking; index 0 is the league leader and goes
    /// on the champions path. Clubs are added here only to ChampionsWay or LeagueWay, and
    /// SortCLListToQualiRounds gives them their rounds later.
    /// </summary>
    private void ChampionsLeagueQualified(int Index, int UefaRank, Country Nation, Club club)
    {
        if(Index == 0)
        {
            if (FreeCLSpot && UefaRank == 12) 
            {
                main.cLeague.Add(club, Uefa.Progression.CL_GroupStage);
                club.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[2]);
            }
            else { main.ChampionsWay.Add(club); }
            
        }
        if(Index > 0)
        {
            // In the rank-12 nation that got the freed place, the leader takes the group stage, so
            // the runner-up takes its champions-path place.
            if(FreeCLSpot && UefaRank == 12 && Index == 1) { main.ChampionsWay.Add(club); }
            else { main.LeagueWay.Add(club); }
        }
    }
    /// <summary>
    /// Champions already placed through their league are skipped so they do not get a second entry;
    /// clubs added here get the group-stage points directly.
    /// </summary>
    private void AddLastChampionsToGroupPhase()
    {
        if(LastELChampion != null && !ELChampQualifiedThroughLeague) 
        { 
            BestClubs.Add(LastELChampion);
            BestClubsNames.Add(LastELChampion.Nation.Name + " " + LastELChampion.Name + " clubID: " + LastELChampion.ID.ToString() + " EL Winner ");
            main.cLeague.Add(LastELChampion, Uefa.Progression.CL_GroupStage); 
            LastELChampion.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[2]);
        }
        if (LastCLChampion != null && !CLChampQualifiedThroughLeague)
        {
            BestClubs.Add(LastCLChampion);
            BestClubsNames.Add(LastCLChampion.Nation.Name + " " + LastCLChampion.Name + " clubID: " + LastCLChampion.ID.ToString() + " CL Winner ");
            main.cLeague.Add(LastCLChampion, Uefa.Progression.CL_GroupStage); 
            LastCLChampion.UefaScore = new UefaPoints(GameManager.uefa.pointsValues[2]);
        }   
    }
    #endregion
    #region Private Methods - GameData
    /// <summary>
    /// Ranks are handed over 1-based, in NationRanking order, so each nation sees FreeCLSpot and
    /// the champion flags as left by the nations ranked above it.
    /// </summary>
    private void SetClubLists(CoreData Data)
    {
        for (int i = 1; i <= GameManager.uefa.NationRanking.Count; i++)
        {
            Country Country = GameManager.uefa.NationRanking[i-1];
            for (int l = 0; l < Data.Countries[Country.ID].leagues.Length; l++)
            {
                // Uses the first league that is a first league or a foreign league; break makes
                // sure each country is counted only once.
                if(Data.Countries[Country.ID].leagues[l].Type == RulesStore.LeagueID.FirstLeague || Data.Countries[Country.ID].leagues[l].Type == RulesStore.LeagueID.ForeignLeague)
                {
                    GetParticipants(Data.Countries[Country.ID].leagues[l].GetRankedClubs(), Data.Countries[Country.ID].ID, Data.Countries[Country.ID], i);
                    break;
                }
            }
        }
    }
    #endregion
}
