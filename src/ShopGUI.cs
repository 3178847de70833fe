/*
 * Shop screen that shows the coin balance and offers three coin packs.
 */
using UnityEngine;

public class ShopGUI : MonoBehaviour 
{
						
	public static void Render ()
	{
		HeaderGUI.TitleRender ();

		GUILayout.BeginArea (MenuGUI.mainAreaRectVal);
		GUILayout.FlexibleSpace ();
		
		// The balance is read every frame, so changes to playerCoinsVal show without a refresh.
		GUILayout.Label ("My current balance: " + MenuManager.playerCoinsVal + " coins", MenuGUI.hilightStyleVal);
			
		if (SoundExtension.Play (GUILayout.Button ("Add 100 coins"), MenuGUI.bleep)) {
			// Each pack button logs its own click name, then asks ShopManager to buy the matching
			// product id.
			NavigationStatistics.Click ("coins100");
			ShopManager.Buy ("coins_100");
		}
		if (SoundExtension.Play (GUILayout.Button ("Add 250 coins"), MenuGUI.bleep)) {
			NavigationStatistics.Click ("coins250");
			ShopManager.Buy ("coins_250");
		}
		if (SoundExtension.Play (GUILayout.Button ("Add 550 coins"), MenuGUI.bleep)) {
			NavigationStatistics.Click ("coins550");
			ShopManager.Buy ("coins_550");
		}

		
		GUILayout.FlexibleSpace ();
		GUILayout.EndArea ();
		
		FooterGUI.RenderBack ();
	}
	
}
