/*
 * Runs the offline alien-wave mode. Enabling it places asteroids and starts wave waveNum. Each
 * wave launches 2 + waveNum aliens, one every launchInterval seconds, from random border points
 * toward the opposite side. Alien calls alienIntercept or alienBreakthrough as each one ends. Once
 * all are accounted for, the wave is replayed if more than half escaped; otherwise the result is
 * saved to the web service and the next wave follows. Disabling clears the asteroids and info
 * texts and increments the stored games count.
 */
using UnityEngine;
using System.Collections;

public class AliensWaves : MonoBehaviour {
	
	public GameObject alien;
	public GameObject levelMessage;
	public int waveNum;
	public int launchInterval = 12;
	public int aliensInWave = 5;
	int interceptedCount;
	int launchCount;
	int runawayCount;
	public int indent = 30;
	/// <summary>
	/// Half the field size. Launch points lie indent units beyond it.
	/// </summary>
	float worldBorder;
	Rect wavesInfo;
	GameObject messageObject;
	GUIText messageText;
	private int alienId = 0;
	public GUIText infoText1;
	public GUIText infoText2;
	public Rigidbody smallAsteroidPrefab;
	public Rigidbody mediumAsteroidPrefab;
	public Rigidbody bigAsteroidPrefab;
	Rigidbody[] smallAsteroids;
	Rigidbody[] mediumAsteroids;
	Rigidbody[] bigAsteroids;
	/// <summary>
	/// Starting height of the asteroids, raised 50 units per wave and capped at 0.
	/// </summary>
	private float asteroidsSpawnPos = -250;
	private int asteroidSpawnPadding = 30;
	public GameManager gameManager;
	GameObject playerGO;
	WSInvoker wsClient;
	void Awake() {
		this.wsClient = new WSInvoker();
		this.worldBorder = RocketConfigParams.fieldSizeVal/2;
		this.infoText2.material.color = Color.red;
	}

	void OnEnable() {
		
		Debug.Log("AliensWaves enabled");
		
		// Four medium and four big asteroids are placed at the starting height. Only these two
		// pools are moved by MoveUpAsteroids.
		mediumAsteroids = new Rigidbody[4];
		spawnAsteroids(mediumAsteroidPrefab, 4, mediumAsteroids, this.asteroidsSpawnPos);
		
		
		bigAsteroids = new Rigidbody[4];
		spawnAsteroids(bigAsteroidPrefab, 4, bigAsteroids, this.asteroidsSpawnPos);
		
		aliensInWave = 0;

		this.ShowMessage("WAVE " + waveNum);
		this.startWave();

		this.infoText1.gameObject.active = true;
		this.infoText2.gameObject.active = true;
	}

	void OnDisable() {
		this.infoText1.gameObject.active = false;
		this.infoText2.gameObject.active = false;
		GameObject[] asteroids = GameObject.FindGameObjectsWithTag("Asteroid");
		foreach (GameObject asteroid in asteroids) {
			Destroy(asteroid);
		}

		if (PlayerPrefs.HasKey("gamesCount")) {
			int gamesCount = PlayerPrefs.GetInt("gamesCount") + 1;
			PlayerPrefs.SetInt("gamesCount", gamesCount);
		} else {
			PlayerPrefs.SetInt("gamesCount", 1);
		}
	}

	void startWave() {
		this.MoveUpAsteroids(waveNum);
		// Stopping by name ends a launcher still running from an earlier start, so two launchers
		// never run at once.
		StopCoroutine("alienLauncher");
		this.launchCount = 0;
		this.interceptedCount = 0;
		this.runawayCount = 0;
		// Wave 3 gives 5 aliens, one every 9 seconds. From wave 7 on, the interval stays at 5.
		this.aliensInWave = 2 + waveNum;
		this.launchInterval = 12 - waveNum;
		if (this.launchInterval < 5)
			this.launchInterval = 5;
		StartCoroutine("alienLauncher");
	}

	void MoveUpAsteroids(int waveNum) {
		foreach (Rigidbody asteroid in mediumAsteroids) {
			// Wave 3 gives -250 + 150 = -100. From wave 5 on, the level is 0.
			float level = this.asteroidsSpawnPos + waveNum * 50;
			if (level > 0) level = 0;
			asteroid.GetComponent<Asteroid>().moveToY(level);
		}
		// Big asteroids start rising only after wave 4.
		if (waveNum > 4) {
			foreach (Rigidbody asteroid in bigAsteroids) {
				float level = this.asteroidsSpawnPos + waveNum * 50;
				if (level > 0) level = 0;
				asteroid.GetComponent<Asteroid>().moveToY(level);
			}
		}
	}

	void ShowMessage(string message) {
		this.messageObject = Instantiate(this.levelMessage) as GameObject;
		this.messageText = this.messageObject.GetComponent<GUIText>();
		this.messageText.alignment = TextAlignment.Center;
		this.messageText.text = message;
		// The message fades out over 2.5 seconds and is destroyed when the fade ends.
		iTween.FadeTo(this.messageObject, 0, 2.5f);
		Invoke("DestroyMessage", 2.5f);
	}

	void DestroyMessage() {
		Destroy(this.messageObject);
	}
	
	void AnimateMessage(float fontSize) {
		this.messageText.fontSize = (int)fontSize;
	}

	IEnumerator alienLauncher() {
		int i = 0;
		// The first alien launches at once, and the wait follows each launch.
		while  (i < aliensInWave) {
			i++;
			this.alienLaunch();
			yield return new WaitForSeconds(launchInterval);
		}
	}

	Vector3 getRandomSidePosition(int sideNum) {
		Vector3 newPosition;
		switch (sideNum) {
		case 0:
			// Sides 0 to 3 are +z, +x, -z and -x. The other coordinate is random within the field.
			newPosition = new Vector3(Random.Range(-this.worldBorder, this.worldBorder), 0, this.worldBorder + indent);
			break;
		case 1:
			newPosition = new Vector3(this.worldBorder + indent, 0, Random.Range(-this.worldBorder, this.worldBorder));
			break;
		case 2:
			newPosition = new Vector3(Random.Range(-this.worldBorder, this.worldBorder), 0, (-this.worldBorder - indent));
			break;
		case 3:
			newPosition = new Vector3((-this.worldBorder - indent), 0, Random.Range(-this.worldBorder, this.worldBorder));
			break;
		default:
			newPosition = new Vector3();
			break;
		}
		return newPosition;
	}

	void alienLaunch() {
		int side;
		Vector3 launchPosition;
		Vector3 finishPosition;
		launchCount++;

		// The upper bound is exclusive, so this picks one of the four sides 0 to 3.
		side = Random.Range(0, 4);
		launchPosition = getRandomSidePosition(side);
		// Maps each side to its opposite, so every alien crosses the field.
		switch (side) {
		case 0:
			side = 2;
			break;
		case 1:
			side = 3;
			break;
		case 2:
			side = 0;
			break;
		case 3:
			side = 1;
			break;
		default:
			break;
		}
		finishPosition = getRandomSidePosition(side);
		GameObject newAlien = Instantiate(this.alien, launchPosition, Quaternion.identity) as GameObject;
		// Ids rise with each launch and key the aliens in GameManager.
		newAlien.GetComponent<Alien>().init(finishPosition, alienId);
		alienId++;
	}

	void Update() {
		this.infoText1.text = "Wave: " + this.waveNum +
		"\nAliens: " + this.interceptedCount + "/" + this.aliensInWave;
		this.infoText2.text = "Runaway: " + this.runawayCount;
	}

	public void alienBreakthrough() {
		runawayCount++;
		// The share is taken after the increment. With 5 aliens, 3 escaped and 2 intercepted give
		// 0.6, above 0.5, so the wave restarts. With 2 escaped the share is 0.4 and the level
		// ends.
		float runawayShare = (float)this.runawayCount / (float)this.aliensInWave;
		if (this.runawayCount + this.interceptedCount == this.aliensInWave) {
			if (runawayShare > 0.5f) {
				this.restartLevel();
			} else {
				this.endLevel();
			}
		}
	}

	public void alienIntercept() {
		interceptedCount++;
		float runawayShare = (float)this.runawayCount / (float)this.aliensInWave;
		if (this.runawayCount + this.interceptedCount == this.aliensInWave) {
			if (runawayShare > 0.5f) {
				this.restartLevel();
			} else {
				this.endLevel();
			}
		}
	}

	public void ManualRestartLevel() {
		GameObject[] alienObjs = GameObject.FindGameObjectsWithTag("Alien");
		foreach (GameObject alienObj in alienObjs) {
			// An alien that ran away has already left the radar and only waits to be destroyed.
			if (gameManager.aliensVal.ContainsKey(alienObj.GetComponent<Alien>().idVal)) {
				gameManager.removeAlien(alienObj.GetComponent<Alien>().idVal);
			}
			Destroy(alienObj);
		}
		if (this.playerGO == null) {
			playerGO = GameObject.FindGameObjectWithTag("Player");
		}
		// Restarting by hand also reloads the player's weapon and re-enables the energy perk when
		// the profile has it.
		playerGO.GetComponent<FireControl>().ReloadWeapon();
		if (PlayerController.myProfile.energyReloaderVal) {
			playerGO.GetComponent<EnergyReloadPerk>().enabled = true;
		}
		this.startWave();
	}
	
	void restartLevel() {
		this.ShowMessage("Level failed!\nTry again and destroy 50% targets!");
		Invoke("startWave", 1f);
	}
	
	void endLevel() {
		// StartCoroutine runs the coroutine up to its first yield at once. The result is therefore
		// computed from this wave's counts before waveNum increases.
		StartCoroutine(SaveLevelResult(this.waveNum));
		this.waveNum++;
		// The stored waveNum only ever keeps the highest wave reached.
		if(PlayerPrefs.HasKey("waveNum")){
			if (PlayerPrefs.GetInt("waveNum") < this.waveNum) {
				PlayerPrefs.SetInt("waveNum", this.waveNum);
			}
		} else {
			PlayerPrefs.SetInt("waveNum", this.waveNum);
		}
		this.ShowMessage("WAVE " + waveNum);
		Invoke("startWave", 1f);
	}

	private void spawnAsteroids(Rigidbody asteroidPrefab, int count, Rigidbody[] pool, float yPos) {
		for (int i = 0; i < count; i++) {
			Vector3 position;
			
			do {
				// Positions keep a padding of 30 from the field edge. They are redrawn until no
				// collider lies within 7 units.
				position = new Vector3(Random.Range(-RocketConfigParams.fieldSizeVal/2+asteroidSpawnPadding, RocketConfigParams.fieldSizeVal/2-asteroidSpawnPadding), yPos, Random.Range(-RocketConfigParams.fieldSizeVal/2+asteroidSpawnPadding, RocketConfigParams.fieldSizeVal/2-asteroidSpawnPadding));
			} while( Physics.CheckSphere(position, 7f) );
			
			Quaternion rotation = new Quaternion(Random.Range(0f, 1f), Random.Range(0, 1f), Random.Range(0f, 1f),
			                                     Random.Range(0f, 1f));
			
			pool[i] = Instantiate(asteroidPrefab, position, rotation) as Rigidbody;
		}
	}
	
	IEnumerator SaveLevelResult(int levelNum) {
		// For example, 4 of 5 intercepted saves 80.
		int levelResult = (int)Mathf.Round( (float)this.interceptedCount / (float)this.aliensInWave * 100 );
		long timestamp = this.wsClient.updatePlayerLevelProgress(PlayerController.myProfile.name, PlayerController.securityCode, levelNum, levelResult);
		// Waits a frame at a time until the request completes, or marks it 999 after
		// MAX_WS_CALL_TIME seconds. The response is not read; only the two buffer entries are
		// removed.
		while(!(bool)UsageStatistics.reqCompletedBuffer[timestamp]) {
			if (UsageStatistics.execTimeSecBuffer(timestamp) > RocketConfigParams.MAX_WS_CALL_TIME) {
				UsageStatistics.wsResponseBuffer[timestamp] = 999;
				break;
			}
			yield return null;
		}
		UsageStatistics.wsResponseBuffer.Remove(timestamp);
		UsageStatistics.reqCompletedBuffer.Remove(timestamp);
	}
}
