/*
 * Drives the play-style and formation selection screen, which has eight play style buttons, four
 * formation buttons, training progress bars and a tactics field. After the first frame it reads
 * the current user's selected PlayStyle, shows its lineup on the field and wires the buttons.
 * Choosing a style may first raise a warning popup; it then swaps the user's selected style and
 * rebuilds the lineup through SetFormation. Choosing a formation builds a lineup from players of
 * the previously selected style, or, for the Individual style, loads one of four per-formation
 * lineups kept in user settings. Field edits are written back through ApplyPlayStyleSettings,
 * either on each style change or when the view is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

public class PlayingSystemsView : MonoBehaviour
{
	/// <summary>
	/// Index i corresponds to the play style ID whose value is i, and SetupBaseButtons needs at
	/// least eight entries.
	/// </summary>
	[Header("Buttons")]
	[Space(2)]
	[SerializeField]
	private List<ButtonScript_Redesign> PlayStyleButtons;

	/// <summary>
	/// Four entries are expected, one per formation index 0 to 3 and per stored Individual lineup.
	/// </summary>
	[SerializeField]
	private List<ButtonScript_Redesign> FormationButtons;

	/// <summary>
	/// Negative and positive bars pair up by index with PlayStyleButtons. All three lists must have
	/// the same length, or no bar is filled.
	/// </summary>
	[Header("Buttons")]
	[Space(2)]
	[SerializeField]
	private List<CellComponentFillBar> PlayStyleTraingBarsNegative;

	[SerializeField]
	private List<CellComponentFillBar> PlayStyleTraingBarsPositive;

	[Header("Texts")]
	[Space(2)]
	[SerializeField]
	private List<TextMeshProUGUI> PlayStyleTexts;

	[SerializeField]
	private List<TextMeshProUGUI> FormationTexts;

	/// <summary>
	/// Indexed by the play style ID's integer value, so its order must follow the enum.
	/// </summary>
	[SerializeField]
	private List<string> PlayStyleDescriptionLocaKeys;

	[SerializeField]
	private TextMeshProUGUI PlayStyleDescriptionTextArea;

	[Header("Scripts")]
	[Space(2)]
	[SerializeField]
	private TacticsFieldGUI TacticsFieldGUI;

	[SerializeField]
	private TacticsBoard_Tactics TacticBoardTactics;

	private Button _selectedPlayStyleButton;

	private Button _selectedFormationButton;

	private User _curUser;

	/// <summary>
	/// The PlayStyle object for the user's currently selected style, replaced on each style switch.
	/// </summary>
	private PlayStyle _curPlayStyle;

	/// <summary>
	/// When true, each style change commits the field lineup immediately; when false, the commit
	/// happens once in OnDestroy.
	/// </summary>
	private bool saveEveryChange;

	private FormationLibrary formationLibrary;

	/// <summary>
	/// Style whose lineup supplies players to CreateDefaultLineUp. Its value also tells
	/// SetFormation whether the field currently shows an Individual lineup that must be saved
	/// first.
	/// </summary>
	private Enums.Tactics.PlayStyle.ID previouslySelectedStyle;

	public void SetSaveEveryChangeOption(bool hasToSave)
	{
		saveEveryChange = hasToSave;
	}

	private IEnumerator Start()
	{
		// InitGUI runs only after the first frame has been rendered, not within the Start call
		// itself.
		yield return new WaitForEndOfFrame();
		InitGUI();
	}

	private void InitGUI()
	{
		_curUser = GameManager.Instance.GetCurrentUser();
		_curPlayStyle = _curUser.userSettings.GetSelectedPlayStyle();
		// Set before any lineup is created, because CreateDefaultLineUp looks up the previous
		// style's lineup with this key.
		previouslySelectedStyle = _curPlayStyle.PlayStyleType;
		formationLibrary = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>();

		// Reading SelectedLineUp here generates the lineup if the style has none yet.
		TacticsFieldGUI.SetFormation(_curPlayStyle.SelectedLineUp);
		this.TacticsFieldGUI.PlayingSystemsView = this;

		// Label i is taken from the play style whose enum value is i.
		for (int i = 0; i < PlayStyleTexts.Count; i++)
		{
			Enums.Tactics.PlayStyle.ID PlayStyle = (Enums.Tactics.PlayStyle.ID)i;
			PlayStyleTexts[i].text = SettingsService.GetLocalizedText(PlayStyle.GetLocalizationKey(), LocalizationManager.Category.Words);
		}
		PlayStyleDescriptionTextArea.text = SettingsService.GetLocalizedText(PlayStyleDescriptionLocaKeys[((int)_curPlayStyle.PlayStyleType)], LocalizationManager.Category.Phrases);

		// Must run before SetupBaseButtons, whose formation labels read IndividualLineUps for
		// indexes 0 to 3 when the Individual style is selected.
		CheckForInitializedIndividualLineups();
		SetupTrainingProgressBars();
		SetupBaseButtons();
	}

	private void SetupTrainingProgressBars()
	{
		Club curUserClub = _curUser.currentClub;

		int barCount = PlayStyleTraingBarsPositive.Count;
		if (PlayStyleTraingBarsNegative.Count == barCount && barCount == PlayStyleButtons.Count)
		{
			for (int i = 0; i < barCount; i++)
			{
				Enums.Tactics.PlayStyle.ID playStyle = (Enums.Tactics.PlayStyle.ID)i;
				float progress = 0f;
				// Each style reads its matching club skill. A style without a case keeps progress
				// 0 and so shows an empty positive bar.
				switch (playStyle)
				{
					case Enums.Tactics.PlayStyle.ID.LongBalls:
						progress = curUserClub.ClubSkills[Clubs.Skills.ID.LongBallsStyle].Progress;
						break;
					case Enums.Tactics.PlayStyle.ID.CounterPressing:
						progress = curUserClub.ClubSkills[Clubs.Skills.ID.CounterPressingStyle].Progress;
						break;
					case Enums.Tactics.PlayStyle.ID.TikiTaka:
						progress = curUserClub.ClubSkills[Clubs.Skills.ID.TikiTakaStyle].Progress;
						break;
					case Enums.Tactics.PlayStyle.ID.Counter:
						progress = curUserClub.ClubSkills[Clubs.Skills.ID.CounterStyle].Progress;
						break;
					case Enums.Tactics.PlayStyle.ID.WingPlay:
						progress = curUserClub.ClubSkills[Clubs.Skills.ID.WingPlay].Progress;
						break;
					case Enums.Tactics.PlayStyle.ID.BallPossession:
						progress = curUserClub.ClubSkills[Clubs.Skills.ID.BallPossessionStyle].Progress;
						break;
					case Enums.Tactics.PlayStyle.ID.Block:
						progress = curUserClub.ClubSkills[Clubs.Skills.ID.BlockStyle].Progress;
						break;
					case Enums.Tactics.PlayStyle.ID.Individual:
						progress = curUserClub.ClubSkills[Clubs.Skills.ID.IndividualStyle].Progress;
						break;
				}

				// The sign picks the bar and the magnitude fills it: progress 0.4 passes 0.4 to
				// the positive bar and 0 to the negative one, while -0.4 does the reverse.
				if (progress >= 0)
				{
					PlayStyleTraingBarsNegative[i].SetForegroundFillBar(0f);
					PlayStyleTraingBarsPositive[i].SetForegroundFillBar(Mathf.Abs(progress));
				}
				else
				{
					PlayStyleTraingBarsNegative[i].SetForegroundFillBar(Mathf.Abs(progress));
					PlayStyleTraingBarsPositive[i].SetForegroundFillBar(0f);
				}
			}
		}
		else
		{
			Debug.LogError(
				"Error: Tried to setup training progress bar, but amount of positive and negative bars does not match to eachother or the amount of play styles! This is not allowed!");
		}
	}

	private void SetupBaseButtons()
	{
		// Button positions are hardwired to style IDs, and a click goes through the warning check
		// rather than switching directly.
		PlayStyleButtons[0].GetButton().onClick.AddListener(delegate { WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID.LongBalls); });
		PlayStyleButtons[1].GetButton().onClick.AddListener(delegate { WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID.CounterPressing); });
		PlayStyleButtons[2].GetButton().onClick.AddListener(delegate { WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID.TikiTaka); });
		PlayStyleButtons[3].GetButton().onClick.AddListener(delegate { WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID.Counter); });
		PlayStyleButtons[4].GetButton().onClick.AddListener(delegate { WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID.WingPlay); });
		PlayStyleButtons[5].GetButton().onClick.AddListener(delegate { WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID.BallPossession); });
		PlayStyleButtons[6].GetButton().onClick.AddListener(delegate { WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID.Block); });
		PlayStyleButtons[7].GetButton().onClick.AddListener(delegate { WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID.Individual); });

		// Each formation button passes its own index, so at least four buttons are needed.
		FormationButtons[0].GetButton().onClick.AddListener(delegate { SetFormation(0); });
		FormationButtons[1].GetButton().onClick.AddListener(delegate { SetFormation(1); });
		FormationButtons[2].GetButton().onClick.AddListener(delegate { SetFormation(2); });
		FormationButtons[3].GetButton().onClick.AddListener(delegate { SetFormation(3); });

		// Highlights the buttons for the style and formation already stored in the user settings.
		_selectedPlayStyleButton = PlayStyleButtons[((int)_curUser.userSettings.SelectedPlayStyle)].GetButton();
		SetSelectedPlayStyleButton(_selectedPlayStyleButton);

		_selectedFormationButton = FormationButtons[_curUser.userSettings.GetSelectedPlayStyle().SelectedFormation].GetButton();
		SetSelectedFormationButton(_selectedFormationButton);
		SetFormationButtonTexts();
	}

	private void WarningPopupBeforeChangingPlayStyle(Enums.Tactics.PlayStyle.ID playstyle)
	{
		
		// The library's FormationID for the current style and formation index is written into the
		// lineup first, so the basic-formation check below tests the formation at that index.
		FormationID formationIndexChecker = formationLibrary.GetPlayStyleFormations(_curPlayStyle.PlayStyleType)[_curPlayStyle.SelectedFormation];
		_curPlayStyle.SelectedLineUp.FormationType = formationIndexChecker;
		// Only a non-Individual style with a non-basic formation asks for confirmation. The switch
		// then happens only through the act action, and the empty callback leaves the current
		// style untouched.
		if (_curPlayStyle.PlayStyleType != Enums.Tactics.PlayStyle.ID.Individual &&
			!formationLibrary.IsFormationBasic(_curPlayStyle.SelectedLineUp))
		{
			Action act = () =>
			{
				SetSelectedPlayStyle(playstyle);
			};

			Action callback = () =>
			{
			};

			string bodyText = SettingsService.Localization.GetLocalizedValue("PlaystyleChangeWarning", LocalizationManager.Category.Phrases);
			Debug.Log(bodyText);
			GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.Localization.GetLocalizedValue("Warning", LocalizationManager.Category.Words), bodyText, act, callback, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
		}
		else
		{
			SetSelectedPlayStyle(playstyle);
		}
	}

	private void SetFormationButtonTexts()
	{
		List<GameObject> formationPrefabs = _curPlayStyle.GetPlayStyleFormations();
		// Needs at least as many formation prefabs, or stored Individual lineups, as there are
		// labels.
		for (int i = 0; i < FormationTexts.Count; i++)
		{
			string value = "";
			if (_curPlayStyle.PlayStyleType != Enums.Tactics.PlayStyle.ID.Individual)
			{
				// Drops non-digits from the prefab name and puts a dash between every digit:
				// digits 4, 2, 3 and 1 become "4-2-3-1".
				string[] digitGroups = Regex.Split(formationPrefabs[i].name, "[^\\d]");
				string theSeperatedFormationValue = string.Join("", digitGroups);
				for (int j = 0; j < theSeperatedFormationValue.Length; j++)
				{
					value += theSeperatedFormationValue[j];
					if (j < theSeperatedFormationValue.Length - 1)
					{
						value += "-";
					}
				}
			}
			else
			{
				// For the Individual style, the label comes from the stored lineup for that slot
				// instead of a prefab name.
				value = _curUser.userSettings.IndividualLineUps[i].GetClusterCount();
			}
			FormationTexts[i].text = value;
		}
	}

	private void SetSelectedPlayStyleButton(Button selectedButton)
	{
		foreach (ButtonScript_Redesign playStyleButton in PlayStyleButtons)
		{
			playStyleButton.AskForActiveButton(selectedButton);
		}
	}

	/// <summary>
	/// Public entry point that switches style directly, without the warning popup.
	/// </summary>
	public void updatePlaystyle(Enums.Tactics.PlayStyle.ID playStyleType)
	{
		SetSelectedPlayStyle(playStyleType);
	}

	private void SetSelectedPlayStyle(Enums.Tactics.PlayStyle.ID playStyleType)
	{
		// While Individual is the current style, the field's edits are saved into its slot before
		// the selection changes; otherwise they would be lost.
		if (_curUser.userSettings.SelectedPlayStyle == Enums.Tactics.PlayStyle.ID.Individual)
		{
			_curUser.userSettings.IndividualLineUps[_curPlayStyle.SelectedFormation] = TacticsFieldGUI.UpdateLineUp();
		}

		// Remembered so that CreateDefaultLineUp, reached through SetFormation below, can reuse
		// this style's players.
		previouslySelectedStyle = _curPlayStyle.PlayStyleType;

		int idx = ((int)playStyleType);

		_selectedPlayStyleButton = PlayStyleButtons[idx].GetButton();
		SetSelectedPlayStyleButton(PlayStyleButtons[idx].GetButton());
		// Changing the user's selection first makes GetSelectedPlayStyle return the new style's
		// object.
		_curUser.userSettings.SelectedPlayStyle = playStyleType;
		_curPlayStyle = _curUser.userSettings.GetSelectedPlayStyle();
		PlayStyleDescriptionTextArea.text = SettingsService.GetLocalizedText(PlayStyleDescriptionLocaKeys[idx], LocalizationManager.Category.Phrases);

		// Re-applies the new style's stored formation index, which rebuilds or loads its lineup
		// and redraws the field.
		SetFormation(_curPlayStyle.SelectedFormation);
		SetFormationButtonTexts();

		if (saveEveryChange == true)
		{
			ApplyPlayStyleSettings();
		}

		if (TacticBoardTactics != null)
		{
			TacticBoardTactics.UpdateField();
		}
	}

	private void SetSelectedFormationButton(Button selectedButton)
	{
		foreach (ButtonScript_Redesign formationButton in FormationButtons)
		{
			formationButton.AskForActiveButton(selectedButton);
		}
	}

	private void SetFormation(int formationIndex)
	{
		_selectedFormationButton = FormationButtons[formationIndex].GetButton();
		SetSelectedFormationButton(FormationButtons[formationIndex].GetButton());
		LineUp lineUp;
		// For regular styles, every formation click builds a fresh default lineup, so earlier
		// field edits for that style are replaced.
		if (_curUser.userSettings.SelectedPlayStyle != Enums.Tactics.PlayStyle.ID.Individual)
		{
			_curPlayStyle.SetFormation(formationIndex);
			lineUp = CreateDefaultLineUp(_curUser.userSettings.SelectedPlayStyle, formationIndex);
		}
		else
		{
			if (!_curUser.userSettings.IndividualLineUps.ContainsKey(formationIndex))
			{
				_curUser.userSettings.IndividualLineUps.Add(formationIndex, CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID.Individual, formationIndex));
			}

			// The field is saved only when it shows an Individual lineup, and it goes to the old
			// formation slot because the play style's SetFormation has not run yet. Switching in
			// from another style skips this, so that style's field is not stored as an Individual
			// lineup.
			if (previouslySelectedStyle == Enums.Tactics.PlayStyle.ID.Individual)
			{
				_curUser.userSettings.IndividualLineUps[_curPlayStyle.SelectedFormation] = TacticsFieldGUI.UpdateLineUp();
			}

			// From here on the field holds an Individual lineup, so the next formation change
			// saves it.
			previouslySelectedStyle = _curPlayStyle.PlayStyleType;


			_curPlayStyle.SetFormation(formationIndex);
			lineUp = _curUser.userSettings.IndividualLineUps[formationIndex];
		}

		_curPlayStyle.SetSelectedLineUp(lineUp);
		TacticsFieldGUI.SetFormation(_curPlayStyle.SelectedLineUp);
	}

	private void CheckForInitializedIndividualLineups()
	{
		// Fills the four slots that match the formation buttons and keeps any lineups already
		// stored.
		for (int i = 0; i < 4; i++)
		{
			if (!_curUser.userSettings.IndividualLineUps.ContainsKey(i))
			{
				_curUser.userSettings.IndividualLineUps.Add(i, CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID.Individual, i));
			}
		}
	}

	private LineUp CreateDefaultLineUp(Enums.Tactics.PlayStyle.ID lineUpPlayStyleSource, int selectedFormationButtonIdx)
	{
		LineUp output = LineUpHelper.GeneratePlayStyleBasedFormationLineUp(lineUpPlayStyleSource, selectedFormationButtonIdx);

		// Players come from the previously selected style's lineup, and this read generates that
		// lineup if the style has none yet.
		LineUp currentLineUp = _curUser.userSettings.PlayStyles[previouslySelectedStyle].SelectedLineUp;
		if (currentLineUp != null)
		{
			// Null keys are dropped. If no kicker remains, the plain formation lineup is kept,
			// though it still takes the old bench.
			List<Kicker> kickersOnField = currentLineUp.GetAllFieldKickers().Select(x => x.Key).Where(x => x != null).ToList();
			if (kickersOnField.Count > 0)
			{
				output = LineUpHelper.GenerateOptimalLineUp(output, kickersOnField, LineUpHelper.LineUpOption.MostExperienced);
			}

			output.Bench = currentLineUp.Bench;			
		}

		return output;
	}

	/// <summary>
	/// Commits whatever the tactics field currently shows as the selected style's lineup; for
	/// Individual it also updates that formation's stored slot and its button label. _curUser is
	/// null until InitGUI has run, so an earlier call does nothing.
	/// </summary>
	public void ApplyPlayStyleSettings()
	{
		if (_curUser != null)
		{
			if (_curUser.userSettings.SelectedPlayStyle == Enums.Tactics.PlayStyle.ID.Individual)
			{
				_curUser.userSettings.IndividualLineUps[_curPlayStyle.SelectedFormation] = TacticsFieldGUI.UpdateLineUp();
				_curPlayStyle.SetSelectedLineUp(_curUser.userSettings.IndividualLineUps[_curPlayStyle.SelectedFormation]);
				FormationTexts[_curPlayStyle.SelectedFormation].text = _curUser.userSettings.IndividualLineUps[_curPlayStyle.SelectedFormation].GetClusterCount();
			}
			else if (_curUser.userSettings.SelectedPlayStyle != Enums.Tactics.PlayStyle.ID.Individual)
			{
				_curPlayStyle.SetSelectedLineUp(TacticsFieldGUI.UpdateLineUp());
			}
		}
	}

	private void OnDestroy()
	{
		// With saveEveryChange on, style changes were already committed; otherwise the field is
		// saved here once, provided InitGUI ran.
		if (saveEveryChange == false && _curUser != null)
		{
			ApplyPlayStyleSettings();
		}
	}
}
