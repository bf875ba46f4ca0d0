using System;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's typed commands: they read and press the UI as a player would.
/// </summary>
public static class Commands
{
	/// <summary>Runs one command line; false on quit. The NAME of show and click is the rest of the line (names may hold spaces).</summary>
	public static bool Run(string line)
	{
		string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1] : null;
		string name = parts.Length > 2 ? arg + " " + parts[2] : arg;
		switch (parts[0])
		{
			case "show":
				foreach (GameObject root in arg == null ? Engine.RootObjects() : Find(name).Take(1).ToArray())
				{
					Print(root.transform, 0);
				}
				break;
			case "click":
				Click(name);
				break;
			case "type":
				Type(arg, parts.Length > 2 ? parts[2] : "");
				break;
			case "drag":
				Drag(arg, parts.Length > 2 ? parts[2] : "");
				break;
			case "wait":
				Engine.RunFrames(arg == null ? 1 : int.Parse(arg));
				break;
			case "quit":
				Application.Quit();
				return false;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				break;
		}
		return true;
	}

	/// <summary>The active objects named NAME, or found by a path a/b/c (each step a child's name, or name#N).</summary>
	static GameObject[] Find(string name)
	{
		string[] path = name.Split('/');
		var found = Nth(Engine.RootObjects().SelectMany(Tree).Where(t => t.name == Name(path[0])), path[0]);
		foreach (string step in path.Skip(1))
		{
			found = Nth(found.SelectMany(t => t.Cast<Transform>()).Where(t => t.name == Name(step)), step);
		}
		GameObject[] active = found.Select(t => t.gameObject).Where(go => go.activeInHierarchy).ToArray();
		if (active.Length == 0)
		{
			Console.WriteLine("no active object named " + name);
		}
		return active;
	}

	/// <summary>A step "name#N" is the N-th active object of that name there (N from 1), for cells of one name (a calendar's days).</summary>
	static string Name(string step) => Index(step) > 0 ? step.Substring(0, step.LastIndexOf('#')) : step;

	static int Index(string step) => step.Contains('#') && int.TryParse(step.Substring(step.LastIndexOf('#') + 1), out int n) ? n : 0;

	static System.Collections.Generic.IEnumerable<Transform> Nth(System.Collections.Generic.IEnumerable<Transform> found, string step) =>
		Index(step) > 0 ? found.Where(t => t.gameObject.activeInHierarchy).Skip(Index(step) - 1).Take(1) : found;

	static System.Collections.Generic.IEnumerable<Transform> Tree(GameObject root)
	{
		var stack = new System.Collections.Generic.Stack<Transform>();
		stack.Push(root.transform);
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			yield return t;
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				stack.Push(t.GetChild(i));
			}
		}
	}

	static void Print(Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
		var text = Get<Text>(t.gameObject);
		if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
		var tmp = Get<TMP_Text>(t.gameObject);
		if (tmp != null && !string.IsNullOrEmpty(tmp.text)) sb.Append(" \"").Append(tmp.text).Append('"');
		var button = Get<Button>(t.gameObject);
		if (button != null) sb.Append(button.interactable ? " [button]" : " [button, not interactable]");
		var toggle = Get<Toggle>(t.gameObject);
		if (toggle != null) sb.Append(toggle.isOn ? " [x]" : " [ ]");
		var slider = Get<Slider>(t.gameObject);
		if (slider != null) sb.Append(" [slider ").Append(slider.value).Append(']');
		var input = Get<InputField>(t.gameObject);
		if (input != null) sb.Append(" [input \"").Append(input.text).Append("\"]");
		var tmpInput = Get<TMP_InputField>(t.gameObject);
		if (tmpInput != null) sb.Append(" [input \"").Append(tmpInput.text).Append("\"]");
		var dropdown = Get<TMP_Dropdown>(t.gameObject);
		if (dropdown != null) sb.Append(" [dropdown \"").Append(dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "").Append("\"]");
		Console.WriteLine(sb.ToString());
		for (int i = 0; i < t.childCount; i++)
		{
			Print(t.GetChild(i), depth + 1);
		}
	}

	/// <summary>A component of the object; unlike GetComponent&lt;T&gt;, it adds nothing to a placeholder.</summary>
	static T Get<T>(GameObject go) where T : class => go.GetComponent(typeof(T)) as T;

	/// <summary>Clicks the first active Button or Toggle named NAME that is interactable and not covered by a later pop-up's
	/// click blocker, else the object's IPointerClickHandler.</summary>
	static void Click(string name)
	{
		foreach (GameObject go in Find(name))
		{
			if (Get<Selectable>(go) is Selectable selectable && !selectable.IsInteractable() || Covered(go.transform))
			{
				continue;
			}
			var handler = go.GetComponent(typeof(IPointerClickHandler)) as IPointerClickHandler;
			if (handler != null)
			{
				// As Unity's event system does, an exception of the click's handlers is logged and the frame goes on.
				try { handler.OnPointerClick(new PointerEventData(EventSystem.current)); }
				catch (Exception e) { Debug.LogException(e); }
				return;
			}
		}
		Console.WriteLine("nothing to click at " + name);
	}

	/// <summary>Whether a click blocker (PopUpManager's ClickBlocker, spawned under the pop-up anchor before each pop-up) lies
	/// above the object, a later active sibling of it or of one of its parents: in Unity that blocker takes the click.</summary>
	static bool Covered(Transform t)
	{
		for (; t.parent != null; t = t.parent)
		{
			for (int i = t.GetSiblingIndex() + 1; i < t.parent.childCount; i++)
			{
				if (t.parent.GetChild(i).name == "ClickBlocker(Clone)" && t.parent.GetChild(i).gameObject.activeInHierarchy)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>Enters TEXT into the input field NAME and ends the edit; on a slider, moves it to the number TEXT; on a dropdown,
	/// chooses the option TEXT, as a click on its item does (the value changes and onValueChanged runs).</summary>
	static void Type(string name, string text)
	{
		foreach (GameObject go in Find(name))
		{
			var slider = Get<Slider>(go);
			if (slider != null)
			{
				slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
				return;
			}
			var input = Get<InputField>(go);
			if (input != null)
			{
				input.text = text;
				input.onEndEdit.Invoke(input.text);
				return;
			}
			var tmpInput = Get<TMP_InputField>(go);
			if (tmpInput != null)
			{
				tmpInput.text = text;
				tmpInput.onEndEdit.Invoke(tmpInput.text);
				tmpInput.onSubmit.Invoke(tmpInput.text);
				return;
			}
			var dropdown = Get<TMP_Dropdown>(go);
			if (dropdown != null)
			{
				int index = dropdown.options.FindIndex(o => o.text == text);
				if (index < 0)
				{
					Console.WriteLine("no option \"" + text + "\" at " + name + "; its options: " + string.Join(" | ", dropdown.options.Select(o => o.text)));
					return;
				}
				// The item's click comes through the event system, which logs an exception of its handlers.
				try { dropdown.value = index; }
				catch (Exception e) { Debug.LogException(e); }
				dropdown.Hide();
				return;
			}
		}
		Console.WriteLine("no input field, slider or dropdown at " + name);
	}

	/// <summary>
	/// Drags FROM onto TO (FROM a name or path without spaces, TO the rest of the line) as Unity's event system does for
	/// a drag of the pointer from one to the other: the drag handler of FROM (or of its nearest parent with one) begins
	/// and drags; the pointer leaves FROM and enters TO, each with its parents up to the parent they share; a drag over
	/// TO, the drop on TO (or its nearest parent with a drop handler), and the end of the drag. The event data's
	/// pointerDrag is the dragged object, its raycast hits FROM and then TO.
	/// </summary>
	static void Drag(string from, string to)
	{
		GameObject source = Find(from).FirstOrDefault(), target = Find(to).FirstOrDefault();
		GameObject dragged = source == null ? null : Handler<IDragHandler>(source);
		if (dragged == null || target == null)
		{
			Console.WriteLine("nothing to drag from " + from + " to " + to);
			return;
		}
		var data = new PointerEventData(EventSystem.current) { pointerDrag = dragged, pointerCurrentRaycast = new RaycastResult { gameObject = source } };
		Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
		data.dragging = true;
		Send<IDragHandler>(dragged, h => h.OnDrag(data));
		data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
		Transform shared = source.transform;
		while (shared != null && !Under(target.transform, shared))
		{
			shared = shared.parent;
		}
		for (Transform t = source.transform; t != shared; t = t.parent)
		{
			Send<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
		}
		for (Transform t = target.transform; t != shared; t = t.parent)
		{
			Send<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
		}
		Send<IDragHandler>(dragged, h => h.OnDrag(data));
		GameObject drop = Handler<IDropHandler>(target);
		if (drop != null)
		{
			Send<IDropHandler>(drop, h => h.OnDrop(data));
		}
		Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
	}

	static bool Under(Transform t, Transform root)
	{
		for (; t != null; t = t.parent)
		{
			if (t == root)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The object or its nearest parent with an active handler of T, as Unity's ExecuteEvents.GetEventHandler finds it.</summary>
	static GameObject Handler<T>(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (Handlers<T>(t.gameObject).Any())
			{
				return t.gameObject;
			}
		}
		return null;
	}

	/// <summary>The active components of the object itself that handle T.</summary>
	static T[] Handlers<T>(GameObject go) => go.GetComponentsInChildren<T>().Where(h => h is Behaviour b && b.gameObject == go && b.isActiveAndEnabled).ToArray();

	/// <summary>Runs the object's handlers of T; as in Unity's event system, an exception of one is logged and the next runs.</summary>
	static void Send<T>(GameObject go, Action<T> call)
	{
		foreach (T handler in Handlers<T>(go))
		{
			try { call(handler); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
