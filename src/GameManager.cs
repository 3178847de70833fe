/*
 * Holds the local state of a battle scene: it spawns the player's ship online through Photon or
 * offline, tracks lives per player name, and tracks the enemy, alien and bonus objects that appear
 * as radar blips. OnEnable recreates all four tables and starts the ping sampling, so add and
 * remove calls must come after it. A spawn picks a position by level code, instantiates the ship
 * with the player profile as data, and setMyShip caches its transform and FireControl for other
 * scripts. Long runs of high ping and the Escape key both hand off to other components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	
	public CountdownEffect gameOverMessage;
	public int playersNumber;
	public IngameWindows ingameWindows;
	public MusicController musicController;
	public GameObject playerPrefab;
	public string gameMode;
	public bool isOfflineMode;
	/// <summary>
	/// A half-field spawn bound with a 30-unit margin; for example, a field of 500 gives 220, so
	/// spawns fall within [-220, 220].
	/// </summary>
	private float worldSize;
	private int ping = 0;
	/// <summary>
	/// Counts consecutive ping samples over the limit.
	/// </summary>
	private int pingExcesses = 0;
	
	public GameObject[] guns;
	public GameObject[] shipModels;
	public GameObject[] upgrades;
	
	public Radar radar;
	public InfoGUI infoGUI;
	public NetworkController networkController;
	public EnableScript enableScript;
		
	public GameObject mainCamera;
	
	private GameObject myShip;
	private Transform myShipTransform;
	private FireControl myShipFireControl;
	private Hashtable lives;
	/// <summary>
	/// Maps each key to an array of {FireControl, Transform}.
	/// </summary>
	private Hashtable enemies;
	private Hashtable bonuses;
	private Hashtable aliens;
	private string music;	
	
	public GameObject myShipVal{
		get{ return myShip; }
	}
	public Transform myShipTransformVal{
		get{ return myShipTransform; }
	}
	public FireControl myShipFireControlVal{
		get{ return myShipFireControl; }
	}
	/// <summary>
	/// Caches only the transform and FireControl; both spawn methods assign the myShip field before
	/// calling this.
	/// </summary>
	public void setMyShip(GameObject myShip){
		myShipTransform = myShip.transform;
		myShipFireControl = myShip.GetComponent<FireControl>();
		infoGUI.initBars(myShipFireControl);
	}
	
	/// <summary>
	/// Does nothing if the name already has an entry, so a respawn keeps the current count.
	/// </summary>
	public void initPlayerLives(string playerName){
		if(!lives.ContainsKey(playerName)){
			lives.Add(playerName,RocketConfigParams.playerLivesVal);
		}
	}
	public int getPlayerLives(string playerName){
		// Unboxing a missing key throws, so initPlayerLives must come first.
		return (int)lives[playerName];
	}
	/// <summary>
	/// The count stops at zero: 1 becomes 0, and 0 stays 0.
	/// </summary>
	public void downPlayerLive(string playerName){
		int playerLives = (int)lives[playerName];
		if(playerLives > 0){
			playerLives--;
		}
		lives[playerName] = playerLives;
	}
	
	public Hashtable enemiesVal{
		get{ return enemies; }
	}
	public void addEnemy(string key, GameObject go){
		// The array is typed UnityEngine.Object[], so only Unity objects fit in it.
		object[] entry = new UnityEngine.Object[2];
		entry[0] = go.GetComponent<FireControl>();
		entry[1] = go.transform;
		// Hashtable.Add throws on a duplicate key, and the radar blip is then not added.
		enemies.Add(key, entry);		
		radar.addEnemyBlip(key);
	}
	public void removeEnemy(string key){
		// Accepts an unknown key or a null table and still removes the radar blip.
		if(enemies != null && enemies.ContainsKey(key)){
			enemies.Remove(key);
		}
		radar.removeEnemyBlip(key);
	}
	
	public Hashtable bonusesVal{
		get{ return bonuses; }
	}
	public void addBonus(string key, GameObject go){
		bonuses.Add(key, go);		
		radar.addBonusBlip(key);
	}
	public void removeBonus(string key){
		bonuses.Remove(key);	
		radar.removeBonusBlip(key);
	}
	
	public Hashtable aliensVal{
		get{ return aliens; }
	}
	public void addAlien(int id, GameObject go){
		// Keys are boxed ints, so lookups must use int values rather than strings.
		aliens.Add(id,go);
		radar.addAlienBlip(id);
	}
	public void removeAlien(int id){
		aliens.Remove(id);
		radar.removeAlienBlip(id);
	}
	
	void Awake () {
		worldSize = RocketConfigParams.fieldSizeVal / 2 - 30;
		
		//disable collision between layer 9 and layer 10
		Physics.IgnoreLayerCollision(9, 10);
	}
	/// <summary>
	/// Each enable drops all earlier entries and resets the ingame window counters.
	/// </summary>
	void OnEnable(){
		StartCoroutine(CheckPing(RocketConfigParams.checkPingIntervalVal));
		enemies = new Hashtable();
		aliens = new Hashtable();
		bonuses = new Hashtable();
		lives = new Hashtable();
		ingameWindows.SMWindowLock = false;
		ingameWindows.SMWindowShowCount = 0;
		musicController.playClip(musicController.battle);
	}
	void OnDisable(){
	}
	
	//spawning our ship first time
	public void SpawnShipWithDelay(){
		Invoke("SpawnShip", 3);
	}
	
	//spawning our ship several time
	public void SpawnShip(){
		
		//If connection was lost - restart level
		if(!PhotonNetwork.connected){
			// Reloads the current level when the connection is lost.
			Application.LoadLevel(Application.loadedLevel);
			return;
		}
		
		//choose random position to spawn
		Vector3 position = getSpawnPosition((string)PhotonNetwork.room.customProperties["level"]);
		
		object[] profileData = PlayerController.convertPlayerProfileToObjArray(PlayerController.myProfile);
		
		// The profile array travels as instantiation data, so every copy of the ship receives it.
		myShip = PhotonNetwork.Instantiate(
					"Player", 
					position, 
					Quaternion.identity,
					0,
					profileData
				);
		setMyShip(myShip);
		
		CountdownEffect goMessage = Instantiate(gameOverMessage) as CountdownEffect;
		goMessage.SetText("GO! GO! GO!");
	}
	
	/// <summary>
	/// "e3" samples inside radius 50 around (0, 14), "e6" inside radius 75 around the origin, and
	/// every other code, "e4" included, samples uniformly over the square.
	/// </summary>
	public Vector3 getSpawnPosition(string level){
		Vector3 position;
		switch (level) {
			case "e3" :
				position = circleEntry(50, 0, 14);
				break;
			case "e4" :
				position = new Vector3(Random.Range(-worldSize, worldSize),0,Random.Range(-worldSize, worldSize));
				break;	
			case "e6" :
				position = circleEntry(75, 0, 0);
				break;	
			default :
				position = new Vector3(Random.Range(-worldSize, worldSize),0,Random.Range(-worldSize, worldSize));
				break;
		}	
		return position;
	}
	
	/// <summary>
	/// Uses rejection sampling: it draws points in the square until one falls inside the circle,
	/// and y becomes z. With worldSize 220 and radius 50 about 4% of draws land inside. The circle
	/// must overlap the square, or the loop never ends.
	/// </summary>
	private Vector3 circleEntry(int radius, float centerX, float centerZ){
		float x;
		float y;
		do {
			x = Random.Range(-worldSize, worldSize);
			y = Random.Range(-worldSize, worldSize);	
		} while((x - centerX) * (x - centerX) + (y - centerZ)* (y - centerZ) >= radius * radius);	
		return new Vector3(x, 0, y);
	}
	
	public void OfflineSpawnShip(){
		
		//choose random position to spawn
		Vector3 position = getSpawnPosition((string)NetworkController.expectedCustomRoomProperties["level"]);
		
		object[] profileData = PlayerController.convertPlayerProfileToObjArray(PlayerController.myProfile);
		
		myShip = Instantiate(
					playerPrefab, 
					position, 
					Quaternion.identity
				) as GameObject;
		
		// Passes the profile data that PhotonNetwork.Instantiate would otherwise deliver.
		myShip.GetComponent<ShipNetwork>().offlineInit(profileData);
		setMyShip(myShip);
	}
	
	private IEnumerator CheckPing(float waitTime){
		while (true) {
			ping = PhotonNetwork.GetPing();
			TechStat.calcPing(ping);
			// Ping is sampled and reported to TechStat in every mode, but offline mode only ever
			// resets the count.
			if (!isOfflineMode && ping > RocketConfigParams.pingLimitVal) {
				pingExcesses ++;
				Debug.LogWarning("pingExcesses: " + pingExcesses);
				// Only a run of more than maxPingExcesses samples over the limit ends the game.
				if(pingExcesses > RocketConfigParams.maxPingExcessesVal){
					pingExcesses = 0;
					enableScript.breakGame();
				}
			} else {
				// A sample within the limit ends the run.
				pingExcesses = 0;
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	//escape button
	void Update () {
		// GetKey is true on every frame the key is held, so the flags are set again each frame.
		if(Input.GetKey("escape")){
			ingameWindows.exitWindow = true;
			ingameWindows.enabled = true;
		}
	}
}
