/*
 * Popup that lets the user pick a co-trainer automation and apply it to the lineup. InitializeGUI
 * labels each configured button, makes each click select its entry, selects the first entry by
 * simulating its click, and wires the execute and header-close buttons. Executing maps the
 * selected automation to a lineup option or to a fill or empty action. It saves the resulting
 * lineup through the LineUpGUI given by SetLineUpGUI, then closes through CloseButton's click.
 * SetLineUpGUI must be called before executing.
 */
using Enums.LineUp.CoTrainer;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class CoTrainerAutomationPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    [SerializeField]
    private AutomationButton[] _automationButtons;
    [SerializeField]
    private Button _executeAutomationButton;
    public Button CloseButton;
    public Button HeaderCloseButton;

    /// <summary>
    /// A struct, so this holds a copy of the selected entry.
    /// </summary>
    private AutomationButton _selectedAutomationButton;
    private List<ButtonScript_Redesign> _automationButtonList;
    private LineUpGUI _lineUpGUI;

    public PopUpManager Manager { get; set; }

    [Serializable]
    public struct AutomationButton
    {
        public string Name;
        public Automations Type;
        public ButtonScript_Redesign Button;
        public TextMeshProUGUI ButtonText;
    }

    public void InitializeGUI()
    {
        int numberOfAutomations = Enum.GetNames(typeof(Automations)).Length;
        _automationButtonList = new List<ButtonScript_Redesign>();

        foreach (var autoButton in _automationButtons)
        {
            autoButton.ButtonText.text = autoButton.Type.GetLocalizationText();
            _automationButtonList.Add(autoButton.Button);
            // Each foreach iteration gets its own variable in C#, so each handler selects its own
            // entry.
            autoButton.Button.GetButton().onClick.AddListener(() => 
            {
                _selectedAutomationButton = autoButton;
                SetSelectedButton(_selectedAutomationButton.Button.GetButton(), _automationButtonList); 
            });
        }

        _selectedAutomationButton = _automationButtons[0];
        // Invoking the click runs the listener just added, so the first button starts out marked
        // active.
        _selectedAutomationButton.Button.GetButton().onClick.Invoke();

        _executeAutomationButton.onClick.AddListener(() => { ExecuteAutomation(); });

        // The header button reuses CloseButton's click, so both close paths run the same handlers.
        HeaderCloseButton.onClick.AddListener(() => { CloseButton.onClick.Invoke(); });
    }

    public void SetLineUpGUI(LineUpGUI gui)
    {
        _lineUpGUI = gui;
    }

    private void SetSelectedButton(Button selectedButton, List<ButtonScript_Redesign> buttonList)
    {
        foreach (var button in buttonList)
        {
            button.AskForActiveButton(selectedButton);
        }
    }

    private void ExecuteAutomation()
    {
        // An automation type without a case does nothing here, and the popup still closes.
        switch(_selectedAutomationButton.Type)
        {
            case Automations.CurrentPlayStyleAndFormation:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.Strength);
            break;
            case Automations.FreePlayStyleAndFormation:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.Free);
            break;
            case Automations.LeastPlayedMatches:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.LeastMatches);
            break;
            case Automations.MostPlayedMatches:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.MostMatches);
            break;
            case Automations.MostEnduringPlayers:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.Stamina);
            break;
            case Automations.MostFreshPlayers:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.Freshness);
            break;
            case Automations.MostMotivatedPlayers:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.MostMotivated);
            break;
            case Automations.LeastMotivatedPlayers:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.LeastMotivated);
            break;
            case Automations.YoungestPlayers:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.Youngest);
            break;
            case Automations.MostExperiencedPlayer:
                SetAutomatedLineUp(LineUpHelper.LineUpOption.MostExperienced);
            break;
            case Automations.ReplenishLineUp:
                FillUpLineUp();
            break;
            case Automations.EmptyLineUp:
                EmptyLineUp();
            break;
        }

        // Closes after every automation.
        CloseButton.onClick.Invoke();
    }

    private void SetAutomatedLineUp(LineUpHelper.LineUpOption option)
    {
        LineUp lineUp = null;

        // Free picks the formation from the LongBalls play-style list, ranked by strength. It then
        // sets the user's play style to the one mapped from that formation.
        if(option == LineUpHelper.LineUpOption.Free)
        {
            //Get best formation for Long Ball P.Style
            lineUp = LineUpHelper.GetTargetLineUpFromFormationList(LineUpHelper.GetPlaystyleBasedFormationList(Enums.Tactics.PlayStyle.ID.LongBalls, true), _lineUpGUI.KickerList, LineUpHelper.LineUpOption.Strength);
            GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().FormationToPlayStyleID[lineUp.FormationType];
        }
        else
        {
            // Starts from the same BuildLineUp(true) result that EmptyLineUp saves directly.
            lineUp = LineUpHelper.GenerateOptimalLineUp(_lineUpGUI.BuildLineUp(true), _lineUpGUI.KickerList, option);
        }

        _lineUpGUI.SaveLineUp(lineUp);
    }

    private void FillUpLineUp()
    {
        LineUp lineUp = null;
        // Uses BuildLineUp(false), unlike the other two paths, and fills it from the kicker list.
        lineUp = LineUpHelper.FillLineUpWithBestRest(_lineUpGUI.BuildLineUp(false), _lineUpGUI.KickerList);
        _lineUpGUI.SaveLineUp(lineUp);
    }

    private void EmptyLineUp()
    {
        LineUp lineUp = _lineUpGUI.BuildLineUp(true);
        _lineUpGUI.SaveLineUp(lineUp);
    }
}
