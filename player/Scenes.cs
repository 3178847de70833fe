// The scene files of the game, built in code: scene 0 (the logo) and scene 1 (menu and battle), with the
// names, tags and inspector references the scripts expect. Art is blank; numbers are plain choices.
using UnityEngine;

namespace Player {

public static class Scenes {
	/// <summary>
	/// Set on the first call, so any later PlayerConsole.Start in the same process reuses the
	/// prefabs and scene builders already handed to Engine instead of building them again.
	/// </summary>
	static bool registered;

	// Once per process: the prefabs and both scene builders.
	public static void Register() {
		if (registered) return;
		registered = true;
		// Must come before the scenes are registered and loaded, because BuildGame reads Prefabs
		// fields such as playerBlip, countdown and guns, which stay null until Build has run.
		Prefabs.Build();
		// Only the builders are registered here; each one runs later when Engine loads its scene,
		// starting with scene 0 from PlayerConsole.Start.
		Engine.RegisterScene(0, BuildLogo);
		Engine.RegisterScene(1, BuildGame);
	}

	static void BuildLogo() {
		Obj("logo").AddComponent<logo>().logoImage = Art.Tex("logo");
	}

	static void BuildGame() {
		// cameras and menu background
		var mainCamera = Obj("Main Camera");
		mainCamera.AddComponent<Camera>();
		// The same object is passed on as mainCamera to SelectionManager, GameManager and
		// EnableScript.
		mainCamera.transform.position = new Vector3(0, 70, 0);
		var bgCamera = Obj("BgCamera");
		bgCamera.AddComponent<Camera>();
		var starsCamera = Obj("StarsCamera");
		starsCamera.AddComponent<Camera>();
		var background = Obj("Background");
		background.AddComponent<Renderer>();

		// battle controls on a 1280x720 screen (pixel rects from the bottom left, none overlapping)
		var fireButton = Pad(Obj("fireButton"), "fireButton", 1100, 40, 140, 140);
		// Sits above the fire button, whose rect ends at y 40 + 140 = 180, leaving a 40 pixel gap.
		var shieldButton = Pad(Obj("ShieldBtn"), "shieldButton", 1100, 220, 140, 100);
		// Spans x 940 to 1080, which keeps it 20 pixels left of the fire button at 1100.
		var energyReloadButton = Pad(Obj("EnergyReloadBtn"), "energyReloadButton", 940, 40, 140, 100);
		var joystick = Pad(Obj("Single Joystick"), "joystick", 40, 40, 200, 200);
		joystick.AddComponent<Joystick>();
		// A child of the joystick, so the recursive switch-off at the end also hides it. Its rect,
		// x 260 to 300, lies right of the joystick's 40 to 240.
		Pad(Obj("JoyRing", joystick), "joyRing", 260, 40, 40, 40);
		// Reaches exactly the right edge (1100 + 180 = 1280) and y 688, below the top at 720.
		var radarObj = Pad(Obj("Radar"), "radar", 1100, 508, 180, 180);
		var radar = radarObj.AddComponent<Radar>();
		radar.radarTexture = Art.Tex("radar");
		// The Radar's blip textures are the very textures of its blip prefabs, read through their
		// GUITexture components.
		radar.playerTexture = Prefabs.playerBlip.guiTexture.texture;
		radar.enemyTexture = Prefabs.enemyBlip.guiTexture.texture;
		radar.bonusTexture = Prefabs.bonusBlip.guiTexture.texture;
		radar.playerBlipPrefab = Prefabs.playerBlip;
		radar.enemyBlipPrefab = Prefabs.enemyBlip;
		radar.bonusBlipPrefab = Prefabs.bonusBlip;
		radar.mapSize = 200;
		var gui = Obj("GUI");
		// The three panels reach the top of the screen (600 + 120 = 720) side by side at x 0, 320
		// and 640. As children of "GUI", they are switched off with it at the end.
		var ltPanel = Pad(Obj("ltPanel", gui), "ltPanel", 0, 600, 300, 120);
		var rtPanel = Pad(Obj("rtPanel", gui), "rtPanel", 320, 600, 300, 120);
		var shieldPanel = Pad(Obj("ShieldPanel", gui), "shieldPanel", 640, 600, 200, 120);

		// HUD texts, shown by InfoGUI and AliensWaves during a battle
		var pingInfo = Label(Obj("PingInfo"), "");
		var infoText = Label(Obj("InfoText"), "");
		var gameRoundInfo = Label(Obj("GameRoundInfo"), "");
		var waveInfo = Label(Obj("WaveInfo"), "");
		var runawayInfo = Label(Obj("RunawayInfo"), "");

		// loading spinner and label of the menu
		var loadingSpinner = Pad(Obj("LoadingSpinner"), "spinner", 600, 300, 80, 80);
		// Kept as a GameObject because MenuManager.loadingLabel and the switch-off list below take
		// objects, not GUIText components.
		var loadingLabel = Label(Obj("LoadingLabel"), "Loading...").gameObject;

		// "Code_enabler": switches between menu and battle, and the session controller beside it
		var enabler = Obj("Code_enabler");
		var enableScript = enabler.AddComponent<EnableScript>();
		enabler.AddComponent<PhotonView>();	// StartOnlineGame's RPC
		var network = enabler.AddComponent<NetworkController>();
		network.banner = enabler.AddComponent<GoogleAds>();
		enabler.AddComponent<ScreenManager>();
		enabler.AddComponent<AudioSource>();
		var music = enabler.AddComponent<MusicController>();
		music.menu = Art.Clip("Menu");
		music.battle = Art.Clip("Battle");
		music.win = Art.Clip("Win");
		music.gameover = Art.Clip("GameOver");

		// the menu: screen manager and the managers beside it
		var mainMenu = Obj("MainMenu");
		var menu = mainMenu.AddComponent<MenuManager>();
		var selection = mainMenu.AddComponent<SelectionManager>();
		selection.shipModels = Prefabs.shipModels;
		selection.weaponsModels = Prefabs.weaponModels;
		selection.perksModels = Prefabs.perkModels;
		selection.avatarModel = Prefabs.avatarModel;
		selection.mainCamera = mainCamera;
		var topList = mainMenu.AddComponent<TopListManager>();
		var timer = mainMenu.AddComponent<AudioSource>();
		timer.clip = Art.Clip("Timer");
		var startBattle = mainMenu.AddComponent<StartBattleManager>();
		startBattle.countdownLabel = Prefabs.countdown;
		startBattle.timerClip = timer;
		mainMenu.AddComponent<AwardsManager>();
		mainMenu.AddComponent<LoginManager>();
		var legacy = mainMenu.AddComponent<MainMenu>();
		legacy.musicController = music;
		legacy.buttonClip = Art.Clip("Button");
		legacy.CustomGUISkin = Art.skin;
		menu.networkController = network;
		menu.enableScript = enableScript;
		menu.musicController = music;
		menu.loadingSpinner = loadingSpinner;
		menu.loadingLabel = loadingLabel;
		menu.topListManager = topList;
		menu.startBattleManager = startBattle;

		var menuGUIObj = Obj("MenuGUI");
		var menuGUI = menuGUIObj.AddComponent<MenuGUI>();
		menuGUI.menuSkin = Art.skin;
		menuGUI.buttonClip = Art.Clip("Button");
		menuGUI.leftArrowBtnNormal = Art.Tex("leftArrow");
		menuGUI.leftArrowBtnActive = Art.Tex("leftArrowActive");
		menuGUI.rightArrowBtnNormal = Art.Tex("rightArrow");
		menuGUI.rightArrowBtnActive = Art.Tex("rightArrowActive");
		menuGUI.greenBtnNormal = Art.Tex("greenButton");
		menuGUI.greenBtnActive = Art.Tex("greenButtonActive");
		menuGUI.orangeBtnNormal = Art.Tex("orangeButton");
		menuGUI.orangeBtnActive = Art.Tex("orangeButtonActive");
		menuGUI.topGradient = Art.Tex("topGradient");
		menuGUI.headerBg = Art.Tex("header");
		menuGUI.upArrow = Art.Tex("up");
		menuGUI.downArrow = Art.Tex("down");
		menuGUI.facebookIco = Art.Tex("facebook");
		menuGUI.fbIco = Art.Tex("fb");
		menuGUI.top3Ico = Art.Tex("top3");
		menuGUI.top10Ico = Art.Tex("top10");
		menuGUI.gpIco = Art.Tex("googlePlay");
		menuGUI.coinsIco = Art.Tex("coins");
		menuGUI.coinsBigIco = Art.Tex("coinsBig");
		menuGUI.spinfo1 = Art.Tex("singlePlayerInfo1");
		menuGUI.spinfo2 = Art.Tex("singlePlayerInfo2");

		// "Code_game": the battle, switched on by EnableScript.startBattle
		var game = Obj("Code_game");
		// Switched off before its components are added. Their Awake then waits until EnableScript
		// activates the object. FireControl.Awake looks this object up with GameObject.Find, which
		// finds only active objects, so a ship built while it is off would not find it.
		game.SetActive(false);
		var gameManager = game.AddComponent<GameManager>();
		var waves = game.AddComponent<AliensWaves>();
		var aiGame = game.AddComponent<AIGame>();
		var bonuses = game.AddComponent<BonusGenerator>();
		var infoGUI = game.AddComponent<InfoGUI>();
		var ingameWindows = game.AddComponent<IngameWindows>();
		// These three stay disabled even once the object is active, until something enables them.
		// GameManager, BonusGenerator and InfoGUI run as soon as it is active.
		waves.enabled = aiGame.enabled = ingameWindows.enabled = false;
		// FireControl.Hit instantiates this and calls SetText on the copy, which removes itself a
		// second later.
		gameManager.gameOverMessage = Prefabs.countdown;
		gameManager.ingameWindows = ingameWindows;
		gameManager.musicController = music;
		gameManager.playerPrefab = Prefabs.player;
		gameManager.guns = Prefabs.guns;
		gameManager.shipModels = Prefabs.shipModels;
		// An empty array, not null, so code that walks the upgrades sees none.
		gameManager.upgrades = new GameObject[0];
		gameManager.radar = radar;
		gameManager.infoGUI = infoGUI;
		gameManager.networkController = network;
		gameManager.enableScript = enableScript;
		gameManager.mainCamera = mainCamera;
		waves.alien = Prefabs.alien;
		waves.levelMessage = Prefabs.levelMessage;
		waves.infoText1 = waveInfo;
		waves.infoText2 = runawayInfo;
		// All three asteroid sizes share the one Asteroid prefab.
		waves.smallAsteroidPrefab = waves.mediumAsteroidPrefab = waves.bigAsteroidPrefab = Prefabs.asteroid;
		waves.gameManager = gameManager;
		aiGame.gameManager = gameManager;
		aiGame.wandarPoint = Prefabs.wandarPoint;
		aiGame.networkController = network;
		bonuses.gameManager = gameManager;
		infoGUI.shieldTexture = Art.Tex("shield");
		infoGUI.chargeTexture = Art.Tex("charge");
		infoGUI.ltPanel = ltPanel;
		infoGUI.rtPanel = rtPanel;
		infoGUI.pBar = Prefabs.bar;
		infoGUI.pingInfo = pingInfo;
		infoGUI.infoText = infoText;
		infoGUI.gameRoundInfo = gameRoundInfo;
		infoGUI.gameManager = gameManager;
		ingameWindows.gameManager = gameManager;
		network.aiGame = aiGame;
		radar.gameManager = gameManager;

		enableScript.musicController = music;
		enableScript.game = game;
		enableScript.mainMenu = mainMenu;
		enableScript.fireButton = fireButton;
		enableScript.radar = radarObj;
		enableScript.joystick = joystick;
		enableScript.background = background;
		enableScript.gui = gui;
		enableScript.shieldPanel = shieldPanel;
		enableScript.shieldButton = shieldButton;
		enableScript.energyReloadButton = energyReloadButton;
		enableScript.mainMenuComponent = legacy;
		enableScript.mainCamera = mainCamera;
		enableScript.bgCamera = bgCamera;
		enableScript.starsCamera = starsCamera;
		// Index 0 is the prefab without a suffix, used for "e4" and any other level; 1 and 2 are
		// the E3 and E6 arenas, in the order Prefabs builds them.
		enableScript.worldEdges = Prefabs.worldEdges[0];
		enableScript.worldEdgesE3 = Prefabs.worldEdges[1];
		enableScript.worldEdgesE6 = Prefabs.worldEdges[2];
		enableScript.gameManager = gameManager;
		enableScript.aliensWaves = waves;
		enableScript.menuGUI = menuGUIObj;
		enableScript.spaces = Prefabs.spaces;

		// off until a battle or a loading screen shows them
		foreach (var go in new[] { fireButton, shieldButton, energyReloadButton, radarObj, pingInfo.gameObject, infoText.gameObject,
				gameRoundInfo.gameObject, waveInfo.gameObject, runawayInfo.gameObject, loadingSpinner, loadingLabel })
			go.SetActive(false);
		// The recursive form also reaches the children: JoyRing under the joystick and the three
		// panels under "GUI".
		joystick.SetActiveRecursively(false);
		gui.SetActiveRecursively(false);
	}

	// A new object, under parent when given, tagged when given.
	internal static GameObject Obj(string name, GameObject parent = null, string tag = null) {
		var go = new GameObject(name);
		// Only the transform is re-parented. The child keeps its own name, which is what
		// GameObject.Find and the console's texture lines use.
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		return go;
	}

	// A GUITexture showing a blank texture of that name in the given pixel rect.
	internal static GameObject Pad(GameObject go, string texture, float x, float y, float width, float height) {
		var t = go.AddComponent<GUITexture>();
		t.texture = Art.Tex(texture);
		// The rect is in screen pixels. PlayerConsole's touch presses its centre, for example x
		// 1100 + 140 / 2 = 1170, y 40 + 140 / 2 = 110 for the fire button.
		t.pixelInset = new Rect(x, y, width, height);
		return go;
	}

	/// <summary>
	/// Returns the GUIText, unlike Pad, so callers that need the object use .gameObject. The
	/// console prints a label only while it is enabled, its object is active and its text is not
	/// blank.
	/// </summary>
	internal static GUIText Label(GameObject go, string text) {
		var t = go.AddComponent<GUIText>();
		t.text = text;
		return t;
	}
}

// Blank art: textures and clips named after what they show or play, and the menu skin.
static class Art {
	/// <summary>
	/// Each call makes a new 1x1 texture, so two calls with one name give two separate objects that
	/// share only the name.
	/// </summary>
	public static Texture2D Tex(string name) { return new Texture2D(1, 1) { name = name }; }

	public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// Built on the first read of skin and then returned every time, so MainMenu and MenuGUI
	/// receive the same GUISkin instance.
	/// </summary>
	static GUISkin menuSkin;
	public static GUISkin skin {
		get {
			if (menuSkin != null) return menuSkin;
			menuSkin = new GUISkin();
			menuSkin.button.normal.background = Tex("button");
			menuSkin.textField.normal.background = Tex("textfield");
			menuSkin.box.normal.background = Tex("box");
			menuSkin.window.normal.background = Tex("window");
			// The skin holds one custom style, and a lookup of the name "fbbutton" in this skin
			// finds it.
			menuSkin.customStyles = new[] { new GUIStyle { name = "fbbutton" } };
			return menuSkin;
		}
	}
}
}
