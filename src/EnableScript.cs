/*
 * Switches the scene between the main menu and a battle by turning menu objects, cameras and
 * in-battle controls on and off. initScene has to run before startGame or OfflineStartGame,
 * because it creates the level edges and space objects whose renderers and stars startBattle turns
 * on. endGame undoes that work and destroys objects left from the match. It picks win or lose
 * music from the mode and outcome, sends usage statistics, and five seconds later asks the web
 * service for the updated profile. initUpdatedProfile then chooses the result screens, using the
 * gameMode field that endGame set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/*
 * Main script of the menu. Implements button functions (start game, end game)
 * and switches between the menu and the battle.
 */
public class EnableScript : Photon.MonoBehaviour 
{

	#region Vars
	
	// menu background music
	public MusicController musicController;

	public GameObject game;
	public GameObject mainMenu;
	
	public GameObject fireButton;
	public GameObject radar;
	public GameObject joystick;
	public GameObject background;
	public GameObject gui;
	public GameObject shieldPanel;
	public GameObject shieldButton;
	public GameObject energyReloadButton;
		
	public GameObject stars;
	
	// debug
	public bool debugConsole = false;
	
	// links
	public MainMenu mainMenuComponent;
	
	private NetworkController networkController;

	public GameObject mainCamera;
	public GameObject bgCamera;
	public GameObject starsCamera;

	public GameObject worldEdges;
	public GameObject worldEdgesE3;
	public GameObject worldEdgesE6;
	
	public bool battleStarted = false;
	
	public GameManager gameManager;
	public AliensWaves aliensWaves;
	
	private GameObject levelEdges;

	public GameObject menuGUI;
	
	private Dispatcher dispatcher;
	
	#endregion
	
	#region space
	private GameObject space;
	public GameObject[] spaces;
	#endregion
	
	#region GameModes

	/// <summary>
	/// Written only by the endGame overloads and read in initUpdatedProfile after the delayed
	/// refresh, so it describes the match that just ended.
	/// </summary>
	private int gameMode;

	#endregion GameModes

	/// <summary>
	/// In offline mode this separates plain single-player (menu music, loading screen, menu 13)
	/// from AI matches, which use winFlag and the game-over screen.
	/// </summary>
	public bool gameWithAIFlag;
	
	/// <summary>
	/// Read only in the offline AI branch of endGame. If endGame is called without
	/// endGameWithWinFlag, it keeps the value from the previous match.
	/// </summary>
	private bool winFlag;


	/// <summary>
	/// Sets the starting state: menu and background visible, game, radar, fire button, joystick and
	/// HUD hidden.
	/// </summary>
	private void Awake()
	{
		Application.targetFrameRate = 60;
		
		
		networkController = GetComponent<NetworkController>();
		
		game.active = false;
		
		mainMenu.active = true;
		menuGUI.SetActive(true);
		fireButton.active = false;
		radar.active = false;
		
		joystick.SetActiveRecursively(false);
		gui.SetActiveRecursively(false);
		
		background.active = true;
		
		GameObject joyRing = joystick.transform.Find("JoyRing").gameObject;
		
		// resize layout by screen width
		if (Screen.width <= 480)
		{
			// On screens 480 pixels wide or narrower, x, y, width and height are all divided by
			// 1.6. For example, an inset at x=160 with width 128 becomes x=100 with width 80. The
			// joystick position and its JoyRing child are scaled the same way so they stay lined
			// up.
			fireButton.guiTexture.pixelInset = new Rect(fireButton.guiTexture.pixelInset.x / 1.6f ,fireButton.guiTexture.pixelInset.y / 1.6f,
							fireButton.guiTexture.pixelInset.width / 1.6f, fireButton.guiTexture.pixelInset.height / 1.6f);
		
			joystick.guiTexture.pixelInset = new Rect(joystick.guiTexture.pixelInset.x / 1.6f, joystick.guiTexture.pixelInset.y / 1.6f,
							joystick.guiTexture.pixelInset.width / 1.6f, joystick.guiTexture.pixelInset.height / 1.6f);
		
			// moving joystick
			joystick.GetComponent<Joystick>().position = new Vector2(joystick.GetComponent<Joystick>().position.x / 1.6f,
					joystick.GetComponent<Joystick>().position.y / 1.6f);
		
			// joystick ring
			joyRing.guiTexture.pixelInset = new Rect(joyRing.guiTexture.pixelInset.x / 1.6f, joyRing.guiTexture.pixelInset.y / 1.6f,
																					joyRing.guiTexture.pixelInset.width / 1.6f, joyRing.guiTexture.pixelInset.height / 1.6f);
		}
	}
	
	/// <summary>
	/// Runs as a coroutine. The emitter of the stars object found by initScene is enabled for two
	/// seconds and then disabled.
	/// </summary>
	private IEnumerator StarsShow()
	{
		stars.active = true;
		stars.particleEmitter.enabled = true;
		yield return new WaitForSeconds(2.0f);
		stars.particleEmitter.enabled = false;
	}
	
	private void StarsHide()
	{
		stars.active = false;
	}
	
	/// <summary>
	/// Shared by online and offline starts. It uses levelEdges and space, so initScene must have
	/// created them for this match; endGame destroys space.
	/// </summary>
	private void startBattle()
	{
		Renderer[] levelRenderers = levelEdges.GetComponentsInChildren<Renderer>();
		foreach (Renderer levelRenderer in levelRenderers)
		{
			levelRenderer.enabled = true;
		}

		space.SetActive(true);

		StartCoroutine(StarsShow());
		
		bgCamera.SetActive(false);
		starsCamera.SetActive(false);
		
		radar.active = true;
		joystick.SetActiveRecursively(true);
		gui.SetActiveRecursively(true);
		
		fireButton.active = true;
		
		background.active = false;
		// The banner view is hidden during battle.
		networkController.banner.bannerView.Hide();
		
		// The shield and energy-reload buttons appear only when the profile has those items.
		// endGame hides both buttons again.
		if (PlayerController.myProfile.shield)
		{
			shieldButton.active = true;
		}

		if (PlayerController.myProfile.energyReloaderVal)
		{
			energyReloadButton.active = true;
		}

		if (!PlayerController.myProfile.shield)
		{
			shieldPanel.active = false;
		}
		
		// Kill and accuracy counters start at zero for each match.
		PlayerController.myProfile.killed = 0;
		PlayerController.myProfile.accuracy = 0;
		
		game.active = true;
		mainMenu.active = false;
		menuGUI.SetActive(false);
		
		battleStarted = true;

		// Start time that TechStat.gameTime() later reports in endGame's usage statistics.
		TechStat.setGameStartTime();

	}
	
	/// <summary>
	/// Both offline flags are cleared before startBattle, so the profile checks and later endGame
	/// branches see online mode. The ship spawns after the HUD is active.
	/// </summary>
	public void startGame()
	{	
		PlayerController.offlineMode = false;
		gameManager.isOfflineMode = false;

		startBattle();
		gameManager.SpawnShip();
	}
	
	public void OfflineStartGame()
	{
		PlayerController.offlineMode = true;
		gameManager.isOfflineMode = true;
		// Offline play is always waves mode, so endGame will clear Alien objects and disable
		// aliensWaves.
		gameManager.gameMode = GAME_MODE_WAVES;

		startBattle();
		gameManager.OfflineSpawnShip();
	}
	
	// Multiplayer
	public void endGame(bool joinToRoom){
		
		// Ends the current match and right away looks for a new random room whose "type" property
		// is "all", with room size capped at maxNumPlayersInGameVal. gameMode is forced to
		// multiplayer after endGame has set it.
		mainMenuComponent.HideLoadingSplash();

		endGame();

		gameMode = GAME_MODE_MULTIPLAYER;
		
		mainMenuComponent.playWithFriendsMode = false;

		mainMenuComponent.menuStatusCode = 8;
		
		ExitGames.Client.Photon.Hashtable customRoomProperties = new ExitGames.Client.Photon.Hashtable();
		customRoomProperties.Add("type", "all");
		NetworkController.expectedCustomRoomProperties = customRoomProperties;
		
		
		PhotonNetwork.JoinRandomRoom( NetworkController.expectedCustomRoomProperties, RocketConfigParams.maxNumPlayersInGameVal);
	}
	
	//Single player
	public void endGameWithWinFlag(bool win)
	{
		winFlag = win;		
		endGame();
	}
	
	public void endGame()
	{	

		// Destroys the object named FragmentRoot, if one is found.
		Destroy(GameObject.Find("FragmentRoot"));

		Renderer[] levelRenderers = levelEdges.GetComponentsInChildren<Renderer>();
		foreach (Renderer levelRenderer in levelRenderers)
		{
			levelRenderer.enabled = false;
		}

		StarsHide();
		// The space instance is destroyed, so initScene must build a new one before the next
		// battle.
		Destroy(space);
		
		mainCamera.camera.clearFlags = CameraClearFlags.Depth;
		bgCamera.SetActive(true);
		starsCamera.SetActive(true);
		
		radar.active = false;

		// Music and playerWinSet: offline without AI always counts as no win. Offline with AI
		// follows winFlag. Online counts as a win only when the room holds a single player.
		if (gameManager.isOfflineMode)
		{
			if (!gameWithAIFlag)
			{
				musicController.playClip(musicController.menu);

				TopListManager.playerWinSet = false;
			}
			else
			{
				if (winFlag)
				{
					musicController.playClip(musicController.win);

					TopListManager.playerWinSet = true;
				}
				else
				{
					musicController.playClip(musicController.gameover);

					TopListManager.playerWinSet = false;
				}
			}
		}
		else
		{
			if (PhotonNetwork.room.playerCount == 1)
			{
				musicController.playClip(musicController.win);

				TopListManager.playerWinSet = true;
			}
			else
			{
				musicController.playClip(musicController.gameover);

				TopListManager.playerWinSet = false;
			}
		}
		
		if (!gameManager.isOfflineMode)
		{
			// Online cleanup goes through Photon, removing this player's networked objects and
			// buffered RPCs. Offline cleanup destroys tagged objects locally.
			PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
			PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
		}
		else
		{
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject player in players)
			{
				Destroy(player);
			}
			
			GameObject[] bonuses = GameObject.FindGameObjectsWithTag("Bonus");
			foreach (GameObject bonus in bonuses)
			{
				Destroy(bonus);
			}
			
			if (gameManager.gameMode == GAME_MODE_WAVES)
			{
				GameObject[] aliens = GameObject.FindGameObjectsWithTag("Alien");
				foreach (GameObject alien in aliens)
				{
					Destroy(alien);
				}
				
				aliensWaves.enabled = false;
			}

			if (gameWithAIFlag)
			{
				AIGenerator.ResetAIListForGame();
			}
		}
		
		GameObject[] explosions = GameObject.FindGameObjectsWithTag("Explosion");
		foreach (GameObject explosion in explosions)
		{
			Destroy(explosion);
		}
		
		if (gameManager.isOfflineMode)
		{
			gameMode = GAME_MODE_SINGLEPLAYER;
		}
		else
		{
			PhotonNetwork.LeaveRoom();
			gameMode = GAME_MODE_MULTIPLAYER;
		}

		// Statistics report an offline match against AI as multiplayer. For example, gameMode 2
		// with gameWithAIFlag set is sent as 1.
		int gameModeForUsageStatistics = gameMode;

		if (gameMode == GAME_MODE_SINGLEPLAYER && gameWithAIFlag)
		{
			gameModeForUsageStatistics = GAME_MODE_MULTIPLAYER;
		}

		game.active = false;
		mainMenu.active = true;

		// Only plain single-player shows the menu loading screen. AI and online matches show the
		// game-over loading screen.
		if (gameManager.isOfflineMode)
		{
			if (!gameWithAIFlag)
			{
				MenuManager.Loading();
			}
			else
			{
				TopListManager.LoadingGameOver();
			}
		}
		else
		{
			TopListManager.LoadingGameOver();
		}
		
		menuGUI.SetActive(true);
		background.active = true;
		
		fireButton.active = false;
		
		joystick.SetActiveRecursively(false);
		gui.SetActiveRecursively(false);
		
		shieldButton.active = false;
		energyReloadButton.active = false;
		
		battleStarted = false;
			
		
		// Puts the main camera back at (0, 70, 0) for the menu.
		mainCamera.transform.position = new Vector3(0f, 70f, 0f);

		new WSInvoker().saveGameUsageStatistics(PlayerController.myProfile.name, PlayerController.securityCode, PlayerPrefs.GetString("appId"),
			TechStat.gameTime(), UsageStatistics.averExecTime, UsageStatistics.maxCallTimeVal, UsageStatistics.minCallTimeVal,
			TechStat.avgPingVal, TechStat.maxPingVal, TechStat.minPingVal,
			TechStat.avgFpsVal, TechStat.maxFpsVal, TechStat.minFpsVal, gameModeForUsageStatistics);

		// Invoke finds the method by its name string, so renaming RefreshPlayerProfile stops the
		// refresh.
		Invoke("RefreshPlayerProfile", 5);
	}

	/// <summary>
	/// Ends the match, opens menu 22, and reports the average ping and FPS to the web service as a
	/// remote exception.
	/// </summary>
	public void breakGame()
	{
		endGame();
		MenuManager.GoToMenu(22);
		new WSInvoker().logRemoteException("Break game! avgPingVal:"+TechStat.avgPingVal+" TechStat.avgFpsVal:"+TechStat.avgFpsVal);
		Debug.Log("breakGame");
	}
	
	private void RefreshPlayerProfile()
	{
		Dispatcher dispatcher = new Dispatcher();
		dispatcher.wscHandler = new WSCHandler(initUpdatedProfile);
		// initUpdatedProfile is called as the handler when the profile request finishes.
		StartCoroutine(WSController.Instance.GetPlayerGameProfile(dispatcher, PlayerController.myProfile.name));
	}
	
	
	/// <summary>
	/// Does nothing when result is false. The old rank, scores, experience and achievement count
	/// are passed to TopListManager before Init replaces the profile from xmlData.
	/// </summary>
	public void initUpdatedProfile(bool result, string message, string xmlData)
	{

		if (result)
		{
			int oldAchievementsCount;

			if (PlayerController.myProfile.achievementsVal != null)
			{
				oldAchievementsCount = PlayerController.myProfile.achievementsVal.Length;
			}
			else
			{
				oldAchievementsCount = 0;
			}

			TopListManager.SetPreviousPlayerResults(PlayerController.myProfile.rank, PlayerController.myProfile.scores, PlayerController.myProfile.experiencePointsVal, oldAchievementsCount);
			
			bool isProfileInited = PlayerController.myProfile.Init(xmlData);
			
			// Screens are shown only if the profile parsed and the menu is still active, so a
			// battle started during the five-second delay gets no pop-ups.
			if (isProfileInited && mainMenu.active) 
			{
				if (gameMode == GAME_MODE_SINGLEPLAYER)
				{
					if (!gameWithAIFlag)
					{
						MenuManager.GoToMenu(13);
					}
					else
					{
						TopListManager.ShowGameOver();
					}
				}
				else
				{
					TopListManager.ShowGameOver();
				}

				// The first new achievement index is the old count. For example, going from 3 to 5
				// achievements sets the index to 3.
				if (PlayerController.myProfile.achievementsVal != null && PlayerController.myProfile.achievementsVal.Length > oldAchievementsCount)
				{
					MenuManager.newAchievementIndexSet = oldAchievementsCount;
					MenuManager.ShowNewAchevement();
				}

				// A positive rank difference opens menu 35. A negative one, or zero player scores,
				// opens menu 36.
				if (TopListManager.rankDiffVal > 0)
				{
					MenuManager.GoToMenu(35);
				}
				else if (TopListManager.rankDiffVal < 0 || MenuManager.playerScoresVal == 0)
				{
					MenuManager.GoToMenu(36);
				}

				// The coins tip is shown only once, because the infoCoins key is saved the first
				// time.
				if (!PlayerPrefs.HasKey("infoCoins"))
				{
					PlayerPrefs.SetInt("infoCoins", 1);
					MenuManager.ShowInfoWindow(MenuGUI.coinsBigIcoVal, "Tournaments", "Win tournaments and earn coins for top positions!");
				}
			}
		}
 	}
	
	/// <summary>
	/// Builds the default level: the standard edges and the first space prefab. The previous edges
	/// are destroyed first.
	/// </summary>
	public void initScene()
	{
		Destroy(levelEdges);
		
		
		levelEdges = Instantiate(worldEdges) as GameObject;
	
		
		
		space = Instantiate(spaces[0]) as GameObject;
		stars = space.transform.FindChild("Stars").gameObject;
	}
	
	// level: e3, e4, e6, otherwise space
	public void initScene(string level)
	{
		Destroy(levelEdges);
		switch (level)
		{
			case "e3":
				levelEdges = Instantiate(worldEdgesE3) as GameObject;
				space = Instantiate(spaces[1]) as GameObject;
				break;
				
			case "e4":
				levelEdges = Instantiate(worldEdges) as GameObject;
				space = Instantiate(spaces[0]) as GameObject;
				break;
				
			case "e6":
				levelEdges = Instantiate(worldEdgesE6) as GameObject;
				space = Instantiate(spaces[2]) as GameObject;
				break;
				
			default: // space
				levelEdges = Instantiate(worldEdges) as GameObject;
				space = Instantiate(spaces[0]) as GameObject;
				break;
			
		}
		// stars is pointed at the new space's Stars child so StarsShow and StarsHide act on the
		// current level.
		stars = space.transform.FindChild("Stars").gameObject;
	}

	/// <summary>
	/// This string is compared with gameManager.gameMode. The two int constants go in the private
	/// gameMode field and into the statistics call.
	/// </summary>
	public const string GAME_MODE_WAVES = "waves";

	public const int GAME_MODE_MULTIPLAYER = 1;

	public const int GAME_MODE_SINGLEPLAYER = 2;
	
	private static Dictionary<string, int> eq;
}
