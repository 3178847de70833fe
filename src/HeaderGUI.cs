/*
 * Lays out the top strip of the menus, one tenth of the screen high. Init computes that height and
 * the label styles. TitleRender shows only the game title, TitleWithPlayerRender adds tournament
 * and coin buttons, and Render swaps the title for online counters over a gradient. Init must run
 * before AwardsGUI.Init, which reads headerHeightVal.
 */
using UnityEngine;

public class HeaderGUI : MonoBehaviour {

	private static Rect headerAreaRect;
	private static float headerHeight;
	private static GUIStyle titleStyle;
	private static GUIStyle playersOnlineStyle;
	private static GUIStyle activeBattlesStyle;
	
	public static Rect headerAreaRectVal{get{return headerAreaRect;}}
	public static float headerHeightVal{get{return headerHeight;}}

	public static void Init(){
		titleStyle = new GUIStyle(MenuGUI.skin.GetStyle("Label"));
		titleStyle.alignment = TextAnchor.UpperCenter;
		// Taking the button's top padding, margin and border keeps label text level with the
		// buttons in the same row.
		titleStyle.padding.top = MenuGUI.skin.GetStyle("Button").padding.top;
		titleStyle.margin.top = MenuGUI.skin.GetStyle("Button").margin.top;
		titleStyle.border.top = MenuGUI.skin.GetStyle("Button").border.top;		
		playersOnlineStyle = new GUIStyle(titleStyle);
		playersOnlineStyle.alignment = TextAnchor.UpperCenter;
		activeBattlesStyle = new GUIStyle(titleStyle);
		activeBattlesStyle.alignment = TextAnchor.UpperCenter;
		activeBattlesStyle.normal.textColor = MenuGUI.hilightLabelColorVal;
		// A 720-pixel screen gives a 72-pixel header.
		headerHeight = ScreenManager.height/10;
		headerAreaRect = new Rect(0, 0, ScreenManager.width, headerHeight);
	}
	
	public static void TitleWithPlayerRender(){
		GUILayout.BeginArea(headerAreaRect);
		GUILayout.BeginHorizontal();
		// Each header button logs its click before it navigates or opens the shop.
		if(GUILayout.Button("TOURNAMENTS", MenuGUI.playerBtnStyleVal, GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("tournamentsButton");
			MenuManager.GoToMenu(33); 
		}
		GUILayout.Label(MenuManager.gameTitleVal, titleStyle, GUILayout.ExpandWidth (true));
		if(GUILayout.Button(new GUIContent(" "+MenuManager.playerCoinsVal.ToString()+" COINS", MenuGUI.coinsIcoVal), MenuGUI.orangeBtnStyleVal, GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("numOfCoinsButtonPress");
			ShopManager.ShopMenu();
		}
		GUILayout.EndHorizontal();	
		GUILayout.EndArea();
	}
	
	public static void TitleRender(){
		GUILayout.BeginArea(headerAreaRect);
		GUILayout.BeginHorizontal();
		GUILayout.Label(MenuManager.gameTitleVal, titleStyle, GUILayout.ExpandWidth (true));
		GUILayout.EndHorizontal();	
		GUILayout.EndArea();
	}
	
	public static void Render(){		
		// The gradient is a fixed 128 pixels tall whatever the header height. It is drawn before
		// the area, so the row paints on top of it.
		GUI.DrawTexture(new Rect(0, 0, ScreenManager.width, 128), MenuGUI.topGradientVal); 
		
		GUILayout.BeginArea(headerAreaRect);
		GUILayout.BeginHorizontal();
		// Widths are 1, 1.5, 1.5 and 1 fifths of the screen, which together span its full width.
		if(GUILayout.Button("TOURNAMENTS", MenuGUI.playerBtnStyleVal, GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("tournamentsButton");
			MenuManager.GoToMenu(33); 
		}
		GUILayout.Label("PLAYERS ONLINE: "+MenuManager.playersOnlineVal, playersOnlineStyle, GUILayout.Width(ScreenManager.width*1.5f/5));
		GUILayout.Label("ACTIVE BATTLES: "+MenuManager.activeBattlesVal, activeBattlesStyle, GUILayout.Width(ScreenManager.width*1.5f/5));
		if(GUILayout.Button(new GUIContent(" "+MenuManager.playerCoinsVal.ToString()+" COINS", MenuGUI.coinsIcoVal), MenuGUI.orangeBtnStyleVal, GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("numOfCoinsButtonPress");
			ShopManager.ShopMenu();
		}
		GUILayout.EndHorizontal();	
		GUILayout.EndArea();
	}
}
