/*
 * Builds the seasonal records table on Awake with one row per user. Each row shows the name and
 * overall score of the coach of that user's current club.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable CharacterSetTooNarrowByGlobalCulture
// ReSharper disable InconsistentNaming

public class SeasonalRecordsGUI : MonoBehaviour
{
    [SerializeField] private RectTransform Content;
    [SerializeField] private GameObject seasonalRecordsRow;
    [SerializeField] private Color[] lightDarkAlternatingColor; // 0: LIGHT | 1: DARK

    public void Awake()
    {
        // store counter to colorise rows alternately
        int currentRow = 0;

        // Rows follow the enumeration order of Users; nothing here sorts them by points.
        foreach (KeyValuePair<int, User> user in GameManager.Instance.Data.Users)
        {
            GameObject rowObject = GUIUtilities.SpawnGUI(seasonalRecordsRow, true, Content);
            SeasonalRecordsRow row = rowObject.GetComponent<SeasonalRecordsRow>();

            row.Background.color = currentRow % 2 == 0 ? lightDarkAlternatingColor[0] : lightDarkAlternatingColor[1];

            Coach c = user.Value.currentClub.Coach;

            row.Player.SetText(c.FirstName + " " + c.LastName);
            row.Points.SetText(c.OverallScore);

            // Update counter
            currentRow = currentRow + 1;
            
            // The counter is raised before this line, so ranks start at 1 while colouring used the
            // 0-based index: the first row is light and has rank 1.
            row.Rank.SetText(currentRow);
        }
    }
}
