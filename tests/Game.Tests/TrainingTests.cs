/*
 * Plays training waves and an online battle in the console player, reaching into the scene through
 * GameObject lookups to place the ship, read FireControl's energy and shot counters, and call Hit
 * directly. StartWave takes a logged-in player from the menu into a wave. ShootAlien waits for a
 * lone incoming alien and places the ship to kill it, so a test decides which aliens die and which
 * run away. Timed steps rest on the console's wait and until commands moving game time on. For the
 * first 3 s after a spawn the ship fires nothing and its collider is a trigger.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Training against alien waves (J13), flying, firing and the perks (J16), leaving or restarting a
// wave (J17), and the combat rules they rest on: energy, the spawn grace period, damage, death and
// lives, and the failed-wave rule.
public class TrainingTests
{
	// J13's steps for a new player: TRAINING MODE, the square arena, info pages 25 and 26, a wave on 13.
	static string StartWave(GameSession game, string wave)
	{
		// The Next and OK clicks pass the two info pages a new player sees before the wave list.
		return game.Run("click TRAINING MODE\nclick Square\nclick Next\nclick OK\nclick " + wave);
	}

	static GameObject Ship()
	{
		// The ship is found by its tag; it is null while no battle is loaded.
		return GameObject.FindGameObjectWithTag("Player");
	}

	static FireControl Fire()
	{
		return Ship().GetComponent<FireControl>();
	}

	// The ship is put 30 units ahead of the next alien that has come into the arena (one alone, so
	// that a shot kills only it), facing it, and fires once.
	static string ShootAlien(GameSession game)
	{
		GameObject alien = null;
		while (alien == null)
		{
			game.Run("wait 0.2");
			GameObject[] aliens = GameObject.FindGameObjectsWithTag("Alien");
			// An alien qualifies when its collider is on, it is inside the 240-unit square, it
			// moves toward the centre (position and velocity point opposite ways), and it is more
			// than 20 units from every other alien.
			alien = aliens.FirstOrDefault(a => a.collider.enabled && Mathf.Abs(a.transform.position.x) < 240 && Mathf.Abs(a.transform.position.z) < 240
				&& Vector3.Dot(a.transform.position, a.rigidbody.velocity) < 0 && aliens.All(b => b == a || Vector3.Distance(a.transform.position, b.transform.position) > 20));
		}
		// The ship is stopped so its own speed cannot carry it off, then put 30 units along the
		// alien's course facing back, which puts the alien straight ahead and closing in.
		Vector3 course = alien.rigidbody.velocity.normalized;
		Ship().rigidbody.velocity = Vector3.zero;
		Ship().transform.position = alien.transform.position + course * 30;
		Ship().transform.rotation = Quaternion.LookRotation(-course);
		// Half a second lets the shot reach the alien and the counter change.
		return game.Run("touch fireButton\nwait 0.5");
	}

	[Fact]
	public void AWaveStartedFromTheMenuIsWonByShootingItsAliensAndSaved()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		string battle = StartWave(game, "Wave 1");
		Assert.Contains("text: WAVE 1", battle);
		// Wave 1 has 3 aliens, and the counter counts kills from 0.
		Assert.Contains("text: Wave: 1 / Aliens: 0/3", battle);
		// The grace period must pass before the ship can fire.
		game.Run("wait 3");
		Assert.Contains("Aliens: 1/3", ShootAlien(game));
		Assert.Contains("Aliens: 2/3", ShootAlien(game));
		ShootAlien(game);
		// With all three killed, wave 2 begins within 2 s.
		Assert.Contains("text: WAVE 2", game.Run("until WAVE 2 2"));
		string list = game.Run("key escape\nclick YES\nuntil Tournaments 10\nclick OK");
		Assert.Contains("button: Wave 1 (100%)", list);
		Assert.Contains("button: Wave 2 (0%)", list);
		// Wave 1 is saved on the server as 100 percent done.
		Assert.Equal(100, game.Store.Players["ACE"].Waves[1]);
	}

	[Fact]
	public void TheShipFliesFiresAndUsesThePerksItsProfileOwns()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		StartWave(game, "Wave 1");
		// Without the shield perk its button is not on screen.
		Assert.Contains("touch: not seen: ShieldBtn", game.Run("wait 3\ntouch ShieldBtn"));

		// Items 101 and 102 are added on the server, and the restart reloads the profile so that
		// their perk buttons appear.
		game.Store.Players["ACE"].Items.AddRange(new[] { 101, 102 });
		game.Restart();
		game.Run("until EXIT 10");
		StartWave(game, "Wave 1");
		game.Run("wait 3");
		Ship().transform.position = Vector3.zero;
		// Holding the stick right for 2 s moves the ship past x = 20 and turns it to face +x.
		game.Run("stick 1 0\nwait 2\nstick 0 0");
		Assert.True(Ship().transform.position.x > 20);
		Assert.True(Ship().transform.forward.x > 0.9f);

		game.Run("touch fireButton\ntouch fireButton\ntouch fireButton");
		// Three shots leave 2 of the 5 energy; the reload perk fills it back to 5 and is then
		// disabled, so it serves once.
		Assert.Equal(3, Fire().shots);
		Assert.Equal(2, Fire().cage);
		game.Run("touch EnergyReloadBtn");
		Assert.Equal(5, Fire().cage);
		Assert.False(Ship().GetComponent<EnergyReloadPerk>().enabled);

		// held 3.5 s: one unit of the shield's energy at once and one after 2 s, removed on release
		game.Run("touch ShieldBtn 3.5");
		Assert.Equal(4, Ship().GetComponent<ShieldUpgrade>().energy);
		// After release no Shield(Clone) child is left on the ship.
		Assert.Null(Ship().transform.FindChild("Shield(Clone)"));
	}

	[Fact]
	public void TheExitWindowClosesRestartsTheWaveOrEndsTheTraining()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		StartWave(game, "Wave 1");
		string window = game.Run("key escape");
		Assert.Contains("window: Exit", window);
		Assert.Contains("label: Are you sure?", window);
		Assert.DoesNotContain("window: Exit", game.Run("click NO"));

		// restarted while the alien that ran away still waits to be destroyed
		game.Run("until Runaway: 1 60\ntouch fireButton\ntouch fireButton");
		string restarted = game.Run("key escape\nclick Restart level");
		// The restart clears the kill and runaway counters as well as the energy.
		Assert.Contains("text: Wave: 1 / Aliens: 0/3", restarted);
		Assert.Contains("text: Runaway: 0", restarted);
		Assert.DoesNotContain("exception", restarted);
		Assert.Equal(5, Fire().cage);

		// YES ends the training and unloads the battle, so no ship is left.
		Assert.Contains("text: Loading...", game.Run("key escape\nclick YES"));
		Assert.True(Ship() == null);
		Assert.Contains("window: Wave level", game.Run("until Tournaments 10\nclick OK"));
	}

	[Fact]
	public void FiringWaitsForTheGracePeriodAndEachShotUsesEnergyThatComesBackOverTime()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		StartWave(game, "Wave 1");
		game.Run("touch fireButton");
		// In the grace period a touch fires nothing and the ship's collider is a trigger.
		Assert.Equal(0, Fire().shots);
		Assert.True(Ship().collider.isTrigger);

		game.Run("wait 3");
		Assert.False(Ship().collider.isTrigger);
		game.Run("touch fireButton\ntouch fireButton\ntouch fireButton\ntouch fireButton\ntouch fireButton\ntouch fireButton");
		// Six touches fire five: energy holds 5 and each shot uses one.
		Assert.Equal(5, Fire().shots);
		Assert.Equal(0, Fire().cage);
		game.Run("wait 2");
		// One unit comes back in 2 s, and 10 s more refill all 5.
		Assert.Equal(1, Fire().cage);
		game.Run("wait 10");
		Assert.Equal(5, Fire().cage);
	}

	[Fact]
	public void MoreThanHalfOfTheAliensRunningAwayFailsTheWaveAndNothingIsSaved()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		StartWave(game, "Wave 1");
		game.Run("wait 3");
		ShootAlien(game);
		// With one of the three killed, two run away: more than half, so the wave fails and starts
		// over at 0/3 with nothing saved.
		string failed = game.Run("until Level failed! 60");
		Assert.Contains("text: Runaway: 2", failed);
		Assert.Contains("text: Wave: 1 / Aliens: 0/3", game.Run("wait 1.5"));
		Assert.Empty(game.Store.Players["ACE"].Waves);

		ShootAlien(game);
		ShootAlien(game);
		Assert.Contains("text: WAVE 2", game.Run("until WAVE 2 60"));
		game.Run("key escape\nclick YES\nuntil Tournaments 10");
		// The second try kills two of three, and 2/3 is stored as 67 percent.
		Assert.Equal(67, game.Store.Players["ACE"].Waves[1]);
	}

	[Fact]
	public void HitsTakeArmourAndTheLastOneDestroysTheShipAndALife()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		StartWave(game, "Wave 1");
		game.Run("wait 3");
		FireControl ship = Fire();
		GameManager manager = GameObject.Find("Code_game").GetComponent<GameManager>();
		// A hit with no shooter takes one point of armour: 3 becomes 2.
		ship.Hit("BOT");
		Assert.Equal(2, ship.hitPoints);
		ship.Hit("BOT");
		ship.Hit("BOT");
		ship.Hit("BOT");
		// The third hit destroys the ship at 0; the fourth, on a ship already down, takes no
		// second life.
		Assert.Equal(0, ship.hitPoints);
		Assert.Equal(1, manager.getPlayerLives("ACE"));
		Assert.False(ship.collider.enabled);
		// The dead ship's collider is off and firing does nothing.
		Assert.Contains("text: You were killed by BOT", game.Run("touch fireButton"));
		Assert.Equal(0, ship.shots);
		// alone on the field, the first death ends the training
		Assert.Contains("text: Loading...", game.Run("wait 3"));
	}

	[Fact]
	public void OnlineHitsCreditTheShooterAndADeathRespawnsTheShipUntilTheLastLife()
	{
		using GameSession game = new GameSession();
		game.Login("ace");
		int scores = game.Store.Players["ACE"].Scores;
		// the battle as the room's start would begin it: a room with its level, then startGame in a frame
		PhotonNetwork.CreateRoom(null, true, true, 4, new ExitGames.Client.Photon.Hashtable { { "level", "e4" } }, null);
		// The room's level and initScene both use e4; startGame runs on the next frame through an
		// onFrame handler that removes itself, so it fires once.
		EnableScript enableScript = GameObject.Find("Code_enabler").GetComponent<EnableScript>();
		enableScript.initScene("e4");
		System.Action start = null;
		start = () => { Engine.onFrame -= start; enableScript.startGame(); };
		Engine.onFrame += start;
		game.Run("wait 3.5");
		GameManager manager = GameObject.Find("Code_game").GetComponent<GameManager>();
		FireControl ship = manager.myShipFireControlVal;
		// A second Player prefab acts as the remote shooter; its FireControl counts the hits
		// credited to it.
		PhotonView shooter = ((GameObject)Object.Instantiate(Resources.Load("Player"))).GetComponent<PhotonView>();

		ship.Hit(shooter, "PEER");
		// The armour bonus repairs the one hit taken, back to 3.
		PhotonNetwork.InstantiateSceneObject("Bonuses/BonusArmor", ship.transform.position, Quaternion.identity, 0, null);
		Assert.Contains("text: Repair armor", game.Run("wait 0.1"));
		Assert.Equal(3, ship.hitPoints);

		// From 3 points the third hit destroys the ship, so the loop's fourth lands on a ship
		// already down.
		for (int i = 0; i < 4; i++)
			ship.Hit(shooter, "PEER");
		Assert.Equal(4, shooter.GetComponent<FireControl>().hits);
		Assert.Contains("text: You were killed by PEER", game.Run("wait 0.1"));
		Assert.Equal(1, manager.getPlayerLives("ACE"));
		// After 3 s the old ship is gone, and a new one has full armour with firing locked for its
		// grace period; the death also lowered the stored scores.
		game.Run("wait 3");
		Assert.True(ship == null);
		FireControl respawned = manager.myShipFireControlVal;
		Assert.Equal(3, respawned.hitPoints);
		Assert.False(respawned.fireUnlocked);
		Assert.True(game.Store.Players["ACE"].Scores < scores);

		// Three hits take the last life, and the game-over screen then offers NEW GAME.
		for (int i = 0; i < 3; i++)
			respawned.Hit(shooter, "PEER");
		Assert.Equal(0, manager.getPlayerLives("ACE"));
		Assert.Contains("button: NEW GAME", game.Run("wait 3.5"));
	}
}
