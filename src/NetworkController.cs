using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * Photon and web-service session: login and profile saving, purchases, matchmaking,
 * and starting online, bot and training games.
 */
public class NetworkController : Photon.MonoBehaviour
{
	// room filter for matchmaking; offline games keep their "level" here too
	public static ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable();
	
	public GoogleAds banner;
	public AIGame aiGame;
	
	// killed player's name -> killer's name, for the current bot match
	public Dictionary<string, string> killers = new Dictionary<string, string>();
	
	public bool connectFailed;
	public bool updatePurchasesOnApplicationFocus;
	
	private Dispatcher dispatcher = new Dispatcher();
	private EnableScript enableScript;
	
	private void Awake()
	{
		FacebookController.networkController = this;
		enableScript = GetComponent<EnableScript>();
	}
	
	private void Start()
	{
		banner.Activate();
		StartCoroutine(LoadConfig());
	}
	
	/// <summary>
	/// Everything after it reads RocketConfigParams, so the configuration comes first; then Photon
	/// connects with the configuration's version, and a stored security code logs in at once.
	/// </summary>
	private IEnumerator LoadConfig()
	{
		WSInvoker wsInvoker = new WSInvoker();
		wsInvoker.getAppConfigs("app");
		while (!UsageStatistics.reqCompletedVal)
		{
			if (UsageStatistics.execTimeSecVal > RocketConfigParams.MAX_WS_CALL_TIME)
			{
				UsageStatistics.resetReqStatus();
				UsageStatistics.stringWSResponseBuffer = "timeout";
				break;
			}
			yield return null;
		}
		
		if (!RocketConfigParams.initConfigs(UsageStatistics.stringWSResponseBuffer))
		{
			MenuManager.ErrorWS();
			connectFailed = true;
			yield break;
		}
		SelectionManager.InitSelections();
		
		if (!PhotonNetwork.connected)
		{
			if (PlayerPrefs.HasKey("region"))
			{
				PhotonNetwork.OverrideBestCloudServer(PlayerController.myProfile.regionVal);
			}
			PhotonNetwork.ConnectToBestCloudServer(RocketConfigParams.actualVersionVal.ToString());
		}
		
		if (PlayerPrefs.HasKey("securityCode") && PlayerPrefs.HasKey("playerName"))
		{
			PlayerController.myProfile.name = PlayerPrefs.GetString("playerName");
			PlayerController.securityCode = PlayerPrefs.GetString("securityCode");
			PlayerController.myProfile.email = AndroidAccount.accountNameVal;
			dispatcher.wscHandler = SecCodeAuthCallback;
			StartCoroutine(WSController.Instance.AuthenticatePlayerBySecCode(dispatcher, PlayerController.myProfile.name));
		}
		else
		{
			ShowStartMenu(string.Empty);
		}
	}
	
	private void SecCodeAuthCallback(bool result, string message, string data)
	{
		if (result)
		{
			LoadProfile();
		}
		else
		{
			ShowStartMenu(message);
		}
	}
	
	/// <summary>
	/// A newer build on the server opens the update window (a new hundred is a major update that
	/// cannot be skipped); otherwise the user menu or the login screen.
	/// </summary>
	private void ShowStartMenu(string message)
	{
		if (RocketConfigParams.actualVersionVal / 100 > MenuManager.currentVersionVal / 100)
		{
			MenuManager.GoToMenu(19);
		}
		else if (RocketConfigParams.actualVersionVal > MenuManager.currentVersionVal)
		{
			MenuManager.GoToMenu(18);
		}
		else if (PlayerController.isAuth)
		{
			MenuManager.GoToMenu(MENU_STATUSES.battleSelectGameMode);
		}
		else
		{
			LoginManager.ShowLogin();
			LoginManager.serviceMessageSet = message;
		}
	}
	
	/// <summary>
	/// Logs in the name of myProfile with the device's Google account as email (and the Facebook
	/// id when one is set); an unknown name is created first.
	/// </summary>
	public void Auth()
	{
		if (AndroidAccount.accountNameVal.Length == 0)
		{
			MenuManager.GoToMenu(32);
			return;
		}
		PlayerController.myProfile.email = AndroidAccount.accountNameVal;
		MenuManager.Loading();
		AuthenticatePlayer();
	}
	
	private void AuthenticatePlayer()
	{
		dispatcher.wscHandler = AuthCallback;
		StartCoroutine(WSController.Instance.AuthenticatePlayerByEmailSocial(dispatcher, PlayerController.myProfile));
	}
	
	private void AuthCallback(bool result, string message, string secCode)
	{
		if (result)
		{
			PlayerController.securityCode = secCode;
			PlayerPrefs.SetString("securityCode", secCode);
			PlayerPrefs.SetString("playerName", PlayerController.myProfile.name);
			LoadProfile();
		}
		else if (secCode == "user_does_not_exist")
		{
			dispatcher.wscHandler = CreatePlayerCallback;
			StartCoroutine(WSController.Instance.CreatePlayer(dispatcher, PlayerController.myProfile));
		}
		else
		{
			AuthFailed(message);
		}
	}
	
	private void CreatePlayerCallback(bool result, string message, string data)
	{
		if (result)
		{
			AuthenticatePlayer();
		}
		else
		{
			AuthFailed(message);
		}
	}
	
	private void LoadProfile()
	{
		dispatcher.wscHandler = ProfileCallback;
		StartCoroutine(WSController.Instance.GetPlayerGameProfile(dispatcher, PlayerController.myProfile.name));
	}
	
	private void ProfileCallback(bool result, string message, string xmlData)
	{
		if (result && PlayerController.myProfile.Init(xmlData))
		{
			PlayerController.isAuth = true;
			PhotonNetwork.playerName = PlayerController.myProfile.name;
			GCM.Initialize(PlayerController.myProfile.name, PlayerController.myProfile.email, new WSInvoker().urlVal);
			GCM.Register();
			ShowStartMenu(string.Empty);
		}
		else if (xmlData == "no_data")
		{
			// A new player has no profile until the first save creates it.
			dispatcher.wscHandler = FirstSaveCallback;
			StartCoroutine(WSController.Instance.SavePlayerGameProfile(dispatcher, PlayerController.myProfile));
		}
		else
		{
			AuthFailed(message);
		}
	}
	
	private void FirstSaveCallback(bool result, string message, string data)
	{
		if (result)
		{
			LoadProfile();
		}
		else
		{
			AuthFailed(message);
		}
	}
	
	/// <summary>
	/// Back from the loading screen to the screen the login started on, with the server's message.
	/// </summary>
	private void AuthFailed(string message)
	{
		if (MenuManager.menuStatusVal == 0)
		{
			ShowStartMenu(message);
			return;
		}
		MenuManager.GoToBack();
		LoginManager.serviceMessageSet = message;
	}
	
	public void updatePlayerGameProfile()
	{
		Dispatcher saveDispatcher = new Dispatcher();
		saveDispatcher.wscHandler = ProfileSaved;
		StartCoroutine(WSController.Instance.SavePlayerGameProfile(saveDispatcher, PlayerController.myProfile));
	}
	
	private void ProfileSaved(bool result, string message, string data)
	{
		if (!result)
		{
			Debug.Log("updatePlayerGameProfile: " + message);
		}
	}
	
	/// <summary>
	/// The exit count is kept for the rate link of the exit window.
	/// </summary>
	public void GameExit()
	{
		PlayerPrefs.SetInt("gameExitCount", PlayerPrefs.GetInt("gameExitCount") + 1);
		Application.Quit();
	}
	
	private void OnFailedToConnectToPhoton(object cause)
	{
		MenuManager.ErrorPhoton();
		connectFailed = true;
	}
	
	private void OnConnectionFail(object cause)
	{
		MenuManager.ErrorPhoton();
		connectFailed = true;
	}
	
	/// <summary>
	/// Any open battle of any arena; when there is none, OnPhotonRandomJoinFailed offers to create one.
	/// </summary>
	public static void JoinRandomRoom()
	{
		ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
		roomProperties.Add("type", "all");
		expectedCustomRoomProperties = roomProperties;
		PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, RocketConfigParams.maxNumPlayersInGameVal);
	}
	
	/// <summary>
	/// A new battle on the arena level; "type" and "level" are listed in the lobby so that random
	/// joins find it.
	/// </summary>
	public static void CreateRoom(string level)
	{
		ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
		roomProperties.Add("type", "all");
		roomProperties.Add("level", level);
		expectedCustomRoomProperties = roomProperties;
		PhotonNetwork.CreateRoom(null, true, true, RocketConfigParams.maxNumPlayersInGameVal, roomProperties, new string[] {"type", "level"});
	}
	
	private void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		MenuManager.GoToMenu(31);
	}
	
	private void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		MenuManager.GoToMenu(31);
	}
	
	/// <summary>
	/// The waiting room; bots are offered after a while alone, and players already waiting start the
	/// countdown at once.
	/// </summary>
	private void OnJoinedRoom()
	{
		MenuManager.GoToMenu(MENU_STATUSES.battleWaitingRoom);
		StartCoroutine(MenuManager.startBattleManagerVal.StartWithAI());
		if (PhotonNetwork.room.playerCount > 1)
		{
			MenuManager.startBattleManagerVal.StartCountdown();
		}
	}
	
	private void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if (MenuManager.menuStatusVal == MENU_STATUSES.battleWaitingRoom)
		{
			MenuManager.startBattleManagerVal.StartCountdown();
		}
	}
	
	private void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		if (MenuManager.menuStatusVal == MENU_STATUSES.battleWaitingRoom && PhotonNetwork.room.playerCount == 1)
		{
			MenuManager.startBattleManagerVal.StopCountdown();
		}
	}
	
	/// <summary>
	/// During training an open battle in the lobby is offered, unless the player turned the offer off.
	/// </summary>
	private void OnReceivedRoomListUpdate()
	{
		IngameWindows ingameWindows = enableScript.gameManager.ingameWindows;
		if (enableScript.battleStarted && enableScript.gameManager.isOfflineMode && !ingameWindows.SMWindowLock)
		{
			foreach (RoomInfo room in PhotonNetwork.GetRoomList())
			{
				if (room.open)
				{
					ingameWindows.startMultiplayerWindow = true;
					ingameWindows.enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Buys the item shown in the hangar for coins; the server checks the price and the balance.
	/// </summary>
	public void Buy()
	{
		dispatcher.wscHandler = BuyCallback;
		StartCoroutine(WSController.Instance.SavePurchasedItem(dispatcher, PlayerController.myProfile.name, PlayerController.securityCode, SelectionManager.selectedItemVal.idVal, SelectionManager.selectedItemVal.priceVal));
	}
	
	private void BuyCallback(bool result, string message, string data)
	{
		if (result)
		{
			PlayerController.myProfile.addPurchase(SelectionManager.selectedItemVal.idVal);
			PlayerController.myProfile.coinsVal = PlayerController.myProfile.coinsVal - SelectionManager.selectedItemVal.priceVal;
			// A bought perk works from the next battle on, as PlayerProfile.Init would set it.
			if (SelectionManager.selectedItemVal.idVal == RocketConfigParams.perksVal[0].idVal)
			{
				PlayerController.myProfile.shield = true;
			}
			else if (SelectionManager.selectedItemVal.idVal == RocketConfigParams.perksVal[1].idVal)
			{
				PlayerController.myProfile.energyReloaderVal = true;
			}
			SelectionManager.RefreshMenu();
		}
		else
		{
			MenuManager.ShowInfoWindow(MenuGUI.coinsBigIcoVal, "BUY", message);
		}
	}
	
	/// <summary>
	/// The billing screen takes the focus; when it gives it back, the purchases and the balance are
	/// read again from the server.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (focus && updatePurchasesOnApplicationFocus)
		{
			updatePurchasesOnApplicationFocus = false;
			Dispatcher syncDispatcher = new Dispatcher();
			syncDispatcher.wscHandler = PurchasesCallback;
			StartCoroutine(WSController.Instance.GetPlayerGameProfile(syncDispatcher, PlayerController.myProfile.name));
		}
	}
	
	private void PurchasesCallback(bool result, string message, string xmlData)
	{
		// Back from the loading screen and out of the shop, which is never a back target.
		MenuManager.GoToBack();
		MenuManager.GoToBack();
		if (result)
		{
			string purchased = RocketCommonUtils.getContentOfTag(xmlData, "purchaseditems");
			if (purchased != "no_purchased_items")
			{
				PlayerController.myProfile.syncPurchases(purchased);
			}
			PlayerController.myProfile.coinsVal = System.Int32.Parse(RocketCommonUtils.getContentOfTag(xmlData, "coins"));
			MenuManager.GoToMenu(24);
		}
		else
		{
			MenuManager.ShowInfoWindow(MenuGUI.coinsBigIcoVal, "Purchases", message);
		}
	}
	
	/// <summary>
	/// Starts the training at the wave chosen on list 13, in the arena chosen on 31 (its level is kept
	/// in expectedCustomRoomProperties); the scene is built again because endGame destroyed it.
	/// </summary>
	public void StartAliensGame(int waveNum)
	{
		enableScript.gameWithAIFlag = false;
		enableScript.initScene((string)expectedCustomRoomProperties["level"]);
		enableScript.aliensWaves.waveNum = waveNum;
		enableScript.OfflineStartGame();
		enableScript.aliensWaves.enabled = true;
	}
	
	/// <summary>
	/// The bots fight offline on the arena of the room, which is left so that nobody waits in it.
	/// </summary>
	public void StartAIGame()
	{
		string level = (string)PhotonNetwork.room.customProperties["level"];
		expectedCustomRoomProperties["level"] = level;
		PhotonNetwork.LeaveRoom();
		enableScript.gameWithAIFlag = true;
		enableScript.initScene(level);
		enableScript.OfflineStartGame();
		aiGame.enabled = true;
	}
	
	/// <summary>
	/// The master client starts the battle for everyone in the room; nobody joins it afterwards.
	/// </summary>
	public void StartOnlineGame()
	{
		PhotonNetwork.room.open = false;
		photonView.RPC("SyncStartGame", PhotonTargets.All);
	}
	
	[PunRPC]
	private void SyncStartGame()
	{
		enableScript.initScene((string)PhotonNetwork.room.customProperties["level"]);
		enableScript.startGame();
	}
	
	public void LoadBots()
	{
		Dispatcher botsDispatcher = new Dispatcher();
		botsDispatcher.wscHandler = BotsLoaded;
		StartCoroutine(WSController.Instance.Bots(botsDispatcher));
	}
	
	private void BotsLoaded(bool result, string message, string xml)
	{
		if (result)
		{
			AIGenerator.SetFromXML(xml);
		}
	}
}
