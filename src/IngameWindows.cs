/*
 * Draws in-game dialogs with immediate-mode GUI: an exit confirmation, and an offer to join
 * multiplayer when another player is waiting. OnGUI draws a window only while its flag, exitWindow
 * or startMultiplayerWindow, is set. Every button clears its flag and disables this component, so
 * a caller must set a flag and enable the component to show a window again.
 */
using UnityEngine;

public class IngameWindows : MonoBehaviour {

	public GameManager gameManager;

	public bool startMultiplayerWindow;
	public bool exitWindow;
	public bool SMWindowLock;
	public int SMWindowShowCount;

	private Rect windowRect;

	void Awake(){

		// Centers the window horizontally at one sixth of the screen width and two thirds wide,
		// between header and footer. A width of 1200 gives x 200 and width 800.
		windowRect = new Rect (ScreenManager.width / 3 / 2, HeaderGUI.headerHeightVal, ScreenManager.width * 2 / 3, ScreenManager.height - (HeaderGUI.headerHeightVal + FooterGUI.footerHeightVal));
	}

	void OnGUI(){
		ScreenManager.AutoResize();
		GUI.skin = MenuGUI.skin;

		if (exitWindow) {
			RenderWindowExitConfirmation ();
		}

		if (startMultiplayerWindow) {
			bool openRoomFound = false;
			// The multiplayer window is drawn only while at least one listed room is open; if none
			// is open, the flag is cleared so it stays hidden until set again.
			foreach (RoomInfo room in PhotonNetwork.GetRoomList()) {
				if (room.open) {
					openRoomFound = true;
					RenderWindowStartMultiplayer();
					break;
				}
			}
			if (!openRoomFound) {
				startMultiplayerWindow = false;
			}
		}
	}

	private void RenderWindowExitConfirmation(){

		// The fixed ids 301 and 302 keep the two windows distinct to Unity's GUI.
		GUI.Window(301, windowRect, WindowExitConfirmation, "Exit");
	}

	private void WindowExitConfirmation(int windowId){

		GUILayout.FlexibleSpace();
		GUILayout.Label("Are you sure?");
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("YES")) {
			exitWindow = false;
			gameManager.enableScript.endGame();
			this.enabled = false;
		}
		if (GUILayout.Button("NO")) {
			exitWindow = false;
			this.enabled = false;
		}
		GUILayout.EndHorizontal();

		GUILayout.Label(string.Empty);
		// Thanks to short-circuit evaluation, the restart button is drawn only in offline games
		// that are not against AI.
		if(gameManager.isOfflineMode && !gameManager.enableScript.gameWithAIFlag && GUILayout.Button("Restart level")){
			gameManager.enableScript.aliensWaves.ManualRestartLevel();
			exitWindow = false;
			this.enabled = false;
		}

		GUILayout.FlexibleSpace();
	}

	private void RenderWindowStartMultiplayer(){

		GUI.Window(302, windowRect, WindowStartMultiplayer, "Start multiplayer?");
	}

	private void WindowStartMultiplayer(int windowId){
		
		GUILayout.FlexibleSpace();
		GUILayout.Label("Other player wait you!");

		if (GUILayout.Button("YES")) {
			startMultiplayerWindow = false;
			gameManager.enableScript.endGame(true);
			this.enabled = false;
		}
		if (GUILayout.Button("NO")) {
			// Every refusal is counted; from the fourth refusal on, the "Don't alert more" toggle
			// appears below the buttons.
			SMWindowShowCount ++;
			startMultiplayerWindow = false;
			this.enabled = false;
		}

		if (SMWindowShowCount > 3) {
			SMWindowLock = GUILayout.Toggle (SMWindowLock, "Don't alert more");
		}
		GUILayout.FlexibleSpace();
	}
}
