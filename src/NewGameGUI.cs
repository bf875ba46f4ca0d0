/*
 * Drives the new-game wizard view by registering itself as the NewGameProcessor state machine's
 * GUIRef and building a breadcrumb carousel with one cell per status title. It maps the machine's
 * current state to a highlighted dot and a carousel scroll position. Real-manager careers use a
 * three-step flow (Manager, Mode, Overview) instead of six steps, so the titles, dot indices and
 * scroll indices all depend on that flag. SetButton rewires buttons per state. Closing fades the
 * start menu back to Idle and then destroys this view, whose OnDestroy clears GUIRef and the
 * carousel.
 */
using StateMachines.MainGUIStates.NewGameStates;
using System;
using System.Collections;
using System.Collections.Generic;
using StateMachines;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MainGUIStates = StateMachines.MainGUIStates;

public class NewGameGUI : MonoBehaviour
{
	public CanvasGroup NewGameViewCanvasGroup;
	public Sprite SelectedSprite;

	public Button ButtonNext;
	public TextMeshProUGUI ButtonNextText;
	public Button ButtonBack;
	public Button ButtonCancel;

	public GameObject CarouselHolder;
	public CMScrollView Carousel;
	public GameObject UserSelectionSector;
	public GameObject UserInputPrefab;
	public GameObject BreadCrumPrefab;
	public int selectedBreadcrumb;
	public List<BreadCrumbScript_Redesign> BreadCrumbs = new List<BreadCrumbScript_Redesign>();

	[Header("Prefabs for alle States")]
	public GameObject CountrySelectPrefab;
	public GameObject ModeSelectPrefab;
	public GameObject LeagueSelectPrefab;
	public GameObject ClubSelectPrefab;
	public GameObject JerseySelectPrefab;
	public GameObject SummarySelectPrefab;
	public GameObject SummarySelectRealManagerPrefab;

	public List<Image> Dots;
	public List<string> StatusTitles;
	public List<Sprite> ModeSelection;
	public Sprite LeagueSelection;

	private Color standard;
	private Color selected;
	private StateMachine<NewGameProcessor> stateMachine;
	private StartMenuProcessor StartmenuProcRef;

	private float _maxBreadCrumbWidth = 0;

	private void Awake() {
		// Fetched in Awake because Start's UpdateDots reads currentState from this machine.
		stateMachine = SMUtils.Select<NewGameProcessor>();
		stateMachine.Owner.GUIRef = this;
		// Reparenting means the holder no longer dies with this object, which is why OnDestroy
		// destroys it explicitly.
		CarouselHolder.transform.SetParent(GUIManager.Instance.RefLib.BreadCrumbCanvas.transform);
		List<CMCellDto> carouselList = new List<CMCellDto>();

		// Configured before the loop, since every carousel cell below is built from this same
		// prefab.
		BreadCrumPrefab.GetComponent<BreadCrumbScript_Redesign>().GUIRef = this;
		BreadCrumPrefab.SetActive(false);
		// Titles must exist before the loop because their count sets the number of cells: six
		// normally, three for a real-manager career.
		PrepareStatusTitles(StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer);

		for (int i = 0; i < StatusTitles.Count; i++) {
			CMCellDto element = new CMCellDto(i, BreadCrumPrefab);
			carouselList.Add(element);
		}

		Carousel.UpdateData(carouselList);
	}

	/// <summary>
	/// Title order matters: title i lines up with dot i and carousel cell i in UpdateDots and
	/// NavigateToCurrentStateBreadCrumb.
	/// </summary>
	private void PrepareStatusTitles(bool isRealManager) {
		StatusTitles = new List<string>();

		if (!isRealManager) {
			StatusTitles.Add(SettingsService.GetLocalizedText("Manager", LocalizationManager.Category.Words));
			StatusTitles.Add(SettingsService.GetLocalizedText("Mode", LocalizationManager.Category.Words));
			StatusTitles.Add(SettingsService.GetLocalizedText("Country", LocalizationManager.Category.Words));
			StatusTitles.Add(SettingsService.GetLocalizedText("League", LocalizationManager.Category.Words));
			StatusTitles.Add(SettingsService.GetLocalizedText("Club", LocalizationManager.Category.Words));
			StatusTitles.Add(SettingsService.GetLocalizedText("Overview", LocalizationManager.Category.Words));
		}
		else {
			StatusTitles.Add(SettingsService.GetLocalizedText("Manager", LocalizationManager.Category.Words));
			StatusTitles.Add(SettingsService.GetLocalizedText("Mode", LocalizationManager.Category.Words));
			StatusTitles.Add(SettingsService.GetLocalizedText("Overview", LocalizationManager.Category.Words));
		}
	}

	private void OnDestroy() {
		Destroy(CarouselHolder);
		// Cleared before CheckGUIRef so the owner no longer points at this destroyed view.
		stateMachine.Owner.GUIRef = null;
		StartMenuControl.Instance.CheckGUIRef();
	}

	private void Start() {
		UpdateDots(StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RealManagerCareer);
	}

	/// <summary>
	/// Cached once nonzero; null breadcrumbs are skipped. Width is sizeDelta.x plus a third of
	/// sizeDelta.y, e.g. 300 by 60 gives 320. If every entry is null or zero-sized, the result
	/// stays 0 and is recomputed on each call.
	/// </summary>
	public float MaxBreadCrumbWidth() {
		if (_maxBreadCrumbWidth == 0) {
			foreach (BreadCrumbScript_Redesign bread in BreadCrumbs) {
				if (bread != null) {
					var breadRect = bread.GetComponent<RectTransform>();
					var width = breadRect.sizeDelta.x + (breadRect.sizeDelta.y / 3);
					if (width > _maxBreadCrumbWidth) {
						_maxBreadCrumbWidth = width;
					}
				}
			}
		}

		return _maxBreadCrumbWidth;
	}

	public Sprite GetLeagueSprite() {
		return LeagueSelection;
	}

	/// <summary>
	/// ModeSelection needs at least four sprites. RealManagerCareer reuses the first one, and any
	/// mode not listed gets null.
	/// </summary>
	public Sprite GetModeSelectionSprite(User.GameMode mode) {
		switch (mode) {
			case User.GameMode.FoundClub:
				return ModeSelection[0];
			case User.GameMode.RandomClub:
				return ModeSelection[1];
			case User.GameMode.SelectClub:
				return ModeSelection[2];
			case User.GameMode.SwitchClub:
				return ModeSelection[3];
			case User.GameMode.RealManagerCareer:
				return ModeSelection[0];
			default:
				return null;
		}
	}

	/// <summary>
	/// Dots past the title count are disabled, all dots are dimmed to alpha 0.05, and the current
	/// state's dot is raised to 0.7. A state outside the active flow throws.
	/// </summary>
	public void UpdateDots(bool isRealManager = false) {
		HideDots();
		ResetDots();
		Color selectedDotColor = new Color(1, 1, 1, .7f);
		if (!isRealManager) {
			// Dot index follows the six-step order of PrepareStatusTitles.
			if (stateMachine.currentState == UserSelection.Instance) {
				Dots[0].color = selectedDotColor;
			}
			else if (stateMachine.currentState == ModeSelect.Instance) {
				Dots[1].color = selectedDotColor;
			}
			else if (stateMachine.currentState == CountrySelect.Instance) {
				Dots[2].color = selectedDotColor;
			}
			else if (stateMachine.currentState == LeagueSelect.Instance) {
				Dots[3].color = selectedDotColor;
			}
			else if (stateMachine.currentState == ClubSelect.Instance) {
				Dots[4].color = selectedDotColor;
			}
			else if (stateMachine.currentState == Summary.Instance) {
				Dots[5].color = selectedDotColor;
			}
			else {
				throw new Exception("NewGameProcessor unknown State for setting the Dots " + stateMachine.currentState);
			}

			return;
		}
		
		// Real-manager flow: only three states exist, so Summary maps to index 2 instead of 5.
		if (stateMachine.currentState == UserSelection.Instance) {
			Dots[0].color = selectedDotColor;
		}
		else if (stateMachine.currentState == ModeSelect.Instance) {
			Dots[1].color = selectedDotColor;
		}
		else if (stateMachine.currentState == Summary.Instance) {
			Dots[2].color = selectedDotColor;
		}
		else {
			throw new Exception("NewGameProcessor unknown State for setting the Dots " + stateMachine.currentState);
		}
	}

	private void HideDots() {
		// Lists with eight or more dots drop their last two entries from the list only. For
		// example, 8 dots become 6 here, so the same check in ResetDots then finds 6 and removes
		// nothing.
		if (Dots.Count >= 8){
			Dots.RemoveAt(Dots.Count-1);
			Dots.RemoveAt(Dots.Count-1);
		}
		foreach (Image image in Dots) {
			// Only dots whose index is below the title count stay visible, e.g. 3 titles with 6
			// dots hides dots 3 to 5.
			image.enabled = Dots.IndexOf(image) < StatusTitles.Count;
		}
	}

	private void ResetDots() {
		if (Dots.Count >= 8){
			Dots.RemoveAt(Dots.Count-1);
			Dots.RemoveAt(Dots.Count-1);
		}
		foreach (Image image in Dots) {
			image.color = new Color(1, 1, 1, .05f);
		}
	}

	/// <summary>
	/// Scroll targets mirror the dot indices, so carousel cell i belongs to the same state as dot
	/// i.
	/// </summary>
	public void NavigateToCurrentStateBreadCrumb(bool isRealManager = false) {
		if (!isRealManager) {
			if (stateMachine.currentState == UserSelection.Instance) {
				Carousel.ScrollTo(0);
			}
			else if (stateMachine.currentState == ModeSelect.Instance) {
				Carousel.ScrollTo(1);
			}
			else if (stateMachine.currentState == CountrySelect.Instance) {
				Carousel.ScrollTo(2);
			}
			else if (stateMachine.currentState == LeagueSelect.Instance) {
				Carousel.ScrollTo(3);
			}
			else if (stateMachine.currentState == ClubSelect.Instance) {
				Carousel.ScrollTo(4);
			}
			else if (stateMachine.currentState == Summary.Instance) {
				Carousel.ScrollTo(5);
			}
			else {
				throw new Exception("NewGameProcessor unknown State set " + stateMachine.currentState);
			}

			return;
		}

		if (stateMachine.currentState == UserSelection.Instance) {
			Carousel.ScrollTo(0);
		}
		else if (stateMachine.currentState == ModeSelect.Instance) {
			Carousel.ScrollTo(1);
		}
		else if (stateMachine.currentState == Summary.Instance) {
			Carousel.ScrollTo(2);
		}
		else {
			throw new Exception("NewGameProcessor unknown State set " + stateMachine.currentState);
		}
	}
	
	
	//statetype enum list of states
	
	public enum StateType
	{
		None,
		NewPlayer,
		Mode,
		Country,
		League,
		Club,
		Jersey,
		Demands,
		Summary,
		Settings,
		Introduction,
		StartGame
	}

	
	/// <summary>
	/// Listeners are removed first so repeated calls don't stack handlers. Most cases fade out the
	/// given canvas group and then switch the machine to the named state, while Demands, Settings
	/// and Introduction leave the button with no listener at all.
	/// </summary>
	public void SetButton(CanvasGroup currentCanvasGroup, Button button, StateType typ) {
		button.onClick.RemoveAllListeners();
		switch (typ)
		{
			case StateType.None: //Back
				button.onClick.AddListener(() => {
					// Returns to the start menu and shows the changelog button again.
					StartCoroutine(SwitchToStartSceneAndDestroyNewGameView()); 
					VersionDisplayer.ToggleChangelogButton(true);
				});
				break;
			case StateType.NewPlayer: //Back
				button.onClick.AddListener(() => StartCoroutine(
					CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(
						currentCanvasGroup,
						stateMachine,
						UserSelection.Instance)));
				break;
			case StateType.Country: //Back
				button.onClick.AddListener(() => StartCoroutine(
					CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(
						currentCanvasGroup,
						stateMachine,
						CountrySelect.Instance)));
				break;
			case StateType.Mode: //Back
				button.onClick.AddListener(() => StartCoroutine(
					CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(
						currentCanvasGroup,
						stateMachine,
						ModeSelect.Instance)));
				break;
			case StateType.League: //Back
				button.onClick.AddListener(() => StartCoroutine(
					CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(
						currentCanvasGroup,
						stateMachine,
						LeagueSelect.Instance)));
				break;
			case StateType.Club: //Back
				button.onClick.AddListener(() => StartCoroutine(
					CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(
						currentCanvasGroup,
						stateMachine,
						ClubSelect.Instance)));
				break;
			case StateType.Jersey: //Back
				button.onClick.AddListener(() => StartCoroutine(
					CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(
						currentCanvasGroup,
						stateMachine,
						JerseySelect.Instance)));
				break;
			case StateType.Summary: //Back
				button.onClick.AddListener(() => StartCoroutine(
					CanvasAnimation.FadeOutAndSwitchTo<NewGameProcessor>(
						currentCanvasGroup,
						stateMachine,
						Summary.Instance)));
				break;
			case StateType.Demands:
				break;
			case StateType.Settings:
				break;
			case StateType.Introduction:
				break;
			case StateType.StartGame:
				// The CanvasGroup is looked up on this object when the button is clicked, not when
				// the listener is bound.
				button.onClick.AddListener(() => StartCoroutine(
					StartMenuControl.Instance.StartGame(GetComponent<CanvasGroup>())
				));
				break;
		}
	}

	public void Update() {
		// Closing is accepted only while this view's alpha is exactly 1 and the machine has a
		// current state.
		if (KeyBoardChecks.CloseMenu() && NewGameViewCanvasGroup.alpha == 1 && stateMachine.currentState != null) {
			StartCoroutine(SwitchToStartSceneAndDestroyNewGameView());
		}
	}

	/// <summary>
	/// Destroying the GameObject waits until the fade and switch to Idle finish; the destroy then
	/// runs OnDestroy.
	/// </summary>
	IEnumerator SwitchToStartSceneAndDestroyNewGameView() {
		yield return CanvasAnimation.FadeOutAndSwitchTo<StartMenuProcessor>(
			NewGameViewCanvasGroup,
			SMUtils.Select<StartMenuProcessor>(),
			MainGUIStates.Idle.Instance);
		GUIUtilities.DestroyGUI(gameObject);
	}
}
