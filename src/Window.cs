/*
 * Draws modal dialogs over the main menu, picking one by status in OnGUI: two bonus info pages, a
 * rating prompt, an info message, a series of new achievements, and a purchase confirmation.
 * showWindow saves the menu's status code, switches the menu to 14 and enables this component. The
 * info, achievement and buy dialogs put the saved code back when closed. A purchase goes through
 * the web service controller; its callback, refreshMenu, updates the local profile, rebuilds the
 * selection screen the dialog was opened from and hides the loading splash.
 */
using UnityEngine;
using System.Collections;

public class Window : MonoBehaviour {
	
	/// <summary>
	/// Picks the dialog: 0 and 1 are the bonus pages, 2 rating, 3 info, 4 achievements and 5 buy. 6
	/// and any other value draw nothing, which hides the buy dialog while its request runs.
	/// </summary>
	public int status;
	public MainMenu menu;
	public GUISkin skin;
	public Texture spinfo1;
	public Texture spinfo2;
	private AudioClip buttonClip;
	private Rect windowRect;
	private string infoText;
	/// <summary>
	/// Menu status saved when a dialog opens; it is restored on OK or Cancel and passed to
	/// HideLoadingSplash after a purchase.
	/// </summary>
	private int menuStatus;
	private int price;
	private int itemId;
	private Texture achievementImage;
	
	void Awake() {
		buttonClip=menu.buttonClip;
		// Tablets get a window 50 pixels taller; both sizes keep 40-pixel side margins.
		if (PlayerController.isTablet())
			windowRect=new Rect(40, 80, Screen.width-80, Screen.height-140);
		else
			windowRect=new Rect(40, 80, Screen.width-80, Screen.height-190);
	} // end Awake
	
	public void showWindowBuy(int price, int itemId) {
		this.price=price;
		this.itemId=itemId;
		showWindow(5);
	} // end showWindowBuy
	
	/// <summary>
	/// Use this instead of setting status directly so the prior menu code is saved. Calling it
	/// while a dialog is already open saves 14 in its place.
	/// </summary>
	public void showWindow(int status) {
		menuStatus=menu.menuStatusCode;
		menu.menuStatusCode=14;
		this.status=status;
		enabled=true;
		// Achievement dialogs start their icon download at once; the window shows with no image
		// until it arrives.
		if (status==4) {
			StartCoroutine("LoadAchievementImage");
		}
	}
	
	/// <summary>
	/// Clears the old icon first so the next achievement does not show the previous image while
	/// loading.
	/// </summary>
	private IEnumerator LoadAchievementImage() {
		achievementImage=null;
		WWW www=new WWW(PlayerController.myProfile.achievementsVal[menu.newAchievementKey].iconVal);
		yield return www;
		achievementImage=www.texture;
	} // end LoadAchievementImage
	
	void OnGUI(){
		
		GUI.skin=skin;
	
		// Status 3 sets its text on every pass; the other cases draw from state stored earlier.
		switch(status) {
			case 0: RenderSinglePlayerBonus1Info();
					break;
			case 1: RenderSinglePlayerBonus2Info();
					break;
			case 2: RenderFacebookSinglePlayerRate();
					break;
			case 3:
					infoText="For registration used google account data";
					RenderInfo();
					break;
			case 4: RenderNewAchievements();  
			        break;
			case 5 : RenderBuy();
			        break;
	        default: break;
	    } // end switch
	} // end OnGUI

	private void RenderSinglePlayerBonus1Info() {
		// Each dialog has its own window id, 101 to 106, and is redrawn on every OnGUI pass, while
		// the Function methods lay out its contents.
		GUI.ModalWindow(101, windowRect, FunctionSinglePlayerBonus1Info, "Info");
	} // end RenderSinglePlayerBonuInfo
	
	private void FunctionSinglePlayerBonus1Info(int windowID) {
				
		GUILayout.Label (" ");
		GUILayout.Label (spinfo1, menu.centeredStyle);
		GUILayout.Label ("\n"+RocketConfigParams.singlePlayerBonusInfoVal, menu.centeredStyle);
		GUILayout.Label (" ", GUILayout.ExpandHeight (true));
		if(SoundExtension.Play(GUILayout.Button("Next"), buttonClip)) {
			// Next moves to the second page, whose OK sets menu status 21 and closes without
			// restoring the saved code.
			status=1;
		} // end if
	} // end FunctionSinglePlayerBonus1Info
	
	private void RenderSinglePlayerBonus2Info() {
		GUI.ModalWindow(102, windowRect, FunctionSinglePlayerBonus2Info, "Info");
	} // end RenderSinglePlayerBonu2Info
	
	private void FunctionSinglePlayerBonus2Info(int windowID) {
				
		GUILayout.Label (" ");
		GUILayout.Label (spinfo2, menu.centeredStyle);
		GUILayout.Label ("\nWhen other player connects to the game\n you get invitation in multiplayer mode!", menu.centeredStyle);
		GUILayout.Label (" ", GUILayout.ExpandHeight (true));
		if(SoundExtension.Play(GUILayout.Button("OK"), buttonClip)) {
			menu.menuStatusCode=21;
			enabled=false;
		} // end if
	} // end FunctionSinglePlayerBonus2Info
	
	private void RenderFacebookSinglePlayerRate() {
		GUI.ModalWindow(103, windowRect, FunctionFacebookSinglePlayerRate, "Your rating!!!");
	} // end RenderFacebookSinglePlayerRate
	
	private void FunctionFacebookSinglePlayerRate(int windowID) {
		
		GUILayout.FlexibleSpace();
		
		if(SoundExtension.Play(GUILayout.Button("Rating in Facebook"), buttonClip)) {
			// The rating link appends the security code plus four random characters as gameident.
			menu.OpenUrl(RocketConfigParams.socAppUrlVal+"?gameident="+PlayerController.securityCode+PlayerController.RandomString(4));
			enabled=false;
		} // end if
		
		if(SoundExtension.Play(GUILayout.Button("Back"), buttonClip)) {
			enabled=false;
		} // end if
		
		GUILayout.FlexibleSpace();
		
	} // end FunctionFacebookSinglePlayerRate
	
	private void RenderInfo() {
		GUI.ModalWindow(104, windowRect, FunctionInfo, "Info");
	} // end RenderInfo
	
	private void FunctionInfo(int windowID) {
		
		GUILayout.FlexibleSpace();
		
		GUILayout.Label (infoText);
	
		
		if(SoundExtension.Play(GUILayout.Button("OK"), buttonClip)) {
			menu.menuStatusCode=menuStatus;
			enabled=false;
		} // end if

		GUILayout.FlexibleSpace();
		
	} // end FunctionInfo
	
	private void RenderNewAchievements() {
		GUI.ModalWindow(105, windowRect, FunctionNewAchievements, "New achievements!");
	} // end RenderNewAchievements
	
	private void FunctionNewAchievements(int windowID) {
		
		GUILayout.Label (" ");
		GUILayout.Label (achievementImage, menu.centeredStyle);
		GUILayout.Label ("\n"+PlayerController.myProfile.achievementsVal[menu.newAchievementKey].nameVal+"\n"+PlayerController.myProfile.achievementsVal[menu.newAchievementKey].achdescriptionVal, menu.centeredStyle);
		GUILayout.Label (" ", GUILayout.ExpandHeight (true));
		
		if(SoundExtension.Play(GUILayout.Button("OK"), buttonClip)) {
			// Achievements run from newAchievementKey to the end of the profile's list: each OK
			// advances the key and reloads the icon, and the last OK restores the menu.
			if (menu.newAchievementKey+1==PlayerController.myProfile.achievementsVal.Length) {
				menu.menuStatusCode=menuStatus;
				enabled=false;
			}
			else {
				menu.newAchievementKey++;
				StartCoroutine("LoadAchievementImage");
			}	
			
		} // end if
	} // end FunctionNewAchievements
	
	
	
	private void RenderBuy() {
		GUI.ModalWindow(106, windowRect, FunctionBuy, "BUY");
	} // end RenderBuy
	
	private void FunctionBuy(int windowID) {
		
		GUILayout.FlexibleSpace();
		
		GUILayout.Label ("\nPrice "+price+ " coins", menu.blueCenteredStyle);
		
		// With enough coins, BUY sets status 6, shows the loading splash and starts the save
		// request with refreshMenu as callback. Otherwise Add coins hands off to the menu's coin
		// purchase.
		if (PlayerController.myProfile.coinsVal>=price) {
			if(SoundExtension.Play(GUILayout.Button("BUY"), buttonClip)) {
				status=6;
				menu.ShowLoadingSplash();
				Dispatcher dispatcher=new Dispatcher();
				dispatcher.wscHandler=refreshMenu;
				WSController wscontroller=(WSController)WSController.Instance;
				StartCoroutine(wscontroller.SavePurchasedItem(dispatcher, PlayerController.myProfile.name, PlayerController.securityCode, itemId, price));
			} // end if BUY
		} else  {
			if(SoundExtension.Play(GUILayout.Button("Add coins"), buttonClip)) {
				menu.menuStatusCode=menuStatus;
				menu.Buy("0");
				enabled=false;
			} // end if ADD_COINS
		}
		
		if(SoundExtension.Play(GUILayout.Button("Cancel"), buttonClip)) {
			menu.menuStatusCode=menuStatus;
			enabled=false;
		} // end if CANCEL
		
		GUILayout.FlexibleSpace();
		
	} // end FunctionBuy
	
	/// <summary>
	/// Runs when the purchase request finishes, whatever the result. On success the item is
	/// recorded and equipped by id range: 101 is the shield, 201 to 299 a gun and 301 to 399 a
	/// ship, so 250 becomes the gun.
	/// </summary>
	private void refreshMenu(bool result, string message, string data) {
		if (result) {
			
			// refresh local profile data
			
			PlayerController.myProfile.addPurchase(itemId);
			
			if (itemId==101)
				PlayerController.myProfile.shield=true;
			else if (200<itemId && itemId<300)
				PlayerController.myProfile.gunId=itemId;
			else if (300<itemId && itemId<400)
				PlayerController.myProfile.shipId=itemId;
			
			// Coins are deducted locally by the same stored price that was sent with the request.
			PlayerController.myProfile.coinsVal=PlayerController.myProfile.coinsVal-price;
			
			
			menu.warningWindowStatusCode=7;
			
			// The saved status picks which selection screen rebuilds: 6 the menu's own group, 19
			// guns and 20 upgrades.
			switch (menuStatus) {
				case 6  : menu.refreshGroup();
						  break;
				case 19 : menu.GetComponent<GunSelection>().refreshGroup();
						  break;
				case 20 : menu.GetComponent<UpgradesSelection>().refreshGroup();
						  break;
				default : break;
		    } // end switch
			
		} // end if result
		
		// Also runs on failure, so the splash is hidden and given the saved status either way.
		menu.HideLoadingSplash(menuStatus);
		
		enabled=false;
		
	} // end refreshMenu
	
} // end Window
