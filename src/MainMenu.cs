using UnityEngine;

/// <summary>
/// Legacy menu. The legacy screens read their styles, sound and layout from it and pass control
/// back through menuStatusCode; the spinner, links and coin purchases go to MenuManager and
/// ShopManager.
/// </summary>
public class MainMenu : MonoBehaviour {
	
	public AudioClip buttonClip;
	public GUISkin CustomGUISkin;
	public MusicController musicController;
	public Window window;
	
	public int menuStatusCode;
	public int warningWindowStatusCode;
	public int newAchievementKey;
	public int prevRank;
	public int footerSpace;
	
	public bool playerWin;
	public bool playWithFriendsMode;
	
	//styles
	public GUIStyle centeredStyle;
	public GUIStyle blueCenteredStyle;
	public GUIStyle blueGUIStyle;
	public GUIStyle headerGUIStyle;
	public GUIStyle redCenteredStyle;
	public GUIStyle leftArrowBtnStyle;
	public GUIStyle rightArrowBtnStyle;
	
	//buttons
	public Rect newGameBtnRect;
	public Rect hangarBtnRect;
	public Rect smallBackBtnRect;
	
	public void OpenUrl(string url) {
		MenuManager.OpenUrl(url);
	} // end OpenUrl
	
	public void ShowLoadingSplash() {
		MenuManager.ShowSpinner();
	} // end ShowLoadingSplash
	
	public void HideLoadingSplash() {
		MenuManager.HideSpinner();
	} // end HideLoadingSplash
	
	/// <summary>
	/// Also returns to the legacy screen saved before the splash.
	/// </summary>
	public void HideLoadingSplash(int status) {
		menuStatusCode=status;
		HideLoadingSplash();
	} // end HideLoadingSplash
	
	public void Buy(string productId) {
		ShopManager.Buy(productId);
	} // end Buy
	
	public void refreshGroup() {
		GetComponent<AvatarSelection>().refreshGroup();
	} // end refreshGroup
	
} // end MainMenu
