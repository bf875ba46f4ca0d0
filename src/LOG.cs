using System.Collections.Generic;
using System.Text;
using UnityEngine;

//Subsequent messages are shown in a block, while subsequent "Add" calls add messages to the block message.
//"Print" shows the block message.
public static class LOG {
    private static List<(string Message, string Prefix)> debugList = new List<(string Message, string Prefix)>();
    private static COLOR defaultColor = COLOR.white;

	public static COLOR DefaultColor {
		get {
			return defaultColor;
		}
		set {
			defaultColor = (value != COLOR.none) ? value : defaultColor;
		}
	}

	public enum COLOR {
		none,
		white,
		red,
		green,
		lime,
		blue,
		grey
	}

	public static void Add(string text, COLOR color = COLOR.none) {
#if UNITY_EDITOR
		// SETUP
		var usedColor = (color != COLOR.none) ? color : defaultColor;

		// ADD ENTRY
		debugList.Add((text, "#" + usedColor.ToString() + " "));
#endif
	}

	public static void ResetColor() {
#if UNITY_EDITOR
		defaultColor = COLOR.white;
#endif
	}

	public static void Reset() {
#if UNITY_EDITOR
		ResetColor();
		debugList.Clear();
#endif
	}

	public static void Print() {
#if UNITY_EDITOR
		StringBuilder sb = new StringBuilder();

		// ADD TEXT
		for(int t = 0; t < debugList.Count; t++) {
			sb.AppendLine(debugList[t].Prefix + debugList[t].Message);
		}

		// RESET
		Reset();

		// PRINT
		Debug.Log(sb.ToString());
#endif
	}

	//MACRO
	public static void PrintAndClear() {
#if UNITY_EDITOR
		Debug.Log("LOG.PrintAndClear() is obsolete, use Print().");
		Print();
#endif
	}

	//A single message, not part of the message block.
	public static void PrintSingle(string text, COLOR color = COLOR.none, string prefix = "#LOG ") {
#if UNITY_EDITOR
		color = (color != COLOR.none) ? color : defaultColor;
		Debug.Log(prefix + color.ToString() + text);
#endif
	}
}
