/*
 * Lets the user pick a play style and one of its formations during a substitution, and keeps the
 * substitution manager's selected style and current lineup in step with that choice. Start waits
 * one frame, then InitGUI reads the selected style from SubManager, fills the labels and
 * description, sets the training bars from club skill progress and wires the button listeners.
 * Picking a style writes SubManager.SelectedPlayStyle, reloads the style object and its labels,
 * then reapplies that style's stored formation through SetFormation. SetFormation builds or reuses
 * a lineup, fills it from the current one and stores it on both the style and SubManager. The
 * lists of buttons, texts, bars and description keys are indexed by the numeric value of
 * PlayStyle.ID.
 */
using Enums.Tactics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class SubstitutionPlayStylePopup : MonoBehaviour
{
    [Header("Buttons")]
    [Space(2f)]
    [SerializeField] List<ButtonScript_Redesign> PlayStyleButtons = default;
    [SerializeField] List<ButtonScript_Redesign> FormationButtons = default;

    [Header("Buttons")]
    [Space(2f)]
    [SerializeField] private List<CellComponentFillBar> PlayStyleTraingBarsNegative = default;
    [SerializeField] private List<CellComponentFillBar> PlayStyleTraingBarsPositive = default;

    [Header("Texts")]
    [Space(2f)]
    [SerializeField] List<TextMeshProUGUI> PlayStyleTexts = default;
    [SerializeField] List<TextMeshProUGUI> FormationTexts = default;
    /// <summary>
    /// Indexed by (int)PlayStyle.ID, so the keys must follow the enum's order.
    /// </summary>
    [SerializeField] List<string> PlayStyleDescriptionLocaKeys = default;
    [SerializeField] private TextMeshProUGUI PlayStyleDescriptionTextArea = default;

    [Header("Scripts")]
    [Space(2f)]
    Button _selectedPlayStyleButton;
    Button _selectedFormationButton;
    /// <summary>
    /// Style object for SubManager's selected style; it is refreshed whenever the selected style
    /// changes, and SetFormation reads it.
    /// </summary>
    PlayStyle _curPlayStyle;

    public SubstitutionLineUpManager SubManager;

    Enums.Tactics.PlayStyle.ID previouslySelectedStyle;

    IEnumerator Start()
    {
        // Delaying InitGUI until the end of the first frame means SubManager is read after every
        // Start call of that frame has run.
        yield return new WaitForEndOfFrame();
        InitGUI();
    }

    private void InitGUI()
    {
        _curPlayStyle = SubManager.GetSelectedPlayStyle();

        for (int i = 0; i < PlayStyleTexts.Count; i++)
        {
            // Label i gets the name of the style whose ID is i, so label order must follow the
            // enum.
            PlayStyleTexts[i].text = SettingsService.GetLocalizedText(((Enums.Tactics.PlayStyle.ID)i).GetLocalizationKey(), LocalizationManager.Category.Words);
        }

        PlayStyleDescriptionTextArea.text = SettingsService.GetLocalizedText(PlayStyleDescriptionLocaKeys[(int)_curPlayStyle.PlayStyleType], LocalizationManager.Category.Phrases);

        SetupTrainingProgressBars();
        // SetupBaseButtons needs _curPlayStyle, which is set above.
        SetupBaseButtons();
    }

    private void SetupTrainingProgressBars()
    {
        Club currentClub = GameManager.Instance.GetClubOfCurrentUser();
        int amountTrainingBars = PlayStyleTraingBarsPositive.Count;

        // The positive bars, the negative bars and the style buttons must all have the same count;
        // otherwise an error is logged and no bar is touched.
        if (PlayStyleTraingBarsNegative.Count == amountTrainingBars && amountTrainingBars == PlayStyleButtons.Count)
        {
            for (int i = 0; i < amountTrainingBars; i++)
            {
                Enums.Tactics.PlayStyle.ID playStylePos = (Enums.Tactics.PlayStyle.ID)i;
                float progress = 0;

                switch (playStylePos)
                {
                    case Enums.Tactics.PlayStyle.ID.LongBalls: progress = currentClub.ClubSkills[Clubs.Skills.ID.LongBallsStyle].Progress; break;
                    case Enums.Tactics.PlayStyle.ID.CounterPressing: progress = currentClub.ClubSkills[Clubs.Skills.ID.CounterPressingStyle].Progress; break;

                    case Enums.Tactics.PlayStyle.ID.TikiTaka: progress = currentClub.ClubSkills[Clubs.Skills.ID.TikiTakaStyle].Progress; break;
                    case Enums.Tactics.PlayStyle.ID.Counter: progress = currentClub.ClubSkills[Clubs.Skills.ID.CounterStyle].Progress; break;

                    case Enums.Tactics.PlayStyle.ID.WingPlay: progress = currentClub.ClubSkills[Clubs.Skills.ID.WingPlay].Progress; break;
                    case Enums.Tactics.PlayStyle.ID.BallPossession: progress = currentClub.ClubSkills[Clubs.Skills.ID.BallPossessionStyle].Progress; break;

                    case Enums.Tactics.PlayStyle.ID.Block: progress = currentClub.ClubSkills[Clubs.Skills.ID.BlockStyle].Progress; break;
                    case Enums.Tactics.PlayStyle.ID.Individual: progress = currentClub.ClubSkills[Clubs.Skills.ID.IndividualStyle].Progress; break;

                    // An ID without a matching club skill keeps progress 0, which leaves both of
                    // its bars empty.
                    default: break;
                }

                // Progress is split by its sign. For example, 0.5 fills the positive bar to 0.5
                // and clears the negative one, while -0.3 fills the negative bar to 0.3 and clears
                // the positive one. Zero takes this branch and clears both.
                if (progress >= 0)
                {
                    PlayStyleTraingBarsNegative[i].SetForegroundFillBar(0);
                    PlayStyleTraingBarsPositive[i].SetForegroundFillBar(Mathf.Abs(progress));
                }
                else
                {
                    PlayStyleTraingBarsNegative[i].SetForegroundFillBar(Mathf.Abs(progress));
                    PlayStyleTraingBarsPositive[i].SetForegroundFillBar(0);
                }
            }
        }
        else
        {
            Debug.LogError("Error: Tried to setup training progress bar, but amount of positive and negative bars does not match to eachother or the amount of play styles! This is not allowed!");
        }
    }

    private void SetupBaseButtons()
    {
        // Button positions 0 to 7 are bound to fixed IDs, so PlayStyleButtons needs at least eight
        // entries and FormationButtons at least four.
        PlayStyleButtons[0].GetButton().onClick.AddListener(() => { SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.LongBalls); });
        PlayStyleButtons[1].GetButton().onClick.AddListener(() => { SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.CounterPressing); });
        PlayStyleButtons[2].GetButton().onClick.AddListener(() => { SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.TikiTaka); });
        PlayStyleButtons[3].GetButton().onClick.AddListener(() => { SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.Counter); });
        PlayStyleButtons[4].GetButton().onClick.AddListener(() => { SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.WingPlay); });
        PlayStyleButtons[5].GetButton().onClick.AddListener(() => { SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.BallPossession); });
        PlayStyleButtons[6].GetButton().onClick.AddListener(() => { SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.Block); });
        PlayStyleButtons[7].GetButton().onClick.AddListener(() => { SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID.Individual); });

        FormationButtons[0].GetButton().onClick.AddListener(() => { SetFormation(0); });
        FormationButtons[1].GetButton().onClick.AddListener(() => { SetFormation(1); });
        FormationButtons[2].GetButton().onClick.AddListener(() => { SetFormation(2); });
        FormationButtons[3].GetButton().onClick.AddListener(() => { SetFormation(3); });

        _selectedPlayStyleButton = PlayStyleButtons[(int)_curPlayStyle.PlayStyleType].GetButton();
        SetSelectedPlayStyleButton(_selectedPlayStyleButton);

        // The style's stored formation index picks the highlighted button. No lineup is built at
        // startup; SetFormation runs only on a click or a style change.
        _selectedFormationButton = FormationButtons[SubManager.GetSelectedPlayStyle().SelectedFormation].GetButton();
        SetSelectedFormationButton(_selectedFormationButton);

        SetFormationButtonTexts();
    }

    private void SetFormationButtonTexts()
    {
        // Needs at least as many formation objects as there are formation labels, because each
        // label reads formations[i].
        List<GameObject> formations = _curPlayStyle.GetPlayStyleFormations();

        for (int i = 0; i < FormationTexts.Count; i++)
        {
            String FormationText = "";

            if (_curPlayStyle.PlayStyleType != Enums.Tactics.PlayStyle.ID.Individual)
            {
                // Splitting on every non-digit and joining the pieces keeps only the digits of the
                // object's name. For example, "Formation_4231" gives "4231", which the loop turns
                // into "4-2-3-1". Each digit becomes its own group, so a multi-digit count would
                // also be split.
                var numbers = string.Join(null, Regex.Split(formations[i].name, "[^\\d]"));
                for (int number = 0; number < numbers.Length; number++)
                {
                    FormationText = FormationText + numbers[number].ToString();

                    if (number < numbers.Length - 1)
                    {
                        FormationText = FormationText + "-";
                    }
                }
            }
            else
            {
                // All formation buttons of the Individual style get the same localized label.
                FormationText = SettingsService.GetLocalizedWord("Tactics_PlayStyle_FormationButtons_IndividualFormation");
            }

            FormationTexts[i].text = FormationText;
        }
    }

    private void SetSelectedPlayStyleButton(Button selectedButton)
    {
        foreach (var button in PlayStyleButtons)
        {
            // Each button is handed the chosen Button, so the whole group updates together.
            button.AskForActiveButton(selectedButton);
        }
    }

    private void SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID playStyleType)
    {
        previouslySelectedStyle = _curPlayStyle.PlayStyleType;

        var pos = (int)playStyleType;
        _selectedPlayStyleButton = PlayStyleButtons[pos].GetButton();
        SetSelectedPlayStyleButton(PlayStyleButtons[pos].GetButton());
        // SelectedPlayStyle must be set before GetSelectedPlayStyle is called, so that
        // _curPlayStyle and SetFormation see the new style.
        SubManager.SelectedPlayStyle = playStyleType;

        _curPlayStyle = SubManager.GetSelectedPlayStyle();
        PlayStyleDescriptionTextArea.text = SettingsService.GetLocalizedText(PlayStyleDescriptionLocaKeys[pos], LocalizationManager.Category.Phrases);

        SetFormationButtonTexts();
        // Reapplies the new style's stored formation, which highlights its button and rebuilds the
        // lineup.
        SetFormation(_curPlayStyle.SelectedFormation);
    }

    private void SetSelectedFormationButton(Button selectedButton)
    {
        foreach (var button in FormationButtons)
        {
            button.AskForActiveButton(selectedButton);
        }
    }

    private void SetFormation(int formationIndex)
    {
        _selectedFormationButton = FormationButtons[formationIndex].GetButton();
        SetSelectedFormationButton(FormationButtons[formationIndex].GetButton());

        LineUp selectedLineUp;

        // A non-Individual style always gets a new lineup from its template, filled with the
        // current field players.
        if (SubManager.SelectedPlayStyle != Enums.Tactics.PlayStyle.ID.Individual)
        {
            _curPlayStyle.SetFormation(formationIndex);
            selectedLineUp = CreateDefaultLineUp(SubManager.SelectedPlayStyle, formationIndex);
        }
        else
        {
            // Individual lineups are cached per formation index. The first visit creates a default
            // lineup; later visits reuse the stored one and merge in the current players.
            if (!SubManager.IndividualLineUps.ContainsKey(formationIndex))
            {
                SubManager.IndividualLineUps.Add(formationIndex, CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID.Individual, formationIndex));
            }
            else
            {
                // CurrentLineUp
                var allKickers = SubManager.currentLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();
                // The current lineup's non-null field players are passed to CleanUp before the
                // cached lineup's own players are read.
                SubManager.IndividualLineUps[formationIndex].CleanUp(allKickers);

                // IndividualLineUp
                var individualLineUpFieldKickers = SubManager.IndividualLineUps[formationIndex].GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();

                var currentLineUp = SubManager.currentLineUp;
                if (currentLineUp != null)
                {
                    // Get all kickers of the last lineup, that are not already in the individual lineup
                    var newKickers = currentLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null && !individualLineUpFieldKickers.Contains(x)).ToList();
                    if (newKickers.Count > 0)
                    {
                        // Only players missing from the cached lineup are placed, using the
                        // MostExperienced option. If the current lineup has A, B and C and the
                        // cached one already holds A and B, only C is passed.
                        SubManager.IndividualLineUps[formationIndex] = LineUpHelper.GenerateOptimalLineUp(SubManager.IndividualLineUps[formationIndex], newKickers, LineUpHelper.LineUpOption.MostExperienced);
                    }
                    // The bench always comes from the current lineup, even when no new players
                    // were placed.
                    SubManager.IndividualLineUps[formationIndex].Bench = currentLineUp.Bench;
                }
            }

            previouslySelectedStyle = _curPlayStyle.PlayStyleType;
            _curPlayStyle.SetFormation(formationIndex);
            selectedLineUp = SubManager.IndividualLineUps[formationIndex];
            
        }
        _curPlayStyle.SetSelectedLineUp(selectedLineUp);
        // The same lineup is stored on the style and on the manager, so the next SetFormation or
        // CreateDefaultLineUp call reads it as the current lineup.
        SubManager.currentLineUp = selectedLineUp;
    }

    /// <summary>
    /// Builds the template lineup for the given style and formation index. If a current lineup
    /// exists, it fills the template with that lineup's non-null field players using the
    /// MostExperienced option and takes over its bench. Without a current lineup, the bare template
    /// is returned.
    /// </summary>
    LineUp CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID lineUpPlayStyleSource, int selectedFormationButtonIdx)
    {
        var lineUp = LineUpHelper.GeneratePlayStyleBasedFormationLineUp(lineUpPlayStyleSource, selectedFormationButtonIdx);

        var currentLineUp = SubManager.currentLineUp;

        if (currentLineUp != null)
        {
            var allKickers = currentLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();
            // With no field players, the template keeps its own placement but still takes the
            // current bench.
            if(allKickers.Count > 0)
            {
                lineUp = LineUpHelper.GenerateOptimalLineUp(lineUp, allKickers, LineUpHelper.LineUpOption.MostExperienced);
            }
            lineUp.Bench = currentLineUp.Bench;
        }

        return lineUp;
    }

    void OnDestroy()
    {
    }
}
