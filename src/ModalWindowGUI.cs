/*
 * Draws the menu's modal dialogs. Each public method draws a header, one GUI.ModalWindow and the
 * footer, and is meant to be assigned as MenuGUI's render delegate, while its private partner
 * draws the window body. Init computes one shared window rectangle and a centred label style, so
 * it needs MenuGUI's skin and the header and footer heights, which MenuGUI.Start sets up before
 * calling it. The bodies read state from MenuManager and other managers, and react to buttons by
 * calling MenuManager navigation, exit or URL methods. Each window passes its own id, 1 through
 * 15, to GUI.ModalWindow.
 */
using UnityEngine;

public class ModalWindowGUI : MonoBehaviour {
	/// <summary>
	/// The single rectangle that every dialog here is drawn into.
	/// </summary>
	static Rect windowRect;
	static GUIStyle yellowStyle;

	public static void Init()
	{
		// The x offset is a sixth of the width and the width is two thirds, so the window is
		// centred. Example: a screen width of 1200 gives x 200 and width 800, leaving 200 on each
		// side.
		windowRect = new Rect(
			ScreenManager.width / 3 / 2,
			HeaderGUI.headerHeightVal,
			ScreenManager.width * 2 / 3,
			ScreenManager.height - (HeaderGUI.headerHeightVal + FooterGUI.footerHeightVal)
		);

		// A copy of the skin's Label style, centred and coloured yellow, used only for the coin
		// reward line in WindowNewAchievements.
		yellowStyle = new GUIStyle(MenuGUI.skin.GetStyle("Label"));
		yellowStyle.alignment = TextAnchor.MiddleCenter;
		yellowStyle.normal.textColor = Color.yellow;
	}

	public static void RenderExit()
	{
		HeaderGUI.Render();
		
		// The ids passed to GUI.ModalWindow differ across this class, so Unity can tell the
		// windows apart between GUI events.
		GUI.ModalWindow(
			1,
			windowRect,
			WindowExit,
			"EXIT"
		);

		FooterGUI.Render();
	}

	private static void WindowExit(int id)
	{
		// The FlexibleSpace calls at the top and bottom of each body push its contents to the
		// vertical middle of the window.
		GUILayout.FlexibleSpace();

		GUILayout.Label("Are you sure to exit?");

		GUILayout.BeginHorizontal();

		if (GUILayout.Button("YES").Play(MenuGUI.bleep))
		{
			MenuManager.Exit();
		}

		if (GUILayout.Button("NO").Play(MenuGUI.bleep))
		{
			MenuManager.GoToBack();
		}

		GUILayout.EndHorizontal();

		// When gameExitCount has never been stored, the poll is offered on every visit, without
		// the interval or version check used in the branch below.
		if (PlayerPrefs.HasKey("gameExitCount"))
		{
			int gameExitCount = PlayerPrefs.GetInt("gameExitCount");

			// Example: with a rate interval of 5, counts 5, 10, 15 and so on show the rate button,
			// unless the "rate" key already holds the current version. PlayerPrefs.GetInt returns
			// 0 for a missing key.
			if (gameExitCount % MenuManager.rateIntervalVal == 0 && PlayerPrefs.GetInt("rate") != MenuManager.currentVersionVal)
			{
				// An empty label serves only as vertical spacing.
				GUILayout.Label("");
				
				if(GUILayout.Button(new GUIContent(" RATE IT", MenuGUI.gpIcoVal)).Play(MenuGUI.bleep))
				{
					// The current version is stored before the link opens, so the rate prompt
					// stays hidden until currentVersionVal changes.
					PlayerPrefs.SetInt("rate", MenuManager.currentVersionVal);
					MenuManager.OpenUrl(MenuManager.googlePlayNativeLinkVal);
				}
			}

			// The poll prompt follows the same rule as the rate prompt, with its own interval and
			// its own "poll" key.
			if (gameExitCount % MenuManager.pollIntervalVal == 0 && PlayerPrefs.GetInt("poll") != MenuManager.currentVersionVal)
			{
				GUILayout.Label("");
				GUILayout.Label("Please, answer some questions for make our game better!");

				if(GUILayout.Button("BFS GAME POLL").Play(MenuGUI.bleep))
				{
					PlayerPrefs.SetInt("poll", MenuManager.currentVersionVal);
					// The poll link is the site URL plus "/poll.html?name=" followed by the raw
					// player name.
					MenuManager.OpenUrl(MenuManager.siteUrlVal + "/poll.html?name=" + MenuManager.playerNameVal);
				}
			}
		}
		else
		{
			GUILayout.Label("");
			GUILayout.Label("Please, answer some questions for make our game better!");
			
			if(GUILayout.Button("BFS GAME POLL").Play(MenuGUI.bleep))
			{
				PlayerPrefs.SetInt("poll", MenuManager.currentVersionVal);
				MenuManager.OpenUrl(MenuManager.siteUrlVal + "/poll.html?name=" + MenuManager.playerNameVal);
			}
		}

		GUILayout.FlexibleSpace();
	}

	/// <summary>
	/// Shown with only the title header. Unlike RenderOldGame, its window lets the player skip the
	/// update.
	/// </summary>
	public static void RenderUpdate()
	{
		HeaderGUI.TitleRender();
		
		GUI.ModalWindow(
			2,
			windowRect,
			WindowUpdate,
			"Please update the game!"
		);
		
		FooterGUI.Render();
	}
	
	private static void WindowUpdate(int id)
	{
		GUILayout.FlexibleSpace();
		GUILayout.Label("All your game data and progress is safe\nIt will not be lost after update");
		GUILayout.Space(50);
		
		if (GUILayout.Button("UPDATE").Play(MenuGUI.bleep))
		{
			MenuManager.OpenGooglePlay();
		}

		// Skipping goes to battle mode selection if the player is already authorised, and to the
		// login screen otherwise.
		if (GUILayout.Button("SKIP").Play(MenuGUI.bleep))
		{
			if (MenuManager.playerAuthVal)
			{
				MenuManager.GoToMenu(MENU_STATUSES.battleSelectGameMode);
			}
			else
			{
				LoginManager.ShowLogin();
			}
		}
		
		GUILayout.FlexibleSpace();
	}
	
	public static void RenderOldGame()
	{
		HeaderGUI.TitleRender();

		GUI.ModalWindow(
			3,
			windowRect,
			WindowOldGame,
			"Please update the game!"
		);
		
		FooterGUI.Render();
	}
	
	private static void WindowOldGame(int id)
	{
		GUILayout.FlexibleSpace();
		GUILayout.Label("New major update is available!");
		GUILayout.Space(50);
		
		if (GUILayout.Button("UPDATE").Play(MenuGUI.bleep))
		{
			MenuManager.OpenGooglePlay();
		}
		
		// This window offers only update or exit; there is no way to continue into the game.
		if (GUILayout.Button("Exit").Play(MenuGUI.bleep))
		{
			MenuManager.Exit();
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void LoginInfo()
	{
		HeaderGUI.TitleRender();
		
		GUI.ModalWindow(
			4,
			windowRect,
			WindowLoginInfo,
			"Registration Info"
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowLoginInfo(int id)
	{
		GUILayout.FlexibleSpace();
		GUILayout.Label("For registration used google account data");
		GUILayout.Space(50);
		
		if (GUILayout.Button("OK").Play(MenuGUI.bleep))
		{
			MenuManager.GoToBack();
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void HighPing()
	{
		HeaderGUI.TitleRender();
		
		GUI.ModalWindow(
			5,
			windowRect,
			WindowHighPing,
			"Warning!"
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowHighPing(int id)
	{
		GUILayout.FlexibleSpace();
		
		GUILayout.Label("You have high ping:\n1. Check internet connection\n2. Close unnecessary running applications");
		
		GUILayout.Space(50);
		
		if (GUILayout.Button("OK").Play(MenuGUI.bleep))
		{
			// Confirming goes to battle mode selection rather than back to the previous menu.
			MenuManager.GoToMenu(MENU_STATUSES.battleSelectGameMode);
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void BillingNotActive()
	{
		HeaderGUI.TitleRender();
		
		GUI.ModalWindow(
			6,
			windowRect,
			WindowBillingNotActive,
			"Game shop"
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowBillingNotActive(int id)
	{
		GUILayout.FlexibleSpace();
		
		GUILayout.Label("You can buy it soon!");
		
		GUILayout.Space(50);
		
		if (GUILayout.Button("OK").Play(MenuGUI.bleep))
		{
			MenuManager.GoToBack();
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void PurchasesSynced()
	{
		HeaderGUI.TitleRender();
		
		GUI.ModalWindow(
			7,
			windowRect,
			WindowPurchasesSynced,
			"Purchases"
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowPurchasesSynced(int id)
	{
		GUILayout.FlexibleSpace();
		
		GUILayout.Label("Purchases were synchronized successfully!");
		
		GUILayout.Space(50);
		
		if (GUILayout.Button("OK").Play(MenuGUI.bleep))
		{
			MenuManager.GoToBack();
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void SinglePlayerBonus1Info()
	{
		HeaderGUI.Render();
		
		GUI.ModalWindow(
			8,
			windowRect,
			WindowSinglePlayerBonus1Info,
			"Info"
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowSinglePlayerBonus1Info(int id)
	{
		GUILayout.FlexibleSpace();
		
		// The first info screen shows a texture and text taken from MenuManager; Next moves on to
		// menu 26 instead of going back.
		GUILayout.Label(MenuGUI.spinfo1TextureVal);
		GUILayout.Label(MenuManager.singlePlayerBonusInfoVal);
		GUILayout.Space(50);
		
		if (GUILayout.Button("Next").Play(MenuGUI.bleep))
		{
			MenuManager.GoToMenu(26);
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void SinglePlayerBonus2Info()
	{
		HeaderGUI.Render();
		
		GUI.ModalWindow(
			9,
			windowRect,
			WindowSinglePlayerBonus2Info,
			"Info"
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowSinglePlayerBonus2Info(int id)
	{
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(MenuGUI.spinfo2TextureVal);
		GUILayout.Label("\nWhen other player connects to the game\n you get invitation in multiplayer mode!");
		GUILayout.Space(50);
		
		if (GUILayout.Button("OK").Play(MenuGUI.bleep))
		{
			// The second info screen ends by going to menu 13.
			MenuManager.GoToMenu(13);
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void NewAchievements()
	{
		HeaderGUI.Render();
		
		GUI.ModalWindow(
			10,
			windowRect,
			WindowNewAchievements,
			"New achievement!"
			);
		
		FooterGUI.Render();
	}

	private static void WindowNewAchievements(int id)
	{
		GUILayout.FlexibleSpace();
		
		// The texture key is "achievements" followed by the achievement id, so id 3 reads
		// "achievements3". The entry is cast to Texture2D.
		GUILayout.Label((Texture2D)ImageLoader.textures["achievements" + MenuManager.achievementIdVal]);
		GUILayout.Label(MenuManager.achievementTitleVal, MenuGUI.hilightStyleVal);
		GUILayout.Label(MenuManager.achievementDescriptionVal);
		GUILayout.Label("+" + MenuManager.achievementCoinsVal + " COINS", yellowStyle); 

		GUILayout.Space(10);
		
		if (GUILayout.Button(
			new GUIContent(" Publish", MenuGUI.facebookIcoVal)
			).Play(MenuGUI.bleep))
		{
			// The click is recorded before the publish call, so it is counted even if publishing
			// does not complete.
			NavigationStatistics.Click("fbShareAcheivement");

			MenuManager.PublishAchievement(
				MenuManager.achievementIdVal,
				MenuManager.achievementTitleVal,
				MenuManager.achievementDescriptionVal
				);
		}
		
		if (GUILayout.Button("OK").Play(MenuGUI.bleep))
		{
			// When another achievement is waiting, the index is raised by one before
			// ShowNewAchevement runs, so that call sees the next entry. Example: index 0 becomes
			// 1.
			if (MenuManager.nextAchievementExistVal)
			{
				MenuManager.GoToBack();
				MenuManager.newAchievementIndexSet = MenuManager.newAchievementIndexVal + 1;
				MenuManager.ShowNewAchevement();
			}
			else
			{
				MenuManager.GoToBack();
			}
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void Buy()
	{
		HeaderGUI.Render();
		
		GUI.ModalWindow(
			11,
			windowRect,
			WindowBuy,
			"BUY"
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowBuy(int id)
	{
		GUILayout.FlexibleSpace();

		// The price shown and the affordability check below both read the currently selected item.
		GUILayout.Label("Price " + SelectionManager.selectedItemVal.priceVal + " coins");

		GUILayout.Space(50);
		
		// Example: with a price of 500, 300 coins shows "Add coins" and 500 coins shows "BUY",
		// since equality counts as affordable.
		if (MenuManager.playerCoinsVal >= SelectionManager.selectedItemVal.priceVal)
		{
			if (GUILayout.Button("BUY").Play(MenuGUI.bleep))
			{
				// The loading screen is shown before the network purchase request is sent.
				MenuManager.Loading();
				MenuManager.networkControllerVal.Buy();
			}
		}
		else
		{
			if (GUILayout.Button("Add coins").Play(MenuGUI.bleep))
			{
				ShopManager.ShopMenu();
			}
		}

		if (GUILayout.Button("Cancel").Play(MenuGUI.bleep))
		{
			MenuManager.GoToBack();
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void RenderNoAndriodAccountAlert()
	{
		HeaderGUI.TitleRender();

		GUI.ModalWindow(
			12,
			windowRect,
			WindowNoAndriodAccountAlert,
			"WARNING!"
			);

		FooterGUI.Render();
	}
	
	private static void WindowNoAndriodAccountAlert(int id)
	{
		GUILayout.FlexibleSpace();
		
		GUILayout.Label("Please activate you android account for register!");

		GUILayout.Space(50);

		if (GUILayout.Button("Exit").Play(MenuGUI.bleep))
		{
			MenuManager.Exit();
		}
		
		GUILayout.FlexibleSpace();
	}

	public static void NewRank()
	{
		HeaderGUI.Render();

		GUI.ModalWindow(
			13,
			windowRect,
			WindowNewRank,
			"New rank"
			);

		FooterGUI.Render();
	}

	private static void WindowNewRank(int id)
	{
		GUILayout.FlexibleSpace();

		// The rank image key is "myRank" followed by the rank, so rank 4 reads "myRank4".
		GUILayout.Label((Texture2D)ImageLoader.textures["myRank" + MenuManager.playerRankVal]);
		GUILayout.Label("Rank " + MenuManager.playerRankVal, MenuGUI.hilightStyleVal);
		GUILayout.Label("New ships and weapon is available in hangar!");
		GUILayout.Space(10);

		// This returns from the dialog first and then opens menu 7, after recording a hangar
		// visit.
		if (GUILayout.Button("Battleship hangar").Play(MenuGUI.bleep))
		{
			MenuManager.GoToBack();

			NavigationStatistics.Click("numOfHangarVisits");
			MenuManager.GoToMenu(7);
		}

		if(GUILayout.Button("Back").Play(MenuGUI.bleep)) 
		{
			MenuManager.GoToBack();
		}

		GUILayout.FlexibleSpace();
	}

	public static void LostRank()
	{
		HeaderGUI.Render();
		
		GUI.ModalWindow(
			14,
			windowRect,
			WindowLostRank,
			"Lost rank"
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowLostRank(int id)
	{
		GUILayout.FlexibleSpace();

		// The score line appends TopListManager's difference label in brackets after the player's
		// scores.
		GUILayout.Label("Scores: " + MenuManager.playerScoresVal + " (" + TopListManager.scoresDiffLabelVal + ")");
		GUILayout.Label("Rank " + MenuManager.playerRankVal, MenuGUI.hilightStyleVal);
		GUILayout.Label("Try to buy more powerful ship or weapon for best battle results!");
		GUILayout.Space(10);
		
		// Each exit button here calls GoToBack first; the first two then record a statistic and
		// open the shop or the hangar.
		if (GUILayout.Button("Get coins").Play(MenuGUI.bleep))
		{
			MenuManager.GoToBack();

			NavigationStatistics.Click("numOfCoinsButtonPress");
			ShopManager.ShopMenu();
		}

		if (GUILayout.Button("Battleship hangar").Play(MenuGUI.bleep))
		{
			MenuManager.GoToBack();

			NavigationStatistics.Click("numOfHangarVisits");
			MenuManager.GoToMenu(7);
		}
		
		if(GUILayout.Button("Back").Play(MenuGUI.bleep)) 
		{
			MenuManager.GoToBack();
		}

		GUILayout.FlexibleSpace();
	}

	// info
	public static void Info()
	{
		HeaderGUI.Render();
		
		// The title, image and text of this generic dialog all come from MenuManager, so callers
		// set those values before showing it.
		GUI.ModalWindow(
			15,
			windowRect,
			WindowInfo,
			MenuManager.infoWindowTitleVal
			);
		
		FooterGUI.Render();
	}
	
	private static void WindowInfo(int id)
	{
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(MenuManager.infoWindowImgVal);
		GUILayout.Label(MenuManager.infoWindowTextVal);

		GUILayout.Space(10);
		
		if(GUILayout.Button("OK").Play(MenuGUI.bleep)) 
		{
			MenuManager.GoToBack();
		}
		
		GUILayout.FlexibleSpace();
	}
}
