/*
 * Drives the whole player through GameSession: each test starts the in-process web service and a
 * console player, types menu commands, and checks both the text screens the console prints and the
 * players the service's Store holds. Settings passed to GameSession choose what the server
 * answers, such as the Android version or the Facebook id. Restart and StopServer stand for a
 * relaunch and an outage. A stored player, such as its security code, is changed between runs, so
 * the next request sees the new value.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// Start-up, login and exit (J1 to J6), and the runtime and web service they run on.
public class SessionTests
{
	[Fact]
	public void StartShowsTheLogoThenScreenZeroThenTheLoginScreen()
	{
		using GameSession game = new GameSession();
		// In the first tenth of a second only the logo's loading label is drawn.
		Assert.Contains("label: Loading...", game.Run("wait 0.1"));
		string screen0 = game.Run("until BATTLEFIELD SPACE 5");
		Assert.Contains("text: Loading...", screen0);
		// Screen 0 must come before the login screen, not together with it.
		Assert.DoesNotContain("Login", screen0);
		string login = game.Run("until Login 5");
		Assert.Contains("Welcome to", login);
		Assert.Contains("button: Login with Facebook", login);
		Assert.Contains("button: Exit", login);
	}

	[Fact]
	public void NewerVersionOffersTheUpdateAndAMajorOneCannotBeSkipped()
	{
		// The configuration's version is 174 (see RulesTests): 175 offers an optional update,
		// while 200 is a major one shown without SKIP.
		using (GameSession game = new GameSession(true, "SERVER_ANDROID_VERSION=175"))
		{
			Assert.Contains("button: SKIP", game.Run("until Please update the game! 10"));
			Assert.Contains("> open url", game.Run("click UPDATE"));
			Assert.Contains("Welcome to", game.Run("click SKIP"));
		}
		using (GameSession game = new GameSession(true, "SERVER_ANDROID_VERSION=200"))
		{
			string screen = game.Run("until New major update 10");
			Assert.DoesNotContain("SKIP", screen);
		}
	}

	[Fact]
	public void RegisteredPlayerReachesTheUserMenuWithHisCoins()
	{
		using GameSession game = new GameSession();
		string menu = game.Login("ace pilot");
		Assert.Contains("button: START BATTLE", menu);
		Assert.Contains("200 COINS", menu);
		Assert.Contains("label: ACEPILOT", game.Run("click HANGAR"));
		// The email stored with the new player is the ANDROID_ACCOUNT value that GameSession sets.
		Assert.Equal("pilot@example.com", game.Store.Players["ACEPILOT"].Email);
	}

	[Fact]
	public void RefusedLoginsShowTheServerMessageOnTheNameScreen()
	{
		using GameSession game = new GameSession();
		// GO! with an empty field still goes to the server, and its refusal comes back on the name
		// screen; orion-x is then refused as a name already taken.
		string empty = game.Run("until Login 10\nclick Login\nclick GO!\nuntil Enter player name 5");
		Assert.Contains("User name cannot be empty", empty);
		string taken = game.Run("click textfield\ntype orion-x\nclick GO!\nuntil Enter player name 5");
		Assert.Contains("This name is already busy", taken);
		// The empty name must not have been registered.
		Assert.False(game.Store.Players.ContainsKey(""));
	}

	[Fact]
	public void WithoutAnAndroidAccountRegistrationIsRefused()
	{
		using GameSession game = new GameSession(true, "ANDROID_ACCOUNT=");
		// An empty setting clears ANDROID_ACCOUNT in GameSession, so the registration has no
		// account to send.
		string screen = game.Run("until Login 10\nclick Login\nclick textfield\ntype ace\nclick GO!");
		Assert.Contains("Please activate you android account for register!", screen);
		Assert.False(game.Store.Players.ContainsKey("ACE"));
	}

	[Fact]
	public void StoredSecurityCodeLogsInAgainUnlessAnotherDeviceTookOver()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		// The relaunch keeps the prefs file, so the stored security code logs in without the login
		// screen; once the server's copy of the code changes, the next launch is refused.
		game.Restart();
		string again = game.Run("until EXIT 10");
		Assert.DoesNotContain("Welcome to", again);
		Assert.Contains("button: START BATTLE", again);
		Assert.Contains("> gcm initialize: ACE / pilot@example.com / ", again);
		game.Store.Players["ACE"].Code = "another-device";
		game.Restart();
		Assert.Contains("You'r logged in from another device", game.Run("until Login 10"));
	}

	[Fact]
	public void FacebookLoginAsksForANameAndSendsTheFacebookId()
	{
		using GameSession game = new GameSession(true, "FB_USER_ID=1234567");
		// Even with FB_USER_ID set, the Facebook login goes through the name screen; the id is
		// then stored with the new player.
		Assert.Contains("Enter player name", game.Run("until Login 10\nclick Login with Facebook\nuntil GO! 5"));
		game.Run("click textfield\ntype fb ace\nclick GO!\nuntil EXIT 10");
		Assert.Equal(1234567, game.Store.Players["FBACE"].FbId);
	}

	[Fact]
	public void UnreachableServerShowsTheErrorAndRetryStartsOver()
	{
		using GameSession game = new GameSession(false);
		Assert.Contains("button: Try to connect again", game.Run("until Game server connection failed 10"));
		// The server starts late on the same port the player already uses, so the retry reaches
		// it.
		game.StartServer();
		Assert.Contains("Welcome to", game.Run("click Try to connect again\nuntil Login 10"));
	}

	[Fact]
	public void ExitAsksFirstThenQuitsAndCountsTheExit()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		// Escape opens the exit question; NO returns to the menu, and YES quits and raises
		// gameExitCount.
		Assert.Contains("Are you sure to exit?", game.Run("key escape"));
		Assert.Contains("button: START BATTLE", game.Run("click NO"));
		string quit = game.Run("click EXIT\nclick YES");
		Assert.Contains("> quit", quit);
		Assert.True(game.Console.Ended);
		// PlayerPrefs is read in-process, from the session's own prefs file.
		Assert.Equal(1, PlayerPrefs.GetInt("gameExitCount"));
	}

	[Fact]
	public void WebServiceAcceptsTheStoredSecurityCodeAndRefusesAnother()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		string message = null;
		Dispatcher dispatcher = new Dispatcher();
		// The handler keeps only the message, which Authenticate clears before each call so a
		// stale answer cannot pass.
		dispatcher.wscHandler = (result, msg, data) => message = msg;
		void Authenticate()
		{
			message = null;
			// The coroutine is started outside any console command; the one-second wait lets it
			// send its request and get the answer.
			Coroutiner.StartCoroutine(WSController.Instance.AuthenticatePlayerBySecCode(dispatcher, "ACE"));
			game.Run("wait 1");
		}
		Authenticate();
		Assert.Equal("User authenticated successfully", message);
		game.Store.Players["ACE"].Code = "another-device";
		Authenticate();
		Assert.Equal("You'r logged in from another device", message);
	}
}
