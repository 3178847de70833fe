// Stand-in for Unity's IMGUI event handling: records the controls of each OnGUI pass for the console player and answers its clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine {
public static class GUIRecorder {
	public static List<string> lines = new List<string>();	// controls drawn in the last complete OnGUI pass
	public static bool clickPending;
	static string clickText;
	static List<string> pass = new List<string>();

	// Arms a click: the next Button/Toggle whose printed text contains text (case-insensitive) reports it once.
	public static void Click(string text) {
		clickText = (text ?? "").Trim();
		clickPending = true;
	}

	internal static void BeginFrame() { pass = new List<string>(); }
	internal static void EndFrame() { lines = pass; }
	static bool Exact(string line) {
		string shown = line.StartsWith("button: ") ? line.Substring(8) : line.StartsWith("toggle: ") ? line.Substring(12) : null;
		return string.Equals(shown, clickText, StringComparison.OrdinalIgnoreCase);
	}

	internal static void Reset() { lines = new List<string>(); clickPending = false; }

	// Printed text of a control: its text, or the name of the image it shows when it has no text.
	internal static string Text(string text, Texture image) {
		text = (text ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ').Trim();
		if (text.Length == 0 && image != null) text = Text(image.name, null);
		return text;
	}

	// Adds "kind: shown" (shown defaults to text); returns true when a clickable control takes the pending click.
	internal static bool Add(string kind, string text, bool clickable, string shown = null) {
		shown ??= text;
		pass.Add(shown.Length > 0 ? kind + ": " + shown : kind + ":");
		if (!clickable || !clickPending || text.IndexOf(clickText, StringComparison.OrdinalIgnoreCase) < 0) return false;
		// a button or toggle of exactly that text, drawn in the last pass, is taken before one that only contains it
		if (!text.Equals(clickText, StringComparison.OrdinalIgnoreCase) && lines.Exists(Exact)) return false;
		clickPending = false;
		return true;
	}
}
}
