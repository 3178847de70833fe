/*
 * Shows the two connection-error screens. Each is a red message with the shared retry and exit
 * buttons, centred by flexible space above and below. Only RenderPhotonConnectionError adds the
 * version footer, and alertStyle exists only after Init.
 */
using UnityEngine;

public class ErrorGUI : MonoBehaviour {	
	
	private static GUIStyle alertStyle;
	
	public static void Init(){ 
		alertStyle = new GUIStyle(MenuGUI.skin.GetStyle("Label"));
		alertStyle.normal.textColor = Color.red;	
	}
	
	
	public static void RenderWSInitError(){	
		HeaderGUI.TitleRender();
		GUILayout.BeginArea(MenuGUI.mainAreaRectVal); 
		GUILayout.FlexibleSpace();		
		GUILayout.Label("Game server connection failed. Check your internet connection settings or server is available.", alertStyle);		
		Controls();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();	
	}
	
	public static void RenderPhotonConnectionError(){	
		HeaderGUI.TitleRender();
		GUILayout.BeginArea(MenuGUI.mainAreaRectVal); 
		GUILayout.FlexibleSpace();		
		GUILayout.Label("No connection. Please check internet connection.", alertStyle);		
		Controls();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();	
		FooterGUI.Render();
	}
	
	/// <summary>
	/// The 50-pixel gap separates the buttons from the message. Retry reloads the game through
	/// MenuManager.
	/// </summary>
	private static void Controls(){
		GUILayout.Space(50);
		if(GUILayout.Button("Try to connect again").Play(MenuGUI.bleep)){
			MenuManager.ReloadGame();	
		}
		if(GUILayout.Button("EXIT").Play(MenuGUI.bleep)){
			MenuManager.Exit();	
		}
	}
}
