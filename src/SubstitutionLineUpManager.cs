/*
 * Drives the in-match substitution popup: it spawns the line-up view under Anchor, loads a line-up
 * into it, and on Save writes the built line-up and the working play styles back to the match day
 * data. Start caches the match day data, the live feed GUI and its formation tab, then calls
 * InitializeGUI. A fresh init clears pending substitutions, copies the play styles and individual
 * line-ups, and reads the remaining counters. A reinit through ReInitializeGUI keeps those values
 * and loads the copy it was given. Saving also applies pending substitutions and can open the
 * halftime speech popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Linq;







public class SubstitutionLineUpManager : MonoBehaviour, IPopUp
{
    public SubstitutionPopupGUI LineUpGUI;
    public GameObject SubstitutionLineUpView;
    public Transform Anchor;

    public Button BtnAccept;
    public Button BtnReset;

    public TextMeshProUGUI PhrasesCount;
    public TextMeshProUGUI SubstitutionCount;

    /// <summary>
    /// Working counters, read from the match day data on a fresh init and written back on save.
    /// </summary>
    public int PhrasesCountValue;
    public int SubstitutionCountValue;
    public bool SubstitutionPhaseReduced;

    public PopUpManager Manager { get; set; }

    private Club userClub;

    private MatchDayData data;

    /// <summary>
    /// Working copies, so edits reach the match day data only through SaveSubstitutions.
    /// </summary>
    public Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle> PlayStyles;
    public Enums.Tactics.PlayStyle.ID SelectedPlayStyle;
    public LineUp currentLineUp;
    public Dictionary<int, LineUp> IndividualLineUps = new Dictionary<int, LineUp>();
    
    //Kicker(from)->Kicker(to)
    public Dictionary<Kicker,Kicker> TempSubstitution;
  

    TacticsBoard_StyleFormation formationScript;
    MatchLiveFeedGUI mlfg;
    private bool GUIInitialized;
    

    /// <summary>
    /// Each play style is copied through PlayStyle.Copy, and each individual line-up through
    /// LineUp.Copy. A null entry is replaced by a copy of the user line-up, so every key ends up
    /// with a line-up.
    /// </summary>
    public void SetPlaystyles()
    {
        SelectedPlayStyle = GameManager.Instance.MatchMgr.MatchDayData.SelectedPlayStyle;
        PlayStyles = new Dictionary<Enums.Tactics.PlayStyle.ID, PlayStyle>();
        foreach (var pStyle in GameManager.Instance.MatchMgr.MatchDayData.PlayStyles)
        {
            PlayStyle style = PlayStyle.Copy(pStyle.Value);
            PlayStyles.Add(pStyle.Key, style);
        }

        Dictionary<int, LineUp> indivLus = GameManager.Instance.MatchMgr.MatchDayData.IndividualLineUps;
        IndividualLineUps = new Dictionary<int, LineUp>();
        foreach (var lp in indivLus)
        {
            if (lp.Value == null)
            {
                IndividualLineUps.Add(lp.Key,LineUp.Copy(GameManager.Instance.MatchMgr.MatchDayData.UserLineUp));
                continue;
            }
            IndividualLineUps.Add(lp.Key,LineUp.Copy(lp.Value));

        }
        
        
    }
    
    public void SetPlayStyleSettings(PlayStyle newPlayStylesettings)
    {
        if (newPlayStylesettings != null)
        {
            // The entry is keyed by the style's own PlayStyleType, which replaces an existing
            // entry or adds a new one.
            PlayStyles[newPlayStylesettings.PlayStyleType] = newPlayStylesettings;
            
        }
        else
        {
            Debug.LogError("Error: Tried to set new play style settings but play style parameter is null!");
        }
    }

    public PlayStyle GetSelectedPlayStyle()
    {
        // The Dictionary indexer throws if SelectedPlayStyle has no entry, so SetPlaystyles must
        // run first.
        return PlayStyles[SelectedPlayStyle];
    }




    /// <summary>
    /// Sets the manager back-reference before the view's init calls, then kickers, line-up,
    /// counter, GUI and positions. It ends by calling SetHotfix, so the next save after any load
    /// uses BuildLineUpHotFix.
    /// </summary>
    private void loadLineUp(LineUp toLoadLineUp)
    {
        LineUpGUI.LoadLineUpManager = this;
        LineUpGUI.InitKickers(toLoadLineUp.GetAllKicker());
        LineUpGUI.InitLineUp(toLoadLineUp);
        LineUpGUI.InitSubstitutionCounter();
        LineUpGUI.UpdateGUI(toLoadLineUp);
        LineUpGUI.UpdateLocalPositions();

        SetHotfix();
    }
    
    private LineUp reInitializeLineUp;
    private bool reInitialize = false;

    /// <summary>
    /// The copy keeps later edits on the passed line-up out of the reload. reInitialize tells
    /// InitializeGUI to keep the counters, play styles and pending substitutions.
    /// </summary>
    public void ReInitializeGUI(LineUp toLoad = null)
    {
        if(toLoad!=null)
        {
            reInitializeLineUp = LineUp.Copy(toLoad);
        }
        reInitialize = true;  
        ResetGUI();  
        
    }
    
   
    
    /// <summary>
    /// A pending reinit line-up is used once and then cleared. Otherwise the match day user line-up
    /// is loaded.
    /// </summary>
    public void InitializeSelectedLineUp()
    {
        if (reInitializeLineUp != null)
        {
            loadLineUp(reInitializeLineUp);
            reInitializeLineUp = null;

            return;
        }
        
        loadLineUp(GameManager.Instance.MatchMgr.MatchDayData.UserLineUp);
    }


    /// <summary>
    /// The old view is destroyed and a new one is spawned. Clearing GUIInitialized makes
    /// InitializeGUI run its full setup and wire the new view's Save and Undo buttons.
    /// </summary>
    public void ResetGUI()
    {
        if (LineUpGUI != null)
        {
            GUIUtilities.DestroyGUI(LineUpGUI.gameObject);
            LineUpGUI = null;
        }

        GUIInitialized = false;
        LineUpGUI = GUIUtilities.SpawnGUI(SubstitutionLineUpView, true, Anchor).GetComponent<SubstitutionPopupGUI>();
        LineUpGUI.LoadLineUpManager = this;
        InitializeGUI();
    }
    
  
    /// <summary>
    /// 1 means the normal build and 0 means the next save uses the hotfix build. SetHotfix sets 0
    /// and one save sets it back to 1.
    /// </summary>
    private int hotfixed = 1;
    
    public void SetHotfix()
    {
        hotfixed = 0;
    }
    
    
    private void SaveSubstitutions()
    {
        LineUp newLineUp;
        if (hotfixed == 0)
        {
            newLineUp = LineUpGUI.BuildLineUpHotFix();
            hotfixed = 1;

        }
        else
        {
            newLineUp = LineUpGUI.BuildLineUp();
        }


        
        // The new line-up is stored on the selected play style and in the data, then drawn on the
        // formation tab.
        GetSelectedPlayStyle().SetSelectedLineUp(newLineUp);
        data.SetLineUp(newLineUp);

        formationScript.UpdateField(newLineUp);

        //Turn on playstyle button for the rest of the match
        mlfg.BtnSubstitution.GetComponentInParent<ButtonScript_RedesignToggle>().SetNormalExtern();
        mlfg.BtnSubstitution.interactable = true;
        
        // Computed from the pending substitutions before that list is cleared further down.
        mlfg.MEP.AreNewKickersOnPitch = mlfg.TacticModeGUI.TempSubstitutions.Count > 0;

        //Check if it was the halftime break to distinguish between
        // a regular substitution and halftime substitution
        if (!mlfg.MEP.FirstHalftimeBreak)
            mlfg.MEP.VirtualPauseButtonPress();


        // save the phases and phrases to game manager
        data.SubstitutionPhasesLeft = PhrasesCountValue;
        data.SubstitutionsLeft = SubstitutionCountValue;

        // Each pending substitution is noted before the list is cleared, and the clear follows so
        // they are not noted twice.
        foreach (var ts in mlfg.TacticModeGUI.TempSubstitutions)
        {
            mlfg.TacticModeGUI.NotePlayerDoneSubstitutions(ts.IncomingKicker, ts.OutcomingKicker);
        }



        mlfg.TacticModeGUI.TempSubstitutions.Clear();

        mlfg.DrawHeatMapForAll();

          // save the playstyle
          data.PlayStyles = PlayStyles;
          data.SetPlayStyleSettings(GetSelectedPlayStyle());
          data.SelectedPlayStyle = SelectedPlayStyle;
          // Update the formation gui in case of overridden playstyle change
          mlfg.TacticModeGUI.FormationGUI.UpdatePlaystyle();


        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);

        // After the popup is despawned, the halftime speech popup follows during the first
        // halftime break.
        if (mlfg.MEP.FirstHalftimeBreak)
        {
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.HalftimeSpeechPopup);
            
        }

    }


    void Start()
    {
        // These references must be cached before InitializeGUI, which uses mlfg on a fresh init.
        data = GameManager.Instance.MatchMgr.MatchDayData;
        mlfg = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
        this.formationScript = mlfg.TacticModeGUI.FormationTab;
        InitializeGUI();
    }

    public void InitializeGUI()
    {




        if (!GUIInitialized)
        {



            //if we are reusing it we dont want to nuke what we have
            if (!reInitialize)
            {
                //wipe out anything previously recorded for subs
                mlfg.TacticModeGUI.TempSubstitutions.Clear();

                SetPlaystyles();

                PhrasesCountValue = GameManager.Instance.MatchMgr.MatchDayData.SubstitutionPhasesLeft;
                SubstitutionCountValue = GameManager.Instance.MatchMgr.MatchDayData.SubstitutionsLeft;

                TempSubstitution = new Dictionary<Kicker, Kicker>();
            }

            InitializeSelectedLineUp();

            BtnAccept = LineUpGUI.Save;
            BtnReset = LineUpGUI.Undo;
            // Set to -1 so the handlers below run unless a right click is recorded after this
            // point.
            MouseButtonControl.lastMouseButton = -1;
            BtnAccept.onClick.AddListener(() =>
            {
                if (MouseButtonControl.lastMouseButton != (int)MouseButtonControl.MouseButton.RIGHT)
                {
                    SaveSubstitutions();
                }
            });

            BtnReset.onClick.AddListener(() =>
            {
                // By right clicking this button you would trigger another popup that would carry the playstyle but
                // only one left click will reset the playstyle
                if (MouseButtonControl.lastMouseButton != (int)MouseButtonControl.MouseButton.RIGHT)
                {
                    ResetGUI();
                }
            });

            // This guard keeps a second call on the same view from adding duplicate Save and Undo
            // listeners. Only ResetGUI clears it.
            GUIInitialized = true;
            reInitialize = false;
        }
    }
}
