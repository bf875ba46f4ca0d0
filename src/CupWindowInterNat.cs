/*
 * Fills a group window on Awake. It spawns a random number of result rows with fixed texts and
 * alternating white backgrounds. It also sets a numbered group header and gives four ranking rows
 * the user's club colours.
 */
using UnityEngine;

using TMPro;

public class CupWindowInterNat : MonoBehaviour
{
    [SerializeField]
    private GameObject Container;
    [SerializeField]
    private GameObject CupRowPrefab;

    [SerializeField]
    private CupRankingsRow[] ClubRankings;
    [SerializeField]
    private TextMeshProUGUI HeaderText;
    [SerializeField]
    private HeaderLayoutUpdate HeaderLayoutUpdater;

    /// <summary>
    /// This field is static, so the number carries across every instance: each header update takes
    /// the current value and then advances it, giving 1, 2 and 3 for three windows in a row.
    /// </summary>
    public static int counter = 1;

    private void Awake()
    {
        for (int i = 0; i < Random.Range(2, 8); i++)
        {
            CupResultRow childView = GUIUtilities.SpawnGUI(CupRowPrefab, true, Container.transform).GetComponent<CupResultRow>();
            childView.Club1.text = "ahahaha Club 1";
            childView.Club2.text = "ahahaha Club 2";
            childView.Score.text = "e.V.     2:1";
            // Even rows get a white background for striping.
            if (i % 2 == 0)
            {
                childView.Backround.color = Color.white;
            }
        }
        UpdateHeader();
        // Assumes that ClubRankings holds at least four entries.
        for (int i = 0; i < 4; i++)
        {
            ClubRankings[i].BackgroundDark.color = GameManager.Instance.GetClubOfCurrentUser().GetDarkColor;
            ClubRankings[i].BackgroundLight.color = GameManager.Instance.GetClubOfCurrentUser().GetLightColor;
            ClubRankings[i].ClubName.text = "Club Name";
            ClubRankings[i].Score1.text = "1";
            ClubRankings[i].Score2.text = "2";
            ClubRankings[i].Score3.text = "3";
            ClubRankings[i].Score4.text = "4";
        }
    }

    private void UpdateHeader()
    {
        HeaderText.text = SettingsService.GetLocalizedText("Group", LocalizationManager.Category.Words) + " " + counter;
        counter++;
        HeaderLayoutUpdater.IsHeaderAdjusted = false;
    }
}
