/*
 * Builds made-up title histories, once, for the clubs keyed in EternalData, when the single
 * instance is first requested. The clubs are sorted by eternal ranking, and rank-based weights
 * divide fixed totals among them: national titles and cups per country for five countries, and the
 * CupProps totals for the remaining competitions. A club goes into euWithWins only if it has a
 * nonzero share in either split. Its entry holds the national results followed by CupProps entries
 * 2 to 4. The field initialisers call GameManager, so GameManager must be ready before first
 * access.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DorlaRen.Math;
using UnityEngine;

public class FakeRecords
{
    private static FakeRecords _instance;

    private Dictionary<int, Club> clubs;
    private List<Club> allClubs;

    private List<Club> euClubs = new();
    public Dictionary<Club, List<int>> euWithWins = new();

    /// <summary>
    /// Totals per competition; entries 0 and 1 are zero and are never copied into results, and the
    /// sum of 118 is spread over the ranking weights.
    /// </summary>
    private List<int> CupProps = new() { 0, 0, 66, 51, 1 };
    /// <summary>
    /// NatChamps, CupWinners and WinsProbs all use the same five country IDs, looked up by name
    /// when the object is created.
    /// </summary>
    private Dictionary<int, int> NatChamps = new()
    {
        { GameManager.Instance.GetCountryIDByName("Deutschland"), 119 },
        { GameManager.Instance.GetCountryIDByName("England"), 133 },
        { GameManager.Instance.GetCountryIDByName("Frankreich"), 128 },
        { GameManager.Instance.GetCountryIDByName("Italien"), 124 },
        { GameManager.Instance.GetCountryIDByName("Spanien"), 93 }
    };
    private Dictionary<int, int> CupWinners = new()
    {
        { GameManager.Instance.GetCountryIDByName("Deutschland"), 87 },
        { GameManager.Instance.GetCountryIDByName("England"), 61 },
        { GameManager.Instance.GetCountryIDByName("Frankreich"), 104 },
        { GameManager.Instance.GetCountryIDByName("Italien"), 100 },
        { GameManager.Instance.GetCountryIDByName("Spanien"), 119 }
    };

    private FakeRecords()
    {
        if (_instance != null)
        {
            return;
        }
        // _instance is set before InitFakeRecords runs.
        _instance = this;
        InitFakeRecords();
    }

    public static FakeRecords Instance
    {
        get
        {
            if (_instance == null)
                new FakeRecords();
            return _instance;
        }
    }

    private void InitFakeRecords()
    {
        clubs = GameManager.Instance.Data.Clubs;
        allClubs = clubs.Values.ToList();

        foreach (var euCountry in EternalData.EternalDatas)
        {
            // Each EternalData key must be a club ID present in Data.Clubs, or the indexer throws.
            euClubs.Add(GameManager.Instance.Data.Clubs[euCountry.Key]);
        }

        euClubs = Club.GetOrderedList(euClubs, Club.OrderAttribute.EternalRankings, true);

        var clubRankings = new List<int>();
        var WinsProbs = new Dictionary<int, List<int>>()
        {
            { GameManager.Instance.GetCountryIDByName("Deutschland"), new List<int>(new int[euClubs.Count]) },
            { GameManager.Instance.GetCountryIDByName("England"), new List<int>(new int[euClubs.Count]) },
            { GameManager.Instance.GetCountryIDByName("Frankreich"), new List<int>(new int[euClubs.Count]) },
            { GameManager.Instance.GetCountryIDByName("Italien"), new List<int>(new int[euClubs.Count]) },
            { GameManager.Instance.GetCountryIDByName("Spanien"), new List<int>(new int[euClubs.Count]) }
        };
        //Für die Rankingberechnung
        for (int r = 0; r < euClubs.Count; r++)
        {
            // Linear rank weight: with 10 clubs, the first in order gets 10 and the last gets 1.
            clubRankings.Add(euClubs.Count - r);

            foreach (var key in WinsProbs)
            {
                WinsProbs[key.Key][r] = 0;
            }

            // A cubic weight is given only in the club's own country list, so a country's titles
            // go to its own clubs. With 10 clubs, first place weighs 1000 and second 729.
            var rankCoef = (int)Mathf.Pow(euClubs.Count - r, 3);

            if (WinsProbs.ContainsKey(euClubs[r].NationID))
            {
                WinsProbs[euClubs[r].NationID][r] = rankCoef;
            }
        }
        // Spreads the 118 cup total over the clubs in proportion to their linear weights.
        clubRankings = MathExtension.GetListOfPropabilities(clubRankings, CupProps[0] + CupProps[1] + CupProps[2] + CupProps[3] + CupProps[4]);
        for (int i = 0; i < WinsProbs.Count; i++)
        {
            var key = WinsProbs.ElementAt(i).Key;
            // Each country's pool is its title total plus its cup total, for example 119 + 87 =
            // 206 for the first key.
            WinsProbs[key] = MathExtension.GetListOfPropabilities(WinsProbs[key], NatChamps[key] + CupWinners[key]);
        }
        for (int n = 0; n < euClubs.Count; n++)
        {
            var winner = false;
            var results = new List<int>();
            var NatCups = new List<int>();
            // NatCups starts as the club's country totals [titles, cups], which become the
            // proportions for splitting its share.
            if(NatChamps.ContainsKey(euClubs[n].NationID))
            {
                NatCups.Add(NatChamps[euClubs[n].NationID]);
            }
            if (CupWinners.ContainsKey(euClubs[n].NationID))
            {
                NatCups.Add(CupWinners[euClubs[n].NationID]);
            }
            if (WinsProbs.ContainsKey(euClubs[n].NationID) && WinsProbs[euClubs[n].NationID][n] > 0)
            {
                winner = true;
            }
            if (WinsProbs.ContainsKey(euClubs[n].NationID))
            {
                // Splits the club's national share between titles and cups by those proportions;
                // clubs from other countries get 0 and 0.
                NatCups = MathExtension.GetListOfPropabilitiesExact(NatCups, WinsProbs[euClubs[n].NationID][n]);
            }
            else
            {
                NatCups = new List<int>() { 0, 0 };
            }
            results.AddRange(NatCups);
            if (clubRankings[n] > 0) {
                winner = true;
            }
            // Divides the club's cup share by the CupProps proportions; only entries 2 to 4 are
            // kept.
            var props = MathExtension.GetListOfPropabilitiesExact(CupProps, clubRankings[n]);
            results.Add(props[2]);
            results.Add(props[3]);
            results.Add(props[4]);
            if (winner)
            {
                euWithWins.Add(euClubs[n], results);
            }
        }
    }
}
