/*
 * Main menu, arena choice and ranking choice screens, each drawn inside MenuGUI's main area
 * between a header and footer. Buttons either call MenuManager directly or switch screens with
 * GoToMenu, and most also log a named click to NavigationStatistics first.
 */
using UnityEngine;

public class StartGUI : MonoBehaviour 
{
	public static void Render ()
	{
		HeaderGUI.Render ();

		GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
		GUILayout.FlexibleSpace ();
		

			// Starting a battle logs no click, unlike the other buttons.
			if (SoundExtension.Play (GUILayout.Button ("START BATTLE"), MenuGUI.bleep)) {
				MenuManager.StartBattle ();
			}
			if (SoundExtension.Play (GUILayout.Button ("TRAINING MODE"), MenuGUI.bleep)) {
				NavigationStatistics.Click ("training");
				MenuManager.TrainingMode ();
			}
			if (SoundExtension.Play (GUILayout.Button ("HANGAR"), MenuGUI.bleep)) {
				NavigationStatistics.Click ("numOfHangarVisits");
				MenuManager.GoToMenu (7);
			}

			if (SoundExtension.Play (GUILayout.Button ("SETTINGS"), MenuGUI.bleep)) {
				MenuManager.GoToMenu (6);
			}
			if (SoundExtension.Play (GUILayout.Button ("EXIT"), MenuGUI.bleep)) {
				// Exit goes through another menu screen rather than quitting here.
				MenuManager.GoToMenu (21);
			}

		GUILayout.FlexibleSpace ();
		GUILayout.EndArea ();
		
		FooterGUI.Render ();
	}
	
	public static void RenderLevelSelect ()

	{
		HeaderGUI.Render ();

		GUILayout.BeginArea (MenuGUI.mainAreaRectVal);
		GUILayout.Label ("Select battle arena", MenuGUI.headerStyleVal);
		// The same arena screen serves training, marked only by this label.
		if (MenuManager.trainingVal) {
			GUILayout.Label ("Training mode", MenuGUI.hilightStyleVal);
		}
		GUILayout.FlexibleSpace ();
		if (SoundExtension.Play (GUILayout.Button ("Level 'Hex'"), MenuGUI.bleep)) {
			NavigationStatistics.Click ("levelHex");
			// Each arena button passes one of MenuManager's three level values to CreateBattle.
			MenuManager.CreateBattle (MenuManager.gameLevelE6Val);
		}
		if (SoundExtension.Play (GUILayout.Button ("Level 'Square'"), MenuGUI.bleep)) {
			NavigationStatistics.Click ("levelSquare");
			MenuManager.CreateBattle (MenuManager.gameLevelE4Val);
		}
		if (SoundExtension.Play (GUILayout.Button ("Level 'Triangle'"), MenuGUI.bleep)) {
			NavigationStatistics.Click ("levelTriangle");
			MenuManager.CreateBattle (MenuManager.gameLevelE3Val);
		}
		GUILayout.FlexibleSpace ();
		GUILayout.EndArea ();
				
		FooterGUI.RenderBack ();
	}
	
	public static void RenderTournamentsSelect ()

	{
		HeaderGUI.Render ();

		GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
		GUILayout.Label (MenuManager.playerNameVal, MenuGUI.headerStyleVal);

		GUILayout.FlexibleSpace ();

		if (SoundExtension.Play (GUILayout.Button ("Weekly"), MenuGUI.bleep)) {
			// Each ranking button passes a different request name to the same LoadTopList call.
			MenuManager.LoadTopList ("getweekrankingforplayer");
		}

		if (SoundExtension.Play (GUILayout.Button ("Daily"), MenuGUI.bleep)) {
			MenuManager.LoadTopList ("getdayrankingforplayer");
		}
		
		if (SoundExtension.Play (GUILayout.Button ("Sniper"), MenuGUI.bleep)) {
			MenuManager.LoadTopList ("getweeksniperrankingforplayer");
		}

		// Uses the player button style, unlike the plain ranking buttons above.
		if (SoundExtension.Play (GUILayout.Button ("Tournament", MenuGUI.playerBtnStyleVal), MenuGUI.bleep)) {
			MenuManager.LoadTopList ("gettournamentrankingforplayer");
		}

		if (SoundExtension.Play (GUILayout.Button ("My Awards", MenuGUI.orangeBtnStyleVal), MenuGUI.bleep)) {
			// Awards use their own loader rather than a ranking request.
			MenuManager.LoadAwardsList();
		}

		GUILayout.FlexibleSpace ();
		GUILayout.EndArea ();

		FooterGUI.RenderBack ();
	}
	
}
