/*
 * Drives the tactics board panel where the user picks a play style and one of four formations.
 * After one frame's delay it loads the match-day data, localizes the style labels, adds any
 * missing individual lineups, draws signed training bars and wires the click handlers. Choosing a
 * style stores it in the match-day data, relabels the formation buttons and re-applies that
 * style's stored formation. Choosing a formation builds or reuses a lineup, merges the previous
 * field players into it, and pushes it to the play style, the match-day data and the field view.
 * The handlers share matchDayData and _curPlayStyle, so InitGUI has to run before any click or
 * UpdatePlaystyle call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class TacticBoardStyleFormationGUI : MonoBehaviour
{
    #region [Prefab] 

    [Header("Buttons")] 
    [Space(2f)] 
    [SerializeField] private List<ButtonScript_Redesign> PlayStyleButtons;
    /// <summary>
    /// Indices 0 to 3 are wired in SetupBaseButtons and match the keys of IndividualLineUps.
    /// </summary>
    [SerializeField] private List<ButtonScript_Redesign> FormationButtons;

    [Header("Buttons")]
    [Space(2f)]
    [SerializeField] private List<CellComponentFillBar> PlayStyleTraingBarsNegative;
    [SerializeField] private List<CellComponentFillBar> PlayStyleTraingBarsPositive;
    
    [Header("Texts")]
    [Space(2f)]
    [SerializeField] private List<TMPro.TextMeshProUGUI> PlayStyleTexts;
    /// <summary>
    /// One label per formation button; SetFormationButtonTexts reads formations[i] or
    /// IndividualLineUps[i] for every index of this list.
    /// </summary>
    [SerializeField] private List<TMPro.TextMeshProUGUI> FormationTexts;
   

    
    [Header("Scripts")] 
    [Space(2f)] 
    [SerializeField] public TacticsBoard_StyleFormation TacticBoardTactics;
    
    #endregion
    
    #region [Private Members]
   
    private UnityEngine.UI.Button _selectedPlayStyleButton;
    private UnityEngine.UI.Button _selectedFormationButton;
    private PlayStyle _curPlayStyle;
    private MatchDayData matchDayData;
    private User _curUser;
    private LineUp formationLineUp;
    private Enums.Tactics.PlayStyle.ID previouslySelectedStyle;

    #endregion
    
    #region [Unity Draw Functions]

    /// <summary>
    /// InitGUI runs only after the first frame has finished rendering, not during Start itself.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        InitGUI();
    }
    
    
    
    #endregion

    #region [GUI Data Loading]

    /// <summary>
    /// Re-syncs the button highlights and formation labels with the style and formation stored in
    /// matchDayData without touching any lineup; it does nothing while the panel is inactive in the
    /// hierarchy.
    /// </summary>
    public void UpdatePlaystyle()
    {
        if (gameObject.activeInHierarchy)
        {
            _curPlayStyle = matchDayData.GetSelectedPlayStyle();

            _selectedPlayStyleButton = PlayStyleButtons[(int) _curPlayStyle.PlayStyleType].GetButton();
            SetSelectedPlayStyleButton(_selectedPlayStyleButton);

            _selectedFormationButton =
                FormationButtons[matchDayData.GetSelectedPlayStyle().SelectedFormation].GetButton();
            SetSelectedFormationButton(_selectedFormationButton);
            SetFormationButtonTexts();
        }
    }
    
    private void InitGUI()
    {
        matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
        _curPlayStyle = matchDayData.GetSelectedPlayStyle();

        // Each index is cast to a play style ID, so PlayStyleTexts must be in enum order.
        for (int i = 0; i < PlayStyleTexts.Count; i++)
        {   
            PlayStyleTexts[i].text = SettingsService.GetLocalizedText(LocalizationEnumExtensions.GetLocalizationKey((Enums.Tactics.PlayStyle.ID)i), LocalizationManager.Category.Words);
        }

        // Runs before SetupBaseButtons, whose SetFormationButtonTexts reads
        // IndividualLineUps[0..3] when the individual style is selected.
        CheckForInitializedIndividualLineups();
        
        SetupTrainingProgressBars();
        SetupBaseButtons();
    }


    /// <summary>
    /// Shows each style's club skill progress as a two-sided bar. The sign picks which bar is
    /// filled, the magnitude becomes its fill, and the other bar is emptied. For example, progress
    /// -0.4 fills the negative bar to 0.4 and the positive bar to 0.
    /// </summary>
    private void SetupTrainingProgressBars()
    {
        Club curUserClub = GameManager.Instance.GetClubOfCurrentUser();
        int amountOfBars = PlayStyleTraingBarsPositive.Count;
        // Bars are indexed like the buttons, so all three lists must have the same length;
        // otherwise only an error is logged and no bar is drawn.
        if (PlayStyleTraingBarsNegative.Count == amountOfBars && amountOfBars == PlayStyleButtons.Count)
        {
            for (int i = 0; i < amountOfBars; i++)
            {
                Enums.Tactics.PlayStyle.ID curType = (Enums.Tactics.PlayStyle.ID) i;

                // An ID that the switch does not list keeps 0 and so shows as empty on both bars.
                float curProgress = 0.0f;
                
                switch (curType)
                {
                    
                    case Enums.Tactics.PlayStyle.ID.LongBalls:
                         curProgress = curUserClub.ClubSkills[Clubs.Skills.ID.LongBallsStyle].Progress;
                        break;
                    case Enums.Tactics.PlayStyle.ID.CounterPressing:
                        curProgress = curUserClub.ClubSkills[Clubs.Skills.ID.CounterPressingStyle].Progress;
                        break;
                    case Enums.Tactics.PlayStyle.ID.TikiTaka:
                        curProgress = curUserClub.ClubSkills[Clubs.Skills.ID.TikiTakaStyle].Progress;
                        break;
                    case Enums.Tactics.PlayStyle.ID.Counter:
                        curProgress = curUserClub.ClubSkills[Clubs.Skills.ID.CounterStyle].Progress;
                        break;
                    case Enums.Tactics.PlayStyle.ID.WingPlay:
                        curProgress = curUserClub.ClubSkills[Clubs.Skills.ID.WingPlay].Progress;
                        break;
                    case Enums.Tactics.PlayStyle.ID.BallPossession:
                        curProgress = curUserClub.ClubSkills[Clubs.Skills.ID.BallPossessionStyle].Progress;
                        break;
                    case Enums.Tactics.PlayStyle.ID.Block:
                        curProgress = curUserClub.ClubSkills[Clubs.Skills.ID.BlockStyle].Progress;
                        break;
                    case Enums.Tactics.PlayStyle.ID.Individual:
                        curProgress = curUserClub.ClubSkills[Clubs.Skills.ID.IndividualStyle].Progress;
                        break;
                    default:
                        break;
                }

                // Zero takes this branch, which sets both bars to 0.
                if (curProgress >= 0)
                {
                    PlayStyleTraingBarsNegative[i].SetForegroundFillBar(0.0f);
                    PlayStyleTraingBarsPositive[i].SetForegroundFillBar(Mathf.Abs(curProgress));
                }
                else
                {
                    PlayStyleTraingBarsNegative[i].SetForegroundFillBar(Mathf.Abs(curProgress));
                    PlayStyleTraingBarsPositive[i].SetForegroundFillBar(0.0f);
                }
            }
            
        }
        else
        {
            Debug.LogError(
                "Error: Tried to setup training progress bar, but amount of positive and negative bars does not match to eachother or the amount of play styles! This is not allowed!");
        }
    }

    /// <summary>
    /// Each lambda captures a constant ID or index rather than a loop variable, so every button
    /// passes its own value.
    /// </summary>
    private void SetupBaseButtons()
    {
        PlayStyleButtons[(int) Enums.Tactics.PlayStyle.ID.LongBalls].GetButton().onClick.AddListener(() =>
        {
            SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.LongBalls);
        });
        
        PlayStyleButtons[(int) Enums.Tactics.PlayStyle.ID.CounterPressing].GetButton().onClick.AddListener(() =>
        {
            SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.CounterPressing);
        });
        
        PlayStyleButtons[(int) Enums.Tactics.PlayStyle.ID.TikiTaka].GetButton().onClick.AddListener(() =>
        {
            SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.TikiTaka);
        });

        PlayStyleButtons[(int) Enums.Tactics.PlayStyle.ID.Counter].GetButton().onClick.AddListener(() =>
        {
            SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.Counter);
        });
        
        PlayStyleButtons[(int) Enums.Tactics.PlayStyle.ID.WingPlay].GetButton().onClick.AddListener(() =>
        {
            SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.WingPlay);
        });
        
        PlayStyleButtons[(int) Enums.Tactics.PlayStyle.ID.BallPossession].GetButton().onClick.AddListener(() =>
        {
            SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.BallPossession);
        });
        
        PlayStyleButtons[(int) Enums.Tactics.PlayStyle.ID.Block].GetButton().onClick.AddListener(() =>
        {
            SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.Block);
        });
        
        PlayStyleButtons[(int) Enums.Tactics.PlayStyle.ID.Individual].GetButton().onClick.AddListener(() =>
        {
            SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.Individual);
        });
        
        
        
        // Only four formation buttons get a handler; any entries in FormationButtons beyond index
        // 3 stay unwired.
        FormationButtons[0].GetButton().onClick.AddListener(() =>
        {
            SetFormation(0);
        });
        
        FormationButtons[1].GetButton().onClick.AddListener(() =>
        {
            SetFormation(1);
        });
        
        FormationButtons[2].GetButton().onClick.AddListener(() =>
        {
            SetFormation(2);
        });
        
        FormationButtons[3].GetButton().onClick.AddListener(() =>
        {
            SetFormation(3);
        });
        


        // Highlights the buttons for the stored style and formation without calling SetFormation,
        // so the current lineup is left as it is.
        _selectedPlayStyleButton = PlayStyleButtons[((int) _curPlayStyle.PlayStyleType)].GetButton();
        SetSelectedPlayStyleButton(_selectedPlayStyleButton);


        _selectedFormationButton = FormationButtons[matchDayData.GetSelectedPlayStyle().SelectedFormation].GetButton();
        SetSelectedFormationButton(_selectedFormationButton);
        
        SetFormationButtonTexts();
    }

    #endregion

    #region [SetFunctions]
    
    /// <summary>
    /// For regular styles, each formation prefab name becomes a dash-separated digit label.
    /// Regex.Split on non-digits followed by Join with null keeps only the digits, so a name like
    /// "Form_442" gives "442" and then "4-4-2", one dash between every single digit. For the
    /// individual style, the label is the cluster count of the lineup stored in that slot.
    /// </summary>
    private void SetFormationButtonTexts()
    {
        List<GameObject> formations = _curPlayStyle.GetPlayStyleFormations();
        for (int i = 0; i < FormationTexts.Count; i++)
        {
            string txt ="";
            if (_curPlayStyle.PlayStyleType != Enums.Tactics.PlayStyle.ID.Individual)
            {
                string numOnlyStr = string.Join(null, Regex.Split(formations[i].name, "[^\\d]"));
                for (int j = 0; j < numOnlyStr.Length; j++)
                {
                    txt += numOnlyStr[j];
                    if (j < numOnlyStr.Length - 1)
                    {
                        txt += "-";
                    }
                }
            }
            else
            {
                txt = matchDayData.IndividualLineUps[i].GetClusterCount();
            }
            FormationTexts[i].text = txt;
        }
    }
    
   
    /// <summary>
    /// Passes the selected button to each play style button through AskForActiveButton, so the
    /// whole row is updated together.
    /// </summary>
    private void SetSelectedPlayStyleButton(UnityEngine.UI.Button selectedButton)
    {
        foreach (ButtonScript_Redesign btn in PlayStyleButtons)
        {
            btn.AskForActiveButton(selectedButton);
        }
    }

    /// <summary>
    /// Makes sure keys 0 to 3 exist in IndividualLineUps by building a default individual lineup
    /// for each missing slot; existing entries are left untouched.
    /// </summary>
    private void CheckForInitializedIndividualLineups()
    {
        for (int i = 0; i < 4; i++)
        {
            if (!matchDayData.IndividualLineUps.ContainsKey(i))
            {
                matchDayData.IndividualLineUps.Add(i, CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID.Individual, i));
            }
        }
    }

    /// <summary>
    /// Public entry point that switches the style exactly as a click on its button would.
    /// </summary>
    public void updateSelectedPlaystyle(Enums.Tactics.PlayStyle.ID playStyleType)
    {
        SetSelectedPlayStyle(playStyleType);
    }

    /// <summary>
    /// Refreshes matchDayData and the current user only when GameManager and a current user exist;
    /// otherwise the cached matchDayData is kept.
    /// </summary>
    private void SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID playStyleType)
    {
        if (GameManager.Instance != null && GameManager.Instance.GetCurrentUser() != null)
        {
            matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
            _curUser = GameManager.Instance.GetCurrentUser();
            previouslySelectedStyle = _curUser.userSettings.SelectedPlayStyle;
        }

        int index = (int)playStyleType;
        _selectedPlayStyleButton = PlayStyleButtons[index].GetButton();
        SetSelectedPlayStyleButton(PlayStyleButtons[index].GetButton());

        // Without match-day data the new style is only highlighted, and _curPlayStyle still refers
        // to the previous style.
        if (matchDayData != null)
        {
            matchDayData.SelectedPlayStyle = (Enums.Tactics.PlayStyle.ID)index;
            _curPlayStyle = matchDayData.GetSelectedPlayStyle();
        }
        
        SetFormationButtonTexts();
        // Re-applies the new style's own stored formation, which rebuilds and publishes its
        // lineup.
        SetFormation(_curPlayStyle.SelectedFormation);
    }

    private void SetSelectedFormationButton(UnityEngine.UI.Button selectedButton)
    {
        foreach (ButtonScript_Redesign btn in FormationButtons)
        {
            btn.AskForActiveButton(selectedButton);
        }
    }

    /// <summary>
    /// Builds the lineup for the given formation slot, then hands that same object to the play
    /// style, the match-day data and, if set, the field view.
    /// </summary>
    private void SetFormation(int formationIndex)
    {
        _selectedFormationButton = FormationButtons[formationIndex].GetButton();
        SetSelectedFormationButton(FormationButtons[formationIndex].GetButton());
        LineUp lineup;
        // Regular styles get a fresh default lineup on every call, filled with the current field
        // players.
        if (matchDayData.SelectedPlayStyle != Enums.Tactics.PlayStyle.ID.Individual)
        {
            _curPlayStyle.SetFormation(formationIndex);
            lineup = CreateDefaultLineUp(matchDayData.SelectedPlayStyle, formationIndex);
        }
        else
        {
            // A missing slot gets a new default lineup; an existing one keeps its layout, but its
            // players are reconciled with the current UserLineUp.
            if(!matchDayData.IndividualLineUps.ContainsKey(formationIndex))
            {
                matchDayData.IndividualLineUps.Add(formationIndex, CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID.Individual, formationIndex));
            }
            else
            {
                // The stored lineup is given the current non-null field players through CleanUp
                // before its own players are collected.
                List<Kicker> previousKickers = matchDayData.UserLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();
                matchDayData.IndividualLineUps[formationIndex].CleanUp(previousKickers);
    
                var curPlayers = matchDayData.IndividualLineUps[formationIndex].GetAllFieldKickers()
                    .Select(x => x.Key).Where(x => x != null)
                    .ToList();
                // Check for old kickers and place in new Linup
                LineUp old = matchDayData.UserLineUp;
                if (old != null)
                {
                    // Only current field players that are not already in the stored lineup are
                    // merged in, through GenerateOptimalLineUp with the MostExperienced option.
                    var oldPlayers = old.GetAllFieldKickers().Select(x => x.Key)
                        .Where(x => x != null && !curPlayers.Contains(x)).ToList();
                    if (oldPlayers.Count > 0)
                    {
                        matchDayData.IndividualLineUps[formationIndex] = Utils.LineUpHelper.GenerateOptimalLineUp(matchDayData.IndividualLineUps[formationIndex], oldPlayers, Utils.LineUpHelper.LineUpOption.MostExperienced);
                    }
    
                   // The bench is taken from the current lineup, so it carries over when switching
                   // slots.
                   matchDayData.IndividualLineUps[formationIndex].Bench = old.Bench;
                }
            }

            
            
            previouslySelectedStyle = _curPlayStyle.PlayStyleType;
            _curPlayStyle.SetFormation(formationIndex);
            lineup = matchDayData.IndividualLineUps[formationIndex];

        }

        // The same lineup object is stored on the play style and in the match-day data, and drawn
        // on the field.
        _curPlayStyle.SetSelectedLineUp(lineup);
        matchDayData.SetLineUp(lineup);
        if (TacticBoardTactics != null)
        {
            TacticBoardTactics.UpdateField(lineup, true);
        }
    }

    /// <summary>
    /// Generates the template for the given style and formation slot. If a user lineup exists, its
    /// non-null field players are fitted into the template with the MostExperienced option and its
    /// bench is copied over. With no previous lineup, the bare template is returned. It reads
    /// UserLineUp from GameManager rather than from the cached matchDayData.
    /// </summary>
    private LineUp CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID lineUpPlayStyleSource, int selectedFormationButtonIdx)
    {
        LineUp createdLineUp = Utils.LineUpHelper.GeneratePlayStyleBasedFormationLineUp(lineUpPlayStyleSource, selectedFormationButtonIdx);
        LineUp old = GameManager.Instance.MatchMgr.MatchDayData.UserLineUp;
        if (old != null)
        {
            var oldPlayers = old.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null)
                .ToList();
            if (oldPlayers.Count > 0)
            {
                createdLineUp =
                    Utils.LineUpHelper.GenerateOptimalLineUp(createdLineUp, oldPlayers, Utils.LineUpHelper.LineUpOption.MostExperienced);
            }
    
            createdLineUp.Bench = old.Bench;
        }

        return createdLineUp;
    }
    
    #endregion

    #region [Offline Functions]


    private void OnDestroy()
    {
    }

    #endregion

}
