/*
 * Each test drives the game through its own GameSession, passing command scripts such as "click",
 * "until", "wait" and "key" to Run and checking the screen text that Run returns. Some tests also
 * check PhotonNetwork's room and players, or the player records in game.Store. Sessions built with
 * true take environment settings such as PHOTON_PEERS and PHOTON_PING. The using declaration
 * disposes each session when its test ends.
 */
using UnityEngine;
using Xunit;

// Online battles, bots and the results (J14, J15, J17, J18, J20), and the rules they rest on.
public class BattleTests
{
	/// <summary>
	/// The object named "Code_game" is looked up again on every call. The bot battle calls this
	/// once per life, so each loop works on whatever ship the GameManager holds at that point.
	/// </summary>
	static FireControl MyShip()
	{
		return GameObject.Find("Code_game").GetComponent<GameManager>().myShipFireControlVal;
	}

	[Fact]
	public void WithoutAnOpenBattleThePlayerCreatesOneAndWaitsInIt()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		string arenas = game.Run("click START BATTLE");
		Assert.Contains("label: Select battle arena", arenas);
		string waiting = game.Run("click Hex");
		Assert.Contains("label: Please wait for other players", waiting);
		Assert.Contains("label: ACE", waiting);
		// Choosing Hex is expected to open a room whose custom properties hold level "e6" and type
		// "all".
		Assert.Equal("e6", PhotonNetwork.room.customProperties["level"]);
		Assert.Equal("all", PhotonNetwork.room.customProperties["type"]);
		Assert.Contains("button: Play with bots", game.Run("until Play with bots 30"));
		Assert.Contains("button: START BATTLE", game.Run("click BACK"));
		// Going BACK from the waiting screen must leave no room behind.
		Assert.Null(PhotonNetwork.room);
	}

	[Fact]
	public void WaitingPlayersAreJoinedAndTheBattleStartsWithTheShipSpawnedThroughPun()
	{
		using GameSession game = new GameSession(true, "PHOTON_PEERS=NOVA,REX");
		game.Login("ace");
		string room = game.Run("click START BATTLE");
		// The peers named in PHOTON_PEERS are expected in the room list in the order given.
		Assert.Contains("label: NOVA\nlabel: REX", room);
		Assert.Contains("text: GO! GO! GO!", game.Run("until GO! GO! 10"));
		PhotonView view = MyShip().photonView;
		Assert.True(view.isMine);
		// The local ship's view must be owned here and carry the ID 1001.
		Assert.Equal(1001, view.viewID);
		Assert.Equal("ACE", MyShip().GetComponent<Ship>().profile.name);
		// Once the battle has started, the room is expected to be closed to newcomers.
		Assert.False(PhotonNetwork.room.open);
		Assert.Contains("label: YOUR RESULTS", game.Run("key escape\nclick YES"));
		Assert.Null(PhotonNetwork.room);
	}

	[Fact]
	public void CountdownStartsWhenAPlayerComesAndStopsWhenHeLeaves()
	{
		using GameSession game = new GameSession(true, "PHOTON_PEERS=NOVA");
		game.Login("ace");
		MenuManager.CreateBattle("e4");
		Assert.Contains("text: 3", game.Run("until Please wait 5\nuntil NOVA 5\nwait 0.1"));
		PhotonNetwork.PeerLeaves("NOVA");
		string stopped = game.Run("wait 5");
		Assert.Contains("label: Please wait for other players", stopped);
		Assert.DoesNotContain("PING", stopped);
	}

	[Fact]
	public void BotBattleEndsAfterTheLastLifeWithTheResultsAndTheLostRank()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		// The player is given 305 scores at rank 2 directly in the server's store, and Restart
		// then makes the client start from these figures.
		game.Store.Players["ACE"].Scores = 305;
		game.Store.Players["ACE"].Rank = 2;
		game.Restart();
		game.Run("until EXIT 10\nclick START BATTLE\nclick Hex\nuntil Play with bots 30");
		string bots = game.Run("click Play with bots\nwait 0.5");
		string bot = AIGenerator.AIListForGameVal[0].playerProfileVal.name;
		Assert.Contains("label: " + bot, bots);
		game.Run("until PING 10\nwait 3");
		// Two lives are played out. Each is ended by hitting the ship until its hit points reach
		// zero, followed by a check for the killer's name and a pause before the next life.
		for (int life = 0; life < 2; life++)
		{
			FireControl ship = MyShip();
			while (ship.hitPoints > 0)
				ship.Hit(bot);
			Assert.Contains("text: You were killed by " + bot, game.Run("wait 0.1"));
			game.Run("wait 4");
		}
		Assert.Contains("label: YOUR RESULTS", game.Run("until YOUR RESULTS 10"));
		string results = game.Run("wait 6");
		// The battle costs 20 scores in total (305 to 285), which the Lost rank window and the
		// final results both show as -20, and the rank falls from 2 to 1.
		Assert.Equal(285, game.Store.Players["ACE"].Scores);
		Assert.Equal(1, game.Store.Players["ACE"].Rank);
		// the coins info shows once, over the lost rank, over the results
		Assert.Contains("Win tournaments and earn coins", results);
		string lost = game.Run("click OK");
		Assert.Contains("window: Lost rank", lost);
		Assert.Contains("label: Scores: 285 (-20)", lost);
		string final = game.Run("click Back");
		Assert.Contains("label: SCORES 285 (-20)", final);
		Assert.Contains("label: ACCURACY 0%", final);
	}

	[Fact]
	public void HighPingEndsAnOnlineBattle()
	{
		using GameSession game = new GameSession(true, "PHOTON_PEERS=NOVA", "PHOTON_PING=900");
		game.Login("ace");
		game.Run("click START BATTLE\nuntil GO! GO! 10");
		// isolated spikes (one or two samples of 2 s over the limit among good ones) do not end it
		for (int i = 0; i < 7; i++)
		{
			// PHOTON_PING is changed while the session runs, and the test expects each new value
			// to take effect.
			System.Environment.SetEnvironmentVariable("PHOTON_PING", "900");
			game.Run("wait 3");
			System.Environment.SetEnvironmentVariable("PHOTON_PING", "40");
			Assert.DoesNotContain("high ping", game.Run("wait 5"));
		}
		// A ping that stays high, rather than a single spike, must end the battle.
		System.Environment.SetEnvironmentVariable("PHOTON_PING", "900");
		Assert.Contains("label: You have high ping", game.Run("until high ping 60"));
	}

	[Fact]
	public void TrainingOffersTheWaitingBattleAndYesJoinsIt()
	{
		using GameSession game = new GameSession(true, "PHOTON_PEERS=NOVA");
		game.Login("ace");
		game.Run("click TRAINING MODE\nclick Hex\nclick Next\nclick OK\nclick Wave 1");
		Assert.Contains("label: Other player wait you!", game.Run("until Start multiplayer 20"));
		// Answering NO only dismisses this offer; it is expected to come back, and YES then joins
		// NOVA's room.
		Assert.DoesNotContain("Start multiplayer", game.Run("click NO"));
		string joined = game.Run("until Start multiplayer 20\nclick YES");
		Assert.Contains("label: NOVA", joined);
		Assert.Equal("NOVA", PhotonNetwork.otherPlayers[0].name);
	}
}
