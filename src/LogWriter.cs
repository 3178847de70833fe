/*
 * In debug builds only, copies every Unity log message and stack trace into bfs.log under the
 * persistent data path, appending to an existing file and starting each session with a UTC
 * timestamp line.
 */
using UnityEngine;
using System.IO;
using System;

public class LogWriter : MonoBehaviour
{
	private StreamWriter fileWriter;
	private void OnEnable() {
		if (Debug.isDebugBuild) {
			string path = Application.persistentDataPath + "/bfs.log";
			if (!File.Exists(path)) {
				fileWriter = File.CreateText (path);
			} else {
				fileWriter = new StreamWriter (path, true);
			}
			fileWriter.WriteLine (DateTime.UtcNow.ToString ("dd.MM.yy HH:mm"));
			Application.RegisterLogCallback (HandleLog);
		}
	}
	
	private void OnDisable() {
		if (Debug.isDebugBuild) {
			// The callback is removed before the writer closes, so no log message reaches a closed
			// stream.
			Application.RegisterLogCallback (null);
			fileWriter.Close ();
		}
	}

	void HandleLog(string logString, string stackTrace, LogType type) {
		fileWriter.WriteLine (logString);
		fileWriter.WriteLine (stackTrace);
	}
}
