/*
 * Runs the menu as a state machine keyed by integer screen codes held in static state, so any
 * script can switch screens through static calls once Awake has copied the inspector references
 * into static fields. GoToMenu first records where the back action should return to in the
 * backStatus table, then SetRenderMenu swaps the MenuGUI.Render delegate and the per-frame
 * UpdateFunc for the chosen screen and shows or hides the banner. Loading screens (0, 1, 2) and
 * error screens (16, 17) bypass that path and set their own state and spinner. Unity's Update
 * calls the current UpdateFunc each frame and turns the escape key into GoToBack for screens
 * outside a fixed list. Most static properties forward reads and writes to
 * PlayerController.myProfile, RocketConfigParams and PhotonNetwork.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuManager : MonoBehaviour {
	//network controller
	public NetworkController networkController;
	public EnableScript enableScript;
	/// <summary>
	/// Static copies are filled in Awake so static methods can reach scene objects; they are null
	/// until Awake has run.
	/// </summary>
	private static NetworkController _networkController;
	public MusicController musicController;
	private static MusicController _musicController;
	private static EnableScript _enableScript;
	
	/// <summary>
	/// Set true by TrainingMode and false by StartBattle; CreateBattle branches on it.
	/// </summary>
	private static bool training = false;
	/// <summary>
	/// Maps a screen code to the screen code GoToBack returns to, with keys and values stored as
	/// boxed ints. Being static, it outlives this component across scene loads.
	/// </summary>
	private static Hashtable backStatus = new Hashtable();
	
	private delegate void UpdateBehavior();	
	/// <summary>
	/// Update calls this every frame without a null check, so it must be assigned before the first
	/// Update; Start does that through LoadingConfig.
	/// </summary>
	private static UpdateBehavior UpdateFunc;
	
	/// <summary>
	/// Current screen code; stays 0 until the first screen switch.
	/// </summary>
	private static int menuStatus;
	
	/// <summary>
	/// Achievement fields are filled by ShowNewAchevement or ShowTestAchevement just before screen
	/// 27 opens, and that screen reads them through the properties below.
	/// </summary>
	private static string achievementTitle;
	private static string achievementDescription;
	private static int achievementId;
	private static int achievementCoins;
	private static bool nextAchievementExist;
	private static int newAchievementIndex;
	
	//loading spinner
	public GameObject loadingSpinner;
	public GameObject loadingLabel;
	private static GameObject _loadingSpinner;	
	private static GameObject _loadingLabel;
	
	/// <summary>
	/// Set by ShowInfoWindow before it opens screen 37.
	/// </summary>
	private static string infoWindowTitle;
	private static Texture2D infoWindowImg;
	private static string infoWindowText;
	
	//top list
	public TopListManager topListManager;
	private static TopListManager _topListManager;
	
	//start battle
	public StartBattleManager startBattleManager;
	private static StartBattleManager _startBattleManager;
	
	//Properties
	
	private static string gameTitle = "BATTLEFIELD SPACE";
	/// <summary>
	/// Tracks whether the banner was last shown; starting at true means the first BannerShow makes
	/// no banner call.
	/// </summary>
	private static bool showBanner = true;
	
	public static MusicController musicControllerVal {
		get {return _musicController;}
	}
	
	public static NetworkController networkControllerVal {
		get {return _networkController;}
	}
	
	public static bool trainingVal {
		get {return training;}
	}
	
	public static int menuStatusVal {
		get {return menuStatus;}
	}
	
	public static string gameLevelE4Val {
		get {return "e4";}
	}
	
	public static string gameLevelE3Val {
		get {return "e3";}
	}
	
	public static string gameLevelE6Val {
		get {return "e6";}
	}
	
	public static string gameVersionVal {
		get {return "1.3.15";}
	}	
	
	public static string playerNameVal {
		get {return PlayerController.myProfile.name;}
	}
	
	/// <summary>
	/// Write-only companion to playerNameVal, kept as a separate property.
	/// </summary>
	public static string playerNameSet {
		set {PlayerController.myProfile.name = value;}
	}

	public static int playerRankVal {
		get {return PlayerController.myProfile.rank;}
	}
	
	public static string playerEmailVal {
		get {return PlayerController.myProfile.email;}
	}
	
	public static string playerEmailSet {
		set {PlayerController.myProfile.email = value;}
	}
	
	public static long playerFacebookIdVal {
		get {return PlayerController.myProfile.facebookId;}
	}
	
	public static long playerFacebookIdSet {
		set {PlayerController.myProfile.facebookId = value;}
	}
	
	public static int playerCoinsVal {
		get {return PlayerController.myProfile.coinsVal;}
	}
	
	public static int playerAvatarIdVal {
		get {return PlayerController.myProfile.avatarId;}
	}
		
	public static int playerAvatarIdSet {
		set {PlayerController.myProfile.avatarId = value;}
	}
	
	public static int playerWeaponIdVal {
		get {return PlayerController.myProfile.gunId;}
	}

	public static int playerWeaponIdSet {
		set {PlayerController.myProfile.gunId = value;}
	}
	
	public static int playerShipIdVal {
		get {return PlayerController.myProfile.shipId;}
	}
	
	public static int playerShipIdSet {
		set {PlayerController.myProfile.shipId = value;}
	}
	
	public static int playerExpointsVal {
		get {return PlayerController.myProfile.experiencePointsVal;}
	}
	
	public static string playerCountryCodeVal {
		get {return PlayerController.myProfile.countryCode;}
	}
	
	public static bool playerOnlineNotificationVal {
		// Any non-zero flag reads as true; the setter writes only 1 or 0.
		get { if (PlayerController.myProfile.notifyOnPlayersOnline == 0) return false; else return true;}
		set { if (value) PlayerController.myProfile.notifyOnPlayersOnline = 1; else  PlayerController.myProfile.notifyOnPlayersOnline = 0;}
	}
	
	//for current game
	public static int playerScoresVal {
		get {return PlayerController.myProfile.scoresVal;}
	}
	
	//for current game
	public static int playerProgressVal {
		get {return PlayerController.myProfile.progressVal;}
	}
	
	//for current game
	public static float playerAccuracyVal {
		get {return PlayerController.myProfile.accuracy;}
	}
	
	public static int[] playerPurchasesVal {
		get {return PlayerController.myProfile.purchased;}
	}
	
	public static int[] playerWaveLevelsVal {
		get {return PlayerController.levelProgress;}
	}
	
	public static bool playerAuthVal {
		get {return PlayerController.isAuth;}
	}
	
	public static string gameTitleVal {
		get {return gameTitle;}
	}
	
	public static int playersOnlineVal {
		// Subtracts one from Photon's player count and clamps at zero, so a count of 0 yields 0
		// rather than -1.
		get {if (PhotonNetwork.countOfPlayers - 1 < 0) return 0; else return PhotonNetwork.countOfPlayers - 1;}
	}
	
	public static int activeBattlesVal {
		get {return PhotonNetwork.countOfRooms;}
	}
		
	public static CloudRegionCode photonRegionVal {
		get {return PlayerController.myProfile.regionVal;}
	}
	
	public static bool musicOnVal {
		get {return _musicController.musicOnVal;}
		set {_musicController.musicOnVal = value;}
	}
	
	public static Hashtable regionsVal {
		get {return RocketConfigParams.regionsList;}
	}
	
	public static Hashtable countriesVal {
		get {return RocketConfigParams.countriesList;}
	}
	
	public static string singlePlayerBonusInfoVal {
		get {return RocketConfigParams.singlePlayerBonusInfoVal;}
	}
	
	/// <summary>
	/// Private; only ShowNewAchevement reads it.
	/// </summary>
	private static AchievementProfile[] playerAchievementsVal {
		get {return PlayerController.myProfile.achievementsVal;}
	}
		
	public static string achievementTitleVal {
		get {return achievementTitle;}
	}
	
	public static string achievementDescriptionVal {
		get {return achievementDescription;}
	}
	
	public static int achievementIdVal {
		get {return achievementId;}
	}
	
	public static int achievementCoinsVal {
		get {return achievementCoins;}
	}
	
	public static bool nextAchievementExistVal {
		get {return nextAchievementExist;}
	}
	
	public static int newAchievementIndexVal {
		get {return newAchievementIndex;}
	}
	
	public static int newAchievementIndexSet {
		set {newAchievementIndex = value;}
	}
	
	public static string siteUrlVal {
		get {return RocketConfigParams.siteUrlVal;}
	}
	
	public static string socAppUrlVal {
		get {return RocketConfigParams.socAppUrlVal;}
	}
	
	public static string googlePlayUrlVal {
		get {return RocketConfigParams.googlePlayUrlVal;}
	}
	
	public static int currentVersionVal {
		get {return 174;}
	}
	
	public static int pollIntervalVal {
		get {return RocketConfigParams.pollShowIntervalVal;}
	}
	
	public static int rateIntervalVal {
		get {return RocketConfigParams.rateLinkShowIntervalVal;}
	}
	
	public static string googlePlayNativeLinkVal {
		get {return RocketConfigParams.googlePlayNativeLinkVal;}
	}
	
	public static string infoWindowTitleVal {
		get {return infoWindowTitle;}
	}
	
	public static Texture2D infoWindowImgVal {
		get {return infoWindowImg;}
	}
		
	public static string infoWindowTextVal {
		get {return infoWindowText;}
	}
	
	public static void InitPlayerImages() {
		// Each image is cached under a key built from the same value, e.g. avatar 3 loads
		// ".../img/avatars/3.jpg" as "avatar3". The country code is lowercased in the URL, while
		// the key keeps its original case.
		ImageLoader.LoadImage(RocketConfigParams.siteUrlVal + "/img/avatars/" + playerAvatarIdVal + ".jpg", "avatar" + playerAvatarIdVal);
		ImageLoader.LoadImage(RocketConfigParams.siteUrlVal + "/img/ranks/" + playerRankVal + "m.png", "myRank" + playerRankVal);
		ImageLoader.LoadImage(RocketConfigParams.siteUrlVal + "/img/flags/64/" + playerCountryCodeVal.ToLower() + ".png", "country" + playerCountryCodeVal);
	}
	
	public static void GoToBack() {
		// Renders the stored target directly, so no new back entry is written. The current screen
		// must have an entry: a missing key yields null, which the int cast cannot unbox.
		SetRenderMenu((int)backStatus[menuStatus]);
	}

	//Update
	void Update() {
		if(Input.GetKeyDown("escape")) {
			// Escape is ignored here on loading (0-2), login (3, 4), selection (8-10), game over
			// (15), error (16, 17), 30 and 32.
			if (menuStatus != 1 && menuStatus != 0 && menuStatus != 2 && menuStatus != 17 && menuStatus != 16 && menuStatus != 30 && menuStatus != 8 && menuStatus != 9 && menuStatus != 10 && menuStatus != 32 && menuStatus != 15 && menuStatus != 4 && menuStatus != 3) {
				GoToBack();
			}
		}
		// Runs after the escape check, so if GoToBack switched screens this frame, the new
		// screen's update function is the one called.
		UpdateFunc();
	}
	
	/// <summary>
	/// Feeds the stored scroll position through GUIDrag each frame and also handles escape for list
	/// screens.
	/// </summary>
	private static void UpdateTopListScroll() {
		TopListGUI.scrollPosition0 = GUIDrag.Update(TopListGUI.scrollPosition0, 0);
		if (Input.GetKeyDown("escape")) {
			// On the game results screen, escape jumps to game mode selection instead of following
			// the back table.
			if (menuStatus == MENU_STATUSES.gameresults) {
				GoToMenu(MENU_STATUSES.battleSelectGameMode);
			} else {
				GoToBack();
			}
		}
	}
	
	private static void UpdateAwardsScroll() {
		AwardsGUI.scrollPosition0 = GUIDrag.Update(AwardsGUI.scrollPosition0, 0);
	}
	
	private static void UpdateScroll() {
		ScrollSelectGUI.scrollPosition0 = GUIDrag.Update(ScrollSelectGUI.scrollPosition0, 0);
	}
	
	/// <summary>
	/// No-op for screens without per-frame work; it keeps UpdateFunc non-null.
	/// </summary>
	private static void UpdateEmpty() {
	}
	
	/// <summary>
	/// Records ms -&gt; previousStatus as the back target only for normal screen-to-screen moves.
	/// Loading screens, modal screens (11, 12, 18, 20-26) and the listed pairs are left out so back
	/// skips them. Screen 5 never gets a new back target, which keeps its fixed 5 -&gt; 21 entry
	/// from Start.
	/// </summary>
	private static void SetMenuBackStatus(int ms, int previousStatus) {
		// Example: opening the shop (29) from the hangar (7) passes every clause and stores 29 ->
		// 7. Leaving the top list (14) for anything but 23 or 29 fails its clause, so the target
		// keeps whatever back entry it already had.
		if (
		previousStatus != ms
		&& previousStatus != 1 && previousStatus != 0 && previousStatus != 2 && previousStatus != 29
		&& (previousStatus != 33 || (previousStatus == 33 && ms == 14) || (previousStatus == 33 && ms == 34))
		&& (previousStatus != 13 || ms != 31)
		&& (previousStatus != 28 || ms != 8)
		&& (previousStatus != 28 || ms != 9)
		&& (previousStatus != 28 || ms != 8)
		&& (previousStatus != 28 || ms != 10)
		&& (previousStatus != 7 || ms != 5)
		&& (previousStatus != 8 || ms != 7)
		&& (previousStatus != 9 || ms != 7)
		&& (previousStatus != 10 || ms != 7)
		&& previousStatus != 11 && previousStatus != 12 && previousStatus != 18 && previousStatus != 20 && previousStatus != 22 && previousStatus != 23 && previousStatus != 24 && previousStatus != 25 && previousStatus != 26 && previousStatus != 21
		&& (previousStatus != 14 || (previousStatus == 14 && (ms == 23 || ms == 29)))
		&& (previousStatus != 34 || (previousStatus == 34 && (ms == 23 || ms == 29)))
	    && ms != 5
		) {
			// Inserts or overwrites, so each screen keeps only its most recent back target.
			if (!backStatus.ContainsKey(ms))
				backStatus.Add(ms, previousStatus);
			else
				backStatus[ms] = previousStatus;
		} else {
			// Leaving a loading screen reuses that loading screen's own back entry, so back skips
			// the loading step. Example: hangar 7 -> Loading() stores 1 -> 7; a later GoToMenu(14)
			// recurses as SetMenuBackStatus(14, 7) and stores 14 -> 7.
			if (previousStatus == 1 || previousStatus == 0 || previousStatus == 2) {
				if (previousStatus != ms) {
					// object.Equals compares the boxed value and gives false for a missing key. A
					// load entered from screen 30 that ends on game over (15) takes over no back
					// entry. Loading never stores 0-2 as a value, so recursion through these
					// entries stops after one step.
					if (!object.Equals(backStatus[previousStatus], 30) || ms != 15) {
						if (backStatus.ContainsKey(previousStatus)) 
							SetMenuBackStatus(ms, (int)backStatus[previousStatus]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the spinner and sets menuStatus before anything else, even when the screen is not
	/// redrawn.
	/// </summary>
	private static void SetRenderMenu(int ms) {
		_loadingSpinner.SetActive(false);
		_loadingLabel.SetActive(false);
		menuStatus = ms;
		// With a failed connection, menuStatus still changes, but the drawn screen and update
		// function stay as they were.
		if (_networkController.connectFailed) {
			return;
		}
		// Codes without a case, including 0-2, 16 and 17, leave Render and UpdateFunc unchanged.
		switch (menuStatus) {
		case 3: //login
			MenuGUI.Render = new RenderMenu(LoginGUI.RenderLogin);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 4:
			MenuGUI.Render = new RenderMenu(LoginGUI.RenderEnterName);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 5: //user menu
			MenuGUI.Render = new RenderMenu(StartGUI.Render);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 33:
			MenuGUI.Render = new RenderMenu(StartGUI.RenderTournamentsSelect);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 6: //settings menu
			MenuGUI.Render = new RenderMenu(SettingsGUI.Render);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 7: //hangar
			MenuGUI.Render = new RenderMenu(HangarGUI.Render);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 9: //ship & weapon selection
			MenuGUI.Render = new RenderMenu(SelectionGUI.Render);
			// Screen 9 uses the ship selection update, while 8 and 10 share the generic one.
			UpdateFunc = SelectionManager.UpdateShipSelection;
			BannerShow();
			break;
		case 8: //weapon selection
			MenuGUI.Render = new RenderMenu(SelectionGUI.Render);
			UpdateFunc = SelectionManager.UpdateSelection;
			BannerShow();
			break;
		case 10: //avatar selection
			MenuGUI.Render = new RenderMenu(SelectionGUI.RenderAvatar);
			UpdateFunc = SelectionManager.UpdateSelection;
			BannerShow();
			break;
		case 15: //game over
			// Only game over (15) and wave select (13) hide the banner; every other case shows it.
			BannerHide();
			MenuGUI.Render = new RenderMenu(TopListGUI.RenderGameOver);
			UpdateFunc = UpdateTopListScroll;
			break;
		case 14: //top list
			MenuGUI.Render = new RenderMenu(TopListGUI.Render);
			UpdateFunc = UpdateTopListScroll;
			BannerShow();
			break;
		case 34: //awards list
			MenuGUI.Render = new RenderMenu(AwardsGUI.Render);
			UpdateFunc = UpdateAwardsScroll;
			BannerShow();
			break;
		case 11: //region select
			// Selection is sized from the item count before its renderer is installed, e.g. the
			// number of entries in the regions table.
			ScrollSelectGUI.InitSelection(regionsVal.Count);
			MenuGUI.Render = new RenderMenu(ScrollSelectGUI.RenderRegionSelection);
			UpdateFunc = UpdateScroll;
			BannerShow();
			break;
		case 12: //country select
			ScrollSelectGUI.InitSelection(countriesVal.Count);
			MenuGUI.Render = new RenderMenu(ScrollSelectGUI.RenderCountrySelection);
			UpdateFunc = UpdateScroll;
			BannerShow();
			break;
		case 13: //wave level select
			BannerHide();
			ScrollSelectGUI.InitSelection(playerWaveLevelsVal.Length);
			MenuGUI.Render = new RenderMenu(ScrollSelectGUI.RenderWaveLevelSelection);
			UpdateFunc = UpdateScroll;
			break;
		case 21:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.RenderExit);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 18:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.RenderUpdate);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 19:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.RenderOldGame);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 20:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.LoginInfo);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 22:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.HighPing);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 23:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.BillingNotActive);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 24:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.PurchasesSynced);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 25:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.SinglePlayerBonus1Info);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 26:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.SinglePlayerBonus2Info);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 37:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.Info);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;				
		case 27:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.NewAchievements);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 28:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.Buy);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;			
		case 29: //shop
			MenuGUI.Render = new RenderMenu(ShopGUI.Render);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 30: //create game battle rooms
			// StartBattleGUI is initialised before its renderer takes over; per-frame work moves
			// to StartBattleManager's own method.
			StartBattleGUI.Init();
			MenuGUI.Render = new RenderMenu(StartBattleGUI.Render);
			UpdateFunc = StartBattleManager.UpdateFunc;
			BannerShow();
			break;
		case 31: //create game training rooms
			MenuGUI.Render = new RenderMenu(StartGUI.RenderLevelSelect);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 32:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.RenderNoAndriodAccountAlert);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 35:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.NewRank);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;
		case 36:
			MenuGUI.Render = new RenderMenu(ModalWindowGUI.LostRank);
			UpdateFunc = UpdateEmpty;
			BannerShow();
			break;			
		}
	}
	
	/// <summary>
	/// Order matters: the back entry is computed from menuStatus before SetRenderMenu overwrites
	/// it.
	/// </summary>
	public static void GoToMenu(int ms) {		
		SetMenuBackStatus(ms, menuStatus);
		SetRenderMenu(ms);
	}	
	
	public static void ErrorWS() {
		Error(16);
	}
	
	public static void ErrorPhoton() {
		Error(17);
	}
	
	/// <summary>
	/// Records no back entry and leaves the banner alone; the spinner is hidden.
	/// </summary>
	private static void Error(int ms) {			
		menuStatus = ms;
		switch (menuStatus) {
			case 17:
				MenuGUI.Render = new RenderMenu(ErrorGUI.RenderPhotonConnectionError);
				UpdateFunc = UpdateEmpty;
				break;
			case 16:
				MenuGUI.Render = new RenderMenu(ErrorGUI.RenderWSInitError);
				UpdateFunc = UpdateEmpty;
				break;
		}	
		UpdateFunc = UpdateEmpty;
		_loadingSpinner.SetActive(false);
		_loadingLabel.SetActive(false);
	}
	
	public static void Loading() {
		Loading(1);
	}
	
	public static void LoadingConfig() {
		Loading(0);
	}
		
	public static void LoadingGameOver() {
		Loading(2);
	}
	
	/// <summary>
	/// Stores ms -&gt; current screen only when not already on a loading screen, so chained loads
	/// keep the original screen as the back target. Example: from screen 5, Loading() stores 1
	/// -&gt; 5, and a following LoadingGameOver() stores 2 -&gt; 1? No: 1 is a loading screen, so
	/// key 2 keeps its earlier value.
	/// </summary>
	private static void Loading(int ms) {
		if (menuStatus != 0 && menuStatus != 1 && menuStatus != 2) {
			if (!backStatus.ContainsKey(ms))
				backStatus.Add(ms, menuStatus);
			else
				backStatus[ms] = menuStatus;
		}
		menuStatus = ms;
		switch (menuStatus) {
		case 0:
			MenuGUI.Render = new RenderMenu(MenuGUI.RenderLoadingConfig);
			break;
		case 1:
			MenuGUI.Render = new RenderMenu(MenuGUI.RenderLoading);
			break;
		case 2:
			MenuGUI.Render = new RenderMenu(MenuGUI.RenderLoadingGameOver);
			break;
		}
		UpdateFunc = UpdateEmpty;
		// Loading screens are the only ones that turn the spinner on; SetRenderMenu and Error turn
		// it off.
		_loadingSpinner.SetActive(true);
		_loadingLabel.SetActive(true);
	}	
	
	public static void ShowSpinner() {
		_loadingSpinner.SetActive(true);
		_loadingLabel.SetActive(true);
	}
	
	public static void HideSpinner() {
		_loadingSpinner.SetActive(false);
		_loadingLabel.SetActive(false);
	}
	
	public static StartBattleManager startBattleManagerVal {
		get {return _startBattleManager;}
	}
	
	//init
	void Awake() {
		// Must run before any static call that touches these fields; Unity runs Awake before
		// Start.
		_networkController = networkController;
		_enableScript = enableScript;
		_musicController = musicController;
		_topListManager = topListManager;
		_startBattleManager = startBattleManager;
		_loadingLabel = loadingLabel;
		_loadingSpinner = loadingSpinner;
	}
	
	//init
	void Start() {
		// Seeds the pair 5 <-> 21, so back from the user menu opens the exit prompt and back from
		// the prompt returns to 5. The ContainsKey checks matter because Hashtable.Add throws on a
		// duplicate key and the static table survives scene reloads.
		if (!backStatus.ContainsKey(5)) {
			backStatus.Add(5, 21);
		}
		if (!backStatus.ContainsKey(21)) {
			backStatus.Add(21, 5);
		}
		_musicController.playClip(_musicController.menu);
		
		// The first screen is config loading, which also assigns UpdateFunc before the first
		// Update.
		LoadingConfig();
	}
	
	public static void LoadTopList(string method) {
		// Switches to loading first, so the loading entry's back target is the screen the request
		// came from.
		Loading();
		TopListManager.ShowTopList(method);
	}
	
	public static void LoadAwardsList() {
		Loading();
		AwardsManager.Load();
	}
	
	public static void ToggleMusic() {
		// Turning music off both disables and stops playback; turning it on restarts the menu
		// clip.
		if (_musicController.musicOnVal) {
			_musicController.disableMusic();
			_musicController.stopPlay();
		} else {
			_musicController.enableMusic();
			_musicController.playClip(_musicController.menu);
		}
	}
	
	public static void ShowTestAchevement() {
		// Fills the achievement fields with fixed values for id 401 and opens the achievement
		// screen with no follow-up.
		ImageLoader.LoadImage(MenuManager.siteUrlVal + "/img/achievements/401.png", "achievements401");
		achievementTitle = "First enemy destroyed";
		achievementDescription = "You destroyed first enemy. Don't stop and improve your results!";
		achievementId = 401;
		achievementCoins = 10;
		nextAchievementExist = false;
		MenuManager.GoToMenu(27);
	}
	
	public static void ShowNewAchevement() {		
		// Reads the entry at newAchievementIndex, which callers set through newAchievementIndexSet
		// and which must be inside the array. With 3 achievements, index 2 sets
		// nextAchievementExist false and index 0 sets it true.
		ImageLoader.LoadImage(playerAchievementsVal[newAchievementIndex].iconVal, "achievements" + playerAchievementsVal[newAchievementIndex].idVal);
		achievementTitle = playerAchievementsVal[newAchievementIndex].nameVal;
		achievementDescription = playerAchievementsVal[newAchievementIndex].achdescriptionVal;
		achievementId = playerAchievementsVal[newAchievementIndex].idVal;
		achievementCoins = playerAchievementsVal[newAchievementIndex].awardcoinsVal;
		if (newAchievementIndex + 1 == playerAchievementsVal.Length) {
			nextAchievementExist = false;
		} else {
			nextAchievementExist = true;
		}
		MenuManager.GoToMenu(27);
	}
	
	public static void Exit() {
		_networkController.GameExit();
	}
	
	public static void ShowMyProfile() {
		// The player name is URL-escaped before it is appended as a query value.
		OpenUrl(RocketConfigParams.siteUrlVal + "/player.html?name=" + WWW.EscapeURL(MenuManager.playerNameVal));
	}
	
	public static void OpenUrl(string url) {
		Application.OpenURL(url);
	}
	
	public static void OpenGooglePlay() {
		OpenUrl(googlePlayUrlVal);
	}
	
	public static void StartBattle() {
		training = false;
		Loading();
		NetworkController.JoinRandomRoom();
	}
	
	public static void CreateBattle(string level) {
		// Outside training a network room is created. In training the expected room properties are
		// stored, the scene is initialised and wave select (13) opens. If the first wave level
		// entry is 0, bonus info (25) opens on top, storing 25 -> 13 so back returns to wave
		// select.
		if (!training) {
			Loading();
			NetworkController.CreateRoom(level);
		} else {
			ExitGames.Client.Photon.Hashtable expectedRoomProperties = new ExitGames.Client.Photon.Hashtable();
			expectedRoomProperties.Add("type", "all");
			expectedRoomProperties.Add("playerName", playerNameVal);
			expectedRoomProperties.Add("level", level);
			NetworkController.expectedCustomRoomProperties = expectedRoomProperties;
			_enableScript.initScene(level);
			GoToMenu(13);
			if (playerWaveLevelsVal[0] == 0) {
				MenuManager.GoToMenu(25);
			}			
		}
	}
	
	public static void TrainingMode() {
		// The flag is set before screen 31 opens, so a later CreateBattle takes the training
		// branch.
		training = true;
		GoToMenu(31);
	}
	
	public static void StartTraining(int waveNum) {
		_networkController.StartAliensGame(waveNum);
	}
	
	public static void SetPhotonRegion(CloudRegionCode regionCode) {
		// Saves the region under the "region" key, then reconnects. The override comes before
		// ConnectToBestCloudServer so the chosen region is used, and GoToBack then leaves the
		// selection screen.
		PlayerPrefs.SetInt("region", (int)regionCode);
		PhotonNetwork.Disconnect();	
		PhotonNetwork.OverrideBestCloudServer(regionCode);
		PhotonNetwork.ConnectToBestCloudServer(RocketConfigParams.actualVersionVal.ToString());
		MenuManager.GoToBack();
	}
	
	public static void SetPlayerCountry(string countryCode) {
		// Updates the profile locally, sends it with updatePlayerGameProfile, then leaves the
		// selection screen.
		PlayerController.myProfile.countryCode = countryCode;
		networkControllerVal.updatePlayerGameProfile();
		MenuManager.GoToBack();
	}
	
	public static void TogglePlayerNotification() {
		if (PlayerController.myProfile.notifyOnPlayersOnline == 0) {
			PlayerController.myProfile.notifyOnPlayersOnline = 1;
		} else {
			PlayerController.myProfile.notifyOnPlayersOnline = 0;
		}
		networkControllerVal.updatePlayerGameProfile();
	}
	
	public static void ReloadGame() {
		// Static state such as backStatus and menuStatus survives this reload.
		Application.LoadLevel(1);
	}		
	
	public static void BannerShow() {
		// Calls the banner only when its state changes, so the BannerShow on every screen switch
		// costs nothing when the banner is already visible.
		if (!showBanner) {
			showBanner = true;
			networkControllerVal.banner.bannerView.Show();
		}
	}
	
	public static void BannerHide() {
		if (showBanner) {
			showBanner = false;
			networkControllerVal.banner.bannerView.Hide();
		}
	}
	
	public static void InviteFriends() {
		FacebookController.InviteFriends();
	}
	
	public static void PublishAchievement(int id, string title, string description) {
		FacebookController.PublishAchievement(id, title, description);
	}
	
	public static void PublishItem(string imageUrl, string title, string description, string link) {
		FacebookController.PublishItem(imageUrl, title, description, link);
	}
	
	/// <summary>
	/// The fields must be set before GoToMenu, since screen 37 reads them through the info window
	/// properties.
	/// </summary>
	public static void ShowInfoWindow (Texture2D img, string title, string text) {
		infoWindowImg = img;
		infoWindowTitle = title;
		infoWindowText = text;
		GoToMenu(37);
	}	
}
