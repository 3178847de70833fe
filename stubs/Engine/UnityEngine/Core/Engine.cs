// Stand-in for the Unity player loop: scenes and prefabs, object lifecycle messages, coroutines, Invoke, destroys and console input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Simulates the Unity player loop over fixed simulated time. Scene builders are registered by
/// index and run by LoadLevel, which first destroys every root object. Frame then advances one
/// frame in order: pending Awake/OnEnable, Start, FixedUpdate, a physics step, Update, due Invokes,
/// coroutines, LateUpdate, OnGUI, due destroys, and a queued level load. The hold counter delays
/// Awake and OnEnable while host code, a builder or cloning is running, so those objects wake only
/// in Flush. Script methods are found by reflection and cached per type, name and argument count.
/// </summary>
public static class Engine {
	/// <summary>
	/// Unlike Unity, where the frame time follows the real clock, every Frame advances now by
	/// exactly this amount.
	/// </summary>
	public static float frameTime = 0.02f;	// simulated seconds per frame
	public static bool quit;
	public static Vector2 stick;			// console joystick (-1..1 per axis)
	public static event Action onFrame;

	sealed class Invocation { public MonoBehaviour b; public string name; public double at; }

	static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	static readonly List<GameObject> scene = new List<GameObject>();
	static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();	// creation order
	static readonly List<Coroutine> routines = new List<Coroutine>();
	static readonly List<Invocation> invokes = new List<Invocation>();
	static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
	static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
	static List<string> events = new List<string>();
	// > 0: Awake/OnEnable wait. Host code between frames (where prefabs are built), scene builders and cloning hold;
	// what waits wakes after a builder returns or at the start of the next frame.
	internal static int hold = 1;
	internal static double now;				// simulated time
	internal static int frames, serial, loadedLevel, pendingLevel = -1;

	public static void RegisterScene(int index, Action build) => scenes[index] = build;

	// Marks the object and its children as a prefab asset: out of the scene, no messages; Resources.Load(path) returns it.
	public static void RegisterPrefab(string resourcesPath, GameObject prefab) {
		prefabs[resourcesPath] = prefab;
		foreach (var go in prefab.Tree()) {
			go.prefab = true;
			scene.Remove(go);
			behaviours.RemoveAll(b => b.go == go);
		}
	}

	internal static GameObject Prefab(string path) => prefabs.TryGetValue(path, out var p) ? p : null;

	public static void LoadLevel(int index) {
		if (!scenes.TryGetValue(index, out var build)) { Debug.LogError("Level " + index + " is not registered"); return; }
		foreach (var go in scene.ToArray()) if (go.transform.up is null) Kill(go);
		doomed.Clear();
		Compact();
		loadedLevel = index;
		hold++;
		try { build(); } finally { hold--; }
		Flush();
	}

	public static void Frame() {
		WWW.WaitAll();
		serial++;
		hold--;
		try {
			Flush();
			Input.BeginFrame();
			try { onFrame?.Invoke(); } catch (Exception e) { Fail(e, "onFrame"); }
			foreach (var b in behaviours.ToArray())
				if (b.live && !b.started && !b.destroyed) {
					b.started = true;
					if (Call(b, "Start") is IEnumerator routine) StartRoutine(b, routine, null);
				}
			// Unity may run FixedUpdate several times or not at all in a frame; here it runs
			// exactly once per Frame, with a physics step of one frameTime.
			Each("FixedUpdate");
			Physics.Step(frameTime);
			Each("Update");
			RunInvokes();
			RunRoutines();
			Each("LateUpdate");
			GUIRecorder.BeginFrame();
			Each("OnGUI");
			GUIRecorder.EndFrame();
			foreach (var d in doomed.ToArray())
				if (now >= d.at - 1e-6) { doomed.Remove(d); Kill(d.o); }
			Compact();
			if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadLevel(level); }
		} finally { hold++; }
		now += frameTime;
		frames++;
		Input.EndFrame();
	}

	// Tests: forgets the scene (no messages), time, input and events; keeps prefabs and scene builders.
	public static void Reset() {
		foreach (var go in scene) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
		scene.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); events.Clear();
		pendingLevel = -1; loadedLevel = 0; quit = false; stick = default; now = 0; frames = 0; serial = 0; hold = 1;
		Input.Clear();
		TouchScreenKeyboard.open = null;
		Application.log = null;
		PlayerPrefs.Unload();
		Screen.Reset();
		Deferred.Reset();
		GUIRecorder.Reset();
	}

	public static void Broadcast(string message, params object[] args) {
		foreach (var b in behaviours.ToArray()) if (b.live && !b.destroyed) Call(b, message, args);
	}

	public static void SendMessage(GameObject go, string message, params object[] args) {
		foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed) Call(b, message, args);
	}

	public static void Event(string text) => events.Add(text);
	public static List<string> TakeEvents() { var e = events; events = new List<string>(); return e; }

	public static void PressKey(string name) => Input.Press(name);
	public static void Touch(Vector2 screenPosition, float seconds) => Input.AddTouch(screenPosition, seconds);

	// Every GameObject in the scene, active or not (prefab assets and destroyed objects left out).
	internal static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.destroyed).ToArray();

	internal static void Add(GameObject go) => scene.Add(go);
	internal static void Register(MonoBehaviour b) { if (!b.go.prefab) behaviours.Add(b); }

	// ---- lifecycle ----

	static void Flush() {
		int h = hold;
		hold = 0;
		try {
			foreach (var b in behaviours.ToArray())
				if (b.go.activeInHierarchy && (!b.awoken || b.on && !b.live)) Refresh(b);
		} finally { hold = h; }
	}

	// Brings a behaviour in line with its object's activation and its enabled flag: Awake (once), OnEnable, OnDisable.
	internal static void Refresh(MonoBehaviour b) {
		var go = b.go;
		if (b.destroyed || go == null || go.prefab) return;
		bool active = go.activeInHierarchy;
		if (active && !b.awoken) {
			if (hold > 0) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.destroyed) return;
			active = go.activeInHierarchy;
		}
		bool on = active && b.on && b.awoken;
		if (on && !b.live) {
			if (hold > 0) return;
			b.live = true;
			Call(b, "OnEnable");
		} else if (!on && b.live) {
			b.live = false;
			Call(b, "OnDisable");
		}
		if (!active) StopRoutines(b, null);
	}

	internal static void RefreshTree(GameObject root) {
		foreach (var g in root.Tree())
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b) Refresh(b);
	}

	internal static void Doom(Object obj, float t) {
		if (Object.Dead(obj) || (obj as GameObject ?? (obj as Component)?.go)?.prefab == true) return;
		doomed.Add((obj, now + t));
	}

	// Destroys at once: OnDisable/OnDestroy, then the object (with its children) counts as null.
	static void Kill(Object o) {
		if (Object.Dead(o)) return;
		if (o is GameObject go) {
			var tree = go.Tree();
			foreach (var g in tree) foreach (var c in g.comps.ToArray()) Bye(c);
			foreach (var g in tree) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			go.transform.up?.kids.Remove(go.transform);
			go.transform.up = null;
		} else if (o is Component c) {
			// Destroying a Transform is silently ignored here; Unity also refuses it, but it logs
			// an error.
			if (c is Transform) return;
			Bye(c);
			c.destroyed = true;
			c.go.comps.Remove(c);
		} else o.destroyed = true;
	}

	static void Bye(Component c) {
		if (c is not MonoBehaviour b || b.destroyed) return;
		if (b.live) { b.live = false; Call(b, "OnDisable"); }
		if (b.awoken) Call(b, "OnDestroy");
	}

	static void Compact() {
		scene.RemoveAll(g => g.destroyed);
		behaviours.RemoveAll(b => b.destroyed);
		routines.RemoveAll(r => r.done || r.owner.destroyed);
		invokes.RemoveAll(i => i.b.destroyed);
	}

	// ---- messages ----

	static void Each(string message) {
		foreach (var b in behaviours.ToArray()) if (b.live && b.started && !b.destroyed) Call(b, message);
	}

	// Method of that name (any visibility, base classes too) taking args.Length parameters, else one taking none.
	static MethodInfo Method(Type type, string name, int argc) {
		if (methods.TryGetValue((type, name, argc), out var m)) return m;
		MethodInfo none = null;
		for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
				int n = mi.GetParameters().Length;
				if (n == argc) { m = mi; break; }
				if (n == 0) none ??= mi;
			}
		return methods[(type, name, argc)] = m ?? none;
	}

	internal static bool Has(MonoBehaviour b, string name) => Method(b.GetType(), name, 0) != null;

	internal static object Call(MonoBehaviour b, string name, params object[] args) {
		var m = Method(b.GetType(), name, args.Length);
		if (m == null) return null;
		try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
		catch (Exception e) { Fail(e is TargetInvocationException t ? t.InnerException : e, b.GetType().Name + "." + name); return null; }
	}

	// An exception in a script is logged and the frame goes on, as in Unity.
	static void Fail(Exception e, string where) =>
		Debug.Write(e.GetType().Name + ": " + e.Message + " (in " + where + ")", LogType.Exception, e.StackTrace ?? "");

	// ---- coroutines ----

	internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine, string name) {
		if (routine == null) return null;
		if (!b.go.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
			return null;
		}
		var c = new Coroutine { owner = b, name = name };
		c.stack.Push(routine);
		routines.Add(c);
		Step(c);
		return c;
	}

	internal static void StopRoutines(MonoBehaviour b, string name) {
		foreach (var c in routines) if (c.owner == b && (name == null || c.name == name)) c.done = true;
	}

	// Runs the routine up to its next yield; a yielded IEnumerator runs nested, a finished Coroutine is no wait.
	static void Step(Coroutine c) {
		while (!c.done) {
			var top = c.stack.Peek();
			bool more;
			try { more = top.MoveNext(); }
			catch (Exception e) { c.done = true; Fail(e, c.owner.GetType().Name + " coroutine"); return; }
			if (c.done) return;
			if (!more) {
				c.stack.Pop();
				if (c.stack.Count > 0) continue;
				c.done = true;	// whoever waits for it goes on in the same frame
				foreach (var r in routines.ToArray()) if (!r.done && r.wait == c) Step(r);
				return;
			}
			var y = top.Current;
			if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
			if (y is Coroutine other && other.done) continue;
			c.wait = y;
			c.frame = serial;
			if (y is WaitForSeconds w) c.until = now + w.seconds;
			return;
		}
	}

	static bool Ready(Coroutine c) => c.frame != serial && c.wait switch {
		WaitForSeconds => now >= c.until - 1e-6,
		WWW w => w.isDone,
		Coroutine other => other.done,
		_ => true
	};

	static void RunRoutines() {
		foreach (var c in routines.ToArray()) {
			if (c.done) continue;
			if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
			else if (Ready(c)) Step(c);
		}
		routines.RemoveAll(c => c.done);
	}

	// ---- Invoke ----

	internal static void AddInvoke(MonoBehaviour b, string name, float time) =>
		invokes.Add(new Invocation { b = b, name = name, at = now + time });

	internal static void CancelInvoke(MonoBehaviour b, string name) =>
		invokes.RemoveAll(i => i.b == b && (name == null || i.name == name));

	internal static bool IsInvoking(MonoBehaviour b, string name) => invokes.Any(i => i.b == b && i.name == name);

	static void RunInvokes() {
		foreach (var i in invokes.Where(i => now >= i.at - 1e-6).OrderBy(i => i.at).ToList()) {
			if (!invokes.Remove(i) || i.b.destroyed) continue;	// cancelled by an earlier one
			if (Has(i.b, i.name)) Call(i.b, i.name);
			else Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.name + " couldn't be called.");
		}
	}
}
