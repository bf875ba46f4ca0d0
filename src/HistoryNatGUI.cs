/*
 * Builds two tables of generated past results for the country in the public country field. One
 * lists title winners with random points and goals; the other lists cup finals with a random
 * opponent and score. Clubs and their counts come from FakeRecords.euWithWins, with each club
 * repeated once per win and the list then shuffled. Initiate must run after country is set, and it
 * seeds a new generator from RandomSeed, so the same seed and data give the same tables. All
 * draws, shuffles included, use that one generator, so reordering any call changes every later
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using DorlaRen.Math;
using UnityEngine;

public class HistoryNatGUI : MonoBehaviour
{
    [SerializeField]
    private RectTransform ContentTitle = null;

    [SerializeField]
    private DataTable TableTitle = null;

    [SerializeField]
    private GameObject RankingsRowTitle = null;

    [SerializeField]
    private RectTransform ContentCup = null;

    [SerializeField]
    private DataTable TableCup = null;

    [SerializeField]
    private GameObject RankingsRowCup = null;

    /// <summary>
    /// Rows of both tables, all released together before a rebuild.
    /// </summary>
    private List<GameObject> ListCells = new List<GameObject>();

    /// <summary>
    /// A fixed seed makes the generated history repeat between calls to Initiate.
    /// </summary>
    [SerializeField]
    private int RandomSeed = 53;

    public Country country;

    private int countryID;

    FakeRecords records;

    private System.Random rand;

    public void Initiate()
    {
        records = FakeRecords.Instance;
        rand = new System.Random(RandomSeed);

        SpawnCells();
    }

    private void SpawnCells()
    {
        foreach (GameObject ch in ListCells)
        {
            Pool.Destroy(ch.gameObject);
        }

        ListCells.Clear();
        TableTitle.ClearTableCells();
        TableCup.ClearTableCells();

        countryID = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID;

        //Spawn Europacup
        List<Club> europacupTitle = new List<Club>();

        int j = 0;
        Club playersClub = GameManager.Instance.GetClubOfCurrentUser();

        foreach (var pair in records.euWithWins)
        {
            // Index 0 holds the title count; a club with 3 gets three entries and so three
            // seasons.
            for (int i = 0; i < pair.Value[0]; i++)
            {
                europacupTitle.Add(pair.Key);
            }
        }

        // Ordering by a fresh random key for each element shuffles the list.
        europacupTitle = europacupTitle.OrderByDescending(x => rand.Next(0, 100)).ToList();

        foreach (Club club in europacupTitle)
        {
            // Filtering happens after the shuffle, so only this country's titles appear and j
            // counts only them.
            if (club.Nation.ID == country.ID)
            {
                j++;
                HistoryRow rankingsRow = GUIUtilities.SpawnGUI(RankingsRowTitle, true, ContentTitle).GetComponent<HistoryRow>();
                if (club == GameManager.Instance.GetClubOfCurrentUser())
                {
                    Color blue = Color.blue;
                    rankingsRow.Champion.SetTextColor(blue);
                }


                // Row j is labelled j seasons back, e.g. with current year Y the first row shows
                // Y-1/Y and the second Y-2/Y-1.
                rankingsRow.Season.SetText(GameManager.Instance.Calendar.GetCurrentYear() - j + "/" + (GameManager.Instance.Calendar.GetCurrentYear() + 1 - j));
                rankingsRow.ChampionImage.SetImage(club.TeamLogo);
                rankingsRow.Champion.SetText(club.Name);
                // Next excludes its upper bound, so points run from 1 to 7 and goals from 60 to 79
                // against 45 to 59.
                rankingsRow.Points.SetText(rand.Next(1, 8).ToString());
                rankingsRow.Goals.SetText(rand.Next(60,80) + ":" + rand.Next(45, 60));
                ListCells.Add(rankingsRow.gameObject);
            }
        }
        
        TableTitle.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);

        //Spawn Cup Winners
        j = 0;
        europacupTitle.Clear();
        foreach (var pair in records.euWithWins)
        {
            // Index 1 holds the cup win count.
            for (int i = 0; i < pair.Value[1]; i++)
            {
                europacupTitle.Add(pair.Key);
            }
        }

        europacupTitle = europacupTitle.OrderByDescending(x => rand.Next(0, 100)).ToList();

        foreach (Club club in europacupTitle)
        {
            if (club.Nation.ID == country.ID)
            {
                j++;
                HistoryRowCup rankingsRow = GUIUtilities.SpawnGUI(RankingsRowCup, true, ContentCup).GetComponent<HistoryRowCup>();

                if(club == GameManager.Instance.GetClubOfCurrentUser())
                {
                    Color blue = Color.blue;
                    rankingsRow.Final.SetTextColor(blue);
                }
                    
                
                rankingsRow.Season.SetText(GameManager.Instance.Calendar.GetCurrentYear() - j + "/" + (GameManager.Instance.Calendar.GetCurrentYear() + 1 - j));
                Club club1 = club;
                int ctr = 0;
                Club club2;
                do
                {
                    // Draws opponents from all record clubs up to 200 times, looking for a
                    // different club of the same nation. After 200 draws the last pick is kept as
                    // it is.
                    club2 = records.euWithWins.Keys.ToList()[rand.Next(0, records.euWithWins.Count)];
                    ctr++;
                } while (ctr < 200 && (club1 == club2 || club2.Nation != club1.Nation));
                rankingsRow.FinalImage1.SetImage(club1.TeamLogo);
                rankingsRow.FinalImage2.SetImage(club2.TeamLogo);
                rankingsRow.Final.SetText(club1.Name + " : " + club2.Name);
                // Weights handed to GetIntFromPropabilities for each goal count drawn below.
                List<int> probs = new List<int>() { 47, 34, 11, 5, 3 };
                int score1EZ = DorlaRen.Math.MathExtension.GetIntFromPropabilities(probs);
                int score2EZ = DorlaRen.Math.MathExtension.GetIntFromPropabilities(probs);
                int score1HZ = 0;
                int score2HZ = 0;
                ctr = 0;
                // Keeps drawing while fewer than 200 rounds have run or the second total is not
                // below the first. It ends only once the listed club's total is higher.
                do
                {
                    // The + 1 adds one goal for the first club on top of its draw.
                    score1HZ = score1EZ + DorlaRen.Math.MathExtension.GetIntFromPropabilities(probs) + 1;
                    score2HZ = score2EZ + DorlaRen.Math.MathExtension.GetIntFromPropabilities(probs);
                    ctr++;
                } while (ctr < 200 || score2HZ >= score1HZ);
                // Shows the later totals followed by the earlier scores in brackets, e.g. "3:1
                // (1:0)".
                rankingsRow.Result.SetText(score1HZ + ":" + score2HZ + " (" + score1EZ + ":" + score2EZ + ")");
                ListCells.Add(rankingsRow.gameObject);
            }
        }

        TableCup.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical);
    }
}
