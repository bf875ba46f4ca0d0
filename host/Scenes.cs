using System;
using System.Reflection;
using UnityEngine;
using GameObjectLibraries;
using StateMachines;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The builders of the two scenes: they only create the root objects and add the components that the game's code
/// finds there (GameObject.Find, FindObjectOfType, the Instance singletons). The stand-in fills their serialized
/// references with placeholders, as the scene and the prefabs would. Components are named, since the game assembly
/// is loaded as it is built.
/// </summary>
public static class Scenes
{
	public static readonly Assembly GameAssembly = typeof(IDifficulty).Assembly;

	public static void Register()
	{
		Engine.RegisterScene(0, "StartMenu", BuildStartMenu);
		Engine.RegisterScene(1, "Game", BuildGame);
	}

	/// <summary>Scene 0: settings (kept across scenes; its sound manager is the object AudioControl, with its Music, that
	/// the next button's sound finds by name), design data, GUI with its canvases, the start menu with the
	/// prefabs of its two views, the formation library (a new user's settings read it), camera (with the wide-screen
	/// background that the settings list) and event system; the GUI manager's reference library points at them.</summary>
	static void BuildStartMenu()
	{
		GameObject settings = Root("Settings", "SettingsService", "GameDesignData", "AuthorQuoteData");
		GameObject audio = Child(settings, "AudioControl", "SoundManager");
		Child(audio, "Music");
		typeof(SettingsService).GetField("soundMgr", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings.GetComponent<SettingsService>(), audio.GetComponent<SoundManager>());
		GameObject gui = Root("GUIManager", "GUIManager", "GameObjectLibraries.PrefabLibrary", "GameObjectLibraries.ReferenceLibrary", "MainCanvasAnimation");
		Root("VersionDisplayer", "VersionDisplayer");
		Root("CanvasAnimation", "CanvasAnimation", "StartmenuCanvasChecker");
		GameObject startMenu = Root("StartMenuControl", "StartMenuControl", "StartMenuProcessor", "NewGameProcessor");
		startMenu.GetComponent<StartMenuProcessor>().StartMenuPrefab = Engine.Prefab("StartMenuPrefab", typeof(StartMenuRedesignGUI));
		startMenu.GetComponent<NewGameProcessor>().NewGamePrefab = Engine.Prefab("NewGamePrefab", typeof(NewGameGUI));
		ReferenceLibrary refLib = CameraAndCanvases(gui);
		refLib.CarouselCanvas = Root("CarouselCanvas", typeof(Canvas).FullName, typeof(CanvasGroup).FullName);
		refLib.BreadCrumbCanvas = Root("BreadCrumbCanvas", typeof(Canvas).FullName, typeof(CanvasGroup).FullName);
	}

	/// <summary>Scene 1: the game manager, the state machines with their processors, the canvases of the game frame and
	/// the GUI, the formation library; the GUI manager's reference library points at them, as the scene would.</summary>
	static void BuildGame()
	{
		GameObject gui = Root("GUIManager", "GUIManager", "GameObjectLibraries.PrefabLibrary", "GameObjectLibraries.ReferenceLibrary", "MainCanvasAnimation");
		Root("CanvasAnimation", "CanvasAnimation", "StartmenuCanvasChecker", "GameFrameCanvasChecker");
		Root("GameManager", "GameManager");
		Root("DisabledStatesSettings", "DisabledStatesSettings");
		GameObject machines = Root("SMControl", "SMControl");
		var control = machines.GetComponent<SMControl>();
		control.GameGuiProc = Child(machines, "GameGUIProcessor", "StateMachines.GameGUIProcessor").GetComponent<GameGUIProcessor>();
		control.MatchDayProc = Child(machines, "MatchDayGUIProcessor", "MatchDayGUIProcessor").GetComponent<MatchDayGUIProcessor>();
		control.MatchEngineProc = Child(machines, "MatchEngineProcessor", "MatchEngineProcessor").GetComponent<MatchEngineProcessor>();
		control.TurnProc = Child(machines, "TurnProcessor", "TurnProcessor").GetComponent<TurnProcessor>();
		control.PreseasonProc = Child(machines, "PreseasonPreparationProcessor", "PreseasonPreparationProcessor").GetComponent<PreseasonPreparationProcessor>();
		control.GameGuiProc.HomeProc = Child(control.GameGuiProc.gameObject, "HomeGUIProcessor", "StateMachines.HomeGUIProcessor").GetComponent<HomeGUIProcessor>();
		control.GameGuiProc.GameMenuPrefab = Engine.Prefab("GameMenu", typeof(GameGUI));
		control.GameGuiProc.HomeProc.HomeViewPrefab = Engine.Prefab("HomeView", typeof(HomeGUI));
		control.GameGuiProc.HomeProc.HomeViewPrefab.GetComponent<HomeGUI>().Ticker = Engine.Prefab("Ticker", typeof(TickerView));
		ReferenceLibrary refLib = CameraAndCanvases(gui);
		GameObject frame = Root("GameFrameCanvas", typeof(Canvas).FullName, typeof(CanvasGroup).FullName, typeof(GraphicRaycaster).FullName);
		refLib.GameFrameCanvas = frame;
		refLib.GameFrameClickBlocker = Child(frame, "GameFrameClickBlocker");
		refLib.SeasonPrepCanvas = Root("SeasonPrepCanvas", typeof(Canvas).FullName, typeof(CanvasGroup).FullName);
		refLib.WeekCycleCanvas = Root("WeekCycleCanvas", typeof(Canvas).FullName, typeof(CanvasGroup).FullName, "WeekCycle");
		refLib.WeekCycleCanvas.SetActive(false);
		refLib.WeekCycleCanvas.GetComponent<CanvasGroup>().alpha = 0f;
		refLib.MatchDayCanvas = Root("MatchDayCanvas", typeof(Canvas).FullName, typeof(CanvasGroup).FullName);
		refLib.ManagerUI = Root("ManagerUI", "ManagerOfficeSelector", typeof(Camera).FullName);
		foreach (string office in Enum.GetNames(typeof(ManagerOfficeSelector.ManagerOfficeID)))
		{
			GameObject room = Child(refLib.ManagerUI, office, typeof(CanvasGroup).FullName, "ManagerOfficeNavigation");
			Child(Child(room, "Grid"), "Desk");
			room.SetActive(office == "Home");
		}
		// The office (with its camera) is inactive in the scene: GameGUI.Start wakes it hidden and puts it away once loading is done.
		refLib.ManagerUI.SetActive(false);
		Root("PortraitGenerator", "PortraitGenerator");
	}

	/// <summary>What both scenes hold: the camera, the main canvas with its anchors, the formation library and the event
	/// system; the GUI manager's reference library points at them.</summary>
	static ReferenceLibrary CameraAndCanvases(GameObject gui)
	{
		GameObject camera = Root("Main Camera", typeof(Camera).FullName, typeof(AudioListener).FullName, "CameraControl");
		Child(camera, "WideScreenBG", "WideScreenBG");
		GameObject mainCanvas = Root("MainCanvas", typeof(Canvas).FullName, typeof(CanvasGroup).FullName, typeof(GraphicRaycaster).FullName);
		var refLib = gui.GetComponent<ReferenceLibrary>();
		refLib.MainCamera = camera.GetComponent<Camera>();
		refLib.MainCanvas = mainCanvas;
		refLib.MainCanvasAnchor = Child(mainCanvas, "MainCanvasAnchor", typeof(CanvasGroup).FullName);
		// The main view's "Anchor", which the preseason screen finds by name and fades out while it is open.
		Child(mainCanvas, "Anchor", typeof(CanvasGroup).FullName);
		// The pop-up anchor is a canvas of its own: the tooltip shows on it (ToolTip.Start takes its Canvas).
		refLib.PopUpAnchor = Child(mainCanvas, "PopUpAnchor", typeof(Canvas).FullName);
		refLib.FormationLibrary = Root("FormationLibrary", "FormationLibrary");
		refLib.FormationLibraryScript = refLib.FormationLibrary.GetComponent<FormationLibrary>();
		Root("EventSystem", typeof(EventSystem).FullName);
		return refLib;
	}

	static GameObject Child(GameObject parent, string name, params string[] components)
	{
		GameObject go = Root(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject Root(string name, params string[] components)
	{
		var go = new GameObject(name);
		foreach (string component in components)
		{
			Type type = GameAssembly.GetType(component) ?? typeof(GameObject).Assembly.GetType(component) ?? typeof(EventSystem).Assembly.GetType(component)
				?? throw new InvalidOperationException("no component class " + component);
			go.AddComponent(type);
		}
		return go;
	}
}
