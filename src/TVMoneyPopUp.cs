/*
 * Builds the TV money popup, filling a scroll table with one separator per league and one row per
 * club. Yearly payouts and five-year points come from a fresh TVMoneyHandler, which must be given
 * the competition data and totalled before its points and payouts are read. Every spawned
 * separator and row is kept in ListCells, and the table is rescaled once after all of them exist.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TVMoneyPopUp : InboxEntryView, IPopUp
{
    [SerializeField]
    private GameObject TVMoneyCell;
    [SerializeField]
    private GameObject LeagueSeparator;
    [SerializeField]
    private Button CloseBtn;
    [SerializeField]
    private RectTransform Content;
    [SerializeField]
    private DataTable Table;

    [SerializeField] private Color cellVariantColor;
    [SerializeField]
    private Color greenBackground;
    private Inbox.TVMoneyContainer inboxData;
    public PopUpManager Manager { get; set; }

    public override void ClearData()
    {
    }

    public override void ConvertInboxData(Inbox.InboxDataContainer data)
    {
        inboxData = data as Inbox.TVMoneyContainer;
    }

    public void InitializeGUI()
    {
    }

    public override void SetUpGUI()
    {
        // Listeners are cleared first so a repeated setup leaves one close handler instead of
        // stacking several.
        CloseBtn.onClick.RemoveAllListeners();
        CloseBtn.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());
        SpawnCells();
    }

    public override void UpdateGUI()
    {
    }

    private void SpawnCells()
    {
        var nationalLeaguesOfTVMoney = GameManager.Instance.GetClubOfCurrentUser().Nation;
        var country = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague.CountryID;
        var TVMoneyHandler = new TVMoneyHandler();
        TVMoneyHandler.update5YearsValuation(GameManager.Instance.Data.CompData);
        TVMoneyHandler.CalculateTotalTVMoney();
        var pointsDict = TVMoneyHandler.clubPoints5Years;
        decimal totalTVMoneyPaid = 0;

        foreach (var league in TVMoneyHandler._relevantLeagues)
        {
            // Looks the league up in the user's own nation; if it is missing there, FirstOrDefault
            // returns null and the next line throws.
            var currentLeague = GameManager.Instance.Data.Countries[nationalLeaguesOfTVMoney.ID].leagues.Where(x => x.GetLeagueID() == league).FirstOrDefault();
            var participants = currentLeague.Statistics[GameManager.Instance.Data.CompData.SeasonalLeagueStatistics - 1].Participants;
            var group = currentLeague.Group;
            // Rows are spawned in table order, so clubs are sorted by their current league
            // position.
            group = group.OrderBy(x => currentLeague.GetPositionOfClub(x)).ToList();
            var separator =
                GUIUtilities.SpawnGUI(LeagueSeparator, true, this.Content).GetComponent<TVMoneyLeagueSeparator>();
            separator.LeaugeSeparator.SetText(SettingsService.GetLocalizedText(currentLeague.GetLeagueID().GetLocalizationKey(), LocalizationManager.Category.Words));
            ListCells.Add(separator.gameObject);

            var payoutDict = TVMoneyHandler.CalculatePayouts(league, GameManager.Instance.Data.CompData);
            // With no payout data, the league keeps its separator but gets no rows.
            if (payoutDict == null)
            {
                Debug.LogError(
                    $"{this.GetType()} - GetSortedTVMoneyRankingAndPoints -> compData.SeasonalLeagueStatistics[querySeasonalLeagueStatisticsIndex][CountryID][LeagueID] is NULL!");
                continue;
            }

            foreach (var evel in group)
            {
                var position = currentLeague.GetPositionOfClub(evel);
                var cell = GUIUtilities.SpawnGUI(TVMoneyCell, true, this.Content).GetComponent<TVMoneyTableCell>();
                cell.ClubName.SetText(evel.Name);
                cell.Ranking.SetText(position);
                // Each club in the group needs an entry in both payoutDict and pointsDict, or the
                // indexer throws. The quarterly column is a quarter of the yearly amount, so
                // 1,000,000 shows as 250,000.
                cell.TVMoneyValue.SetText(GUIUtilities.ConvertDecimalToString(payoutDict[evel], 0));
                cell.TVMoneyValueQuarterly.SetText(GUIUtilities.ConvertDecimalToString(payoutDict[evel] / 4, 0));
                cell.Points.SetText(pointsDict[evel].ToString());

                totalTVMoneyPaid += payoutDict[evel];
                // Odd positions (1, 3, 5...) get the variant color, which stripes the rows. The
                // user's club is dyed afterwards, so green wins over the stripe.
                if (position % 2 != 0)
                {
                    cell.DyeImage(cellVariantColor);
                }

                if (evel == GameManager.Instance.GetClubOfCurrentUser())
                {
                    cell.DyeImage(greenBackground);
                }

                ListCells.Add(cell.gameObject);
            }
        }

        // Runs after every row exists so the table is sized to the full content.
        Table.ScaleScrollTable();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private List<GameObject> ListCells = new();
}
