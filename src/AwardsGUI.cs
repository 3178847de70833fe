/*
 * Draws the awards screen: a header, a title with an invite button, a scrolling list of award rows
 * read straight from AwardsManager.listVal, and a back footer. Init builds the styles and the
 * fixed viewport once. InitLoaded sizes the scroll content to that list, so it must run each time
 * the list is replaced and before the next Render.
 */
using UnityEngine;

public class AwardsGUI : MonoBehaviour {
	public static Vector2 scrollPosition0;
	private static Rect scrollViewRect;
	private static Rect scrollRect;
	private static int rowHeight;
	private static GUIStyle centeredStyle;
	private static GUIStyle nameStyle;
	private static GUIStyle positionStyle;
	private static GUIStyle positionChangeStyle;
	private static GUIStyle scoresStyle;
	private static GUIStyle yellowStyle;

	public static void Init(){	
		centeredStyle = new GUIStyle(MenuGUI.skin.GetStyle("Label"));
		centeredStyle.alignment = TextAnchor.MiddleCenter;
		yellowStyle = new GUIStyle(centeredStyle);
		yellowStyle.normal.textColor = Color.yellow;
		nameStyle = new GUIStyle(centeredStyle);
		nameStyle.normal.textColor = Color.white;
		positionStyle = new GUIStyle(centeredStyle);
		positionStyle.normal.textColor = Color.white;
		positionChangeStyle = new GUIStyle(centeredStyle);
		positionChangeStyle.normal.textColor = Color.green;	
		scoresStyle = new GUIStyle(centeredStyle);
		scoresStyle.normal.textColor = Color.green;		
		// rowHeight is an int, so the division truncates: a 720-pixel screen gives 90-pixel rows.
		rowHeight = ScreenManager.height/8;
		// Needs HeaderGUI.Init and FooterGUI.Init to have run first. With a 720 screen (header 72,
		// footer 132) the viewport starts at y=182 and is 720-72-132-260 = 256 tall.
		scrollViewRect = new Rect(0, HeaderGUI.headerHeightVal+110, ScreenManager.width, ScreenManager.height-HeaderGUI.headerHeightVal-FooterGUI.footerHeightVal-260);
	}
	
	public static void InitLoaded(){
		// Content height counts every slot, null ones included, so 5 slots of 90 make a 450-tall
		// scroll area.
		scrollRect = new Rect (20, 0, ScreenManager.width-40, rowHeight*AwardsManager.listVal.Length);
		scrollPosition0 = new Vector2(0.0f, 0.0f);
	}
	
	public static void Render(){
		HeaderGUI.Render();
		GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
		GUILayout.Label(AwardsManager.titleVal, MenuGUI.headerStyleVal);	
		if(AwardsManager.listVal.Length==0){
			GUILayout.Label("No awards");
		}
		GUILayout.Label(" ", GUILayout.ExpandHeight(true));		
		if(GUILayout.Button(new GUIContent(" Invite friends", MenuGUI.facebookIcoVal)).Play(MenuGUI.bleep)){ 
			NavigationStatistics.Click("fbFriendsInviteBtn");
			MenuManager.InviteFriends();
		}	
		GUILayout.EndArea();
		// The list is drawn after EndArea, so it overlays the main area rather than taking layout
		// space in it.
		RenderList();
		FooterGUI.RenderBack();
	}
	
	private static void RenderList(){
		scrollPosition0 = GUIDrag.BeginScrollView(scrollViewRect, scrollPosition0, scrollRect);
		for (int i=0; i<AwardsManager.listVal.Length; i++)
		{
			// A slot whose award tag was missing stays null and leaves its row empty.
			if(AwardsManager.listVal[i]==null){
				continue;
			}
			GUI.Box(new Rect(20, i*rowHeight, ScreenManager.width-40, rowHeight), string.Empty);
			GUILayout.BeginArea(new Rect(20, i*rowHeight, ScreenManager.width-40, rowHeight));			
			GUILayout.BeginHorizontal();
			GUILayout.Label((i+1).ToString(), positionStyle, GUILayout.Width(100), GUILayout.Height(rowHeight));
			// The key must match the one AwardsManager passes to ImageLoader.LoadImage, and the
			// cast expects the stored object to be a Texture2D.
			GUILayout.Label((Texture2D)ImageLoader.textures["achievements"+AwardsManager.listVal[i].achievementItemVal.idVal], GUILayout.Width(rowHeight), GUILayout.Height(rowHeight));
			GUILayout.Label(AwardsManager.listVal[i].achievementItemVal.nameVal, nameStyle, GUILayout.ExpandWidth(true), GUILayout.Height(rowHeight));
			if(AwardsManager.listVal[i].scoresVal!=0){
				GUILayout.Label(AwardsManager.listVal[i].scoresVal.ToString(), scoresStyle, GUILayout.Width(150), GUILayout.Height(rowHeight));
			}else{
				// A zero score still takes a 150-wide empty cell, so the date column stays aligned
				// with rows that show a score.
				GUILayout.Label(string.Empty, scoresStyle, GUILayout.Width(150), GUILayout.Height(rowHeight));
			}
			GUILayout.Label(AwardsManager.listVal[i].dateVal, centeredStyle, GUILayout.Width(350), GUILayout.Height(rowHeight));
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		GUIDrag.EndScrollView();	
	}
}
