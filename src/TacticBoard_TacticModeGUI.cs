/*
 * Runs the tactic mode of the tactic board during a live match. Awake caches the match day data
 * and the shared GUI, fills the bench, wires the enemy, glyph and heat map switches, and applies
 * the stored portrait and enemy-visibility settings. NotePlayerDoneSubstitutions records a
 * substitution by updating the feed, the kicker icon, the match data and the captain, while
 * TempSubstitutions is used as a stack of pending ones. OnEnable and OnDisable switch line-up
 * configuration and kicker dragging on and off.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;

public class TacticBoard_TacticModeGUI : MonoBehaviour
{
    public Transform BenchAnchor;
    public TextMeshProUGUI SubCounter;

    //Unsaved subs that have have already happend during this match
    public List<MatchData.Substitution> TempSubstitutions;
    //Unsaved subs that have have not happend during this match yey but are requested 
    public List<KeyValuePair<Kicker, Kicker>> KickerForKickerSubstitutions;

    /// <summary>
    /// SwitchGlyphs is optional: Awake null-checks it and only wires ToggleGlyphs when it is set.
    /// The other two switches are always used.
    /// </summary>
    public ButtonScript_Redesign SwitchGlyphs;
    public ButtonScript_Redesign HeatMapSwitch;
    public ButtonScript_Redesign EnemySwitch;

    public GameObject HeatMapPanel;

    public TacticsBoard_Kickers KickerTab;
    public TacticsBoard_StyleFormation FormationTab;
    public TacticBoardStyleFormationGUI FormationGUI;

    private MatchDayData data;
    private MatchLiveFeedGUI guiScript;
    
    /// <summary>
    /// Whether kicker portraits are shown; it flips with every ToggleKickerGlyphs call made by
    /// ToggleGlyphs, and each change is saved to the settings.
    /// </summary>
    private bool glyphmode;
    private bool enemysAreShown = true;

    /// <summary>
    /// The live feed entry and the SubstitutedIn icon are set first. The substitution is then
    /// written to the match data at the current minute, and the captain display is refreshed last,
    /// after the line-up has changed.
    /// </summary>
    public void NotePlayerDoneSubstitutions(Kicker kickerIn, Kicker kickerOut)
    {
        MatchData matchData = GameManager.Instance.MatchMgr.UserMatchData;

        int userClubIndex = matchData.GetUserClubIndex();
        StateMachines.MatchViewStates.UpdateLiveFeed.ActionType actionType =
                StateMachines.MatchViewStates.UpdateLiveFeed.ActionType.Substitution;

        guiScript.MEP.SetGUIData(matchData.MatchTeams[userClubIndex], actionType,
                            guiScript.MEP.CurrentMinute,
                            kickerIn.MatchKicker, kickerOut, null);

        guiScript.KickerToKickerInMatch[kickerIn].SetInformationIcon(KickerInMatch.InformationIcon.SubstitutedIn);

        matchData.NoteSubstitution(kickerIn.MatchKicker, kickerOut.MatchKicker,
                                   guiScript.MEP.CurrentMinute, kickerIn.CurrentClub);

        KickerTab.UpdateCaptain();
    }

    /// <summary>
    /// The argument order here puts kickerOut before kickerIn, but the Substitution is built with
    /// kickerIn first.
    /// </summary>
    public void AddTempSubstitution(MatchClubCache team, int currentMinute, MatchKickerCache kickerOut, MatchKickerCache kickerIn)
    {
        TempSubstitutions.Add(new MatchData.Substitution(kickerIn.Kicker, kickerOut.Kicker, currentMinute, team.Club));
    }

    /// <summary>
    /// Drops the most recent temporary substitution. The list must not be empty, because
    /// RemoveAt(-1) throws.
    /// </summary>
    public void RemoveLastSubstitution()
    {
        TempSubstitutions.RemoveAt(TempSubstitutions.Count - 1);
    }

    void Awake()
    {
        data = GameManager.Instance.MatchMgr.MatchDayData;
        guiScript = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;

        TempSubstitutions = new List<MatchData.Substitution>();
        KickerForKickerSubstitutions = new List<KeyValuePair<Kicker, Kicker>>();
        // Needs data and guiScript from the lines above.
        FillBench();

        if (SwitchGlyphs != null)
        {
            SwitchGlyphs.GetButton().onClick.AddListener(() => { ToggleGlyphs(); });
        }

        EnemySwitch.SetActiveExtern();
        EnemySwitch.GetButton().onClick.AddListener(() => { ToggleEnemys(); });
        HeatMapSwitch.GetButton().onClick.AddListener(() => { ToggleHeatMap(); });

        glyphmode = SettingsService.AppSettings.GetTacticBoardShowPortraits();

        // ToggleKickerGlyphs is the same call that ToggleGlyphs makes on each switch; it runs once
        // here so the kickers match the stored setting.
        if (glyphmode)
        {
            if (SwitchGlyphs != null)
                SwitchGlyphs.AskForActiveButton(SwitchGlyphs.GetButton());
            KickerInMatch.ToggleKickerGlyphs(guiScript.KickerToKickerInMatch.Values);
        }
        else if (SwitchGlyphs != null)
        {
            SwitchGlyphs.AskForActiveButton(null);
        }

        enemysAreShown = SettingsService.AppSettings.GetTacticBoardShowEnemies();

        // Enemies are hidden only through the CanvasGroup alpha, so the enemy field itself stays
        // active.
        if (enemysAreShown)
        {
            guiScript.EnemyField.GetComponent<CanvasGroup>().alpha = 1;
            EnemySwitch.AskForActiveButton(EnemySwitch.GetButton());
        }
        else
        {
            guiScript.EnemyField.GetComponent<CanvasGroup>().alpha = 0;
            EnemySwitch.AskForActiveButton(null);
        }

    }

    private void FillBench()
    {
        foreach (KeyValuePair<Kicker, Vector2> pair in data.UserLineUp.Bench)
        {
            if (pair.Key != null)
            {
                guiScript.CreateBenchKicker(pair.Key, false, BenchAnchor);
            }
        }
    }

    /// <summary>
    /// Flips enemy visibility, updates the switch's active look and saves the new value, which
    /// Awake reads back next time.
    /// </summary>
    private void ToggleEnemys()
    {
        if (enemysAreShown)
        {
            guiScript.EnemyField.GetComponent<CanvasGroup>().alpha = 0;
            enemysAreShown = false;
            EnemySwitch.AskForActiveButton(null);
        }
        else
        {
            guiScript.EnemyField.GetComponent<CanvasGroup>().alpha = 1;
            enemysAreShown = true;
            EnemySwitch.AskForActiveButton(EnemySwitch.GetButton());
        }
        SettingsService.AppSettings.SetTacticBoardShowEnemies(enemysAreShown);
    }

    private void ToggleGlyphs()
    {
        KickerInMatch.ToggleKickerGlyphs(guiScript.KickerToKickerInMatch.Values);
        if (glyphmode)
        {
            SwitchGlyphs.AskForActiveButton(null);
            glyphmode = false;
        }
        else
        {
            SwitchGlyphs.AskForActiveButton(SwitchGlyphs.GetButton());
            glyphmode = true;
        }
        SettingsService.AppSettings.SetTacticBoardShowPortraits(glyphmode);
    }

    /// <summary>
    /// Uses activeInHierarchy, so a panel that is active itself but sits under an inactive parent
    /// counts as hidden and is set active again. Unlike the other switches, this state is not
    /// saved.
    /// </summary>
    private void ToggleHeatMap()
    {
        if (HeatMapPanel.activeInHierarchy)
        {
            HeatMapPanel.SetActive(false);
            HeatMapSwitch.AskForActiveButton(null);
        }
        else
        {
            HeatMapPanel.SetActive(true);
            HeatMapSwitch.AskForActiveButton(HeatMapSwitch.GetButton());
        }
    }

    /// <summary>
    /// Dragging is enabled only outside injury mode and before the match is finished.
    /// </summary>
    void OnEnable()
    {
        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.LineUpConfiguration = true;
        if (!SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.InjuryModus && !SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.IsMatchFinished)
        {
            SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SetDragabilityOfAllKicker(true);
        }
    }

    /// <summary>
    /// In injury mode, dragging is left as it is.
    /// </summary>
    void OnDisable()
    {
        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.LineUpConfiguration = false;
        if (!SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.InjuryModus)
        {
            SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SetDragabilityOfAllKicker(false);
        }
    }
}
