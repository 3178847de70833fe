// Stand-in for Unity's PlayerPrefs: kept in the JSON file named by PLAYER_PREFS (read once, written on every change), else in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs {
	static Dictionary<string, string> prefs;	// key -> "i:", "f:" or "s:" + value
	static string file;

	static Dictionary<string, string> Prefs {
		get {
			var f = Environment.GetEnvironmentVariable("PLAYER_PREFS");
			if (prefs != null && f == file) return prefs;
			file = f;
			prefs = new Dictionary<string, string>();
			try {
				if (!string.IsNullOrEmpty(f) && File.Exists(f))
					prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) ?? prefs;
			} catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + f + ": " + e.Message); }
			return prefs;
		}
	}

	static string Get(string key, char type) =>
		Prefs.TryGetValue(key, out var v) && v.Length >= 2 && v[0] == type ? v.Substring(2) : null;
	static void Set(string key, string value) { Prefs[key] = value; Save(); }

	public static bool HasKey(string key) => Prefs.ContainsKey(key);
	public static int GetInt(string key) => int.TryParse(Get(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
	public static float GetFloat(string key) => float.TryParse(Get(key, 'f'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
	public static string GetString(string key) => Get(key, 's') ?? "";
	public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
	public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
	public static void SetString(string key, string value) => Set(key, "s:" + value);
	public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }

	public static void Save() {
		var p = Prefs;
		if (!string.IsNullOrEmpty(file))
			File.WriteAllText(file, JsonSerializer.Serialize(p, new JsonSerializerOptions { WriteIndented = true }));
	}

	// Engine.Reset: the next access reads the file again (memory-only prefs start empty), as in a fresh start.
	internal static void Unload() => prefs = null;
}
