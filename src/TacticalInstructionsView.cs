/*
 * Runs a Unity tactics screen where the current user picks play-style tactics, attack sides, four
 * stepped settings and a squad win premium, with training progress shown on pairs of fill bars.
 * Start hands off to a coroutine that calls InitGUI at the end of the first frame. InitGUI caches
 * the user and the selected play style, builds enum-keyed dictionaries from the inspector arrays,
 * fills the bars, wires listeners and then pushes stored values into the controls. Each handler
 * writes into the cached play style or the user settings and then calls SaveChangesIfNeeded. That
 * call writes the play style back only when saveEveryChange is on; otherwise OnDestroy writes it
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds inspector references to every control on the screen. The five tactic button groups behave
/// like radio groups: each has one selected option, which is tracked in the matching _selected
/// field.
/// </summary>
public class TacticalInstructionsView : MonoBehaviour
{
	#region Main Elements
	/// <summary>
	/// InstructionSlider exposes a Unity Slider through its slider field. The step counts of these
	/// four sliders are set at runtime from enum name counts, so they do not need to be set in the
	/// inspector.
	/// </summary>
	[Header("Sliders")]
	[Space(2)]
	[SerializeField] private InstructionSlider PlayingTechniqueSlider;
    [SerializeField] private InstructionSlider RoughnessSlider;
    [SerializeField] private InstructionSlider CommitmentSlider;
    [SerializeField] private InstructionSlider HoldingPosition;
    /// <summary>
    /// A plain Slider whose whole-number positions index
    /// GameDesignData.TacticsSettings.SquadWinPremium; its maxValue is set from that list's length.
    /// </summary>
    [SerializeField] private Slider SquadWinPremiumSlider;

    [Header("Buttons")]
    [Space(2)]
    [SerializeField] private OffensiveTurnUpButton[] OffensiveTurnUpButtons;
    [SerializeField] private OffensiveOwnHalfButton[] OffensiveOwnHalfButtons;
    [SerializeField] private OffensiveOpponentHalfButton[] OffensiveOpponentHalfButtons;
    [SerializeField] private DefensiveTurnUpButton[] DefensiveTurnUpButtons;
    [SerializeField] private DefensivePressingButton[] DefensivePressingButtons;
    /// <summary>
    /// Needs entries for left, middle and right. SetupCheckboxes indexes all three sides and throws
    /// KeyNotFoundException if one is missing.
    /// </summary>
    [SerializeField] private AttackSideButton[] AttackSideButtons;
    /// <summary>
    /// Needs at least two entries. Index 0 is clicked at the end of setup.
    /// </summary>
    [SerializeField] private List<ButtonScript_Redesign> TabMenuButtons;

    [Header("Checkbox")]
    [Space(2)]
    [SerializeField] private Toggle AutomaticCommitmentReduction;
    [SerializeField] private Toggle PaySquadWinPremium;

    [Header("Texts")]
    [Space(2)]
    [SerializeField] private List<TextMeshProUGUI> SliderSettingTexts;
    [SerializeField] private TextMeshProUGUI SquadWinPremiumSliderTextValue;
    /// <summary>
    /// Rebuilt right after the premium text changes, so the label's size matches the new text in
    /// the same frame.
    /// </summary>
    [SerializeField] private RectTransform SquadWinPremiumSliderLabelRect;

    #endregion

    #region Settings Struct
    /// <summary>
    /// Bundles one tactic option's button, its two training bars and its label. The negative bar
    /// fills for progress below zero and the positive bar for progress at or above zero.
    /// </summary>
    [System.Serializable]
    public struct TacticalSettingUI
    {
        public ButtonScript_Redesign Button;
        public CellComponentFillBar BarNegative;
        public CellComponentFillBar BarPositive;
        public TextMeshProUGUI TextMesh;
    }

    [System.Serializable]
    public struct OffensiveTurnUpButton
    {
        public string name;
        public Enums.Tactics.PlayStyle.OffensiveTurnUp ID;
        public TacticalSettingUI UI;
    }

    [System.Serializable]
    public struct OffensiveOwnHalfButton
    {
        public string name;
        public Enums.Tactics.PlayStyle.OffensiveOwnHalf ID;
        public TacticalSettingUI UI;
    }

    [System.Serializable]
    public struct OffensiveOpponentHalfButton
    {
        public string name;
        public Enums.Tactics.PlayStyle.OffensiveOpponentHalf ID;
        public TacticalSettingUI UI;
    }

    [System.Serializable]
    public struct DefensiveTurnUpButton
    {
        public string name;
        public Enums.Tactics.PlayStyle.DefensiveTurnUp ID;
        public TacticalSettingUI UI;
    }

    [System.Serializable]
    public struct DefensivePressingButton
    {
        public string name;
        public Enums.Tactics.PlayStyle.DefensivePressing ID;
        public TacticalSettingUI UI;
    }

    [System.Serializable]
    public struct AttackSideButton
    {
        public string name;
        public Enums.Tactics.PlayStyle.AttackSides Side;
        public Toggle SideToggle;
        public TextMeshProUGUI TextMesh;
    }
    #endregion

    #region Members
    /// <summary>
    /// Each holds the UI of the option currently chosen in its group. They are set first from the
    /// stored tactic and then again by every SetSelected call.
    /// </summary>
    private TacticalSettingUI _selectedOffensiveTurnUpButton;
    private TacticalSettingUI _selectedOffensiveOwnHalfButton;
    private TacticalSettingUI _selectedOffensiveOpponentHalfButton;
    private TacticalSettingUI _selectedDefensiveTurnUpButton;
    private TacticalSettingUI _selectedDefensivePressingButton;
    /// <summary>
    /// Built once in SetupDictionaries. The values are struct copies of the inspector entries, but
    /// the component references inside them point at the same scene objects.
    /// </summary>
    private Dictionary<Enums.Tactics.PlayStyle.OffensiveTurnUp, OffensiveTurnUpButton> _offensiveTurnUpButtons;
    private Dictionary<Enums.Tactics.PlayStyle.OffensiveOwnHalf, OffensiveOwnHalfButton> _offensiveOwnHalfButtons;
    private Dictionary<Enums.Tactics.PlayStyle.OffensiveOpponentHalf, OffensiveOpponentHalfButton> _offensiveOpponentHalfButtons;
    private Dictionary<Enums.Tactics.PlayStyle.DefensiveTurnUp, DefensiveTurnUpButton> _defensiveTurnUpButtons;
    private Dictionary<Enums.Tactics.PlayStyle.DefensivePressing, DefensivePressingButton> _defensivePressingButtons;
    private Dictionary<Enums.Tactics.PlayStyle.AttackSides, AttackSideButton> _attackSideButtons;
    /// <summary>
    /// Both stay null until InitGUI runs, so the handlers and OnDestroy depend on setup having
    /// finished.
    /// </summary>
    private User _curUser;
    private PlayStyle _curPlayStyle;
    /// <summary>
    /// When true, every change writes the play style straight away. When false, the write is
    /// deferred to OnDestroy.
    /// </summary>
    private bool saveEveryChange = false;
    #endregion

    /// <summary>
    /// May be called at any time. The new value applies to the next handler call and to the check
    /// in OnDestroy.
    /// </summary>
    public void SetSaveEveryChangeOption(bool hasToSave)
    {
        saveEveryChange = hasToSave;
    }

    #region Initialization
    private void Start()
	{
		// Needs to wait until ButtonScript.Start() finishes
		StartCoroutine(LateStart());
	}

	/// <summary>
	/// Runs InitGUI once. Because nothing is set up until the frame ends, the dictionaries stay
	/// null until then.
	/// </summary>
	private IEnumerator LateStart()
	{
		yield return new WaitForEndOfFrame();
		InitGUI();
	}

    private void InitGUI()
    {
        _curUser = GameManager.Instance.GetCurrentUser();
        // Prepares the line-up on the selected play style before that play style is fetched again
        // and cached.
        _curUser.userSettings.GetSelectedPlayStyle().InitPlayStyleLineUp();
        _curPlayStyle = _curUser.userSettings.GetSelectedPlayStyle();

        // The order matters: the bar and button setup index the dictionaries built here, and the
        // button setup's Invoke calls need _curPlayStyle.
        SetupDictionaries();
        SetupTrainingProgressBars();
        SetupTacticalSettingButtons();
        SetupCheckboxes();
        SetupSettingSliders();
    }

    /// <summary>
    /// Fills one dictionary per group and sets each tactic button's label from its ID's
    /// localization key in the Words category.
    /// </summary>
    private void SetupDictionaries()
    {
        _offensiveTurnUpButtons = new Dictionary<Enums.Tactics.PlayStyle.OffensiveTurnUp, OffensiveTurnUpButton>();
        for (int i = 0; i < OffensiveTurnUpButtons.Length; ++i)
        {
            // The array element is a struct, but TextMesh is a component reference, so this sets
            // the text on the scene object itself.
            OffensiveTurnUpButtons[i].UI.TextMesh.text =
            SettingsService.GetLocalizedText(OffensiveTurnUpButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
            _offensiveTurnUpButtons.Add(OffensiveTurnUpButtons[i].ID, OffensiveTurnUpButtons[i]);
        }

        _offensiveOwnHalfButtons = new Dictionary<Enums.Tactics.PlayStyle.OffensiveOwnHalf, OffensiveOwnHalfButton>();
        for (int i = 0; i < OffensiveOwnHalfButtons.Length; ++i)
        {
            OffensiveOwnHalfButtons[i].UI.TextMesh.text =
            SettingsService.GetLocalizedText(OffensiveOwnHalfButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);

            _offensiveOwnHalfButtons.Add(OffensiveOwnHalfButtons[i].ID, OffensiveOwnHalfButtons[i]);
        }

        _offensiveOpponentHalfButtons = new Dictionary<Enums.Tactics.PlayStyle.OffensiveOpponentHalf, OffensiveOpponentHalfButton>();
        for (int i = 0; i < OffensiveOpponentHalfButtons.Length; ++i)
        {
            OffensiveOpponentHalfButtons[i].UI.TextMesh.text =
            SettingsService.GetLocalizedText(OffensiveOpponentHalfButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
            _offensiveOpponentHalfButtons.Add(OffensiveOpponentHalfButtons[i].ID, OffensiveOpponentHalfButtons[i]);
        }

        _defensiveTurnUpButtons = new Dictionary<Enums.Tactics.PlayStyle.DefensiveTurnUp, DefensiveTurnUpButton>();
        for (int i = 0; i < DefensiveTurnUpButtons.Length; ++i)
        {
            DefensiveTurnUpButtons[i].UI.TextMesh.text =
            SettingsService.GetLocalizedText(DefensiveTurnUpButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
            _defensiveTurnUpButtons.Add(DefensiveTurnUpButtons[i].ID, DefensiveTurnUpButtons[i]);
        }

        _defensivePressingButtons = new Dictionary<Enums.Tactics.PlayStyle.DefensivePressing, DefensivePressingButton>();
        for (int i = 0; i < DefensivePressingButtons.Length; ++i)
        {
            DefensivePressingButtons[i].UI.TextMesh.text =
            SettingsService.GetLocalizedText(DefensivePressingButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
            _defensivePressingButtons.Add(DefensivePressingButtons[i].ID, DefensivePressingButtons[i]);
        }

        _attackSideButtons = new Dictionary<Enums.Tactics.PlayStyle.AttackSides, AttackSideButton>();
        for (int i = 0; i < AttackSideButtons.Length; ++i)
        {
            // Attack side entries only need to be mapped here; their labels are not localized in
            // this method.
            _attackSideButtons.Add(AttackSideButtons[i].Side, AttackSideButtons[i]);
        }
    }

    /// <summary>
    /// For each group, asks TrainingManager2 for that group's progress on the current play style.
    /// Every button in a group therefore shows the same value.
    /// </summary>
    private void SetupTrainingProgressBars()
    {
        // Set slider bar progresses:
        TrainingManager2 trainingManager = GameManager.Instance.TrainingMgr2;

        foreach (var item in _offensiveTurnUpButtons.Values)
        {
            float progress = trainingManager.GetOffensiveTurnUpTrainingProgress(_curPlayStyle);
            SetTrainingProgressBar(item.UI.BarPositive, item.UI.BarNegative, progress);
        }
        foreach (var item in _offensiveOwnHalfButtons.Values)
        {
            float progress = trainingManager.GetOffensiveOwnHalfTrainingProgress(_curPlayStyle);
            SetTrainingProgressBar(item.UI.BarPositive, item.UI.BarNegative, progress);
        }
        foreach (var item in _offensiveOpponentHalfButtons.Values)
        {
            float progress = trainingManager.GetOffensiveOpponentHalfTrainingProgress(_curPlayStyle);
            SetTrainingProgressBar(item.UI.BarPositive, item.UI.BarNegative, progress);
        }
        foreach (var item in _defensiveTurnUpButtons.Values)
        {
            float progress = trainingManager.GetDefensiveTurnUpTrainingProgress(_curPlayStyle);
            SetTrainingProgressBar(item.UI.BarPositive, item.UI.BarNegative, progress);
        }
        foreach (var item in _defensivePressingButtons.Values)
        {
            float progress = trainingManager.GetDefensivePressingTrainingProgress(_curPlayStyle);
            SetTrainingProgressBar(item.UI.BarPositive, item.UI.BarNegative, progress);
        }
    }

    private void SetTrainingProgressBar(CellComponentFillBar posBar, CellComponentFillBar negBar, float progress)
    {
        // Progress is scaled against the second entry of the training boundaries, so reaching that
        // boundary fills a bar completely.
        float greenZone = GameDesignData.Training.ClubSkills.TrainingProgressBoundaries[1];

        // The sign picks which bar fills, and the other bar is cleared. If the boundary were 10, a
        // progress of -5 would give the negative bar 0.5, and 15 would give the positive bar 1,
        // because InverseLerp clamps to 0..1. With a boundary of 0, InverseLerp returns 0 and both
        // bars stay empty.
        if (progress >= 0)
        {
            negBar.SetForegroundFillBar(0);
            posBar.SetForegroundFillBar(Mathf.InverseLerp(0, greenZone, Mathf.Abs(progress)));
        }
        else
        {
            negBar.SetForegroundFillBar(Mathf.InverseLerp(0, greenZone, Mathf.Abs(progress)));
            posBar.SetForegroundFillBar(0);
        }
    }

    private void SetupTacticalSettingButtons()
    {
        // Tactical Settings OffensiveTurnUp:
        Enums.Tactics.PlayStyle.OffensiveTurnUp directAttack = Enums.Tactics.PlayStyle.OffensiveTurnUp.DirectAttack;
        Enums.Tactics.PlayStyle.OffensiveTurnUp ballCirculation = Enums.Tactics.PlayStyle.OffensiveTurnUp.BallCirculation;

        // Each lambda captures its own local enum value, so each button always reports the option
        // it was wired for.
        _offensiveTurnUpButtons[directAttack].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveTurnUp(directAttack); });
        _offensiveTurnUpButtons[ballCirculation].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveTurnUp(ballCirculation); });

        // Tactical Settings OffensiveOpponentHalf:
        Enums.Tactics.PlayStyle.OffensiveOpponentHalf dribblings = Enums.Tactics.PlayStyle.OffensiveOpponentHalf.Dribblings;
        Enums.Tactics.PlayStyle.OffensiveOpponentHalf shortPasses = Enums.Tactics.PlayStyle.OffensiveOpponentHalf.ShortPasses;
        Enums.Tactics.PlayStyle.OffensiveOpponentHalf flanks = Enums.Tactics.PlayStyle.OffensiveOpponentHalf.Flanks;
        Enums.Tactics.PlayStyle.OffensiveOpponentHalf alwaysShoot = Enums.Tactics.PlayStyle.OffensiveOpponentHalf.AlwaysShoot;

        _offensiveOpponentHalfButtons[dribblings].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveOpponentHalf(dribblings); });
        _offensiveOpponentHalfButtons[shortPasses].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveOpponentHalf(shortPasses); });
        _offensiveOpponentHalfButtons[flanks].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveOpponentHalf(flanks); });
        _offensiveOpponentHalfButtons[alwaysShoot].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveOpponentHalf(alwaysShoot); });

        // Tactical Settings OffensiveOwnHalf:
        Enums.Tactics.PlayStyle.OffensiveOwnHalf slowBuildUp = Enums.Tactics.PlayStyle.OffensiveOwnHalf.SlowBuildUp;
        Enums.Tactics.PlayStyle.OffensiveOwnHalf keepThePaceDown = Enums.Tactics.PlayStyle.OffensiveOwnHalf.KeepThePaceDown;
        Enums.Tactics.PlayStyle.OffensiveOwnHalf verticalPlaying = Enums.Tactics.PlayStyle.OffensiveOwnHalf.VerticalPlaying;
        Enums.Tactics.PlayStyle.OffensiveOwnHalf secureOwnHalf = Enums.Tactics.PlayStyle.OffensiveOwnHalf.SecureOwnHalf;

        _offensiveOwnHalfButtons[slowBuildUp].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveOwnHalf(slowBuildUp); });
        _offensiveOwnHalfButtons[keepThePaceDown].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveOwnHalf(keepThePaceDown); });
        _offensiveOwnHalfButtons[verticalPlaying].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveOwnHalf(verticalPlaying); });
        _offensiveOwnHalfButtons[secureOwnHalf].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedOffensiveOwnHalf(secureOwnHalf); });

        // Tactical Settings DefensiveTurnUp:
        Enums.Tactics.PlayStyle.DefensiveTurnUp counterPressing = Enums.Tactics.PlayStyle.DefensiveTurnUp.CounterPressing;
        Enums.Tactics.PlayStyle.DefensiveTurnUp pullBack = Enums.Tactics.PlayStyle.DefensiveTurnUp.PullBack;

        _defensiveTurnUpButtons[counterPressing].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedDefensiveTurnUp(counterPressing); });
        _defensiveTurnUpButtons[pullBack].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedDefensiveTurnUp(pullBack); });

        // Tactical Settings DefensivePressing:
        Enums.Tactics.PlayStyle.DefensivePressing attackPressing = Enums.Tactics.PlayStyle.DefensivePressing.AttackPressing;
        Enums.Tactics.PlayStyle.DefensivePressing middlefieldPressing = Enums.Tactics.PlayStyle.DefensivePressing.MiddlefieldPressing;
        Enums.Tactics.PlayStyle.DefensivePressing defensivePressing = Enums.Tactics.PlayStyle.DefensivePressing.DefensivePressing;

        _defensivePressingButtons[attackPressing].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedDefensivePressing(attackPressing); });
        _defensivePressingButtons[middlefieldPressing].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedDefensivePressing(middlefieldPressing); });
        _defensivePressingButtons[defensivePressing].UI.Button.GetButton().onClick.AddListener(() => { SetSelectedDefensivePressing(defensivePressing); });

        // Tab Menu Buttons:
        TabMenuButtons[0].GetButton().onClick.AddListener(() => { });
        TabMenuButtons[1].GetButton().onClick.AddListener(() => { });

        // Invoking the stored tactic's onClick runs the listener added above. That highlights the
        // button, writes the same tactic back to the play style and calls SaveChangesIfNeeded, so
        // the listeners must be added before this point.
        _selectedOffensiveTurnUpButton = _offensiveTurnUpButtons[_curPlayStyle.SelectedOffensiveTurnUpTactic].UI;
        _selectedOffensiveTurnUpButton.Button.GetButton().onClick.Invoke();

        _selectedOffensiveOpponentHalfButton = _offensiveOpponentHalfButtons[_curPlayStyle.SelectedOffensiveOpponentHalfTactic].UI;
        _selectedOffensiveOpponentHalfButton.Button.GetButton().onClick.Invoke();

        _selectedOffensiveOwnHalfButton = _offensiveOwnHalfButtons[_curPlayStyle.SelectedOffensiveOwnHalfTactic].UI;
        _selectedOffensiveOwnHalfButton.Button.GetButton().onClick.Invoke();

        _selectedDefensiveTurnUpButton = _defensiveTurnUpButtons[_curPlayStyle.SelectedDefensiveTurnUpTactic].UI;
        _selectedDefensiveTurnUpButton.Button.GetButton().onClick.Invoke();

        _selectedDefensivePressingButton = _defensivePressingButtons[_curPlayStyle.SelectedDefensivePressingTactic].UI;
        _selectedDefensivePressingButton.Button.GetButton().onClick.Invoke();

        // Opens the first tab once all groups show their stored selection.
        TabMenuButtons[0].GetButton().onClick.Invoke();
    }

    /// <summary>
    /// Wires the attack side toggles and the two user-setting checkboxes, then loads their stored
    /// states without running the new handlers.
    /// </summary>
    private void SetupCheckboxes()
    {
        // The stored array is read by index: element 0 feeds the left toggle, element 2 the middle
        // toggle and element 1 the right toggle.
        bool[] attackSide = _curPlayStyle.AttackSide;

        _attackSideButtons[Enums.Tactics.PlayStyle.AttackSides.left].SideToggle.onValueChanged.AddListener((value) =>
        {
            _curPlayStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.left, value);
            SaveChangesIfNeeded();
        });
        _attackSideButtons[Enums.Tactics.PlayStyle.AttackSides.middle].SideToggle.onValueChanged.AddListener((value) =>
        {
            _curPlayStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.middle, value);
            SaveChangesIfNeeded();
        });
        _attackSideButtons[Enums.Tactics.PlayStyle.AttackSides.right].SideToggle.onValueChanged.AddListener((value) =>
        {
            _curPlayStyle.SetAttackSide(Enums.Tactics.PlayStyle.AttackSides.right, value);
            SaveChangesIfNeeded();
        });

        // SetIsOnWithoutNotify puts the stored state on the toggles without firing the listeners
        // just added, so no save happens during setup.
        _attackSideButtons[Enums.Tactics.PlayStyle.AttackSides.left].SideToggle.SetIsOnWithoutNotify(attackSide[0]);
        _attackSideButtons[Enums.Tactics.PlayStyle.AttackSides.middle].SideToggle.SetIsOnWithoutNotify(attackSide[2]);
        _attackSideButtons[Enums.Tactics.PlayStyle.AttackSides.right].SideToggle.SetIsOnWithoutNotify(attackSide[1]);

        // isOn is assigned before the listener is added, so the onValueChanged event raised by
        // this assignment has no handler to reach.
        AutomaticCommitmentReduction.isOn = _curUser.userSettings.AutomaticCommitmentReduction;
        AutomaticCommitmentReduction.onValueChanged.AddListener((value) =>
        {
            _curUser.userSettings.SetAutomaticCommitmentReduction(value);
            SaveChangesIfNeeded();
        });

        PaySquadWinPremium.isOn = _curUser.userSettings.PaySquadWinPremium;
        PaySquadWinPremium.onValueChanged.AddListener((value) =>
        {
            // Only the pay flag changes. The current premium amount and its index are passed back
            // unchanged.
            _curUser.userSettings.SetPremiere(
                _curUser.userSettings.SquadWinPremium,
                _curUser.userSettings.SquadWinPremiumIndex,
                value
            );
            SaveChangesIfNeeded();
        });
    }

    /// <summary>
    /// Each setting slider's value is cast straight to its enum. This mapping holds while the enum
    /// values run from 0 to the name count minus 1.
    /// </summary>
    private void SetupSettingSliders()
    {
        // Setting1: PlayingTechnique
        PlayingTechniqueSlider.slider.maxValue = System.Enum.GetNames(typeof(Enums.Tactics.PlayingTechniques)).Length - 1;
        // Set before the listener is added, so the stored value reaches the slider without running
        // the save handler.
        PlayingTechniqueSlider.slider.value = (int)_curUser.userSettings.SelectedPlayingTechnique;
        SliderSettingTexts[0].text =
        SettingsService.GetLocalizedText(_curUser.userSettings.SelectedPlayingTechnique.GetLocalizationKey(), LocalizationManager.Category.Words);

        PlayingTechniqueSlider.slider.onValueChanged.AddListener((value) =>
        {
            // (int) truncates toward zero, so a position of 1.7 would select enum value 1.
            _curUser.userSettings.SelectedPlayingTechnique = (Enums.Tactics.PlayingTechniques)(int)value;
            SliderSettingTexts[0].text = SettingsService.GetLocalizedText(_curUser.userSettings.SelectedPlayingTechnique.GetLocalizationKey(), LocalizationManager.Category.Words);
            SaveChangesIfNeeded();
        });

        // Setting2: Roughness
        RoughnessSlider.slider.maxValue = System.Enum.GetNames(typeof(Enums.Tactics.RoughnessLevels)).Length - 1;
        RoughnessSlider.slider.value = (int)_curUser.userSettings.SelectedRoughness;
        SliderSettingTexts[1].text = SettingsService.GetLocalizedText(_curUser.userSettings.SelectedRoughness.GetLocalizationKey(), LocalizationManager.Category.Words);

        RoughnessSlider.slider.onValueChanged.AddListener((value) =>
        {
            _curUser.userSettings.SelectedRoughness = (Enums.Tactics.RoughnessLevels)(int)value;
            SliderSettingTexts[1].text = SettingsService.GetLocalizedText(_curUser.userSettings.SelectedRoughness.GetLocalizationKey(), LocalizationManager.Category.Words);
            SaveChangesIfNeeded();
        });

        // Setting3: Commitment
        CommitmentSlider.slider.maxValue = System.Enum.GetNames(typeof(Enums.Tactics.Commitments)).Length - 1;
        CommitmentSlider.slider.value = (int)_curUser.userSettings.SelectedCommitment;
        SliderSettingTexts[2].text = SettingsService.GetLocalizedText(_curUser.userSettings.SelectedCommitment.GetLocalizationKey(), LocalizationManager.Category.Words);

        CommitmentSlider.slider.onValueChanged.AddListener((value) =>
        {
            _curUser.userSettings.SelectedCommitment = (Enums.Tactics.Commitments)(int)value;
            string key = _curUser.userSettings.SelectedCommitment.GetLocalizationKey();
            SliderSettingTexts[2].text = SettingsService.GetLocalizedText(_curUser.userSettings.SelectedCommitment.GetLocalizationKey(), LocalizationManager.Category.Words);
            SaveChangesIfNeeded();
        });

        // Setting4: Holding Position
        HoldingPosition.slider.maxValue = System.Enum.GetNames(typeof(Enums.Tactics.HoldingPositions)).Length - 1;
        HoldingPosition.slider.value = (int)_curUser.userSettings.SelectedHoldingPosition;
        SliderSettingTexts[3].text = SettingsService.GetLocalizedText(_curUser.userSettings.SelectedHoldingPosition.GetLocalizationKey(), LocalizationManager.Category.Words);

        HoldingPosition.slider.onValueChanged.AddListener((value) =>
        {
            _curUser.userSettings.SelectedHoldingPosition = (Enums.Tactics.HoldingPositions)(int)value;
            SliderSettingTexts[3].text = SettingsService.GetLocalizedText(_curUser.userSettings.SelectedHoldingPosition.GetLocalizationKey(), LocalizationManager.Category.Words);
            SaveChangesIfNeeded();
        });

        // Setting5: SquadWinPremium
        List<string> winPremiumValues = GameDesignData.TacticsSettings.SquadWinPremium;
        // A list of five entries gives positions 0 to 4, one for each entry.
        SquadWinPremiumSlider.maxValue = winPremiumValues.Count - 1;

        SquadWinPremiumSlider.onValueChanged.AddListener((value) =>
        {
            int intValue = (int)value;
            // The list holds strings. Convert.ToDecimal parses them with the current culture and
            // throws FormatException on text it cannot read.
            decimal decimalValue = System.Convert.ToDecimal(winPremiumValues[intValue]);
            // Shows the amount with no decimal places.
            SquadWinPremiumSliderTextValue.text = GUIUtilities.ConvertDecimalToString(decimalValue, 0);
            LayoutRebuilder.ForceRebuildLayoutImmediate(SquadWinPremiumSliderLabelRect);

            // Stores the amount, the index it came from and the current pay flag together.
            _curUser.userSettings.SetPremiere(decimalValue, intValue, _curUser.userSettings.PaySquadWinPremium);
            SaveChangesIfNeeded();
        });

        // The value is set without notification and the event is then invoked directly, so the
        // label and SetPremiere run exactly once for the stored index, even if the slider already
        // held it. The stored index must be inside the list, because Invoke passes it without
        // clamping.
        SquadWinPremiumSlider.SetValueWithoutNotify(_curUser.userSettings.SquadWinPremiumIndex);
        SquadWinPremiumSlider.onValueChanged.Invoke(_curUser.userSettings.SquadWinPremiumIndex);
    }

    #endregion

    #region Button Set Selected
    /// <summary>
    /// Hands the newly selected Button to AskForActiveButton on every button in the group, so each
    /// member can update its own active state.
    /// </summary>
    private void SetSelectedButton(Button selectedButton, List<ButtonScript_Redesign> buttonList)
    {
        foreach (var item in buttonList)
        {
            item.AskForActiveButton(selectedButton);
        }
    }

    /// <summary>
    /// Records the choice, writes it into the play style, refreshes the group's highlight from a
    /// list gathered out of the dictionary, and then saves if enabled. Setup reaches this through
    /// onClick.Invoke, and a user reaches it through a click.
    /// </summary>
    private void SetSelectedOffensiveTurnUp(Enums.Tactics.PlayStyle.OffensiveTurnUp type)
    {
        _selectedOffensiveTurnUpButton = _offensiveTurnUpButtons[type].UI;
        _curPlayStyle.SetOffensiveTurnUpTactic(type);
        // The group list is rebuilt on each call from the dictionary values, so it always covers
        // every button registered for the group.
        List<ButtonScript_Redesign> groupButtons = new List<ButtonScript_Redesign>();

        foreach (var button in _offensiveTurnUpButtons.Values)
        {
            groupButtons.Add(button.UI.Button);
        }
        SetSelectedButton(_selectedOffensiveTurnUpButton.Button.GetButton(), groupButtons);

        SaveChangesIfNeeded();
    }

    /// <summary>
    /// Follows the same steps as SetSelectedOffensiveTurnUp, for the opponent-half group.
    /// </summary>
    private void SetSelectedOffensiveOpponentHalf(Enums.Tactics.PlayStyle.OffensiveOpponentHalf type)
    {
        _selectedOffensiveOpponentHalfButton = _offensiveOpponentHalfButtons[type].UI;
        _curPlayStyle.SetOffensiveOpponentHalfTactic(type);
        List<ButtonScript_Redesign> groupButtons = new List<ButtonScript_Redesign>();

        foreach (var button in _offensiveOpponentHalfButtons.Values)
        {
            groupButtons.Add(button.UI.Button);
        }
        SetSelectedButton(_selectedOffensiveOpponentHalfButton.Button.GetButton(), groupButtons);

        SaveChangesIfNeeded();
    }

    /// <summary>
    /// Follows the same steps as SetSelectedOffensiveTurnUp, for the own-half group.
    /// </summary>
    private void SetSelectedOffensiveOwnHalf(Enums.Tactics.PlayStyle.OffensiveOwnHalf type)
    {
        _selectedOffensiveOwnHalfButton = _offensiveOwnHalfButtons[type].UI;
        _curPlayStyle.SetOffensiveOwnHalfTactic(type);
        List<ButtonScript_Redesign> groupButtons = new List<ButtonScript_Redesign>();

        foreach (var button in _offensiveOwnHalfButtons.Values)
        {
            groupButtons.Add(button.UI.Button);
        }
        SetSelectedButton(_selectedOffensiveOwnHalfButton.Button.GetButton(), groupButtons);

        SaveChangesIfNeeded();
    }

    /// <summary>
    /// Follows the same steps as SetSelectedOffensiveTurnUp, for the defensive turn-up group.
    /// </summary>
    private void SetSelectedDefensiveTurnUp(Enums.Tactics.PlayStyle.DefensiveTurnUp type)
    {
        _selectedDefensiveTurnUpButton = _defensiveTurnUpButtons[type].UI;
        _curPlayStyle.SetDefensiveTurnUpTactic(type);
        List<ButtonScript_Redesign> groupButtons = new List<ButtonScript_Redesign>();

        foreach (var button in _defensiveTurnUpButtons.Values)
        {
            groupButtons.Add(button.UI.Button);
        }
        SetSelectedButton(_selectedDefensiveTurnUpButton.Button.GetButton(), groupButtons);

        SaveChangesIfNeeded();
    }

    /// <summary>
    /// Follows the same steps as SetSelectedOffensiveTurnUp, for the pressing group.
    /// </summary>
    private void SetSelectedDefensivePressing(Enums.Tactics.PlayStyle.DefensivePressing type)
    {
        _selectedDefensivePressingButton = _defensivePressingButtons[type].UI;
        _curPlayStyle.SetDefensivePressingTactic(type);
        List<ButtonScript_Redesign> groupButtons = new List<ButtonScript_Redesign>();

        foreach (var button in _defensivePressingButtons.Values)
        {
            groupButtons.Add(button.UI.Button);
        }
        SetSelectedButton(_selectedDefensivePressingButton.Button.GetButton(), groupButtons);

        SaveChangesIfNeeded();
    }

    /// <summary>
    /// Only the play style goes through SetPlayStyleSettings here. The slider and checkbox handlers
    /// write their user-setting fields directly whether or not this flag is set.
    /// </summary>
    private void SaveChangesIfNeeded()
    {
        if (saveEveryChange)
        {
            _curUser.userSettings.SetPlayStyleSettings(_curPlayStyle);
        }
    }
    #endregion
    /// <summary>
    /// In deferred mode, this is the single point where the edited play style is written back.
    /// </summary>
    private void OnDestroy()
    {
        if (!saveEveryChange)
        {
            // _curPlayStyle is still null if the object is destroyed before InitGUI has run, and
            // then only a log entry is made.
            if (_curPlayStyle != null)
            {
                _curUser.userSettings.SetPlayStyleSettings(_curPlayStyle);
            }
            else
            {
                Debug.Log("<color=red> TacticalInstructionsView: OnDestroy _curSlayStyle is NULL.");
            }
        }
    }
}
