using UnityEngine;

public class LoginGUI : MonoBehaviour {
	private enum keyboardInputName{
		name,
		password
	}
	private static GUIStyle textfieldStyle;
	private static GUIStyle highlightCenteredStyle;
	private static GUIStyle alertCenteredStyle;
	private static GUIStyle fbButtonStyle;
	private static Rect infoBtnRect;
	private static TouchScreenKeyboard keyboardNative;
	private static int keyboardActiveInput;

	public static void Init(){
		textfieldStyle = new GUIStyle(MenuGUI.skin.GetStyle("TextField"));
		highlightCenteredStyle = new GUIStyle(MenuGUI.hilightStyleVal);
		highlightCenteredStyle.alignment = TextAnchor.MiddleCenter;
		alertCenteredStyle = new GUIStyle(MenuGUI.alertStyleVal);
		alertCenteredStyle.alignment = TextAnchor.MiddleCenter;
		fbButtonStyle = new GUIStyle(MenuGUI.skin.GetStyle("fbbutton"));
		fbButtonStyle.margin.left = 50;
		fbButtonStyle.fixedWidth = (int)MenuGUI.mainAreaRectVal.width-100;
		infoBtnRect = new Rect(0, ScreenManager.height-FooterGUI.footerHeightVal, ScreenManager.width/5, 90);
	}
	
	public static void RenderLogin(){
		HeaderGUI.TitleRender();
		GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
		GUILayout.Label("Welcome to Battlefield Space!", MenuGUI.headerStyleVal);
		GUILayout.Label(LoginManager.serviceMessageVal, alertCenteredStyle);
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Login").Play(MenuGUI.bleep)){	
			LoginManager.ShowEnterNameWithEmail();	
		}
		if (!LoginManager.facebookLoggedInVal && GUILayout.Button(new GUIContent(" Login with Facebook", MenuGUI.fbIcoVal), fbButtonStyle).Play(MenuGUI.bleep)){	
			LoginManager.AuthPlayerWithFacebook();	
		}
		if (GUILayout.Button("Exit").Play(MenuGUI.bleep)){	
			MenuManager.Exit();	
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();	
		RenderFooterLogin();
	}
	
	public static void RenderEnterName(){
		HeaderGUI.TitleRender();		
		GUILayout.BeginArea(MenuGUI.mainAreaRectVal);
		GUILayout.Label("Welcome to Battlefield Space!", MenuGUI.headerStyleVal);
		GUILayout.Label(LoginManager.serviceMessageVal, alertCenteredStyle);
		GUILayout.Label("Enter player name", highlightCenteredStyle);	
		if (GUILayout.Button(MenuManager.playerNameVal, textfieldStyle).Play(MenuGUI.bleep)){
			keyboardActiveInput=(int)keyboardInputName.name;
			MenuManager.playerNameSet=string.Empty;
			keyboardNative = TouchScreenKeyboard.Open(MenuManager.playerNameVal, TouchScreenKeyboardType.Default);
		}
#if !UNITY_EDITOR
		if(keyboardNative!=null && keyboardActiveInput==(int)keyboardInputName.name){
			MenuManager.playerNameSet = LoginManager.FilterPlayerName(keyboardNative.text);
		}
#endif
		GUILayout.Space(20);
		if (GUILayout.Button("GO!").Play(MenuGUI.bleep)){
			if(keyboardNative!=null){
				keyboardNative.active = false;
			}
			LoginManager.AuthPlayer();		
		}
		GUILayout.EndArea();		
		FooterGUI.RenderBack();
	}
	
	private static void RenderFooterLogin(){
		GUILayout.BeginArea(FooterGUI.footerAreaRectVal);
		GUILayout.Space(60);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Info", GUILayout.Width(ScreenManager.width/5)).Play(MenuGUI.bleep)){
			if(keyboardNative!=null){
				keyboardNative.active = false;
			}
			MenuManager.GoToMenu(20);
		}
		GUILayout.Label(MenuManager.gameVersionVal, FooterGUI.versionStyleVal, GUILayout.ExpandWidth (true));		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();	
	}
}
