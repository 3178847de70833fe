/*
 * Connects the menus to the Facebook SDK for login, friend invites and feed posts, all through
 * static members. Each public entry point shows the loading screen, initialises the SDK once
 * (tracked by isInit) and then logs in, invites or posts. The shared dispatcher's defaultHandler
 * holds the step to run after a successful login, so every flow sets it before calling
 * CallFBLogin. The invite and feed flows call themselves again after init or login until they can
 * send their request. The static Feed* fields carry the post content that PublishAchievement and
 * PublishItem fill in before posting.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class FacebookController {

	/// <summary>
	/// Must be set before AuthAndLogin runs, because its Auth method becomes the step run after
	/// login.
	/// </summary>
	public static NetworkController networkController;
	/// <summary>
	/// Set to true by each init completion callback; once it is true, later calls skip FB.Init.
	/// </summary>
	private static bool isInit = false;
	/// <summary>
	/// Holds a text summary of the outcome of the last login.
	/// </summary>
	private static string lastResponse = string.Empty;

	/// <summary>
	/// Its defaultHandler is the single step that runs after a successful login; each flow
	/// overwrites it, so the most recent caller's step is the one that runs.
	/// </summary>
	private static Dispatcher dispatcher = new Dispatcher();

	//friends request
	private static string FriendSelectorTitle = "Invite your friends!";
	private static string FriendSelectorMessage = "Join multiplayer space battle online!";
	/// <summary>
	/// A JSON array string that CallInviteFriends parses into the request's filter list.
	/// </summary>
	private static string FriendSelectorFilters = "[\"app_non_users\"]";
	private static string FriendSelectorData = "{}";
	/// <summary>
	/// Comma-separated ids; an empty value sends null instead of an array.
	/// </summary>
	private static string FriendSelectorExcludeIds = string.Empty;
	/// <summary>
	/// An empty value sends no limit; otherwise the value is parsed as an int.
	/// </summary>
	private static string FriendSelectorMax = string.Empty;

	//feed
	private static string FeedToId = string.Empty;
	private static string FeedLink = string.Empty;
	private static string FeedLinkName = string.Empty;
	private static string FeedLinkCaption = "Battlefield space";
	private static string FeedLinkDescription = string.Empty;
	private static string FeedPicture = string.Empty;
	private static string FeedMediaSource = string.Empty;
	private static string FeedActionName = string.Empty;
	private static string FeedActionLink = string.Empty;
	private static string FeedReference = string.Empty;
	/// <summary>
	/// FeedProperties is passed to FB.Feed only while this is true; otherwise null is passed.
	/// </summary>
	private static bool IncludeFeedProperties = false;
	private static Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();

	/// <summary>
	/// The step after login shows the enter-name-with-email menu. The handler is set before either
	/// branch, since with no init yet it runs only after OnInitComplete and the login.
	/// </summary>
	public static void Auth(){
		MenuManager.Loading();
		dispatcher.defaultHandler = ShowEnterName;
		if (isInit) { 
			CallFBLogin();
		}
		else{
			CallFBInit();
		}
	}

	/// <summary>
	/// Same as Auth, but after login it runs networkController.Auth.
	/// </summary>
	public static void AuthAndLogin(){
		MenuManager.Loading ();
		dispatcher.defaultHandler = networkController.Auth;
		if (isInit) { 
			CallFBLogin ();
		}
		else{
			CallFBInit ();
		}
	}

	private static void ShowEnterName(){
		MenuManager.GoToMenu(MenuType.EnterNameWithEmail);
	}

	private static void CallFBInit(){
		FB.Init(OnInitComplete, OnHideUnity);
	}

	/// <summary>
	/// Logs in even when the SDK already reports a logged-in user.
	/// </summary>
	private static void OnInitComplete()
	{
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;
		CallFBLogin();
	}

	private static void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}

	private static void CallFBLogin(){
		FB.Login("email,publish_actions", LoginCallback);
	}

	/// <summary>
	/// Error and cancel both return to the login screen when the player is not yet authorised, or
	/// to the previous menu when they are, and set a service message. Only success clears the
	/// message and runs the pending step.
	/// </summary>
	private static void LoginCallback(FBResult result)
	{
		if (result.Error != null){
			lastResponse = "Error Response:\n" + result.Error;
			if(!PlayerController.isAuth){
				LoginManager.ShowLogin();
			}
			else{
				MenuManager.GoToBack();
			}

			LoginManager.serviceMessageSet = "Facebook login error!";
		}
		else if (!FB.IsLoggedIn) {
			lastResponse = "Login cancelled by Player";
			if(!PlayerController.isAuth){
				LoginManager.ShowLogin();
			}else{
				MenuManager.GoToBack();
			}

			LoginManager.serviceMessageSet = "Facebook login error!";
		}
		else {
			lastResponse = "Login was successful!";
			LoginManager.serviceMessageSet = string.Empty;
			// long.Parse throws if FB.UserId is not numeric. The id is stored before the handler
			// runs, so the handler sees it.
			PlayerController.myProfile.facebookId = long.Parse(FB.UserId);
			dispatcher.defaultHandler();
		}		
	}

	public static void CallFBLogout(){
		FB.Logout();
	}

	/****** friends request ******/
	public static void InviteFriends(){
		MenuManager.Loading();
		CallInviteFriends();
	}

	/// <summary>
	/// Works in three stages that call back into this method: with no init, InitInviteFriends
	/// re-enters it; with no login, InviteFriendsAuth re-enters it after login; otherwise it sends
	/// the request.
	/// </summary>
	private static void CallInviteFriends(){
		if (isInit) { 
			if(!FB.IsLoggedIn){
				dispatcher.defaultHandler = InviteFriendsAuth;
				CallFBLogin();
			}
			else{
				int? maxRec = null;
				if (FriendSelectorMax != string.Empty)
				{
					try
					{
						maxRec = int.Parse(FriendSelectorMax);
					}
					catch (System.Exception )
					{
						MenuManager.GoToBack();
					}
				}
				
				// For example, "1,2" becomes ["1","2"].
				string[] excludeIds = (FriendSelectorExcludeIds == string.Empty) ? null : FriendSelectorExcludeIds.Split(',');

				List<object> filters = null;
				if (!string.IsNullOrEmpty(FriendSelectorFilters))
				{
					try
					{
						// The default "[\"app_non_users\"]" gives a list with one string.
						filters = Json.Deserialize(FriendSelectorFilters) as List<object>;
					}
					catch
					{
						throw new System.Exception("JSON Parse error");
					}
				}

				FB.AppRequest(
					FriendSelectorMessage,
					null,
					filters,
					excludeIds,
					maxRec,
					FriendSelectorData,
					FriendSelectorTitle,
					AppRequestCallback);
			}
		}
		else{
			FB.Init(InitInviteFriends, OnHideUnity);
		}
	}

	private static void InitInviteFriends()
	{
		isInit = true;
		CallInviteFriends();
	}

	/// <summary>
	/// Runs once login succeeds, then retries the invite, which now takes the logged-in branch.
	/// </summary>
	private static void InviteFriendsAuth(){
		WSAuth();
		CallInviteFriends();
	}

	private static void AppRequestCallback(FBResult response)
	{
		// Returns to the previous menu whatever the response holds.
		MenuManager.GoToBack();
	}
	/****** friends request ******/

	/****** feed ******/

	private static void CallFBFeed(){
		// Follows the same init, login, then send stages as CallInviteFriends.
		if (isInit) { 
			if(!FB.IsLoggedIn){
				dispatcher.defaultHandler = FBFeedAuth;
				CallFBLogin();
			}
			else{
				Dictionary<string, string[]> feedProperties = null;
				if (IncludeFeedProperties)
				{
					feedProperties = FeedProperties;
				}
				FB.Feed(
					toId: FeedToId,
					link: FeedLink,
					linkName: FeedLinkName,
					linkCaption: FeedLinkCaption,
					linkDescription: FeedLinkDescription,
					picture: FeedPicture,
					mediaSource: FeedMediaSource,
					actionName: FeedActionName,
					actionLink: FeedActionLink,
					reference: FeedReference,
					properties: feedProperties,
					callback: LogCallback);
			}
		}
		else{
			FB.Init(InitFBFeed, OnHideUnity);
		}
	}
	
	private static void InitFBFeed()
	{
		isInit = true;
		CallFBFeed();
	}

	/// <summary>
	/// Logs the raw response text and leaves the loading screen.
	/// </summary>
	private static void LogCallback(FBResult response)
	{
		Debug.Log(response.Text);
		MenuManager.GoToBack ();
	}
	
	private static void FBFeedAuth(){
		WSAuth();
		CallFBFeed();
	}

	/// <summary>
	/// id indexes RocketConfigParams.achievementsVal. The link appends the player name to the site
	/// URL after "/player.html?name=". The other Feed* fields keep their previous values.
	/// </summary>
	public static void PublishAchievement(int id, string title, string description){
		MenuManager.Loading();
		AchievementProfile achievement = (AchievementProfile)RocketConfigParams.achievementsVal[id];
		FeedPicture = achievement.iconVal;
		FeedLinkName = title;
		FeedLinkDescription = description;
		FeedLink = MenuManager.siteUrlVal + "/player.html?name=" + MenuManager.playerNameVal;
		CallFBFeed();
	}
	
	/// <summary>
	/// The fields set here persist until the next publish call overwrites them.
	/// </summary>
	public static void PublishItem(string imageUrl, string title, string description, string link){
		MenuManager.Loading();
		FeedPicture = imageUrl;
		FeedLinkName = title;
		FeedLinkDescription = description;
		FeedLink = link;
		CallFBFeed();
	}
		
	/****** feed ******/

	private static void WSAuth(){
		// Authenticates only when no Facebook id is stored. The coroutine is started through
		// Coroutiner because this class is not a MonoBehaviour, and this method returns without
		// waiting for it to finish.
		if (PlayerController.myProfile.facebookId == 0) {
			// authDispatcher is separate from the static dispatcher, so the pending defaultHandler
			// stays as it is.
			Dispatcher authDispatcher = new Dispatcher();
			authDispatcher.wscHandler = WSAuthCallback;		
			Coroutiner.StartCoroutine(WSController.Instance.AuthenticatePlayerByEmailSocial(authDispatcher, PlayerController.myProfile));
		}
	}
	
	/// <summary>
	/// result and message are ignored; a null secCode leaves the stored code unchanged.
	/// </summary>
	private static void WSAuthCallback(bool result, string message, string secCode){
		if (secCode!=null) {
			PlayerController.securityCode = secCode;
			// The code is saved under the "securityCode" key so that it persists between sessions.
			PlayerPrefs.SetString ("securityCode", PlayerController.securityCode);
		}
	}
}
