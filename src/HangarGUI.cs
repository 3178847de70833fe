/*
 * Draws the hangar menu: the player's name, avatar, rank, progress and scores. Its buttons log a
 * click to NavigationStatistics before opening the avatar, ship, weapon or perk selection in
 * SelectionManager. Flexible space above and below centres the block vertically in the main area.
 */
using UnityEngine;

public class HangarGUI : MonoBehaviour {
	
	private static GUIStyle imgStyle;
	private static GUIStyle hilightLabel;
	
	public static void Init(){
		imgStyle = new GUIStyle(MenuGUI.skin.GetStyle("Label"));
		imgStyle.alignment = TextAnchor.MiddleCenter;
		hilightLabel = new GUIStyle(MenuGUI.skin.GetStyle("Label"));
		hilightLabel.normal.textColor = MenuGUI.hilightLabelColorVal;
	}
	
	public static void Render(){
		HeaderGUI.Render();
		GUILayout.BeginArea(MenuGUI.mainAreaRectVal);	
		GUILayout.Label(MenuManager.playerNameVal, MenuGUI.headerStyleVal);
		GUILayout.FlexibleSpace();
		GUILayout.Label("Select avatar");
		// The avatar image is fetched from ImageLoader.textures under "avatar" plus the current
		// avatar id and cast to Texture2D.
		if(GUILayout.Button((Texture2D)ImageLoader.textures["avatar"+MenuManager.playerAvatarIdVal], imgStyle, GUILayout.Height (150)).Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("avatar");
			SelectionManager.ShowAvatars();
		}	
		
		GUILayout.BeginHorizontal();
		// Each stat is a two-line label, with the caption over the value.
		GUILayout.Label("RANK\n"+MenuManager.playerRankVal);	
		GUILayout.Label("TO NEXT RANK\n"+MenuManager.playerProgressVal+"%", hilightLabel);	
		GUILayout.Label("SCORES\n"+MenuManager.playerScoresVal);	
		GUILayout.EndHorizontal();
		if(GUILayout.Button("SHIP").Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("ship");
			SelectionManager.ShowShips();
		}
		if(GUILayout.Button("WEAPON").Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("weapon");
			SelectionManager.ShowWeapons();
		}
		if(GUILayout.Button("PERKS").Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("perks");
			SelectionManager.ShowPerks();
		}
		GUILayout.FlexibleSpace();	
		GUILayout.EndArea();
		FooterGUI.RenderBack();
	}
}
