/*
 * Builds the tactic board's defensive panel, where the user picks one defensive turn-up option and
 * one pressing option for the current play style. Setup runs one frame late and reads the selected
 * play style from the match-day data. It then indexes the inspector-assigned buttons by enum,
 * fills each pair of training progress bars, and wires the click handlers. Each click updates the
 * play style, passes the clicked button to every button in its group, and writes the play style
 * back to the match-day data. Setup ends by invoking the stored selections' handlers so the saved
 * choices start highlighted.
 */
using Enums.Tactics.PlayStyle;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TacticBoardDefensiveGUI : MonoBehaviour
{
    #region Properties

    /// <summary>
    /// Assigned in the inspector; each enum value used in SetupTacticalSettingButtons needs exactly
    /// one entry here, since duplicates make Dictionary.Add throw and missing entries make the
    /// lookups throw.
    /// </summary>
    [Header("Buttons")]
    [Space(2)]
    [SerializeField]
    private DefensiveTurnUpButton[] DefensiveTurnUpButtons;
    [SerializeField]
    private DefensivePressingButton[] DefensivePressingButtons;

    [System.Serializable]
    public struct DefensiveTurnUpButton
    {
        public string name;
        public DefensiveTurnUp ID;
        public TacticalSettingUI UI;
    }

    [System.Serializable]
    public struct DefensivePressingButton
    {
        public string name;
        public DefensivePressing ID;
        public TacticalSettingUI UI;
    }

    [System.Serializable]
    public struct TacticalSettingUI
    {
        public ButtonScript_Redesign Button;
        public CellComponentFillBar BarNegative;
        public CellComponentFillBar BarPositive;
        public TextMeshProUGUI TextMesh;
    }

    /// <summary>
    /// Copies of the UI structs for the current choice in each group; their fields are object
    /// references, so they point at the same components as the dictionaries.
    /// </summary>
    private TacticalSettingUI _selectedDefensiveTurnUpButton;
    private TacticalSettingUI _selectedDefensivePressingButton;

    private Dictionary<DefensiveTurnUp, DefensiveTurnUpButton> _defensiveTurnUpButtons;
    private Dictionary<DefensivePressing, DefensivePressingButton> _defensivePressingButtons;

    /// <summary>
    /// The match-day play style object; the handlers change it in place and then hand it back
    /// through SetPlayStyleSettings.
    /// </summary>
    private PlayStyle _curPlayStyle;

    MatchDayData matchDayData;

    #endregion

    private void Start()
    {
        StartCoroutine(LateStart());
    }

    private IEnumerator LateStart()
    {
        // WaitForEndOfFrame resumes after the frame finishes, so by then every Start call of that
        // frame has run.
        yield return new WaitForEndOfFrame();
        InitGUI();
    }
    private void InitGUI()
    {
        matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
        _curPlayStyle = matchDayData.GetSelectedPlayStyle();

        // Must come first, because both later steps read the dictionaries it fills.
        SetupDictionaries();
        SetupTrainingProgressBars();
        SetupTacticalSettingButtons();
    }

    /// <summary>
    /// Setup Dictionaries with all possible box options (turn up and pressing).
    /// </summary>
    private void SetupDictionaries()
    {
        _defensiveTurnUpButtons = new Dictionary<DefensiveTurnUp, DefensiveTurnUpButton>();
        for (var i = 0; i < DefensiveTurnUpButtons.Length; i++)
        {
            // The array is indexed directly rather than through foreach because the struct
            // elements are read by index; TextMesh is a reference, so the label change also
            // reaches the copy stored in the dictionary.
            DefensiveTurnUpButtons[i].UI.TextMesh.text = SettingsService.GetLocalizedText(DefensiveTurnUpButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
            _defensiveTurnUpButtons.Add(DefensiveTurnUpButtons[i].ID, DefensiveTurnUpButtons[i]);
        }
        _defensivePressingButtons = new Dictionary<DefensivePressing, DefensivePressingButton>();
        for (var i = 0; i < DefensivePressingButtons.Length; i++)
        {
            DefensivePressingButtons[i].UI.TextMesh.text = SettingsService.GetLocalizedText(DefensivePressingButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
            _defensivePressingButtons.Add(DefensivePressingButtons[i].ID, DefensivePressingButtons[i]);
        }
    }

    /// <summary>
    /// Setup negative and positive training progress bars.
    /// </summary>
    private void SetupTrainingProgressBars()
    {
        var training = GameManager.Instance.TrainingMgr2;
        foreach (var turnUp in _defensiveTurnUpButtons.Values)
        {
            var progress = training.GetDefensiveTurnUpTrainingProgress(_curPlayStyle);
            SetTrainingProgressBar(turnUp.UI.BarPositive, turnUp.UI.BarNegative, progress);
        }
        foreach (var pressing in _defensivePressingButtons.Values)
        {
            var progress = training.GetDefensivePressingTrainingProgress(_curPlayStyle);
            SetTrainingProgressBar(pressing.UI.BarPositive, pressing.UI.BarNegative, progress);
        }
    }
    /// <summary>
    /// Splits a signed progress value over two bars: a positive value fills posBar and empties
    /// negBar, while a negative value does the reverse, each scaled against
    /// TrainingProgressBoundaries[1].
    /// </summary>
    private void SetTrainingProgressBar(CellComponentFillBar posBar, CellComponentFillBar negBar, float progress)
    {
        var maxBoundary = GameDesignData.Training.ClubSkills.TrainingProgressBoundaries[1];
        if (progress >= 0)
        {
            negBar.SetForegroundFillBar(0);
            // InverseLerp clamps to 0..1; with a boundary of 100, a progress of 40 gives 0.4, a
            // progress of 150 gives 1, and a progress of 0 leaves both bars empty.
            posBar.SetForegroundFillBar(Mathf.InverseLerp(0, maxBoundary, Mathf.Abs(progress)));
        }
        else
        {
            // The magnitude is used, so with a boundary of 100 a progress of -25 fills the
            // negative bar to 0.25.
            negBar.SetForegroundFillBar(Mathf.InverseLerp(0, maxBoundary, Mathf.Abs(progress)));
            posBar.SetForegroundFillBar(0);
        }
    }

    /// <summary>
    /// Setup Events on the boxes.
    /// </summary>
    private void SetupTacticalSettingButtons()
    {
        // The enum values go into locals that the lambdas capture, so each listener passes its own
        // option.
        var counterPressing = DefensiveTurnUp.CounterPressing;
        var pullBack = DefensiveTurnUp.PullBack;
        _defensiveTurnUpButtons[counterPressing].UI.Button.GetButton().onClick
            .AddListener(() => { SetSelectedDefensiveTurnUp(counterPressing); });
        _defensiveTurnUpButtons[pullBack].UI.Button.GetButton().onClick
            .AddListener(() => { SetSelectedDefensiveTurnUp(pullBack); });

        var attackPressing = DefensivePressing.AttackPressing;
        var middlefieldPressing = DefensivePressing.MiddlefieldPressing;
        var defensivePressing = DefensivePressing.DefensivePressing;
        _defensivePressingButtons[attackPressing].UI.Button.GetButton().onClick
            .AddListener(() => { SetSelectedDefensivePressing(attackPressing); });
        _defensivePressingButtons[middlefieldPressing].UI.Button.GetButton().onClick
            .AddListener(() => { SetSelectedDefensivePressing(middlefieldPressing); });
        _defensivePressingButtons[defensivePressing].UI.Button.GetButton().onClick
            .AddListener(() => { SetSelectedDefensivePressing(defensivePressing); });

        // These lookups throw if the saved tactic has no matching inspector entry.
        _selectedDefensiveTurnUpButton = _defensiveTurnUpButtons[_curPlayStyle.SelectedDefensiveTurnUpTactic].UI;
        // Invoking onClick runs the normal selection path, which also highlights the button and
        // saves the play style.
        _selectedDefensiveTurnUpButton.Button.GetButton().onClick.Invoke();
        _selectedDefensivePressingButton = _defensivePressingButtons[_curPlayStyle.SelectedDefensivePressingTactic].UI;
        _selectedDefensivePressingButton.Button.GetButton().onClick.Invoke();
    }

    /// <summary>
    /// Set the highlighted UI element (background color) for the given button list.
    /// </summary>
    private void SetSelectedButton(Button selectedButton, List<ButtonScript_Redesign> buttonList)
    {
        // Every button in the group receives the same selected Button through AskForActiveButton.
        foreach (var button in buttonList)
        {
            button.AskForActiveButton(selectedButton);
        }
    }

    /// <summary>
    /// Change the background highlight color of the given custom button and change the underlying
    /// playStyle data object.
    /// </summary>
    private void SetSelectedDefensiveTurnUp(DefensiveTurnUp type)
    {
        _selectedDefensiveTurnUpButton = _defensiveTurnUpButtons[type].UI;
        _curPlayStyle.SetDefensiveTurnUpTactic(type);
        //Set Buttons
        var tempList = new List<ButtonScript_Redesign>();
        // The group list is rebuilt from the dictionary on each click, so it always covers every
        // configured turn-up button.
        foreach (var button in _defensiveTurnUpButtons.Values)
        {
            tempList.Add(button.UI.Button);
        }
        SetSelectedButton(_selectedDefensiveTurnUpButton.Button.GetButton(), tempList);
        SaveChangesIfNeeded();
    }
    /// <summary>
    /// Change the background highlight color of the given custom button and change the underlying
    /// playStyle data object.
    /// </summary>
    private void SetSelectedDefensivePressing(DefensivePressing type)
    {
        _selectedDefensivePressingButton = _defensivePressingButtons[type].UI;
        _curPlayStyle.SetDefensivePressingTactic(type);
        //Set Buttons
        var tempList = new List<ButtonScript_Redesign>();
        foreach (var button in _defensivePressingButtons.Values)
        {
            tempList.Add(button.UI.Button);
        }
        SetSelectedButton(_selectedDefensivePressingButton.Button.GetButton(), tempList);
        SaveChangesIfNeeded();
    }

    private void SaveChangesIfNeeded()
    {
        // Runs after every selection, writing the whole play style object back to the match-day
        // data.
        matchDayData.SetPlayStyleSettings(_curPlayStyle);
    }

    private void OnDestroy()
    {
        // The guard covers destruction before the delayed InitGUI has run, when both fields are
        // still null.
        if (matchDayData != null && _curPlayStyle != null)
        {
            matchDayData.SetPlayStyleSettings(_curPlayStyle);
        }
    }
}
