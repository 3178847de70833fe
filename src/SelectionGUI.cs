/*
 * Draws the item selection menu with Unity's immediate-mode GUI, reading state from
 * SelectionManager and passing button clicks back to it. Init copies the skin's Button style and
 * swaps in the arrow textures from MenuGUI. It must run before either render method, because both
 * end by drawing the arrow buttons with those styles. Render and RenderAvatar each draw the
 * header, a name and action buttons inside MenuGUI's main area, then the footer and the arrows.
 */
using UnityEngine;

public class SelectionGUI : MonoBehaviour {
	//styles
	private static GUIStyle rightArrowBtnStyle;
	private static GUIStyle leftArrowBtnStyle;
	
    public static void Init(){
		//styles
		leftArrowBtnStyle = new GUIStyle(MenuGUI.skin.GetStyle("Button"));
		// Hover uses the active texture, so an arrow looks pressed as soon as the pointer is over
		// it.
		leftArrowBtnStyle.normal.background = MenuGUI.leftArrowBtnNormalVal;
		leftArrowBtnStyle.active.background = MenuGUI.leftArrowBtnActiveVal;
		leftArrowBtnStyle.hover.background = MenuGUI.leftArrowBtnActiveVal;
		
		rightArrowBtnStyle = new GUIStyle(MenuGUI.skin.GetStyle("Button"));
		rightArrowBtnStyle.normal.background = MenuGUI.rightArrowBtnNormalVal;
		rightArrowBtnStyle.active.background = MenuGUI.rightArrowBtnActiveVal;
		rightArrowBtnStyle.hover.background = MenuGUI.rightArrowBtnActiveVal;
    }
	
	//render general item list
	public static void Render(){
		HeaderGUI.Render();
		
		GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
		
		//name
		if(SelectionManager.itemAvailableVal){
			GUILayout.Label(SelectionManager.selectedItemVal.nameVal,MenuGUI.headerStyleVal);
		}else{
			GUILayout.Label(SelectionManager.notAvailableTextVal,MenuGUI.alertStyleVal);
		}
		
		//description
		if(SelectionManager.selectedItemVal.idVal == 101){
			GUILayout.Label(SelectionManager.selectedItemVal.descriptionVal + " (hold button)");
		}else{
			GUILayout.Label(SelectionManager.selectedItemVal.descriptionVal);
		}
		
		//apply
		GUILayout.Label(" ",GUILayout.ExpandHeight(true));
		if(SelectionManager.itemAvailableVal){
			string label = "SELECT";
			// In the perks group the button reads BACK, but it still calls Select like SELECT
			// does.
			if(SelectionManager.idGroupVal == SelectionManager.PERKS_ID_GROUP){
				label = "BACK";	
			}
			if(GUILayout.Button(label).Play(MenuGUI.bleep)){
				SelectionManager.Select();	
			}
		}else{
			GUILayout.BeginHorizontal();
				// Each button is 1.5/5 of the screen width, so a 1000px screen gives two 300px
				// buttons.
				if(GUILayout.Button("BACK", GUILayout.Width(ScreenManager.width*1.5f/5)).Play(MenuGUI.bleep)){
					SelectionManager.Select();
				}
				if(GUILayout.Button("BUY (" + SelectionManager.selectedItemVal.priceVal + " coins)",GUILayout.Width(ScreenManager.width*1.5f/5)).Play(MenuGUI.bleep)){
					NavigationStatistics.Click("buy");
					MenuManager.GoToMenu(28);
				}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
		
		FooterGUI.Render();
		// The arrows are drawn after EndArea, so their rects are screen coordinates, not offsets
		// within the main area.
		RenderSelectionArrowsButtons();
	}
	
	//render avatars
	public static void RenderAvatar(){
		HeaderGUI.Render();
		
		GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
		
		//name
		if(SelectionManager.itemAvailableVal){
			GUILayout.Label(SelectionManager.selectedItemVal.nameVal,MenuGUI.headerStyleVal);
		}else{
			GUILayout.Label(SelectionManager.notAvailableTextVal,MenuGUI.alertStyleVal);
		}
		
		//description
		GUILayout.Label(" ",GUILayout.ExpandHeight(true));
		GUILayout.Label("EX: " + MenuManager.playerExpointsVal,MenuGUI.hilightStyleVal);
		//apply
		if(SelectionManager.itemAvailableVal){
			if(GUILayout.Button("SELECT").Play(MenuGUI.bleep)){
				SelectionManager.Select();	
			}
		}else{
			if(GUILayout.Button("BACK").Play(MenuGUI.bleep)){
				SelectionManager.Select();	
			}	
		}
		GUILayout.EndArea();
		
		FooterGUI.Render();
		RenderSelectionArrowsButtons();
	}
	
	//render arrows buttons
	private static void RenderSelectionArrowsButtons(){
		//navigate next		
		if(GUI.Button(new Rect(ScreenManager.width-256,(ScreenManager.height/2)-128,256,256),"",rightArrowBtnStyle).Play(MenuGUI.bleep)){
			SelectionManager.MoveRight();
		}
		
		//navigate previous
		if(GUI.Button(new Rect(0,(ScreenManager.height/2)-128,256,256),"",leftArrowBtnStyle).Play(MenuGUI.bleep)){
			SelectionManager.MoveLeft();
		}
	}
}
