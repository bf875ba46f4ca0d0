using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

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

	/// <summary>Scene 0: settings (kept across scenes), design data, GUI, the start menu, camera and event system.</summary>
	static void BuildStartMenu()
	{
		Root("Settings", "SettingsService", "GameDesignData");
		Root("GUIManager", "GUIManager", "GameObjectLibraries.PrefabLibrary", "GameObjectLibraries.ReferenceLibrary", "MainCanvasAnimation");
		Root("VersionDisplayer", "VersionDisplayer");
		Root("CanvasAnimation", "CanvasAnimation");
		Root("StartMenuControl", "StartMenuControl", "StartMenuProcessor", "NewGameProcessor");
		Root("Main Camera", typeof(Camera).FullName, "CameraControl");
		Root("EventSystem", typeof(EventSystem).FullName);
	}

	/// <summary>Scene 1: the game manager, the state machines with their processors, the game frame and the GUI.</summary>
	static void BuildGame()
	{
		Root("GUIManager", "GUIManager", "GameObjectLibraries.PrefabLibrary", "GameObjectLibraries.ReferenceLibrary", "MainCanvasAnimation");
		Root("CanvasAnimation", "CanvasAnimation");
		Root("GameManager", "GameManager");
		Root("SMControl", "SMControl");
		Root("GameFrameCanvas", typeof(Canvas).FullName);
		Root("Main Camera", typeof(Camera).FullName, "CameraControl");
		Root("EventSystem", typeof(EventSystem).FullName);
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
