/*
 * Waiting-room screen shown before a battle. It lists the local player and the AI or online
 * opponents, with a transparent modal window at the bottom for actions. Init must run first to
 * reset the manager's flags, parse the optional start time and pick a tip. Render then draws the
 * roster and the window, whose contents switch from buttons to the tip once
 * StartBattleManager.starting is set.
 */
using UnityEngine;
using System;

public class StartBattleGUI : MonoBehaviour 
{
	static  GUIStyle startingWindowStyle;
	static  DateTime localDateTime;
	static Rect startingWindowRect;
	static string tip;
								
	public static void Init ()
	{
		StartBattleManager.starting = false;
		StartBattleManager.botsBtn = false;
		// An empty time string skips parsing, and Render then hides the time.
		if (StartBattleManager.specMessageTimeVal.Length > 0) {
			localDateTime = DateTime.Parse(StartBattleManager.specMessageTimeVal).ToLocalTime();
		}
		// Centred at two thirds of the width: a 900-pixel screen gives x 150 and width 600.
		startingWindowRect = new Rect (ScreenManager.width / 3 / 2, ScreenManager.height - FooterGUI.footerHeightVal - 260,
		                               ScreenManager.width * 2 / 3, 300);
		
		startingWindowStyle = new GUIStyle (MenuGUI.skin.GetStyle ("Window"));
		// Null backgrounds leave only the window's contents visible.
		startingWindowStyle.normal.background = null;
		startingWindowStyle.active.background = null;

		string[] tips = StartBattleManager.specMessageVal.Split (';');
		// The integer upper bound of Range is exclusive, and Split returns at least one element,
		// so the index is always valid.
		tip = tips [UnityEngine.Random.Range (0, tips.Length)];
	}

	public static void Render ()
	{
		HeaderGUI.TitleWithPlayerRender ();

		GUILayout.BeginArea (MenuGUI.mainAreaRectVal);

		if (!StartBattleManager.starting) {
			GUILayout.Label ("Please wait for other players", MenuGUI.hilightStyleVal);
			if (StartBattleManager.specMessageTimeVal.Length > 0) {
				GUILayout.Label (localDateTime.ToShortTimeString(), MenuGUI.hilightStyleVal);
			}
		}
		GUILayout.Label ("Joined battlefield:", MenuGUI.headerStyleVal);
		GUILayout.Space (20);
		GUILayout.Label (MenuManager.playerNameVal);
		if (StartBattleManager.playWithAIVal) {
			foreach (AIProfile aiEnemy in StartBattleManager.aiEnemiesVal) {
				GUILayout.Label (aiEnemy.playerProfileVal.name);
			}
		} else {
			foreach (PhotonPlayer thePlayer in StartBattleManager.onlineEnemiesVal) {
				GUILayout.Label (thePlayer.name);
			}
		}

		GUILayout.Label (" ", GUILayout.ExpandHeight (true));
		GUILayout.EndArea ();

		GUI.ModalWindow (500, startingWindowRect, WindowStarting, string.Empty, startingWindowStyle);

		FooterGUI.Render ();
	}


	static void WindowStarting (int id)
	{
		GUILayout.FlexibleSpace ();
		if (!StartBattleManager.starting) {
			if (StartBattleManager.botsBtn) {
				if (SoundExtension.Play (GUILayout.Button ("Play with bots", MenuGUI.playerBtnStyleVal), MenuGUI.bleep)) {
					MenuManager.startBattleManagerVal.BotsLaunch ();
				}
				// The notification toggle is only offered when the profile has it turned off.
				if (PlayerController.myProfile.notifyOnPlayersOnline == 0) {
					if (GUILayout.Toggle (MenuManager.playerOnlineNotificationVal, "Notify me about online players") 
					    != MenuManager.playerOnlineNotificationVal) {
						SoundExtension.Play (true, MenuGUI.bleep);
						MenuManager.playerOnlineNotificationVal = !MenuManager.playerOnlineNotificationVal;
						MenuManager.networkControllerVal.updatePlayerGameProfile();
					}
				}
			}
			if (SoundExtension.Play (GUILayout.Button ("BACK"), MenuGUI.bleep)) {
				StartBattleManager.Exit ();
			}
		} else {
			GUILayout.Label (tip, MenuGUI.hilightStyleVal);
		}
		GUILayout.FlexibleSpace ();
	}

}
