/*
 * Lays out the bottom strip of the menus. Init sizes it from the screen and builds the
 * right-aligned version label style, and each Render variant draws one row of buttons plus the
 * game version in that strip. Other GUI classes read footerHeightVal and footerAreaRectVal, so
 * Init must run before theirs.
 */
using UnityEngine;

public class FooterGUI : MonoBehaviour {
	
	protected static Rect footerAreaRect;
	protected static GUIStyle versionStyle;
	protected static float footerHeight;
	public static Rect footerAreaRectVal{get{return footerAreaRect;}}
	public static GUIStyle versionStyleVal{get{return versionStyle;}}	
	public static float footerHeightVal{get{return footerHeight;}}	

	public static void Init(){
		versionStyle = new GUIStyle(MenuGUI.skin.GetStyle("Label"));
		versionStyle.alignment = TextAnchor.LowerRight;
		versionStyle.padding.right=20;
		// Copying the button's top padding, margin and border lets the version text sit on the
		// same line as the buttons beside it.
		versionStyle.padding.top = MenuGUI.skin.GetStyle("Button").padding.top;
		versionStyle.margin.top = MenuGUI.skin.GetStyle("Button").margin.top;
		versionStyle.border.top = MenuGUI.skin.GetStyle("Button").border.top;
		// A 720-pixel screen gives 72+60 = 132, placing the strip at y = 588.
		footerHeight = ScreenManager.height/10+60;
		footerAreaRect = new Rect(0, ScreenManager.height-footerHeight, ScreenManager.width, footerHeight);
	}
	
	public static void Render(){
		GUILayout.BeginArea(footerAreaRect);
		// Each variant skips the first 60 pixels of the strip, the part added to the height above,
		// before drawing its row.
		GUILayout.Space(60);
		GUILayout.BeginHorizontal();
		GUILayout.Label(MenuManager.gameVersionVal, versionStyle, GUILayout.ExpandWidth (true));
		GUILayout.EndHorizontal();
		GUILayout.EndArea();	
	}
	
	public static void RenderBack(){
		GUILayout.BeginArea(footerAreaRect);
		GUILayout.Space(60);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("< BACK", GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){
			MenuManager.GoToBack();	
		}		
		// The version label expands over whatever width the buttons leave. That is about four
		// fifths here and one fifth in RenderNewGame and RenderWaveLevel.
		GUILayout.Label(MenuManager.gameVersionVal, versionStyle, GUILayout.ExpandWidth (true));	
		GUILayout.EndHorizontal();
		GUILayout.EndArea();	
	}
	
	public static void RenderNewGame(){
		GUILayout.BeginArea(footerAreaRectVal);
		GUILayout.Space(60);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("< BACK", GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){
			MenuManager.GoToMenu(MENU_STATUSES.battleSelectGameMode);	
		}
		if(GUILayout.Button("NEW GAME", MenuGUI.playerBtnStyleVal, GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){
			MenuManager.StartBattle();
		}
		if(GUILayout.Button("HANGAR", GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("numOfHangarVisits");
			MenuManager.GoToMenu(7);
		}
		if(GUILayout.Button(new GUIContent(" INVITE", MenuGUI.facebookIcoVal), GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("fbFriendsInviteBtn");
			MenuManager.InviteFriends();
		}	
		GUILayout.Label(MenuManager.gameVersionVal, versionStyleVal, GUILayout.ExpandWidth (true));		
		GUILayout.EndHorizontal(); 
		GUILayout.EndArea();
	}
	
	public static void RenderWaveLevel(){
		GUILayout.BeginArea(footerAreaRect);
		GUILayout.Space(60);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("< BACK", GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){
			MenuManager.GoToBack();	
		}
		// INFO is three fifths wide, so together with BACK it fills four fifths of the row.
		if(GUILayout.Button("INFO", GUILayout.Width(ScreenManager.width*3/5)).Play(MenuGUI.bleep)){ 
			MenuManager.GoToMenu(25);
		}
		GUILayout.Label(MenuManager.gameVersionVal, versionStyle, GUILayout.ExpandWidth (true));		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
