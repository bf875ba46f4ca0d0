/*
 * Builds the international history screen from FakeRecords. For each configured header it spawns a
 * content window with one row per recorded win. Each row holds a season, the winning club against
 * a drawn opponent, both crests and a generated score. Initiate must be called first, since it
 * sets records and the seeded random source that SpawnCells and GenerateRowData use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HistoryInterNatGUI : MonoBehaviour
{
    [SerializeField]
    private LocalizationCategory category;
    [SerializeField]
    private Transform contentWindowParent;
    [SerializeField]
    private Sprite defaultCrest;
    [SerializeField]
    private string[] headers;
    [SerializeField]
    private GameObject prefab_ContentWindow;
    /// <summary>
    /// Seed for System.Random, so the same seed repeats the shuffle order and the opponent draws
    /// made through rand.
    /// </summary>
    [SerializeField]
    private int randomSeed = 30;

    FakeRecords records;
    System.Random rand;

    public void Initiate()
    {
        records = FakeRecords.Instance;
        rand = new System.Random(randomSeed);
        SpawnCells();
    }

    HistoryRowData GenerateRowData(int iteration, Club club)
    {
        HistoryRowData data = new HistoryRowData();

        if (club == GameManager.Instance.GetClubOfCurrentUser())
        {
            // The user's club is marked by a blue final text.
            data.finalTextColor = Color.blue;
        }

        // Row i is dated i seasons back: with current year Y, row 0 reads Y/Y+1 and row 1 reads
        // Y-1/Y.
        data.seasonText = string.Format("{0}/{1}", GameManager.Instance.Calendar.GetCurrentYear()-iteration, GameManager.Instance.Calendar.GetCurrentYear() + 1 - iteration);
        Club myClub = club;
        Club enemyClub;
        int limiter = 0;
        // The loop exits only when the drawn opponent differs from the given club.
        do
        {
            enemyClub = records.euWithWins.Keys.ToList()[rand.Next(0, records.euWithWins.Count)];
            limiter++;
        }while(limiter < 200 || myClub == enemyClub);

        SetLogos(data, myClub, enemyClub);

        data.finalText = myClub.Name + " : " + enemyClub.Name;

        // Weights passed to GetIntFromPropabilities for each score draw.
        List<int> randNumbers = new List<int>() { 47, 34, 11, 5, 3 };
        int first = DorlaRen.Math.MathExtension.GetIntFromPropabilities(randNumbers);
        int second = DorlaRen.Math.MathExtension.GetIntFromPropabilities(randNumbers);
        limiter = 0;
        int firstCup;
        int secondCup;
        // The loop exits only when secondCup is below firstCup, so the listed club's total is the
        // higher one; for example, first 1 and second 0 with extra draws of 2 and 1 give 4:1
        // (1:0).
        do
        {
            firstCup = first + DorlaRen.Math.MathExtension.GetIntFromPropabilities(randNumbers) + 1;
            secondCup = second + DorlaRen.Math.MathExtension.GetIntFromPropabilities(randNumbers);
            limiter++;
        } while (limiter < 200 || secondCup >= firstCup); 
        data.resultText = string.Format("{0}:{1} ({2}:{3})", firstCup, secondCup, first, second);

        return data;
    }

    /// <summary>
    /// Each missing crest falls back to defaultCrest, and img is reused for both lookups.
    /// </summary>
    void SetLogos(HistoryRowData data, Club c1, Club c2)
    {
        Sprite img;
        if (SettingsService.Instance.CrestUtils.TryGetLogo(c1.ID, out img))
        {
            data.logoClub1 = img;
        } else
        {
            data.logoClub1 = defaultCrest;
        }

        if (SettingsService.Instance.CrestUtils.TryGetLogo(c2.ID, out img))
        {
            data.logoClub2 = img;
        }
        else
        {
            data.logoClub2 = defaultCrest;
        }
    }

    void SpawnCells()
    {
        Dictionary<int, Club> clubs = GameManager.Instance.Data.Clubs;

        List<Club> tempList = new List<Club>();

        for (int k = 0; k < headers.Length; k++)
        {
            tempList.Clear();
            foreach (var kvp in records.euWithWins)
            {
                // Each club appears once per win stored at Value[k + 2], so header k uses that
                // count; a club with 3 there gets three rows.
                for (int i = 0; i < kvp.Value[k + 2]; i++)
                {
                    tempList.Add(kvp.Key);
                }
            }
            // Sorting on a random key for each element shuffles the list.
            tempList = tempList.OrderByDescending(x => rand.Next(0, 100)).ToList();
            List<HistoryRowData> dataList = new List<HistoryRowData>();
            for (int i = 0; i < tempList.Count; i++)
            {
                HistoryRowData data = GenerateRowData(i, tempList[i]);
                dataList.Add(data);
            }
            HistoryContentWindow window = GUIUtilities.SpawnGUI(prefab_ContentWindow, true, contentWindowParent).GetComponent<HistoryContentWindow>();
            // headers[k] serves as the localization key for that window's title.
            window.SetData(headers[k], category, dataList);
        }
    }


}
