/*
 * Shows a live match table of the kickers on the pitch, one row per kicker, under separate home
 * and away anchors. Awake spawns the rows for both clubs and stores each kicker's match cache with
 * its row in a dictionary. It then hands the kickers to the sorter, whose ListUpdater callback
 * reorders the rows. Update refreshes every row once per new match minute, using the per-match
 * freshness, morale and rating values. Status badges pick one icon per row, and the captain badge
 * depends on curCap, which is resolved from the user club's team-task settings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Panel for the kickers table on the tactics board; both clubs share one row dictionary and one
/// sorter.
/// </summary>
public class TacticsBoard_Kickers : TacticsBoard_InformationPanel
{
    [SerializeField]
    private MatchData matchData;

    [SerializeField]
    private Transform homeTableAnchor;

    [SerializeField]
    private Transform awayTableAnchor;

    [SerializeField]
    private GameObject rowPrefab;

    [SerializeField]
    private DataTable dataTable;

    [SerializeField]
    private MatchLiveFeedGUI gui;

    [SerializeField]
    private Color Bench;

    [SerializeField]
    private Color SubbedOut;

    [SerializeField]
    private TableSortingHelperKickers sorter;

    [SerializeField]
    private Image homeTeamLogo;

    [SerializeField]
    private Image awayTeamLogo;

    [SerializeField]
    private Image homeGradientBackground;

    [SerializeField]
    private Image awayGradientBackground;

    [SerializeField]
    private TextMeshProUGUI homeName;

    [SerializeField]
    private TextMeshProUGUI awayName;

    /// <summary>
    /// Maps each spawned kicker's match cache to its row GUI. Only kickers that were on the field
    /// when the rows were spawned have an entry.
    /// </summary>
    private Dictionary<MatchKickerCache, TacticBoardKickerTableRowGUI> kickerToRowDict;
    private MatchEngineProcessor mep;
    /// <summary>
    /// The engine minute of the last refresh. It starts at 0, so the first refresh happens once the
    /// engine reports a different minute.
    /// </summary>
    private int lastUpdatedMinute;
    /// <summary>
    /// The captain shown by SetStatusBadge. It is set in SpawnRows and UpdateCaptain.
    /// </summary>
    private Kicker curCap;

    private Gradient freshnessGradient;
    private GradientColorKey[] freshnessColorKeys;
    private GradientAlphaKey[] freshnessAlphaKeys;

    private Gradient motivationGradient;
    private GradientColorKey[] motivationColorKeys;
    private GradientAlphaKey[] motivationAlphaKeys;
    /// <summary>
    /// Live-feed GUI taken from the processor in Awake and used for grade colours and pause state.
    /// The serialized gui field supplies the badge sprites and the default text colour.
    /// </summary>
    private MatchLiveFeedGUI guiRef;

    /// <summary>
    /// The on-field kickers of each club in row-spawn order. They serve as the page list for the
    /// kicker spec sheet popup.
    /// </summary>
    private List<Kicker> homeKickers;
    private List<Kicker> awayKickers;

    /// <summary>
    /// Nothing is done on start or end. Setup happens in Awake, and refreshing happens in Update.
    /// </summary>
    public override void OnEnd()
    {
    }

    public override void OnStart()
    {
    }

    private void InitializeGradients()
    {
        // Freshness runs from red at 0 through yellow at 0.5 to green at 1, with full alpha
        // throughout.
        freshnessGradient = new Gradient();
        freshnessColorKeys = new GradientColorKey[3];
        freshnessColorKeys[0].color = Color.red;
        freshnessColorKeys[0].time = 0f;
        freshnessColorKeys[1].color = Color.yellow;
        freshnessColorKeys[1].time = 0.5f;
        freshnessColorKeys[2].color = Color.green;
        freshnessColorKeys[2].time = 1f;
        freshnessAlphaKeys = new GradientAlphaKey[2];
        freshnessAlphaKeys[0].alpha = 1f;
        freshnessAlphaKeys[0].time = 0f;
        freshnessAlphaKeys[1].alpha = 1f;
        freshnessAlphaKeys[1].time = 1f;
        freshnessGradient.SetKeys(freshnessColorKeys, freshnessAlphaKeys);

        // Motivation reaches yellow only at 0.667, so two thirds of the range blends from red to
        // yellow. The last third goes to green.
        motivationGradient = new Gradient();
        motivationColorKeys = new GradientColorKey[3];
        motivationColorKeys[0].color = Color.red;
        motivationColorKeys[0].time = 0f;
        motivationColorKeys[1].color = Color.yellow;
        motivationColorKeys[1].time = 0.667f;
        motivationColorKeys[2].color = Color.green;
        motivationColorKeys[2].time = 1f;
        motivationAlphaKeys = new GradientAlphaKey[2];
        motivationAlphaKeys[0].alpha = 1f;
        motivationAlphaKeys[0].time = 0f;
        motivationAlphaKeys[1].alpha = 1f;
        motivationAlphaKeys[1].time = 1f;
        motivationGradient.SetKeys(motivationColorKeys, motivationAlphaKeys);
    }

    /// <summary>
    /// Called through the sorter's ListUpdater. It sets each row's sibling index to its place in
    /// the sorted list. Every kicker in that list must have a row in kickerToRowDict, or the
    /// dictionary lookup throws.
    /// </summary>
    private void Sort()
    {
        List<Kicker> sortedKickerList = sorter.GetSortedKickerList();
        for (int i = 0; i < sortedKickerList.Count; i++)
        {
            kickerToRowDict[sortedKickerList[i].MatchKicker].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// The children are copied to a list first, because they are reordered while being walked.
    /// Moving each one to index 0 in turn reverses the home table: A,B,C becomes B,A,C and then
    /// C,B,A.
    /// </summary>
    private void Resort()
    {
        List<Transform> transList = new List<Transform>();
        foreach (Transform t in homeTableAnchor)
        {
            transList.Add(t);
        }

        for (int i = 0; i < transList.Count; i++)
        {
            transList[i].transform.SetSiblingIndex(0);
        }
    }

    private void SpawnRows(int ClubIndex)
    {
        // The captain is resolved before any row is built, so SetStatusBadge can show the captain
        // badge while spawning.
        curCap = GetCurrentCaptain();
        // Kickers are ordered by their CurrentPosition enum value, which sets the initial row
        // order.
        List<KeyValuePair<int, MatchKickerCache>> kickerList = matchData.MatchTeams[ClubIndex].MatchKickers.
            OrderBy(x => x.Value.CurrentPosition).ToList();
        // The kicker list for this club starts empty on every call, so Reinitialize does not keep
        // entries from an earlier spawn.
        if (ClubIndex == 0)
        {
            homeKickers = new List<Kicker>();
        }
        else
        {
            awayKickers = new List<Kicker>();
        }

        foreach (KeyValuePair<int, MatchKickerCache> kvp in kickerList)
        {
            TacticBoardKickerTableRowGUI row;
            MatchKickerCache matchKickerCacheElement = kvp.Value;
            //weg nur spieler spawnen die aufm feld sind (Da sonst non nav losways den Spaltenabstand verschiebt)
            if (matchKickerCacheElement.onField)
            {
                // Rows go under the home anchor for club index 0 and under the away anchor for any
                // other index.
                row = GameObject.Instantiate(rowPrefab, (ClubIndex == 0 ? homeTableAnchor :
                    awayTableAnchor)).GetComponent<TacticBoardKickerTableRowGUI>();
                row.gameObject.name = matchKickerCacheElement.Kicker.LastName;
                // Builds an initial plus last name. This needs a non-empty FirstName, or indexing
                // [0] throws.
                row.Name.text = matchKickerCacheElement.Kicker.FirstName[0].ToString() + ". " + matchKickerCacheElement.Kicker.LastName;

                if (matchKickerCacheElement.CurrentPosition != Kicker.NewPositions.None)
                {
                    row.Position.text = SettingsService.GetLocalizedToken(matchKickerCacheElement.CurrentPosition.GetLocalizationKey());
                }
                else
                {
                    row.Position.text = SettingsService.GetLocalizedToken("Bench");
                }

                System.Tuple<Kicker.NewPositions, Kicker.NewPositions> sidePositions = matchKickerCacheElement.Kicker.GetSidePositions();
                if (sidePositions.Item1 != Kicker.NewPositions.None)
                {
                    row.SidePositionOne.text = SettingsService.GetLocalizedToken(sidePositions.Item1.GetLocalizationKey());
                }
                else
                {
                    // With no first side position, the icon is hidden and the second side slot is
                    // hidden too. A dash is shown instead.
                    row.SidePositionOne.GetComponentInChildren<Image>().enabled = false;
                    row.SidePositionTwo.gameObject.SetActive(false);
                    row.SidePositionOne.text = "-";
                }

                if (sidePositions.Item2 != Kicker.NewPositions.None)
                {
                    row.SidePositionTwo.text = SettingsService.GetLocalizedToken(sidePositions.Item2.GetLocalizationKey());
                }
                else
                {
                    row.SidePositionTwo.gameObject.SetActive(false);
                }

                row.Strength.text = matchKickerCacheElement.Kicker.GetDisplayValue();
                row.Stamina.text = matchKickerCacheElement.Kicker.Stamina.ToString();
                // At spawn, the base Freshness and Motivation values are shown. UpdateRows later
                // switches to the match-temporary values.
                row.Freshness.text = matchKickerCacheElement.Kicker.Freshness.ToString();
                row.FreshnessBackground.color = GetFreshnessColor(matchKickerCacheElement.Kicker.Freshness);
                row.Morale.text = matchKickerCacheElement.Kicker.Motivation.ToString();
                row.MoraleBackground.color = GetMoraleColor(matchKickerCacheElement.Kicker.Motivation);

                row.ActualStrength.text = matchKickerCacheElement.Kicker.GetDisplayValue(matchKickerCacheElement.CurrentPosition);
                // The border colour shows how well the kicker suits his current position, from the
                // position-preference multiplier.
                row.ActualStrengthBorder.color = GUIUtilities.GetColorPositionPreferenceMalusSpecific(KickerAttributesConfig
                    .DeterminePositionPreferenceMultiplicator(matchKickerCacheElement.Kicker, matchKickerCacheElement.CurrentPosition));

                row.JerseyNumber.text = matchKickerCacheElement.Kicker.SquadNumber.ToString();
                row.JerseyNumberBackground.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(matchKickerCacheElement.CurrentPosition));
                row.JerseyNumberTopLight.color = GUIUtilities.GetLightColorPositionClusterSpecific(Kicker.GetCluster(matchKickerCacheElement.CurrentPosition));

                row.Age.text = matchKickerCacheElement.Kicker.Age.ToString();
                row.Rating.text = MEUtils.RoundRatingToPointFiveValues(matchKickerCacheElement.TemporaryRating).ToString();

                // The grade colour comes from the kicker's glyph in the live feed. If the kicker
                // is missing there, an error is logged and the prefab's colour stays.
                if (guiRef.KickerToKickerInMatch.ContainsKey(matchKickerCacheElement.Kicker))
                {
                    row.GradeBackground.color = guiRef.KickerToKickerInMatch[matchKickerCacheElement.Kicker].GlyphScript.GetGradeColor();
                }
                else
                {
                    Debug.LogError($"Kicker '{matchKickerCacheElement.Kicker.GetFullFormattedName()}' not present in gui.KickerToKickerInMatch!");
                }

                row.Border.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(matchKickerCacheElement.CurrentPosition));

                SetStatusBadge(matchKickerCacheElement, row);
                SetTextColor(matchKickerCacheElement, row);

                // If a cache appears twice, the error is logged but the row stays spawned. The
                // kicker is still added to the home or away list.
                if (!kickerToRowDict.ContainsKey(matchKickerCacheElement))
                {
                    kickerToRowDict.Add(matchKickerCacheElement, row);
                }
                else
                {
                    Debug.LogError($"Kicker (ID='{matchKickerCacheElement.Kicker.ID}') already added to dictionary!");
                }

                if (ClubIndex == 0)
                {
                    homeKickers.Add(matchKickerCacheElement.Kicker);
                }
                else
                {
                    awayKickers.Add(matchKickerCacheElement.Kicker);
                }

                //register hover action
                row.GetComponent<UIHover>().EnterAction = () => row.Background.color = row.HoveredBackgroundColor;
                row.GetComponent<UIHover>().ExitAction = () => row.Background.color = row.DefaultBackgroundColor;
            }
        }
    }

    /// <summary>
    /// Refreshes the cached captain only. The badge changes at the next row refresh, when
    /// SetStatusBadge runs again.
    /// </summary>
    public void UpdateCaptain()
    {
        curCap = GetCurrentCaptain();
    }

    public Color GetFreshnessColor(int value)
    {
        // The value is scaled by the upper freshness boundary. For example, with an upper boundary
        // of 100, a freshness of 50 gives 0.5, which is pure yellow.
        return this.freshnessGradient.Evaluate((float)value / (float)GameDesignData.KickerAttributes.Config.FreshnessBoundaries[1]);
    }

    public Color GetMoraleColor(int value)
    {
        // This uses the same scaling against MotivationBoundaries[1]. With an upper bound of 100,
        // a morale of 67 lands near the yellow key at 0.667.
        return this.motivationGradient.Evaluate((float)value / (float)GameDesignData.KickerAttributes.Config.MotivationBoundaries[1]);
    }

    /// <summary>
    /// Picks the on-field user kicker with the lowest TeamCaptain task value, the first in the
    /// captain order. Only values below 100 can win, and it returns null when no kicker qualifies.
    /// Kickers missing from the captain dictionary are skipped.
    /// </summary>
    public Kicker GetCurrentCaptain()
    {
        Squad curSquad = GameManager.Instance.GetCurrentUser().currentClub.CurrentSquad();
        // The team-task settings must be prepared before the TeamCaptain dictionary is read from
        // them.
        curSquad.PrepareTeamTaskSettings();
        Dictionary<Kicker, int> teamCaptainSubDict = curSquad.TeamTaskSettings[Enums.LineUp.TeamTasks.TeamCaptain];
        Kicker currentCaptain = null;
        int numberToOwnAttackCorners = 100;
        // If matchData is still unassigned, it falls back to the user's match data. This lets the
        // method run before Awake has set it.
        if (matchData == null)
        {
            matchData = GameManager.Instance.MatchMgr.UserMatchData;
        }

        // Only the user's club is searched, so the away side never gets a captain badge unless it
        // is the user's club.
        foreach (KeyValuePair<int, MatchKickerCache> kvp in matchData.MatchTeams[matchData.GetUserClubIndex()].MatchKickers)
        {
            MatchKickerCache matchKickerCacheElement = kvp.Value;
            if (teamCaptainSubDict.ContainsKey(matchKickerCacheElement.Kicker))
            {
                if (matchKickerCacheElement.onField)
                {
                    // The strict comparison keeps the first kicker found on a tie. With on-field
                    // values 3 and 1, the kicker with 1 becomes captain.
                    if (numberToOwnAttackCorners > teamCaptainSubDict[matchKickerCacheElement.Kicker])
                    {
                        currentCaptain = matchKickerCacheElement.Kicker;
                        numberToOwnAttackCorners = teamCaptainSubDict[matchKickerCacheElement.Kicker];
                    }
                }
            }
        }
        return currentCaptain;
    }

    private void UpdateRows()
    {
        // Runs once per match minute. It rewrites the position-dependent fields, the temporary
        // freshness, morale and rating, the colours and the badges for every spawned row.
        foreach (KeyValuePair<MatchKickerCache, TacticBoardKickerTableRowGUI> kvp in kickerToRowDict)
        {
            kvp.Value.ActualStrength.text = kvp.Key.Kicker.GetDisplayValue(kvp.Key.CurrentPosition);
            kvp.Value.ActualStrengthBorder.color = GUIUtilities.GetColorPositionPreferenceMalusSpecific(KickerAttributesConfig
                .DeterminePositionPreferenceMultiplicator(kvp.Key.Kicker, kvp.Key.CurrentPosition));

            if (kvp.Key.CurrentPosition != Kicker.NewPositions.None)
            {
                kvp.Value.Position.text = SettingsService.GetLocalizedToken(kvp.Key.CurrentPosition.GetLocalizationKey());
            }
            else
            {
                kvp.Value.Position.text = SettingsService.GetLocalizedToken("Bench");
            }

            kvp.Value.Stamina.text = kvp.Key.Kicker.Stamina.ToString();
            kvp.Value.Freshness.text = kvp.Key.TemporaryFreshness.ToString();
            kvp.Value.FreshnessBackground.color = GetFreshnessColor(kvp.Key.TemporaryFreshness);
            kvp.Value.Morale.text = kvp.Key.TemporaryMorale.ToString();
            kvp.Value.MoraleBackground.color = GetMoraleColor(kvp.Key.TemporaryMorale);
            kvp.Value.Rating.text = MEUtils.RoundRatingToPointFiveValues(kvp.Key.TemporaryRating).ToString();

            if (guiRef.KickerToKickerInMatch.ContainsKey(kvp.Key.Kicker))
            {
                kvp.Value.GradeBackground.color = guiRef.KickerToKickerInMatch[kvp.Key.Kicker].GlyphScript.GetGradeColor();
            }
            else
            {
                Debug.LogError($"Kicker '{kvp.Key.Kicker.GetFullFormattedName()}' not present in gui.KickerToKickerInMatch!");
            }

            kvp.Value.JerseyNumberBackground.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kvp.Key.CurrentPosition));
            kvp.Value.JerseyNumberTopLight.color = GUIUtilities.GetLightColorPositionClusterSpecific(Kicker.GetCluster(kvp.Key.CurrentPosition));

            // SetTextColor below sets the name colour again, so its result is the one that shows.
            if (kvp.Key.substitutedOut != 0)
            {
                kvp.Value.Name.color = SubbedOut;
            }
            else if (!kvp.Key.onField)
            {
                kvp.Value.Name.color = Bench;
            }

            SetStatusBadge(kvp.Key, kvp.Value);
            SetTextColor(kvp.Key, kvp.Value);

            //show kicker spec sheet only if home or away kicker is available, else callback won't show kicker spec sheet at all
            List<Kicker> kickers = null;
            // The kicker's own club list becomes the popup's page list. The search checks home
            // first, then away.
            int startIndex = homeKickers.IndexOf(kvp.Key.Kicker);
            if (startIndex >= 0)
            {
                kickers = homeKickers;
            }
            else
            {
                kickers = awayKickers;
                startIndex = awayKickers.IndexOf(kvp.Key.Kicker);
            }
            GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kickers, startIndex, kvp.Value.Button);

            // When the row is clicked, the match is paused through the engine's virtual pause
            // button. This happens when text mode is running and not paused by the user or a
            // pending pause action, or while the engine is calculating.
            kvp.Value.Button.onClick.AddListener(() => 
            {
                if ((guiRef.MEP.CacheContainer.IsTextModeActive && !guiRef.MEP.CacheContainer.IsPausedByUser
                && !guiRef.BtnPause.GetComponent<PauseButton>().IsPauseActionActive) || guiRef.MEP.IsCalculating)
                {
                    guiRef.MEP.VirtualPauseButtonPress();
                }
            });
        }
    }

    /// <summary>
    /// Shows only one badge, in this priority order: injury, red or yellow-red card, yellow card,
    /// captain, goal. With none of these, the badge's grandparent container is hidden.
    /// </summary>
    public void SetStatusBadge(MatchKickerCache matchKicker, TacticBoardKickerTableRowGUI row)
    {
        if (matchKicker.Kicker.Injured) {
            row.StatusIcon.transform.parent.parent.gameObject.SetActive(true);
            row.StatusIcon.overrideSprite = this.gui.Injury;
        } else if (matchKicker.RedCards == 1 || matchKicker.YellowRedCards == 1) {
            row.StatusIcon.transform.parent.parent.gameObject.SetActive(true);
            row.StatusIcon.overrideSprite = this.gui.Card;
            row.StatusIcon.color = Color.red;
        } else if (matchKicker.YellowCards == 1) {
            row.StatusIcon.transform.parent.parent.gameObject.SetActive(true);
            row.StatusIcon.overrideSprite = this.gui.Card;
            row.StatusIcon.color = Color.yellow;
        } else if (matchKicker.Kicker == this.curCap) {
            row.StatusIcon.transform.parent.parent.gameObject.SetActive(true);
            row.StatusIcon.overrideSprite = this.gui.Captain;
        } else if (matchKicker.Goals > 0) {
            row.StatusIcon.transform.parent.parent.gameObject.SetActive(true);
            row.StatusIcon.overrideSprite = this.gui.Goal;
        } else {
            row.StatusIcon.transform.parent.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A substituted-out kicker takes the SubbedOut colour before the bench check. Anyone else off
    /// the field gets Bench, and on-field kickers get the default colour.
    /// </summary>
    private void SetTextColor(MatchKickerCache kicker, TacticBoardKickerTableRowGUI row)
    {
        if (kicker.substitutedOut != 0)
        {
            row.Name.color = SubbedOut;
        }
        else if (!kicker.onField)
        {
            row.Name.color = Bench;
        }
        else
        {
            row.Name.color = this.gui.DefaultTextColor;
        }
    }

    /// <summary>
    /// The order matters here. The dictionary, guiRef and the gradients must exist before
    /// SpawnRows, because spawning fills the dictionary, reads grade colours and evaluates both
    /// gradients.
    /// </summary>
    private void Awake()
    {
        matchData = GameManager.Instance.MatchMgr.UserMatchData;
        kickerToRowDict = new Dictionary<MatchKickerCache, TacticBoardKickerTableRowGUI>();
        mep = SMUtils.Select<MatchEngineProcessor>().Owner;
        guiRef = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
        // The flags are opposites, so home and away always get different colours. Which one gets
        // which depends on whether the user is club 0.
        homeGradientBackground.color = GUIUtilities.GetEnemyOrUserColor(matchData.GetUserClubIndex() != 0);
        awayGradientBackground.color = GUIUtilities.GetEnemyOrUserColor(matchData.GetUserClubIndex() == 0);
        homeName.text = matchData.Clubs[0].Name;
        awayName.text = matchData.Clubs[1].Name;
        homeTeamLogo.overrideSprite = matchData.Clubs[0].TeamLogo;
        awayTeamLogo.overrideSprite = matchData.Clubs[1].TeamLogo;
        InitializeGradients();
        lastUpdatedMinute = 0;

        SpawnRows(0);
        SpawnRows(1);

        // Only kickers with rows are given to the sorter. Subscribing Sort afterwards means later
        // sorter updates reorder these rows.
        sorter.SetRawKickerList(kickerToRowDict.Keys.Select(x => x.Kicker).ToList(), false);
        sorter.ListUpdater += Sort;

        // Rescales the scroll table along the vertical axis after both clubs' rows exist.
        dataTable.ScaleScrollTable(null, 0f, RectTransform.Axis.Vertical, false);
    }

    /// <summary>
    /// Rebuilds every row, for example after the lineup changes. Old rows go back through
    /// Pool.Destroy before the dictionary is cleared and refilled, and then the sorter gets the new
    /// kicker list.
    /// </summary>
    public void Reinitialize()
    {
        foreach (TacticBoardKickerTableRowGUI row in kickerToRowDict.Values)
        {
            Pool.Destroy(row.gameObject);
        }

        kickerToRowDict.Clear();

        SpawnRows(0);
        SpawnRows(1);

        // The ListUpdater subscription from Awake is not repeated, so Sort stays attached exactly
        // once.
        sorter.SetRawKickerList(kickerToRowDict.Keys.Select(x => x.Kicker).ToList(), false);
    }

    private void Update()
    {
        // if the minute is new -> update the data (better performance)
        if (lastUpdatedMinute != mep.CurrentMinute)
        {
            // The minute is stored after the refresh, so UpdateRows runs once for each minute
            // change the engine reports.
            UpdateRows();
            lastUpdatedMinute = mep.CurrentMinute;
        }
    }
}
