/*
 * A passive holder of UI references for the full save-game summary panel, filled by
 * OLD_SaveGameView.ShowDisplayFromData.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SaveGameDataDisplay : MonoBehaviour
{
    /// <summary>
    /// Neither image nor TxtCurrentGameVersion is written by ShowDisplayFromData.
    /// </summary>
    public Image ManagerFaceID;
    public Image ClubCrestID;
    public TextMeshProUGUI TxtTitle;
    public TextMeshProUGUI TxtManagerName;
    public TextMeshProUGUI TxtManagerLevel;
    public TextMeshProUGUI TxtGameMode;
    public TextMeshProUGUI TxtDifficulty;
    public TextMeshProUGUI TxtClubName;
    public TextMeshProUGUI TxtLeague;
    public TextMeshProUGUI TxtLeaguePosition;
    public TextMeshProUGUI TxtCurrentDay;
    public TextMeshProUGUI TxtPlaytime;
    public TextMeshProUGUI TxtTimesSaved;
    public TextMeshProUGUI TxtSaveDate;
    public TextMeshProUGUI TxtCurrentGameVersion;
    public TextMeshProUGUI TxtSavegamePath;
}
