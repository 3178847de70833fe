// The console of the player: runs the game's frames and drives it the way a player does (PLAN.md,
// "Console of the player"). Program.Main reads the commands from a file or standard input; tests use
// PlayerConsole in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player {

public class PlayerConsole {
	public int ExitCode;	// 1 once a command failed (until, click, type, touch) or was not understood
	public bool Ended;	// after quit, the game's own quit, or a failure
	public bool Echo;	// prefix each command's output with "$ command"
	readonly List<string> events = new List<string>();

	// Builds the scenes once per process, then starts the game afresh at scene 0.
	public void Start() {
		Scenes.Register();
		Engine.Reset();
		Engine.LoadLevel(0);
		ExitCode = 0;
		Ended = false;
		events.Clear();
	}

	// Runs each command line and returns what they print.
	public string Run(string commands) {
		var sb = new StringBuilder();
		foreach (var raw in commands.Split('\n')) {
			string line = raw.Trim();
			if (Ended || line.Length == 0 || line.StartsWith("#")) continue;
			if (Echo) sb.Append("$ ").Append(line).Append('\n');
			sb.Append(Command(line));
		}
		return sb.ToString();
	}

	string Command(string line) {
		int sp = line.IndexOf(' ');
		string name = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		string failed;
		try { failed = Do(name, arg); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { failed = "bad command: " + line; }
		if (name == "quit") return "";
		string screen = Show();
		if (failed == null) return screen;
		ExitCode = 1;
		Ended = true;
		return screen + failed + "\n";
	}

	// Runs one command; returns why it failed, or null.
	string Do(string name, string arg) {
		string failed = null;
		switch (name) {
		case "wait":
			Frames(Seconds(Number(arg)));
			break;
		case "until": {
			int n = Seconds(Trailing(ref arg, 30));
			while (!Shows(arg) && n-- > 0 && !Ended) Frames(1);
			if (!Shows(arg)) failed = "until: not seen: " + arg;
			break;
		}
		case "click": {
			GUIRecorder.Click(arg);
			int n = Seconds(5);
			while (GUIRecorder.clickPending && n-- > 0 && !Ended) Frames(1);
			if (GUIRecorder.clickPending) {
				GUIRecorder.clickPending = false;
				failed = "click: not seen: " + arg;
			} else Frames(1);	// the frame that shows what the click did
			break;
		}
		case "type":
			if (TouchScreenKeyboard.visibleKeyboard == null) failed = "type: no keyboard open";
			else {
				TouchScreenKeyboard.visibleKeyboard.text = arg;
				Frames(2);	// the name field reads the keyboard after drawing itself
			}
			break;
		case "key":
			Engine.PressKey(arg);
			Frames(2);
			break;
		case "touch": {
			float seconds = Trailing(ref arg, Engine.frameTime);
			var go = GameObject.Find(arg);
			var texture = go != null ? go.GetComponent<GUITexture>() : null;
			if (texture == null) {
				failed = "touch: not seen: " + arg;
				break;
			}
			Rect r = texture.pixelInset;
			Engine.Touch(new Vector2(r.x + r.width / 2, r.y + r.height / 2), seconds);
			Frames(Math.Max(2, Seconds(seconds)) + 1);
			break;
		}
		case "stick": {
			var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Engine.stick = new Vector2(Number(parts[0]), Number(parts[1]));
			Frames(1);
			break;
		}
		case "screen":
			break;
		case "quit":
			Ended = true;
			break;
		default:
			failed = "unknown command: " + name;
			break;
		}
		return failed;
	}

	// The last word of arg when it is a number (taken off arg), else fallback.
	static float Trailing(ref string arg, float fallback) {
		int last = arg.LastIndexOf(' ');
		if (last < 0 || !float.TryParse(arg.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return fallback;
		arg = arg.Substring(0, last).Trim();
		return s;
	}

	static float Number(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

	static int Seconds(float s) { return (int)Math.Round(s / Engine.frameTime); }

	// Runs n frames, collecting the event lines; the game's quit ends the player.
	void Frames(int n) {
		for (int i = 0; i < n && !Ended; i++) {
			Engine.Frame();
			events.AddRange(Engine.TakeEvents());
			if (Engine.quit) Ended = true;
		}
	}

	// The controls of the last frame, the texts shown on screen, then (when printed) the GUITextures
	// (radar blips, bars, touch buttons) with their pixel rectangles.
	static List<string> Lines(bool textures = false) {
		var lines = new List<string>(GUIRecorder.lines);
		var shown = Engine.SceneObjects().Where(g => g.activeInHierarchy).ToList();
		foreach (var go in shown) {
			var g = go.GetComponent<GUIText>();
			string text = g != null ? (g.enabled ? g.text : null) : go.GetComponent<TextMesh>()?.text;
			text = string.Join(" / ", (text ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
			if (text.Length > 0) lines.Add("text: " + text);
		}
		if (!textures) return lines;	// `until` looks at controls and texts only
		foreach (var go in shown) {
			var t = go.GetComponent<GUITexture>();
			if (t == null || !t.enabled) continue;
			Rect r = t.pixelInset;
			lines.Add(string.Format(CultureInfo.InvariantCulture, "texture: {0} {1},{2} {3}x{4}", go.name,
				(int)Math.Round(r.x), (int)Math.Round(r.y), (int)Math.Round(r.width), (int)Math.Round(r.height)));
		}
		return lines;
	}

	bool Shows(string text) {
		return Lines().Any(l => l.Contains(text));
	}

	// Prints the screen and the event lines since the last print.
	string Show() {
		var sb = new StringBuilder();
		foreach (var l in Lines(true)) sb.Append(l).Append('\n');
		foreach (var e in events) sb.Append("> ").Append(e).Append('\n');
		events.Clear();
		return sb.ToString();
	}
}

public static class Program {
	// Commands one a line from the file named by the first argument, or from standard input.
	public static int Main(string[] args) {
		var console = new PlayerConsole { Echo = true };
		console.Start();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!console.Ended && (line = input.ReadLine()) != null) {
			Console.Write(console.Run(line));
			Console.Out.Flush();
		}
		return console.ExitCode;
	}
}
}
