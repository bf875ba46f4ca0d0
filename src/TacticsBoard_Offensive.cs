/*
 * Drives the offensive tactics panel: three groups of single-choice buttons (turn-up, own half,
 * opponent half), three attack-side toggles, and a switch that shows or hides the attack-side
 * panel. Setup runs once, after the end of the first frame. It fetches the current play style from
 * the match day data, localizes the inspector arrays and indexes them by enum value, fills the
 * training-progress bars, and wires the listeners. Every selection or toggle change writes into
 * the shared _curPlayStyle and then pushes the whole play style back through SetPlayStyleSettings.
 * The stored selection of each group is restored by invoking that button's click, so restoring
 * takes the same path as a user click and also saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PlayStyleEnums = Enums.Tactics.PlayStyle;

public class TacticsBoard_Offensive : TacticsBoard_InformationPanel
{
	#region Fields & Props

		/// <summary>
		/// Widgets of one tactical choice: its button, a negative and a positive fill bar for
		/// training progress, and its label.
		/// </summary>
		[Serializable]
		public struct TacticalSettingUI
		{
			public ButtonScript_Redesign Button;
			public CellComponentFillBar BarNegative, BarPositive;
			public TextMeshProUGUI TextMesh;
		}
	
		/// <summary>
		/// Ties one turn-up enum value to its widgets; the own-half and opponent-half structs below
		/// do the same for their enums.
		/// </summary>
		[Serializable]
		public struct OffensiveTurnUpButton
		{
			public string name;
			public PlayStyleEnums.OffensiveTurnUp ID;
			public TacticalSettingUI UI;
		}
	
		[Serializable]
		public struct OffensiveOwnHalfButton
		{
			public string name;
			public PlayStyleEnums.OffensiveOwnHalf ID;
			public TacticalSettingUI UI;
		}
	
		[Serializable]
		public struct OffensiveOpponentHalfButton
		{
			public string name;
			public PlayStyleEnums.OffensiveOpponentHalf ID;
			public TacticalSettingUI UI;
		}

		/// <summary>
		/// Attack sides use a toggle and no training bars. More than one side can be on at once,
		/// since each toggle writes only its own side.
		/// </summary>
		[Serializable]
		public struct AttackSideButton
		{
			public string name;
			public PlayStyleEnums.AttackSides Side;
			public Toggle SideToggle;
			public TextMeshProUGUI TextMesh;
		}
		
		/// <summary>
		/// Shown and hidden by AttackingSideSwitch through DisplayAttackingSidePanel.
		/// </summary>
		[SerializeField]
		private GameObject AttackingSideObject;

		/// <summary>
		/// Filled in the inspector. Each array must hold every enum value that
		/// SetupTacticalSettingButtons looks up, with no value twice, or setup throws.
		/// </summary>
		[Header("Buttons")]
		[Space(2)]

		[SerializeField]
		private OffensiveTurnUpButton[] OffensiveTurnUpButtons;

		[SerializeField]
		private OffensiveOwnHalfButton[] OffensiveOwnHalfButtons;

		[SerializeField]
		private OffensiveOpponentHalfButton[] OffensiveOpponentHalfButtons;

		[SerializeField]
		private AttackSideButton[] AttackSideButtons;
		
		[SerializeField]
		private ButtonScript_Redesign AttackingSideSwitch;

		/// <summary>
		/// Struct copies of the chosen UI per group. The Button and bars inside them still refer to
		/// the live components.
		/// </summary>
		private TacticalSettingUI _selectedOffensiveTurnUpButton;
		private TacticalSettingUI _selectedOffensiveOwnHalfButton;
		private TacticalSettingUI _selectedOffensiveOpponentHalfButton;

		/// <summary>
		/// Filled by SetupDictionaries and keyed by enum value, so listeners and the stored
		/// selection find a button without searching the arrays.
		/// </summary>
		private Dictionary<PlayStyleEnums.OffensiveTurnUp, OffensiveTurnUpButton> _offensiveTurnUpButtons;
		private Dictionary<PlayStyleEnums.OffensiveOwnHalf, OffensiveOwnHalfButton> _offensiveOwnHalfButtons;
		private Dictionary<PlayStyleEnums.OffensiveOpponentHalf, OffensiveOpponentHalfButton> _offensiveOpponentHalfButtons;
		private Dictionary<PlayStyleEnums.AttackSides, AttackSideButton> _attackSideButtons;

		/// <summary>
		/// The play style being edited; every handler changes this object and then saves it whole.
		/// </summary>
		private PlayStyle _curPlayStyle;
		private MatchDayData matchDayData;
		
	#endregion
	
	#region Methods
		
		/// <summary>
		/// Base-class hooks left empty; this panel does its setup from Start.
		/// </summary>
		public override void OnEnd()
		{

		}

		public override void OnStart()
		{

		}

		private void Start()
		{
			StartCoroutine(LateStart());
		}

		/// <summary>
		/// WaitForEndOfFrame delays InitGUI until every Start and Update of the first frame has
		/// run.
		/// </summary>
		private IEnumerator LateStart()
		{
			yield return new WaitForEndOfFrame();
			InitGUI();
		}
	
		/// <summary>
		/// Order matters: _curPlayStyle must be set and the dictionaries built before the progress
		/// bars and listeners use them.
		/// </summary>
		private void InitGUI()
		{
			matchDayData = GameManager.Instance.MatchMgr.MatchDayData;
			_curPlayStyle = matchDayData.GetSelectedPlayStyle();
			
			SetupDictionaries();
			SetupTrainingProgressBars();
			SetupTacticalSettingButtons();
			
			AttackingSideSwitch.GetButton().onClick.AddListener(() => DisplayAttackingSidePanel());
		}

		/// <summary>
		/// activeInHierarchy is read after SetActive. If a parent is inactive, the panel counts as
		/// hidden and the switch is set to its normal state.
		/// </summary>
		private void DisplayAttackingSidePanel()
		{
			AttackingSideObject.SetActive(!AttackingSideObject.activeInHierarchy);

            if (AttackingSideObject.activeInHierarchy)
                AttackingSideSwitch.SetActiveExtern();
            else
                AttackingSideSwitch.SetNormalExtern();
        }
		
		/// <summary>
		/// Labels are localized while indexing. Dictionary.Add throws on a repeated ID, so each
		/// enum value may appear only once per array.
		/// </summary>
		private void SetupDictionaries()
		{
			_offensiveTurnUpButtons = new Dictionary<PlayStyleEnums.OffensiveTurnUp, OffensiveTurnUpButton>();
			for (int i = 0; i < OffensiveTurnUpButtons.Length; ++i)
			{
				OffensiveTurnUpButtons[i].UI.TextMesh.text = SettingsService.GetLocalizedText(OffensiveTurnUpButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
				_offensiveTurnUpButtons.Add(OffensiveTurnUpButtons[i].ID, OffensiveTurnUpButtons[i]);
			}
			
			_offensiveOwnHalfButtons = new Dictionary<PlayStyleEnums.OffensiveOwnHalf, OffensiveOwnHalfButton>();
			for (int i = 0; i < OffensiveOwnHalfButtons.Length; ++i)
			{
				OffensiveOwnHalfButtons[i].UI.TextMesh.text = SettingsService.GetLocalizedText(OffensiveOwnHalfButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
				_offensiveOwnHalfButtons.Add(OffensiveOwnHalfButtons[i].ID, OffensiveOwnHalfButtons[i]);
			}
			
			_offensiveOpponentHalfButtons = new Dictionary<PlayStyleEnums.OffensiveOpponentHalf, OffensiveOpponentHalfButton>();
			for (int i = 0; i < OffensiveOpponentHalfButtons.Length; ++i)
			{
				OffensiveOpponentHalfButtons[i].UI.TextMesh.text = SettingsService.GetLocalizedText(OffensiveOpponentHalfButtons[i].ID.GetLocalizationKey(), LocalizationManager.Category.Words);
				_offensiveOpponentHalfButtons.Add(OffensiveOpponentHalfButtons[i].ID, OffensiveOpponentHalfButtons[i]);
			}
			
			_attackSideButtons = new Dictionary<PlayStyleEnums.AttackSides, AttackSideButton>();
			for (int i = 0; i < AttackSideButtons.Length; ++i)
			{
				_attackSideButtons.Add(AttackSideButtons[i].Side, AttackSideButtons[i]);
			}
		}
		
		/// <summary>
		/// Each group's progress comes from one call per play style, so all buttons in a group get
		/// the same fill.
		/// </summary>
		private void SetupTrainingProgressBars()
		{
			TrainingManager2 trainingMgr = GameManager.Instance.TrainingMgr2;

			foreach (var turnUpButton in _offensiveTurnUpButtons.Values)
			{
				float progress = trainingMgr.GetOffensiveTurnUpTrainingProgress(_curPlayStyle); 
				SetTrainingProgressBar(turnUpButton.UI.BarPositive, turnUpButton.UI.BarNegative, progress);
			}

			foreach (var ownHalfButton in _offensiveOwnHalfButtons.Values)
			{
				float progress = trainingMgr.GetOffensiveOwnHalfTrainingProgress(_curPlayStyle);
				SetTrainingProgressBar(ownHalfButton.UI.BarPositive, ownHalfButton.UI.BarNegative, progress);
			}

			foreach (var opponentHalfButton in _offensiveOpponentHalfButtons.Values)
			{
				float progress = trainingMgr.GetOffensiveOpponentHalfTrainingProgress(_curPlayStyle);
				SetTrainingProgressBar(opponentHalfButton.UI.BarPositive, opponentHalfButton.UI.BarNegative, progress);
			}
		}

		/// <summary>
		/// Progress is split across the two bars by sign: zero or above fills only the positive
		/// bar, and below zero fills only the negative one. The fill is the absolute progress
		/// mapped from 0 to the second TrainingProgressBoundaries entry, clamped by InverseLerp. If
		/// that entry were 10, progress -4 gives a negative fill of 0.4, and 15 gives a positive
		/// fill of 1.
		/// </summary>
		private void SetTrainingProgressBar(CellComponentFillBar posBar, CellComponentFillBar negBar, float progress)
		{
			float resetThreshold = GameDesignData.Training.ClubSkills.TrainingProgressBoundaries[1];

			if(progress >= 0f)
			{
				
				negBar.SetForegroundFillBar(0);
				float fill = Mathf.InverseLerp(0, resetThreshold, Mathf.Abs(progress));
				posBar.SetForegroundFillBar(fill);
			}
			else
			{
				float fill = Mathf.InverseLerp(0, resetThreshold, Mathf.Abs(progress));
				negBar.SetForegroundFillBar(fill);
				posBar.SetForegroundFillBar(0);
			}
		}

		/// <summary>
		/// Each listener captures its own local enum value, so each button always reports its own
		/// choice.
		/// </summary>
		private void SetupTacticalSettingButtons()
		{
			// Offensive turn up
            PlayStyleEnums.OffensiveTurnUp direct = PlayStyleEnums.OffensiveTurnUp.DirectAttack, ballCirc = PlayStyleEnums.OffensiveTurnUp.BallCirculation;
            
            _offensiveTurnUpButtons[direct].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveTurnUp(direct));
            _offensiveTurnUpButtons[ballCirc].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveTurnUp(ballCirc));
			
			// Offensive opponent half
            PlayStyleEnums.OffensiveOpponentHalf drib = PlayStyleEnums.OffensiveOpponentHalf.Dribblings, sp = PlayStyleEnums.OffensiveOpponentHalf.ShortPasses;
            PlayStyleEnums.OffensiveOpponentHalf fl = PlayStyleEnums.OffensiveOpponentHalf.Flanks, as0 = PlayStyleEnums.OffensiveOpponentHalf.AlwaysShoot;
			
			_offensiveOpponentHalfButtons[drib].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveOpponentHalf(drib));
            _offensiveOpponentHalfButtons[sp].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveOpponentHalf(sp));
            _offensiveOpponentHalfButtons[fl].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveOpponentHalf(fl));
            _offensiveOpponentHalfButtons[as0].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveOpponentHalf(as0));


            // Offensive own half
            PlayStyleEnums.OffensiveOwnHalf bUp = PlayStyleEnums.OffensiveOwnHalf.SlowBuildUp, downPace = PlayStyleEnums.OffensiveOwnHalf.KeepThePaceDown;
            PlayStyleEnums.OffensiveOwnHalf vertPlay = PlayStyleEnums.OffensiveOwnHalf.VerticalPlaying, secOwn = PlayStyleEnums.OffensiveOwnHalf.SecureOwnHalf;
            

            _offensiveOwnHalfButtons[bUp].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveOwnHalf(bUp));
            _offensiveOwnHalfButtons[downPace].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveOwnHalf(downPace));
            _offensiveOwnHalfButtons[vertPlay].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveOwnHalf(vertPlay));
            _offensiveOwnHalfButtons[secOwn].UI.Button.GetButton().onClick.AddListener(() => SetSelectedOffensiveOwnHalf(secOwn));

            // Attack sides
            bool[] sides = _curPlayStyle.AttackSide;

            // A toggle change writes only its side into the play style and saves at once.
            _attackSideButtons[PlayStyleEnums.AttackSides.left].SideToggle.onValueChanged.AddListener((value) => { 
                _curPlayStyle.SetAttackSide(PlayStyleEnums.AttackSides.left, value); 
                SaveChangesIfNeeded(); 
            });

            _attackSideButtons[PlayStyleEnums.AttackSides.middle].SideToggle.onValueChanged.AddListener((value) => { 
                _curPlayStyle.SetAttackSide(PlayStyleEnums.AttackSides.middle, value); 
                SaveChangesIfNeeded(); 
            });
            
            _attackSideButtons[PlayStyleEnums.AttackSides.right].SideToggle.onValueChanged.AddListener((value) => { 
	            _curPlayStyle.SetAttackSide(PlayStyleEnums.AttackSides.right, value); 
                SaveChangesIfNeeded(); 
	            });

            // SetIsOnWithoutNotify shows the stored state without firing the listeners above, so
            // loading does not save.
            _attackSideButtons[PlayStyleEnums.AttackSides.left].SideToggle.SetIsOnWithoutNotify(sides[0]);
            _attackSideButtons[PlayStyleEnums.AttackSides.middle].SideToggle.SetIsOnWithoutNotify(sides[2]);
            _attackSideButtons[PlayStyleEnums.AttackSides.right].SideToggle.SetIsOnWithoutNotify(sides[1]);

			// Select current tactical setting
			_selectedOffensiveTurnUpButton = _offensiveTurnUpButtons[_curPlayStyle.SelectedOffensiveTurnUpTactic].UI;
			// Invoking the click runs the user-click listener: it marks the button active within
			// its group, sets the tactic again and saves. The lookup throws if the stored tactic
			// has no button.
			_selectedOffensiveTurnUpButton.Button.GetButton().onClick.Invoke();
			
			_selectedOffensiveOpponentHalfButton = _offensiveOpponentHalfButtons[_curPlayStyle.SelectedOffensiveOpponentHalfTactic].UI;
			_selectedOffensiveOpponentHalfButton.Button.GetButton().onClick.Invoke();

			_selectedOffensiveOwnHalfButton = _offensiveOwnHalfButtons[_curPlayStyle.SelectedOffensiveOwnHalfTactic].UI;
			_selectedOffensiveOwnHalfButton.Button.GetButton().onClick.Invoke();
		}

		/// <summary>
		/// Hands the selected button to every button of the group through AskForActiveButton; how
		/// each one reacts is up to ButtonScript_Redesign.
		/// </summary>
		private void SetSelectedButton(Button selectedButton, List<ButtonScript_Redesign> buttonList)
		{
			for (int i = 0; i < buttonList.Count; ++i)
			{
				buttonList[i].AskForActiveButton(selectedButton);
			}
		}

		/// <summary>
		/// Shared pattern of the three group handlers: remember the chosen UI, write the tactic
		/// into the play style, rebuild the group's button list from the dictionary, update the
		/// visuals and save.
		/// </summary>
		private void SetSelectedOffensiveTurnUp(PlayStyleEnums.OffensiveTurnUp type)
		{
			_selectedOffensiveTurnUpButton = _offensiveTurnUpButtons[type].UI;
			_curPlayStyle.SetOffensiveTurnUpTactic(type);
			
			List<ButtonScript_Redesign> allTurnUpButtons = new List<ButtonScript_Redesign>();
			foreach (OffensiveTurnUpButton turnUpButton in _offensiveTurnUpButtons.Values)
				allTurnUpButtons.Add(turnUpButton.UI.Button);

			SetSelectedButton(_selectedOffensiveTurnUpButton.Button.GetButton(), allTurnUpButtons);
			SaveChangesIfNeeded();
		}

		private void SetSelectedOffensiveOpponentHalf(PlayStyleEnums.OffensiveOpponentHalf type)
		{
			_selectedOffensiveOpponentHalfButton = _offensiveOpponentHalfButtons[type].UI;
			_curPlayStyle.SetOffensiveOpponentHalfTactic(type);
			
			List<ButtonScript_Redesign> allOffOppHalfButtons = new List<ButtonScript_Redesign>();
			foreach (OffensiveOpponentHalfButton oppHalfButton in _offensiveOpponentHalfButtons.Values)
				allOffOppHalfButtons.Add(oppHalfButton.UI.Button);

			SetSelectedButton(_selectedOffensiveOpponentHalfButton.Button.GetButton(), allOffOppHalfButtons);
			SaveChangesIfNeeded();
		}

		private void SetSelectedOffensiveOwnHalf(PlayStyleEnums.OffensiveOwnHalf type)
		{
			_selectedOffensiveOwnHalfButton = _offensiveOwnHalfButtons[type].UI;
			_curPlayStyle.SetOffensiveOwnHalfTactic(type);			
			
			List<ButtonScript_Redesign> allOffOwnHalfButtons = new List<ButtonScript_Redesign>();
			foreach (OffensiveOwnHalfButton ownHalfButton in _offensiveOwnHalfButtons.Values)
				allOffOwnHalfButtons.Add(ownHalfButton.UI.Button);

			SetSelectedButton(_selectedOffensiveOwnHalfButton.Button.GetButton(), allOffOwnHalfButtons);
			SaveChangesIfNeeded();
		}

        /// <summary>
        /// Writes the whole play style on every call, without checking whether anything changed.
        /// </summary>
        private void SaveChangesIfNeeded()
        {
            matchDayData.SetPlayStyleSettings(_curPlayStyle);
        }
		
	#endregion
}
