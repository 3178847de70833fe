// Stand-in for Unity's Input, Touch and TouchScreenKeyboard, driven by the console (keys, touches, typed text).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum KeyCode { Escape = 27 }
public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

public struct Touch {
	public TouchPhase phase { get; internal set; }
	public Vector2 position { get; internal set; }
	public Vector2 deltaPosition { get; internal set; }
}

public static class Input {
	sealed class Held { public Vector2 position; public int frames, age; }
	static HashSet<string> next = new HashSet<string>(), down = new HashSet<string>();
	static readonly List<Held> held = new List<Held>();
	static Touch[] touches = new Touch[0];

	/// <summary>
	/// Always zero in this stub, unlike Unity, which reports the device's accelerometer.
	/// </summary>
	public static Vector3 acceleration => Vector3.zero;
	public static int touchCount => touches.Length;
	public static Touch GetTouch(int index) => touches[index];
	/// <summary>
	/// A key counts only during the frame after Press, so GetKey and GetKeyDown agree here, unlike
	/// Unity, where GetKey stays true while the key is held.
	/// </summary>
	public static bool GetKey(string name) => down.Contains(name.ToLowerInvariant());
	public static bool GetKey(KeyCode key) => GetKey(key.ToString());
	public static bool GetKeyDown(string name) => GetKey(name);
	public static bool GetKeyDown(KeyCode key) => GetKey(key);

	internal static void Press(string name) => next.Add(name.Trim().ToLowerInvariant());
	// Began on the first frame, Stationary, Ended on the last; at least two frames.
	internal static void AddTouch(Vector2 position, float seconds) =>
		held.Add(new Held { position = position, frames = Math.Max(2, (int)Math.Ceiling(seconds / Engine.frameTime - 1e-4)) });

	internal static void BeginFrame() {
		down = next;
		next = new HashSet<string>();
		touches = held.Select(t => new Touch {
			phase = t.age == 0 ? TouchPhase.Began : t.age == t.frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary,
			position = t.position }).ToArray();
		foreach (var t in held) t.age++;
		held.RemoveAll(t => t.age >= t.frames);
	}

	internal static void EndFrame() { down = new HashSet<string>(); touches = new Touch[0]; }
	internal static void Clear() { next.Clear(); held.Clear(); EndFrame(); }
}

public enum TouchScreenKeyboardType { Default = 0 }

public class TouchScreenKeyboard {
	internal static TouchScreenKeyboard open;
	// The keyboard on screen (the last one opened, while active), or null; the console types into its text.
	public static TouchScreenKeyboard visibleKeyboard => open != null && open.active ? open : null;

	public string text { get; set; }
	public bool active { get; set; }

	public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) =>
		open = new TouchScreenKeyboard { text = text ?? "", active = true };
}
