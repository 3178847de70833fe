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
	
	private void Awake()
	{
		FacebookController.networkController = this;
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
			if (UsageStatistics.execTimeSecVal > 25)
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
			MenuManager.GoToMenu(5);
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
	
	public static void JoinRandomRoom()
	{
		throw new System.NotImplementedException("issue 9");
	}
	
	public static void CreateRoom(string level)
	{
		throw new System.NotImplementedException("issue 9");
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
			PlayerController.myProfile.coinsVal = System.Int16.Parse(RocketCommonUtils.getContentOfTag(xmlData, "coins"));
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
	public void stopAliens(int waveNum)
	{
		EnableScript enableScript = GetComponent<EnableScript>();
		enableScript.gameWithAIFlag = false;
		enableScript.initScene((string)expectedCustomRoomProperties["level"]);
		enableScript.aliensWaves.waveNum = waveNum;
		enableScript.OfflineStartGame();
		enableScript.aliensWaves.enabled = true;
	}
	
	public void stopAliensAI()
	{
		throw new System.NotImplementedException("issue 9");
	}
	
	public void StartOnlineGame()
	{
		throw new System.NotImplementedException("issue 9");
	}
	
	public void LoadBots()
	{
		throw new System.NotImplementedException("issue 9");
	}
}
