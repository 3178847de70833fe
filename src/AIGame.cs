/*
 * Runs an offline match between the local player and computer-controlled ships. When the component
 * is enabled it locks a window. Half a second later it scatters patrol points and spawns one ship
 * per bot profile chosen by AIGenerator. EndAI and WSUpdatePlayersScores handle each death: they
 * update the count of surviving players, show messages, respawn a ship or end the game, and report
 * the kill to a web service whose reply is polled frame by frame. When the component is disabled
 * it removes all bots and patrol points and folds this match's hit rate into the stored accuracy.
 */
using UnityEngine;
using System.Collections;

public class AIGame : MonoBehaviour {
	
	public GameManager gameManager;
	public GameObject wandarPoint;
	public NetworkController networkController;
	/// <summary>
	/// Players still in the match, the local player included. It only decreases, when a death
	/// leaves a player with no lives.
	/// </summary>
	private int playersCount;
	/// <summary>
	/// Players at the start: one per bot plus the local player. It is sent with every score report.
	/// </summary>
	private int playersStartCount;

	public int playersCountVal {
		get { return this.playersCount; }
	}

	void OnEnable() {
		this.gameManager.ingameWindows.SMWindowLock = true;
		// The window lock takes effect at once, but spawning is deferred by half a second through
		// Invoke.
		Invoke("Go", 0.5f);
	}

	private void Go () {
		
		// Places eight patrol points, each at a spawn position of the level named in the expected
		// room properties.
		for (int i=0; i<8; i++) {
			this.SetWandarPoint();
		}
		
		// The extra one counts the local player, so three bots give 4.
		this.playersStartCount = AIGenerator.AIListForGameVal.Length + 1;
		this.playersCount = playersStartCount;
		int j = 0;
		foreach(AIProfile aiProfile in AIGenerator.AIListForGameVal) {
			this.gameManager.initPlayerLives(aiProfile.playerProfileVal.name);
			// j is the bot's index in AIListForGameVal. It is stored on the bot's FireControl so
			// RespawnBot can spawn the same profile again.
			this.OfflineSpawnAiShip(aiProfile, j);
			j++;
		}
	}
	
	private void OnDisable() {
		// Every bot ship and patrol point is found by tag and destroyed, so the next enable starts
		// from an empty field.
		GameObject[] aiObj = GameObject.FindGameObjectsWithTag("AI");
		foreach (GameObject obj in aiObj) {
			Destroy(obj);
		}
		GameObject[] wandarPointObj = GameObject.FindGameObjectsWithTag("WandarPoint");
		foreach (GameObject obj in wandarPointObj) {
			Destroy(obj);
		}
		this.networkController.killers.Clear();

		int hits = this.gameManager.myShipFireControlVal.hits;
		int shots = this.gameManager.myShipFireControlVal.shots;
		// Blends this match's hit rate with the stored accuracy. For example, 3 hits in 10 shots
		// gives 30, and a stored 50 becomes (30 + 50) / 2 = 40. A stored 0 is replaced outright.
		// With no shots the stored value is halved, so 40 becomes 20.
		if (shots != 0) {
			if (PlayerController.myProfile.accuracy == 0) {
				PlayerController.myProfile.accuracy = Mathf.Round( (float)hits / (float)shots * 100 );
			} else {
				PlayerController.myProfile.accuracy = Mathf.Round( ((float)hits / (float)shots * 100 + PlayerController.myProfile.accuracy) / 2 );
			}
			
		} else {
			PlayerController.myProfile.accuracy = Mathf.Round(PlayerController.myProfile.accuracy / 2f);
		}
		this.gameManager.networkController.aiGame.enabled = false;

		
		this.gameManager.ingameWindows.SMWindowLock = false;
	}
	
	void OfflineSpawnAiShip(AIProfile aiProfile, int index) {

		// The level key from the expected room properties picks where the ship appears, the same
		// way patrol points are placed.
		Vector3 spawnPosition = this.gameManager.getSpawnPosition((string)NetworkController.expectedCustomRoomProperties["level"]);
		
		object[] playerData = PlayerController.convertPlayerProfileToObjArray(aiProfile.playerProfileVal);
		GameObject ship = Instantiate(this.gameManager.playerPrefab, spawnPosition, Quaternion.identity) as GameObject;
		// Bots reuse the player prefab. These three calls initialise it offline with the profile
		// data, give it its AI profile and record its list index for respawning.
		ship.GetComponent<ShipNetwork>().AIofflineInit(playerData);
		ship.GetComponent<AI>().SetProfile(aiProfile);
		ship.GetComponent<FireControl>().aiIndex = index;
	}
	
	private void SetWandarPoint() {
		
		Vector3 spawnPosition = this.gameManager.getSpawnPosition((string)NetworkController.expectedCustomRoomProperties["level"]);
		Instantiate(this.wandarPoint, spawnPosition, Quaternion.identity);
	}
	
	public void EndAI(string aiName, string killerName) {
		// Only a bot with no lives left leaves the count, but the score report runs for every
		// death.
		if (this.gameManager.getPlayerLives(aiName) == 0) {
			playersCount --;
		}
		StartCoroutine(WSUpdatePlayersScores(aiName, killerName));
	}
	
	public IEnumerator WSUpdatePlayersScores(string playerName, string killerName) {
		this.gameManager.networkController.killers.Remove(playerName);
		// An empty killer name is reported as "admin". That name matches no ship, so its stats
		// stay zero.
		if (killerName.Length == 0) {
			killerName = "admin";
		}


		int time = TechStat.gameTime();
		
		int killerDamage = 0;
		int killerShots = 0;
		int killerHits = 0;
		FireControl killerFireControl;
		if (PlayerController.myProfile.name == killerName) {
			killerFireControl = this.gameManager.myShipFireControlVal;
			if (killerFireControl != null) {
				// Damage taken is the hit-point limit minus current hit points, for example 100 -
				// 35 = 65.
				killerDamage = killerFireControl.hitPointsLimit - killerFireControl.hitPoints;
				killerShots = killerFireControl.shots;
				killerHits = killerFireControl.hits;
			}
		} else if (killerName != "admin") {
			// Other ships are looked up by name in the enemies table, whose entries hold their
			// FireControl first. A missing entry leaves the killer's stats at zero.
			object[] killerData = (object[])this.gameManager.enemiesVal [killerName];
            if (killerData != null)
            {
                killerFireControl = (FireControl)killerData [0];
			    killerDamage = killerFireControl.hitPointsLimit - killerFireControl.hitPoints;
			    killerShots = killerFireControl.shots;
			    killerHits = killerFireControl.hits;
            }
		}


		int playerDamage = 0;
		int playerShots = 0;
		int playerHits = 0;
		if (PlayerController.myProfile.name == playerName) {
			FireControl playerFireControl = this.gameManager.myShipFireControlVal;
			if (playerFireControl != null) {
				playerDamage = playerFireControl.hitPointsLimit - playerFireControl.hitPoints;
				playerShots = playerFireControl.shots;
				playerHits = playerFireControl.hits;
			}
		} else {
			object[] playerData = ((object[])this.gameManager.enemiesVal [playerName]);
            if (playerData != null)
            {
                FireControl playerFireControl = (FireControl)playerData[0];
                playerDamage = playerFireControl.hitPointsLimit - playerFireControl.hitPoints;
                playerShots = playerFireControl.shots;
                playerHits = playerFireControl.hits;
                // A dead bot leaves the enemies table. If it still has lives, it spawns again
                // three seconds later from the profile at its stored index.
                this.gameManager.removeEnemy(playerName);
                if (this.gameManager.getPlayerLives(playerName) > 0)
                {
                    StartCoroutine(this.RespawnBot(playerFireControl.aiIndex));
                }
			}
		}
		
		// If the local player is the victim, a death with no lives left lowers the count here.
		// Otherwise the win message shows once at most one player remains.
		if (PlayerController.myProfile.name == playerName) {
			if (this.gameManager.getPlayerLives(playerName) == 0) {
				playersCount --;
			}
			CountdownEffect countdownLabelEffect = Instantiate(this.gameManager.gameOverMessage) as CountdownEffect;
			countdownLabelEffect.SetText("You were killed by " + killerName);
		} else if (playersCount <= 1) {
			CountdownEffect countdownLabelEffect = Instantiate(this.gameManager.gameOverMessage) as CountdownEffect;
			countdownLabelEffect.SetText("WIN!!!");
		}
		
		WSInvoker wsClient = new WSInvoker();
		// The call returns a timestamp that keys this request's entries in the UsageStatistics
		// buffers polled below.
		long timestamp = wsClient.updatePlayersScoresAndExperience(PlayerController.myProfile.name, PlayerPrefs.GetString("securityCode"), killerName, playerName, playersStartCount, playersCount, time, killerHits, killerShots, killerDamage, playerHits, playerShots, playerDamage);
		
		// After a 3-second delay, the game ends as a loss if the local player has no lives left.
		// It ends as a win once at most one player remains and the victim was a bot. A local death
		// with lives left instead removes the bars, destroys the ship after 2 s and respawns it
		// after 3 s.
		if (playersCount <= 1 || (PlayerController.myProfile.name == playerName && this.gameManager.getPlayerLives(playerName) == 0)) {
			if (PlayerController.myProfile.name == playerName) {
				Invoke("EndGame", 3f);				
			} else {
				Invoke("EndGameWin", 3f);				
			}
		} else if (PlayerController.myProfile.name == playerName) {
			
			this.gameManager.infoGUI.destroyBars();
			this.Invoke("DestroyDelay", 2f);
			if (this.gameManager.getPlayerLives(playerName) > 0) {
				this.Invoke("RespawnMe", 3f);
			}
		}
		
		
		
		// Yields one frame at a time until the request is marked complete. After MAX_WS_CALL_TIME
		// seconds the response is set to 999, so the timeout branch below logs it.
		while(!(bool)UsageStatistics.reqCompletedBuffer[timestamp]) {
			if (UsageStatistics.execTimeSecBuffer(timestamp) > RocketConfigParams.MAX_WS_CALL_TIME) {
				UsageStatistics.wsResponseBuffer[timestamp] = 999;
				break;
			}
			yield return null;
		}
		
		int responseCode = (int)UsageStatistics.wsResponseBuffer[timestamp];
		// Both buffer entries are removed so they do not build up over repeated reports.
		UsageStatistics.wsResponseBuffer.Remove(timestamp);
		UsageStatistics.reqCompletedBuffer.Remove(timestamp);
		switch(responseCode) {
		case 0:
			Debug.LogError("General(unknown) error ");
			wsClient.logRemoteException("updatePlayersScores: General(unknown) error");
			break;
		case 1:
			// Code 1 logs nothing.
			break;
		case 2:
			Debug.LogWarning("No user with such login name");
			break;
		case 3:
			Debug.LogWarning("User exists but has to relogin as security code is obsolete (for example logged in from another device)");
			break;
		case 4:
			Debug.LogWarning("No user with such login name");
			break;
		case 5:
			Debug.LogWarning("Empty params passedc");
			break;
		case 999:
			wsClient.logRemoteException("updatePlayersScores timeout");
			break;
		}
		
	}
	
	void DestroyDelay() {
		Destroy(this.gameManager.myShipVal);
	}
	
	IEnumerator RespawnBot(int aiIndex) {
		
		yield return new WaitForSeconds(3);
		// The profile is looked up by the index the bot was given at its first spawn.
		OfflineSpawnAiShip (AIGenerator.AIListForGameVal [aiIndex], aiIndex);
	}
	
	void RespawnMe() {
		this.gameManager.OfflineSpawnShip ();
	}
	
	
	void EndGameWin() {
		this.gameManager.enableScript.endGameWithWinFlag(true);
	}
	
	void EndGame() {
		this.gameManager.enableScript.endGameWithWinFlag(false);
	}
}
