/*
 * Draws scrollable pick lists for server region, country and wave level in a window between the
 * header and footer. Init builds the shared rects and label style from the screen size, and
 * InitSelection must follow it for each list, since it sizes the scroll content from rowHeight and
 * resets the shared scroll position. Each window callback shows the current choice as a label and
 * every other entry as a button that writes the choice back to MenuManager.
 */
using UnityEngine;
using System.Collections;

public class ScrollSelectGUI : MonoBehaviour 
{
	/// <summary>
	/// Shared by all three lists; InitSelection resets it to the top.
	/// </summary>
	public static Vector2 scrollPosition0;
	static  Rect scrollViewRect;
	static  Rect scrollWindowRect;
	static  Rect scrollRect;
										
	static int rowHeight;
	static GUIStyle labelStyle;

	public static  void Init ()
	{
		labelStyle = new GUIStyle (MenuGUI.skin.GetStyle ("Label"));
		// Top spacing is taken from the Button style so the current-entry label lines up with the
		// button rows around it.
		labelStyle.padding.top = MenuGUI.skin.GetStyle ("Button").padding.top;
		labelStyle.margin.top = MenuGUI.skin.GetStyle ("Button").margin.top;
		labelStyle.border.top = MenuGUI.skin.GetStyle ("Button").border.top;
		labelStyle.alignment = TextAnchor.MiddleCenter;
		
		rowHeight = ScreenManager.height / 10;
		
		scrollWindowRect = new Rect (10, HeaderGUI.headerHeightVal,
		                             ScreenManager.width - 20,
		                          ScreenManager.height - HeaderGUI.headerHeightVal - FooterGUI.footerHeightVal);
		
		// In window coordinates, since GUI.Window draws its callback relative to the window.
		scrollViewRect = new Rect (25, 100,
		                           ScreenManager.width - 50,
		                          ScreenManager.height - HeaderGUI.headerHeightVal - FooterGUI.footerHeightVal - 110);

	}
	
	public static  void InitSelection (int listLength)
	{
		// One row per entry: 20 entries at rowHeight 80 give 1600 pixels. Before Init runs,
		// rowHeight is 0.
		scrollRect = new Rect (35, 0, ScreenManager.width - 70, rowHeight * listLength);
		scrollPosition0 = new Vector2 (0, 0);
	}
	
	public static void RenderRegionSelection ()
	{
		HeaderGUI.Render ();

		GUI.Window (101, scrollWindowRect, RenderRegionWindow, "Server region");
		
		FooterGUI.RenderBack ();
	}
	
	static void RenderRegionWindow (int id)
	{
		scrollPosition0 = GUIDrag.BeginScrollView (scrollViewRect, scrollPosition0, scrollRect);
		foreach (DictionaryEntry listEntry in MenuManager.regionsVal) {
			// The current region appears as a label that cannot be clicked.
			if (MenuManager.photonRegionVal == (CloudRegionCode)listEntry.Key) {
				GUILayout.Label ((string)listEntry.Value, labelStyle, GUILayout.ExpandWidth (true));
			} else {
				if (SoundExtension.Play (GUILayout.Button ((string)listEntry.Value, GUILayout.ExpandWidth (true)), MenuGUI.bleep)) {
					MenuManager.SetPhotonRegion ((CloudRegionCode)listEntry.Key);
				}
			}
		}
		GUIDrag.EndScrollView ();
	}
	
	public static void RenderCountrySelection ()
	{
		HeaderGUI.Render ();

		GUI.Window (102, scrollWindowRect, RenderCountryWindow, "Country select");
		
		
		FooterGUI.RenderBack ();
	}
	
	static void RenderCountryWindow (int id)
	{
		scrollPosition0 = GUIDrag.BeginScrollView (scrollViewRect, scrollPosition0, scrollRect);
		foreach (DictionaryEntry listEntry in MenuManager.countriesVal) {
			if (MenuManager.playerCountryCodeVal == (string)listEntry.Key) {
				GUILayout.Label ((string)listEntry.Value, labelStyle, GUILayout.ExpandWidth (true));
			} else {
				if (SoundExtension.Play (GUILayout.Button ((string)listEntry.Value, GUILayout.ExpandWidth (true)), MenuGUI.bleep)) {
					MenuManager.SetPlayerCountry ((string)listEntry.Key);
				}
			}
		}
		GUIDrag.EndScrollView ();
	}
	
	public static void RenderWaveLevelSelection ()
	{
		HeaderGUI.Render ();

		GUI.Window (103, scrollWindowRect, RenderWaveLevelWindow, "Wave level");

		FooterGUI.RenderWaveLevel ();
	}
	
	static void RenderWaveLevelWindow (int id)
	{
		scrollPosition0 = GUIDrag.BeginScrollView (scrollViewRect, scrollPosition0, scrollRect);
		// The array is 0-based and the waves are 1-based. Listing stops after the first 0% wave,
		// so [80, 50, 0, 0] shows waves 1 to 3.
		for (int i=1; i<=MenuManager.playerWaveLevelsVal.Length; i++) {
			int waveResult = MenuManager.playerWaveLevelsVal [i - 1];
			
			if (SoundExtension.Play (GUILayout.Button ("Wave " + i.ToString () + " (" + waveResult + "%)", GUILayout.ExpandWidth (true)), MenuGUI.bleep)) {
				MenuManager.StartTraining (i);
			}
			if (waveResult == 0)
				break;
		}
		GUIDrag.EndScrollView ();
	}
	
											
}
