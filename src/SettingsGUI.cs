/*
 * Settings screen with buttons that open the region and country lists, and toggles for music and
 * online-player notifications.
 */
using UnityEngine;

public class SettingsGUI : MonoBehaviour 
{

	public static void Render ()
	{
		HeaderGUI.Render ();

		GUILayout.BeginArea (MenuGUI.mainAreaRectVal);
		GUILayout.FlexibleSpace ();
		
		if (SoundExtension.Play (GUILayout.Button ("Region - " + MenuManager.regionsVal [MenuManager.photonRegionVal]), MenuGUI.bleep)) {
			MenuManager.GoToMenu (11);
		}
		if (SoundExtension.Play (GUILayout.Button ("Country - " + MenuManager.playerCountryCodeVal), MenuGUI.bleep)) {
			MenuManager.GoToMenu (12);
		}

		// Toggle returns the new state, so a difference from the stored value means it was clicked
		// this frame.
		if ( GUILayout.Toggle (MenuManager.musicOnVal, "Music") != MenuManager.musicOnVal ) {
			SoundExtension.Play (true, MenuGUI.bleep);
			NavigationStatistics.Click ("musicOffBtnPresses");
			MenuManager.ToggleMusic ();
		}
		if (GUILayout.Toggle (MenuManager.playerOnlineNotificationVal, "Notify me about online players") != MenuManager.playerOnlineNotificationVal) {
			SoundExtension.Play (true, MenuGUI.bleep);
			// Flips the flag locally, then sends it with the player's profile.
			MenuManager.playerOnlineNotificationVal = !MenuManager.playerOnlineNotificationVal;
			MenuManager.networkControllerVal.updatePlayerGameProfile();
		}

		GUILayout.FlexibleSpace ();
		GUILayout.EndArea ();
		
		FooterGUI.RenderBack ();
	}
	
}
