/*
 * Test behaviour that loads save-game summaries twice, once through a fresh CoreData and once
 * through a fresh NewGameData, and logs each result as a text table. Start runs as a coroutine
 * that waits for FindSaveGames to finish and then for FindSaveGamesForMainMenu. Only after both
 * does it call the two print methods, which read the SaveGameSnippets each holder filled. Both
 * print methods build the same header and row layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DBDataQueryTest : MonoBehaviour {

    /// <summary>
    /// Created in Start; CheckData reads its SaveGameSnippetHolder after FindSaveGames completes.
    /// </summary>
    private CoreData Data;
    private NewGameData newGameData;
    // Start is called before the first frame update
    IEnumerator Start() {
        Data = new CoreData();
        newGameData = new NewGameData();
        // The int type argument selects the StartCoroutine<int> overload used here; its value is
        // not read in this class.
        Coroutine<int> findSaveGames = this.StartCoroutine<int>(Data.SaveGameSnippetHolder.FindSaveGames(Data));
        // Start resumes only after the wrapped coroutine ends, so the two searches run one after
        // the other and both finish before either table is printed.
        yield return findSaveGames.coroutine;
        Coroutine<int> findMenuSaveGames = this.StartCoroutine<int>(newGameData.SaveGameSnippetHolder.FindSaveGamesForMainMenu(newGameData));
        yield return findMenuSaveGames.coroutine;
        CheckData();
        CheckNewGameData();
    }

    private void CheckData()
    {
        string resultString = "";

        resultString += "SlotID";
        // The trailing spaces widen the UserID title, and each row pads with eight spaces after
        // the slot ID instead; no other column is aligned.
        resultString += " UserID                                               ";
        resultString += " Playduration";
        resultString += " InGame Date " ;
        resultString += " Reallife Date";
        resultString += " NationID";
        resultString += " First Name";
        resultString += " Last Name";
        resultString += " Icon ID";
        resultString += " Level";
        resultString += " Club ID";
        resultString += " Club Name";
        resultString += " League Name";
        resultString += " league Position";
        resultString += " Difficulty ID";
        resultString += " Game Mode";
        resultString += " Saved Count";
        // This one title covers four row values. MajorVersion, MinorVersion, RevisionNumber and
        // BuildNumber print as separate space-separated numbers, so a row has 22 values against 19
        // titles.
        resultString += " App Version";
        resultString += " SaveGamePath" + System.Environment.NewLine;


        // Reads whatever FindSaveGames stored, skipping null entries, so a list holding only nulls
        // prints just the header.
        foreach (SaveGameSnippet snippet in Data.SaveGameSnippetHolder.SaveGameSnippets)
        {
            if (snippet != null)
            {
                resultString += snippet.SavedSlotID;
                resultString += "        " + snippet.UserID;
                // Converts seconds to hours as a float: 5400 seconds prints 1.5.
                resultString += " " + (snippet.PlayDurationSeconds / 60f / 60f);
                // Converted to local time before the short date, so the printed day follows the
                // machine's time zone and culture.
                resultString += " " + snippet.CurrentDateInGame.ToLocalTime().ToShortDateString();
                resultString += " " + snippet.SaveGameDateRealLife.GetLocalizedDate();
                resultString += " " + snippet.NationID;
                resultString += " " + snippet.CoachFirstName;
                resultString += " " + snippet.CoachLastName;
                resultString += " " + snippet.CoachIconID;
                resultString += " " + snippet.CoachLevel;
                resultString += " " + snippet.ClubID;
                resultString += " " + snippet.ClubName;
                resultString += " " + snippet.CurrentLeagueName;
                resultString += " " + snippet.LeaguePosition;
                resultString += " " + snippet.DifficultyID;
                resultString += " " + snippet.GameMode;
                resultString += " " + snippet.GameSavedCount;
                resultString += " " + snippet.MajorVersion;
                resultString += " " + snippet.MinorVersion;
                resultString += " " + snippet.RevisionNumber;
                resultString += " " + snippet.BuildNumber;
                // Each row, like the header, ends with Environment.NewLine, so the whole table
                // goes out as one log entry.
                resultString += " " + snippet.PathToSaveGame + System.Environment.NewLine;
            }
        }

        Debug.Log(resultString);
        Debug.Log("The End");
    }

    /// <summary>
    /// Uses the same layout as CheckData, applied to the snippets FindSaveGamesForMainMenu placed
    /// in newGameData's holder. Both methods must be edited together to keep the two tables
    /// comparable.
    /// </summary>
    private void CheckNewGameData()
    {
        string resultString = "";

        resultString += "SlotID";
        resultString += " UserID                                               ";
        resultString += " Playduration";
        resultString += " InGame Date ";
        resultString += " Reallife Date";
        resultString += " NationID";
        resultString += " First Name";
        resultString += " Last Name";
        resultString += " Icon ID";
        resultString += " Level";
        resultString += " Club ID";
        resultString += " Club Name";
        resultString += " League Name";
        resultString += " league Position";
        resultString += " Difficulty ID";
        resultString += " Game Mode";
        resultString += " Saved Count";
        resultString += " App Version";
        resultString += " SaveGamePath" + System.Environment.NewLine;


        foreach (SaveGameSnippet snippet in newGameData.SaveGameSnippetHolder.SaveGameSnippets)
        {
            if (snippet != null)
            {
                resultString += snippet.SavedSlotID;
                resultString += "        " + snippet.UserID;
                resultString += " " + (snippet.PlayDurationSeconds / 60f / 60f);
                resultString += " " + snippet.CurrentDateInGame.ToLocalTime().ToShortDateString();
                resultString += " " + snippet.SaveGameDateRealLife.GetLocalizedDate();
                resultString += " " + snippet.NationID;
                resultString += " " + snippet.CoachFirstName;
                resultString += " " + snippet.CoachLastName;
                resultString += " " + snippet.CoachIconID;
                resultString += " " + snippet.CoachLevel;
                resultString += " " + snippet.ClubID;
                resultString += " " + snippet.ClubName;
                resultString += " " + snippet.CurrentLeagueName;
                resultString += " " + snippet.LeaguePosition;
                resultString += " " + snippet.DifficultyID;
                resultString += " " + snippet.GameMode;
                resultString += " " + snippet.GameSavedCount;
                resultString += " " + snippet.MajorVersion;
                resultString += " " + snippet.MinorVersion;
                resultString += " " + snippet.RevisionNumber;
                resultString += " " + snippet.BuildNumber;
                resultString += " " + snippet.PathToSaveGame + System.Environment.NewLine;
            }
        }

        Debug.Log(resultString);
        // Marks the end of the second table; CheckData logs the same text, so the two are told
        // apart only by their order.
        Debug.Log("The End");
    }
}
