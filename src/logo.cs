/*
 * Splash screen: it keeps the display awake, stores a one-time app id, draws the logo above a
 * centred Loading label, and one second after Start loads the scene at build index 1.
 */
using System;
using UnityEngine;

public class logo : MonoBehaviour {

	public Texture logoImage;
	private Rect areaRect;
	public Vector2 CanvasSize;

	void Awake ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		if (!PlayerPrefs.HasKey("appId"))
		{
			// Saved only when absent, so the id keeps the device id, the model and the local time
			// of the first launch.
			string appId = SystemInfo.deviceUniqueIdentifier + '-' + SystemInfo.deviceModel + '-' + DateTime.Now;
			PlayerPrefs.SetString("appId", appId);
		}
		
		areaRect = new Rect(0, 0, Screen.width, Screen.height);
	}

	void Start ()
	{
		Invoke ("loadGame", 1);
	}

	void OnGUI() {
		GUILayout.BeginArea(areaRect);
		// Expanding empty labels above and below the content push the logo and the label to the
		// vertical centre.
		GUILayout.Label(" ", GUILayout.ExpandHeight(true));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(logoImage);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Loading...");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Label(" ", GUILayout.ExpandHeight(true));
		GUILayout.EndArea();
	}

	void loadGame ()
	{
		Application.LoadLevel (1);
	}
}
