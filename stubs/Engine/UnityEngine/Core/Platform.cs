// Stand-in for Unity's Time, Application, Debug, Screen, SystemInfo and Resources (simulated time, the console's event lines, the prefab registry).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine;

public static class Time {
	public static float deltaTime => Engine.frameTime;
	/// <summary>
	/// This is read-only and equals the simulated frame time. In Unity, fixedDeltaTime is a
	/// settable physics step that does not depend on the frame rate.
	/// </summary>
	public static float fixedDeltaTime => Engine.frameTime;
	public static float time => (float)Engine.now;
	/// <summary>
	/// This is simulated time, the same value as Time.time. Unity's realtimeSinceStartup is real
	/// wall-clock time and is unaffected by timeScale.
	/// </summary>
	public static float realtimeSinceStartup => (float)Engine.now;
	public static int frameCount => Engine.frames;
}

public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
public enum RuntimePlatform { OSXEditor = 0, Android = 11 }

public static class Application {
	public delegate void LogCallback(string condition, string stackTrace, LogType type);
	internal static LogCallback log;

	public static int loadedLevel => Engine.loadedLevel;
	public static RuntimePlatform platform => RuntimePlatform.Android;
	public static int targetFrameRate { get; set; } = -1;
	public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-player-data")).FullName;

	public static void LoadLevel(int index) => Engine.pendingLevel = index;	// at the end of the frame
	public static void OpenURL(string url) => Engine.Event("open url " + url);
	public static void Quit() { Engine.Event("quit"); Engine.quit = true; }
	public static void RegisterLogCallback(LogCallback handler) => log = handler;
}

public static class Debug {
	public static bool isDebugBuild => false;
	public static void Log(object message) => Write(message, LogType.Log);
	public static void LogWarning(object message) => Write(message, LogType.Warning);
	public static void LogError(object message) => Write(message, LogType.Error);

	internal static void Write(object message, LogType type, string stackTrace = "") {
		string text = message is Object o && Object.Dead(o) ? "null" : message?.ToString() ?? "Null";
		Engine.Event((type == LogType.Exception ? "exception: " : "log: ") + text);
		var callback = Application.log;
		if (callback == null) return;
		Application.log = null;	// a failing callback must not log into itself
		try { callback(text, stackTrace, type); }
		catch (Exception e) { Engine.Event("exception: " + e.GetType().Name + ": " + e.Message + " (in log callback)"); }
		finally { Application.log ??= callback; }
	}
}

public static class SleepTimeout {
	public const int NeverSleep = -1;
}

public static class Screen {
	static int w, h;
	public static int width => w > 0 ? w : w = Env("SCREEN_WIDTH", 1280);
	public static int height => h > 0 ? h : h = Env("SCREEN_HEIGHT", 720);
	public static float dpi => 320f;	// a phone: 1280 x 720 at 320 dpi is a 4.6" screen
	public static int sleepTimeout { get; set; }
	static int Env(string name, int fallback) => int.TryParse(Environment.GetEnvironmentVariable(name), out var v) && v > 0 ? v : fallback;
	internal static void Reset() { w = h = 0; }
}

public static class SystemInfo {
	public static string deviceModel => "Console Player";
	public static string deviceUniqueIdentifier =>
		Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
}

public static class Resources {
	public static Object Load(string path) => Engine.Prefab(path);
	public static Object Load(string path, Type systemTypeInstance) {
		var p = Engine.Prefab(path);
		if (p == null || systemTypeInstance.IsInstanceOfType(p)) return p;
		return typeof(Component).IsAssignableFrom(systemTypeInstance) ? p.Get(systemTypeInstance) : null;
	}
}
