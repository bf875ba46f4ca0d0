/*
 * Builds the previous clubs table under Content from the current user's club and the coach's past
 * club IDs, colouring rows alternately light and dark.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviousClubGUI : MonoBehaviour
{
    [SerializeField] private RectTransform Content;
    [SerializeField] private GameObject previousClubRow;
    [SerializeField] private Color[] lightDarkAlternatingColor; // 0: LIGHT | 1: DARK

    public void InitializeTable(Coach coach)
    {
        int numberOfRows = 0;
        // A row for the current club comes first when there is one, with 0 titles and "-" as the
        // end reason.
        Club currentClub = GameManager.Instance.GetClubOfCurrentUser();
        if (currentClub != null)
        {
            PreviousClubRow row = GUIUtilities.SpawnGUI(previousClubRow, true, Content).GetComponent<PreviousClubRow>();
            // Even counts use the light colour: with a current club and two past IDs, the rows go
            // light, dark, light.
            row.Background.color = numberOfRows % 2 == 0 ? lightDarkAlternatingColor[0] : lightDarkAlternatingColor[1];
            row.ClubCountry.SetText(currentClub.Name);
            row.ClubIcon.SetImage(currentClub.TeamLogo);
            row.NumberOfTitles.SetText("0");
            row.EndReason.SetText("-");
            numberOfRows = numberOfRows + 1;
        }
                

        // Each past club ID adds one row, and only its background colour is set here.
        foreach (int id in coach.pastClubIDs)
        {
            GameObject rowObject = GUIUtilities.SpawnGUI(previousClubRow, true, Content);
            var row = rowObject.GetComponent<PreviousClubRow>();
            row.Background.color = numberOfRows % 2 == 0 ? lightDarkAlternatingColor[0] : lightDarkAlternatingColor[1];
            numberOfRows = numberOfRows + 1;
        }
    }
}
