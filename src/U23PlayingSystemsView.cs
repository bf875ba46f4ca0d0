/*
 * Lets the user choose a playing style, a formation and a lineup preset for the U23 squad and
 * shows the resulting lineup on the tactics field. The style dropdown's first entry follows the
 * first squad's style and locks the formation dropdown; the other entries set a separate U23 style
 * and mark it as different in the user settings. A style change relabels the four formation
 * options and selects the style's stored formation, and each formation or preset change builds a
 * lineup for TacticsFieldGUI. Preset buttons choose the LineUpOption used to fill the lineup,
 * stored as an index in the user settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Enums.Tactics.PlayStyle;
using Utils;
using LeaguesV2;
using Enums.Tactics;

using System.Text.RegularExpressions;

public class U23PlayingSystemsView : MonoBehaviour {

    [Header("Buttons")]
    [Space(2)]
    [SerializeField] private CM_DropDown playstyleDropdown;
    [SerializeField] private CM_DropDown formationsDropdown;
    [SerializeField] private DropdownHelper formationsDropdownHelper;
    [SerializeField] private List<ButtonScript_Redesign> LinupPresetButtons;

    [Header("Scripts")]
    [Space(2)]
    [SerializeField] private U23TacticsFieldGUI TacticsFieldGUI;

    private User _curUser;
    private Button _selectedLineupPresetButton;

    private List<Enums.Tactics.PlayStyle.ID> playstyles = new List<Enums.Tactics.PlayStyle.ID>();
    private PlayStyle _curPlayStyle;

    LineUpHelper.LineUpOption lastOption;
    int lastIndex;

    LineUp origLineup;
    Enums.Tactics.PlayStyle.ID previouslySelectedStyle;

    private void Awake()
    {
        _curUser = GameManager.Instance.GetCurrentUser();
        // The lineup captured here is written back in OnDestroy.
        origLineup = GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp;
        // The stored preset sets the lineup option before the dropdowns build the first lineup.
        SwitchForm(_curUser.userSettings.U23LineUpPresets);

        // The formation dropdown must hold its four options first, because the playstyle setup
        // relabels them and builds the first lineup.
        SetUpFormationDropdown();
        SetUpPlaystyleDropdown();

        SetupButtons();

        // Gives the field view a reference back to this view.
        TacticsFieldGUI.PlayingSystemsView = this;
    }

    private void SetupButtons()
    {
        // Each of the first four buttons passes its own index, so the list needs at least four
        // entries.
        LinupPresetButtons[0].GetButton().onClick.AddListener(() => { SetFormation(0); });
        LinupPresetButtons[1].GetButton().onClick.AddListener(() => { SetFormation(1); });
        LinupPresetButtons[2].GetButton().onClick.AddListener(() => { SetFormation(2); });
        LinupPresetButtons[3].GetButton().onClick.AddListener(() => { SetFormation(3); });

        // The stored preset index selects the highlighted button and must be a valid index into
        // the list.
        _selectedLineupPresetButton = LinupPresetButtons[_curUser.userSettings.U23LineUpPresets].GetButton();
        SetSelectedLineupPresetButton(_selectedLineupPresetButton);
    }

    private void SetFormation(int formationIndex)
    {
        _selectedLineupPresetButton = LinupPresetButtons[formationIndex].GetButton();

        SetSelectedLineupPresetButton(_selectedLineupPresetButton);
        // Persists the preset so the next Awake restores it.
        _curUser.userSettings.U23LineUpPresets = formationIndex;

        SwitchForm(formationIndex);
        // Rebuilds with lastIndex, the formation last applied, so only the fill rule changes; the
        // Individual style uses its saved lineup and ignores the option.
        SetLineup(lastIndex);
    }

    void SwitchForm(int index)
    {
        // Any index outside 0 to 3 falls back to MostExperienced.
        switch (index)
        {
            case 0:
                lastOption = LineUpHelper.LineUpOption.Strength;
                break;
            case 1:
                lastOption = LineUpHelper.LineUpOption.LeastMotivated;
                break;
            case 2:
                lastOption = LineUpHelper.LineUpOption.Youngest;
                break;
            case 3:
                lastOption = LineUpHelper.LineUpOption.GamePracticeForProfessionals;
                break;
            default:
                lastOption = LineUpHelper.LineUpOption.MostExperienced;
                break;
        }
    }

    // Enable/Disable visual highlighting for button
    private void SetSelectedLineupPresetButton(Button selectedButton)
    {
        foreach (var buttonScript in LinupPresetButtons)
        {
            buttonScript.AskForActiveButton( selectedButton);
        }
    }

    // Set Up Playstyle dropdown.
    private void SetUpPlaystyleDropdown()
    {
        // Position 0 is the first-squad entry, so playstyles[i] sits at dropdown position i + 1;
        // the third enum value is option 3.
        int selectedIndex = 0;
        int dropdownIndex = 1;

        if (playstyleDropdown != null)
        {
            InitDropDown(playstyleDropdown);

            var styleTitle = new List<TMP_Dropdown.OptionData>();
            styleTitle.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText("Like_First_Squad", LocalizationManager.Category.Phrases)));

            foreach (Enums.Tactics.PlayStyle.ID val in Enum.GetValues(typeof (Enums.Tactics.PlayStyle.ID)))
            {
                styleTitle.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedText(val.ToString(), LocalizationManager.Category.Words)));
                playstyles.Add(val);

                // Records the position of the stored U23 style; if none matches, the selection
                // stays at 0.
                if (val == _curUser.userSettings.SelectedPlayStyleU23)
                {
                    selectedIndex = dropdownIndex;
                }
                dropdownIndex++;
            }
            playstyleDropdown.AddOptions(styleTitle);

            // UpdatePlaystileDD is also called directly after each value assignment below, so the
            // lineup is built whether or not the assignment raises this listener.
            playstyleDropdown.onValueChanged.AddListener((int x) =>
            {
                UpdatePlaystileDD(x);
            });

            // When the U23 squad follows the first squad, the stored U23 style is ignored and
            // entry 0 is applied.
            if (!_curUser.userSettings.isU23PlaystyleDifferent)
            {
                playstyleDropdown.value = 0;
                UpdatePlaystileDD(0);
                return;
            }

            playstyleDropdown.value = selectedIndex;
            UpdatePlaystileDD(selectedIndex);
        }
    }

    // Update Playstyle based on dd selection.
    private void UpdatePlaystileDD(int index)
    {
        // Captured before the U23 style is replaced; CreateDefaultLineUp takes the bench from it.
        previouslySelectedStyle = _curUser.userSettings.SelectedPlayStyleU23;
        // Entry 0 copies the first squad's current style type into the U23 setting and uses that
        // style's stored formation, then locks the formation dropdown.
        if (index == 0)
        {
            _curPlayStyle = _curUser.userSettings.GetSelectedPlayStyle();
            _curUser.userSettings.SelectedPlayStyleU23 = _curPlayStyle.PlayStyleType;
            UpdateFormationDD(_curPlayStyle.SelectedFormation);
            _curUser.userSettings.isU23PlaystyleDifferent = false;
            formationsDropdownHelper.SetDropdownInteractable(false);
        }
        else
        {
            formationsDropdownHelper.SetDropdownInteractable(true);
            // The index shifts by one for the leading first-squad entry.
            _curUser.userSettings.SelectedPlayStyleU23 = playstyles[index - 1];
            _curPlayStyle = _curUser.userSettings.GetSelectedPlayStyleU23();
            UpdateFormationDD(_curPlayStyle.SelectedFormation);
            _curUser.userSettings.isU23PlaystyleDifferent = true;
        }
    }

    // set up initial formation dropdown according currently selected playstyle.
    private void SetUpFormationDropdown()
    {
        InitDropDown(formationsDropdown);

        var formationOptions = new List<TMP_Dropdown.OptionData>();
        // Four blank options: their count fixes how many formations UpdateFormationDD reads, and
        // their text is filled in there.
        formationOptions.Add(new TMP_Dropdown.OptionData(""));
        formationOptions.Add(new TMP_Dropdown.OptionData(""));
        formationOptions.Add(new TMP_Dropdown.OptionData(""));
        formationOptions.Add(new TMP_Dropdown.OptionData(""));

        formationsDropdown.AddOptions(formationOptions);
        formationsDropdown.value = 0;
        // Picking a formation reruns the relabel and lineup build with that index.
        formationsDropdown.onValueChanged.AddListener((int x) =>
        {
            UpdateFormationDD(x);
        });
    }

    // Update formation dropdown according currently selected playstyle
    private void UpdateFormationDD(int startIndex)
    {
        // Non-Individual styles need at least four formations, one per option.
        var formations = _curPlayStyle.GetPlayStyleFormations();

        for (int i = 0; i < formationsDropdown.options.Count; i++)
        {
            var optionLabel = "";

            if (_curPlayStyle.PlayStyleType != Enums.Tactics.PlayStyle.ID.Individual)
            {
                // Splitting on every non-digit and joining keeps only the digits, which are then
                // joined by hyphens one per digit: a name holding 4, 2, 3 and 1 in that order
                // gives "4-2-3-1", and a two-digit number becomes two segments.
                var formationDigits = string.Join(null, System.Text.RegularExpressions.Regex.Split(formations[i].name, "[^\\d]"));

                for (int j = 0; j < formationDigits.Length; j++)
                {
                    optionLabel += formationDigits[j].ToString();

                    if (j < formationDigits.Length - 1)
                    {
                        optionLabel += "-";
                    }
                }
            }
            else if (_curUser.userSettings.IndividualLineUps.Count > 0) 
            {
                optionLabel = _curUser.userSettings.IndividualLineUps[i].GetClusterCount();
            }
            else
            {
                // Without saved individual lineups every option reads NotSet and the dropdown is
                // locked.
                optionLabel = SettingsService.GetLocalizedPhrase("NotSet");
                formationsDropdownHelper.SetDropdownInteractable(false);
            }

            formationsDropdown.options[i].text = optionLabel;
        }

        formationsDropdown.value = startIndex;
        // Option text was changed in place, so the caption is refreshed to show the selected
        // entry's new label.
        formationsDropdown.RefreshShownValue();

        // No lineup is built for the Individual style without saved lineups, as there is nothing
        // to index.
        if(_curUser.userSettings.IndividualLineUps.Count > 0 || _curPlayStyle.PlayStyleType != Enums.Tactics.PlayStyle.ID.Individual)
            SetLineup(startIndex);

        // lastIndex is the formation the preset buttons reuse when they rebuild.
        lastIndex = startIndex;
    }

    private void SetLineup(int startIndex)
    {
        LineUp lineup;

        // Both branches set the formation on the current style first; only the lineup source
        // differs.
        if (_curPlayStyle.PlayStyleType == Enums.Tactics.PlayStyle.ID.Individual)
        {
            //Set formation to individual
            _curPlayStyle.SetFormation(startIndex);
            lineup = _curUser.userSettings.IndividualLineUps[startIndex];
        } else
        {
            _curPlayStyle.SetFormation(startIndex);
            // Generated lineups use the U23 style, the chosen formation index and the preset's
            // LineUpOption.
            lineup = CreateDefaultLineUp(_curUser.userSettings.SelectedPlayStyleU23, startIndex, lastOption);
        }
        TacticsFieldGUI.SetFormation(lineup);
    }

    private void OnDestroy()
    {
        // Writes the lineup captured in Awake back as the selected lineup of whichever style
        // _curPlayStyle holds at teardown.
        _curPlayStyle.SetSelectedLineUp(origLineup);
    }

    LineUp CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID lineUpPlayStyleSource, int selectedFormationButtonIdx, LineUpHelper.LineUpOption option)
    {
        // Starts from the style's formation template for the given index.
        LineUp tmpLineUp = LineUpHelper.GeneratePlayStyleBasedFormationLineUp(lineUpPlayStyleSource, selectedFormationButtonIdx);

        // The bench is taken from the selected lineup of the style set before the last switch
        // (at first the current one) and copied to the new lineup.
        var playstyle = _curUser.userSettings.PlayStyles[previouslySelectedStyle];
        var oldLineup = playstyle.SelectedLineUp;

        // If the earlier style has no selected lineup, the template is returned as generated,
        // without the fill step or the old bench.
        if (oldLineup != null)
        {
            var kickers = GameManager.Instance.GetCurrentUser().currentClub.U23Kickers;
            // With no U23 players the fill step is skipped, but the bench is still taken over.
            if (kickers.Count > 0)
            {
                tmpLineUp = LineUpHelper.GenerateOptimalLineUp(tmpLineUp, kickers, option);
            }
            tmpLineUp.Bench = oldLineup.Bench;
        }

        return tmpLineUp;
    }
// #############################################################################
// DropDown Functions
// #############################################################################

    // Initialise dropdown
    private void InitDropDown(CM_DropDown dropDown)
    {
        // Clearing listeners as well means a repeated setup does not stack handlers on the
        // dropdown.
        dropDown.ClearOptions();
        dropDown.onValueChanged.RemoveAllListeners();
    }
}
